// Stand-in for Oracle.ManagedDataAccess.Client.OracleCommand (ODP.NET; no net48 package is served): holds the
// statement; nothing runs it, as the stand-in connection never opens.
using System.Data;

namespace Oracle.ManagedDataAccess.Client
{
    public class OracleCommand
    {
        public OracleCommand()
        {
            CommandType = CommandType.Text;
        }

        public string CommandText { get; set; }

        public CommandType CommandType { get; set; }

        public OracleConnection Connection { get; set; }

        public OracleTransaction Transaction { get; set; }
    }
}
