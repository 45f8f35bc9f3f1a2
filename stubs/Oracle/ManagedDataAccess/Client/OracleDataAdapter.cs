// Stand-in for Oracle.ManagedDataAccess.Client.OracleDataAdapter (ODP.NET; no net48 package is served): Fill and
// Update need the server, and fail as the stand-in connection does.
using System;
using System.Data;

namespace Oracle.ManagedDataAccess.Client
{
    public class OracleDataAdapter
    {
        public OracleDataAdapter()
        {
        }

        public OracleCommand SelectCommand { get; set; }

        public OracleCommand InsertCommand { get; set; }

        public void Fill(DataSet dataSet, string srcTable)
        {
            throw ServerError(SelectCommand);
        }

        public void Update(DataSet dataSet, string srcTable)
        {
            // Looks only at InsertCommand; the real adapter picks each row's command by its state.
            throw ServerError(InsertCommand);
        }

        internal static Exception ServerError(OracleCommand command)
        {
            if (command == null || command.Connection == null)
                return new InvalidOperationException("The command has no connection");
            return command.Connection.Unreachable();
        }
    }
}
