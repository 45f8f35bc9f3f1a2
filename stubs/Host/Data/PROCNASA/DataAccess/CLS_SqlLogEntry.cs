// Stand-in for the MINETRA host platform's database log entry: one statement that the SqlHelper stand-in was given
// (it connects nowhere; see SqlHelper). Tests and the host example read these from SqlHelper.Log.
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace LORVAVEX.PROCNASA.DataAccess
{
    /// <summary>One statement sent to the stand-in database.</summary>
    public class CLS_SqlLogEntry
    {
        /// <summary>The statement text, or the procedure name for a stored procedure.</summary>
        public string CommandText { get; set; }

        public CommandType CommandType { get; set; }

        /// <summary>Parameter name and value, in the order of their names.</summary>
        public List<KeyValuePair<string, object>> Parameters { get; set; } = new List<KeyValuePair<string, object>>();

        public string ConnectionString { get; set; }

        public override string ToString()
        {
            string text = CommandType == CommandType.StoredProcedure ? "EXEC " + CommandText : CommandText;
            if (Parameters == null || Parameters.Count == 0) return text;
            return text + " -- " + string.Join(", ", Parameters.Select(p => p.Key + "=" + (p.Value ?? "NULL")));
        }
    }
}
