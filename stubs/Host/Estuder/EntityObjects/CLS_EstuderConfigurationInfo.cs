// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_EstuderConfigurationInfo:
// the client program's configuration record (see CLS_ClientConfiguration). Texts start empty, as an unset record reads.
namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects
{
    public class CLS_EstuderConfigurationInfo
    {
        public string SmtpServer { get; set; } = string.Empty;
        public int SmtpPort { get; set; }
        public string SmtpLogin { get; set; } = string.Empty;
        public string SmtpPass { get; set; } = string.Empty;
        public bool SmtpSSL { get; set; }
        /// <summary>Administrators' e-mail addresses, separated by ';'.</summary>
        public string AdministratorEmail { get; set; } = string.Empty;
        /// <summary>Id of the menu option the client runs at start.</summary>
        public int OptionTypeId { get; set; }
        /// <summary>Path of the client's background image (set by CLS_ClientConfiguration.InstallBackgroundImage).</summary>
        public string BackgroundImage { get; set; } = string.Empty;
    }
}
