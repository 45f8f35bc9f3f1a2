// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks.CLS_EmailTemplateInfo:
// an e-mail template, kept by CLS_EmailTemplate under its Name.
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks
{
    public class CLS_EmailTemplateInfo
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string DisplayName { get; set; }
        public string EmailSender { get; set; }
        public string Subject { get; set; }
        public string Body { get; set; }
        public List<string> Destinatarios { get; set; }
    }
}
