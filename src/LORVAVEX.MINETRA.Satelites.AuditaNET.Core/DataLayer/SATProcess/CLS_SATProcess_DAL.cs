/*
 * Tracks a SAT search, download and import process in the SATProcess tables, and stages parsed
 * CFDI data in memory before bulk-copying it to the book database. The static methods build T-SQL
 * text, escape quoted values through SqlText, and run it through SqlHelper on
 * CONFIG.CONN_STRING_BOOK. Most wrap the statement in TRY/CATCH with a transaction and turn a
 * selected flag or a row count into a bool. The instance methods share state: BooksList holds one
 * DataTable per book, the Id* fields count staged rows, and the *TableName properties name the
 * destinations. BuildDataSATBooks is called once per CFDI and appends rows numbered from those
 * counters. InsertBooksSAT then replaces each counter with a folio base, shifts every number and
 * parent link by it, and bulk-inserts each book; InsertBitacoraSAT does the same for the log book.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Pagos;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.ComercioExterior;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATProcess
{
    /// <summary>
    /// Class that provides an abstraction to the database (DAL)
    /// </summary>
    public class CLS_SATProcess_DAL
    {
        /// <summary>
        /// Pairs a book name with the DataTable staged for it. Lookups use List.Find on BookName,
        /// and Find returns a default struct when no name matches. That struct has a null
        /// DataContent, so the first NewRow or Rows access on it throws a NullReferenceException.
        /// </summary>
        public struct SATBooks
        {
            /// <summary>
            /// Lookup key, compared by exact, case-sensitive equality with literals such as
            /// "gMaestraSat" and "gComprobanteSATENC".
            /// </summary>
            public string BookName;
            /// <summary>
            /// Rows staged for this book. The field is a reference, so rows added through the
            /// struct copy that Find returns land in the shared table.
            /// </summary>
            public DataTable DataContent;
            public int GenericNumDoc;
            public int CurrentNumDoc;
            public int NextNumDoc;
        }

        #region Variables
        /// <summary>
        /// Must contain an entry for every book name used by BuildDataSATBooks, InsertBooksSAT and
        /// InsertBitacoraSAT, including books that stay empty, because each method calls Find
        /// without checking the result.
        /// </summary>
        public List<SATBooks> BooksList { get; set; }
        /// <summary>
        /// Per-book counters. BuildDataSATBooks writes the current value into a row and then adds
        /// one. InsertBooksSAT overwrites each counter with the GetFolio result and adds that base
        /// to the stored values, so the meaning of these fields changes after that call.
        /// </summary>
        public int IdMaestra { get; set; }
        public int IdComprobante { get; set; }
        public int IdImpuestoTras { get; set; }
        public int IdImpuestoRet { get; set; }
        public int IdPago { get; set; }
        public int IdPagoDocto { get; set; }
        public int IdPagoImpuesto { get; set; }
        public int IdPagoTras { get; set; }
        public int IdPagoRet { get; set; }
        public int IdRecibo { get; set; }
        public int IdBitacora { get; set; }
        public int IdComercioExteriorSAT { get; set; }
        public int IdComercioExteriorMercanciaSAT { get; set; }
        public int IdMercanciaDescripcionEspecificaSAT { get; set; }
        public int IdImpuestoProducto { get; set; }
        /// <summary>
        /// Counter for concept rows. InsertBooksSAT refreshes it through GetNextId on the detail
        /// table name instead of GetFolio, and adds it to IdDetalle of the local-tax rows.
        /// </summary>
        public int IdDetalleComprobante { get; set; }
        /// <summary>
        /// Block keys copied unchanged into CVE_BLOQ of every row of the matching book. This class
        /// only reads them, so the caller must set them before BuildDataSATBooks runs.
        /// </summary>
        public int Cve_Maestra { get; set; }
        public int Cve_Comprobante { get; set; }
        public int Cve_ImpuestoTras { get; set; }
        public int Cve_ImpuestoRet { get; set; }
        public int Cve_Pago { get; set; }
        public int Cve_PagoDocto { get; set; }
        public int Cve_PagoImpuesto { get; set; }
        public int Cve_PagoTras { get; set; }
        public int Cve_PagoRet { get; set; }
        public int Cve_Recibo { get; set; }
        public int Cve_Bitacora { get; set; }
        public int Cve_ComercioExteriorSAT { get; set; }
        public int Cve_ComercioExteriorMercanciaSAT { get; set; }
        public int Cve_MercanciaDescripcionEspecificaSAT { get; set; }
        public int Cve_ImpuestoProducto { get; set; }
        /// <summary>
        /// Destination table names handed to BulkIns. The caller must set them before
        /// InsertBooksSAT or InsertBitacoraSAT runs, because the bulk copy takes each name as
        /// given.
        /// </summary>
        public string MaestraTableName { get; set; }
        public string ComprobanteTableName { get; set; }
        public string ComprobanteDETTableName { get; set; }
        public string ImpuestoTrasTableName { get; set; }
        public string ImpuestoRetTableName { get; set; }
        public string PagoTableName { get; set; }
        public string PagoDoctoTableName { get; set; }
        public string PagoImpuestoTableName { get; set; }
        public string PagoTrasTableName { get; set; }
        public string PagoRetTableName { get; set; }
        public string ReciboTableName { get; set; }
        public string BitacoraTableName { get; set; }
        public string ComercioExteriorSATTableName { get; set; }
        public string ComercioExteriorMercanciaSATTableName { get; set; }
        public string MercanciaDescripcionEspecificaSATTableName { get; set; }
        public string ImpuestoProductoTableName { get; set; }
        #endregion

        #region Constantes
        /// <summary>
        /// Proccess table name
        /// </summary>
        public const string ProcessTableName = "SATProcess";
        /// <summary>
        /// Cancellations table name
        /// </summary>
        public const string CANCTableName = "SATProcessCANC";
        /// <summary>
        /// CFDI table name
        /// </summary>
        public const string CFDITableName = "SATProcessCFDI";
        #endregion

        #region Accesors
        /// <summary>
        /// Get property for CLS_SATProcess_Info objects by Id
        /// </summary>
        /// <param name="Id">Id for the object to get properties</param>
        /// <returns>Type CLS_SATProcess_Info that contains the data of the properties</returns>
        public static CLS_SATProcess_Info GetEntiyObject(int Id)
        {
            // CODE: Query to get the main properties of a CLS_SATProcess_Info object
            string pSQL = string.Format("select top 1 * from SATProcess where ProcessId={0}", Id);
            // Reads the first matching row only. The method returns null when SqlHelper gives null
            // or no row, so callers must check the result before touching its members.
            DataTable pData = SqlHelper.ExecuteDatatable(pSQL, CONFIG.CONN_STRING_BOOK);
            if (pData != null && pData.Rows.Count > 0) return GetEntiyObject(pData.Rows[0]); else return null;
        }

        /// <summary>
        /// Get property for CLS_SATProcess_Info objects by DataRow
        /// </summary>
        /// <param name="rw">DataRow for the object to get properties</param>
        /// <returns>Type CLS_SATProcess_Info that contains the data of the properties</returns>
        public static CLS_SATProcess_Info GetEntiyObject(DataRow rw)
        {
            // Reads each column by name, so the row must come from a query that returns all of
            // them; a missing column throws ArgumentException. DBNull falls back to 0, empty text,
            // false or DateTime.Today, depending on the property type.
            CLS_SATProcess_Info pData = new CLS_SATProcess_Info(); // New Object with return data

            // CODE: Assiging main properties.
            pData.Id = rw["ProcessId"] != System.DBNull.Value ? Convert.ToInt32(rw["ProcessId"].ToString()) : 0; // Id property
            pData.ProcessUser = rw["ProcessUser"] != System.DBNull.Value ? rw["ProcessUser"].ToString() : string.Empty; // ProcessUser property
            // A NULL date is replaced by today's date. A process whose FinalDate or EndOn was
            // never written therefore reads as ending today, not as empty.
            pData.InitialDate = rw["InitialDate"] != System.DBNull.Value ? Convert.ToDateTime(rw["InitialDate"].ToString()) : DateTime.Today; // InitialDate property
            pData.FinalDate = rw["FinalDate"] != System.DBNull.Value ? Convert.ToDateTime(rw["FinalDate"].ToString()) : DateTime.Today; // FinalDate property
            pData.StartOn = rw["StartOn"] != System.DBNull.Value ? Convert.ToDateTime(rw["StartOn"].ToString()) : DateTime.Today; // StartOn property
            pData.EndOn = rw["EndOn"] != System.DBNull.Value ? Convert.ToDateTime(rw["EndOn"].ToString()) : DateTime.Today; // EndOn property
            // SQL bit columns arrive as boxed bool, so Convert.ToBoolean takes them directly.
            // Every flag read here feeds CanRetryProcess or the callers' stage checks.
            pData.SaveInvoice = rw["SaveInvoice"] != System.DBNull.Value ? Convert.ToBoolean(rw["SaveInvoice"]) : false; // SaveInvoice property
            pData.SaveReceived = rw["SaveReceived"] != System.DBNull.Value ? Convert.ToBoolean(rw["SaveReceived"]) : false; // SaveReceived property
            pData.Complement = rw["Complement"] != System.DBNull.Value ? rw["Complement"].ToString() : string.Empty; // Complement property
            pData.SearchFinished = rw["SearchFinished"] != System.DBNull.Value ? Convert.ToBoolean(rw["SearchFinished"]) : false; // SearchFinished property
            pData.DownloadFinished = rw["DownloadFinished"] != System.DBNull.Value ? Convert.ToBoolean(rw["DownloadFinished"]) : false; // DownloadFinished property
            pData.ImportFinished = rw["ImportFinished"] != System.DBNull.Value ? Convert.ToBoolean(rw["ImportFinished"]) : false; // ImportFinished property
            pData.ImportFinished2 = rw["ImportFinished2"] != System.DBNull.Value ? Convert.ToBoolean(rw["ImportFinished2"]) : false; // ImportFinished2 property
            pData.AmountFind = rw["AmountFind"] != System.DBNull.Value ? Convert.ToInt32(rw["AmountFind"].ToString()) : 0; // AmountFind property
            pData.AmountDownload = rw["AmountDownload"] != System.DBNull.Value ? Convert.ToInt32(rw["AmountDownload"].ToString()) : 0; // AmountDownload property
            pData.AmountImport = rw["AmountImport"] != System.DBNull.Value ? Convert.ToInt32(rw["AmountImport"].ToString()) : 0; // AmountImport property
            pData.Overwrite = rw["Overwrite"] != System.DBNull.Value ? Convert.ToBoolean(rw["Overwrite"]) : false; // Overwrite property
            pData.ImportClients = rw["ImportClients"] != System.DBNull.Value ? Convert.ToBoolean(rw["ImportClients"]) : false; // ImportClients property
            pData.ImportSuppliers = rw["ImportSuppliers"] != System.DBNull.Value ? Convert.ToBoolean(rw["ImportSuppliers"]) : false; // ImportSuppliers property
            pData.ImportEmployes = rw["ImportEmployes"] != System.DBNull.Value ? Convert.ToBoolean(rw["ImportEmployes"]) : false; // ImportEmployes property
            pData.ImportProducts = rw["ImportProducts"] != System.DBNull.Value ? Convert.ToBoolean(rw["ImportProducts"]) : false; // ImportProducts property
            pData.ImportSuplierProduct = rw["ImportSuplierProduct"] != System.DBNull.Value ? Convert.ToBoolean(rw["ImportSuplierProduct"]) : false; // ImportSuplierProduct property
            pData.ImportEmployesProduct = rw["ImportEmployesProduct"] != System.DBNull.Value ? Convert.ToBoolean(rw["ImportEmployesProduct"]) : false; // ImportEmployesProduct property
            // Holds the text that SetCookieToProcces writes for this process.
            pData.Cookie = rw["Cookie"] != System.DBNull.Value ? rw["Cookie"].ToString() : string.Empty; // Cookie property
            pData.KeepFiles = rw["KeepFiles"] != System.DBNull.Value ? Convert.ToBoolean(rw["KeepFiles"]) : false; // KeepFiles property
            // Retry counters read by CanRetryProcess: RetryImport for issued documents and
            // RetryImportReceived for received ones.
            pData.RetryImport = rw["RetryImport"] != System.DBNull.Value ? Convert.ToInt32(rw["RetryImport"].ToString()) : 0; // RetryImport property
            pData.RetryImportReceived = rw["RetryImportReceived"] != System.DBNull.Value ? Convert.ToInt32(rw["RetryImportReceived"].ToString()) : 0; // RetryImportReceived property

            return pData;
        }

        /// <summary>
        /// A retry is allowed when issued CFDIs are saved and their retry counter is above 0, or
        /// else when received ones are saved and their counter is above 0. Example: SaveInvoice
        /// true with RetryImport 0, and SaveReceived true with RetryImportReceived 2, returns true
        /// through the second branch.
        /// </summary>
        public static bool CanRetryProcess(int id)
        {
            // An id with no row makes GetEntiyObject return null, and the member access on the
            // next line then throws NullReferenceException to the caller.
            CLS_SATProcess_Info item = GetEntiyObject(id);
            if (item.SaveInvoice && item.RetryImport > 0) return true;
            else if (item.SaveReceived && item.RetryImportReceived > 0) return true;
            else return false;
        }

        #endregion

        #region Public Methods

        /// <summary>
        /// Bulk-copies the table into SATProcessCFDI over a new connection built from the
        /// connection string. No column mappings are set, so SqlBulkCopy maps by ordinal and dt's
        /// column order must match the destination table.
        /// </summary>
        public static void InsertCFDI(DataTable dt)
        {
            using (SqlBulkCopy bulk = new SqlBulkCopy(CONFIG.CONN_STRING_BOOK))
            {
                try
                {
                    bulk.DestinationTableName = CFDITableName; // Destination table
                    bulk.WriteToServer(dt); // Write a block insert
                    bulk.Close();
                }
                catch (Exception ex)
                {
                    // throw; rethrows the same exception with its stack trace intact; the catch
                    // adds nothing else.
                    throw;
                }
            }
        }

        /// <summary>
        /// Same as InsertCFDI but targets SATProcessCANC. Only SqlException is caught and rethrown;
        /// any other exception leaves the method anyway, so callers see every failure.
        /// </summary>
        public static void InsertCANC(DataTable dt)
        {
            using (SqlBulkCopy bulk = new SqlBulkCopy(CONFIG.CONN_STRING_BOOK))
            {
                try
                {
                    bulk.DestinationTableName = CANCTableName; // Destination table
                    bulk.WriteToServer(dt); // Write a block insert
                    bulk.Close();
                }
                catch (SqlException ex) { throw; }
            }
        }

        /// <summary>
        /// Insert SATProcess in database
        /// </summary>
        /// <param name="SATProcess">Data to insert in database</param>
        /// <returns>Integer value that is the new Id of the CLS_SATProcess_Info</returns>
        public static int InsertProcess(CLS_SATProcess_Info SATProcess)
        {
            // Builds an INSERT from every public property of the entity through reflection,
            // skipping Id, and appends select @@identity so the same batch returns the new key.
            // Any failure, including a null entity or an empty property list, returns 0, so 0 is
            // the error value callers must test for.
            try
            {
                // Get the properties of the object to insert
                PropertyInfo[] oSATProcessProperties = GetProperties(SATProcess);
                // Validete properties
                if (oSATProcessProperties == null) return 0;
                // Column and value lists are built in step, one entry per property. Only the
                // pairing matters, not the order in which reflection returns the properties.
                string Columns = string.Empty;
                string Values = string.Empty;

                // For each property, build a query sentence
                foreach (PropertyInfo Property in oSATProcessProperties)
                {
                    // If is the PK, ignore this property.
                    if (Property.Name == "Id") { continue; }
                    // Add the column name to the query
                    Columns += string.Format("{0},", Property.Name);
                    // Check the type of the column and build the value structure
                    // for the query
                    if (Property.PropertyType == typeof(System.DateTime)) Values += string.Format("'{0}',", ((DateTime)Property.GetValue(SATProcess, null)).ToString("yyyy-MM-dd H:mm:ss"));
                    // Text is quoted after SqlText doubles apostrophes: O'Hara is written as
                    // 'O''Hara'. A null string becomes '' because string.Format renders null as
                    // empty.
                    if (Property.PropertyType == typeof(System.String)) Values += string.Format("'{0}',", SqlText((string)Property.GetValue(SATProcess, null)));
                    // Booleans become 1 or 0. Example: true gives "True", whose uppercase form
                    // "TRUE" selects "1".
                    if (Property.PropertyType == typeof(bool)) Values += string.Format("{0},", Property.GetValue(SATProcess, null).ToString().ToUpper() == "TRUE" ? "1" : "0");
                    // Only DateTime, string, bool and int values are written. Every property other
                    // than Id must be one of these types, or Columns gets a name with no value and
                    // the counts no longer match.
                    if (Property.PropertyType == typeof(int)) Values += string.Format("{0},", Property.GetValue(SATProcess, null));

                }
                // Removes the trailing comma. With no property besides Id, Length - 1 is -1,
                // Substring throws, and the catch returns 0.
                Columns = Columns.Substring(0, Columns.Length - 1);
                Values = Values.Substring(0, Values.Length - 1);

                // Generate the query sentence
                string pSQL = string.Format("insert into {0} ({1}) values ({2});", ProcessTableName, Columns, Values);
                // return the new identifier
                pSQL += string.Format("select @@identity;", ProcessTableName, Columns, Values);
                // The batch yields one result set, from select @@identity, whose first cell is the
                // new ProcessId.
                DataTable pData = SqlHelper.ExecuteDatatable(pSQL, CONFIG.CONN_STRING_BOOK);
                // Convert through ToString, so a decimal identity value such as 57 parses to the
                // int 57.
                return Convert.ToInt32(pData.Rows[0][0].ToString());
            }
            catch (Exception e)
            {
                // The exception is discarded; callers only see 0.
                return 0;
            }

        }

        /// <summary>
        /// Unlike the other bulk helpers, this uses the caller's connection, which must already be
        /// open. It reports failure as the exception message instead of throwing. An empty result
        /// means either success or skipped input, that is a null table or a blank table name.
        /// </summary>
        public static string InsertTable(DataTable dt, string DestinationTable, ref SqlConnection connection)
        {
            if (dt == null) return string.Empty;
            if (string.IsNullOrEmpty(DestinationTable)) return string.Empty;
            
            // Disposing the SqlBulkCopy does not close a connection supplied by the caller, so the
            // caller keeps ownership of the connection.
            using (SqlBulkCopy bulk = new SqlBulkCopy(connection))
            {
                try
                {
                    //Configuración de insert masivo
                    bulk.DestinationTableName = DestinationTable;
                    // Columns map by ordinal because no mappings are added.
                    bulk.WriteToServer(dt);
                    bulk.Close();
                }
                catch (Exception ex)
                {
                    // The message is the only failure signal; callers must treat any non-empty
                    // text as an error.
                    return ex.Message;
                }
            }
            return string.Empty;
        }
        #endregion

        /// <summary>
        /// Set a cookie object into a SATProcess that match with the Id sended
        /// </summary>
        /// <param name="ProccesId">Identifier of the proccess to be modified</param>
        /// <param name="cookie">file cookie text</param>
        /// <returns>Return the comments of the process, empty if none</returns>
        public static string SetCookieToProcces(int ProccesId, string cookie)
        {
            // Stores the cookie and reads back Comments in one server batch. If SQL raises an
            // error, CATCH rolls back and selects a column named Value. The lookup of "Comments"
            // below then throws, and the outer catch returns empty text. An unknown ProcessId
            // updates nothing and returns no Comments row, which also gives empty text.
            try
            {
                // CODE: Build the sentence for updating the table SATProcess
                // its is necessary to filter the current Id
                string pSQL = string.Empty;
                // Each fragment passes "\n" as {0}, so the batch text holds one statement per
                // line.
                pSQL += string.Format("BEGIN TRY {0}", "\n");
			    pSQL +=	string.Format("  BEGIN TRANSACTION {0}", "\n");
                // BEGIN Transaction for improve the sql server performance 

                pSQL += string.Format("    update {1} set Cookie = '{3}' where ProcessId = {2}; {0}", "\n", ProcessTableName, ProccesId, SqlText(cookie));		    

	            // END Transaction for improve the sql server performance

                pSQL += string.Format("    select Comments from {0} where ProcessId = {1};", ProcessTableName, ProccesId);

                // The select runs before COMMIT, so the Comments read comes from the same
                // transaction as the cookie update.
                pSQL += string.Format("  COMMIT TRANSACTION {0}", "\n");
                pSQL += string.Format("END TRY {0}", "\n");
                pSQL += string.Format("BEGIN CATCH {0}", "\n");
                // The rollback is guarded by @@TRANCOUNT because an error raised before the
                // transaction opened leaves nothing to roll back.
                pSQL += string.Format("  IF @@TRANCOUNT>0 ROLLBACK {0}", "\n");
                pSQL += string.Format("  select 0 as Value {0}", "\n");
                pSQL += string.Format("END CATCH {0}", "\n");
                // ExecuteDatatable returns the rows of the select; the update produces no result
                // set.
                DataTable pData = SqlHelper.ExecuteDatatable(pSQL, CONFIG.CONN_STRING_BOOK); //Execute the query on the database CONN_STRING_BOOK
                // Validate if the query returned rows
                if (pData != null && pData.Rows.Count > 0) 
                    return pData.Rows[0]["Comments"] == System.DBNull.Value ? string.Empty : pData.Rows[0]["Comments"].ToString(); 
                else 
                    return string.Empty;
            }
            catch (Exception ex)
            {
                // The failure is only written to the console, so callers cannot tell an error
                // apart from an empty Comments value.
                string MethodName = string.Format("SetCookieToProcces: {0}", ex.Message);
                System.Console.WriteLine(MethodName);
                return string.Empty;
            }
        }

        /// <summary>
        /// Sets SearchFinished and stores the comments after Funciones.StringLimit(comments, 100,
        /// "..."). The batch selects 1 after the update, or 0 from CATCH, and that first value
        /// becomes the bool. An unknown ProcessId still returns true, because select 1 does not
        /// depend on how many rows were updated.
        /// </summary>
        public static bool SetFinishSearchToProcces(int ProccesId, string comments)
        {
            try
            {
                // CODE: Build the sentence for updating the table SATProcess
                // its is necessary to filter the current Id
                string pSQL = string.Empty;
                pSQL += string.Format("BEGIN TRY {0}", "\n");
                pSQL += string.Format("  BEGIN TRANSACTION {0}", "\n");
                
                // BEGIN Transaction for improve the sql server performance
                pSQL += string.Format("    update {1} set SearchFinished = 1, Comments='{3}' where ProcessId = {2} {0}", "\n", ProcessTableName, ProccesId, SqlText(Funciones.StringLimit(comments,100,"...")));
                // END Transaction for improve the sql server performance

                pSQL += string.Format("    select 1 as Value {0}", "\n");
                pSQL += string.Format("  COMMIT TRANSACTION {0}", "\n");
                pSQL += string.Format("END TRY {0}", "\n");
                pSQL += string.Format("BEGIN CATCH {0}", "\n");
                pSQL += string.Format("  IF @@TRANCOUNT>0 ROLLBACK {0}", "\n");
                pSQL += string.Format("  select 0 as Value {0}", "\n");
                pSQL += string.Format("END CATCH {0}", "\n");
                // Convert.ToBoolean maps the selected int 1 to true and 0 to false.
                return Convert.ToBoolean(SqlHelper.ExecuteScalar(pSQL, CONFIG.CONN_STRING_BOOK)); //Execute the query on the database CONN_STRING_BOOK
            }
            catch (Exception ex)
            {
                // Logs under that label text and reports false for any client-side exception.
                string MethodName = string.Format("SetProccesAsDownloadFinished: {0}", ex.Message);
                System.Console.WriteLine(MethodName);
                return false;
            }
        }

        /// <summary>
        /// Writes EndOn and recounts the process's SATProcessCFDI rows in one UPDATE. The CFDI rows
        /// are matched by SessionId equal to this ProcessId. AmountFind counts all of them,
        /// AmountDownload those with Downloaded=1, and AmountImport those with Imported=1. Example:
        /// 10 rows, 8 downloaded and 5 imported store 10, 8 and 5.
        /// </summary>
        public static bool SetEndTimeToProcces(int ProccesId, DateTime EndTime)
        {
            try
            {
                // CODE: Build the sentence for updating the table SATProcess
                // its is necessary to filter the current Id
                string pSQL = string.Empty;
                pSQL += string.Format("BEGIN TRY {0}", "\n");
                pSQL += string.Format("  BEGIN TRANSACTION {0}", "\n");

                // BEGIN Transaction for improve the sql server performance
                pSQL += string.Format("    update {0} set {0}.EndOn = '{2}', {1}", ProcessTableName, "\n", EndTime.ToString("yyyy-MM-dd HH:mm:ss"));
                // Each count is a correlated subquery with alias p over the CFDI table. The SET
                // list continues across fragments, with commas before each newline and none before
                // WHERE.
                pSQL += string.Format("    {0}.AmountFind=(select count(p.SessionId) from {3} p where p.SessionId={1}),{2}", ProcessTableName, ProccesId,"\n",CFDITableName);
                pSQL += string.Format("    {0}.AmountDownload=(select count(p.SessionId) from {3} p where p.SessionId={1} and p.Downloaded=1),{2}", ProcessTableName, ProccesId,"\n",CFDITableName);
                pSQL += string.Format("    {0}.AmountImport=(select count(p.SessionId) from {3} p where p.SessionId={1} and p.Imported=1){2}", ProcessTableName, ProccesId,"\n",CFDITableName);
                pSQL += string.Format("    where {0}.ProcessId = {1}; {2}", ProcessTableName, ProccesId,"\n");
                // END Transaction for improve the sql server performance

                pSQL += string.Format("    select 1 as Value {0}", "\n");
                pSQL += string.Format("  COMMIT TRANSACTION {0}", "\n");
                pSQL += string.Format("END TRY {0}", "\n");
                pSQL += string.Format("BEGIN CATCH {0}", "\n");
                pSQL += string.Format("  IF @@TRANCOUNT>0 ROLLBACK {0}", "\n");
                pSQL += string.Format("  select 0 as Value {0}", "\n");
                pSQL += string.Format("END CATCH {0}", "\n");
                // Returns true from select 1, or false from the CATCH select 0 or a client
                // exception. Like the other flag setters, it returns true even when no row has
                // this ProcessId.
                return Convert.ToBoolean(SqlHelper.ExecuteScalar(pSQL, CONFIG.CONN_STRING_BOOK)); //Execute the query on the database CONN_STRING_BOOK
            }
            catch (Exception ex)
            {
                string MethodName = string.Format("SetProccesAsDownloadFinished: {0}", ex.Message);
                System.Console.WriteLine(MethodName);
                return false;
            }
        }

        /// <summary>
        /// Replaces, rather than appends to, the process Comments with Mssg after
        /// Funciones.StringLimit(Mssg, 400, "..."). It returns true from select 1 even when no row
        /// matches.
        /// </summary>
        public static bool AddMssgToProcess(int ProccesId, string Mssg)
        {
            try
            {
                // CODE: Build the sentence for updating the table SATProcess
                // its is necessary to filter the current Id
                string pSQL = string.Empty;
                pSQL += string.Format("BEGIN TRY {0}", "\n");
                pSQL += string.Format("  BEGIN TRANSACTION {0}", "\n");

                // BEGIN Transaction for improve the sql server performance
                pSQL += string.Format("    update {1} set Comments='{3}' where ProcessId = {2} {0}", "\n", ProcessTableName, ProccesId, SqlText(Funciones.StringLimit(Mssg, 400, "...")));
                // END Transaction for improve the sql server performance

                pSQL += string.Format("    select 1 as Value {0}", "\n");
                pSQL += string.Format("  COMMIT TRANSACTION {0}", "\n");
                pSQL += string.Format("END TRY {0}", "\n");
                pSQL += string.Format("BEGIN CATCH {0}", "\n");
                pSQL += string.Format("  IF @@TRANCOUNT>0 ROLLBACK {0}", "\n");
                pSQL += string.Format("  select 0 as Value {0}", "\n");
                pSQL += string.Format("END CATCH {0}", "\n");
                return Convert.ToBoolean(SqlHelper.ExecuteScalar(pSQL, CONFIG.CONN_STRING_BOOK)); //Execute the query on the database CONN_STRING_BOOK
            }
            catch (Exception ex)
            {
                // Errors are logged to the console and reported as false.
                string MethodName = string.Format("AddMssgToProcess: {0}", ex.Message);
                System.Console.WriteLine(MethodName);
                return false;
            }
        }

        /// <summary>
        /// Returns true if the proccess can launch the result empty if not 
        /// </summary>
        /// <param name="ProccesId">Proccess ID</param>
        /// <returns>Return true if the process can launch the result</returns>
        public static bool CanLaunchResult(int ProccesId)
        {
            // Counts rows with this id whose SearchFinished, DownloadFinished and ImportFinished
            // are all 1. ImportFinished2, the received-documents flag, is not part of this test.
            try
            {
                string pSQL = string.Format("select count(ProcessId) AS [id] from {0} where ProcessId={1} AND SearchFinished=1 AND DownloadFinished=1 AND ImportFinished=1", ProcessTableName, ProccesId);
                // COUNT returns int, so the direct unboxing cast matches. Any exception, including
                // a connection failure, becomes false.
                int pData = (int)SqlHelper.ExecuteScalar(pSQL, CONFIG.CONN_STRING_BOOK); //Execute the query on the database CONN_STRING_BOOK
                return pData > 0;
            }
            catch (Exception ex)
            {
                return false;
            }
        }

        /// <summary>
        /// Returns true if the download proccess is Finished
        /// </summary>
        /// <param name="ProccesId">Proccess ID</param>
        /// <returns>Return true if the download proccess for this Id is Finished</returns>
        public static bool IsDownloadFinished(int ProccesId)
        {
            // True when the row for this id has DownloadFinished=1. An unknown id counts 0 and
            // gives false, the same result as an error.
            try
            {
                string pSQL = string.Format("select count(ProcessId) AS [id] from {0} where ProcessId={1} AND DownloadFinished=1;", ProcessTableName, ProccesId);
                int pData = (int)SqlHelper.ExecuteScalar(pSQL, CONFIG.CONN_STRING_BOOK); //Execute the query on the database CONN_STRING_BOOK
                return pData > 0;
            }
            catch (Exception ex) { return false; }
        }

        /// <summary>
        /// Tests ImportFinished, the flag that SetStatusImport writes when CFDIType is 0.
        /// </summary>
        public static bool IsImportFinished(int ProccesId)
        {
            try
            {
                string pSQL = string.Format("select count(ProcessId) AS [id] from {0} where ProcessId={1} AND ImportFinished=1;", ProcessTableName, ProccesId);
                int pData = (int)SqlHelper.ExecuteScalar(pSQL, CONFIG.CONN_STRING_BOOK); //Execute the query on the database CONN_STRING_BOOK
                return pData > 0;
            }
            catch (Exception ex) { return false; }
        }

        /// <summary>
        /// Tests ImportFinished2, the flag that SetStatusImport writes for any CFDIType other than
        /// 0.
        /// </summary>
        public static bool IsImportReceivedFinished(int ProccesId)
        {
            try
            {
                string pSQL = string.Format("select count(ProcessId) AS [id] from {0} where ProcessId={1} AND ImportFinished2=1;", ProcessTableName, ProccesId);
                int pData = (int)SqlHelper.ExecuteScalar(pSQL, CONFIG.CONN_STRING_BOOK); //Execute the query on the database CONN_STRING_BOOK
                return pData > 0;
            }
            catch (Exception ex) { return false; }
        }

        /// <summary>
        /// Returns the Comments text of the first matching row. No row, DBNull or any exception all
        /// give empty text.
        /// </summary>
        public static string GetCommentsProcess(int ProcessId)
        {
            string Comments = string.Empty;
            try
            {
                string pSQL = string.Format("select comments from {0} where ProcessId={1};", ProcessTableName, ProcessId);
                DataTable pData = SqlHelper.ExecuteDatatable(pSQL, CONFIG.CONN_STRING_BOOK);
                // The column name is case-insensitive in DataRow lookups, so "comments" reads the
                // Comments column.
                if (pData != null && pData.Rows.Count > 0) Comments = pData.Rows[0]["comments"] != System.DBNull.Value ? pData.Rows[0]["comments"].ToString() : string.Empty;
                return Comments;
            } catch (Exception ex)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Returns the download and import finish flags of the proccess
        /// </summary>
        /// <param name="ProccesId">Proccess ID</param>
        /// <returns>Table with the finish flags for this Id, null on error</returns>
        public static DataTable GetFinishStatus(int ProccesId)
        {
            // Returns whatever SqlHelper yields, or null on exception. Callers must handle null as
            // well as a table with no rows.
            try
            {
                string pSQL = string.Format("select DownloadFinished, ImportFinished, ImportFinished2 from {0} where ProcessId={1};", ProcessTableName, ProccesId);
                return SqlHelper.ExecuteDatatable(pSQL, CONFIG.CONN_STRING_BOOK);
            }
            catch (Exception ex) { return null; }
        }

        /// <summary>
        /// Set the download status of a CFDI in the table SATProcessCFDI
        /// </summary>
        /// <param name="SessionId">Session identifier asociated to the CFDI</param>
        /// <param name="UUID">CFDI UUID to be setted</param>
        /// <param name="Status">Download status text</param>
        /// <returns>Return true if the update affected any row</returns>
        public static bool SetCFDIStatus(int SessionId, string UUID, string Status)
        {
            // Writes 'Descargado:' plus Status into URL for the session's rows that are not yet
            // marked Downloaded; the Downloaded column itself is not changed. With a UUID only
            // that CFDI is touched, and with an empty UUID every pending row of the session is
            // touched. Rows whose Downloaded is NULL also fail the <> 1 test and are skipped.
            try
            {
                string lUUIDWhere = string.Empty;
                // Example: UUID abc'1 adds "and UUID = 'abc''1'" to the WHERE clause.
                if (!string.IsNullOrEmpty(UUID)) lUUIDWhere = string.Format("and UUID = '{0}'", SqlText(UUID));
                // CODE: Build the sentence for updating the table SATProcess
                // its is necessary to filter the current Id
                string pSQL = string.Empty;
                pSQL += string.Format("BEGIN TRY {0}", "\n");
                pSQL += string.Format("  BEGIN TRANSACTION {0}", "\n");

                // BEGIN Transaction for improve the sql server performance
                pSQL += string.Format("    update {1} set URL = 'Descargado:{4}' where SessionId = {2} and Downloaded <> 1 {3} {0}", "\n", CFDITableName, SessionId, lUUIDWhere, SqlText(Status));
                // END Transaction for improve the sql server performance

                pSQL += string.Format("  COMMIT TRANSACTION {0}", "\n");
                pSQL += string.Format("END TRY {0}", "\n");
                pSQL += string.Format("BEGIN CATCH {0}", "\n");
                pSQL += string.Format("  IF @@TRANCOUNT>0 ROLLBACK {0}", "\n");
                pSQL += string.Format("END CATCH {0}", "\n");
                // Convert.ToBoolean turns any nonzero count from ExecuteNonQuery into true and 0
                // into false.
                return Convert.ToBoolean(SqlHelper.ExecuteNonQuery(pSQL, CONFIG.CONN_STRING_BOOK)); //Execute the query on the database CONN_STRING_BOOK
            }
            catch (Exception ex)
            {
                // Logged under that label; exceptions become false.
                string MethodName = string.Format("SetCFDIAsDownloaded: {0}", ex.Message);
                System.Console.WriteLine(MethodName);
                return false;
            }
        }

        #region Private Methods
        /// <summary>
        /// Returns the properties of the current object
        /// </summary>
        /// <returns>Array of PropertyInfo</returns>
        private static PropertyInfo[] GetProperties(CLS_SATProcess_Info SATProcess)
        {
            // Type.GetProperties() returns the public properties of the runtime type. A null
            // entity throws on GetType, the catch returns null, and InsertProcess then returns 0.
            try
            {
                Type type = null;
                PropertyInfo[] properties = null;
                type = SATProcess.GetType();
                // Get the properties of the current object
                properties = type.GetProperties();
                return properties;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Escapes a text value to be placed inside a SQL string literal
        /// </summary>
        /// <param name="value">Text to escape</param>
        /// <returns>Escaped text, null if the value is null</returns>
        private static string SqlText(string value)
        {
            // Doubles every apostrophe so the value fits inside a T-SQL '...' literal: it's
            // becomes it''s. Null passes through as null.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Rebuilds a quoted, comma separated list with every item escaped as a SQL string literal
        /// </summary>
        /// <param name="values">Quoted, comma separated list of values</param>
        /// <returns>List with each value quoted and escaped</returns>
        private static string SqlQuotedList(string values)
        {
            // Rebuilds a comma-separated list with each item quoted and escaped. Example: "'a1',
            // b'2" becomes "'a1','b''2'". A comma inside a value splits that value in two, and a
            // null list throws in Split, which is why SetCFDIStatusByUUIDs checks for empty first.
            List<string> items = new List<string>();
            foreach (string part in values.Split(','))
            {
                string item = part.Trim();
                // The Length >= 2 test keeps a lone apostrophe from being stripped as if it were a
                // quote pair. Only one outer pair is removed.
                if (item.Length >= 2 && item.StartsWith("'") && item.EndsWith("'")) item = item.Substring(1, item.Length - 2);
                items.Add(string.Format("'{0}'", SqlText(item)));
            }
            return string.Join(",", items);
        }
        #endregion

        /// <summary>
        /// Appends one CFDI to the staged books: a master row, a header row, concept rows with
        /// their local taxes, transferred and withheld taxes, payment complements with their
        /// documents and taxes, and foreign-trade rows with their goods. Child rows store the
        /// current parent counter as their link. Returns empty text, or the exception message; rows
        /// and counter increments made before a failure stay in place.
        /// </summary>
        public string BuildDataSATBooks(CLS_gMaestraInfo MaestraInfo, CLS_gComprobanteInfo ComprobanteInfo,
         List<CLS_ImpuestosTrasladosInfo> ImpuestosTrasladados,
         List<CLS_ImpuestosRetencionesInfo> ImpuestosRetenidos,
         List<CLS_PagoSATInfo> Pagos, List<CLS_ComercioExteriorSATInfo> ComercioExterior)
        {
            string pMssg;
            try
            {

                //Nulos no permitidos
                MaestraInfo.RazonSocialEmisor = MaestraInfo.RazonSocialEmisor != null ? MaestraInfo.RazonSocialEmisor : string.Empty;
                MaestraInfo.RazonSocialReceptor = MaestraInfo.RazonSocialReceptor != null ? MaestraInfo.RazonSocialReceptor : string.Empty;
                MaestraInfo.Serie = MaestraInfo.Serie != null ? MaestraInfo.Serie : string.Empty;
                MaestraInfo.Folio = MaestraInfo.Folio != null ? MaestraInfo.Folio : string.Empty;
                MaestraInfo.Informacion = MaestraInfo.Informacion != null ? MaestraInfo.Informacion : string.Empty;
                MaestraInfo.AcuseCancelado = !string.IsNullOrEmpty(MaestraInfo.AcuseCancelado) ? MaestraInfo.AcuseCancelado : string.Empty;
                MaestraInfo.ClaveNomina = MaestraInfo.ClaveNomina != null ? MaestraInfo.ClaveNomina : string.Empty;
                MaestraInfo.TipoNomina = MaestraInfo.TipoNomina != null ? MaestraInfo.TipoNomina : string.Empty;
                MaestraInfo.PeriodicidadPago = MaestraInfo.PeriodicidadPago != null ? MaestraInfo.PeriodicidadPago : string.Empty;
                // With a payment complement, the master copies the first payment's date and
                // amount. An unparsable FechaPago throws, and the method returns that message.
                if (Pagos.Count > 0)
                {
                    MaestraInfo.FechaPago = Convert.ToDateTime(Pagos[0].FechaPago);
                    // Empty or null Monto gives 0; any other text must parse as decimal or the
                    // call fails.
                    MaestraInfo.MontoPago = !string.IsNullOrEmpty(Pagos[0].Monto) ? Convert.ToDecimal(Pagos[0].Monto) : 0;
                }
                // Formatted before the Year check below. It is only written when the date is real.
                string pSATValue = MaestraInfo.FechaPago.ToString("yyyy-MM-dd H:mm:ss");

                // NewRow only shapes the row to the table schema. It joins the table at Rows.Add,
                // after every field is set.
                DataRow rwMaestraSAT = this.BooksList.Find(x => x.BookName == "gMaestraSat").DataContent.NewRow();

                // Bookkeeping columns repeated on every staged row: block key, creation time as
                // text, the initials from gUsuario, parent number and block 0, and CONT_ENC 1.
                rwMaestraSAT["CVE_BLOQ"] = Cve_Maestra;
                rwMaestraSAT["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                rwMaestraSAT["USUARIO"] = gUsuario.Iniciales;
                rwMaestraSAT["NUMDOCPADRE"] = 0;
                rwMaestraSAT["BLQPADRE"] = 0;
                rwMaestraSAT["CONT_ENC"] = 1;
                // Stores the counter value. InsertBooksSAT later adds the folio base, and children
                // store the same IdMaestra to point at this row.
                rwMaestraSAT["Num_doc"] = this.IdMaestra;
                rwMaestraSAT["UUIDSAT"] = MaestraInfo.uuid;
                rwMaestraSAT["FechaTimbradoSAT"] = MaestraInfo.FechaTimbrado.ToString("yyyy-MM-dd H:mm:ss");
                rwMaestraSAT["FechaFacturacionSAT"] = MaestraInfo.FechaFacturacion.ToString("yyyy-MM-dd H:mm:ss");
                // Text goes through Funciones.sqlEscape and Funciones.StringLimit with the width
                // given in each call. Widths differ per column, for example 100 for Serie and 500
                // for the business names.
                rwMaestraSAT["SerieSAT"] = Funciones.StringLimit(MaestraInfo.Serie, 100, string.Empty);
                rwMaestraSAT["FolioSAT"] = Funciones.StringLimit(MaestraInfo.Folio, 100, string.Empty);
                rwMaestraSAT["OrigenSAT"] = Funciones.StringLimit(Funciones.sqlEscape(MaestraInfo.Origen), 100, string.Empty);
                rwMaestraSAT["TipoComprobanteSAT"] = Funciones.sqlEscape(MaestraInfo.TipoComprobante);
                rwMaestraSAT["AgrupacionIdSAT"] = MaestraInfo.AgrupacionId;
                rwMaestraSAT["RFCEmisorSAT"] = Funciones.StringLimit(Funciones.sqlEscape(MaestraInfo.RFCEmisor), 300, string.Empty);
                rwMaestraSAT["RazonSocialEmisorSAT"] = Funciones.StringLimit(Funciones.sqlEscape(MaestraInfo.RazonSocialEmisor), 500, string.Empty);
                rwMaestraSAT["RFCReceptorSAT"] = Funciones.StringLimit(Funciones.sqlEscape(MaestraInfo.RFCReceptor), 300, string.Empty);
                rwMaestraSAT["RazonSocialReceptorSAT"] = Funciones.StringLimit(Funciones.sqlEscape(MaestraInfo.RazonSocialReceptor), 500, string.Empty);
                rwMaestraSAT["SubtotalSAT"] = MaestraInfo.Subtotal;
                rwMaestraSAT["DescuentoSAT"] = MaestraInfo.Descuento;
                rwMaestraSAT["IvaSAT"] = MaestraInfo.Iva;
                rwMaestraSAT["ISHPorcentajeSAT"] = MaestraInfo.ISHPorcentaje;
                rwMaestraSAT["ISHImporteSAT"] = MaestraInfo.ISHImporte;
                rwMaestraSAT["TotalSAT"] = MaestraInfo.Total;
                rwMaestraSAT["MonedaSAT"] = Funciones.StringLimit(Funciones.sqlEscape(MaestraInfo.Moneda), 500, string.Empty);
                rwMaestraSAT["TipoCambioSAT"] = MaestraInfo.TipoDeCambio;
                rwMaestraSAT["AnioSAT"] = MaestraInfo.Año;
                rwMaestraSAT["MesSAT"] = MaestraInfo.Mes;
                rwMaestraSAT["ClaveNominaSAT"] = Funciones.StringLimit(Funciones.sqlEscape(Convert.ToString(MaestraInfo.ClaveNomina)), 300, string.Empty);
                rwMaestraSAT["TipoNominaSAT"] = Funciones.StringLimit(Funciones.sqlEscape(Convert.ToString(MaestraInfo.TipoNomina)), 300, string.Empty);
                rwMaestraSAT["PeriodicidadPagoSAT"] = Funciones.StringLimit(Funciones.sqlEscape(Convert.ToString(MaestraInfo.PeriodicidadPago)), 300, string.Empty);
                if (MaestraInfo.FechaPago.Year > 1) rwMaestraSAT["FechaPagoSAT"] = pSATValue;
                // Flags are stored as the text "1" or "0".
                rwMaestraSAT["CanceladoSAT"] = MaestraInfo.Cancelado ? "1" : "0";
                rwMaestraSAT["InformacionSAT"] = Funciones.sqlEscape(MaestraInfo.Informacion);
                rwMaestraSAT["IsValidSAT"] = MaestraInfo.IsValid ? "1" : "0";
                // The XML is kept only when uuid is 36 characters, the length of a hyphenated
                // GUID. A null uuid throws here, and the CFDI is reported through the returned
                // message.
                if (MaestraInfo.uuid.Length == 36)
                {
                    rwMaestraSAT["XmlSAT"] = MaestraInfo.XML;
                }
                rwMaestraSAT["IdPDFSAT"] = MaestraInfo.IdPDF;
                rwMaestraSAT["CanceladoContabilizadoSAT"] = MaestraInfo.CanceladoContabilizado ? "1" : "0";
                rwMaestraSAT["AcuseCanceladoSAT"] = MaestraInfo.AcuseCancelado;
                rwMaestraSAT["VersionSAT"] = MaestraInfo.VersionCFDI;
                rwMaestraSAT["FormaDePagoSAT"] = MaestraInfo.FormaDePago;
                rwMaestraSAT["MetodoDePagoSAT"] = MaestraInfo.MetodoDePago;
                rwMaestraSAT["MontoPagoSAT"] = MaestraInfo.MontoPago;
                rwMaestraSAT["LugarExpedicionSAT"] = MaestraInfo.LugarExpedicion;
                // The master row is added before its children are staged. Its counter does not
                // move until the end of the method.
                this.BooksList.Find(x => x.BookName == "gMaestraSat").DataContent.Rows.Add(rwMaestraSAT);

                // Header row for the comprobante, keyed by IdComprobante.
                DataRow rwComprobanteSAT = this.BooksList.Find(x => x.BookName == "gComprobanteSATENC").DataContent.NewRow();

                rwComprobanteSAT["CVE_BLOQ"] = this.Cve_Comprobante;
                rwComprobanteSAT["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                rwComprobanteSAT["USUARIO"] = gUsuario.Iniciales;
                rwComprobanteSAT["NUMDOCPADRE"] = 0;
                rwComprobanteSAT["BLQPADRE"] = 0;
                rwComprobanteSAT["CONT_ENC"] = 1;
                // Num_Doc holds the header counter and IdgMaestraSAT holds the master counter.
                // InsertBooksSAT shifts each one by its own base.
                rwComprobanteSAT["Num_Doc"] = this.IdComprobante;
                rwComprobanteSAT["IdgMaestraSAT"] = this.IdMaestra;
                rwComprobanteSAT["UUIDSAT"] = Funciones.sqlEscape(ComprobanteInfo.UUID);
                rwComprobanteSAT["SerieSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.Serie), 255, string.Empty);
                rwComprobanteSAT["FolioSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.Folio), 255, string.Empty);
                // Assigned as the raw value, not formatted text like the master row's dates.
                rwComprobanteSAT["FechaTimbradoSAT"] = ComprobanteInfo.FechaTimbrado;
                rwComprobanteSAT["EmisorRFCSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.EmisorRFC), 500, string.Empty);
                rwComprobanteSAT["EmisorRazonSocialSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.EmisorRazonSocial), 500, string.Empty);
                rwComprobanteSAT["EmisorCalleSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.EmisorCalle), 500, string.Empty);
                rwComprobanteSAT["EmisorCodigoPostalSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.EmisorCodigoPostal), 300, string.Empty);
                rwComprobanteSAT["EmisorColoniaSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.EmisorColonia), 500, string.Empty);
                rwComprobanteSAT["EmisorEstadoSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.EmisorEstado), 500, string.Empty);
                rwComprobanteSAT["EmisorMunicipioSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.EmisorMunicipio), 500, string.Empty);
                rwComprobanteSAT["EmisorNoExteriorSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.EmisorNoExterior), 500, string.Empty);
                rwComprobanteSAT["EmisorPaisSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.EmisorPais), 500, string.Empty);
                rwComprobanteSAT["ReceptorRFCSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.ReceptorRFC), 500, string.Empty);
                rwComprobanteSAT["ReceptorRazonSocialSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.ReceptorRazonSocial), 500, string.Empty);
                rwComprobanteSAT["ReceptorCalleSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.ReceptorCalle), 500, string.Empty);
                rwComprobanteSAT["ReceptorCodigoPostalSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.ReceptorCodigoPostal), 500, string.Empty);
                rwComprobanteSAT["ReceptorColoniaSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.ReceptorColonia), 500, string.Empty);
                rwComprobanteSAT["ReceptorEstadoSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.ReceptorEstado), 500, string.Empty);
                rwComprobanteSAT["ReceptorMunicipioSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.ReceptorMunicipio), 500, string.Empty);
                rwComprobanteSAT["ReceptorNoExteriorSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.ReceptorNoExterior), 500, string.Empty);
                rwComprobanteSAT["ReceptorPaisSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.ReceptorPais), 500, string.Empty);
                rwComprobanteSAT["SubtotalSAT"] = ComprobanteInfo.Subtotal;
                rwComprobanteSAT["DescuentoSAT"] = ComprobanteInfo.Descuento;
                rwComprobanteSAT["IvaSAT"] = ComprobanteInfo.Iva;
                rwComprobanteSAT["TotalSAT"] = ComprobanteInfo.Total;
                rwComprobanteSAT["FormaDePagoSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.FormaDePago), 500, string.Empty);
                rwComprobanteSAT["ConfirmacionSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.Confirmacion), 255, string.Empty);
                rwComprobanteSAT["TipoRelacionSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.CfdiRelacionadoTipoRelacion), 255, string.Empty);
                rwComprobanteSAT["CfdiRelacionadoUUIDSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.CfdiRelacionadoUUID), 4000, string.Empty);
                rwComprobanteSAT["ReceptorResidenciafiscalSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.ReceptorResidenciafiscal), 255, string.Empty);
                rwComprobanteSAT["ReceptorNumRegIdTribSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.ReceptorNumregidtrib), 255, string.Empty);
                rwComprobanteSAT["ReceptorUsoCFDISAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.ReceptorUsoCFDI), 255, string.Empty);
                rwComprobanteSAT["SelloCFDSAT"] = Funciones.sqlEscape(ComprobanteInfo.SelloCFD);
                rwComprobanteSAT["SATSelloSAT"] = Funciones.sqlEscape(ComprobanteInfo.SelloSAT);
                rwComprobanteSAT["SATNoCertificadoSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.NoCertificadoSAT), 500, string.Empty);
                rwComprobanteSAT["CantidadConLetraSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.CantidadConLetra), 500, string.Empty);
                rwComprobanteSAT["CondicionesDePagoSAT"] = Funciones.StringLimit(Funciones.sqlEscape(ComprobanteInfo.CondicionesDePago), 255, string.Empty);
                this.BooksList.Find(x => x.BookName == "gComprobanteSATENC").DataContent.Rows.Add(rwComprobanteSAT);
                // Each concept becomes a detail row tied to IdComprobante and numbered by
                // IdDetalleComprobante. Example: with the counter at 5 and a concept carrying two
                // local taxes, both tax rows get IdDetalle 5, the detail row gets IdDet 5, and the
                // counter becomes 6.
                if (ComprobanteInfo.Detalle != null && ComprobanteInfo.Detalle.Count > 0)
                {
                    foreach (CLS_gComprobanteDetalleInfo det in ComprobanteInfo.Detalle)
                    {
                        // Book lookups run once per row. A missing "gComprobanteSATDET" entry
                        // throws on the first concept.
                        DataRow rwComprobanteDET = this.BooksList.Find(x => x.BookName == "gComprobanteSATDET").DataContent.NewRow();
                        rwComprobanteDET["NUM_DOC"] = this.IdComprobante;
                        rwComprobanteDET["CVE_BLOQ"] = this.Cve_Comprobante;
                        rwComprobanteDET["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                        rwComprobanteDET["USUARIO"] = gUsuario.Iniciales;
                        rwComprobanteDET["CONT_DET"] = 1;
                        rwComprobanteDET["IdDet"] = this.IdDetalleComprobante;
                        rwComprobanteDET["Cantidad"] = det.Cantidad;
                        rwComprobanteDET["Descripcion"] = Funciones.StringLimit(Funciones.sqlEscape(det.Descripcion), 500, string.Empty);
                        rwComprobanteDET["Importe"] = det.Importe;
                        rwComprobanteDET["noIdentificacion"] = Funciones.StringLimit(Funciones.sqlEscape(det.NoIdentificacion), 500, string.Empty);
                        rwComprobanteDET["unidad"] = Funciones.StringLimit(Funciones.sqlEscape(det.Unidad), 500, string.Empty);
                        rwComprobanteDET["valorUnitario"] = det.valorUnitario;
                        rwComprobanteDET["ClaveProducto"] = Funciones.StringLimit(Funciones.sqlEscape(det.Clave), 500, string.Empty);
                        rwComprobanteDET["ClaveProdServ"] = Funciones.StringLimit(Funciones.sqlEscape(det.ClaveProdServ), 500, string.Empty);
                        rwComprobanteDET["ClaveUnidad"] = Funciones.StringLimit(Funciones.sqlEscape(det.ClaveUnidad), 500, string.Empty);
                        rwComprobanteDET["DescuentoConcepto"] = det.DescuentoC;
                        rwComprobanteDET["TrasladoBase"] = det.Tras_Base;
                        rwComprobanteDET["TrasladoImpuesto"] = Funciones.StringLimit(Funciones.sqlEscape(det.Tras_Impuesto), 500, string.Empty);
                        rwComprobanteDET["TrasladoTipoFactor"] = Funciones.StringLimit(Funciones.sqlEscape(det.Tras_TipoFactor), 500, string.Empty);
                        rwComprobanteDET["TrasladoTasaoCuota"] = det.Tras_TasaoCuota;
                        rwComprobanteDET["TrasladoImporte"] = det.Tras_Importe;
                        rwComprobanteDET["IvaTraslado"] = det.Tras_Iva;
                        rwComprobanteDET["IEPSTraslado"] = det.Tras_IEPS;
                        rwComprobanteDET["RetencionBase"] = det.Ret_Base;
                        rwComprobanteDET["RetencionImpuesto"] = Funciones.StringLimit(Funciones.sqlEscape(det.Ret_Impuesto), 500, string.Empty);
                        rwComprobanteDET["RetencionTipoFactor"] = Funciones.StringLimit(Funciones.sqlEscape(det.Ret_TipoFactor), 500, string.Empty);
                        rwComprobanteDET["RetencionTasaoCuota"] = det.Ret_TasaoCuota;
                        rwComprobanteDET["RetencionImporte"] = det.Ret_Importe;
                        // Impuestos productos locales
                        if (det.Impuesto != null && det.Impuesto.Count > 0)
                        {
                            foreach (CLS_ImpuestoProducto_Info item in det.Impuesto)
                            {
                                // Local tax rows store the detail counter, not the header, as
                                // their parent.
                                DataRow rwImpuestoProducto = this.BooksList.Find(x => x.BookName == "Aud_ImpuestoProducto").DataContent.NewRow();
                                rwImpuestoProducto["CVE_BLOQ"] = this.Cve_ImpuestoProducto;
                                rwImpuestoProducto["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                                rwImpuestoProducto["USUARIO"] = gUsuario.Iniciales;
                                rwImpuestoProducto["CONT_ENC"] = 1;
                                rwImpuestoProducto["NUMDOCPADRE"] = 0;
                                rwImpuestoProducto["BLQPADRE"] = 0;
                                rwImpuestoProducto["Num_Doc"] = this.IdImpuestoProducto;
                                rwImpuestoProducto["IdDetalle"] = this.IdDetalleComprobante;
                                rwImpuestoProducto["Base"] = item.Base;
                                rwImpuestoProducto["Importe"] = item.Importe;
                                rwImpuestoProducto["Impuesto"] = item.Impuesto;
                                rwImpuestoProducto["TasaOCuota"] = item.TasaOCuota;
                                rwImpuestoProducto["Tipo"] = item.Tipo;
                                rwImpuestoProducto["TipoFactor"] = item.TipoFactor;

                                this.BooksList.Find(x => x.BookName == "Aud_ImpuestoProducto").DataContent.Rows.Add(rwImpuestoProducto);

                                // Each tax row takes its own number from IdImpuestoProducto.
                                this.IdImpuestoProducto += 1;
                            }
                        }
                        // The detail row is added after its taxes. Both used the counter value
                        // from before the increment below, so they match.
                        this.BooksList.Find(x => x.BookName == "gComprobanteSATDET").DataContent.Rows.Add(rwComprobanteDET);
                        this.IdDetalleComprobante += 1;
                    }
                }



                // The list must not be null, because it is not checked before the loop.
                foreach (CLS_ImpuestosTrasladosInfo item in ImpuestosTrasladados)
                {
                    DataRow rwImpuestosTraslados = this.BooksList.Find(x => x.BookName == "Aud_ImpuestosTraslados").DataContent.NewRow(); // Define a variable that contain the new row for DataTable

                    // Assigns a value to the corresponding field in the table
                    rwImpuestosTraslados["NUM_DOC"] = this.IdImpuestoTras;
                    // IdComprobante stores the master counter, not the header counter, and
                    // InsertBooksSAT shifts it by the master base to match.
                    rwImpuestosTraslados["IdComprobante"] = this.IdMaestra;
                    rwImpuestosTraslados["CVE_BLOQ"] = this.Cve_ImpuestoTras;
                    rwImpuestosTraslados["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                    rwImpuestosTraslados["USUARIO"] = gUsuario.Iniciales;
                    rwImpuestosTraslados["NUMDOCPADRE"] = 0;
                    rwImpuestosTraslados["BLQPADRE"] = 0;
                    rwImpuestosTraslados["CONT_ENC"] = 1;
                    rwImpuestosTraslados["impuesto"] = Funciones.StringLimit(Funciones.sqlEscape(item.impuesto), 250, string.Empty);
                    rwImpuestosTraslados["tasa"] = item.tasa;
                    rwImpuestosTraslados["importe"] = item.importe;

                    this.BooksList.Find(x => x.BookName == "Aud_ImpuestosTraslados").DataContent.Rows.Add(rwImpuestosTraslados); // Add a new row to the table

                    this.IdImpuestoTras += 1;
                }

                // Withheld taxes mirror the transferred ones but carry no rate column.
                foreach (CLS_ImpuestosRetencionesInfo item in ImpuestosRetenidos)
                {
                    DataRow rwImpuestosRetenciones = this.BooksList.Find(x => x.BookName == "Aud_ImpuestosRetenciones").DataContent.NewRow(); // Define a variable that contain the new row for DataTable

                    // Assigns a value to the corresponding field in the table
                    rwImpuestosRetenciones["NUM_DOC"] = this.IdImpuestoRet;
                    rwImpuestosRetenciones["IdComprobante"] = this.IdMaestra;
                    rwImpuestosRetenciones["CVE_BLOQ"] = this.Cve_ImpuestoRet;
                    rwImpuestosRetenciones["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                    rwImpuestosRetenciones["USUARIO"] = gUsuario.Iniciales;
                    rwImpuestosRetenciones["NUMDOCPADRE"] = 0;
                    rwImpuestosRetenciones["BLQPADRE"] = 0;
                    rwImpuestosRetenciones["CONT_ENC"] = 1;
                    rwImpuestosRetenciones["impuesto"] = Funciones.StringLimit(Funciones.sqlEscape(item.impuesto), 250, string.Empty);
                    rwImpuestosRetenciones["importe"] = item.importe;

                    this.BooksList.Find(x => x.BookName == "Aud_ImpuestosRetenciones").DataContent.Rows.Add(rwImpuestosRetenciones); // Add a new row to the table

                    this.IdImpuestoRet += 1;
                }

                // Each payment row links to the master through OperacionIdSAT. IdPago moves right
                // after the row is added, so its documents and tax groups use IdPago - 1. Example:
                // IdPago 3 gives payment row 3, the counter becomes 4, and its documents store 3.
                if (Pagos.Count > 0)
                {
                    foreach (CLS_PagoSATInfo item in Pagos)
                    {
                        DataRow rwPago = this.BooksList.Find(x => x.BookName == "ComplementosPagosPago").DataContent.NewRow();

                        // Assigns a value to the corresponding field in the table
                        rwPago["NUM_DOC"] = this.IdPago;
                        rwPago["OperacionIdSAT"] = this.IdMaestra;
                        rwPago["CVE_BLOQ"] = this.Cve_Pago;
                        rwPago["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                        rwPago["USUARIO"] = gUsuario.Iniciales;
                        rwPago["NUMDOCPADRE"] = 0;
                        rwPago["BLQPADRE"] = 0;
                        rwPago["CONT_ENC"] = 1;
                        rwPago["CadPagoSAT"] = Funciones.sqlEscape(item.CadPago);
                        rwPago["CertPagoSAT"] = Funciones.StringLimit(Funciones.sqlEscape(item.CertPago), 500, string.Empty);
                        rwPago["CtaBeneficiarioSAT"] = Funciones.StringLimit(Funciones.sqlEscape(item.CtaBeneficiario), 50, string.Empty);
                        rwPago["CtaOrdenanteSAT"] = Funciones.StringLimit(Funciones.sqlEscape(item.CtaOrdenante), 50, string.Empty);
                        rwPago["FechaPagoSAT"] = Funciones.sqlEscape(item.FechaPago);
                        rwPago["FormaDePagoPSAT"] = Funciones.StringLimit(Funciones.sqlEscape(item.FormaDePagoP), 50, string.Empty);
                        rwPago["MonedaPSAT"] = Funciones.StringLimit(Funciones.sqlEscape(item.MonedaP), 50, string.Empty);
                        rwPago["MontoSAT"] = Funciones.StringLimit(Funciones.sqlEscape(item.Monto), 50, string.Empty);
                        rwPago["NomBancoOrdExtSAT"] = Funciones.StringLimit(Funciones.sqlEscape(item.NomBancoOrdExt), 300, string.Empty);
                        rwPago["NumOperacionSAT"] = Funciones.StringLimit(Funciones.sqlEscape(item.NumOperacion), 100, string.Empty);
                        rwPago["RFCSAT"] = Funciones.StringLimit(Funciones.sqlEscape(item.RFC), 50, string.Empty);
                        rwPago["RfcEmisorCtaBenSAT"] = Funciones.StringLimit(Funciones.sqlEscape(item.RfcEmisorCtaBen), 50, string.Empty);
                        rwPago["RfcEmisorCtaOrdSAT"] = Funciones.StringLimit(Funciones.sqlEscape(item.RfcEmisorCtaOrd), 50, string.Empty);
                        rwPago["SelloPagoSAT"] = Funciones.StringLimit(Funciones.sqlEscape(item.SelloPago), 500, string.Empty);
                        rwPago["TipoCadPagoSAT"] = Funciones.StringLimit(Funciones.sqlEscape(item.TipoCadPago), 50, string.Empty);
                        rwPago["TipoCambioPSAT"] = Funciones.StringLimit(Funciones.sqlEscape(item.TipoCambioP), 50, string.Empty);

                        this.BooksList.Find(x => x.BookName == "ComplementosPagosPago").DataContent.Rows.Add(rwPago);

                        // Incremantar en 1
                        this.IdPago += 1;

                        // Documentos must not be null; it is iterated without a check.
                        foreach (CLS_DoctoRelacionadoSATInfo do_item in item.Documentos)
                        {
                            DataRow rwPagoDocto = this.BooksList.Find(x => x.BookName == "ComplementosPagosDoctoRelacionado").DataContent.NewRow();

                            // Assigns a value to the corresponding field in the table
                            rwPagoDocto["NUM_DOC"] = this.IdPagoDocto;
                            // Points at the payment just added, because IdPago was already
                            // incremented.
                            rwPagoDocto["OperacionIdSAT"] = this.IdPago - 1;
                            rwPagoDocto["CVE_BLOQ"] = this.Cve_PagoDocto;
                            rwPagoDocto["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                            rwPagoDocto["USUARIO"] = gUsuario.Iniciales;
                            rwPagoDocto["NUMDOCPADRE"] = 0;
                            rwPagoDocto["BLQPADRE"] = 0;
                            rwPagoDocto["CONT_ENC"] = 1;
                            rwPagoDocto["FolioSAT"] = Funciones.StringLimit(Funciones.sqlEscape(do_item.Folio), 50, string.Empty);
                            rwPagoDocto["IdDocumentoSAT"] = Funciones.StringLimit(Funciones.sqlEscape(do_item.IdDocumento), 50, string.Empty);
                            rwPagoDocto["ImpPagadoSAT"] = Funciones.StringLimit(Funciones.sqlEscape(do_item.ImpPagado), 50, string.Empty);
                            rwPagoDocto["ImpSaldoAntSAT"] = Funciones.StringLimit(Funciones.sqlEscape(do_item.ImpSaldoAnt), 50, string.Empty);
                            rwPagoDocto["ImpSaldoInsolutoSAT"] = Funciones.StringLimit(Funciones.sqlEscape(do_item.ImpSaldoInsoluto), 50, string.Empty);
                            rwPagoDocto["MetodoDePagoDRSAT"] = Funciones.StringLimit(Funciones.sqlEscape(do_item.MetodoDePagoDR), 50, string.Empty);
                            rwPagoDocto["MonedaDRSAT"] = Funciones.StringLimit(Funciones.sqlEscape(do_item.MonedaDR), 50, string.Empty);
                            rwPagoDocto["NumParcialidadSAT"] = Funciones.StringLimit(Funciones.sqlEscape(do_item.NumParcialidad), 50, string.Empty);
                            rwPagoDocto["SerieSAT"] = Funciones.StringLimit(Funciones.sqlEscape(do_item.Serie), 50, string.Empty);
                            rwPagoDocto["TipoCambioDRSAT"] = Funciones.StringLimit(Funciones.sqlEscape(do_item.TipoCambioDR), 50, string.Empty);

                            this.BooksList.Find(x => x.BookName == "ComplementosPagosDoctoRelacionado").DataContent.Rows.Add(rwPagoDocto); // Add a new row to the table

                            // Incremantar en 1
                            this.IdPagoDocto += 1;
                        }

                        // A null Impuestos is skipped. Each tax group uses IdPagoImpuesto - 1 the
                        // same way for its withholding and transfer rows.
                        if (item.Impuestos != null)
                        {
                            foreach (CLS_ImpuestosSATInfo im_item in item.Impuestos)
                            {
                                DataRow rwPagoImpuesto = this.BooksList.Find(x => x.BookName == "ComplementosPagosImpuestos").DataContent.NewRow(); // Define a variable that contain the new row for DataTable

                                // Assigns a value to the corresponding field in the table
                                rwPagoImpuesto["NUM_DOC"] = this.IdPagoImpuesto;
                                rwPagoImpuesto["OperacionIdSAT"] = this.IdPago - 1;
                                rwPagoImpuesto["CVE_BLOQ"] = this.Cve_PagoImpuesto;
                                rwPagoImpuesto["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                                rwPagoImpuesto["USUARIO"] = gUsuario.Iniciales;
                                rwPagoImpuesto["NUMDOCPADRE"] = 0;
                                rwPagoImpuesto["BLQPADRE"] = 0;
                                rwPagoImpuesto["CONT_ENC"] = 1;
                                rwPagoImpuesto["TotalImpuestosRetenidosSAT"] = Funciones.sqlEscape(im_item.TotalImpuestosRetenidos);
                                rwPagoImpuesto["TotalImpuestosTrasladadosSAT"] = Funciones.sqlEscape(im_item.TotalImpuestosTrasladados);

                                this.BooksList.Find(x => x.BookName == "ComplementosPagosImpuestos").DataContent.Rows.Add(rwPagoImpuesto); // Add a new row to the table

                                // Incremantar en 1
                                this.IdPagoImpuesto += 1;

                                // Retenciones and Traslados are iterated without a null check.
                                foreach (CLS_RetencionSATInfo ree_item in im_item.Retenciones)
                                {
                                    DataRow rwPagoRetencion = this.BooksList.Find(x => x.BookName == "ComplementosPagosRetencion").DataContent.NewRow(); // Define a variable that contain the new row for DataTable

                                    // Assigns a value to the corresponding field in the table
                                    rwPagoRetencion["NUM_DOC"] = this.IdPagoRet;
                                    // Links to the tax group just added.
                                    rwPagoRetencion["OperacionIdSAT"] = this.IdPagoImpuesto - 1;
                                    rwPagoRetencion["CVE_BLOQ"] = this.Cve_PagoRet;
                                    rwPagoRetencion["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                                    rwPagoRetencion["USUARIO"] = gUsuario.Iniciales;
                                    rwPagoRetencion["NUMDOCPADRE"] = 0;
                                    rwPagoRetencion["BLQPADRE"] = 0;
                                    rwPagoRetencion["CONT_ENC"] = 1;
                                    rwPagoRetencion["ImporteSAT"] = Funciones.sqlEscape(ree_item.Importe);
                                    rwPagoRetencion["ImpuestoSAT"] = Funciones.sqlEscape(ree_item.Impuesto);

                                    this.BooksList.Find(x => x.BookName == "ComplementosPagosRetencion").DataContent.Rows.Add(rwPagoRetencion); // Add a new row to the table

                                    // Incremantar en 1
                                    this.IdPagoRet += 1;
                                }

                                foreach (CLS_TrasladoSATInfo im1_item in im_item.Traslados)
                                {
                                    DataRow rwPagoTraslado = this.BooksList.Find(x => x.BookName == "ComplementosPagosTraslado").DataContent.NewRow(); // Define a variable that contain the new row for DataTable

                                    // Assigns a value to the corresponding field in the table
                                    rwPagoTraslado["NUM_DOC"] = this.IdPagoTras;
                                    rwPagoTraslado["OperacionIdSAT"] = this.IdPagoImpuesto - 1;
                                    rwPagoTraslado["CVE_BLOQ"] = this.Cve_PagoTras;
                                    rwPagoTraslado["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                                    rwPagoTraslado["USUARIO"] = gUsuario.Iniciales;
                                    rwPagoTraslado["NUMDOCPADRE"] = 0;
                                    rwPagoTraslado["BLQPADRE"] = 0;
                                    rwPagoTraslado["CONT_ENC"] = 1;
                                    rwPagoTraslado["ImporteSAT"] = Funciones.sqlEscape(im1_item.Importe);
                                    rwPagoTraslado["ImpuestoSAT"] = Funciones.sqlEscape(im1_item.Impuesto);
                                    rwPagoTraslado["TasaOCuotaSAT"] = Funciones.sqlEscape(im1_item.TasaOCuota);
                                    rwPagoTraslado["TipoFactorSAT"] = Funciones.sqlEscape(im1_item.TipoFactor);

                                    this.BooksList.Find(x => x.BookName == "ComplementosPagosTraslado").DataContent.Rows.Add(rwPagoTraslado); // Add a new row to the table

                                    // Incremantar en 1
                                    this.IdPagoTras += 1;
                                }
                            }
                        }
                    }
                }

                // Adding ComercioExterior
                if (ComercioExterior != null && ComercioExterior.Count > 0)
                {
                    // Foreign-trade rows link to the master. Goods link back with
                    // IdComercioExteriorSAT - 1, and descriptions with
                    // IdComercioExteriorMercanciaSAT - 1, the same pattern as the payments.
                    foreach (CLS_ComercioExteriorSATInfo item in ComercioExterior)
                    {
                        DataRow rwComercioExteriorSAT = this.BooksList.Find(x => x.BookName == "ComercioExteriorSAT").DataContent.NewRow();
                        // Assigns a value to the corresponding field in the table
                        rwComercioExteriorSAT["NUM_DOC"] = this.IdComercioExteriorSAT;
                        rwComercioExteriorSAT["OperacionIdSAT"] = this.IdMaestra;
                        rwComercioExteriorSAT["CVE_BLOQ"] = this.Cve_ComercioExteriorSAT;
                        rwComercioExteriorSAT["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                        rwComercioExteriorSAT["USUARIO"] = gUsuario.Iniciales;
                        rwComercioExteriorSAT["NUMDOCPADRE"] = 0;
                        rwComercioExteriorSAT["BLQPADRE"] = 0;
                        rwComercioExteriorSAT["CONT_ENC"] = 1;
                        rwComercioExteriorSAT["VersionSAT"] = Funciones.sqlEscape(item.Version);
                        rwComercioExteriorSAT["TipoOperacionSAT"] = Funciones.sqlEscape(item.TipoOperacion);
                        rwComercioExteriorSAT["ClaveDePedimentoSAT"] = Funciones.sqlEscape(item.ClaveDePedimento);
                        rwComercioExteriorSAT["NumCertificadoOrigenSAT"] = Funciones.sqlEscape(item.NumCertificadoOrigen);
                        rwComercioExteriorSAT["NumeroExportadorConfiableSAT"] = Funciones.sqlEscape(item.NumeroExportadorConfiable);
                        rwComercioExteriorSAT["IncotermSAT"] = Funciones.sqlEscape(item.Incoterm);
                        rwComercioExteriorSAT["MotivoTrasladoSAT"] = Funciones.sqlEscape(item.MotivoTraslado);
                        // A missing certificate or subdivision value is stored as 0.
                        rwComercioExteriorSAT["CertificadoOrigenSAT"] = item.CertificadoOrigen.HasValue ? item.CertificadoOrigen : 0;
                        rwComercioExteriorSAT["SubdivisionSAT"] = item.Subdivision.HasValue ? item.Subdivision : 0;
                        // A zero USD exchange rate is written as 1.
                        rwComercioExteriorSAT["TipoCambioUSDSAT"] = item.TipoCambioUSD != 0 ? item.TipoCambioUSD : 1;
                        rwComercioExteriorSAT["TotalUSDSAT"] = item.TotalUSD != 0 ? item.TotalUSD : 0;
                        rwComercioExteriorSAT["ObservacionesSAT"] = Funciones.sqlEscape(item.Observaciones);
                        // Propietario, Emisor, Receptor, Destinatario and each Domicilio must be
                        // non-null; a null one throws and the call returns its message.
                        rwComercioExteriorSAT["PropietarioNumRegIdTribSAT"] = Funciones.sqlEscape(item.Propietario.NumRegIdTrib);
                        rwComercioExteriorSAT["PropietarioResidenciaFiscalSAT"] = Funciones.sqlEscape(item.Propietario.ResidenciaFiscal);
                        rwComercioExteriorSAT["EmisorCurpSAT"] = Funciones.sqlEscape(item.Emisor.Curp);
                        rwComercioExteriorSAT["EmisorCalleSAT"] = Funciones.sqlEscape(item.Emisor.Domicilio.Calle);
                        rwComercioExteriorSAT["EmisorNumeroExteriorSAT"] = Funciones.sqlEscape(item.Emisor.Domicilio.NumeroExterior);
                        rwComercioExteriorSAT["EmisorNumeroInteriorSAT"] = Funciones.sqlEscape(item.Emisor.Domicilio.NumeroInterior);
                        rwComercioExteriorSAT["EmisorColoniaSAT"] = Funciones.sqlEscape(item.Emisor.Domicilio.Colonia);
                        rwComercioExteriorSAT["EmisorLocalidadSAT"] = Funciones.sqlEscape(item.Emisor.Domicilio.Localidad);
                        rwComercioExteriorSAT["EmisorReferenciaSAT"] = Funciones.sqlEscape(item.Emisor.Domicilio.Referencia);
                        rwComercioExteriorSAT["EmisorMunicipioSAT"] = Funciones.sqlEscape(item.Emisor.Domicilio.Municipio);
                        rwComercioExteriorSAT["EmisorEstadoSAT"] = Funciones.sqlEscape(item.Emisor.Domicilio.Estado);
                        rwComercioExteriorSAT["EmisorPaisSAT"] = Funciones.sqlEscape(item.Emisor.Domicilio.Pais);
                        rwComercioExteriorSAT["EmisorCodigoPostalSAT"] = Funciones.sqlEscape(item.Emisor.Domicilio.CodigoPostal);
                        rwComercioExteriorSAT["ReceptorCurpSAT"] = Funciones.sqlEscape(item.Receptor.Curp);
                        rwComercioExteriorSAT["ReceptorNumRegIdTribSAT"] = Funciones.sqlEscape(item.Receptor.NumRegIdTrib);
                        rwComercioExteriorSAT["ReceptorCalleSAT"] = Funciones.sqlEscape(item.Receptor.Domicilio.Calle);
                        rwComercioExteriorSAT["ReceptorNumeroExteriorSAT"] = Funciones.sqlEscape(item.Receptor.Domicilio.NumeroExterior);
                        rwComercioExteriorSAT["ReceptorNumeroInteriorSAT"] = Funciones.sqlEscape(item.Receptor.Domicilio.NumeroInterior);
                        rwComercioExteriorSAT["ReceptorColoniaSAT"] = Funciones.sqlEscape(item.Receptor.Domicilio.Colonia);
                        rwComercioExteriorSAT["ReceptorLocalidadSAT"] = Funciones.sqlEscape(item.Receptor.Domicilio.Localidad);
                        rwComercioExteriorSAT["ReceptorReferenciaSAT"] = Funciones.sqlEscape(item.Receptor.Domicilio.Referencia);
                        rwComercioExteriorSAT["ReceptorMunicipioSAT"] = Funciones.sqlEscape(item.Receptor.Domicilio.Municipio);
                        rwComercioExteriorSAT["ReceptorEstadoSAT"] = Funciones.sqlEscape(item.Receptor.Domicilio.Estado);
                        rwComercioExteriorSAT["ReceptorPaisSAT"] = Funciones.sqlEscape(item.Receptor.Domicilio.Pais);
                        rwComercioExteriorSAT["ReceptorCodigoPostalSAT"] = Funciones.sqlEscape(item.Receptor.Domicilio.CodigoPostal);
                        rwComercioExteriorSAT["DestinatarioCurpSAT"] = Funciones.sqlEscape(item.Destinatario.Curp);
                        rwComercioExteriorSAT["DestinatarioNumRegIdTribSAT"] = Funciones.sqlEscape(item.Destinatario.NumRegIdTrib);
                        rwComercioExteriorSAT["DestinatarioRfcSAT"] = Funciones.sqlEscape(item.Destinatario.Rfc);
                        rwComercioExteriorSAT["DestinatarioNombreSAT"] = Funciones.sqlEscape(item.Destinatario.Nombre);
                        rwComercioExteriorSAT["DestinatarioCalleSAT"] = Funciones.sqlEscape(item.Destinatario.Domicilio.Calle);
                        rwComercioExteriorSAT["DestinatarioNumeroExteriorSAT"] = Funciones.sqlEscape(item.Destinatario.Domicilio.NumeroExterior);
                        rwComercioExteriorSAT["DestinatarioNumeroInteriorSAT"] = Funciones.sqlEscape(item.Destinatario.Domicilio.NumeroInterior);
                        rwComercioExteriorSAT["DestinatarioColoniaSAT"] = Funciones.sqlEscape(item.Destinatario.Domicilio.Colonia);
                        rwComercioExteriorSAT["DestinatarioLocalidadSAT"] = Funciones.sqlEscape(item.Destinatario.Domicilio.Localidad);
                        rwComercioExteriorSAT["DestinatarioReferenciaSAT"] = Funciones.sqlEscape(item.Destinatario.Domicilio.Referencia);
                        rwComercioExteriorSAT["DestinatarioMunicipioSAT"] = Funciones.sqlEscape(item.Destinatario.Domicilio.Municipio);
                        rwComercioExteriorSAT["DestinatarioEstadoSAT"] = Funciones.sqlEscape(item.Destinatario.Domicilio.Estado);
                        rwComercioExteriorSAT["DestinatarioPaisSAT"] = Funciones.sqlEscape(item.Destinatario.Domicilio.Pais);
                        rwComercioExteriorSAT["DestinatarioCodigoPostalSAT"] = Funciones.sqlEscape(item.Destinatario.Domicilio.CodigoPostal);
                        this.BooksList.Find(x => x.BookName == "ComercioExteriorSAT").DataContent.Rows.Add(rwComercioExteriorSAT);
                        this.IdComercioExteriorSAT += 1;

                        // Mercancias and DescripcionesEspecificas are iterated without null
                        // checks.
                        foreach (CLS_MercanciaSATInfo itemMercancia in item.Mercancias)
                        {
                            DataRow rwComercioExteriorMercanciaSAT = this.BooksList.Find(x => x.BookName == "ComercioExteriorMercanciaSAT").DataContent.NewRow();
                            rwComercioExteriorMercanciaSAT["Num_Doc"] = this.IdComercioExteriorMercanciaSAT;
                            // Points at the foreign-trade row just added.
                            rwComercioExteriorMercanciaSAT["OperacionIdSAT"] = this.IdComercioExteriorSAT - 1;
                            rwComercioExteriorMercanciaSAT["CVE_BLOQ"] = this.Cve_ComercioExteriorMercanciaSAT;
                            rwComercioExteriorMercanciaSAT["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                            rwComercioExteriorMercanciaSAT["USUARIO"] = gUsuario.Iniciales;
                            rwComercioExteriorMercanciaSAT["NUMDOCPADRE"] = 0;
                            rwComercioExteriorMercanciaSAT["BLQPADRE"] = 0;
                            rwComercioExteriorMercanciaSAT["CONT_ENC"] = 1;
                            rwComercioExteriorMercanciaSAT["NoIdentificacionSAT"] = Funciones.sqlEscape(itemMercancia.NoIdentificacion);
                            rwComercioExteriorMercanciaSAT["FraccionArancelariaSAT"] = Funciones.sqlEscape(itemMercancia.FraccionArancelaria);
                            rwComercioExteriorMercanciaSAT["UnidadAduanaSAT"] = Funciones.sqlEscape(itemMercancia.UnidadAduana);
                            rwComercioExteriorMercanciaSAT["CantidadAduanaSAT"] = itemMercancia.CantidadAduana;
                            rwComercioExteriorMercanciaSAT["ValorUnitarioAduanaSAT"] = itemMercancia.ValorUnitarioAduana;
                            rwComercioExteriorMercanciaSAT["ValorDolaresSAT"] = itemMercancia.ValorDolares;
                            this.BooksList.Find(x => x.BookName == "ComercioExteriorMercanciaSAT").DataContent.Rows.Add(rwComercioExteriorMercanciaSAT);
                            this.IdComercioExteriorMercanciaSAT += 1;

                            foreach (CLS_DescipcionEspecificaSATInfo itemDescipcionEspecificaSAT in itemMercancia.DescripcionesEspecificas)
                            {
                                DataRow rwComercioExteriorMercanciaDescripcionSAT = this.BooksList.Find(x => x.BookName == "MercanciaDescripcionEspecificaSAT").DataContent.NewRow();
                                rwComercioExteriorMercanciaDescripcionSAT["NUM_DOC"] = this.IdMercanciaDescripcionEspecificaSAT;
                                // Points at the goods row just added.
                                rwComercioExteriorMercanciaDescripcionSAT["OperacionIdSAT"] = this.IdComercioExteriorMercanciaSAT - 1;
                                rwComercioExteriorMercanciaDescripcionSAT["CVE_BLOQ"] = this.Cve_MercanciaDescripcionEspecificaSAT;
                                rwComercioExteriorMercanciaDescripcionSAT["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                                rwComercioExteriorMercanciaDescripcionSAT["USUARIO"] = gUsuario.Iniciales;
                                rwComercioExteriorMercanciaDescripcionSAT["NUMDOCPADRE"] = 0;
                                rwComercioExteriorMercanciaDescripcionSAT["BLQPADRE"] = 0;
                                rwComercioExteriorMercanciaDescripcionSAT["CONT_ENC"] = 1;
                                rwComercioExteriorMercanciaDescripcionSAT["MarcaSAT"] = Funciones.sqlEscape(itemDescipcionEspecificaSAT.Marca);
                                rwComercioExteriorMercanciaDescripcionSAT["ModeloSAT"] = Funciones.sqlEscape(itemDescipcionEspecificaSAT.Modelo);
                                rwComercioExteriorMercanciaDescripcionSAT["SubModeloSAT"] = Funciones.sqlEscape(itemDescipcionEspecificaSAT.SubModelo);
                                rwComercioExteriorMercanciaDescripcionSAT["NumeroSerieSAT"] = Funciones.sqlEscape(itemDescipcionEspecificaSAT.NumeroSerie);
                                this.BooksList.Find(x => x.BookName == "MercanciaDescripcionEspecificaSAT").DataContent.Rows.Add(rwComercioExteriorMercanciaDescripcionSAT);
                                this.IdMercanciaDescripcionEspecificaSAT += 1;
                            }
                        }
                    }
 
                }
                // Increment the counters
                this.IdMaestra += 1;
                // The master and header counters move only once per CFDI, after every child has
                // stored their current values.
                this.IdComprobante += 1;

                // Empty text is the success signal checked by callers.
                pMssg = string.Empty;
            }
            catch (Exception ex)
            {
                // The message is returned immediately; counters already advanced and rows already
                // added are not rolled back.
                pMssg = ex.Message;
                return pMssg;
            }
            return pMssg;
        }

        /// <summary>
        /// Finalises the staged gBitacoraSAT log rows and bulk-inserts them into BitacoraTableName.
        /// Every exception is swallowed, so the caller gets no sign of failure.
        /// </summary>
        public void InsertBitacoraSAT(string Mssg)
        {
            try
            {
                //Se obtiene el último numero de docto
                CLS_gMaestraSAT_DAL gmaestra = new CLS_gMaestraSAT_DAL();
                // Replaces the counter with the log book's folio base, which is added to each
                // row's NUM_DOC below.
                this.IdBitacora = gmaestra.GetFolio("gBitacoraSAT", this.IdBitacora);
                // totalRows is the master folio used to give OK rows their master number.
                int totalRows = gmaestra.GetFolioOnly("gMaestraSat");
                // rowIndex starts at the row count and falls by one per row.
                int rowIndex = this.BooksList.Find(x => x.BookName == "gBitacoraSAT").DataContent.Rows.Count;

                // Rows are updated in place in the staged table.
                foreach (DataRow rw in this.BooksList.Find(x => x.BookName == "gBitacoraSAT").DataContent.Rows)
                {
                    // Keeps the original link before it is overwritten; DBNull counts as 0.
                    int idx_doc = rw["IdgMaestraSAT"] != DBNull.Value ? Convert.ToInt32(rw["IdgMaestraSAT"].ToString()) : 0;
                    // Shifts the staged offset by the log folio: base 500 with a stored 2 gives
                    // 502.
                    rw["NUM_DOC"] = this.IdBitacora + Convert.ToInt32(rw["NUM_DOC"].ToString());
                    // An empty MessageSAT takes Mssg, so per-row messages set earlier are kept.
                    rw["MessageSAT"] = rw["MessageSAT"] != DBNull.Value && !string.IsNullOrEmpty(rw["MessageSAT"].ToString()) ? rw["MessageSAT"] : Mssg;
                    // Para las Facturas con OK, el último número de docto es en la bitacora cuando regresa la llamada
                    // Al Store Procedure
                    rw["IdgMaestraSAT"] = Mssg == "OK" ? (totalRows - rowIndex) : 0;
                    // A negative stored link is a master number kept as its negative. It replaces
                    // the counted value, so -45 becomes 45.
                    if(idx_doc<0) rw["IdgMaestraSAT"] = (idx_doc*(-1));
                    // With Mssg OK, totalRows 120 and three rows, the loop assigns 117, 118 and
                    // 119 in table order.
                    rowIndex--;
                }
                // Inserts the whole log table. An exception here is swallowed by the catch below.
                BulkIns(this.BitacoraTableName, this.BooksList.Find(x => x.BookName == "gBitacoraSAT").DataContent);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Turns staged counters into final numbers and writes every book. Each counter is replaced
        /// by its GetFolio base. Every row number and parent link is then shifted by the base of
        /// the table it refers to, and the books are inserted parents first. Each BulkIns opens its
        /// own connection without a shared transaction, so books written before a failure stay
        /// written.
        /// </summary>
        public string InsertBooksSAT()
        {
            string pMssg;
            try
            {
                CLS_gMaestraSAT_DAL gmaestra = new CLS_gMaestraSAT_DAL();
                // From here on each Id* field holds a base, not a running counter.
                this.IdMaestra = gmaestra.GetFolio("gMaestraSat", this.IdMaestra);
                this.IdComprobante = gmaestra.GetFolio("gComprobanteSATENC", this.IdComprobante);
                // The detail base comes from GetNextId on the detail table name that CLS_MAESTRA
                // derives from the header book.
                this.IdDetalleComprobante = gmaestra.GetNextId((new CLS_MAESTRA()).GetDetailTableName("gComprobanteSATENC"));
                this.IdImpuestoProducto = gmaestra.GetFolio("Aud_ImpuestoProducto", this.IdImpuestoProducto);
                this.IdImpuestoTras = gmaestra.GetFolio("Aud_ImpuestosTraslados", this.IdImpuestoTras);
                this.IdImpuestoRet = gmaestra.GetFolio("Aud_ImpuestosRetenciones", this.IdImpuestoRet);
                this.IdPago = gmaestra.GetFolio("ComplementosPagosPagoSAT", this.IdPago);
                this.IdPagoDocto = gmaestra.GetFolio("ComplementosPagosDoctoRelacionadoSAT", this.IdPagoDocto);
                this.IdPagoImpuesto = gmaestra.GetFolio("ComplementosPagosImpuestosSAT", this.IdPagoImpuesto);
                this.IdPagoTras = gmaestra.GetFolio("ComplementosPagosTrasladoSAT", this.IdPagoTras);
                this.IdPagoRet = gmaestra.GetFolio("ComplementosPagosRetencionSAT", this.IdPagoRet);
                // Base for gRecibosSAT rows, which link to the header through ComprobanteIdSAT.
                this.IdRecibo = gmaestra.GetFolio("gRecibosSAT", this.IdRecibo);
                this.IdComercioExteriorSAT = gmaestra.GetFolio("ComercioExteriorSAT", this.IdComercioExteriorSAT);
                this.IdComercioExteriorMercanciaSAT = gmaestra.GetFolio("ComercioExteriorMercanciaSAT", this.IdComercioExteriorMercanciaSAT);
                this.IdMercanciaDescripcionEspecificaSAT = gmaestra.GetFolio("MercanciaDescripcionEspecificaSAT", this.IdMercanciaDescripcionEspecificaSAT);

                // Example: master base 1000 and a staged Num_doc of 2 give 1002. Every column that
                // stored a master counter gets the same base, so the links stay consistent.
                foreach (DataRow rw in this.BooksList.Find(x => x.BookName == "gMaestraSat").DataContent.Rows) rw["Num_doc"] = this.IdMaestra + Convert.ToInt32(rw["Num_doc"].ToString()); // Annex the Folio to Correct Identifier in SQL
                foreach (DataRow rw in this.BooksList.Find(x => x.BookName == "gComprobanteSATENC").DataContent.Rows)
                {
                    rw["Num_Doc"] = this.IdComprobante + Convert.ToInt32(rw["Num_Doc"].ToString());
                    // The header's master link is shifted by the master base, not the header base.
                    rw["IdgMaestraSAT"] = this.IdMaestra + Convert.ToInt32(rw["IdgMaestraSAT"].ToString());
                }
                foreach (DataRow rw in this.BooksList.Find(x => x.BookName == "gComprobanteSATDET").DataContent.Rows)
                {
                    rw["NUM_DOC"] = this.IdComprobante + Convert.ToInt32(rw["NUM_DOC"].ToString());
                }
                foreach (DataRow rw in this.BooksList.Find(x => x.BookName == "Aud_ImpuestoProducto").DataContent.Rows)
                {
                    rw["Num_Doc"] = this.IdImpuestoProducto + Convert.ToInt32(rw["Num_Doc"].ToString());
                    // Local-tax rows are numbered from their own base and linked through the
                    // detail base.
                    rw["IdDetalle"] = this.IdDetalleComprobante + Convert.ToInt32(rw["IdDetalle"].ToString());
                }
                foreach (DataRow rw in this.BooksList.Find(x => x.BookName == "Aud_ImpuestosTraslados").DataContent.Rows)
                {
                    rw["NUM_DOC"] = this.IdImpuestoTras + Convert.ToInt32(rw["NUM_DOC"].ToString());
                    // Stored the master counter, so it takes the master base.
                    rw["IdComprobante"] = this.IdMaestra + Convert.ToInt32(rw["IdComprobante"].ToString());
                }
                foreach (DataRow rw in this.BooksList.Find(x => x.BookName == "Aud_ImpuestosRetenciones").DataContent.Rows)
                {
                    rw["NUM_DOC"] = this.IdImpuestoRet + Convert.ToInt32(rw["NUM_DOC"].ToString());
                    rw["IdComprobante"] = this.IdMaestra + Convert.ToInt32(rw["IdComprobante"].ToString());
                }
                foreach (DataRow rw in this.BooksList.Find(x => x.BookName == "ComplementosPagosPago").DataContent.Rows)
                {
                    rw["NUM_DOC"] = this.IdPago + Convert.ToInt32(rw["NUM_DOC"].ToString());
                    // Payments link to the master.
                    rw["OperacionIdSAT"] = this.IdMaestra + Convert.ToInt32(rw["OperacionIdSAT"].ToString());
                }
                foreach (DataRow rw in this.BooksList.Find(x => x.BookName == "ComplementosPagosDoctoRelacionado").DataContent.Rows)
                {
                    rw["NUM_DOC"] = this.IdPagoDocto + Convert.ToInt32(rw["NUM_DOC"].ToString());
                    // Documents linked to IdPago - 1, so the payment base gives the final payment
                    // number.
                    rw["OperacionIdSAT"] = this.IdPago + Convert.ToInt32(rw["OperacionIdSAT"].ToString());
                }
                foreach (DataRow rw in this.BooksList.Find(x => x.BookName == "ComplementosPagosImpuestos").DataContent.Rows)
                {
                    rw["NUM_DOC"] = this.IdPagoImpuesto + Convert.ToInt32(rw["NUM_DOC"].ToString());
                    // Tax groups also point at payments.
                    rw["OperacionIdSAT"] = this.IdPago + Convert.ToInt32(rw["OperacionIdSAT"].ToString());
                }
                foreach (DataRow rw in this.BooksList.Find(x => x.BookName == "ComplementosPagosTraslado").DataContent.Rows)
                {
                    rw["NUM_DOC"] = this.IdPagoTras + Convert.ToInt32(rw["NUM_DOC"].ToString());
                    // Transfers point at tax groups, so they take the tax-group base.
                    rw["OperacionIdSAT"] = this.IdPagoImpuesto + Convert.ToInt32(rw["OperacionIdSAT"].ToString());
                }
                foreach (DataRow rw in this.BooksList.Find(x => x.BookName == "ComplementosPagosRetencion").DataContent.Rows)
                {
                    rw["NUM_DOC"] = this.IdPagoRet + Convert.ToInt32(rw["NUM_DOC"].ToString());
                    rw["OperacionIdSAT"] = this.IdPagoImpuesto + Convert.ToInt32(rw["OperacionIdSAT"].ToString());
                }
                // BooksList must hold this book even when it is empty, since Find is used
                // unconditionally.
                foreach (DataRow rw in this.BooksList.Find(x => x.BookName == "gRecibosSAT").DataContent.Rows)
                {
                    rw["NUM_DOC"] = this.IdRecibo + Convert.ToInt32(rw["NUM_DOC"].ToString());
                    // Receipts point at headers through the header base.
                    rw["ComprobanteIdSAT"] = this.IdComprobante + Convert.ToInt32(rw["ComprobanteIdSAT"].ToString());
                }
                foreach (DataRow rw in this.BooksList.Find(x => x.BookName == "ComercioExteriorSAT").DataContent.Rows)
                {
                    rw["NUM_DOC"] = this.IdComercioExteriorSAT + Convert.ToInt32(rw["NUM_DOC"].ToString());
                    // Foreign-trade rows point at the master.
                    rw["OperacionIdSAT"] = this.IdMaestra + Convert.ToInt32(rw["OperacionIdSAT"].ToString());
                }
                foreach (DataRow rw in this.BooksList.Find(x => x.BookName == "ComercioExteriorMercanciaSAT").DataContent.Rows)
                {
                    rw["Num_Doc"] = this.IdComercioExteriorMercanciaSAT + Convert.ToInt32(rw["Num_Doc"].ToString());
                    // Goods take the foreign-trade base; descriptions below take the goods base.
                    rw["OperacionIdSAT"] = this.IdComercioExteriorSAT + Convert.ToInt32(rw["OperacionIdSAT"].ToString());
                }
                foreach (DataRow rw in this.BooksList.Find(x => x.BookName == "MercanciaDescripcionEspecificaSAT").DataContent.Rows)
                {
                    rw["NUM_DOC"] = this.IdMercanciaDescripcionEspecificaSAT + Convert.ToInt32(rw["NUM_DOC"].ToString());
                    rw["OperacionIdSAT"] = this.IdComercioExteriorMercanciaSAT + Convert.ToInt32(rw["OperacionIdSAT"].ToString());
                }
                // Parents are written before their children, in the same order the numbers were
                // assigned.
                this.BulkIns(this.MaestraTableName, this.BooksList.Find(x => x.BookName == "gMaestraSat").DataContent);
                this.BulkIns(this.ComprobanteTableName, this.BooksList.Find(x => x.BookName == "gComprobanteSATENC").DataContent);
                this.BulkIns(this.ComprobanteDETTableName, this.BooksList.Find(x => x.BookName == "gComprobanteSATDET").DataContent);
                this.BulkIns(this.ImpuestoProductoTableName, this.BooksList.Find(x => x.BookName == "Aud_ImpuestoProducto").DataContent);
                this.BulkIns(this.ImpuestoTrasTableName, this.BooksList.Find(x => x.BookName == "Aud_ImpuestosTraslados").DataContent);
                this.BulkIns(this.ImpuestoRetTableName, this.BooksList.Find(x => x.BookName == "Aud_ImpuestosRetenciones").DataContent);
                this.BulkIns(this.PagoTableName, this.BooksList.Find(x => x.BookName == "ComplementosPagosPago").DataContent);
                this.BulkIns(this.PagoDoctoTableName, this.BooksList.Find(x => x.BookName == "ComplementosPagosDoctoRelacionado").DataContent);
                this.BulkIns(this.PagoImpuestoTableName, this.BooksList.Find(x => x.BookName == "ComplementosPagosImpuestos").DataContent);
                this.BulkIns(this.PagoTrasTableName, this.BooksList.Find(x => x.BookName == "ComplementosPagosTraslado").DataContent);
                this.BulkIns(this.PagoRetTableName, this.BooksList.Find(x => x.BookName == "ComplementosPagosRetencion").DataContent);
                this.BulkIns(this.ReciboTableName, this.BooksList.Find(x => x.BookName == "gRecibosSAT").DataContent);
                this.BulkIns(this.ComercioExteriorSATTableName, this.BooksList.Find(x => x.BookName == "ComercioExteriorSAT").DataContent);
                this.BulkIns(this.ComercioExteriorMercanciaSATTableName, this.BooksList.Find(x => x.BookName == "ComercioExteriorMercanciaSAT").DataContent);
                this.BulkIns(this.MercanciaDescripcionEspecificaSATTableName, this.BooksList.Find(x => x.BookName == "MercanciaDescripcionEspecificaSAT").DataContent);

                pMssg = string.Empty;
            }
            catch (Exception ex)
            {
                // Returns the message of the first failing step; books before it are already in
                // the database.
                pMssg = ex.Message;
            }
            return pMssg;
        }

        /// <summary>
        /// Copies the whole table in one batch over a new connection, with no column mappings, so
        /// columns match by ordinal. Exceptions propagate to the caller.
        /// </summary>
        public void BulkIns(string tableName, DataTable dt)
        {
            using (var sqlBulk = new SqlBulkCopy(CONFIG.CONN_STRING_BOOK))
            {
                // Set Destiny DataBase
                sqlBulk.DestinationTableName = tableName;
                // BatchSize equal to the row count sends every row as a single batch. An empty
                // table gives 0, which SqlBulkCopy also treats as one batch.
                sqlBulk.BatchSize = dt.Rows.Count;
                // The timeout is in seconds; 9999 allows very large books to finish.
                sqlBulk.BulkCopyTimeout = 9999;
                sqlBulk.WriteToServer(dt);
                sqlBulk.Close();
            }
        }

        /// <summary>
        /// Set the import status of several CFDIs in the table SATProcessCFDI
        /// </summary>
        /// <param name="SessionId">Session identifier asociated to the CFDIs</param>
        /// <param name="UUIDs">Quoted, comma separated list of CFDI UUIDs</param>
        /// <param name="Status">Imported value to be setted</param>
        /// <param name="Mssg">Import message, OK if empty</param>
        /// <returns>Return true if the update affected any row</returns>
        public bool SetCFDIStatusByUUIDs(int SessionId, string UUIDs, bool Status, string Mssg)
        {
            // Sets Imported for the listed UUIDs of a session and appends '|Importado:' plus the
            // message to URL. GetDownloadedCFDIs excludes URLs containing 'Importado:', so marked
            // rows leave later batches even when Status is false.
            try
            {

                // An empty list returns true without running any SQL.
                if (string.IsNullOrEmpty(UUIDs)) return true;
                // Example: "'u1','u2'" yields " and UUID in ('u1','u2')".
                string lUUIDsWhere = string.Format(" and UUID in ({0})", SqlQuotedList(UUIDs));
                // Example: an empty Mssg gives "|Importado:OK", and "timeout" gives
                // "|Importado:timeout" after StringLimit with 100 and "...".
                if (string.IsNullOrEmpty(Mssg)) Mssg = "|Importado:OK"; else Mssg = Funciones.StringLimit("|Importado:" + Mssg, 100, "...");
                // CODE: Build the sentence for updating the table SATProcess
                // its is necessary to filter the current Id
                string pSQL = string.Empty;
                pSQL += string.Format("BEGIN TRY {0}", "\n");
                pSQL += string.Format("  BEGIN TRANSACTION {0}", "\n");

                // BEGIN Transaction for improve the sql server performance
                pSQL += string.Format("    update {1} set Imported={5}, URL = URL + '{4}' where SessionId = {2} {3} {0}", "\n", CFDITableName, SessionId, lUUIDsWhere, SqlText(Mssg), Status ? 1 : 0);
                // END Transaction for improve the sql server performance

                pSQL += string.Format("  COMMIT TRANSACTION {0}", "\n");
                pSQL += string.Format("END TRY {0}", "\n");
                pSQL += string.Format("BEGIN CATCH {0}", "\n");
                pSQL += string.Format("  IF @@TRANCOUNT>0 ROLLBACK {0}", "\n");
                pSQL += string.Format("END CATCH {0}", "\n");
                // Nonzero affected rows map to true.
                return Convert.ToBoolean(SqlHelper.ExecuteNonQuery(pSQL, CONFIG.CONN_STRING_BOOK)); //Execute the query on the database CONN_STRING_BOOK
            }
            catch (Exception ex)
            {
                string MethodName = string.Format("SetCFDIStatusByUUIDs: {0}", ex.Message);
                System.Console.WriteLine(MethodName);
                return false;
            }
        }

        /// <summary>
        /// Returns up to Top downloaded, unimported CFDIs of one type for the session, skipping any
        /// URL already marked 'Importado:'. It returns null on error. There is no ORDER BY, so
        /// which rows TOP takes is left to SQL Server.
        /// </summary>
        public DataTable GetDownloadedCFDIs(int SessionId, int CFDIType, int Top)
        {
            try
            {
                // Top is formatted directly into the statement, so it must be a positive int.
                string pSQL = string.Format("select top {3} UUID, Cancelled, DateCancellation from {0} where SessionId = {1} and CFDIType = {2} and Downloaded = 1 and Imported=0 and URL not like '%Importado:%';", CFDITableName, SessionId, CFDIType, Top);
                return SqlHelper.ExecuteDatatable(pSQL, CONFIG.CONN_STRING_BOOK);
            }
            catch (Exception ex)
            {
                return null;
            }
        }

        /// <summary>
        /// Unlike the Top query, this one does not test Imported or URL. Errors are rethrown
        /// wrapped with the GetFoundedCFDIs label.
        /// </summary>
        public DataTable GetDownloadedCFDIsByUUID(int SessionId, int CFDIType, string UUID)
        {
            try
            {
                string pSQL = string.Format("select UUID from {0} where SessionId = {1} and CFDIType = {2} and Downloaded = 1 and UUID='{3}';", CFDITableName, SessionId, CFDIType, SqlText(UUID));
                return SqlHelper.ExecuteDatatable(pSQL, CONFIG.CONN_STRING_BOOK);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetFoundedCFDIs: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Lists UUIDSAT from the header table that CLS_MAESTRA maps gMaestraSAT to, for billing
        /// dates within the range at day level, and only rows with NUM_DOC above 0. IsReceived
        /// picks OrigenSAT = 'Proveedores' or every other origin.
        /// </summary>
        public DataTable GetCFDIsInserted(DateTime fhaini, DateTime fhafin, bool IsReceived)
        {
            try
            {
                CLS_MAESTRA maestra = new CLS_MAESTRA();
                string pHeaderTableName = maestra.GetHeaderTableName("gMaestraSAT");
                // dateadd(dd, datediff(dd, 0, x), 0) strips the time, so a 23:59 billing on the
                // end day still matches.
                string pSQL = string.Format("select UUIDSAT from {0} where dateadd(dd, datediff(dd, 0, FechaFacturacionSAT), 0) >= dateadd(dd, datediff(dd, 0, '{1}'), 0) AND dateadd(dd, datediff(dd, 0, FechaFacturacionSAT), 0) <= dateadd(dd, datediff(dd, 0, '{2}'), 0) AND NUM_DOC > 0 AND OrigenSAT {3} 'Proveedores' ;"
                    , pHeaderTableName, fhaini.ToString("yyyy-MM-dd H:mm:ss"), fhafin.ToString("yyyy-MM-dd H:mm:ss"),IsReceived ? "=" : "<>");
                return SqlHelper.ExecuteDatatable(pSQL, CONFIG.CONN_STRING_BOOK);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetCFDIsInserted: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Queries gMaestraSAT by name, not through CLS_MAESTRA. A null result throws, and every
        /// error is rethrown with the GetCFDIsInserted label.
        /// </summary>
        public bool ExistgMaestra(string UUID)
        {
            try
            {
                string pSQL = string.Format("select UUIDSAT from gMaestraSAT where UUIDSAT='{0}';", SqlText(UUID));
                DataTable dtSQL = SqlHelper.ExecuteDatatable(pSQL, CONFIG.CONN_STRING_BOOK);
                // A null table is turned into an exception, so false always means that no row
                // exists.
                if (dtSQL == null) throw new Exception("Error en la consulta");
                return dtSQL.Rows.Count > 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetCFDIsInserted: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Returns the NUM_DOC of the first row found, or 0 for no row or NULL. Query errors are
        /// rethrown.
        /// </summary>
        public int GetIdMaestra(string UUID)
        {
            try
            {
                string pSQL = string.Format("select NUM_DOC from gMaestraSAT where UUIDSAT='{0}';", SqlText(UUID));
                DataTable dtSQL = SqlHelper.ExecuteDatatable(pSQL, CONFIG.CONN_STRING_BOOK);

                // 0 also covers a null table, so it cannot be told apart from a missing UUID.
                if (dtSQL == null) return 0;
                if (dtSQL.Rows.Count == 0) return 0;
                if (dtSQL.Rows[0]["NUM_DOC"] == DBNull.Value) return 0;
                return Convert.ToInt32(dtSQL.Rows[0]["NUM_DOC"].ToString());
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetIdMaestra: {0}", ex.Message));
            }
        }

        /// <summary>
        /// True only when the first matching row has non-empty XMLSAT text.
        /// </summary>
        public static bool ExistXMLgMaestraSAT(string UUID)
        {
            try
            {
                string pSQL = string.Format("select XMLSAT from gMaestraSAT where UUIDSAT='{0}';", SqlText(UUID));
                DataTable dtSQL = SqlHelper.ExecuteDatatable(pSQL, CONFIG.CONN_STRING_BOOK);

                if (dtSQL == null) return false;
                if (dtSQL.Rows.Count == 0) return false;
                if (dtSQL.Rows[0]["XMLSAT"] == DBNull.Value) return false;
                // A value that is only whitespace counts as present.
                if (string.IsNullOrEmpty(dtSQL.Rows[0]["XMLSAT"].ToString())) return false;
                return true;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("ExistXMLgMaestraSAT: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Marks each UUID cancelled in one transaction. It sets CANCELADOSAT=1 and
        /// INFORMACIONSAT=Mssg, and sets FECHACAMBIOESTATUSSAT to now only if it is still NULL.
        /// Each array needs at least two items, and uuid[1] must not be null. Matching is by
        /// prefix, so a shortened UUID can mark several rows.
        /// </summary>
        public static bool SetStatusByUUIDs(List<string[]> UUIDs, string Mssg)
        {
            try
            {
                // An empty list returns true without running SQL.
                if (UUIDs.Count == 0) return true;

                // CODE: Build the sentence for updating the table SATProcess
                // its is necessary to filter the current Id
                string pSQL = string.Empty;
                pSQL += string.Format("BEGIN TRY {0}", "\n");
                pSQL += string.Format("  BEGIN TRANSACTION {0}", "\n");

                // BEGIN Transaction for improve the sql server performance
                foreach (string[] uuid in UUIDs)
                {
                    // Example: {"x", ""} adds no date clause. Any parsable text adds ",
                    // FechaCancelacionSAT = '<formatted>'", and unparsable text throws before SQL
                    // runs.
                    string lFechaCancelacionSQLSAT = string.IsNullOrEmpty(uuid[1].ToString().Trim()) ? "" : string.Format(", FechaCancelacionSAT = '{0}'", Convert.ToDateTime(uuid[1].ToString().Trim()).ToString("yyyy-MM-dd H:mm:ss"));
                    // The status date keeps its first value across repeated cancellations, because
                    // the CASE only fills a NULL.
                    pSQL += string.Format("    UPDATE GMAESTRASAT SET CANCELADOSAT=1, INFORMACIONSAT='{2}', FECHACAMBIOESTATUSSAT=CASE WHEN FECHACAMBIOESTATUSSAT IS NULL THEN '{1}' ELSE FECHACAMBIOESTATUSSAT END{3} WHERE UUIDSAT LIKE '{0}%';\n", SqlText(uuid[0]), DateTime.Now.ToString("yyyy-MM-dd H:mm:ss"), SqlText(Mssg), lFechaCancelacionSQLSAT);
                }
                // END Transaction for improve the sql server performance

                pSQL += string.Format("  COMMIT TRANSACTION {0}", "\n");
                pSQL += string.Format("END TRY {0}", "\n");
                pSQL += string.Format("BEGIN CATCH {0}", "\n");
                pSQL += string.Format("  IF @@TRANCOUNT>0 ROLLBACK {0}", "\n");
                pSQL += string.Format("END CATCH {0}", "\n");
                return Convert.ToBoolean(SqlHelper.ExecuteNonQuery(pSQL, CONFIG.CONN_STRING_BOOK, 900)); //Execute the query on the database CONN_STRING_BOOK
            }
            catch (Exception ex)
            {
                string MethodName = string.Format("SetCFDIStatusByUUIDs: {0}", ex.Message);
                System.Console.WriteLine(MethodName);
                return false;
            }
        }

        /// <summary>
        /// Same effect as SetStatusByUUIDs, but reads UUID and FechaCancelacion columns from the
        /// table and always writes 'Cancelado'. A DBNull or unparsable date throws
        /// InvalidCastException or FormatException before any SQL runs, so nothing is updated and
        /// false is returned.
        /// </summary>
        public static bool SetStatusByUUID(DataTable dt)
        {
            try
            {
                // An empty table returns true without running SQL.
                if (dt.Rows.Count == 0) return true;

                // CODE: Build the sentence for updating the table SATProcess
                // its is necessary to filter the current Id
                string pSQL = string.Empty;
                pSQL += string.Format("BEGIN TRY {0}", "\n");
                pSQL += string.Format("  BEGIN TRANSACTION {0}", "\n");

                // BEGIN Transaction for improve the sql server performance
                foreach (DataRow row in dt.Rows)
                    pSQL += string.Format("    update {0} set CanceladoSAT=1, InformacionSAT='Cancelado', FechaCancelacionSAT='{2}', FechaCambioEstatusSAT = case when FechaCambioEstatusSAT is null then '{3}' else FechaCambioEstatusSAT end where UUIDSAT like '{1}%'; {4}", "gMaestraSAT", SqlText(row["UUID"].ToString()), Convert.ToDateTime(row["FechaCancelacion"]).ToString("yyyy-MM-dd H:mm:ss"), DateTime.Now.ToString("yyyy-MM-dd H:mm:ss"), "\n");
                // END Transaction for improve the sql server performance

                pSQL += string.Format("  COMMIT TRANSACTION {0}", "\n");
                pSQL += string.Format("END TRY {0}", "\n");
                pSQL += string.Format("BEGIN CATCH {0}", "\n");
                pSQL += string.Format("  IF @@TRANCOUNT>0 ROLLBACK {0}", "\n");
                pSQL += string.Format("END CATCH {0}", "\n");
                return Convert.ToBoolean(SqlHelper.ExecuteNonQuery(pSQL, CONFIG.CONN_STRING_BOOK)); //Execute the query on the database CONN_STRING_BOOK
            }
            catch (Exception ex)
            {
                string MethodName = string.Format("SetStatusByUUID: {0}", ex.Message);
                System.Console.WriteLine(MethodName);
                return false;
            }
        }

        /// <summary>
        /// Joins UUIDs into a quoted, escaped list. The loop builds ",'a','b'" and Substring(1)
        /// drops the leading comma. An empty list gives empty text.
        /// </summary>
        static string GetUUIDsAsString(List<string> ls)
        {
            string pRes = string.Empty;
            if (ls.Count == 0) return string.Empty;
            foreach (string uuid in ls) pRes = string.Format("{0},'{1}'", pRes, SqlText(uuid));
            // Substring(1, Length - 1) keeps everything after the first character.
            return pRes.Substring(1, pRes.Length - 1);
        }

        /// <summary>
        /// CFDIType 0 sets ImportFinished and any other value sets ImportFinished2, clearing
        /// Comments in the same update. Failures are only logged.
        /// </summary>
        public static void SetStatusImport(int CFDIType, int ProcessId, bool estatus)
        {
            try
            {
                // CODE: Build the sentence for updating the table SATProcess
                // its is necessary to filter the current Id
                string pSQL = string.Empty;
                pSQL += string.Format("BEGIN TRY {0}", "\n");
                pSQL += string.Format("  BEGIN TRANSACTION {0}", "\n");

                // BEGIN Transaction for improve the sql server performance
                pSQL += string.Format("    update {0} set {1} = {2}, Comments=''", ProcessTableName, CFDIType == 0 ? "ImportFinished" : "ImportFinished2", estatus ? 1 : 0);
                pSQL += string.Format("    where ProcessId = {0};", ProcessId);
                // END Transaction for improve the sql server performance

                pSQL += string.Format("  COMMIT TRANSACTION {0}", "\n");
                pSQL += string.Format("END TRY {0}", "\n");
                pSQL += string.Format("BEGIN CATCH {0}", "\n");
                pSQL += string.Format("  IF @@TRANCOUNT>0 ROLLBACK {0}", "\n");
                pSQL += string.Format("END CATCH {0}", "\n");
                // The batch selects nothing, so the scalar result is discarded.
                SqlHelper.ExecuteScalar(pSQL, CONFIG.CONN_STRING_BOOK); //Execute the query on the database CONN_STRING_BOOK
            }
            catch (Exception ex)
            {
                string MethodName = string.Format("SetStatusImport: {0}", ex.Message);
                System.Console.WriteLine(MethodName);
            }
        }

    }
}
