// Stand-in for Oracle.ManagedDataAccess.Client.OracleException (ODP.NET; no net48 package is served): what the
// stand-in connection throws when asked to reach the server.
using System.Data.Common;

namespace Oracle.ManagedDataAccess.Client
{
    public class OracleException : DbException
    {
        internal OracleException(int number, string message) : base(message, number)
        {
        }
    }
}
