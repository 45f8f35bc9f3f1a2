// Stand-in for the MINETRA host platform's CLS_CHKConnections (namespace as src/ finds it: the host's Estuder business
// layer): the connections and the one transaction under which a plug-in installs. The stand-in database connects
// nowhere, so "opening" a connection means taking its configured connection string, and the begin / commit / rollback
// of the transaction are recorded in SqlHelper's log. A connection string that is not configured is not opened: its
// property stays null (the plug-in checks that at least one property is set before it installs).
using System.Collections.Generic;
using System.Data;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer
{
    public class CLS_CHKConnections
    {
        /// <summary>The company database, while its transaction is open.</summary>
        public string SystemConnection { get; private set; }

        /// <summary>The book definitions database, while its transaction is open.</summary>
        public string BookConnection { get; private set; }

        /// <summary>The Estuder database, while its transaction is open.</summary>
        public string EstuderConnection { get; private set; }

        public void StartConnectionsAndTransactions()
        {
            SystemConnection = Begin(CONFIG.SystemConnectionString);
            BookConnection = Begin(CONFIG.CONN_STRING_BOOK);
            EstuderConnection = Begin(CONFIG.EstuderConnectionString);
        }

        public void CloseWithCommit()
        {
            Close("COMMIT TRANSACTION");
        }

        public void CloseWithRollBack()
        {
            Close("ROLLBACK TRANSACTION");
        }

        private static string Begin(string connectionString)
        {
            if (string.IsNullOrEmpty(connectionString)) return null;
            SqlHelper.Record("BEGIN TRANSACTION", CommandType.Text, null, connectionString);
            return connectionString;
        }

        private void Close(string statement)
        {
            var open = new List<string> { SystemConnection, BookConnection, EstuderConnection };
            foreach (string connectionString in open)
                if (connectionString != null) SqlHelper.Record(statement, CommandType.Text, null, connectionString);
            SystemConnection = BookConnection = EstuderConnection = null;
            if (SqlHelper.CHKConnections == this) SqlHelper.CHKConnections = null;
        }
    }
}
