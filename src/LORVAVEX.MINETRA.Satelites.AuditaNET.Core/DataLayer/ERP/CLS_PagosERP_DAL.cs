/*
 * Stores, reloads and reconciles payment records in the "PagosERP" book's header table, and builds
 * reports that compare those records with SAT-side columns returned by stored procedures. Single
 * records are written through the book helpers in Insert and Update and read back by NUM_DOC.
 * ImportBulkERP first deletes stored rows that share an incoming NoDocumentoPago and then
 * bulk-copies the new rows in batches of up to 1000. CargarReporte runs a procedure, lets
 * procesarResultado add status columns and pick a notification template for each row, and then
 * GetTableWithDetails splits the result into a full table, one header per payment document and the
 * detail rows linked to it. The Verify methods create or alter the report procedures from embedded
 * scripts, and several report methods read or overwrite the process-wide
 * CONFIG.SystemConnectionString, so instances share that connection state.
 */
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.ERP;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;
using LORVAVEX.EVRERA.BackgroundTask;
using LORVAVEX.EVRERA.DataAccess;
using LORVAVEX.EVRERA.GLOBAL;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Threading;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.ERP
{
    /// <summary>
    /// An instance keeps its configuration, day ranges and folio base between calls, so an import
    /// and a report on the same instance share state. procesarResultado, through CargarRangos,
    /// replaces the Config that the constructor created with the one read from storage.
    /// </summary>
    public class CLS_PagosERP_DAL
    {

        /// <summary>
        /// This name is the key for the header table name, the book info, the folio calls and the
        /// schema lookup, so changing it redirects all of them at once.
        /// </summary>
        public const string BookName = "PagosERP";
        /// <summary>
        /// Used here only by the constructor, to resolve HeaderTableName for the book.
        /// </summary>
        public CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA MaestraDAL;
        /// <summary>
        /// This is the target of every direct SQL statement and of the bulk copy. It stays null
        /// when the constructor skipped setup. In that case the delete and find methods return 0,
        /// VaciarTemp returns int.MinValue and GetEntityObject(long) throws.
        /// </summary>
        private string HeaderTableName;
        /// <summary>
        /// Starts as a new empty CLS_ConfigERPInfo and is overwritten by CargarRangos on each
        /// report run. It supplies the amount tolerance and the cutoff date used in
        /// procesarResultado.
        /// </summary>
        private CLS_ConfigERPInfo Config;
        /// <summary>
        /// Holds one pair of minimum and maximum days for each configured template, indexed from 0.
        /// Entry 3 drives template 4, entry 4 drives template 5 and entry 5 drives template 6. A
        /// maximum of 0 means there is no upper bound. Only CargarRangos fills it.
        /// </summary>
        private Int32[][] rangosPlantillas;
        /// <summary>
        /// Copied from the global system connection string at construction. The direct SQL, the
        /// bulk copy and the procedure scripts use it, while the report methods read the global
        /// value instead.
        /// </summary>
        public string ConnectionString { get; set; }

        private CoreFoundation.eBook.BusinessLayer.CLS_Book BookBAL;
        /// <summary>
        /// BookInfo supplies the CVE_BLOQ value written on every bulk-imported row. It is null when
        /// the constructor skipped setup.
        /// </summary>
        CoreFoundation.eBook.EntityObjects.CLS_BookInfo BookInfo;
        /// <summary>
        /// Must be set before ImportBulkERP runs, because that method fires progress events on it
        /// without checking for null.
        /// </summary>
        public CLS_BackgroundCallBack CallBack { get; set; }

        public CLS_PagosERP_DAL()
        {
            // Without a system connection string no field is initialized, and later calls fall
            // into the empty-table-name paths or hit null references.
            if (!string.IsNullOrEmpty(CONFIG.SystemConnectionString))
            {
                ConnectionString = CONFIG.SystemConnectionString;
                MaestraDAL = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA();
                HeaderTableName = MaestraDAL.GetHeaderTableName(BookName);
                Config = new CLS_ConfigERPInfo();
                BookBAL = new CoreFoundation.eBook.BusinessLayer.CLS_Book();
                BookInfo = BookBAL.GetBook(BookName);
            }
        }

        #region Variables Globales
        /// <summary>
        /// This is the base NUM_DOC for the batch being built during ImportBulkERP. AddRow adds
        /// each row's position in the batch to it, and the value is read again from the folio
        /// source after each flush.
        /// </summary>
        int IdPagosERP = 0;
        #endregion

        #region Insertar

        /// <summary>
        /// Maps each property to a field name, its text and a field type, and lets the book helper
        /// create the record, returning that helper's result. Numbers and dates become text through
        /// ToString in the current culture, so a nullable date without a value becomes empty text.
        /// A null argument and any failure are rethrown as a new exception prefixed with Insert:,
        /// which carries only the inner message.
        /// </summary>
        public int Insert(CLS_PagosERPInfo PagosERPInfo)
        {
            try
            {
                if (PagosERPInfo != null)
                {
                    // These field names must match the book's columns. GetEntityObject(DataRow)
                    // and AddRow read the same names, so a rename here needs the same rename in
                    // both places and in Update.
                    var values = new List<CLS_FieldValues>
                        {


                        new CLS_FieldValues("Version", PagosERPInfo.Version, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("RFCEmisor", PagosERPInfo.RFCEmisor, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("OrigenComprobante", PagosERPInfo.OrigenComprobante, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("TipoComprobante", PagosERPInfo.TipoComprobante, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("NoDocumentoPago", PagosERPInfo.NoDocumentoPago, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("SeriePago", PagosERPInfo.SeriePago, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("FolioPago", PagosERPInfo.FolioPago, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("UUIDPago", PagosERPInfo.UUIDPago, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("ClaveProveedor", PagosERPInfo.ClaveProveedor, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("RFCProveedor", PagosERPInfo.RFCProveedor, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("RazonSocialProveedor", PagosERPInfo.RazonSocialProveedor, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("FechaPago", PagosERPInfo.FechaPago.ToString(), CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.DATE),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("FormaPago", PagosERPInfo.FormaPago, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("Moneda", PagosERPInfo.Moneda, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("TipoCambio", PagosERPInfo.TipoCambio.ToString(), CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CURRENCY),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("MontoPago", PagosERPInfo.MontoPago.ToString(), CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CURRENCY),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("FechaRegistro", PagosERPInfo.FechaRegistro.ToString(), CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.DATE),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("SerieFactura", PagosERPInfo.SerieFactura, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("FolioFactura", PagosERPInfo.FolioFactura, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("UUIDFactura", PagosERPInfo.UUIDFactura, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("FechaFacturacion", PagosERPInfo.FechaFacturacion.ToString(), CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.DATE),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("MonedaDR", PagosERPInfo.MonedaDR, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("TipoCambioDR", PagosERPInfo.TipoCambioDR.ToString(), CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CURRENCY),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("Parcialidad", PagosERPInfo.Parcialidad, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("ImporteFactura", PagosERPInfo.ImporteFactura.ToString(), CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CURRENCY),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("ImportePagado", PagosERPInfo.ImportePagado.ToString(), CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CURRENCY),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("SaldoFactura", PagosERPInfo.SaldoFactura.ToString(), CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CURRENCY),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("Departamento", PagosERPInfo.Departamento, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("ReferenciaERP", PagosERPInfo.ReferenciaERP, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("HasError", PagosERPInfo.HasError.ToString(), CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.BOOLEAN),
                        
                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("MetodoPago", PagosERPInfo.MetodoPago.ToString(), CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("Comentarios", PagosERPInfo.Comentarios.ToString(), CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG)
                                        };


                    // The book helper's return value is passed back unchanged to the caller.
                    return Functions.InsertinBook(BookName, values, null, ConnectionString);
                }
                else
                    throw new Exception("No se recibio parametro para agregar.");
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Insert: {0}", ex.Message));
            }
        }
        #endregion

        #region Update

        /// <summary>
        /// Permite actualizar
        /// </summary>
        /// <param name="PagosERPInfo"></param>
        /// <returns></returns>
        public int Update(CLS_PagosERPInfo PagosERPInfo)
        {
            // Sends the same field list as Insert, plus the record Id, to the book helper's
            // update. The two lists must stay in step. A null argument raises the same message
            // text as Insert, but prefixed with Update:.
            try
            {
                if (PagosERPInfo != null)
                {
                    var values = new List<CLS_FieldValues>
                        {


                        new CLS_FieldValues("Version", PagosERPInfo.Version, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("RFCEmisor", PagosERPInfo.RFCEmisor, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("OrigenComprobante", PagosERPInfo.OrigenComprobante, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("TipoComprobante", PagosERPInfo.TipoComprobante, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("NoDocumentoPago", PagosERPInfo.NoDocumentoPago, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("SeriePago", PagosERPInfo.SeriePago, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("FolioPago", PagosERPInfo.FolioPago, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("UUIDPago", PagosERPInfo.UUIDPago, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("ClaveProveedor", PagosERPInfo.ClaveProveedor, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("RFCProveedor", PagosERPInfo.RFCProveedor, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("RazonSocialProveedor", PagosERPInfo.RazonSocialProveedor, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("FechaPago", PagosERPInfo.FechaPago.ToString(), CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.DATE),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("FormaPago", PagosERPInfo.FormaPago, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("Moneda", PagosERPInfo.Moneda, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("TipoCambio", PagosERPInfo.TipoCambio.ToString(), CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CURRENCY),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("MontoPago", PagosERPInfo.MontoPago.ToString(), CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CURRENCY),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("FechaRegistro", PagosERPInfo.FechaRegistro.ToString(), CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.DATE),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("SerieFactura", PagosERPInfo.SerieFactura, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("FolioFactura", PagosERPInfo.FolioFactura, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("UUIDFactura", PagosERPInfo.UUIDFactura, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("FechaFacturacion", PagosERPInfo.FechaFacturacion.ToString(), CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.DATE),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("MonedaDR", PagosERPInfo.MonedaDR, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("TipoCambioDR", PagosERPInfo.TipoCambioDR.ToString(), CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CURRENCY),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("Parcialidad", PagosERPInfo.Parcialidad, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("ImporteFactura", PagosERPInfo.ImporteFactura.ToString(), CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CURRENCY),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("ImportePagado", PagosERPInfo.ImportePagado.ToString(), CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CURRENCY),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("SaldoFactura", PagosERPInfo.SaldoFactura.ToString(), CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CURRENCY),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("Departamento", PagosERPInfo.Departamento, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("ReferenciaERP", PagosERPInfo.ReferenciaERP, CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("HasError", PagosERPInfo.HasError.ToString(), CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.BOOLEAN),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("MetodoPago", PagosERPInfo.MetodoPago.ToString(), CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG),
                                        //CAMPO,  DATO DESDE INFO , 
                        new CLS_FieldValues("Comentarios", PagosERPInfo.Comentarios.ToString(), CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.CATALOG)
                                        };


                    // The Id must be the record's NUM_DOC, which is the value
                    // GetEntityObject(DataRow) puts into Id.
                    return Functions.UpdateinBook(BookName, values, null, PagosERPInfo.Id, ConnectionString);
                }
                else
                    throw new Exception("No se recibio parametro para agregar.");
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Update: {0}", ex.Message));
            }
        }
        #endregion


        #region Delete

        /// <summary>
        /// Deletes every header row whose NoDocumentoPago equals the given text. Single quotes are
        /// doubled so the value stays inside the SQL literal. Null is treated as empty text, which
        /// matches only rows that store an empty value, not NULL. When the header table name is
        /// unknown the method returns 0 without touching the database.
        /// </summary>
        public int DeletePagoByDoctoPago(string DoctoPago)
        {
            try
            {
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    string sqlCommand = string.Format(
                        "DELETE FROM {0} WHERE {1}='{2}';",
                        HeaderTableName, "NoDocumentoPago", (DoctoPago ?? string.Empty).Replace("'", "''")
                    );

                    // The DELETE runs through the scalar helper, and its result goes to
                    // Convert.ToInt32, which turns a null result into 0.
                    return Convert.ToInt32(SqlHelper.ExecuteScalar(sqlCommand, ConnectionString));
                }
                else
                    return 0;

            }
            catch (Exception Ex)
            {
                // Failures from this delete surface with the GetEntityObject: prefix, so that text
                // is what to look for in messages.
                throw new Exception(string.Format("GetEntityObject: {0}", Ex.Message));
            }
        }
        #endregion

        #region Obtener Información

        /// <summary>
        /// Returns the NUM_DOC of a row that matches both the payment document and the invoice
        /// UUID, ignoring rows with NUM_DOC of 0 or less. There is no ORDER BY, so when several
        /// rows match, the one used is whichever row the server returns first.
        /// </summary>
        public int FindIdByDoctoPagoUUID(string DoctoPago, string UUIDFactura)
        {
            try
            {
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    string sqlCommand = string.Format(
                        "SELECT NUM_DOC FROM {0} WHERE {1}='{2}' AND {3}='{4}' AND NUM_DOC>0",
                        HeaderTableName, "NoDocumentoPago", (DoctoPago ?? string.Empty).Replace("'", "''"), "UUIDFactura", (UUIDFactura ?? string.Empty).Replace("'", "''")
                    );

                    DataTable Tabla = SqlHelper.ExecuteDatatable(sqlCommand, ConnectionString);
                    // Each nested check falls through to return 0: a missing table, no rows, or
                    // empty NUM_DOC text, which is how a database NULL reads.
                    if (Tabla != null)
                        if (Tabla.Rows.Count > 0)
                            if (Tabla.Rows[0] != null)
                                if (!string.IsNullOrEmpty(Tabla.Rows[0]["NUM_DOC"].ToString()))
                                    return Convert.ToInt32(Tabla.Rows[0]["NUM_DOC"].ToString().Trim());
                }

                return 0;
            }
            catch (Exception Ex)
            {
                // The lookup by UUID and the lookup by series and folio both use the
                // FindIdByDoctoPago: prefix, so their messages are not told apart by the prefix.
                throw new Exception(string.Format("FindIdByDoctoPago: {0}", Ex.Message));
            }
        }
        /// <summary>
        /// Works like FindIdByDoctoPagoUUID but is keyed by invoice series and folio. A null series
        /// or folio becomes empty text and matches only rows that store an empty value.
        /// </summary>
        public int FindIdByDoctoPagoSerieFolio(string DoctoPago, string Serie, string Folio)
        {
            try
            {
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    string sqlCommand = string.Format(
                        "SELECT NUM_DOC FROM {0} WHERE {1}='{2}' AND {3}='{4}' AND {5}='{6}' AND NUM_DOC>0",
                        HeaderTableName, "NoDocumentoPago", (DoctoPago ?? string.Empty).Replace("'", "''"), "SerieFactura", (Serie ?? string.Empty).Replace("'", "''"), "FolioFactura", (Folio ?? string.Empty).Replace("'", "''")
                    );

                    DataTable Tabla = SqlHelper.ExecuteDatatable(sqlCommand, ConnectionString);
                    if (Tabla != null)
                        if (Tabla.Rows.Count > 0)
                            if (Tabla.Rows[0] != null)
                                if (!string.IsNullOrEmpty(Tabla.Rows[0]["NUM_DOC"].ToString()))
                                    return Convert.ToInt32(Tabla.Rows[0]["NUM_DOC"].ToString().Trim());
                }

                return 0;
            }
            catch (Exception Ex)
            {
                throw new Exception(string.Format("FindIdByDoctoPago: {0}", Ex.Message));
            }
        }
        /// <summary>
        /// Obtiene un objeto dato su llave primaria
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        public CLS_PagosERPInfo GetEntityObject(long Id)
        {
            // Reads one header row by NUM_DOC and maps it through GetEntityObject(DataRow). It
            // returns null when no row matches but throws when the header table name is unknown,
            // so callers must handle both outcomes. Id is numeric, so it is formatted directly
            // into the query text.
            try
            {
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    string sqlCommand = string.Format(
                        "SELECT * FROM {0} WHERE NUM_DOC={1}",
                        HeaderTableName, Id
                    );

                    DataTable Tabla = SqlHelper.ExecuteDatatable(sqlCommand, ConnectionString);
                    if (Tabla != null && Tabla.Rows.Count > 0)
                        return GetEntityObject(Tabla.Rows[0]);
                    else
                        return null;

                }
                else
                    throw new Exception(string.Format("No encontré la tabla de encabezado del book [{0}].", BookName));
            }
            catch (Exception Ex)
            {
                // Every error, including the missing-table one, is rewrapped, so callers see
                // messages such as GetEntityObjects: followed by the inner text.
                throw new Exception(string.Format("GetEntityObjects: {0}", Ex.Message));
            }
        }

        /// <summary>
        /// permite retornar un objeto dada una tabla
        /// </summary>
        /// <param name="Row"></param>
        public CLS_PagosERPInfo GetEntityObject(DataRow Row)
        {
            // Builds an entity from a header row by column name, and each named column must exist
            // or DataRow throws. The != null checks do not catch database NULLs, because DataRow
            // returns DBNull.Value, whose ToString is empty text. As a result, text properties
            // receive empty strings for NULLs, and errors come back prefixed with
            // GetEntityObject:.
            try
            {
                if (Row != null)
                {
                    CLS_PagosERPInfo PagosERPInfo = new CLS_PagosERPInfo();

                    // A NULL NUM_DOC reads as empty text, which makes int.Parse throw and fails
                    // the whole mapping.
                    if (Row["NUM_DOC"] != null)
                        PagosERPInfo.Id = int.Parse(Row["NUM_DOC"].ToString());



                    if (Row["Version"] != null)
                        PagosERPInfo.Version = Row["Version"].ToString();



                    if (Row["RFCEmisor"] != null)
                        PagosERPInfo.RFCEmisor = Row["RFCEmisor"].ToString();



                    if (Row["OrigenComprobante"] != null)
                        PagosERPInfo.OrigenComprobante = Row["OrigenComprobante"].ToString();



                    if (Row["TipoComprobante"] != null)
                        PagosERPInfo.TipoComprobante = Row["TipoComprobante"].ToString();



                    if (Row["NoDocumentoPago"] != null)
                        PagosERPInfo.NoDocumentoPago = Row["NoDocumentoPago"].ToString();



                    if (Row["SeriePago"] != null)
                        PagosERPInfo.SeriePago = Row["SeriePago"].ToString();



                    if (Row["FolioPago"] != null)
                        PagosERPInfo.FolioPago = Row["FolioPago"].ToString();



                    // UUIDs are upper-cased here and in AddRow, so values read back and values
                    // imported share one letter case.
                    if (Row["UUIDPago"] != null)
                        PagosERPInfo.UUIDPago = Row["UUIDPago"].ToString().ToUpper();



                    if (Row["ClaveProveedor"] != null)
                        PagosERPInfo.ClaveProveedor = Row["ClaveProveedor"].ToString();



                    if (Row["RFCProveedor"] != null)
                        PagosERPInfo.RFCProveedor = Row["RFCProveedor"].ToString();



                    if (Row["RazonSocialProveedor"] != null)
                        PagosERPInfo.RazonSocialProveedor = Row["RazonSocialProveedor"].ToString();

                    // F only receives the TryParse result. TryParse overwrites it on every call
                    // and sets it to DateTime.MinValue when parsing fails.
                    DateTime F = DateTime.Now;
                    // Empty FechaPago text leaves the property at its default, while text that
                    // cannot be parsed sets it to null. Parsing follows the current culture.
                    if (Row["FechaPago"] != null && !String.IsNullOrEmpty(Row["FechaPago"].ToString()))
                    {
                        if (DateTime.TryParse(Row["FechaPago"].ToString(), out F))
                            PagosERPInfo.FechaPago = F;
                        else
                            PagosERPInfo.FechaPago = null;
                    }



                    if (Row["FormaPago"] != null)
                        PagosERPInfo.FormaPago = Row["FormaPago"].ToString();



                    if (Row["Moneda"] != null)
                        PagosERPInfo.Moneda = Row["Moneda"].ToString();



                    // Numeric columns go through getNumeric, so text that cannot be parsed becomes
                    // 0 instead of raising an error.
                    if (Row["TipoCambio"] != null && !String.IsNullOrEmpty(Row["TipoCambio"].ToString()))
                        PagosERPInfo.TipoCambio = getNumeric(Row["TipoCambio"].ToString());



                    if (Row["MontoPago"] != null && !String.IsNullOrEmpty(Row["MontoPago"].ToString()))
                        PagosERPInfo.MontoPago = getNumeric(Row["MontoPago"].ToString());

                    if (Row["FechaRegistro"] != null && !String.IsNullOrEmpty(Row["FechaRegistro"].ToString()))
                    {
                        if (DateTime.TryParse(Row["FechaRegistro"].ToString(), out F))
                            PagosERPInfo.FechaRegistro = F;
                        else
                            PagosERPInfo.FechaRegistro = null;
                    }



                    if (Row["SerieFactura"] != null)
                        PagosERPInfo.SerieFactura = Row["SerieFactura"].ToString();



                    if (Row["FolioFactura"] != null)
                        PagosERPInfo.FolioFactura = Row["FolioFactura"].ToString();



                    if (Row["UUIDFactura"] != null)
                        PagosERPInfo.UUIDFactura = Row["UUIDFactura"].ToString().ToUpper();

                    // Unlike FechaPago and FechaRegistro there is no empty-text check here. Empty
                    // text fails TryParse and sets FechaFacturacion to null.
                    if (Row["FechaFacturacion"] != null)
                    {
                        if (DateTime.TryParse(Row["FechaFacturacion"].ToString(), out F))
                            PagosERPInfo.FechaFacturacion = F;
                        else
                            PagosERPInfo.FechaFacturacion = null;
                    }


                    if (Row["MonedaDR"] != null)
                        PagosERPInfo.MonedaDR = Row["MonedaDR"].ToString();



                    if (Row["TipoCambioDR"] != null && !String.IsNullOrEmpty(Row["TipoCambioDR"].ToString()))
                        PagosERPInfo.TipoCambioDR = getNumeric(Row["TipoCambioDR"].ToString());



                    if (Row["Parcialidad"] != null)
                        PagosERPInfo.Parcialidad = Row["Parcialidad"].ToString();



                    if (Row["ImporteFactura"] != null && !String.IsNullOrEmpty(Row["ImporteFactura"].ToString()))
                        PagosERPInfo.ImporteFactura = getNumeric(Row["ImporteFactura"].ToString());



                    if (Row["ImportePagado"] != null && !String.IsNullOrEmpty(Row["ImportePagado"].ToString()))
                        PagosERPInfo.ImportePagado = getNumeric(Row["ImportePagado"].ToString());



                    if (Row["SaldoFactura"] != null && !String.IsNullOrEmpty(Row["SaldoFactura"].ToString()))
                        PagosERPInfo.SaldoFactura = getNumeric(Row["SaldoFactura"].ToString());



                    if (Row["Departamento"] != null)
                        PagosERPInfo.Departamento = Row["Departamento"].ToString();



                    if (Row["ReferenciaERP"] != null)
                        PagosERPInfo.ReferenciaERP = Row["ReferenciaERP"].ToString();
                    // Convert.ToBoolean on text accepts only True or False, in any letter case. A
                    // database NULL reads as empty text, throws a FormatException and is rewrapped
                    // with the GetEntityObject: prefix.
                    if (Row["HasError"] != null)
                        PagosERPInfo.HasError = Convert.ToBoolean(Row["HasError"].ToString());
                    else
                        PagosERPInfo.HasError = false;

                    if (Row["MetodoPago"] != null)
                        PagosERPInfo.MetodoPago = Row["MetodoPago"].ToString();

                    if (Row["Comentarios"] != null)
                        PagosERPInfo.Comentarios = Row["Comentarios"].ToString();

                    return PagosERPInfo;
                }
                else
                    throw new Exception("No se recibio renglon para iniciar objecto");
            }
            catch (Exception oEx)
            {
                throw new Exception(string.Format("GetEntityObject: {0}", oEx.Message));
            }
        }

        /// <summary>
        /// Trims the input and parses it with double.TryParse in the current culture. Null, blank
        /// or unparsable input gives 0.0. For example, " 12.5 " gives 12.5 where the decimal
        /// separator is a period, and "abc" gives 0.0.
        /// </summary>
        private double getNumeric(object valoraConvertir)
        {
            try
            {
                if (valoraConvertir != null && !String.IsNullOrEmpty(valoraConvertir.ToString().Trim()))
                {
                    double value = 0.0;
                    if (double.TryParse(valoraConvertir.ToString().Trim(), out value))
                        return value;
                }

                return 0.0;
            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// Vacia la tabla de PAgos ERP
        /// </summary>
        /// <returns></returns>
        public int VaciarTemp()
        {
            // Removes every row from the header table. It returns int.MinValue instead of 0 when
            // the table name is unknown, so callers can tell that case apart from a converted
            // scalar result.
            try
            {
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    string sqlCommand = string.Format(
                        "DELETE FROM {0};",
                        HeaderTableName
                     );

                    return Convert.ToInt32(SqlHelper.ExecuteScalar(sqlCommand, ConnectionString));
                }
                else
                    return int.MinValue;
            }
            catch (Exception Ex)
            {
                throw new Exception(string.Format("VaciarTemp: {0}", Ex.Message));
            }
        }

        /// <summary>
        /// Runs usp_RPT_PAGOS_ERP and stops if the result carries an error row. Otherwise
        /// procesarResultado adds validation columns and template flags, and GetTableWithDetails
        /// builds the three-table DataSet. It connects through the global connection string, not
        /// through this instance's ConnectionString.
        /// </summary>
        public DataSet CargarReporte(string inicio, string final, string Tipo, string RFC)
        {
            try
            {
                Hashtable parametros = new Hashtable();

                // The date range is sent only when both ends are given. If either end is missing,
                // both parameters go as empty text and the procedure decides what that means.
                if (!string.IsNullOrEmpty(inicio) && !String.IsNullOrEmpty(final))
                {
                    // Convert.ToDateTime parses in the current culture. Text it cannot read
                    // throws, and the error reaches the caller with the CargarDatos: prefix.
                    DateTime I = Convert.ToDateTime(inicio);
                    DateTime F = Convert.ToDateTime(final);

                    // Only the day part is kept: the start becomes 00:00:01 of its day and the end
                    // 23:59:59 of its day, written in a fixed year-month-day order whatever the
                    // culture. A record stamped exactly at midnight on the start day therefore
                    // falls outside the range.
                    parametros.Add("@FHAINI", I.ToString("yyyy-MM-dd 00:00:01"));
                    parametros.Add("@FHAFIN", F.ToString("yyyy-MM-dd 23:59:59"));
                }
                else
                {
                    parametros.Add("@FHAINI", "");
                    parametros.Add("@FHAFIN", "");
                }

                // Tipo also steers the RFC pairing in procesarResultado. The value "P" compares
                // the company with the SAT receiver, and any other value compares the company with
                // the SAT emitter.
                parametros.Add("@TIPO", Tipo);
                parametros.Add("@RFC", RFC);

                // The fourth argument is the helper's timeout value. The other report calls here
                // leave it out.
                DataTable Tabla = SqlHelper.GetTableFromStoredProcedure("usp_RPT_PAGOS_ERP", parametros, CONFIG.SystemConnectionString, 3600);
                // A procedure failure comes back as a table with an ERRORMESSAGE column, and its
                // first row's message is thrown instead of processing. A null table goes on to
                // procesarResultado, which fails when it adds columns.
                if (Tabla != null && Tabla.Columns.Contains("ERRORMESSAGE"))
                    if (Tabla.Rows.Count > 0)
                        throw new Exception(string.Format("usp_RPT_PAGOS_ERP: {0}", Tabla.Rows[0]["ERRORMESSAGE"].ToString()));


                //Procesamos y recuperamos la información faltante
                procesarResultado(ref Tabla, Tipo);
                // procesarResultado keeps working on the same table instance, and the columns it
                // added are the ones GetTableWithDetails splits on.
                return GetTableWithDetails(Tabla);

            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CargarDatos: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Runs usp_RPT_ERPPAGOSEJECUTIVO over a whole-day range. Both dates are required: empty
        /// text makes Convert.ToDateTime throw, while null gives DateTime.MinValue.
        /// </summary>
        public DataTable CargarReporteEjecutivo(string inicio, string final, string Conexion)
        {
            try
            {
                Hashtable parametros = new Hashtable();

                DateTime I = Convert.ToDateTime(inicio);
                DateTime F = Convert.ToDateTime(final);

                // Overwrites the process-wide connection string with Conexion and leaves it
                // changed. Later report calls on any instance, and constructors run afterwards,
                // use this connection.
                CONFIG.SystemConnectionString = Conexion;
                parametros.Add("@FHAINI", I.ToString("yyyy-MM-dd 00:00:01"));
                parametros.Add("@FHAFIN", F.ToString("yyyy-MM-dd 23:59:59"));



                DataTable Tabla = SqlHelper.GetTableFromStoredProcedure("usp_RPT_ERPPAGOSEJECUTIVO", parametros, LORVAVEX.EVRERA.GLOBAL.CONFIG.SystemConnectionString);

                return Tabla;

            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CargarReporteEjecutivo: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Passes the year as an integer, so non-numeric text throws a FormatException and is
        /// rewrapped. Like the executive report, it first replaces the global connection string.
        /// Its errors carry the CargarReporteEjecutivo: prefix.
        /// </summary>
        public DataTable CargarReporteAnualResumido(string Conexion, string anio)
        {
            try
            {
                Hashtable parametros = new Hashtable();

                int I = Convert.ToInt32(anio);

                CONFIG.SystemConnectionString = Conexion;
                parametros.Add("@ANIO", I);



                DataTable Tabla = SqlHelper.GetTableFromStoredProcedure("usp_RPT_REPORTERESUMIDOANUALPAGOS", parametros, LORVAVEX.EVRERA.GLOBAL.CONFIG.SystemConnectionString);

                return Tabla;

            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CargarReporteEjecutivo: {0}", ex.Message));
            }
        }


        /// <summary>
        /// Runs usp_RPT_PAGOSERP_AUDITANET for a whole-day range. It returns null without calling
        /// the database when either date is empty.
        /// </summary>
        public DataTable CargarReportePagos(string inicio, string final)
        {
            try
            {
                Hashtable parametros = new Hashtable();

                if (!string.IsNullOrEmpty(inicio) && !String.IsNullOrEmpty(final))
                {
                    DateTime I = Convert.ToDateTime(inicio);
                    DateTime F = Convert.ToDateTime(final);

                    parametros.Add("@FHAINI", I.ToString("yyyy-MM-dd 00:00:01"));
                    parametros.Add("@FHAFIN", F.ToString("yyyy-MM-dd 23:59:59"));
                    DataTable Tabla = SqlHelper.GetTableFromStoredProcedure("usp_RPT_PAGOSERP_AUDITANET", parametros, CONFIG.SystemConnectionString);

                    return Tabla;

                }

                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CargarReportePagos:{0}", ex.Message));
            }
        }

        /// <summary>
        /// Follows the same pattern as CargarReportePagos but calls usp_RPT_PAGOS_AUDITANET. Its
        /// errors also carry the CargarReportePagos: prefix.
        /// </summary>
        public DataTable CargarPagosSAT(string inicio, string final)
        {
            try
            {
                Hashtable parametros = new Hashtable();

                if (!string.IsNullOrEmpty(inicio) && !String.IsNullOrEmpty(final))
                {
                    DateTime I = Convert.ToDateTime(inicio);
                    DateTime F = Convert.ToDateTime(final);

                    parametros.Add("@FHAINI", I.ToString("yyyy-MM-dd 00:00:01"));
                    parametros.Add("@FHAFIN", F.ToString("yyyy-MM-dd 23:59:59"));
                    DataTable Tabla = SqlHelper.GetTableFromStoredProcedure("usp_RPT_PAGOS_AUDITANET", parametros, CONFIG.SystemConnectionString);

                    return Tabla;

                }

                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CargarReportePagos:{0}", ex.Message));
            }
        }

        /// <summary>
        /// Adds status columns to the report table, then writes a message for each row and picks a
        /// template through marcarPlantilla. Rows whose exist flag is true have their ERP values
        /// compared with the SAT columns: RFC pairs, currency, paid and invoice amounts within the
        /// tolerance, payment method and finally invoice UUID. Other rows are judged by the age of
        /// the invoice. Every row ends with one marcarPlantilla call, so the Validar columns,
        /// Notificar and the six template flags are filled on all rows, which DeleteRepeat relies
        /// on.
        /// </summary>
        private void procesarResultado(ref DataTable datos, string tipo)
        {
            try
            {
                // Reloads Config and the day ranges from storage on each call. A failure here
                // aborts the whole report.
                CargarRangos();
                //Recuperamos la diferencia de configuración en caso de haberla
                decimal diferencia = 0.0M;
                DateTime fechaHotFix = DateTime.MinValue;
                // diferencia is the tolerance, and amounts that differ by no more than it are
                // accepted. fechaHotFix is the cutoff for rows without a payment match, and
                // DateTime.MinValue means there is no cutoff.
                if (Config != null)
                {
                    diferencia = Config.DiferenciaCantidades;
                    fechaHotFix = Config.FechaEntradaVigor;
                }

                //Agregar columnas necesarias
                datos.Columns.Add("msg");
                // None of the added columns may already exist in the procedure result, or
                // Columns.Add throws. Errores collects the names of mismatching columns in pairs.
                datos.Columns.Add("No", typeof(int));
                datos.Columns.Add("ValidarExistencia", typeof(int));
                datos.Columns.Add("ValidarDatos", typeof(int));
                datos.Columns.Add("Notificar", typeof(bool));
                datos.Columns.Add("Plantilla1", typeof(bool));
                datos.Columns.Add("Plantilla2", typeof(bool));
                datos.Columns.Add("Plantilla3", typeof(bool));
                datos.Columns.Add("Plantilla4", typeof(bool));
                datos.Columns.Add("Plantilla5", typeof(bool));
                datos.Columns.Add("Plantilla6", typeof(bool));
                datos.Columns.Add("CorreoEnviado", typeof(bool));
                datos.Columns.Add("Errores", typeof(String));
                // No numbers the rows from 1 in result order. DeleteRepeat later numbers the
                // merged headers again from its own counter.
                int no = 0;
                foreach (DataRow row in datos.Rows)
                {
                    row["No"] = ++no;
                    string err = string.Empty;
                    // exist comes from the procedure. Convert.ToBoolean throws on DBNull, so the
                    // procedure has to fill exist on every row.
                    if (Convert.ToBoolean(row["exist"]))
                    {
                        DateTime valid;
                        // Dates that cannot be parsed are replaced by a fixed placeholder date, so
                        // the day count from FechaPago further down can always be computed.
                        if (!DateTime.TryParse(row["FechaFacturacion"].ToString(), out valid))
                            row["FechaFacturacion"] = Convert.ToDateTime("2000-01-01");

                        if (!DateTime.TryParse(row["FechaPago"].ToString(), out valid))
                            row["FechaPago"] = Convert.ToDateTime("2000-01-01");

                        if (!DateTime.TryParse(row["FechaRegistro"].ToString(), out valid))
                            row["FechaRegistro"] = Convert.ToDateTime("2000-01-01");

                        // Dif_Pago and Dif_Factura start as plain absolute differences: for
                        // example, 100.00 against 98.50 gives 1.50. Dif_Pago may be recomputed
                        // after currency conversion. The procedure must supply both columns.
                        if (row["ImportePagado"] != DBNull.Value && row["ImportePagadoSAT"] != DBNull.Value)
                        {
                            decimal valida = Convert.ToDecimal(row["ImportePagado"].ToString());
                            decimal validb = Convert.ToDecimal(row["ImportePagadoSAT"].ToString());
                            row["Dif_Pago"] = Math.Abs(valida - validb);
                        }

                        if (row["ImporteFactura"] != DBNull.Value && row["ImporteFacturaSAT"] != DBNull.Value)
                        {
                            decimal valida = Convert.ToDecimal(row["ImporteFactura"].ToString());
                            decimal validb = Convert.ToDecimal(row["ImporteFacturaSAT"].ToString());
                            row["Dif_Factura"] = Math.Abs(valida - validb);
                        }


                        DataRow r;
                        // With "P" the company RFC is checked against the SAT receiver and the
                        // counterparty against the SAT emitter; any other Tipo swaps the pairs.
                        // The comparisons are trimmed and ignore letter case.
                        if (tipo == "P")
                        {
                            //Validamos los RFC
                            if (row["RFCEmpresa"].ToString().Trim().ToUpper() != row["RFCReceptorSAT"].ToString().Trim().ToUpper())
                            {
                                err += "RFC Receptor no coinciden| ";
                                r = row;
                                // Errores starts as DBNull, and += joins its empty text with the
                                // new pair. Pairs are appended with no separator, so two
                                // mismatches under "P" give
                                // RFCEmpresa,RFCReceptorSATRFC,RFCEmisorSAT.
                                r["Errores"] += "RFCEmpresa,RFCReceptorSAT";
                            }
                            if (row["RFC"].ToString().Trim().ToUpper() != row["RFCEmisorSAT"].ToString().Trim().ToUpper())
                            {
                                err += "RFC Proveedor no coinciden| ";
                                r = row;
                                r["Errores"] += "RFC,RFCEmisorSAT";
                            }
                        }
                        else
                        {
                            //Validamos los RFC
                            if (row["RFCEmpresa"].ToString().Trim().ToUpper() != row["RFCEmisorSAT"].ToString().Trim().ToUpper())
                            {
                                err += "RFC Emisor no coinciden| ";
                                r = row;
                                r["Errores"] += "RFCEmpresa,RFCEmisorSAT";
                            }
                            if (row["RFC"].ToString().Trim().ToUpper() != row["RFCReceptorSAT"].ToString().Trim().ToUpper())
                            {
                                err += "RFC Cliente no coinciden| ";
                                r = row;
                                r["Errores"] += "RFC,RFCReceptorSAT";
                            }
                        }
                        // msg and msg2 hold the currency mismatch message and its column pair.
                        // They are appended only after the paid-amount check, which may clear
                        // them.
                        string msg = string.Empty, msg2 = string.Empty;

                        //Caso Especial el tipo de cambio
                        if (row["MonedaDR"].ToString().Trim().ToUpper() != row["MonedaDRSAT"].ToString().Trim().ToUpper())
                        {
                            msg = "Monedas no coinciden |";
                            msg2 = string.Format("{0},{1}", "MonedaDR", "MonedaDRSAT");
                        }
                        // Paid amounts are compared as text first, so "100" against "100.00" goes
                        // on to the numeric check, where the two are equal and no error is added.
                        // A missing value on either side adds a message but no Errores pair.
                        if (row["ImportePagado"].ToString().Trim() != row["ImportePagadoSAT"].ToString().Trim())
                        {
                            if (string.IsNullOrEmpty(row["ImportePagado"].ToString()))
                                err += "No se cargo el importe pagado ";
                            if (string.IsNullOrEmpty(row["ImportePagadoSAT"].ToString()))
                                err += "No se pudo recuperar el importe pagado ";

                            if (!String.IsNullOrEmpty(row["ImportePagado"].ToString()) && !String.IsNullOrEmpty(row["ImportePagadoSAT"].ToString()))
                            {
                                decimal pagoERP = Convert.ToDecimal(row["ImportePagado"].ToString().Trim());
                                decimal pagoSAT = Convert.ToDecimal(row["ImportePagadoSAT"].ToString().Trim());

                                // Conversion applies only when the raw MonedaDR texts differ
                                // exactly. A difference only in letter case or spaces sets msg
                                // above but skips conversion here. Each amount is multiplied by
                                // its own rate when that rate is above zero, and a missing SAT
                                // rate counts as 1. Example: an ERP amount of 100 at rate 20 gives
                                // 2000, and a SAT amount of 2000 with no rate gives 2000. The two
                                // match, so msg and msg2 are cleared and no currency message
                                // remains.
                                if (!row["MonedaDR"].ToString().Equals(row["MonedaDRSAT"].ToString()))
                                {
                                    // When the currencies differ, TipoCambioDR must hold a number,
                                    // because empty text makes Convert.ToDecimal throw and the
                                    // whole report fails.
                                    decimal tc1 = Convert.ToDecimal(row["TipoCambioDR"].ToString().Trim());
                                    decimal tc2;
                                    if (string.IsNullOrEmpty(row["TipoCambioDRSAT"].ToString()))
                                        tc2 = 1;
                                    else
                                        tc2 = Convert.ToDecimal(row["TipoCambioDRSAT"].ToString().Trim());

                                    decimal impERP = tc1 > 0 ? tc1 * pagoERP : pagoERP;
                                    decimal impSAT = tc2 > 0 ? tc2 * pagoSAT : pagoSAT;
                                    row["Dif_Pago"] = Math.Abs(impERP - impSAT);

                                    // An error is raised only when the difference is larger than
                                    // the tolerance. With diferencia at 0.50, 1000.40 against
                                    // 1000.00 passes, while 1001.00 against 1000.00 is flagged.
                                    if (impERP != impSAT && diferencia < Math.Abs(impERP - impSAT))
                                    {
                                        err += "Importes Pagado no coinciden| ";
                                        r = row;
                                        r["Errores"] += string.Format("{0},{1}", "ImportePagado", "ImportePagadoSAT");
                                    }
                                    else
                                    {
                                        msg = string.Empty;
                                        msg2 = string.Empty;
                                    }
                                }
                                else if (pagoERP != pagoSAT && diferencia < Math.Abs(pagoERP - pagoSAT))
                                {
                                    err += "Importes Pagado no coinciden| ";
                                    r = row;
                                    r["Errores"] += string.Format("{0},{1}", "ImportePagado", "ImportePagadoSAT");
                                }
                            }
                        }

                        // msg is still empty when the currencies matched or when the converted
                        // amounts agreed. It stays set when the currencies differ but the paid
                        // texts are identical, because that case skips the branch that clears it.
                        err += msg;
                        r = row;
                        r["Errores"] += msg2;

                        // Invoice amounts use the same text-then-number comparison, but only when
                        // the ERP amount is above zero, and missing values add no message. The
                        // converted difference is not written back to Dif_Factura.
                        if (row["ImporteFactura"].ToString().Trim() != row["ImporteFacturaSAT"].ToString().Trim())
                        {
                            if (!String.IsNullOrEmpty(row["ImporteFactura"].ToString()) && !String.IsNullOrEmpty(row["ImporteFacturaSAT"].ToString()))
                            {
                                if (Convert.ToDecimal(row["ImporteFactura"].ToString()) > 0)
                                {
                                    decimal facERP = Convert.ToDecimal(row["ImporteFactura"].ToString().Trim());
                                    decimal facSAT = Convert.ToDecimal(row["ImporteFacturaSAT"].ToString().Trim());

                                    if (!row["MonedaDR"].ToString().Equals(row["MonedaDRSAT"].ToString()))
                                    {
                                        decimal tc1 = Convert.ToDecimal(row["TipoCambioDR"].ToString().Trim());
                                        decimal tc2;
                                        if (string.IsNullOrEmpty(row["TipoCambioDRSAT"].ToString()))
                                            tc2 = 1;
                                        else
                                            tc2 = Convert.ToDecimal(row["TipoCambioDRSAT"].ToString().Trim());

                                        decimal impERP = tc1 > 0 ? tc1 * facERP : facERP;
                                        decimal impSAT = tc2 > 0 ? tc2 * facSAT : facSAT;
                                        if (impERP != impSAT && diferencia < Math.Abs(impERP - impSAT))
                                        {
                                            err += "Importes de Facturas no coinciden| ";
                                            r = row;
                                            r["Errores"] += string.Format("{0},{1}", "ImporteFactura", "ImporteFacturaSAT");
                                        }
                                    }
                                    else if (facERP != facSAT && diferencia < Math.Abs(facERP - facSAT))
                                    {
                                        err += "Importes de Facturas no coinciden| ";
                                        r = row;
                                        r["Errores"] += string.Format("{0},{1}", "ImporteFactura", "ImporteFacturaSAT");
                                    }
                                }
                            }
                        }


                        // The payment method is compared only when the SAT side has both an
                        // invoice UUID and a method. A blank ERP method counts as "PPD", and the
                        // comparison is trimmed and case-sensitive.
                        if (row["UUIDFacturaSAT"] != DBNull.Value && !String.IsNullOrEmpty(row["UUIDFacturaSAT"].ToString()))
                        {
                            if (row["MetodoPagoSAT"] != DBNull.Value && !String.IsNullOrEmpty(row["MetodoPagoSAT"].ToString()))
                            {
                                string algo = "PPD";
                                if (row["MetodoPago"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["MetodoPago"].ToString()))
                                    algo = Convert.ToString(row["MetodoPago"]).Trim();

                                if (algo != Convert.ToString(row["MetodoPagoSAT"]).Trim())
                                {
                                    err += "Métodos de pago no coinciden| ";
                                    r = row;
                                    r["Errores"] += string.Format("{0},{1}", "MetodoPago", "MetodoPagoSAT");
                                }
                            }
                        }

                        // Any error found so far gives template 5 when the days since FechaPago
                        // fall within range entry 4, and template 2 otherwise. With a range of 30
                        // to 0, a payment 45 days old gets 5; with a range of 30 to 60, a payment
                        // 75 days old gets 2. A future FechaPago gives a negative day count.
                        if (!String.IsNullOrEmpty(err))
                        {
                            //Marcamos los diferentes tipos de plantilla
                            int dias1 = (DateTime.Today - Convert.ToDateTime(row["FechaPago"].ToString())).Days;
                            if (dias1 >= rangosPlantillas[4][0] && (dias1 <= rangosPlantillas[4][1] || rangosPlantillas[4][1] == 0))
                            {
                                marcarPlantilla(row, 5);
                            }
                            else
                            {
                                marcarPlantilla(row, 2);
                            }
                        }
                        else
                        {
                            // The invoice UUID is compared only on rows without earlier errors, so
                            // a UUID mismatch never appears together with other messages. The
                            // comparison is trimmed and ignores letter case, and a NULL reads as
                            // empty text.
                            if (!row["UUIDFactura"].ToString().Trim().ToUpper().Equals(row["UUIDFacturaSAT"].ToString().Trim().ToUpper()))
                            {
                                err += "UUID de facturas no coinciden| ";
                                r = row;
                                r["Errores"] += string.Format("{0},{1}", "UUIDFactura", "UUIDFacturaSAT");
                            }

                            // A fully matching row gets "OK" and template 0. marcarPlantilla has
                            // no case for 0, so all flags stay false, Notificar stays false and
                            // both Validar columns stay at 1.
                            if (string.IsNullOrEmpty(err))
                            {
                                err = "OK";
                                marcarPlantilla(row, 0);
                            }
                            else
                            {
                                // A mismatch in the UUID alone uses range entry 5: template 6
                                // inside the range and template 3 outside it.
                                int dias2 = (DateTime.Today - Convert.ToDateTime(row["FechaPago"].ToString())).Days;
                                if (dias2 >= rangosPlantillas[5][0] && (dias2 <= rangosPlantillas[5][1] || rangosPlantillas[5][1] == 0))
                                {
                                    marcarPlantilla(row, 6);
                                }
                                else
                                {
                                    marcarPlantilla(row, 3);
                                }
                            }
                        }
                        //Fin de la validación
                    }
                    else
                    {
                        // Rows without a payment match need a FechaFacturacion that parses. Empty
                        // text makes Convert.ToDateTime throw and fails the report.
                        DateTime fechaFacturacion = Convert.ToDateTime(row["FechaFacturacion"].ToString());

                        // When there is no cutoff, or the invoice date is on or after the cutoff,
                        // the row is reported as lacking a payment complement. It gets template 4
                        // when its age falls within range entry 3, and template 1 otherwise. Older
                        // invoices get 999, which sets no template and no notification.
                        if (fechaHotFix == DateTime.MinValue || fechaFacturacion >= fechaHotFix)
                        {
                            err = "No se encontro complemento de pago";
                            //Marcamos los diferentes tipos de plantilla
                            int dias = (DateTime.Today - fechaFacturacion).Days;
                            if (dias >= rangosPlantillas[3][0] && (dias <= rangosPlantillas[3][1] || rangosPlantillas[3][1] == 0))
                            {
                                marcarPlantilla(row, 4);
                            }
                            else
                            {
                                marcarPlantilla(row, 1);
                            }
                        }
                        else
                        {
                            err = "Complemento no obligatorio para esta fecha.";
                            marcarPlantilla(row, 999);
                        }

                        //Caso especial que UUID de pago y UUIDfactura no existen
                        if (row["UUIDComplementoSAT"] != DBNull.Value && !String.IsNullOrEmpty(row["UUIDComplementoSAT"].ToString()))
                        {
                            //Si la factura existe en el SAT pero no se ha cargado estando en el ERP entonces
                            row["ValidarExistencia"] = 1;
                            if (row["UUIDPago"] == DBNull.Value || String.IsNullOrEmpty(row["UUIDPago"].ToString()))
                                err += "| UUID de Pago/Factura Pendiente.";
                            else if (row["UUIDFactura"] == DBNull.Value || String.IsNullOrEmpty(row["UUIDFactura"].ToString()))
                                err += "| UUID de Pago/Factura Pendiente.";
                        }
                    }
                    // msg is written last, so it holds every text appended above.
                    row["msg"] = err;
                }

            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("procesarResultado: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Returns a DataSet of three tables. ALL is a full copy of the processed table, Encabezado
        /// holds one row per payment document built by DeleteRepeat, and Detalles holds the
        /// per-invoice columns. The input table is changed in place and loses its detail columns.
        /// </summary>
        private DataSet GetTableWithDetails(DataTable dt)
        {
            try
            {
                DataSet ds = new DataSet();
                ds.Tables.Add(dt.Copy());
                ds.Tables[0].TableName = "ALL";

                // dtDetail is copied before any column is removed, so it still has every column to
                // trim down.
                DataTable dtDetail = dt.Copy();
                List<string> cols = new List<string>() {"SerieFactura","FolioFactura",
                "UUIDFactura","MonedaDR","TipoCambioDR","Parcialidad","Departamento",
                "ReferenciaERP","FechaRegistro","FechaFacturacion","ImporteFactura","ImportePagado","SaldoFactura",
                "UUIDFacturaSAT","MonedaDRSAT","ImportePagadoSAT","ImporteFacturaSAT","Dif_Factura","Dif_Pago","msg","Errores"
                ,"MetodoPago", "MetodoPagoSAT"};

                // The columns are copied into an array first, because removing items from
                // dt.Columns while enumerating that collection would throw.
                DataColumn[] columnas = new DataColumn[dt.Columns.Count];
                dt.Columns.CopyTo(columnas, 0);
                foreach (DataColumn col in columnas)
                {
                    if (cols.Contains(col.ColumnName))
                    {
                        // msg and Errores stay in the header table as well, because DeleteRepeat
                        // merges them for each document.
                        if (col.ColumnName != "msg" && col.ColumnName != "Errores")
                        {
                            dt.Columns.Remove(col.ColumnName);
                        }
                    }
                    else
                    {
                        // The details keep NoDocumentoPago as the relation key, and they also keep
                        // Comentarios.
                        if (col.ColumnName != "NoDocumentoPago" && col.ColumnName != "Comentarios")
                        {
                            dtDetail.Columns.Remove(col.ColumnName);
                        }
                    }
                }
                ds.Tables.Add(DeleteRepeat(dt));
                ds.Tables.Add(dtDetail);
                ds.Tables[1].TableName = "Encabezado";
                ds.Tables[2].TableName = "Detalles";
                // The relation links header and detail rows on NoDocumentoPago with constraints
                // turned off, so no unique key is placed on the header column and no foreign key
                // on the details.
                ds.Relations.Add(new DataRelation("Facturas", ds.Tables[1].Columns["NoDocumentoPago"], ds.Tables[2].Columns["NoDocumentoPago"], false));

                return ds;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetDetails: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Elimina los registros duplicados de pagos
        /// </summary>
        /// <param name="dt"></param>
        private DataTable DeleteRepeat(DataTable dt)
        {
            // Collapses the header table to one row per NoDocumentoPago. Most values come from the
            // first row of each group. msg and Errores join the group's distinct values with |,
            // and the Validar columns take the group minimum, so a 0 on any invoice row wins.
            // Example: three rows for one document with messages X, X and Y and ValidarDatos
            // values 1, 0, 1 give msg "X|Y" and ValidarDatos 0.
            DataTable result;
            try
            {
                // The query is lazy, so no++ runs only when ConvertToDataTable enumerates it.
                // Groups come in order of first appearance, so documents A, B, A give No 1 for A
                // and No 2 for B.
                int no = 1;
                // Field<T> casts each value to the named type, so the columns must have those
                // types, for example double for TipoCambio and MontoPago and DateTime for
                // FechaPago. A type mismatch, or a NULL in a non-nullable type, throws and is
                // rewrapped with the DeleteRepeat: prefix. Values read through the indexer and
                // ToString accept NULLs.
                var duplicates = dt.AsEnumerable().GroupBy(o => new { TestId = o.Field<string>("NoDocumentoPago") })
                    .Select(o => new
                    {
                        RFCEmpresa = o.First().Field<string>("RFCEmpresa"),
                        OrigenComprobante = o.First().Field<string>("OrigenComprobante"),
                        TipoComprobante = o.First().Field<string>("TipoComprobante"),
                        NoDocumentoPago = o.First().Field<string>("NoDocumentoPago"),
                        SeriePago = o.First().Field<string>("SeriePago"),
                        UUIDPago = o.First().Field<string>("UUIDPago"),
                        Clave = o.First().Field<string>("Clave"),
                        RFC = o.First().Field<string>("RFC"),
                        RazonSocial = o.First().Field<string>("RazonSocial"),
                        FormaPago = o.First().Field<string>("FormaPago"),
                        Moneda = o.First().Field<string>("Moneda"),
                        FechaPago = Convert.ToDateTime(o.First().Field<DateTime>("FechaPago").ToString()),
                        FechaTimbrado = o.First()["FechaTimbradoSAT"].ToString(),
                        FechaFacturacion = o.First()["FechaFacturacionSAT"].ToString(),
                        TipoCambio = Convert.ToDouble(o.First().Field<double>("TipoCambio")),
                        MontoPago = Convert.ToDouble(o.First().Field<double>("MontoPago")),
                        exist = Convert.ToBoolean(o.First().Field<bool>("exist")),
                        IdMaestra = o.First()["IdMaestra"].ToString(),
                        Satellite = o.First()["Satellite"].ToString(),
                        UUIDComplementoSAT = o.First()["UUIDComplementoSAT"].ToString(),
                        FechaPagoSAT = o.First()["FechaPagoSAT"].ToString(),
                        RFCEmisorSAT = o.First().Field<string>("RFCEmisorSAT"),
                        NombreEmisorSAT = o.First().Field<string>("NombreEmisorSAT"),
                        RFCReceptorSAT = o.First().Field<string>("RFCReceptorSAT"),
                        MonedaSAT = o.First().Field<string>("MonedaSAT"),
                        TelefonoProveedor = o.First().Field<string>("TelefonoProveedor"),
                        TelefonoProveedor2 = o.First().Field<string>("TelefonoProveedor2"),
                        MontoPagoSAT = o.First().Field<double>("MontoPagoSAT"),
                        CorreoProveedor = o.First().Field<string>("CorreoProveedor"),
                        msg = string.Join("|", o.Select(i => i.Field<string>("msg")).Distinct()),
                        No = no++,
                        ValidarExistencia = o.Min(i => i.Field<int>("ValidarExistencia")),
                        ValidarDatos = o.Min(i => i.Field<int>("ValidarDatos")),
                        Notificar = o.First().Field<bool>("Notificar"),
                        Plantilla1 = o.First().Field<bool>("Plantilla1"),
                        Plantilla2 = o.First().Field<bool>("Plantilla2"),
                        Plantilla3 = o.First().Field<bool>("Plantilla3"),
                        Plantilla4 = o.First().Field<bool>("Plantilla4"),
                        Plantilla5 = o.First().Field<bool>("Plantilla5"),
                        Plantilla6 = o.First().Field<bool>("Plantilla6"),
                        Errores = string.Join("|", o.Select(i => i.Field<string>("Errores")).Distinct())
                    }
                );
                // The groups are enumerated here exactly once. A second enumeration would continue
                // the No counter from where it stopped.
                result = ConvertToDataTable(duplicates);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("DeleteRepeat: {0}", ex.Message));
            }
            return result;
        }

        /// <summary>
        /// Each public property of the element type becomes a column of that property's type, and
        /// each element becomes a row. Column order and value order both come from the same props
        /// array, so they always line up. DataColumn does not accept Nullable&lt;T&gt; property
        /// types.
        /// </summary>
        private DataTable ConvertToDataTable<TSource>(IEnumerable<TSource> source)
        {
            PropertyInfo[] props = typeof(TSource).GetProperties();
            DataTable dt = new DataTable();
            dt.Columns.AddRange(props.Select(p => new DataColumn(p.Name, p.PropertyType)).ToArray());
            source.ToList().ForEach(i => dt.Rows.Add(props.Select(p => p.GetValue(i, null)).ToArray()));
            return dt;
        }

        /// <summary>
        /// Reads the top configuration and copies each template's minimum and maximum days into
        /// rangosPlantillas in list order. procesarResultado reads entries 3, 4 and 5, so with
        /// fewer than six templates it fails as soon as a row reaches one of those entries. Any
        /// error here, including a null configuration, is replaced by a fixed message that drops
        /// the original.
        /// </summary>
        private void CargarRangos()
        {
            try
            {
                Config = new CLS_ConfigERP_DAL().GetEntityObjectTopOne();
                rangosPlantillas = new int[Config.Plantillas.Count][];
                for (int i = 0; i < Config.Plantillas.Count; i++)
                {
                    rangosPlantillas[i] = new int[] { Config.Plantillas[i].DiasMinimo, Config.Plantillas[i].DiasMaximo };
                }
            }
            catch (Exception)
            {
                throw new Exception("Fallo al cargar las configuraciones");
            }
        }

        /// <summary>
        /// Clears every template flag and Notificar and sets both Validar columns to 1, then
        /// applies the case for numero. Templates 1 and 4, the missing-match cases, set
        /// ValidarExistencia to 0, while 2, 3, 5 and 6 keep it at 1. Every templated case sets
        /// ValidarDatos to 0 and Notificar to true. 999 sets both Validar columns to 0 without a
        /// flag, and any other number, such as 0, keeps the reset values.
        /// </summary>
        private void marcarPlantilla(DataRow row, int numero)
        {
            //Reseteamos la información en caso de que tuviera ya un valor
            row["Plantilla1"] = false;
            row["Plantilla2"] = false;
            row["Plantilla3"] = false;
            row["Plantilla4"] = false;
            row["Plantilla5"] = false;
            row["Plantilla6"] = false;
            row["Notificar"] = false;
            row["ValidarExistencia"] = 1;
            row["ValidarDatos"] = 1;
            switch (numero)
            {
                case 1:
                    row["Plantilla1"] = true; row["Notificar"] = true; row["ValidarExistencia"] = 0; row["ValidarDatos"] = 0;
                    break;
                case 2:
                    row["Plantilla2"] = true; row["Notificar"] = true; row["ValidarExistencia"] = 1; row["ValidarDatos"] = 0;
                    break;
                case 3:
                    row["Plantilla3"] = true; row["Notificar"] = true; row["ValidarExistencia"] = 1; row["ValidarDatos"] = 0;
                    break;
                case 4:
                    row["Plantilla4"] = true; row["Notificar"] = true; row["ValidarExistencia"] = 0; row["ValidarDatos"] = 0;
                    break;
                case 6:
                    row["Plantilla6"] = true; row["Notificar"] = true; row["ValidarExistencia"] = 1; row["ValidarDatos"] = 0;
                    break;
                case 5:
                    row["Plantilla5"] = true; row["Notificar"] = true; row["ValidarExistencia"] = 1; row["ValidarDatos"] = 0;
                    break;
                case 999:
                    row["ValidarExistencia"] = 0; row["ValidarDatos"] = 0; break;
            }
        }

        /// <summary>
        /// Installs usp_RPT_PAGOS_ERP from the embedded script. The script runs as it is when the
        /// object is absent; otherwise CREATE PROCEDURE is replaced by ALTER PROCEDURE so the
        /// existing definition is overwritten. The replacement is case-sensitive and affects every
        /// occurrence in the script.
        /// </summary>
        public void VerifyDefaultStored()
        {
            if (!verifyIfStoredExists("usp_RPT_PAGOS_ERP"))
            {
                SqlHelper.ExecuteNonQuery(Resources.usp_RPT_PAGOS_ERP.ToString(), ConnectionString);
            }
            else
            {
                SqlHelper.ExecuteNonQuery(Resources.usp_RPT_PAGOS_ERP.ToString().Replace("CREATE PROCEDURE", "ALTER PROCEDURE"), ConnectionString);
            }
        }

        /// <summary>
        /// Applies the same create-or-alter step to usp_RPT_PAGOSERP_AUDITANET, the procedure that
        /// CargarReportePagos calls.
        /// </summary>
        public void VerifyStoredProcedureComparativa()
        {
            if (!verifyIfStoredExists("usp_RPT_PAGOSERP_AUDITANET"))
            {
                SqlHelper.ExecuteNonQuery(Resources.usp_RPT_PAGOSERP_AUDITANET.ToString(), ConnectionString);
            }
            else
            {
                SqlHelper.ExecuteNonQuery(Resources.usp_RPT_PAGOSERP_AUDITANET.ToString().Replace("CREATE PROCEDURE", "ALTER PROCEDURE"), ConnectionString);
            }
        }

        /// <summary>
        /// Applies the same create-or-alter step to usp_RPT_PAGOS_AUDITANET, the procedure that
        /// CargarPagosSAT calls.
        /// </summary>
        public void VerifyStoredProcedurePagosSAT()
        {
            if (!verifyIfStoredExists("usp_RPT_PAGOS_AUDITANET"))
            {
                SqlHelper.ExecuteNonQuery(Resources.usp_RPT_PAGOS_AUDITANET.ToString(), ConnectionString);
            }
            else
            {
                SqlHelper.ExecuteNonQuery(Resources.usp_RPT_PAGOS_AUDITANET.ToString().Replace("CREATE PROCEDURE", "ALTER PROCEDURE"), ConnectionString);
            }
        }

        /// <summary>
        /// Looks in sysobjects for any object with that name, whatever its type. The name is joined
        /// into the query text, and the callers in this class pass fixed procedure names.
        /// </summary>
        private bool verifyIfStoredExists(string StoredName)
        {
            try
            {
                StringBuilder query = new StringBuilder();
                query.AppendLine("IF EXISTS (SELECT * FROM sysobjects WHERE name='" + StoredName + "') BEGIN");
                query.AppendLine("SELECT 1");
                query.AppendLine("END");
                query.AppendLine("ELSE BEGIN");
                query.AppendLine("SELECT 0");
                query.AppendLine("END");
                // The batch selects either 1 or 0, and Convert.ToBoolean turns that integer into
                // true or false.
                return Convert.ToBoolean(LORVAVEX.EVRERA.DataAccess.SqlHelper.ExecuteScalar(query.ToString(), ConnectionString));
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Performs the same create-or-alter step, with one ExecuteNonQuery call covering both
        /// cases.
        /// </summary>
        public void VerifyStoredProcedurePagosERPNoEmitidos()
        {
            string query = Properties.Resources.usp_RPT_PAGOSERP_NOEMITIDOS_AUDITANET.ToString();
            if (verifyIfStoredExists("usp_RPT_PAGOSERP_NOEMITIDOS_AUDITANET"))
                query = query.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
            LORVAVEX.EVRERA.DataAccess.SqlHelper.ExecuteNonQuery(query, ConnectionString);
        }

        /// <summary>
        /// Installs or alters the procedure used by CargarReporteAnualResumido.
        /// </summary>
        public void VerifyStoredProcedureResumidoAnualPagos()
        {
            string query = Properties.Resources.usp_RPT_REPORTERESUMIDOANUALPAGOS.ToString();
            if (verifyIfStoredExists("usp_RPT_REPORTERESUMIDOANUALPAGOS"))
                query = query.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
            LORVAVEX.EVRERA.DataAccess.SqlHelper.ExecuteNonQuery(query, ConnectionString);
        }

        /// <summary>
        /// Installs or alters the procedure used by CargarReporteEjecutivo.
        /// </summary>
        public void VerifyStoredProcedureERPPagosEjecutivo()
        {
            string query = Properties.Resources.usp_RPT_ERPPAGOSEJECUTIVO.ToString();
            if (verifyIfStoredExists("usp_RPT_ERPPAGOSEJECUTIVO"))
                query = query.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
            LORVAVEX.EVRERA.DataAccess.SqlHelper.ExecuteNonQuery(query, ConnectionString);
        }

        /// <summary>
        /// Passes the date and type texts to the procedure unchanged, without the whole-day
        /// normalization that the other reports apply.
        /// </summary>
        public DataTable CargarReportePagosNoTimbrados(string FechaInicio, string FechaFin, string Tipo)
        {
            try
            {
                Hashtable parametros = new Hashtable();

                parametros.Add("@FHAINI", FechaInicio);
                parametros.Add("@FHAFIN", FechaFin);
                parametros.Add("@TIPO", Tipo);

                DataTable Tabla = SqlHelper.GetTableFromStoredProcedure("usp_RPT_PAGOSERP_NOEMITIDOS_AUDITANET", parametros, CONFIG.SystemConnectionString, 3600);                
                return Tabla;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CargarReportePagosNoTimbrados:{0}", ex.Message));
            }
        }

        /// <summary>
        /// Replaces stored ERP payments with the rows of TablaTemporal. It first deletes stored
        /// rows that share an incoming NoDocumentoPago, then copies each row into a book-schema
        /// table and bulk-inserts in batches of up to 1000. Rows flagged HasError are still
        /// imported unless Observaciones contains one of the two listed texts. The return value
        /// counts rows that passed this filter: 5 rows with 1 skipped return 4.
        /// </summary>
        public int ImportBulkERP(DataTable TablaTemporal)
        {
            try
            {
                // These events open the progress display before the slow delete step starts.
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "BEGIN" });
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWSPLASH", MssgGral = "Por favor espere..." });

                //Eliminará todos los registros a actualizar
                DeleteBeforeUpload(CallBack, TablaTemporal);

                int Cont = 0, ErroresT = 0;
                // The folio source supplies the starting base for NUM_DOC. GetTableSchema supplies
                // the empty table whose columns AddRow fills and InsertBulk writes.
                CLS_gMaestraSAT_DAL SatDAL = new CLS_gMaestraSAT_DAL();
                // IdPagosERP is read before the first batch is built, because AddRow uses it as
                // the base for NUM_DOC.
                IdPagosERP = SatDAL.GetFolioOnly(BookName);
                CLS_gMaestraSAT_BAL SatBAL = new CLS_gMaestraSAT_BAL();
                DataTable dtPagos = SatBAL.GetTableSchema(BookName, "1");

                var cont2 = 0;
                var limit = 1000;
                foreach (DataRow Row in TablaTemporal.Rows)
                {
                    // cont2 counts the rows in the current batch and is reset after each flush, so
                    // this test holds every time it is reached.
                    if (cont2 < limit)
                    {
                        CallBack.FireEvent(new CLS_BackgroundResponseInfo
                        {
                            StepCustom = "SHOWSPLASH",
                            MssgGral = "Por favor espere...",
                            MssgDet = string.Format("Importando: {0} de {1}", Cont, TablaTemporal.Rows.Count)
                        });
                        //Filtramos los registros que vienen marcados con errores
                        if (Convert.ToBoolean(Row["HasError"]))
                        {
                            // Flagged rows are counted even when they are imported. continue skips
                            // the rest of the loop body, including the flush check and Cont++.
                            ErroresT++;
                            if (Row["Observaciones"].ToString().Contains("Valores incompletos"))
                                continue;
                            if (Row["Observaciones"].ToString().Contains("RFC no pertenece a la empresa"))
                                continue;
                        }
                        System.Threading.Thread.Sleep(1);
                        AddRow(ref dtPagos, Row, cont2);
                        cont2++;
                    }
                    // A flush happens at 1000 rows or at the last row. Skipped rows leave Cont
                    // unchanged, so the last-row test fires only when nothing was skipped;
                    // otherwise the remaining rows are written by the block after the loop.
                    if (cont2 == limit || TablaTemporal.Rows.Count == Cont + 1)
                    {
                        // GetFolio is called with the number of rows just built, and the folio is
                        // then read again so that the next batch's NUM_DOC values start from the
                        // new base. The rows in this batch already hold NUM_DOC values from the
                        // base read earlier.
                        IdPagosERP = cont2;
                        SatDAL.GetFolio(BookName, IdPagosERP);
                        IdPagosERP = SatDAL.GetFolioOnly(BookName);
                        InsertBulk(dtPagos);
                        // Clear removes the rows but keeps the schema for the next batch.
                        dtPagos.Clear();
                        cont2 = 0;

                    }
                    Cont++;
                }

                // Writes the rows left after the loop, which only happens when a skipped row
                // prevented the last-row flush.
                if (cont2 > 0)
                {
                    IdPagosERP = cont2;
                    SatDAL.GetFolio(BookName, IdPagosERP);
                    IdPagosERP = SatDAL.GetFolioOnly(BookName);
                    InsertBulk(dtPagos);
                    dtPagos.Clear();
                }

                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "FINISHED" });

                return Cont;
            }
            catch (Exception ex)
            {
                // Before rewrapping, the message is also handed to a text-file writer under a
                // fixed file name.
                LORVAVEX.EVRERA.BusinessLayer.CLS_FileAccess.WriteTextFile("iImportBulkERP.txt", ex.Message);
                throw new Exception(string.Format("ImportBulkERP: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Deletes stored header rows for each distinct incoming NoDocumentoPago, 500 values per
        /// DELETE, and then calls DeleteALL on the conciliated-payment DAL once. Nothing is deleted
        /// when the incoming table is null or empty.
        /// </summary>
        private void DeleteBeforeUpload(CLS_BackgroundCallBack CallBack, DataTable TablaTemporal)
        {
            try
            {
                if (TablaTemporal != null && TablaTemporal.Rows.Count > 0)
                {
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWSPLASH", MssgGral = "Por favor espere...", MssgDet = "Buscando registros a actualizar..." });

                    // NoDocumentoPago must be a string column for Field<string>. The query is
                    // lazy, and each ToArray call below enumerates it again.
                    var DoctosPagos = TablaTemporal.AsEnumerable().Select(row => row.Field<string>("NoDocumentoPago")).Distinct();
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "SHOWSPLASH", MssgGral = "Por favor espere...", MssgDet = "Eliminando registros que serán actuaizados..." });
                    CLS_PagosERP_BAL EliminarPagosERP_BAL = new CLS_PagosERP_BAL();
                    int limite = 500;
                    int registros = 0;
                    if (DoctosPagos != null && DoctosPagos.ToArray().Length > 0)
                    {
                        try
                        {
                            while (registros < DoctosPagos.ToArray().Length)
                            {
                                int length = DoctosPagos.ToArray().Length;
                                // The last slice takes the remainder. For 1200 distinct values the
                                // slices are 500, 500 and 200, because (1200 - 1000) % 500 is 200.
                                // For exactly 1000 values the second slice is a full 500 and the
                                // loop ends there.
                                var len = registros + limite > DoctosPagos.ToArray().Length ? (DoctosPagos.ToArray().Length - (registros)) % limite : limite;
                                string[] tempArray = new string[len];
                                Array.Copy(DoctosPagos.ToArray(), registros, tempArray, 0, len);

                                // Each value is wrapped in single quotes with inner quotes
                                // doubled, so B'C becomes 'B''C' and the list reads like
                                // 'A','B''C' inside IN (...).
                                string result = "'" + String.Join("','", tempArray.Select(d => (d ?? string.Empty).Replace("'", "''"))) + "'";

                                DeleteByListNoDocto(result);
                                registros += limite;
                            }
                            // Reached only after every slice has succeeded; a failing slice throws
                            // before this call.
                            CLS_PagoConciliado_DAL PagosConcilia = new CLS_PagoConciliado_DAL();
                            PagosConcilia.DeleteALL();
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine(ex.Message);
                            throw;
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("DeleteBeforeUpload: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Expects an already quoted, comma-separated list like the one DeleteBeforeUpload builds,
        /// and places it as it is inside the IN clause. An empty list or an unknown table name
        /// returns 0 without running a query.
        /// </summary>
        public int DeleteByListNoDocto(string DoctoPago)
        {
            try
            {
                if (!string.IsNullOrEmpty(HeaderTableName) && !string.IsNullOrEmpty(DoctoPago))
                {
                    string sqlCommand = string.Format(
                        "DELETE FROM {0} WHERE {1} in ({2});",
                        HeaderTableName, "NoDocumentoPago", DoctoPago
                    );

                    return Convert.ToInt32(SqlHelper.ExecuteScalar(sqlCommand, ConnectionString));
                }
                else
                    return 0;

            }
            catch (Exception Ex)
            {
                throw new Exception(string.Format("GetEntityObject: {0}", Ex.Message));
            }
        }

        /// <summary>
        /// Copies one incoming row into a new book-schema row and appends it to dtPagos. The
        /// bookkeeping columns get fixed values, and NUM_DOC is IdPagosERP plus the row's position
        /// in the batch: with a base of 500, the row at index 3 gets 503.
        /// </summary>
        private void AddRow(ref DataTable dtPagos, DataRow Row, int index)
        {
            try
            {
                DataRow NewRow = dtPagos.NewRow();
                NewRow["CVE_BLOQ"] = BookInfo.Id;
                // FHA_ALTA is written as text in year-month-day order with an unpadded 24-hour
                // hour.
                NewRow["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                // USUARIO takes whatever value gUsuario.Iniciales holds at the time of the call.
                NewRow["USUARIO"] = gUsuario.Iniciales;
                NewRow["NUMDOCPADRE"] = 0;
                NewRow["BLQPADRE"] = 0;
                NewRow["CONT_ENC"] = 1;
                NewRow["NUM_DOC"] = IdPagosERP + index;


                if (Row["Version"] != null)
                    NewRow["Version"] = Row["Version"].ToString();



                if (Row["RFCEmisor"] != null)
                    NewRow["RFCEmisor"] = Row["RFCEmisor"].ToString();



                if (Row["OrigenComprobante"] != null)
                    NewRow["OrigenComprobante"] = Row["OrigenComprobante"].ToString();



                if (Row["TipoComprobante"] != null)
                    NewRow["TipoComprobante"] = Row["TipoComprobante"].ToString();



                if (Row["NoDocumentoPago"] != null)
                    NewRow["NoDocumentoPago"] = Row["NoDocumentoPago"].ToString();



                if (Row["SeriePago"] != null)
                    NewRow["SeriePago"] = Row["SeriePago"].ToString();



                if (Row["FolioPago"] != null)
                    NewRow["FolioPago"] = Row["FolioPago"].ToString();



                if (Row["UUIDPago"] != null)
                    NewRow["UUIDPago"] = Row["UUIDPago"].ToString().ToUpper();



                if (Row["ClaveProveedor"] != null)
                    NewRow["ClaveProveedor"] = Row["ClaveProveedor"].ToString();



                if (Row["RFCProveedor"] != null)
                    NewRow["RFCProveedor"] = Row["RFCProveedor"].ToString();



                if (Row["RazonSocialProveedor"] != null)
                    NewRow["RazonSocialProveedor"] = Row["RazonSocialProveedor"].ToString();
                DateTime R;
                // A date that cannot be parsed gets the same fixed placeholder that
                // procesarResultado uses, not null. Empty text leaves the column at its default.
                if (Row["FechaPago"] != null && !String.IsNullOrEmpty(Row["FechaPago"].ToString()))
                {
                    if (DateTime.TryParse(Row["FechaPago"].ToString(), out R))
                        NewRow["FechaPago"] = R;
                    else
                        NewRow["FechaPago"] = Convert.ToDateTime("2000-01-01");
                }


                if (Row["FormaPago"] != null)
                    NewRow["FormaPago"] = Row["FormaPago"].ToString();



                if (Row["Moneda"] != null)
                    NewRow["Moneda"] = Row["Moneda"].ToString();



                // getNumeric turns amounts that cannot be parsed into 0, so a bad amount is
                // imported as 0 instead of failing the import.
                if (Row["TipoCambio"] != null && !String.IsNullOrEmpty(Row["TipoCambio"].ToString()))
                    NewRow["TipoCambio"] = getNumeric(Row["TipoCambio"].ToString());



                if (Row["MontoPago"] != null && !String.IsNullOrEmpty(Row["MontoPago"].ToString()))
                    NewRow["MontoPago"] = getNumeric(Row["MontoPago"].ToString());

                if (Row["FechaRegistro"] != null && !String.IsNullOrEmpty(Row["FechaRegistro"].ToString()))
                {
                    if (DateTime.TryParse(Row["FechaRegistro"].ToString(), out R))
                        NewRow["FechaRegistro"] = R;
                    else
                        NewRow["FechaRegistro"] = Convert.ToDateTime("2000-01-01");
                }

                if (Row["SerieFactura"] != null)
                    NewRow["SerieFactura"] = Row["SerieFactura"].ToString();

                if (Row["FolioFactura"] != null)
                    NewRow["FolioFactura"] = Row["FolioFactura"].ToString();

                if (Row["UUIDFactura"] != null)
                    NewRow["UUIDFactura"] = Row["UUIDFactura"].ToString().ToUpper();

                // FechaFacturacion has no empty-text check, so empty text fails parsing and also
                // gets the placeholder.
                if (Row["FechaFacturacion"] != null)
                {
                    if (DateTime.TryParse(Row["FechaFacturacion"].ToString(), out R))
                        NewRow["FechaFacturacion"] = R;
                    else
                        NewRow["FechaFacturacion"] = Convert.ToDateTime("2000-01-01");
                }

                if (Row["MonedaDR"] != null)
                    NewRow["MonedaDR"] = Row["MonedaDR"].ToString();


                if (Row["TipoCambioDR"] != null && !String.IsNullOrEmpty(Row["TipoCambioDR"].ToString()))
                    NewRow["TipoCambioDR"] = getNumeric(Row["TipoCambioDR"].ToString());

                if (Row["Parcialidad"] != null)
                    NewRow["Parcialidad"] = Row["Parcialidad"].ToString();


                if (Row["ImporteFactura"] != null && !String.IsNullOrEmpty(Row["ImporteFactura"].ToString()))
                    NewRow["ImporteFactura"] = getNumeric(Row["ImporteFactura"].ToString());


                if (Row["ImportePagado"] != null && !String.IsNullOrEmpty(Row["ImportePagado"].ToString()))
                    NewRow["ImportePagado"] = getNumeric(Row["ImportePagado"].ToString());


                if (Row["SaldoFactura"] != null && !String.IsNullOrEmpty(Row["SaldoFactura"].ToString()))
                    NewRow["SaldoFactura"] = getNumeric(Row["SaldoFactura"].ToString());


                if (Row["Departamento"] != null)
                    NewRow["Departamento"] = Row["Departamento"].ToString();


                if (Row["ReferenciaERP"] != null)
                    NewRow["ReferenciaERP"] = Row["ReferenciaERP"].ToString();
                // HasError must read True or False. ImportBulkERP has already converted it during
                // filtering, so a bad value fails there first.
                if (Row["HasError"] != null)
                    NewRow["HasError"] = Convert.ToBoolean(Row["HasError"].ToString());
                else
                    NewRow["HasError"] = false;

                if (Row["MetodoPago"] != null)
                    NewRow["MetodoPago"] = Row["MetodoPago"].ToString();

                if (Row["Comentarios"] != null)
                    NewRow["Comentarios"] = Row["Comentarios"].ToString();


                dtPagos.Rows.Add(NewRow);

            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("AddRow: {0}", ex.Message));
                
            }
        }

        /// <summary>
        /// Writes every row of dt to the header table in a single batch, since BatchSize equals the
        /// row count, with a 9999-second timeout. Without column mappings, SqlBulkCopy matches
        /// columns by position, so the schema from GetTableSchema must keep the table's column
        /// order.
        /// </summary>
        private void InsertBulk(DataTable dt)
        {
            try
            {
                using (SqlBulkCopy objbulk = new SqlBulkCopy(ConnectionString))
                {
                    objbulk.DestinationTableName = HeaderTableName;
                    objbulk.BatchSize = dt.Rows.Count;
                    objbulk.BulkCopyTimeout = 9999;

                    objbulk.WriteToServer(dt);

                    objbulk.Close();
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("InsertBulk: {0}", ex.Message));
            }
        }

        public void ConciliarPagos()
        {
            try
            {
                string sp = string.Empty;
               
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("ConciliarPagos: {0}", ex.Message));
            }
        }
        #endregion
    }
}
