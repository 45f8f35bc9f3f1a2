// Stand-in for Oracle.ManagedDataAccess.Client.OracleConnection (ODP.NET managed driver; no net48 package is served):
// there is no Oracle server here, so Open fails the way it does when the server can't be reached.
using System;
using System.Data;
using System.Text.RegularExpressions;

namespace Oracle.ManagedDataAccess.Client
{
    public class OracleConnection : IDisposable
    {
        private readonly string connectionString;

        public OracleConnection(string connectionString)
        {
            this.connectionString = connectionString;
        }

        /// <summary>Always throws OracleException ORA-12541: no Oracle server can be reached from here.</summary>
        public void Open()
        {
            throw Unreachable();
        }

        /// <summary>Needs an open connection, which this stand-in never has.</summary>
        public OracleTransaction BeginTransaction(IsolationLevel isolationLevel)
        {
            throw new InvalidOperationException("Connection must be open for this operation");
        }

        /// <summary>
        /// Empty in this stub, while the driver's Close releases an open connection; no connection
        /// ever opens here.
        /// </summary>
        public void Close()
        {
        }

        public void Dispose()
        {
            Close();
        }

        /// <summary>The error every call that needs the server gets (host and port named, never the password).</summary>
        internal OracleException Unreachable()
        {
            string text = connectionString ?? string.Empty;
            Match host = Regex.Match(text, @"HOST\s*=\s*([^)\s]*)", RegexOptions.IgnoreCase);
            Match port = Regex.Match(text, @"PORT\s*=\s*([^)\s]*)", RegexOptions.IgnoreCase);
            string where = host.Success ? host.Groups[1].Value + (port.Success ? ":" + port.Groups[1].Value : string.Empty) : "(no host)";
            return new OracleException(12541, "ORA-12541: TNS:no listener - the Oracle server " + where + " can't be reached");
        }
    }
}
