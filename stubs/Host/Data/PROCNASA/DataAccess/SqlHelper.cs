// Stand-in for the MINETRA host platform's LORVAVEX.PROCNASA.DataAccess.SqlHelper. SQL Server can't be had here, so it
// connects nowhere: it records every call in Log (text or procedure name, command type, parameters, connection string)
// and answers an empty DataTable, null (ExecuteScalar) or 1 row affected (ExecuteNonQuery), unless a test or a run
// queued an answer with QueueResult / QueueScalar: the first queued answer whose text is contained in the statement
// (ordinal, case-insensitive) is answered once and removed. Thread-safe.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;

namespace LORVAVEX.PROCNASA.DataAccess
{
    public static class SqlHelper
    {
        private static readonly object sync = new object();
        private static readonly List<CLS_SqlLogEntry> log = new List<CLS_SqlLogEntry>();
        private static readonly List<KeyValuePair<string, DataTable>> queuedTables = new List<KeyValuePair<string, DataTable>>();
        private static readonly List<KeyValuePair<string, object>> queuedScalars = new List<KeyValuePair<string, object>>();

        /// <summary>The install's connections and transaction, set by the plug-in while it installs.</summary>
        public static CLS_CHKConnections CHKConnections { get; set; }

        #region Log and queued answers

        /// <summary>A copy of every statement recorded so far, oldest first.</summary>
        public static List<CLS_SqlLogEntry> Log
        {
            get { lock (sync) { return new List<CLS_SqlLogEntry>(log); } }
        }

        public static void ClearLog()
        {
            lock (sync) { log.Clear(); }
        }

        /// <summary>Drops the queued answers that no statement has taken yet.</summary>
        public static void ClearQueue()
        {
            lock (sync) { queuedTables.Clear(); queuedScalars.Clear(); }
        }

        /// <summary>The next ExecuteDatatable / GetTableFromStoredProcedure whose text contains textContains answers table.</summary>
        public static void QueueResult(string textContains, DataTable table)
        {
            lock (sync) { queuedTables.Add(new KeyValuePair<string, DataTable>(textContains ?? string.Empty, table)); }
        }

        /// <summary>The next ExecuteScalar / ExecuteNonQuery whose text contains textContains answers value.</summary>
        public static void QueueScalar(string textContains, object value)
        {
            lock (sync) { queuedScalars.Add(new KeyValuePair<string, object>(textContains ?? string.Empty, value)); }
        }

        #endregion

        #region Calls

        public static DataTable ExecuteDatatable(string SqlText, string ConnectionString)
        {
            return ExecuteDatatable(SqlText, null, ConnectionString, 0);
        }

        public static DataTable ExecuteDatatable(string SqlText, string ConnectionString, int TimeOut)
        {
            return ExecuteDatatable(SqlText, null, ConnectionString, TimeOut);
        }

        public static DataTable ExecuteDatatable(string SqlText, Hashtable Parameters, string ConnectionString, int TimeOut)
        {
            return AnswerTable(SqlText, CommandType.Text, Parameters, ConnectionString);
        }

        public static int ExecuteNonQuery(string SqlText, string ConnectionString)
        {
            return ExecuteNonQuery(SqlText, ConnectionString, 0);
        }

        public static int ExecuteNonQuery(string SqlText, string ConnectionString, int TimeOut)
        {
            object value;
            if (!AnswerScalar(SqlText, ConnectionString, out value)) return 1;
            return value == null || value is DBNull ? 0 : Convert.ToInt32(value);
        }

        public static object ExecuteScalar(string SqlText, string ConnectionString)
        {
            return ExecuteScalar(SqlText, ConnectionString, 0);
        }

        public static object ExecuteScalar(string SqlText, string ConnectionString, int TimeOut)
        {
            object value;
            AnswerScalar(SqlText, ConnectionString, out value);
            return value;
        }

        public static DataTable GetTableFromStoredProcedure(string ProcedureName, Hashtable Parameters, string ConnectionString)
        {
            return GetTableFromStoredProcedure(ProcedureName, Parameters, ConnectionString, 0);
        }

        public static DataTable GetTableFromStoredProcedure(string ProcedureName, Hashtable Parameters, string ConnectionString, int TimeOut)
        {
            return AnswerTable(ProcedureName, CommandType.StoredProcedure, Parameters, ConnectionString);
        }

        #endregion

        #region Helpers

        /// <summary>Records a statement without answering it (used by the transaction stand-in).</summary>
        internal static void Record(string text, CommandType type, Hashtable parameters, string connectionString)
        {
            var entry = new CLS_SqlLogEntry { CommandText = text, CommandType = type, ConnectionString = connectionString };
            if (parameters != null)
                entry.Parameters = parameters.Cast<DictionaryEntry>()
                    .Select(p => new KeyValuePair<string, object>(Convert.ToString(p.Key), p.Value))
                    .OrderBy(p => p.Key, StringComparer.Ordinal).ToList();
            lock (sync) { log.Add(entry); }
        }

        private static DataTable AnswerTable(string text, CommandType type, Hashtable parameters, string connectionString)
        {
            lock (sync)
            {
                Record(text, type, parameters, connectionString);
                int i = queuedTables.FindIndex(q => Matches(text, q.Key));
                if (i < 0) return new DataTable();
                DataTable table = queuedTables[i].Value;
                queuedTables.RemoveAt(i);
                return table ?? new DataTable();
            }
        }

        private static bool AnswerScalar(string text, string connectionString, out object value)
        {
            lock (sync)
            {
                Record(text, CommandType.Text, null, connectionString);
                int i = queuedScalars.FindIndex(q => Matches(text, q.Key));
                value = null;
                if (i < 0) return false;
                value = queuedScalars[i].Value;
                queuedScalars.RemoveAt(i);
                return true;
            }
        }

        private static bool Matches(string text, string textContains)
        {
            return (text ?? string.Empty).IndexOf(textContains, StringComparison.OrdinalIgnoreCase) >= 0;
        }

        #endregion
    }
}
