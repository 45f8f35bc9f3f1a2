// Stand-in for Oracle.ManagedDataAccess.Client.OracleCommandBuilder (ODP.NET; no net48 package is served): building
// the INSERT needs the table's schema from the server, so it fails as the stand-in connection does.
namespace Oracle.ManagedDataAccess.Client
{
    public class OracleCommandBuilder
    {
        private readonly OracleDataAdapter adapter;

        public OracleCommandBuilder(OracleDataAdapter adapter)
        {
            this.adapter = adapter;
        }

        public OracleCommand GetInsertCommand()
        {
            // Always throws in this stub, whereas ODP.NET's builder derives the INSERT from the
            // adapter's SelectCommand.
            throw OracleDataAdapter.ServerError(adapter?.SelectCommand);
        }
    }
}
