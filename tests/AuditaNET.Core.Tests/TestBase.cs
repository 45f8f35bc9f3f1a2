using System;
using System.Data;
using System.IO;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;
using Xunit;

// The stand-ins keep one statement log and one registry for the whole process: tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace AuditaNET.Core.Tests
{
    /// <summary>Each test starts with the host configuration set and an empty statement log, queue and registry.</summary>
    public abstract class TestBase : IDisposable
    {
        /// <summary>
        /// Every statement in these tests is expected to use this connection string.
        /// </summary>
        protected const string Conn = "Data Source=localhost;Initial Catalog=AuditaNET;Integrated Security=True";
        protected readonly string TempDir;
        /// <summary>
        /// Saved so Dispose can restore it if a test changes the current directory.
        /// </summary>
        private readonly string currentDir = Environment.CurrentDirectory;

        protected TestBase()
        {
            // The system and book connections both point at Conn, so the all-statements connection
            // checks cover both layers.
            CONFIG.SystemConnectionString = Conn;
            CONFIG.CONN_STRING_BOOK = Conn;
            CONFIG.EstuderConnectionString = "Data Source=localhost;Initial Catalog=Estuder;Integrated Security=True";
            CONFIG.LicenseSerial = "DEMO-0000-0000-0000";
            gUsuario.Login = "ADMIN";
            gUsuario.Iniciales = "ADM";
            SqlHelper.ClearLog();
            SqlHelper.ClearQueue();
            CLS_HostRegistry.Clear();
            // A unique folder per test, so leftovers from one test never collide with another.
            TempDir = Path.Combine(Path.GetTempPath(), "auditanet-tests-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(TempDir);
        }

        /// <summary>The statements sent so far whose text contains the given text.</summary>
        protected static CLS_SqlLogEntry[] Sent(string contains)
        {
            // The match ignores case, so lowercase keys such as "update ResultSATProcessENC" still
            // find their statements.
            return SqlHelper.Log.Where(e => e.CommandText != null && e.CommandText.IndexOf(contains, StringComparison.OrdinalIgnoreCase) >= 0).ToArray();
        }

        /// <summary>A table with the given columns and rows, to queue as the database's answer.</summary>
        protected static DataTable Table(string[] columns, params object[][] rows)
        {
            var table = new DataTable();
            // Columns are added without a type, so every value is stored as a string.
            foreach (string c in columns) table.Columns.Add(c);
            foreach (object[] r in rows) table.Rows.Add(r);
            return table;
        }

        protected static string Data(string file)
        {
            return Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Data", file);
        }

        public void Dispose()
        {
            Environment.CurrentDirectory = currentDir;
            // A folder that cannot be deleted must not fail the test.
            try { Directory.Delete(TempDir, true); } catch (IOException) { }
        }
    }
}
