/*
 * Reads, creates and updates records of the ResultSATProcessENC book, whose header rows hold
 * flags, counters, dates and text for one process run, and maps them to CLS_ResultSATProcess_Info
 * objects. Each instance method first asks CLS_MAESTRA for the book's header table name using the
 * instance ConnectionString. It stores that name in the shared HeaderTableName field and does
 * nothing further when the name comes back empty. Reads run a formatted SELECT through SqlHelper
 * and pass the first row to the private row mapper. Writes build a column/value list and hand it
 * to Functions by book name. The static UpdateAmounts recalculates two counters from
 * SATProcessCFDI on a separate connection string.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess;
using LORVAVEX.PROCNASA.DataAccess;


namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATProcess
{
    /// <summary>
    /// HeaderTableName is instance state that every method writes just before reading it, so calls
    /// made on one instance from several threads all share that field.
    /// </summary>
    public class CLS_ResultSATProcess_DAL
    {
        #region Attributes

        /// <summary>
        /// Holds the header table name from the most recent lookup. It starts empty, and each
        /// method sets it again before using it, so no method relies on a value left by an earlier
        /// call.
        /// </summary>
        private string HeaderTableName = string.Empty;
        /// <summary>
        /// Book key passed to CLS_MAESTRA.GetHeaderTableName and to Functions.InsertinBook and
        /// UpdateinBook. Because it is a const, its value is compiled into any caller that reads
        /// it, so a change to it needs those callers rebuilt as well.
        /// </summary>
        public const string BookName = "ResultSATProcessENC";

        /// <summary>
        /// Connection used by every instance method, both for the table-name lookup and for the
        /// query or write itself. UpdateAmounts does not use it.
        /// </summary>
        public string ConnectionString { get; set; }

        #endregion

        #region Constructor

        /// <summary>
        /// Defaults ConnectionString to the global system connection string. When that global is
        /// null or empty, the property keeps its default of null, so the caller has to assign it
        /// before calling any instance method.
        /// </summary>
        public CLS_ResultSATProcess_DAL()
        {
            if (!string.IsNullOrEmpty(LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
            {
                ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Loads the record whose NUM_DOC equals num_doc. It returns null when the header table
        /// name is empty, when SqlHelper returns no table, or when no row matches; otherwise only
        /// the first row is mapped. For example, num_doc 42 produces "select * from T where NUM_DOC
        /// = 42 ;", with T being the looked-up table name.
        /// </summary>
        public CLS_ResultSATProcess_Info GetEntityObject(int num_doc)
        {
            CLS_MAESTRA objMaestra = new CLS_MAESTRA();
            objMaestra.ConnectionString = this.ConnectionString;

            // An empty name skips the query entirely and falls through to the null return at the
            // end.
            HeaderTableName = objMaestra.GetHeaderTableName(BookName);
            if (!string.IsNullOrEmpty(HeaderTableName))
            {
                // num_doc is an int, so the formatted text can only hold digits and an optional
                // minus sign. The table name is inserted exactly as the lookup returned it.
                string sentence = string.Format("select * from {0} where NUM_DOC = {1} ;", HeaderTableName, num_doc);
                DataTable dtSource = SqlHelper.ExecuteDatatable(sentence, this.ConnectionString);
                // Checks both for a null result and for an empty table, so a missing record comes
                // back as null rather than failing on Rows[0].
                if (dtSource != null && dtSource.Rows.Count > 0)
                    return this.GetEntityObject(dtSource.Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// Returns the newest record of a session: "top 1 ... order by num_doc desc" keeps the row
        /// with the highest NUM_DOC. For example, if session 7 has rows with NUM_DOC 10 and 12, the
        /// row with 12 is mapped. It returns null under the same conditions as
        /// GetEntityObject(int).
        /// </summary>
        public CLS_ResultSATProcess_Info GetEntityObjectBySessionId(int SessionId)
        {
            CLS_MAESTRA objMaestra = new CLS_MAESTRA();
            objMaestra.ConnectionString = this.ConnectionString;

            HeaderTableName = objMaestra.GetHeaderTableName(BookName);
            if (!string.IsNullOrEmpty(HeaderTableName))
            {
                // The column name is supplied as a format argument, giving for session 7 the text
                // "select top 1 * from T where SessionId=7 order by num_doc desc;".
                string sentence = string.Format("select top 1 * from {0} where {1}={2} order by num_doc desc;", HeaderTableName, "SessionId", SessionId);
                DataTable dtSource = SqlHelper.ExecuteDatatable(sentence, this.ConnectionString);
                if (dtSource != null && dtSource.Rows.Count > 0)
                    return this.GetEntityObject(dtSource.Rows[0]);
            }
            return null;
        }

        /// <summary>
        /// Copies one header row into a new entity, column by column. Each column is read by name,
        /// so a row that lacks any listed column makes the DataRow indexer throw an
        /// ArgumentException. A null row throws here instead of returning null, unlike the public
        /// readers.
        /// </summary>
        private CLS_ResultSATProcess_Info GetEntityObject(DataRow row)
        {
            if (row != null)
            {
                CLS_ResultSATProcess_Info entityObject = new CLS_ResultSATProcess_Info();

                // Columns holding DBNull are skipped, which leaves the property at whatever the
                // newly constructed entity holds. Only the four date columns get an explicit
                // DateTime.MinValue fallback.
                if (row["NUM_DOC"] != System.DBNull.Value)
                    entityObject.Id = Convert.ToInt32(row["NUM_DOC"]);

                if (row["ProcessUser"] != System.DBNull.Value)
                    entityObject.ProcessUser = row["ProcessUser"].ToString();

                // A null date becomes DateTime.MinValue. Insert and Update send dates as ToString
                // text, so a date that was null when read goes back out as the text of
                // DateTime.MinValue if the entity is saved again.
                if (row["InitialDate"] != System.DBNull.Value)
                    entityObject.InitialDate = Convert.ToDateTime(row["InitialDate"]);
                else
                    entityObject.InitialDate = DateTime.MinValue;

                if (row["FinalDate"] != System.DBNull.Value)
                    entityObject.FinalDate = Convert.ToDateTime(row["FinalDate"]);
                else
                    entityObject.FinalDate = DateTime.MinValue;

                // Convert.ToBoolean accepts a bool, a number (any non-zero value is true) or the
                // strings "True" and "False", ignoring case; any other text throws a
                // FormatException.
                if (row["SaveInvoice"] != System.DBNull.Value)
                    entityObject.SaveInvoice = Convert.ToBoolean(row["SaveInvoice"]);

                if (row["SaveReceived"] != System.DBNull.Value)
                    entityObject.SaveReceived = Convert.ToBoolean(row["SaveReceived"]);

                if (row["Complement"] != System.DBNull.Value)
                    entityObject.Complement = row["Complement"].ToString();

                // StartOn and EndOn use the same MinValue fallback as InitialDate and FinalDate.
                if (row["StartOn"] != System.DBNull.Value)
                    entityObject.StartOn = Convert.ToDateTime(row["StartOn"]);
                else
                    entityObject.StartOn = DateTime.MinValue;

                if (row["EndOn"] != System.DBNull.Value)
                    entityObject.EndOn = Convert.ToDateTime(row["EndOn"]);
                else
                    entityObject.EndOn = DateTime.MinValue;

                if (row["SearchFinished"] != System.DBNull.Value)
                    entityObject.SearchFinished = Convert.ToBoolean(row["SearchFinished"]);

                if (row["DownloadFinished"] != System.DBNull.Value)
                    entityObject.DownloadFinished = Convert.ToBoolean(row["DownloadFinished"]);

                if (row["ImportFinished"] != System.DBNull.Value)
                    entityObject.ImportFinished = Convert.ToBoolean(row["ImportFinished"]);

                // Convert.ToInt32 rounds a decimal or double value to the nearest integer, with
                // ties going to the even number, and throws an OverflowException outside the Int32
                // range.
                if (row["AmountFind"] != System.DBNull.Value)
                    entityObject.AmountFind = Convert.ToInt32(row["AmountFind"]);

                if (row["AmountDownload"] != System.DBNull.Value)
                    entityObject.AmountDownload = Convert.ToInt32(row["AmountDownload"]);

                if (row["AmountImport"] != System.DBNull.Value)
                    entityObject.AmountImport = Convert.ToInt32(row["AmountImport"]);

                if (row["Overwrite"] != System.DBNull.Value)
                    entityObject.Overwrite = Convert.ToBoolean(row["Overwrite"]);

                if (row["ImportClients"] != System.DBNull.Value)
                    entityObject.ImportClients = Convert.ToBoolean(row["ImportClients"]);

                if (row["ImportSuppliers"] != System.DBNull.Value)
                    entityObject.ImportSuppliers = Convert.ToBoolean(row["ImportSuppliers"]);

                if (row["ImportProducts"] != System.DBNull.Value)
                    entityObject.ImportProducts = Convert.ToBoolean(row["ImportProducts"]);

                if (row["ImportEmployes"] != System.DBNull.Value)
                    entityObject.ImportEmployes = Convert.ToBoolean(row["ImportEmployes"]);

                if (row["ImportSuplierProduct"] != System.DBNull.Value)
                    entityObject.ImportSuplierProduct = Convert.ToBoolean(row["ImportSuplierProduct"]);

                if (row["ImportEmployesProduct"] != System.DBNull.Value)
                    entityObject.ImportEmployesProduct = Convert.ToBoolean(row["ImportEmployesProduct"]);

                // Text columns are copied with ToString, so a non-text column read here would
                // arrive as its default string form.
                if (row["Cookie"] != System.DBNull.Value)
                    entityObject.Cookie = row["Cookie"].ToString();

                if (row["Comments"] != System.DBNull.Value)
                    entityObject.Comments = row["Comments"].ToString();

                if (row["ImportFinished2"] != System.DBNull.Value)
                    entityObject.ImportFinished2 = Convert.ToBoolean(row["ImportFinished2"]);

                // CancIssued and CancReceived are read as Int32 like the Amount columns, and
                // Insert and Update send them tagged as Number.
                if (row["CancIssued"] != System.DBNull.Value)
                    entityObject.CancIssued = Convert.ToInt32(row["CancIssued"]);

                if (row["CancReceived"] != System.DBNull.Value)
                    entityObject.CancReceived = Convert.ToInt32(row["CancReceived"]);

                // Duracion and the three Aprox columns are kept as plain text, and nothing in this
                // class parses them.
                if (row["Duracion"] != System.DBNull.Value)
                    entityObject.Duracion = row["Duracion"].ToString();

                if (row["AproxD"] != System.DBNull.Value)
                    entityObject.AproxD = row["AproxD"].ToString();

                if (row["AproxH"] != System.DBNull.Value)
                    entityObject.AproxH = row["AproxH"].ToString();

                if (row["AproxM"] != System.DBNull.Value)
                    entityObject.AproxM = row["AproxM"].ToString();

                if (row["KeepFiles"] != System.DBNull.Value)
                    entityObject.KeepFiles = Convert.ToBoolean(row["KeepFiles"]);

                if (row["RetryImport"] != System.DBNull.Value)
                    entityObject.RetryImport = Convert.ToInt32(row["RetryImport"]);

                if (row["RetryImportReceived"] != System.DBNull.Value)
                    entityObject.RetryImportReceived = Convert.ToInt32(row["RetryImportReceived"]);

                // SessionId is the key that GetEntityObjectBySessionId and UpdateAmounts filter
                // on. It is mapped last but read like any other int column.
                if (row["SessionId"] != System.DBNull.Value)
                    entityObject.SessionId = Convert.ToInt32(row["SessionId"]);

                return entityObject;
            }
            else
            {
                // Reached only when a null row is passed in. The public readers never pass one,
                // because they check the row count before indexing.
                throw new ArgumentNullException("El Valor del registro especificado está vacio.");
            }
        }

        /// <summary>
        /// Writes a new book record and returns the NUM_DOC that Functions.InsertinBook gives back.
        /// Id is not in the list, so the new number comes from the book layer, not from the entity.
        /// It returns 0 when EntityObject is null or the header table name is empty. Any exception
        /// is rethrown as a plain Exception that keeps only the message and loses the original type
        /// and stack trace.
        /// </summary>
        public int Insert(CLS_ResultSATProcess_Info EntityObject)
        {
            try
            {
                if (EntityObject != null)
                {
                    // Non-string properties are sent as ToString() text together with a FieldType
                    // tag (Date, Bool or Number) so the book layer can convert them, while strings
                    // go untagged. Bool text is "True" or "False", and date text follows the
                    // current culture.
                    List<CLS_FieldValues> list = new List<CLS_FieldValues>();

                    // The 34 entries here must stay in step with Update's list and with the
                    // columns read by the row mapper. A column added to one place and not the
                    // others would be lost on write or on read.
                    list.Add(new CLS_FieldValues("ProcessUser", EntityObject.ProcessUser));
                    list.Add(new CLS_FieldValues("InitialDate", EntityObject.InitialDate.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Date));
                    list.Add(new CLS_FieldValues("FinalDate", EntityObject.FinalDate.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Date));
                    list.Add(new CLS_FieldValues("SaveInvoice", EntityObject.SaveInvoice.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Bool));
                    list.Add(new CLS_FieldValues("SaveReceived", EntityObject.SaveReceived.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Bool));
                    list.Add(new CLS_FieldValues("Complement", EntityObject.Complement));
                    list.Add(new CLS_FieldValues("StartOn", EntityObject.StartOn.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Date));
                    list.Add(new CLS_FieldValues("EndOn", EntityObject.EndOn.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Date));
                    list.Add(new CLS_FieldValues("SearchFinished", EntityObject.SearchFinished.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Bool));
                    list.Add(new CLS_FieldValues("DownloadFinished", EntityObject.DownloadFinished.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Bool));
                    list.Add(new CLS_FieldValues("ImportFinished", EntityObject.ImportFinished.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Bool));
                    list.Add(new CLS_FieldValues("AmountFind", EntityObject.AmountFind.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Number));
                    list.Add(new CLS_FieldValues("AmountDownload", EntityObject.AmountDownload.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Number));
                    list.Add(new CLS_FieldValues("AmountImport", EntityObject.AmountImport.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Number));
                    list.Add(new CLS_FieldValues("Overwrite", EntityObject.Overwrite.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Bool));
                    list.Add(new CLS_FieldValues("ImportClients", EntityObject.ImportClients.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Bool));
                    list.Add(new CLS_FieldValues("ImportSuppliers", EntityObject.ImportSuppliers.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Bool));
                    list.Add(new CLS_FieldValues("ImportProducts", EntityObject.ImportProducts.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Bool));
                    list.Add(new CLS_FieldValues("ImportEmployes", EntityObject.ImportEmployes.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Bool));
                    list.Add(new CLS_FieldValues("ImportSuplierProduct", EntityObject.ImportSuplierProduct.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Bool));
                    list.Add(new CLS_FieldValues("ImportEmployesProduct", EntityObject.ImportEmployesProduct.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Bool));
                    list.Add(new CLS_FieldValues("Cookie", EntityObject.Cookie));
                    list.Add(new CLS_FieldValues("Comments", EntityObject.Comments));
                    list.Add(new CLS_FieldValues("ImportFinished2", EntityObject.ImportFinished2.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Bool));
                    list.Add(new CLS_FieldValues("CancIssued", EntityObject.CancIssued.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Number));
                    list.Add(new CLS_FieldValues("CancReceived", EntityObject.CancReceived.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Number));
                    list.Add(new CLS_FieldValues("Duracion", EntityObject.Duracion));
                    list.Add(new CLS_FieldValues("AproxD", EntityObject.AproxD));
                    list.Add(new CLS_FieldValues("AproxH", EntityObject.AproxH));
                    list.Add(new CLS_FieldValues("AproxM", EntityObject.AproxM));
                    list.Add(new CLS_FieldValues("KeepFiles", EntityObject.KeepFiles.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Bool));
                    list.Add(new CLS_FieldValues("RetryImport", EntityObject.RetryImport.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Number));
                    list.Add(new CLS_FieldValues("RetryImportReceived", EntityObject.RetryImportReceived.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Number));
                    list.Add(new CLS_FieldValues("SessionId", EntityObject.SessionId.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Number));

                    CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                    objMaestra.ConnectionString = this.ConnectionString;

                    // The looked-up name only decides whether the write happens, since
                    // InsertinBook is addressed by BookName, not by HeaderTableName.
                    HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        int NumDoc = Functions.InsertinBook(CLS_ResultSATProcess_DAL.BookName, list, null, this.ConnectionString);
                        return NumDoc;
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            return 0;
        }

        /// <summary>
        /// Sends every listed column for the record whose NUM_DOC is EntityObject.Id. A property
        /// the caller never set is therefore written with its current value rather than skipped. It
        /// returns whatever UpdateinBook gives back, or 0 when EntityObject is null or the header
        /// table name is empty, and it rethrows exceptions the same way Insert does.
        /// </summary>
        public int Update(CLS_ResultSATProcess_Info EntityObject)
        {
            try
            {
                if (EntityObject != null)
                {
                    // Same 34 entries, in the same order, as the list in Insert.
                    List<CLS_FieldValues> list = new List<CLS_FieldValues>();

                    list.Add(new CLS_FieldValues("ProcessUser", EntityObject.ProcessUser));
                    list.Add(new CLS_FieldValues("InitialDate", EntityObject.InitialDate.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Date));
                    list.Add(new CLS_FieldValues("FinalDate", EntityObject.FinalDate.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Date));
                    list.Add(new CLS_FieldValues("SaveInvoice", EntityObject.SaveInvoice.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Bool));
                    list.Add(new CLS_FieldValues("SaveReceived", EntityObject.SaveReceived.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Bool));
                    list.Add(new CLS_FieldValues("Complement", EntityObject.Complement));
                    list.Add(new CLS_FieldValues("StartOn", EntityObject.StartOn.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Date));
                    list.Add(new CLS_FieldValues("EndOn", EntityObject.EndOn.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Date));
                    list.Add(new CLS_FieldValues("SearchFinished", EntityObject.SearchFinished.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Bool));
                    list.Add(new CLS_FieldValues("DownloadFinished", EntityObject.DownloadFinished.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Bool));
                    list.Add(new CLS_FieldValues("ImportFinished", EntityObject.ImportFinished.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Bool));
                    list.Add(new CLS_FieldValues("AmountFind", EntityObject.AmountFind.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Number));
                    list.Add(new CLS_FieldValues("AmountDownload", EntityObject.AmountDownload.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Number));
                    list.Add(new CLS_FieldValues("AmountImport", EntityObject.AmountImport.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Number));
                    list.Add(new CLS_FieldValues("Overwrite", EntityObject.Overwrite.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Bool));
                    list.Add(new CLS_FieldValues("ImportClients", EntityObject.ImportClients.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Bool));
                    list.Add(new CLS_FieldValues("ImportSuppliers", EntityObject.ImportSuppliers.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Bool));
                    list.Add(new CLS_FieldValues("ImportProducts", EntityObject.ImportProducts.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Bool));
                    list.Add(new CLS_FieldValues("ImportEmployes", EntityObject.ImportEmployes.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Bool));
                    list.Add(new CLS_FieldValues("ImportSuplierProduct", EntityObject.ImportSuplierProduct.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Bool));
                    list.Add(new CLS_FieldValues("ImportEmployesProduct", EntityObject.ImportEmployesProduct.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Bool));
                    list.Add(new CLS_FieldValues("Cookie", EntityObject.Cookie));
                    list.Add(new CLS_FieldValues("Comments", EntityObject.Comments));
                    list.Add(new CLS_FieldValues("ImportFinished2", EntityObject.ImportFinished2.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Bool));
                    list.Add(new CLS_FieldValues("CancIssued", EntityObject.CancIssued.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Number));
                    list.Add(new CLS_FieldValues("CancReceived", EntityObject.CancReceived.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Number));
                    list.Add(new CLS_FieldValues("Duracion", EntityObject.Duracion));
                    list.Add(new CLS_FieldValues("AproxD", EntityObject.AproxD));
                    list.Add(new CLS_FieldValues("AproxH", EntityObject.AproxH));
                    list.Add(new CLS_FieldValues("AproxM", EntityObject.AproxM));
                    list.Add(new CLS_FieldValues("KeepFiles", EntityObject.KeepFiles.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Bool));
                    list.Add(new CLS_FieldValues("RetryImport", EntityObject.RetryImport.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Number));
                    list.Add(new CLS_FieldValues("RetryImportReceived", EntityObject.RetryImportReceived.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Number));
                    list.Add(new CLS_FieldValues("SessionId", EntityObject.SessionId.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Number));

                    CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                    objMaestra.ConnectionString = this.ConnectionString;

                    HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        // Id is passed apart from the list, because NUM_DOC itself is never among
                        // the written columns.
                        int NumDoc = Functions.UpdateinBook(CLS_ResultSATProcess_DAL.BookName, list, null, EntityObject.Id, this.ConnectionString);
                        return NumDoc;
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            return 0;
        }

        /// <summary>
        /// Recomputes AmountFind and AmountDownload from SATProcessCFDI for every header row that
        /// carries the given SessionId. It is static and uses CONN_STRING_BOOK for both the table
        /// lookup and the batch, independent of any instance's ConnectionString. The caller never
        /// sees a failure: SQL errors are rolled back inside the batch, and any .NET exception is
        /// caught by the empty catch block.
        /// </summary>
        public static void UpdateAmounts(int SessionId)
        {
            try
            {
                CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                objMaestra.ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.CONN_STRING_BOOK;
                string GlbHeaderTableName = objMaestra.GetHeaderTableName(CLS_ResultSATProcess_DAL.BookName);

                // The batch wraps both UPDATEs in one transaction, so either both counters change
                // or, after an error, the CATCH block rolls back and neither does.
                String query = string.Empty;
                query += String.Format("BEGIN TRY {0}", "\n");
                query += String.Format("  BEGIN TRANSACTION {0}", "\n");

                // For example, if SATProcessCFDI holds 5 rows with SessionId 7, of which 3 have
                // Downloaded=1, every header row with SessionId 7 gets AmountFind 5 and
                // AmountDownload 3. count(cfdi.SessionId) counts every row kept by the equality
                // filter, since none of those rows can have a null SessionId.
                query += String.Format("      update {1} set AmountFind = (select count(cfdi.SessionId) from SATProcessCFDI cfdi where cfdi.SessionId={0}) where SessionId={0};\n", SessionId, GlbHeaderTableName);
                query += String.Format("      update {1} set AmountDownload = (select count(cfdi.SessionId) from SATProcessCFDI cfdi where cfdi.SessionId={0} and Downloaded=1) where SessionId={0};\n", SessionId, GlbHeaderTableName);

                query += String.Format("  COMMIT TRANSACTION {0}", "\n");
                query += String.Format("END TRY {0}", "\n");
                query += String.Format("BEGIN CATCH {0}", "\n");
                // @@TRANCOUNT is checked so that ROLLBACK runs only when a transaction is actually
                // open. The error is not raised again, so the batch ends normally either way.
                query += String.Format("  IF @@TRANCOUNT>0 ROLLBACK {0}", "\n");
                query += String.Format("END CATCH {0}", "\n");
                // ExecuteDatatable only runs the batch here, and its result is discarded, since
                // the two UPDATEs return no rows.
                SqlHelper.ExecuteDatatable(query, LORVAVEX.PROCNASA.GLOBAL.CONFIG.CONN_STRING_BOOK);
            }
            catch (Exception)
            {
            }
        }

        #endregion
    }
}
