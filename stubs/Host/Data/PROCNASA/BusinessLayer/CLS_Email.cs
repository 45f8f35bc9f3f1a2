// Stand-in for the MINETRA host platform's LORVAVEX.PROCNASA.BusinessLayer.CLS_Email: no network here, so a message is
// not sent but recorded in SentMessages, where tests and the host example read it. The SMTP values come from the host's
// CLS_EstuderConfigurationInfo and are taken as object, whatever their type there.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    public static class CLS_Email
    {
        /// <summary>One message given to SendEmailMessage (the SMTP password is not kept).</summary>
        public class CLS_EmailMessage
        {
            public string SmtpServer { get; set; }
            public string SmtpPort { get; set; }
            public string SmtpLogin { get; set; }
            public string From { get; set; }
            public string Subject { get; set; }
            public List<string> To { get; set; }
            public string Title { get; set; }
            public string Body { get; set; }
            public bool HighPriority { get; set; }
            public bool IsBodyHtml { get; set; }
            public List<string> Attachments { get; set; }
            public string SmtpSSL { get; set; }
        }

        private static readonly List<CLS_EmailMessage> sent = new List<CLS_EmailMessage>();
        private static readonly Regex address = new Regex(@"^[^@\s<>(),;:""]+@[A-Za-z0-9](?:[A-Za-z0-9-]*[A-Za-z0-9])?(?:\.[A-Za-z0-9](?:[A-Za-z0-9-]*[A-Za-z0-9])?)+$");

        /// <summary>A copy of the messages sent so far, oldest first.</summary>
        public static List<CLS_EmailMessage> SentMessages
        {
            get { lock (sent) { return new List<CLS_EmailMessage>(sent); } }
        }

        public static void ClearSentMessages()
        {
            lock (sent) { sent.Clear(); }
        }

        /// <summary>True when the text is one e-mail address (local part @ domain with a dot).</summary>
        public static bool IsValidEmailAddress(string EmailAddress)
        {
            return !string.IsNullOrWhiteSpace(EmailAddress) && address.IsMatch(EmailAddress.Trim());
        }

        public static void SendEmailMessage(object SmtpServer, object SmtpPort, string SmtpLogin, object SmtpPass, string From,
            string Subject, List<string> To, string Title, string Body)
        {
            SendEmailMessage(SmtpServer, SmtpPort, SmtpLogin, SmtpPass, From, Subject, To, Title, Body, false, true, null, false);
        }

        public static void SendEmailMessage(object SmtpServer, object SmtpPort, string SmtpLogin, object SmtpPass, string From,
            string Subject, List<string> To, string Title, string Body, bool HighPriority, bool IsBodyHtml,
            List<string> Attachments, object SmtpSSL)
        {
            var message = new CLS_EmailMessage
            {
                SmtpServer = Convert.ToString(SmtpServer),
                SmtpPort = Convert.ToString(SmtpPort),
                SmtpLogin = SmtpLogin,
                From = From,
                Subject = Subject,
                To = To == null ? new List<string>() : new List<string>(To),
                Title = Title,
                Body = Body,
                HighPriority = HighPriority,
                IsBodyHtml = IsBodyHtml,
                Attachments = Attachments == null ? new List<string>() : new List<string>(Attachments),
                SmtpSSL = Convert.ToString(SmtpSSL)
            };
            lock (sent) { sent.Add(message); }
            Trace.WriteLine(string.Format("CLS_Email: '{0}' from {1} to {2}", Subject, From, string.Join(";", message.To)));
        }
    }
}
