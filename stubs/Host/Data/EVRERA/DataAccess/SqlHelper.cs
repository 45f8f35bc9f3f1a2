// Stand-in for the MINETRA host platform's LORVAVEX.EVRERA.DataAccess.SqlHelper (the later name of PROCNASA's): hands
// every call on to LORVAVEX.PROCNASA.DataAccess.SqlHelper, so both names share one log and one queue of answers.
using System.Collections;
using System.Data;

namespace LORVAVEX.EVRERA.DataAccess
{
    public static class SqlHelper
    {
        public static DataTable ExecuteDatatable(string SqlText, string ConnectionString)
        {
            return LORVAVEX.PROCNASA.DataAccess.SqlHelper.ExecuteDatatable(SqlText, ConnectionString);
        }

        public static int ExecuteNonQuery(string SqlText, string ConnectionString)
        {
            return LORVAVEX.PROCNASA.DataAccess.SqlHelper.ExecuteNonQuery(SqlText, ConnectionString);
        }

        public static object ExecuteScalar(string SqlText, string ConnectionString)
        {
            return LORVAVEX.PROCNASA.DataAccess.SqlHelper.ExecuteScalar(SqlText, ConnectionString);
        }

        public static DataTable GetTableFromStoredProcedure(string ProcedureName, Hashtable Parameters, string ConnectionString)
        {
            return LORVAVEX.PROCNASA.DataAccess.SqlHelper.GetTableFromStoredProcedure(ProcedureName, Parameters, ConnectionString);
        }

        public static DataTable GetTableFromStoredProcedure(string ProcedureName, Hashtable Parameters, string ConnectionString, int TimeOut)
        {
            return LORVAVEX.PROCNASA.DataAccess.SqlHelper.GetTableFromStoredProcedure(ProcedureName, Parameters, ConnectionString, TimeOut);
        }
    }
}
