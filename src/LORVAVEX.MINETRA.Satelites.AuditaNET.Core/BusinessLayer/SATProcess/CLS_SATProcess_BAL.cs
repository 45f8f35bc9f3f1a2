using System;
using System.Collections.Generic;
using System.Text;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATProcess;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess
{
    /// <summary>
    /// Reglas de negocio de las sesiones de descarga del SAT: crea las tablas en las que CLS_SATProcess_DAL registra
    /// cada sesión (SATProcess), sus CFDI encontrados (SATProcessCFDI) y sus cancelaciones (SATProcessCANC).
    /// </summary>
    public class CLS_SATProcess_BAL
    {
        private string ConnectionString;

        /// <summary>
        /// Constructor
        /// </summary>
        public CLS_SATProcess_BAL()
        {
            // Read once here, so a later change to CONFIG.CONN_STRING_BOOK does not reach an
            // instance that already exists.
            ConnectionString = CONFIG.CONN_STRING_BOOK;
        }

        /// <summary>
        /// Crea las tablas de las sesiones de descarga si no existen y agrega las columnas que les falten.
        /// </summary>
        public void CreateTablesSATProcess()
        {
            // Any failure is rethrown as a plain Exception whose message starts with
            // "CreateTablesSATProcess: ". The original exception type is not kept.
            try
            {
                /* Sesión de descarga: una columna por propiedad de CLS_SATProcess_Info (ProcessId es su Id) */
                List<string[]> process = new List<string[]>();
                // Each entry is { column name, SQL type and options }. List order is the column
                // order of a newly created table.
                process.Add(new string[] { "ProcessUser", "nvarchar(100) null" });
                process.Add(new string[] { "InitialDate", "datetime null" });
                process.Add(new string[] { "FinalDate", "datetime null" });
                process.Add(new string[] { "SaveInvoice", "bit not null default 0" });
                process.Add(new string[] { "SaveReceived", "bit not null default 0" });
                process.Add(new string[] { "Complement", "nvarchar(50) null" });
                process.Add(new string[] { "StartOn", "datetime null" });
                process.Add(new string[] { "EndOn", "datetime null" });
                process.Add(new string[] { "SearchFinished", "bit not null default 0" });
                process.Add(new string[] { "DownloadFinished", "bit not null default 0" });
                process.Add(new string[] { "ImportFinished", "bit not null default 0" });
                process.Add(new string[] { "AmountFind", "int not null default 0" });
                process.Add(new string[] { "AmountDownload", "int not null default 0" });
                process.Add(new string[] { "AmountImport", "int not null default 0" });
                process.Add(new string[] { "Overwrite", "bit not null default 0" });
                process.Add(new string[] { "ImportClients", "bit not null default 0" });
                process.Add(new string[] { "ImportSuppliers", "bit not null default 0" });
                process.Add(new string[] { "ImportProducts", "bit not null default 0" });
                process.Add(new string[] { "ImportEmployes", "bit not null default 0" });
                process.Add(new string[] { "ImportSuplierProduct", "bit not null default 0" });
                process.Add(new string[] { "ImportEmployesProduct", "bit not null default 0" });
                process.Add(new string[] { "Cookie", "nvarchar(max) null" });
                process.Add(new string[] { "Comments", "nvarchar(500) null" });
                process.Add(new string[] { "ImportFinished2", "bit not null default 0" });
                process.Add(new string[] { "KeepFiles", "bit not null default 0" });
                process.Add(new string[] { "RetryImport", "int not null default 0" });
                process.Add(new string[] { "RetryImportReceived", "int not null default 0" });

                /* CFDI encontrados en la sesión (CFDIType: 0 emitidos, 1 recibidos) */
                List<string[]> cfdi = new List<string[]>();
                cfdi.Add(new string[] { "SessionId", "int not null" });
                cfdi.Add(new string[] { "UUID", "nvarchar(50) not null" });
                cfdi.Add(new string[] { "CFDIType", "int not null default 0" });
                cfdi.Add(new string[] { "Cancelled", "bit not null default 0" });
                cfdi.Add(new string[] { "DateCancellation", "datetime null" });
                cfdi.Add(new string[] { "Downloaded", "bit not null default 0" });
                cfdi.Add(new string[] { "Imported", "bit not null default 0" });
                cfdi.Add(new string[] { "URL", "nvarchar(max) null" });

                /* Cancelaciones encontradas en la sesión */
                List<string[]> canc = new List<string[]>();
                canc.Add(new string[] { "SessionId", "int not null" });
                canc.Add(new string[] { "UUID", "nvarchar(50) not null" });
                canc.Add(new string[] { "EmisorRFC", "nvarchar(20) null" });
                canc.Add(new string[] { "EmisorRS", "nvarchar(1000) null" });
                canc.Add(new string[] { "ReceptorRFC", "nvarchar(20) null" });
                canc.Add(new string[] { "ReceptorRS", "nvarchar(1000) null" });
                canc.Add(new string[] { "FechaEmision", "datetime null" });
                canc.Add(new string[] { "FechaTimbrado", "datetime null" });
                canc.Add(new string[] { "Total", "decimal(18, 6) null" });
                canc.Add(new string[] { "TipoComprobante", "nvarchar(50) null" });
                canc.Add(new string[] { "FechaCancelacion", "datetime null" });

                StringBuilder sb = new StringBuilder();
                // Only the session table gets an identity primary key. ProcessId starts at 1 and
                // steps by 1.
                sb.Append(BuildCreateTable(CLS_SATProcess_DAL.ProcessTableName, "ProcessId int identity(1,1) not null primary key", process));
                // A null key means the CFDI and cancellation tables are created with just their
                // listed columns and no primary key.
                sb.Append(BuildCreateTable(CLS_SATProcess_DAL.CFDITableName, null, cfdi));
                sb.Append(BuildCreateTable(CLS_SATProcess_DAL.CANCTableName, null, canc));

                // The three tables are sent to the server as a single batch, in the order built
                // above.
                SqlHelper.ExecuteNonQuery(sb.ToString(), ConnectionString, 999);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CreateTablesSATProcess: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Sentencia que crea la tabla si no existe y agrega cada columna que le falte.
        /// </summary>
        private static string BuildCreateTable(string TableName, string KeyColumn, List<string[]> Columns)
        {
            // Table and column names go into the SQL text unescaped, inside [ ] and N'...', so
            // they must not contain ] or '.
            StringBuilder sb = new StringBuilder();
            List<string> definitions = new List<string>();
            if (!string.IsNullOrEmpty(KeyColumn))
                definitions.Add(KeyColumn);
            foreach (string[] column in Columns)
                definitions.Add(string.Format("[{0}] {1}", column[0], column[1]));

            // OBJECT_ID with type 'U' is NULL only when no user table of that name exists, so an
            // existing table is left as it is.
            sb.AppendLine(string.Format("IF OBJECT_ID(N'{0}', N'U') IS NULL", TableName));
            sb.AppendLine(string.Format("    CREATE TABLE [{0}] ({1});", TableName, string.Join(", ", definitions)));
            // The column checks run after the create. On a table that was just created every
            // column already exists, so no ALTER runs.
            foreach (string[] column in Columns)
            {
                sb.AppendLine(string.Format("IF COL_LENGTH(N'{0}', N'{1}') IS NULL", TableName, column[0]));
                // On an existing table, missing columns are added as nullable. For example, "bit
                // not null default 0" becomes "bit null default 0", so the ADD works even when the
                // table already has rows.
                sb.AppendLine(string.Format("    ALTER TABLE [{0}] ADD [{1}] {2};", TableName, column[0], column[1].Replace(" not null", " null")));
            }
            return sb.ToString();
        }
    }
}
