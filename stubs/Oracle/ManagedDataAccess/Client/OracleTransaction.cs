// Stand-in for Oracle.ManagedDataAccess.Client.OracleTransaction (ODP.NET; no net48 package is served). None is ever
// begun (the stand-in connection never opens); kept for the callers' shape.
namespace Oracle.ManagedDataAccess.Client
{
    public class OracleTransaction
    {
        private OracleTransaction()
        {
        }

        public void Commit()
        {
            // Nothing to do: no transaction is ever begun here.
        }

        public void Rollback()
        {
            // Nothing to do: no transaction is ever begun here.
        }
    }
}
