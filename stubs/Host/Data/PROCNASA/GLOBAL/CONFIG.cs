// Stand-in for the MINETRA host platform's LORVAVEX.PROCNASA.GLOBAL.CONFIG: the host's configuration of the session
// (connection strings, licence serial). The host (or the example / a test) sets these before it calls the plug-in.
namespace LORVAVEX.PROCNASA.GLOBAL
{
    public static class CONFIG
    {
        /// <summary>Connection string of the company database (books, reports ...).</summary>
        public static string SystemConnectionString { get; set; } = string.Empty;

        /// <summary>Connection string of the book definitions database.</summary>
        public static string CONN_STRING_BOOK { get; set; } = string.Empty;

        /// <summary>Connection string of the Estuder (users, menus, configuration) database.</summary>
        public static string EstuderConnectionString { get; set; } = string.Empty;

        /// <summary>The licence serial of the install, as the host read it: a host without a licence holds the demo serial.</summary>
        public static string LicenseSerial { get; set; } = "DEMO-0000-0000-0000";
    }
}
