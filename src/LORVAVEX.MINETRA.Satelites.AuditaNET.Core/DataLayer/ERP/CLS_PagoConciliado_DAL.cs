/*
 * Stores, rebuilds and queries reconciled ERP payments and the invoices they cover in the
 * PagosConciliados book, which is a header table plus a detail table whose names come from
 * CLS_MAESTRA. Insert and Update map a CLS_PagoConciliado_Info and its Facturas onto field lists
 * for the book functions, while the delete and query methods build SQL text against the two tables
 * and the PagosERP header table. A reconciliation run calls the usp_PAGOSERP_CONCILIAR procedure
 * for a date window and passes the flat rows to ValidarResultados, which compares ERP and SAT data
 * and assigns messages, error column pairs and a template number. GetTableWithDetails then splits
 * them into one header per payment number plus detail rows, and SaveResults bulk-loads both tables
 * in batches of 1000 headers under fresh folios. Progress goes through CallBack, which must be
 * assigned before ConciliarPagos or ConciliarPagosByMonths runs, and the table names are resolved
 * only when the constructor finds a connection string.
 */
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Text;
using System.Linq;


namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.ERP
{
    /// <summary>
    /// Every instance resolves its own table names in the constructor, and each ValidarResultados
    /// call replaces the Config field through CargarRangos, so two runs on one instance share and
    /// overwrite the same Config.
    /// </summary>
    public class CLS_PagoConciliado_DAL
    {
        /// <summary>
        /// Book key passed to CLS_MAESTRA for the table names, to Functions.InsertinBook and
        /// UpdateinBook, to the folio calls and to the schema lookups in SaveResults; changing it
        /// moves all of these to another book at once.
        /// </summary>
        public const string BookName = "PagosConciliados";

        #region Properties
        /// <summary>
        /// Resolves book table names, and DeleteNoDocumentoPago, VerificarPagosNoConciliados and
        /// GetAllMonthsPagosERP also use it directly to find the PagosERP header table. It stays
        /// null when the constructor finds no connection string, and those methods then fail with a
        /// NullReferenceException rewrapped by their own catch block.
        /// </summary>
        public CLS_MAESTRA MaestraDAL;
        /// <summary>
        /// Header and detail table names of the PagosConciliados book; the delete methods check
        /// them for empty before issuing SQL, while the query methods place them into the SQL text
        /// as they are.
        /// </summary>
        private string HeaderTableName;
        private string DetailTableName;
        /// <summary>
        /// Starts as a fresh CLS_ConfigERPInfo from the constructor, but CargarRangos replaces it
        /// at the start of every ValidarResultados call with the stored record, and the tolerance
        /// DiferenciaCantidades and FechaEntradaVigor are read from that loaded record.
        /// </summary>
        private CLS_ConfigERPInfo Config;
        /// <summary>
        /// Name of the reconciliation procedure, used both for the existence check before its
        /// script is deployed from resources and for the calls in Conciliar and ConciliarPagos.
        /// </summary>
        private const string ProcedimientoConciliacion = "usp_PAGOSERP_CONCILIAR";
        /// <summary>
        /// Receives the progress events BEGIN, SHOWSPLASH, PROGRAMMESSAGE and FINISHED; FireEvent
        /// is called on it directly, so it has to be assigned before reconciliation starts.
        /// </summary>
        public CLS_BackgroundCallBack CallBack { get; set; }
        /// <summary>
        /// Used by the book functions, the ad hoc SQL, GetDatatableStoreProcedure and InsertBulk;
        /// Conciliar and ConciliarPagos instead run the procedure on CONFIG.SystemConnectionString.
        /// </summary>
        public string ConnectionString { get; set; }


        #endregion

        #region Constructors
        /// <summary>
        /// ConnectionString is an auto-property without an initializer, so at this point it is
        /// always null and is taken from CONFIG.SystemConnectionString when that is non-empty.
        /// MaestraDAL, both table names and Config are set only in that case, and assigning
        /// ConnectionString after construction doesn't resolve them.
        /// </summary>
        public CLS_PagoConciliado_DAL()
        {
            if (string.IsNullOrEmpty(ConnectionString) && !string.IsNullOrEmpty(CONFIG.SystemConnectionString))
            {
                ConnectionString = CONFIG.SystemConnectionString;
            }

            if (!string.IsNullOrEmpty(ConnectionString))
            {
                MaestraDAL = new CLS_MAESTRA();
                HeaderTableName = MaestraDAL.GetHeaderTableName(BookName);
                DetailTableName = MaestraDAL.GetDetailTableName(BookName);
                // Placeholder until CargarRangos loads the stored configuration; ValidarResultados
                // reloads before reading it, so the values of this instance are not used there.
                Config = new CLS_ConfigERPInfo();
            }
        }
        #endregion

        #region Methods

        #region DalMethods

        #region Funciones Book PagosConciliados

        /// <summary>
        /// Insertar un registro de pago conciliado con sus respectivas facturas en el book
        /// </summary>
        /// <param name="PagoConciliadoInfo"></param>
        /// <returns></returns>
        public int Insert(CLS_PagoConciliado_Info PagoConciliadoInfo)
        {
            // Returns whatever Functions.InsertinBook returns for the header and detail lists, or
            // 0 when the entity is null. Any failure is rethrown as a new Exception that carries
            // only the message, prefixed with 'Insert: ', without the original exception attached.
            try
            {
                if (PagoConciliadoInfo != null)
                {
                    // Stays null when there are no invoices, so a payment without Facturas is
                    // written as a header alone.
                    List<List<CLS_FieldValues>> Detail = null;

                    // Each CLS_FieldValues pairs a book column name with a text value; numbers,
                    // dates and booleans are turned into text with ToString under the current
                    // culture and tagged with a FieldType, while fields passed through the
                    // two-argument constructor, such as the SAT dates below, carry no explicit
                    // type.
                    List<CLS_FieldValues> Header = new List<CLS_FieldValues>();
                    Header.Add(new CLS_FieldValues("NoDocumentoPago", PagoConciliadoInfo.NoDocumentopago));
                    Header.Add(new CLS_FieldValues("RFCEmpresa", PagoConciliadoInfo.RFCEmpresa));
                    Header.Add(new CLS_FieldValues("Clave", PagoConciliadoInfo.Clave));
                    Header.Add(new CLS_FieldValues("RFC", PagoConciliadoInfo.RFC));
                    Header.Add(new CLS_FieldValues("RazonSocial", PagoConciliadoInfo.RazonSocial));
                    Header.Add(new CLS_FieldValues("FechaPago", PagoConciliadoInfo.FechaPago.ToString(), ModEnums.FieldType.DateTime));
                    Header.Add(new CLS_FieldValues("FormaPago", PagoConciliadoInfo.FormaPago));
                    Header.Add(new CLS_FieldValues("Moneda", PagoConciliadoInfo.Moneda));
                    Header.Add(new CLS_FieldValues("TipoComprobante", PagoConciliadoInfo.TipoComprobante));
                    Header.Add(new CLS_FieldValues("TipoCambio", PagoConciliadoInfo.TipoCambio.ToString(), ModEnums.FieldType.Double));
                    Header.Add(new CLS_FieldValues("MontoPago", PagoConciliadoInfo.MontoPago.ToString(), ModEnums.FieldType.Double));
                    Header.Add(new CLS_FieldValues("SeriePago", PagoConciliadoInfo.SeriePago));
                    Header.Add(new CLS_FieldValues("FolioPago", PagoConciliadoInfo.FolioPago));
                    Header.Add(new CLS_FieldValues("UUIDPago", PagoConciliadoInfo.UUIDPago));
                    Header.Add(new CLS_FieldValues("RFCReceptorSAT", PagoConciliadoInfo.RFCReceptorSAT));
                    Header.Add(new CLS_FieldValues("RFCEmisorSAT", PagoConciliadoInfo.RFCEmisorSAT));
                    Header.Add(new CLS_FieldValues("NombreEmisorSAT", PagoConciliadoInfo.NombreEmisorSAT));
                    Header.Add(new CLS_FieldValues("UUIDPagoSAT", PagoConciliadoInfo.UUIDPagoSAT));
                    Header.Add(new CLS_FieldValues("FechaPagoSAT", PagoConciliadoInfo.FechaPagoSAT.ToString()));


                    Header.Add(new CLS_FieldValues("FechaFacturacionSAT", PagoConciliadoInfo.FechaFacturacionSAT.ToString()));
                    Header.Add(new CLS_FieldValues("FechaTimbradoSAT", PagoConciliadoInfo.FechaTimbradoSAT.ToString()));
                    Header.Add(new CLS_FieldValues("MonedaSAT", PagoConciliadoInfo.MonedaSAT.ToString()));
                    Header.Add(new CLS_FieldValues("MontoPagoSAT", PagoConciliadoInfo.MontoPagoSAT.ToString(), ModEnums.FieldType.Double));

                    // Booleans become the text 'True' or 'False' through ToString and are tagged
                    // Boolean so the book functions can convert them back.
                    Header.Add(new CLS_FieldValues("ExisteSAT", PagoConciliadoInfo.ExisteSAT.ToString(), ModEnums.FieldType.Boolean));
                    Header.Add(new CLS_FieldValues("DatosCorrectos", PagoConciliadoInfo.DatosCorrectos.ToString(), ModEnums.FieldType.Boolean));
                    Header.Add(new CLS_FieldValues("ExisteEmpresa", PagoConciliadoInfo.ExisteEmpresa.ToString(), ModEnums.FieldType.Boolean));
                    Header.Add(new CLS_FieldValues("Notificar", PagoConciliadoInfo.Notificar.ToString(), ModEnums.FieldType.Boolean));
                    Header.Add(new CLS_FieldValues("CorreoProveedor", PagoConciliadoInfo.CorreoProveedor));
                    Header.Add(new CLS_FieldValues("Plantillas", PagoConciliadoInfo.Plantillas));
                    Header.Add(new CLS_FieldValues("Mensajes", PagoConciliadoInfo.Mensajes));

                    //Agregar los registros de los Facturas
                    if (PagoConciliadoInfo.Facturas != null && PagoConciliadoInfo.Facturas.Count > 0)
                    {
                        Detail = new List<List<CLS_FieldValues>>();
                        List<CLS_FieldValues> Det;

                        // One field list per invoice, added in the order of the Facturas list.
                        foreach (CLS_PagoConciliado_Info.CLS_FacturaConcliada_Info Facturas in PagoConciliadoInfo.Facturas)
                        {
                            Det = new List<CLS_FieldValues>();
                            // IdPagoERP is the detail column that the PagosERP queries in this
                            // class join to the NUM_DOC of the PagosERP header table.
                            Det.Add(new CLS_FieldValues("IdPagoERP", Facturas.IdPagoERP.ToString(), ModEnums.FieldType.Int));
                            Det.Add(new CLS_FieldValues("SerieFactura", Facturas.SerieFactura));
                            Det.Add(new CLS_FieldValues("FolioFactura", Facturas.FolioFactura));
                            Det.Add(new CLS_FieldValues("UUIDFactura", Facturas.UUIDFactura));
                            Det.Add(new CLS_FieldValues("MonedaDR", Facturas.MonedaDR));
                            Det.Add(new CLS_FieldValues("TipoCambioDR", Facturas.TipoCambioDR.ToString()));

                            Det.Add(new CLS_FieldValues("MetodoPago", Facturas.MetodoPago));

                            Det.Add(new CLS_FieldValues("Parcialidad", Facturas.Parcialidad));
                            Det.Add(new CLS_FieldValues("Departamento", Facturas.Departamento));
                            Det.Add(new CLS_FieldValues("ReferenciaERP", Facturas.ReferenciaERP));
                            Det.Add(new CLS_FieldValues("FechaRegistro", Facturas.FechaRegistro.ToString(), ModEnums.FieldType.DateTime));
                            Det.Add(new CLS_FieldValues("FechaFacturacion", Facturas.FechaFacturacion.ToString(), ModEnums.FieldType.DateTime));
                            Det.Add(new CLS_FieldValues("ImporteFactura", Facturas.ImporteFactura.ToString(), ModEnums.FieldType.Double));
                            Det.Add(new CLS_FieldValues("ImportePagado", Facturas.ImportePagado.ToString(), ModEnums.FieldType.Double));
                            Det.Add(new CLS_FieldValues("SaldoFactura", Facturas.SaldoFactura.ToString(), ModEnums.FieldType.Double));
                            Det.Add(new CLS_FieldValues("Comentarios", Facturas.Comentarios));
                            Det.Add(new CLS_FieldValues("UUIDFacturaSAT", Facturas.UUIDFacturaSAT));
                            Det.Add(new CLS_FieldValues("MetodoPagoSAT", Facturas.MetodoPagoSAT));
                            Det.Add(new CLS_FieldValues("MonedaDRSAT", Facturas.MonedaDRSAT));
                            Det.Add(new CLS_FieldValues("ImportePagadoSAT", Facturas.ImportePagadoSAT.ToString(), ModEnums.FieldType.Double));
                            Det.Add(new CLS_FieldValues("ImporteFacturaSAT", Facturas.ImporteFacturaSAT.ToString(), ModEnums.FieldType.Double));
                            Det.Add(new CLS_FieldValues("DiferenciaFactura", Facturas.DiferenciaFactura.ToString(), ModEnums.FieldType.Double));
                            Det.Add(new CLS_FieldValues("DiferenciaPago", Facturas.DiferenciaPago.ToString(), ModEnums.FieldType.Double));
                            Det.Add(new CLS_FieldValues("ExisteSAT", Facturas.ExisteSAT.ToString(), ModEnums.FieldType.Boolean));
                            Det.Add(new CLS_FieldValues("DatosCorrectos", Facturas.DatosCorrectos.ToString(), ModEnums.FieldType.Boolean));
                            Det.Add(new CLS_FieldValues("ExisteEmpresa", Facturas.ExisteEmpresa.ToString(), ModEnums.FieldType.Boolean));
                            Det.Add(new CLS_FieldValues("Mensajes", Facturas.Mensajes));
                            Det.Add(new CLS_FieldValues("Errores", Facturas.Errores));
                            Detail.Add(Det);
                        }
                    }
                    return Functions.InsertinBook(BookName, Header, Detail, ConnectionString);
                }
                return 0;
            }
            catch (Exception em)
            {
                throw new Exception(string.Format("Insert: {0}", em.Message));
            }
        }
        /// <summary>
        /// Actualiza los datos de la entidad CLS_PagoConciliado_Info afectado el book PAGOSCONCILIADOS
        /// </summary>
        /// <param name="entidad"></param>
        /// <returns></returns>
        public int Update(CLS_PagoConciliado_Info PagoConciliadoInfo)
        {
            // Same header and detail mapping as Insert, field for field and in the same order; the
            // record to change is identified by the entity's Id cast to long and passed to
            // Functions.UpdateinBook, whose return value is passed back. A null entity returns 0.
            try
            {
                if (PagoConciliadoInfo != null)
                {
                    List<List<CLS_FieldValues>> Detail = null;

                    // Both methods build these lists independently, so a column added to Insert
                    // needs the same addition here.
                    List<CLS_FieldValues> Header = new List<CLS_FieldValues>();
                    Header.Add(new CLS_FieldValues("NoDocumentoPago", PagoConciliadoInfo.NoDocumentopago));
                    Header.Add(new CLS_FieldValues("RFCEmpresa", PagoConciliadoInfo.RFCEmpresa));
                    Header.Add(new CLS_FieldValues("Clave", PagoConciliadoInfo.Clave));
                    Header.Add(new CLS_FieldValues("RFC", PagoConciliadoInfo.RFC));
                    Header.Add(new CLS_FieldValues("RazonSocial", PagoConciliadoInfo.RazonSocial));
                    Header.Add(new CLS_FieldValues("FechaPago", PagoConciliadoInfo.FechaPago.ToString(), ModEnums.FieldType.DateTime));
                    Header.Add(new CLS_FieldValues("FormaPago", PagoConciliadoInfo.FormaPago));
                    Header.Add(new CLS_FieldValues("Moneda", PagoConciliadoInfo.Moneda));
                    Header.Add(new CLS_FieldValues("TipoComprobante", PagoConciliadoInfo.TipoComprobante));
                    Header.Add(new CLS_FieldValues("TipoCambio", PagoConciliadoInfo.TipoCambio.ToString(), ModEnums.FieldType.Double));
                    Header.Add(new CLS_FieldValues("MontoPago", PagoConciliadoInfo.MontoPago.ToString(), ModEnums.FieldType.Double));
                    Header.Add(new CLS_FieldValues("SeriePago", PagoConciliadoInfo.SeriePago));
                    Header.Add(new CLS_FieldValues("FolioPago", PagoConciliadoInfo.FolioPago));
                    Header.Add(new CLS_FieldValues("UUIDPago", PagoConciliadoInfo.UUIDPago));
                    Header.Add(new CLS_FieldValues("RFCReceptorSAT", PagoConciliadoInfo.RFCReceptorSAT));
                    Header.Add(new CLS_FieldValues("RFCEmisorSAT", PagoConciliadoInfo.RFCEmisorSAT));
                    Header.Add(new CLS_FieldValues("NombreEmisorSAT", PagoConciliadoInfo.NombreEmisorSAT));
                    Header.Add(new CLS_FieldValues("UUIDPagoSAT", PagoConciliadoInfo.UUIDPagoSAT));
                    Header.Add(new CLS_FieldValues("FechaPagoSAT", PagoConciliadoInfo.FechaPagoSAT.ToString()));
                    Header.Add(new CLS_FieldValues("FechaFacturacionSAT", PagoConciliadoInfo.FechaFacturacionSAT.ToString()));
                    Header.Add(new CLS_FieldValues("FechaTimbradoSAT", PagoConciliadoInfo.FechaTimbradoSAT.ToString()));
                    Header.Add(new CLS_FieldValues("MonedaSAT", PagoConciliadoInfo.MonedaSAT.ToString()));
                    Header.Add(new CLS_FieldValues("MontoPagoSAT", PagoConciliadoInfo.MontoPagoSAT.ToString(), ModEnums.FieldType.Double));
                    Header.Add(new CLS_FieldValues("ExisteSAT", PagoConciliadoInfo.ExisteSAT.ToString(), ModEnums.FieldType.Boolean));
                    Header.Add(new CLS_FieldValues("DatosCorrectos", PagoConciliadoInfo.DatosCorrectos.ToString(), ModEnums.FieldType.Boolean));
                    Header.Add(new CLS_FieldValues("ExisteEmpresa", PagoConciliadoInfo.ExisteEmpresa.ToString(), ModEnums.FieldType.Boolean));
                    Header.Add(new CLS_FieldValues("Notificar", PagoConciliadoInfo.Notificar.ToString(), ModEnums.FieldType.Boolean));
                    Header.Add(new CLS_FieldValues("CorreoProveedor", PagoConciliadoInfo.CorreoProveedor));
                    Header.Add(new CLS_FieldValues("Plantillas", PagoConciliadoInfo.Plantillas));
                    Header.Add(new CLS_FieldValues("Mensajes", PagoConciliadoInfo.Mensajes));

                    //Agregar los registros de las Facturas
                    if (PagoConciliadoInfo.Facturas != null && PagoConciliadoInfo.Facturas.Count > 0)
                    {
                        Detail = new List<List<CLS_FieldValues>>();
                        List<CLS_FieldValues> Det;

                        foreach (CLS_PagoConciliado_Info.CLS_FacturaConcliada_Info Facturas in PagoConciliadoInfo.Facturas)
                        {
                            Det = new List<CLS_FieldValues>();
                            Det.Add(new CLS_FieldValues("IdPagoERP", Facturas.IdPagoERP.ToString(), ModEnums.FieldType.Int));
                            Det.Add(new CLS_FieldValues("SerieFactura", Facturas.SerieFactura));
                            Det.Add(new CLS_FieldValues("FolioFactura", Facturas.FolioFactura));
                            Det.Add(new CLS_FieldValues("UUIDFactura", Facturas.UUIDFactura));
                            Det.Add(new CLS_FieldValues("MonedaDR", Facturas.MonedaDR));
                            Det.Add(new CLS_FieldValues("TipoCambioDR", Facturas.TipoCambioDR.ToString()));

                            Det.Add(new CLS_FieldValues("MetodoPago", Facturas.MetodoPago));

                            Det.Add(new CLS_FieldValues("Parcialidad", Facturas.Parcialidad));
                            Det.Add(new CLS_FieldValues("Departamento", Facturas.Departamento));
                            Det.Add(new CLS_FieldValues("ReferenciaERP", Facturas.ReferenciaERP));
                            Det.Add(new CLS_FieldValues("FechaRegistro", Facturas.FechaRegistro.ToString(), ModEnums.FieldType.DateTime));
                            Det.Add(new CLS_FieldValues("FechaFacturacion", Facturas.FechaFacturacion.ToString(), ModEnums.FieldType.DateTime));
                            Det.Add(new CLS_FieldValues("ImporteFactura", Facturas.ImporteFactura.ToString(), ModEnums.FieldType.Double));
                            Det.Add(new CLS_FieldValues("ImportePagado", Facturas.ImportePagado.ToString(), ModEnums.FieldType.Double));
                            Det.Add(new CLS_FieldValues("SaldoFactura", Facturas.SaldoFactura.ToString(), ModEnums.FieldType.Double));
                            Det.Add(new CLS_FieldValues("Comentarios", Facturas.Comentarios));
                            Det.Add(new CLS_FieldValues("UUIDFacturaSAT", Facturas.UUIDFacturaSAT));
                            Det.Add(new CLS_FieldValues("MetodoPagoSAT", Facturas.MetodoPagoSAT));
                            Det.Add(new CLS_FieldValues("MonedaDRSAT", Facturas.MonedaDRSAT));
                            Det.Add(new CLS_FieldValues("ImportePagadoSAT", Facturas.ImportePagadoSAT.ToString(), ModEnums.FieldType.Double));
                            Det.Add(new CLS_FieldValues("ImporteFacturaSAT", Facturas.ImporteFacturaSAT.ToString(), ModEnums.FieldType.Double));
                            Det.Add(new CLS_FieldValues("DiferenciaFactura", Facturas.DiferenciaFactura.ToString(), ModEnums.FieldType.Double));
                            Det.Add(new CLS_FieldValues("DiferenciaPago", Facturas.DiferenciaPago.ToString(), ModEnums.FieldType.Double));
                            Det.Add(new CLS_FieldValues("ExisteSAT", Facturas.ExisteSAT.ToString(), ModEnums.FieldType.Boolean));
                            Det.Add(new CLS_FieldValues("DatosCorrectos", Facturas.DatosCorrectos.ToString(), ModEnums.FieldType.Boolean));
                            Det.Add(new CLS_FieldValues("ExisteEmpresa", Facturas.ExisteEmpresa.ToString(), ModEnums.FieldType.Boolean));
                            Det.Add(new CLS_FieldValues("Mensajes", Facturas.Mensajes));
                            Det.Add(new CLS_FieldValues("Errores", Facturas.Errores));
                            Detail.Add(Det);
                        }
                    }
                    return Functions.UpdateinBook(BookName, Header, Detail, (long)PagoConciliadoInfo.Id, ConnectionString);
                }
                return 0;
            }
            catch (Exception em)
            {
                throw new Exception(string.Format("Insert: {0}", em.Message));
            }

        }
        #endregion

        #region Funciones Store Procedure

        /// <summary>
        /// Asks SQL Server whether any object in sysobjects has this name, whatever its type; the
        /// batch returns a single 1 or 0, which Convert.ToBoolean turns into true or false. The
        /// name is concatenated into the quoted literal as given.
        /// </summary>
        private bool verifyIfStoredExists(string StoredName)
        {
            try
            {
                StringBuilder cmdText = new StringBuilder();
                cmdText.AppendLine("IF EXISTS (SELECT * FROM sysobjects WHERE name='" + StoredName + "') BEGIN");
                cmdText.AppendLine("SELECT 1");
                cmdText.AppendLine("END");
                cmdText.AppendLine("ELSE BEGIN");
                cmdText.AppendLine("SELECT 0");
                cmdText.AppendLine("END");

                return Convert.ToBoolean(SqlHelper.ExecuteScalar(cmdText.ToString(), ConnectionString));
            }
            catch (Exception em)
            {
                throw new Exception(em.Message);
            }
        }

        /// <summary>
        /// Deploys the script held in Resources.sp_PAGOSERP_CONCILIAR. When an object named
        /// usp_PAGOSERP_CONCILIAR exists, every occurrence of the exact text 'CREATE PROCEDURE'
        /// becomes 'ALTER PROCEDURE' so the script redefines the procedure instead of failing on a
        /// duplicate name; otherwise the script runs unchanged.
        /// </summary>
        public void VerifyStoredProcedureConciliacionPagosSAT()
        {
            try
            {
                // string.Replace is case-sensitive, so the script has to spell 'CREATE PROCEDURE'
                // in capitals for the ALTER path to take effect.
                if (verifyIfStoredExists(ProcedimientoConciliacion))
                    SqlHelper.ExecuteNonQuery(Resources.sp_PAGOSERP_CONCILIAR.ToString().Replace("CREATE PROCEDURE", "ALTER PROCEDURE"), ConnectionString);
                else SqlHelper.ExecuteNonQuery(Resources.sp_PAGOSERP_CONCILIAR.ToString(), ConnectionString);
            }
            catch (Exception em)
            {
                throw new Exception(string.Format("VerifyStoredProcedureConciliacionPagosSAT: {0}", em.Message));
            }
        }
        #endregion

        /// <summary>
        /// Doubles each apostrophe so a value can sit inside a single-quoted SQL literal, e.g. ab'c
        /// becomes ab''c; null stays null, which string.Format later renders as an empty string.
        /// </summary>
        private static string EscapeSqlValue(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// listNoDocumentos is placed verbatim inside IN(...), so it must already be a
        /// comma-separated list of SQL literals, such as quoted payment numbers. It is written to
        /// DeletePagos.txt through CLS_FileAccess before anything is checked.
        /// </summary>
        public void DeleteByNoDocumentoPago(string listNoDocumentos)
        {
            try
            {
                CLS_FileAccess.WriteTextFile("DeletePagos.txt", listNoDocumentos);
                // Nothing is deleted if either table name is unresolved or the list is empty.
                if (!string.IsNullOrEmpty(HeaderTableName) && !string.IsNullOrEmpty(DetailTableName) && !string.IsNullOrEmpty(listNoDocumentos))
                {
                    //Delete Detail
                    string sql = string.Format("DELETE DET FROM {0} DET INNER JOIN {1} ENC ON ENC.NUM_DOC = DET.NUM_DOC WHERE ENC.{2} IN({3});",
                        DetailTableName,
                        HeaderTableName,
                        "NoDocumentoPago",
                        listNoDocumentos);
                    // Detail rows go first because they are found through a join to their header
                    // rows; deleting the headers first would leave the join with nothing to match
                    // and the invoice rows would stay behind.
                    SqlHelper.ExecuteScalar(sql, ConnectionString, 0);


                    //Delete Header
                    sql = string.Format("DELETE FROM {0} WHERE {1} IN({2});",
                        HeaderTableName,
                        "NoDocumentoPago",
                        listNoDocumentos);
                    // The headers are then removed by the same payment numbers.
                    SqlHelper.ExecuteScalar(sql, ConnectionString, 0);
                }
            }
            catch (Exception em)
            {
                throw new Exception(string.Format("DeleteByNoDocumentoPago: {0}", em.Message));
            }
        }
        /// <summary>
        /// Empties both book tables without a filter, detail first and header second; does nothing
        /// when either table name is unresolved.
        /// </summary>
        public void DeleteALL()
        {
            try
            {
                if (!string.IsNullOrEmpty(HeaderTableName) && !string.IsNullOrEmpty(DetailTableName))
                {
                    //Delete Detail
                    string sql = string.Format("DELETE FROM {0};", DetailTableName);
                    SqlHelper.ExecuteScalar(sql, ConnectionString, 0);

                    //Delete Header
                    sql = string.Format("DELETE FROM {0};", HeaderTableName);
                    SqlHelper.ExecuteScalar(sql, ConnectionString, 0);
                }
            }
            catch (Exception em)
            {
                throw new Exception(string.Format("DeleteByNoDocumentoPago: {0}", em.Message));
            }
        }

        /// <summary>
        /// Deletes reconciled headers for one OrigenComprobante value and a FechaPago window whose
        /// payment number falls into either of two sets gathered in the #PAGOSERP temp table. Both
        /// ends of the window are inclusive and compared as dates without time, and the text values
        /// are escaped once here and reused in both branches.
        /// </summary>
        public void DeleteNoDocumentoPago(string inicio, string final, string Tipo)
        {
            try
            {
                inicio = EscapeSqlValue(inicio);
                final = EscapeSqlValue(final);
                Tipo = EscapeSqlValue(Tipo);
                // PagosERP is another book; its header table supplies the second set of payment
                // numbers.
                string HeaderTableNamePago = MaestraDAL.GetHeaderTableName("PagosERP");
                if (!string.IsNullOrEmpty(HeaderTableName) && !string.IsNullOrEmpty(DetailTableName))
                {
                    StringBuilder cmdText = new StringBuilder();
                    // First set: payment numbers of reconciled headers in the window that have at
                    // least one invoice row with ExisteSAT = 0. SELECT ... INTO creates #PAGOSERP
                    // with the column PAGOSERP from the whole UNION ALL, so the rows of the second
                    // branch land in the same table.
                    cmdText.AppendLine(string.Format("SELECT DISTINCT ERP.NoDocumentoPago PAGOSERP INTO #PAGOSERP from {0} DET", DetailTableName));
                    cmdText.AppendLine(string.Format("INNER JOIN {0} ERP ON ERP.NUM_DOC = DET.NUM_DOC", HeaderTableName));
                    cmdText.AppendLine(string.Format("WHERE DET.ExisteSAT = 0 AND ERP.OrigenComprobante = '{0}'  AND CAST(ERP.FechaPago AS DATE) BETWEEN CAST('{1}' AS DATE) AND CAST('{2}' AS DATE)", Tipo, inicio, final));

                    cmdText.AppendLine("UNION ALL");

                    // Second set: PagosERP payments in the window whose MetodoPago is not PUE (a
                    // null MetodoPago counts as not PUE) and that no reconciled invoice row
                    // references through IdPagoERP; the LEFT OUTER JOIN combined with
                    // FACTURA.NUM_DOC IS NULL keeps only those unmatched payments.
                    cmdText.AppendLine(string.Format("SELECT DISTINCT ERP.NoDocumentoPago FROM {0} ERP", HeaderTableNamePago));
                    cmdText.AppendLine(string.Format("LEFT OUTER JOIN {0} FACTURA ON FACTURA.IdPagoERP = ERP.NUM_DOC", DetailTableName));
                    cmdText.AppendLine("WHERE FACTURA.NUM_DOC IS NULL AND");
                    cmdText.AppendLine(string.Format("ERP.OrigenComprobante = '{0}' AND ISNULL(ERP.MetodoPago, '') <> 'PUE' AND CAST(ERP.FechaPago AS DATE) BETWEEN CAST('{1}' AS DATE) AND CAST('{2}' AS DATE)", Tipo, inicio, final));
                    // Only header rows are deleted here, matched by NoDocumentoPago. All
                    // statements run as one batch through a single ExecuteScalar call, so
                    // #PAGOSERP exists from its creation until the DROP.
                    cmdText.AppendLine(string.Format("DELETE CONCILIADOS FROM {0} CONCILIADOS INNER JOIN #PAGOSERP P ON P.PAGOSERP = CONCILIADOS.NoDocumentoPago", HeaderTableName));
                    cmdText.AppendLine("DROP TABLE #PAGOSERP");


                    SqlHelper.ExecuteScalar(cmdText.ToString(), ConnectionString, 0);
                }
            }
            catch (Exception em)
            {
                throw new Exception(string.Format("DeleteByNoDocumentoPago: {0}", em.Message));
            }
        }

        /// <summary>
        /// Returns a DataSet with 'Pagos', the reconciled headers of one OrigenComprobante with
        /// FechaPago inside the inclusive date-only window, and 'Facturas', their detail rows. The
        /// two are linked by a relation on NUM_DOC built with createConstraints false, so no unique
        /// or foreign key constraints are added.
        /// </summary>
        public DataSet GetConciliacionPagos(string inicio, string final, string Tipo)
        {
            try
            {
                DataSet ds = new DataSet();

                // The filter is built once and reused for both queries, so the detail rows are
                // exactly those belonging to the headers returned.
                string filtro = string.Format("ERP.OrigenComprobante = '{0}' AND CAST(ERP.FechaPago AS DATE) BETWEEN CAST('{1}' AS DATE) AND CAST('{2}' AS DATE)", EscapeSqlValue(Tipo), EscapeSqlValue(inicio), EscapeSqlValue(final));
                // SELECT ERP.* returns every header column, so the shape of the table follows the
                // book table.
                string sql = string.Format("SELECT ERP.* FROM {0} ERP WHERE {1}", HeaderTableName, filtro);
                ds.Tables.Add(SqlHelper.ExecuteDatatable(sql, ConnectionString));
                ds.Tables[0].TableName = "Pagos";

                sql = string.Format("SELECT DET.* FROM {0} DET INNER JOIN {1} ERP ON ERP.NUM_DOC = DET.NUM_DOC WHERE {2}", DetailTableName, HeaderTableName, filtro);
                ds.Tables.Add(SqlHelper.ExecuteDatatable(sql, ConnectionString));
                ds.Tables[1].TableName = "Facturas";

                DataRelation relPaF = new DataRelation("Facturas", ds.Tables["Pagos"].Columns["NUM_DOC"], ds.Tables["Facturas"].Columns["NUM_DOC"], false);
                ds.Relations.Add(relPaF);

                return ds;
            }
            catch (Exception em)
            {
                throw new Exception(string.Format("GetConciliacionPagos: {0}", em.Message));
            }
        }

        /// <summary>
        /// Runs the same two searches as DeleteNoDocumentoPago but returns the matches instead of
        /// deleting them, as columns NUM_DOC and PAGOSERP named by the first SELECT. NUM_DOC is the
        /// reconciled header's number in the first branch and the PagosERP header's number in the
        /// second, and UNION ALL keeps the rows of both branches without removing duplicates.
        /// </summary>
        public DataTable VerificarPagosNoConciliados(string Tipo, string fInicio, string fFin)
        {
            try
            {
                Tipo = EscapeSqlValue(Tipo);
                fInicio = EscapeSqlValue(fInicio);
                fFin = EscapeSqlValue(fFin);
                string HeaderTableNamePago = MaestraDAL.GetHeaderTableName("PagosERP");
                StringBuilder cmdText = new StringBuilder();
                cmdText.AppendLine(string.Format("SELECT DISTINCT DET.NUM_DOC, ERP.NoDocumentoPago PAGOSERP from {0} DET", DetailTableName));
                cmdText.AppendLine(string.Format("INNER JOIN {0} ERP ON ERP.NUM_DOC = DET.NUM_DOC", HeaderTableName));
                cmdText.AppendLine(string.Format("WHERE DET.ExisteSAT = 0 AND ERP.OrigenComprobante = '{0}'  AND CAST(ERP.FechaPago AS DATE) BETWEEN CAST('{1}' AS DATE) AND CAST('{2}' AS DATE)", Tipo, fInicio, fFin));

                cmdText.AppendLine("UNION ALL");

                cmdText.AppendLine(string.Format("SELECT DISTINCT ERP.NUM_DOC, ERP.NoDocumentoPago FROM {0} ERP", HeaderTableNamePago));
                cmdText.AppendLine(string.Format("LEFT OUTER JOIN {0} FACTURA ON FACTURA.IdPagoERP = ERP.NUM_DOC", DetailTableName));
                cmdText.AppendLine(string.Format("WHERE FACTURA.NUM_DOC IS NULL AND"));
                cmdText.AppendLine(string.Format("ERP.OrigenComprobante = '{0}' AND ISNULL(ERP.MetodoPago, '') <> 'PUE' AND CAST(ERP.FechaPago AS DATE) BETWEEN CAST('{1}' AS DATE) AND CAST('{2}' AS DATE)", Tipo, fInicio, fFin));

                return SqlHelper.ExecuteDatatable(cmdText.ToString(), ConnectionString, 0);

            }
            catch (Exception em)
            {
                throw new Exception(string.Format("VerificarPagosNoConciliados: {0}", em.Message));
            }
        }

        /// <summary>
        /// Lists each distinct year and month of FechaPago in the PagosERP header table for one
        /// OrigenComprobante, ordered by year and then month, as ANIOPAGO and MESPAGO. Returns null
        /// when the PagosERP table name can't be resolved; ConciliarPagosByMonths uses the result
        /// when no date window is given.
        /// </summary>
        public DataTable GetAllMonthsPagosERP(string Tipo)
        {
            try
            {
                string tableName = MaestraDAL.GetHeaderTableName("PagosERP");
                if (!string.IsNullOrEmpty(tableName))
                {

                    string sql = string.Format("SELECT YEAR({1})AS ANIOPAGO, MONTH({2}) AS MESPAGO FROM {0} WHERE {3} = '{4}' GROUP BY YEAR({1}), MONTH({2}) ORDER BY YEAR({1}), MONTH({2})",
                                              tableName,
                                              "FechaPago",
                                              "FechaPago",
                                              "OrigenComprobante",
                                              EscapeSqlValue(Tipo));
                    return SqlHelper.ExecuteDatatable(sql, ConnectionString);
                }
                return null;
            }
            catch (Exception em)
            {
                throw new Exception(string.Format("GetConciliacionPagos: {0}", em.Message));

            }
        }

        /// <summary>
        /// Returns one date per whole month stepped back from to, not including to itself. With
        /// from on day 15 of month 1 and to on day 10 of month 4 of one year, monthDiff is 3; from
        /// plus 3 months lands after to, so it drops to 2 and the result is day 10 of month 2
        /// followed by day 10 of month 3. Arguments given in reverse order are swapped by the
        /// recursive call.
        /// </summary>
        private List<DateTime> GetMonthsBetween(DateTime from, DateTime to)
        {
            if (from > to) return GetMonthsBetween(to, from);

            // Counts calendar months between the dates as year*12 plus the zero-based month; after
            // the swap above the difference is never negative, so Math.Abs doesn't change it.
            var monthDiff = Math.Abs((to.Year * 12 + (to.Month - 1)) - (from.Year * 12 + (from.Month - 1)));

            // Reduces the count when the last month is incomplete, either because adding the
            // months to from overshoots to or because to falls on an earlier day of the month.
            // E.g. from day 31 of month 1 to day 28 of month 2 gives 1, then 28 < 31 makes it 0
            // and the list comes back empty.
            if (from.AddMonths(monthDiff) > to || to.Day < from.Day)
            {
                monthDiff -= 1;
            }

            List<DateTime> results = new List<DateTime>();
            // i counts down, so to.AddMonths(-monthDiff) comes first and to.AddMonths(-1) last,
            // giving the oldest date first.
            for (int i = monthDiff; i >= 1; i--)
            {
                results.Add(to.AddMonths(-i));
            };
            return results;
        }

        public void Conciliar(Hashtable Parameters)
        {
            try
            {
                DataTable datos = SqlHelper.GetTableFromStoredProcedure(ProcedimientoConciliacion, Parameters, CONFIG.SystemConnectionString, 3600);
                // A result that contains an ERRORMESSAGE column and at least one row is treated as
                // an error report: the first row's message is thrown and nothing is validated or
                // saved.
                if (datos != null && datos.Columns.Contains("ERRORMESSAGE") && datos.Rows.Count > 0)
                    throw new Exception(string.Format("usp_RPT_CONCILIACION_PAGOSERP: {0}", datos.Rows[0]["ERRORMESSAGE"].ToString()));

                if (datos != null && datos.Rows.Count > 0)
                {
                    // Each stage fires two events: SHOWSPLASH with a general and a detail text,
                    // and PROGRAMMESSAGE with a status line.
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "SHOWSPLASH",
                        MssgGral = "Por favor espere...",
                        MssgDet = "Validando resultados"
                    });

                    CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "PROGRAMMESSAGE",
                        MssgGral = "Procesando Pagos Conciliados..."
                    });
                    // datos is extended in place with the validation columns and then split into
                    // the Encabezado and Detalles tables that SaveResults reads.
                    DataSet result = ValidarResultados(ref datos, Parameters["@TIPO"].ToString());

                    CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "SHOWSPLASH",
                        MssgGral = "Por favor espere...",
                        MssgDet = "Guardando conciliación"
                    });

                    CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "PROGRAMMESSAGE",
                        MssgGral = "Guardando Pagos Conciliados"
                    });
                    SaveResults(result);
                }
            }
            catch (Exception em)
            {
                throw new Exception(string.Format("Conciliar: {0}", em.Message));
            }
        }


        /// <summary>
        /// Splits the work into windows of about a month, each reconciled and saved by its own
        /// Conciliar call. With both dates given, the windows come from GetMonthsBetween; with
        /// either date missing, one full-month window is used for each month that PagosERP holds
        /// for Tipo. BEGIN is fired first and FINISHED only after every window succeeds, and a
        /// failure stops the loop with the earlier windows already saved.
        /// </summary>
        public void ConciliarPagosByMonths(string inicio, string final, string Tipo, string RFCs)
        {
            try
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "BEGIN"
                });

                CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SHOWSPLASH",
                    MssgGral = "Por favor espere...",
                    MssgDet = "Realizando conciliación"
                });
                CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "PROGRAMMESSAGE",
                    MssgGral = "Conciliando Pagos..."
                });
                DataTable dt = new DataTable();
                if (!string.IsNullOrEmpty(inicio) && !string.IsNullOrEmpty(final))
                {
                    // The dates are parsed by Convert.ToDateTime under the current culture. For a
                    // range from day 15 of month 1 to day 10 of month 4, months holds day 10 of
                    // months 2 and 3, giving two windows: the start date to the last day of month
                    // 2, then day 1 of month 3 to the end date.
                    var months = GetMonthsBetween(Convert.ToDateTime(inicio), Convert.ToDateTime(final));
                    if (months != null && months.Count > 0)
                    {
                        // Each window calls Conciliar, which saves its own results before the next
                        // window starts.
                        for (int i = 0; i < months.Count; i++)
                        {
                            CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                            {
                                StepCustom = "SHOWSPLASH",
                                MssgGral = "Por favor espere...",
                                MssgDet = string.Format("Realizando conciliación del Mes {0} año {1} ", months[i].Month, months[i].Year)
                            });
                            Hashtable Parameters = new Hashtable();

                            // The first window always starts at the given start date and the last
                            // always ends at the given end date; inner windows run from day 1 to
                            // the last day of their month. With a single entry both rules apply to
                            // the same window.
                            if (i == 0)
                            {
                                Parameters.Add("@FHAINI", Convert.ToDateTime(inicio).ToString("yyyy-MM-dd"));
                            }
                            else
                            {
                                Parameters.Add("@FHAINI", new DateTime(months[i].Year, months[i].Month, 1).ToString("yyyy-MM-dd"));
                            }
                            if (i == months.Count - 1)
                            {
                                Parameters.Add("@FHAFIN", Convert.ToDateTime(final).ToString("yyyy-MM-dd"));
                            }
                            else
                            {
                                // Last day of the month from DateTime.DaysInMonth, e.g. 29 for
                                // month 2 of a leap year or 30 for month 4.
                                int days = DateTime.DaysInMonth(months[i].Year, months[i].Month);
                                Parameters.Add("@FHAFIN", new DateTime(months[i].Year, months[i].Month, days).ToString("yyyy-MM-dd"));
                            }
                            Parameters.Add("@TIPO", Tipo);
                            Parameters.Add("@RFC", RFCs);
                            // @ISRFCorNDP is sent empty by every caller in this class.
                            Parameters.Add("@ISRFCorNDP", "");
                            Conciliar(Parameters);
                        }
                    }
                    else
                    {
                        // Reached when GetMonthsBetween returns no months, e.g. when both dates
                        // fall within one month, so the whole range goes to the procedure in one
                        // call.
                        CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                        {
                            StepCustom = "SHOWSPLASH",
                            MssgGral = "Por favor espere...",
                            MssgDet = "Realizando conciliación"
                        });
                        Hashtable Parameters = new Hashtable();
                        Parameters.Add("@FHAINI", Convert.ToDateTime(inicio).ToString("yyyy-MM-dd"));
                        Parameters.Add("@FHAFIN", Convert.ToDateTime(final).ToString("yyyy-MM-dd"));
                        Parameters.Add("@TIPO", Tipo);
                        Parameters.Add("@RFC", RFCs);
                        Parameters.Add("@ISRFCorNDP", "");
                        Conciliar(Parameters);
                    }

                }
                else
                {
                    // Without dates, every year and month found in PagosERP for Tipo is reconciled
                    // with a full-month window; when none are found no procedure call is made and
                    // FINISHED follows the opening events.
                    DataTable dtMonths = GetAllMonthsPagosERP(Tipo);
                    if (dtMonths != null && dtMonths.Rows.Count > 0)
                    {
                        foreach (DataRow row in dtMonths.Rows)
                        {
                            CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                            {
                                StepCustom = "SHOWSPLASH",
                                MssgGral = "Por favor espere...",
                                MssgDet = string.Format("Realizando conciliación del Mes {0} y Año {1} ", row["MESPAGO"].ToString(), row["ANIOPAGO"].ToString())
                            });
                            Hashtable Parameters = new Hashtable();
                            // ANIOPAGO and MESPAGO go through ToString and Convert.ToInt32, so any
                            // integer type returned by the query works.
                            Parameters.Add("@FHAINI", new DateTime(Convert.ToInt32(row["ANIOPAGO"].ToString()), Convert.ToInt32(row["MESPAGO"].ToString()), 1).ToString("yyyy-MM-dd"));
                            int days = DateTime.DaysInMonth(Convert.ToInt32(row["ANIOPAGO"].ToString()), Convert.ToInt32(row["MESPAGO"].ToString()));
                            Parameters.Add("@FHAFIN", new DateTime(Convert.ToInt32(row["ANIOPAGO"].ToString()), Convert.ToInt32(row["MESPAGO"].ToString()), days).ToString("yyyy-MM-dd"));
                            Parameters.Add("@TIPO", Tipo);
                            Parameters.Add("@RFC", RFCs);
                            Parameters.Add("@ISRFCorNDP", "");
                            Conciliar(Parameters);
                        }
                    }
                }
                // Reached only when every window succeeded; any exception skips FINISHED and
                // surfaces with the 'ConciliarPagosByMonths: ' prefix in front of the inner
                // prefixes, such as 'ConciliarPagosByMonths: Conciliar: SaveResults: ...'.
                CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "FINISHED"
                });
            }
            catch (Exception em)
            {
                throw new Exception(string.Format("ConciliarPagosByMonths: {0}", em.Message));
            }
        }


        /// <summary>
        /// Sends the whole range to the procedure in one call. The start date is sent as yyyy-MM-dd
        /// followed by the fixed time 00:00:01 and the end date followed by 23:59:59, and missing
        /// dates are sent as empty strings. Unlike Conciliar, validation and saving run even when
        /// the procedure returns no rows, and a null result makes ValidarResultados fail.
        /// </summary>
        public void ConciliarPagos(string inicio, string final, string Tipo, string RFC)
        {
            try
            {
                CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "BEGIN"
                });

                CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SHOWSPLASH",
                    MssgGral = "Por favor espere...",
                    MssgDet = "Realizando conciliación"
                });
                CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "PROGRAMMESSAGE",
                    MssgGral = "Conciliando Pagos..."
                });


                Hashtable Parameters = new Hashtable();
                if (!string.IsNullOrEmpty(inicio) && !string.IsNullOrEmpty(final))
                {
                    DateTime fInicial = Convert.ToDateTime(inicio);
                    DateTime fFinal = Convert.ToDateTime(final);

                    Parameters.Add("@FHAINI", fInicial.ToString("yyyy-MM-dd 00:00:01"));
                    Parameters.Add("@FHAFIN", fFinal.ToString("yyyy-MM-dd 23:59:59"));
                }
                else
                {
                    Parameters.Add("@FHAINI", "");
                    Parameters.Add("@FHAFIN", "");
                }
                Parameters.Add("@TIPO", Tipo);
                Parameters.Add("@RFC", RFC);
                Parameters.Add("@ISRFCorNDP", "");
                // Same error-result handling as Conciliar: a result with an ERRORMESSAGE column
                // stops the run with the first row's message.
                DataTable datos = SqlHelper.GetTableFromStoredProcedure(ProcedimientoConciliacion, Parameters, CONFIG.SystemConnectionString, 3600);
                if (datos != null && datos.Columns.Contains("ERRORMESSAGE") && datos.Rows.Count > 0)
                    throw new Exception(string.Format("usp_RPT_CONCILIACION_PAGOSERP: {0}", datos.Rows[0]["ERRORMESSAGE"].ToString()));

                CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SHOWSPLASH",
                    MssgGral = "Por favor espere...",
                    MssgDet = "Validando resultados"
                });

                CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "PROGRAMMESSAGE",
                    MssgGral = "Procesando Pagos Conciliados..."
                });
                DataSet result = ValidarResultados(ref datos, Tipo);


                CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "SHOWSPLASH",
                    MssgGral = "Por favor espere...",
                    MssgDet = "Guardando conciliación"
                });

                CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "PROGRAMMESSAGE",
                    MssgGral = "Guardando Pagos Conciliados"
                });
                SaveResults(result);
                CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                {
                    StepCustom = "FINISHED"
                });

            }
            catch (Exception em)
            {
                throw new Exception(string.Format("CargarDatos: {0}", em.Message));
            }
        }
        /// <summary>
        /// Compares the ERP and SAT data of each procedure row. Each row gets a sequential NUM_DOC
        /// from 0, a Mensajes text built from '| '-separated findings, an Errores string of ERP,SAT
        /// column-name pairs, and one marcarPlantilla call that sets Plantillas, Notificar,
        /// ExisteSAT and DatosCorrectos. The table then goes to GetTableWithDetails, and any
        /// exception, such as a missing column or a value Convert can't parse, ends the whole run
        /// with the 'ValidarResultados: ' prefix.
        /// </summary>
        private DataSet ValidarResultados(ref DataTable datos, string tipo)
        {
            try
            {
                // Must come first: CargarRangos reloads Config, and the tolerance and the
                // entry-into-force date below are read from that reloaded object. Row i of
                // rangosDias holds the minimum and maximum days of Plantillas entry i, and rows 3,
                // 4 and 5 are read below, so fewer than six configured entries throw
                // IndexOutOfRangeException once one of those branches is reached.
                int[][] rangosDias = CargarRangos();

                decimal diferenciaMontos = 0.0M;
                // MinValue stands for no configured entry-into-force date, which makes every
                // missing complement required in the branch below.
                DateTime fechaEntradaVigor = DateTime.MinValue;
                if (Config != null)
                {
                    diferenciaMontos = Config.DiferenciaCantidades;
                    fechaEntradaVigor = Config.FechaEntradaVigor;
                }

                // The columns are added to the procedure's table itself, which is passed by ref
                // and changed in place; if the procedure ever returns a column with one of these
                // names, Add throws DuplicateNameException.
                datos.Columns.Add("NUM_DOC", typeof(int));
                datos.Columns.Add("Notificar", typeof(bool));
                datos.Columns.Add("Mensajes");
                datos.Columns.Add("DatosCorrectos", typeof(bool));
                datos.Columns.Add("Plantillas", typeof(string));
                datos.Columns.Add("Errores", typeof(string));
                datos.Columns.Add("Obligatorio", typeof(bool));

                string sMensajes;
                int id = 0;
                foreach (DataRow row in datos.Rows)
                {
                    // A null, DBNull or empty payment number becomes 'Vacio', so GetPagos groups
                    // all such rows under that one key; SaveResults turns it back into an empty
                    // string before import.
                    if (!(row["NoDocumentoPago"] != DBNull.Value && row["NoDocumentoPago"] != null) || string.IsNullOrEmpty(row["NoDocumentoPago"].ToString()))
                        row["NoDocumentoPago"] = "Vacio";
                    // Here NUM_DOC is only a row counter (0, 1, 2, ...); GetPagos copies the first
                    // row's counter into the header, and SaveResults replaces it with folio
                    // numbers.
                    row["NUM_DOC"] = id;
                    sMensajes = string.Empty;
                    // Every row starts as required; only the branch for invoices dated before the
                    // entry-into-force date clears it.
                    row["Obligatorio"] = true;
                    //se verifica si el pago existe en el SAT
                    if (Convert.ToBoolean(row["ExisteSAT"]))
                    {
                        //1ro. se valida si se pueden convertir al tipo DateTime las siguientes fechas: FechaFacturacion, FechaPago, FechaRegistro
                        // si no se puede se le quita el valor y se pone la fecha 2000-01-01
                        DateTime dtValidationDateTime;
                        if (!DateTime.TryParse(row["FechaFacturacion"].ToString(), out dtValidationDateTime)) row["FechaFacturacion"] = Convert.ToDateTime("2000-01-01");
                        if (!DateTime.TryParse(row["FechaPago"].ToString(), out dtValidationDateTime)) row["FechaPago"] = Convert.ToDateTime("2000-01-01");
                        if (!DateTime.TryParse(row["FechaRegistro"].ToString(), out dtValidationDateTime)) row["FechaRegistro"] = Convert.ToDateTime("2000-01-01");

                        //Calcular la diferecia de pagos entre el sistema ERP y el SAT
                        if (!(row["ImportePagado"] == DBNull.Value) && !(row["ImportePagadoSAT"] == DBNull.Value))
                        {
                            decimal montoERP = Convert.ToDecimal(row["ImportePagado"].ToString());
                            decimal montoSAT = Convert.ToDecimal(row["ImportePagadoSAT"].ToString());
                            // Raw absolute difference, e.g. 100.50 and 100.00 give 0.50; it is
                            // overwritten below with the exchange-rate-adjusted difference when
                            // the two amount texts differ.
                            row["DiferenciaPago"] = Math.Abs(montoERP - montoSAT);
                        }
                        //Calcular la diferecia de importes de facturas entre el sistema ERP y el SAT
                        if (!(row["ImporteFactura"] == DBNull.Value) && !(row["ImporteFacturaSAT"] == DBNull.Value))
                        {
                            decimal montoERP = Convert.ToDecimal(row["ImporteFactura"].ToString());
                            decimal montoSAT = Convert.ToDecimal(row["ImporteFacturaSAT"].ToString());
                            row["DiferenciaFactura"] = Math.Abs(montoERP - montoSAT);
                        }
                        //se valida que el RFC de la empresa sea igual que Receptor si es un pago proveedor o si es Cliente 
                        // si no coinciden se les agregan los ojetos errores entre los campos validados y se agrega el mensaje descriptivo
                        //** Cuestiones Importantes
                        //Si es un pago a Proveedor el RFCEmisor y el RFCReceptor debe ser igual al del Sistema ERP  
                        //Si es un Cobro a Cliente el RFCEmisor y el RFCReceptor debe ser igual al del Sistema ERP
                        if (tipo == "P")
                        {
                            // With Tipo 'P' the company RFC must equal the SAT receiver and the
                            // counterparty RFC the SAT issuer, compared ignoring case and
                            // surrounding spaces. Each mismatch appends a message and an ERP,SAT
                            // column pair to Errores, which starts as DBNull and concatenates as
                            // if it were empty.
                            if (row["RFCEmpresa"].ToString().Trim().ToUpper() != row["RFCReceptorSAT"].ToString().Trim().ToUpper())
                            {
                                sMensajes += "RFC Receptor no coinciden| ";
                                row["Errores"] += "RFCEmpresa,RFCReceptorSAT";
                            }
                            if (row["RFC"].ToString().Trim().ToUpper() != row["RFCEmisorSAT"].ToString().Trim().ToUpper())
                            {
                                sMensajes += "RFC Proveedor no coinciden| ";
                                row["Errores"] += "RFC,RFCEmisorSAT";
                            }
                        }
                        else
                        {
                            // Every Tipo other than exactly 'P', lower-case 'p' included, uses the
                            // customer rule: company RFC against the SAT issuer and counterparty
                            // RFC against the SAT receiver.
                            if (row["RFCEmpresa"].ToString().Trim().ToUpper() != row["RFCEmisorSAT"].ToString().Trim().ToUpper())
                            {
                                sMensajes += "RFC Emisor no coinciden| ";
                                row["Errores"] += "RFCEmpresa,RFCEmisorSAT";
                            }
                            if (row["RFC"].ToString().Trim().ToUpper() != row["RFCReceptorSAT"].ToString().Trim().ToUpper())
                            {
                                sMensajes += "RFC Cliente no coinciden| ";
                                row["Errores"] += "RFC,RFCReceptorSAT";
                            }
                        }

                        //se valida que el tipo de moneda sean iguales tanto del sistema ERP como del SAT
                        //en caso contrario se muestra el respectivo mensaje
                        string a, b; //auxiliares
                        // a and b hold the currency mismatch message and column pair until the
                        // amount check below decides their fate: they are cleared when both paid
                        // amounts, converted with their exchange rates, agree within the
                        // tolerance, and appended otherwise. When the two paid-amount texts are
                        // identical the check is skipped and the currency mismatch is kept.
                        a = string.Empty;
                        b = string.Empty;
                        if (row["MonedaDR"].ToString().Trim().ToUpper() != row["MonedaDRSAT"].ToString().Trim().ToUpper())
                        {
                            a = "Monedas no coinciden |";
                            b = string.Format("{0},MonedaDRSAT", "MonedaDR");
                        }
                        // Compared as trimmed text first, so only differing texts reach the
                        // numeric check; '100' against '100.00' goes on to that check and then
                        // matches.
                        if (row["ImportePagado"].ToString().Trim() != row["ImportePagadoSAT"].ToString().Trim())
                        {
                            // An empty amount on either side only adds a note, with no
                            // DiferenciaPago, Errores entry or tolerance test, though the note
                            // still makes the row count as having findings.
                            if (string.IsNullOrEmpty(row["ImportePagado"].ToString()))
                                sMensajes += "No se cargo el importe pagado ";
                            if (string.IsNullOrEmpty(row["ImportePagadoSAT"].ToString()))
                                sMensajes += "No se pudo recuperar el importe pagado ";
                            if (!string.IsNullOrEmpty(row["ImportePagado"].ToString()) && !string.IsNullOrEmpty(row["ImportePagadoSAT"].ToString()))
                            {
                                // Each amount is multiplied by its exchange rate when that rate is
                                // positive, and a missing SAT rate counts as 1. E.g. ERP 100 at
                                // rate 20 gives 2000 and SAT 2000 with no rate gives 2000, so
                                // DiferenciaPago becomes 0 and a currency mismatch on the row is
                                // dropped. An empty ERP TipoCambioDR makes Convert.ToDecimal
                                // throw.
                                decimal montoerp = Convert.ToDecimal(row["ImportePagado"].ToString().Trim());
                                decimal montosat = Convert.ToDecimal(row["ImportePagadoSAT"].ToString().Trim());
                                decimal tipocambioerp = Convert.ToDecimal(row["TipoCambioDR"].ToString().Trim());
                                decimal tipocambiosat = !string.IsNullOrEmpty(row["TipoCambioDRSAT"].ToString()) ? Convert.ToDecimal(row["TipoCambioDRSAT"].ToString().Trim()) : 1;

                                decimal t1 = tipocambioerp > 0 ? (tipocambioerp * montoerp) : montoerp;
                                decimal t2 = tipocambiosat > 0 ? (tipocambiosat * montosat) : montosat;

                                row["DiferenciaPago"] = Math.Abs(t1 - t2);
                                // Tolerance check: with DiferenciaCantidades 0.50, a converted
                                // difference of 0.40 passes and clears a and b, while 0.60 is
                                // reported as an amount mismatch.
                                if (t1 != t2 && Math.Abs(t1 - t2) > diferenciaMontos)
                                {
                                    sMensajes += "Importes Pagado no coinciden| ";
                                    row["Errores"] += string.Format("{0},ImportePagadoSAT", "ImportePagado");
                                }
                                else
                                {
                                    a = string.Empty;
                                    b = string.Empty;
                                }
                            }

                        }
                        sMensajes += a;

                        row["Errores"] += b;

                        // Invoice totals are compared the same way, but only when both texts are
                        // present and the ERP amount is positive; a zero or negative ERP total
                        // skips the check, and this block adds no currency or missing-value note.
                        if (row["ImporteFactura"].ToString().Trim() != row["ImporteFacturaSAT"].ToString().Trim())
                        {
                            if (!string.IsNullOrEmpty(row["ImporteFactura"].ToString()) && !string.IsNullOrEmpty(row["ImporteFacturaSAT"].ToString()))
                            {
                                if (Convert.ToDecimal(row["ImporteFactura"].ToString()) > 0)
                                {
                                    decimal montoerp = Convert.ToDecimal(row["ImporteFactura"].ToString().Trim());
                                    decimal montosat = Convert.ToDecimal(row["ImporteFacturaSAT"].ToString().Trim());
                                    decimal tipocambioerp = Convert.ToDecimal(row["TipoCambioDR"].ToString().Trim());
                                    decimal tipocambiosat = !string.IsNullOrEmpty(row["TipoCambioDRSAT"].ToString()) ? Convert.ToDecimal(row["TipoCambioDRSAT"].ToString().Trim()) : 1;

                                    decimal t1 = tipocambioerp > 0 ? (tipocambioerp * montoerp) : montoerp;
                                    decimal t2 = tipocambiosat > 0 ? (tipocambiosat * montosat) : montosat;

                                    if (t1 != t2 && Math.Abs(t1 - t2) > diferenciaMontos)
                                    {
                                        sMensajes += "Importes de Facturas no coinciden| ";
                                        row["Errores"] += string.Format("{0},ImporteFacturaSAT", "ImporteFactura");
                                    }
                                }
                            }
                        }

                        //Validar el metodo de pago  se valida el UUIDFacturaSAT para asegurarnos que existen registros de factura en el documento de relacion (DR)
                        //en caso de no existir registros de la factura no se realiza o valida ninguna comparacion.
                        if (row["UUIDFacturaSAT"] != DBNull.Value && !string.IsNullOrEmpty(row["UUIDFacturaSAT"].ToString()))
                        {
                            // Compared only when the SAT side has both a related invoice UUID and
                            // a payment method; an empty ERP method is treated as PPD, so a SAT
                            // value of PPD then matches.
                            if (row["MetodoPagoSAT"] != DBNull.Value && !string.IsNullOrEmpty(row["MetodoPagoSAT"].ToString()))

                            {
                                //Si es el caso que el Erp no capturo el metodo de pago se asinga por defecto PPD
                                string MetodoPagoERP = "PPD";
                                if (row["MetodoPago"] != DBNull.Value && !string.IsNullOrWhiteSpace(row["MetodoPago"].ToString()))
                                    MetodoPagoERP = Convert.ToString(row["MetodoPago"]).Trim();

                                if (MetodoPagoERP != Convert.ToString(row["MetodoPagoSAT"]).Trim())
                                {
                                    sMensajes += "Métodos de pago no coinciden| ";
                                    row["Errores"] += string.Format("{0},MetodoPagoSAT", "MetodoPago");
                                }
                            }
                        }


                        // Any finding so far picks a template by the age of FechaPago in days
                        // against Plantillas entry 4: template 5 inside its range, where a maximum
                        // of 0 means no upper limit, template 2 outside it. E.g. a range of 30 to
                        // 0 gives 5 for a payment 45 days old and 2 for one 10 days old. The UUID
                        // check below is skipped in this case.
                        if (!string.IsNullOrEmpty(sMensajes))
                        {
                            int idiasv = (DateTime.Today - Convert.ToDateTime(row["FechaPago"].ToString())).Days;
                            if (idiasv >= rangosDias[4][0] && (idiasv <= rangosDias[4][1] || rangosDias[4][1] == 0))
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
                            // Checked only when every other comparison passed, so a UUID mismatch
                            // is reported alone and uses the range of Plantillas entry 5: template
                            // 6 inside it, 3 outside.
                            if (!row["UUIDFactura"].ToString().Trim().ToUpper().Equals(row["UUIDFacturaSAT"].ToString().Trim().ToUpper()))
                            {
                                sMensajes += "UUID de facturas no coinciden| ";
                                row["Errores"] += string.Format("{0},UUIDFacturaSAT", "UUIDFactura");
                            }
                            // A fully matching row becomes 'OK' with template 0, or 'Pago
                            // Cancelado' with template 4 when EstatusPagoSAT is true, which also
                            // sets ExisteSAT false; a replaced payment adds a note without
                            // changing the template.
                            if (string.IsNullOrEmpty(sMensajes))
                            {
                                if (Convert.ToBoolean(row["EstatusPagoSAT"]))
                                {
                                    sMensajes = "Pago Cancelado";
                                    marcarPlantilla(row, 4);
                                }
                                else
                                {
                                    sMensajes = "OK";
                                    marcarPlantilla(row, 0);
                                }

                                if (Convert.ToBoolean(row["SustitucionPago"]))
                                {
                                    sMensajes += "| El pago fue sustituido";
                                }
                            }
                            else
                            {
                                int idiasv = (DateTime.Today - Convert.ToDateTime(row["FechaPago"].ToString())).Days;
                                if (idiasv >= rangosDias[5][0] && (idiasv <= rangosDias[5][1] || rangosDias[5][1] == 0))
                                {
                                    marcarPlantilla(row, 6);
                                }
                                else
                                {
                                    marcarPlantilla(row, 3);
                                }
                            }
                        }
                    }
                    else
                    {
                        // Payment not found in SAT. FechaFacturacion is parsed here without the
                        // fallback used in the other branch, so an unreadable date throws. The
                        // complement counts as required when no entry-into-force date is
                        // configured or the invoice is dated on or after it; the invoice's age
                        // against Plantillas entry 3 then chooses template 4 inside the range or 1
                        // outside.
                        DateTime fechaFacturacion = Convert.ToDateTime(row["FechaFacturacion"].ToString());
                        if (fechaEntradaVigor == DateTime.MinValue || fechaFacturacion >= fechaEntradaVigor)
                        {
                            sMensajes = "No se encontró complemento de pago";
                            int idiasf = (DateTime.Today - fechaFacturacion).Days;

                            if (idiasf >= rangosDias[3][0] && (idiasf <= rangosDias[3][1] || rangosDias[3][1] == 0))
                            {
                                marcarPlantilla(row, 4);
                            }
                            else
                            {
                                marcarPlantilla(row, 1);
                            }


                            //Si esta cancelado debe de notificar por ambos lados
                            //Si no existe en el SAT pero esta cancelado es porque tiene  regularizacion
                            if (Convert.ToBoolean(row["EstatusPagoSAT"]))
                            {
                                sMensajes += "| Pago Cancelado";
                                row["ExisteSAT"] = 0;
                            }
                        }
                        else
                        {
                            // Invoices dated before the entry-into-force date are marked not
                            // required; template 999 sets ExisteSAT and DatosCorrectos false
                            // without Notificar and adds nothing to Plantillas, and GetPagos makes
                            // the whole payment not required if any of its rows is.
                            row["Obligatorio"] = false;
                            sMensajes = "Complemento no obligatorio para esta fecha.";
                            marcarPlantilla(row, 999);

                            //Si esta cancelado debe de notificar por ambos lados
                            //Si no existe en el SAT pero esta cancelado es porque tiene  regularizacion
                            if (Convert.ToBoolean(row["EstatusPagoSAT"]))
                                sMensajes += "| Pago Cancelado";
                        }

                        // A SAT payment UUID on a row judged missing sets ExisteSAT back to 1
                        // after marcarPlantilla cleared it, and adds a pending-UUID note when the
                        // ERP payment or invoice UUID is empty; the template and Notificar stay as
                        // chosen above.
                        if (row["UUIDPagoSAT"] != DBNull.Value && !string.IsNullOrEmpty(row["UUIDPagoSAT"].ToString()))
                        {
                            row["ExisteSAT"] = 1;
                            if (row["UUIDPago"] == DBNull.Value || string.IsNullOrEmpty(row["UUIDPago"].ToString()))
                                sMensajes += "| UUID de Pago/Factura Pendiente.";
                            else if (row["UUIDFactura"] == DBNull.Value || string.IsNullOrEmpty(row["UUIDFactura"].ToString()))
                                sMensajes += "| UUID de Pago/Factura Pendiente.";
                        }
                    }
                    // Stored as built; GetPagos later joins the distinct messages of all rows of
                    // one payment with '|'.
                    row["Mensajes"] = sMensajes;
                    id++;
                }
                return GetTableWithDetails(datos);
            }
            catch (Exception em)
            {
                throw new Exception(string.Format("ValidarResultados: {0}", em.Message));
            }
        }
        /// <summary>
        /// Splits the validated flat table into header and detail tables. Columns named in detalles
        /// are removed from dt, the header source, except Mensajes and Errores, which both sides
        /// keep; every other column is removed from the copy dtDet unless it is in the keep list
        /// below. dt is then reduced to one row per payment by GetPagos.
        /// </summary>
        private DataSet GetTableWithDetails(DataTable dt)
        {
            try
            {
                DataSet ds = new DataSet();
                // The copy is taken before any column is removed, so the detail side still has
                // every invoice column.
                DataTable dtDet = dt.Copy();

                List<string> detalles = new List<string>() {"SerieFactura",
                                                            "FolioFactura",
                                                            "UUIDFactura",
                                                            "MonedaDR",
                                                            "TipoCambioDR",
                                                            "Parcialidad",
                                                            "Departamento",
                                                            "ReferenciaERP",
                                                            "FechaRegistro",
                                                            "FechaFacturacion",
                                                            "ImporteFactura",
                                                            "ImportePagado",
                                                            "SaldoFactura",
                                                            "UUIDFacturaSAT",
                                                            "MonedaDRSAT",
                                                            "TipoCambioDRSAT",
                                                            "ImportePagadoSAT",
                                                            "ImporteFacturaSAT",
                                                            "DiferenciaFactura",
                                                            "DiferenciaPago",
                                                            "Mensajes",
                                                            "Errores",
                                                            "MetodoPago",
                                                            "MetodoPagoSAT",
                                                            "EstatusFacturaSAT",
                                                            "EstatusFacturaERPEnSAT",
                                                            "SustitucionFactura"
                                                        };

                // Iterates over a snapshot array because removing columns from dt.Columns while
                // enumerating that same collection would invalidate the enumerator.
                DataColumn[] columnas = new DataColumn[dt.Columns.Count];
                dt.Columns.CopyTo(columnas, 0);
                foreach (DataColumn column in columnas)
                {
                    if (detalles.Contains(column.ColumnName))
                    {
                        if (column.ColumnName != "Mensajes" && column.ColumnName != "Errores")
                            dt.Columns.Remove(column.ColumnName);
                    }
                    else
                    {
                        // These identifiers and status flags stay in the detail table although
                        // they describe the payment; NoDocumentoPago is the key SaveResults
                        // relates on, and any other header-only column returned by the procedure
                        // is removed from the details.
                        if (column.ColumnName != "IdPagoERP" && column.ColumnName != "NUM_DOC" &&
                            column.ColumnName != "Obligatorio" && column.ColumnName != "NoDocumentoPago" &&
                            column.ColumnName != "Comentarios" && column.ColumnName != "ExisteSAT" &&
                            column.ColumnName != "DatosCorrectos" && column.ColumnName != "ExisteEmpresa" &&
                            column.ColumnName != "EstatusPagoSAT" && column.ColumnName != "EstatusPagoERPEnSAT" &&
                            column.ColumnName != "CambioEstatus" && column.ColumnName != "SustitucionPago"
                            )
                            dtDet.Columns.Remove(column.ColumnName);
                    }
                }
                ds.Tables.Add(GetPagos(dt));
                ds.Tables.Add(dtDet);
                // SaveResults reads these tables both by index and by the names Encabezado and
                // Detalles.
                ds.Tables[0].TableName = "Encabezado";
                ds.Tables[1].TableName = "Detalles";
                return ds;
            }
            catch (Exception em)
            {
                throw new Exception(string.Format("GetTableWithDetails: {0}", em.Message));
            }
        }

        /// <summary>
        /// Groups the header source by NoDocumentoPago and builds one row per group. Most values
        /// come from the group's first row, and Mensajes and Errores join the distinct values of
        /// all rows with '|'. ExisteSAT, EstatusPagoSAT, EstatusPagoERPEnSAT and SustitucionPago
        /// are true if any row is true, while DatosCorrectos and Obligatorio are true only if all
        /// rows are; e.g. a payment with one 'OK' invoice and one amount mismatch gets
        /// DatosCorrectos false and both messages.
        /// </summary>
        private DataTable GetPagos(DataTable dt)
        {
            DataTable resultDT;
            try
            {
                int index = 1;
                // Field<T> throws on DBNull or a mismatched type for the non-nullable types used
                // here (DateTime, double, int, bool), so those columns must be filled in every
                // row. index++ runs during enumeration, which ToList in ConvertToDataTable does
                // once, numbering groups 1, 2, 3 in the order their payment numbers first appear.
                var query = dt.AsEnumerable().GroupBy(o => new { NoDocumentoPago = o.Field<string>("NoDocumentoPago") }).Select(o => new
                {
                    RFCEmpresa = o.First().Field<string>("RFCEmpresa"),
                    OrigenComprobante = o.First().Field<string>("OrigenComprobante"),
                    TipoComprobante = o.First().Field<string>("TipoComprobante"),
                    NoDocumentoPago = o.First().Field<string>("NoDocumentoPago"),
                    FolioPago = o.First().Field<string>("FolioPago"),
                    SeriePago = o.First().Field<string>("SeriePago"),
                    UUIDPago = o.First().Field<string>("UUIDPago"),
                    Clave = o.First().Field<string>("Clave"),
                    RFC = o.First().Field<string>("RFC"),
                    RazonSocial = o.First().Field<string>("RazonSocial"),
                    FormaPago = o.First().Field<string>("FormaPago"),
                    Moneda = o.First().Field<string>("Moneda"),
                    FechaPago = Convert.ToDateTime(o.First().Field<DateTime>("FechaPago").ToString()),
                    FechaTimbradoSAT = o.First()["FechaTimbradoSAT"].ToString(),
                    FechaFacturacionSAT = o.First()["FechaFacturacionSAT"].ToString(),
                    TipoCambio = Convert.ToDouble(o.First().Field<double>("TipoCambio")),
                    MontoPago = Convert.ToDouble(o.First().Field<double>("MontoPago")),
                    ExisteEmpresa = Convert.ToBoolean(o.First()["ExisteEmpresa"]),
                    UUIDPagoSAT = o.First()["UUIDPagoSAT"].ToString(),
                    FechaPagoSAT = o.First()["FechaPagoSAT"].ToString(),
                    RFCEmisorSAT = o.First().Field<string>("RFCEmisorSAT"),
                    NombreEmisorSAT = o.First().Field<string>("NombreEmisorSAT"),
                    RFCReceptorSAT = o.First().Field<string>("RFCReceptorSAT"),
                    MonedaSAT = o.First().Field<string>("MonedaSAT"),
                    TipoCambioSAT = Convert.ToDouble(o.First()["TipoCambioSAT"]),
                    MontoPagoSAT = o.First().Field<double>("MontoPagoSAT"),
                    CorreoProveedor = o.First().Field<string>("CorreoProveedor"),
                    Mensajes = string.Join("|", o.Select(i => i.Field<string>("Mensajes")).Distinct()),
                    NUM_DOC = o.First().Field<int>("NUM_DOC"),
                    Index = index++,
                    ExisteSAT = o.Max(i => i.Field<bool>("ExisteSAT")),
                    DatosCorrectos = o.Min(i => i.Field<bool>("DatosCorrectos")),
                    Plantillas = o.First().Field<string>("Plantillas"),
                    Notificar = o.First().Field<bool>("Notificar"),
                    Errores = string.Join("|", o.Select(i => i.Field<string>("Errores")).Distinct()),
                    Obligatorio = o.Min(i => i.Field<bool>("Obligatorio")),
                    EstatusPagoSAT = o.Max(i => i.Field<bool>("EstatusPagoSAT")),
                    EstatusPagoERPEnSAT = o.Max(i => i.Field<bool>("EstatusPagoERPEnSAT")),
                    SustitucionPago = o.Max(i => i.Field<bool>("SustitucionPago"))
                });
                resultDT = ConvertToDataTable(query);
            }
            catch (Exception em)
            {
                throw new Exception(string.Format("GetPagos: {0}", em.Message));
            }
            return resultDT;
        }


        /// <summary>
        /// Turns a sequence into a DataTable by reflection: one column per public property of
        /// TSource, typed as that property, and one row per item with values read from the same
        /// props array, so columns and values line up. The source is enumerated once through
        /// ToList.
        /// </summary>
        DataTable ConvertToDataTable<TSource>(IEnumerable<TSource> source)
        {
            var props = typeof(TSource).GetProperties();
            var dt = new DataTable();
            dt.Columns.AddRange(props.Select(p => new DataColumn(p.Name, p.PropertyType)).ToArray());
            source.ToList().ForEach(
                i => dt.Rows.Add(props.Select(p => p.GetValue(i, null)).ToArray())
            );
            return dt;
        }

        /// <summary>
        /// Runs any named procedure on ConnectionString, not on CONFIG.SystemConnectionString as
        /// the reconciliation calls do, with a timeout of 3600; returns null for an empty name.
        /// </summary>
        public DataTable GetDatatableStoreProcedure(string Procedure, Hashtable Parameters)
        {
            try
            {
                if (!string.IsNullOrEmpty(Procedure))
                    return SqlHelper.GetTableFromStoredProcedure(Procedure, Parameters, ConnectionString, 3600);
                return null;
            }
            catch (Exception em)
            {
                throw new Exception(string.Format("GetDatatableStoreProcedure: {0}", em.Message));
            }
        }

        /// <summary>
        /// Reloads the ERP configuration into Config and returns a pair {DiasMinimo, DiasMaximo}
        /// for each configured template. Any failure, including a null configuration, is replaced
        /// by the fixed message 'Fallo al cargar las configuraciones' without the original error
        /// text.
        /// </summary>
        private int[][] CargarRangos()
        {
            try
            {
                Config = new CLS_ConfigERP_DAL().GetEntityObjectTopOne();

                // One entry per configured template; the order of Config.Plantillas decides which
                // range each index stands for.
                int[][] RangeDays = new int[Config.Plantillas.Count][];
                for (int i = 0; i < Config.Plantillas.Count; i++)
                {
                    RangeDays[i] = new int[] { Config.Plantillas[i].DiasMinimo, Config.Plantillas[i].DiasMaximo };
                }
                return RangeDays;
            }
            catch (Exception)
            {
                throw new Exception("Fallo al cargar las configuraciones");
            }
        }

        /// <summary>
        /// Applies one template outcome to a row. It starts from Notificar false, ExisteSAT true
        /// and DatosCorrectos 1; cases 1 to 6 each append 'n,' to Plantillas, set Notificar and
        /// clear DatosCorrectos, and cases 1 and 4 also clear ExisteSAT. Case 999 clears ExisteSAT
        /// and DatosCorrectos without notifying, and any other number, such as 0, keeps the
        /// starting values.
        /// </summary>
        private void marcarPlantilla(DataRow row, int numero)
        {
            try
            {
                row["Notificar"] = false;
                row["ExisteSAT"] = true;
                row["DatosCorrectos"] = 1;

                switch (numero)
                {
                    case 1:
                        row["Plantillas"] += "1,";
                        row["Notificar"] = true;
                        row["ExisteSAT"] = false;
                        row["DatosCorrectos"] = false;
                        break;
                    case 2:
                        row["Plantillas"] += "2,";
                        row["Notificar"] = true;
                        row["DatosCorrectos"] = false;
                        break;
                    case 3:
                        row["Plantillas"] += "3,";
                        row["Notificar"] = true;
                        row["DatosCorrectos"] = false;
                        break;
                    case 4:
                        row["Plantillas"] += "4,";
                        row["Notificar"] = true;
                        row["ExisteSAT"] = false;
                        row["DatosCorrectos"] = false;
                        break;
                    case 5:
                        row["Plantillas"] += "5,";
                        row["Notificar"] = true;
                        row["DatosCorrectos"] = false;
                        break;
                    case 6:
                        row["Plantillas"] += "6,";
                        row["Notificar"] = true;
                        row["DatosCorrectos"] = false;
                        break;
                    case 999:
                        row["ExisteSAT"] = false;
                        row["DatosCorrectos"] = false;
                        break;
                }

                // Drops the trailing comma; each row reaches this method once from
                // ValidarResultados, so Plantillas ends up as a single number such as '2', or
                // stays empty.
                if (!string.IsNullOrEmpty(row["Plantillas"].ToString()))
                    row["Plantillas"] = row["Plantillas"].ToString().Remove(row["Plantillas"].ToString().Length - 1, 1);
            }
            catch (Exception em)
            {
                throw new Exception(string.Format("marcarPlantilla: {0}", em.Message));
            }
        }
        /// <summary>
        /// Writes the validated headers and invoices into the book tables. Every header gets the
        /// book's control values and NUM_DOC = folio + its position in the current batch, and its
        /// invoices, found through the NoDocumentoPago relation, get the same control values and
        /// the parent's NUM_DOC. Rows are collected in schema-shaped tables and bulk-inserted every
        /// 1000 headers and after the last header.
        /// </summary>
        private void SaveResults(DataSet result)
        {
            try
            {
                AddColumnsControl(result.Tables[0]);
                AddColumnsControl(result.Tables[1]);

                // The relation constructor used here also creates constraints, which requires
                // NoDocumentoPago to be unique in Encabezado, as the grouping in GetPagos ensures,
                // and every detail value to exist there, which holds because both sides come from
                // the same rows.
                DataRelation relation = new DataRelation("Facturas", result.Tables[0].Columns["NoDocumentoPago"], result.Tables[1].Columns["NoDocumentoPago"]);
                result.Relations.Add(relation);



                CLS_gMaestraSAT_DAL dalSAT = new CLS_gMaestraSAT_DAL();
                // Next folio, used as the base NUM_DOC of the first batch.
                int folio = dalSAT.GetFolioOnly(BookName);

                CLS_gMaestraSAT_BAL balSAT = new CLS_gMaestraSAT_BAL();
                // Empty tables with the book's header ('1') and detail ('2') schemas, filled below
                // through ImportRow, which matches columns by name.
                DataTable table = balSAT.GetTableSchema(BookName, "1");
                DataTable tableDet = balSAT.GetTableSchema(BookName, "2");

                CLS_Book bookManage = new CLS_Book();
                CLS_BookInfo info = bookManage.GetBook(BookName);
                int childNumber = 0;
                int limit = 1000;
                int childCounter = 0;
                foreach (DataRow row in result.Tables["Encabezado"].Rows)
                {
                    // childCounter counts the headers already handled, so the progress text starts
                    // at 0.
                    CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                    {
                        StepCustom = "SHOWSPLASH",
                        MssgGral = "Por favor espere...",
                        MssgDet = string.Format("Importando Pagos: {0} de {1}", childCounter, result.Tables["Encabezado"].Rows.Count)
                    });
                    // Always true, because childNumber is reset to 0 whenever it reaches limit.
                    if (childNumber < limit)
                    {
                        // Restores the empty payment number that ValidarResultados replaced with
                        // 'Vacio' before the header is imported.
                        if (Convert.ToString(row["NoDocumentoPago"]) == "Vacio")
                            row["NoDocumentoPago"] = string.Empty;
                        row["CVE_BLOQ"] = info.Id;
                        row["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                        row["USUARIO"] = gUsuario.Iniciales;
                        row["NUMDOCPADRE"] = 0;
                        row["BLQPADRE"] = 0;
                        row["CONT_ENC"] = 1;
                        // E.g. with folio 500 the first batch numbers its headers 500, 501, ... up
                        // to 1499.
                        row["NUM_DOC"] = folio + childNumber;
                        table.ImportRow(row);
                        int counterDet = 0;
                        // GetChildRows follows the relation created above and returns every
                        // Detalles row with the same NoDocumentoPago.
                        foreach (DataRow rowChild in row.GetChildRows(relation))
                        {
                            CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                            {
                                StepCustom = "SHOWSPLASH",
                                MssgGral = string.Format("Importando Pago: {0} de {1}", childCounter, result.Tables["Encabezado"].Rows.Count),
                                MssgDet = string.Format("Importando Facturas: {0}", ++counterDet)
                            });
                            rowChild["CVE_BLOQ"] = info.Id;
                            rowChild["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                            rowChild["USUARIO"] = gUsuario.Iniciales;
                            rowChild["NUMDOCPADRE"] = 0;
                            rowChild["BLQPADRE"] = 0;
                            rowChild["CONT_ENC"] = 1;
                            // Invoice rows take the parent's NUM_DOC, so the header and detail
                            // joins on NUM_DOC used by the other methods find them.
                            rowChild["NUM_DOC"] = row["NUM_DOC"];
                            tableDet.ImportRow(rowChild);
                            System.Threading.Thread.Sleep(1);
                        }
                        System.Threading.Thread.Sleep(1);
                        childNumber++;
                    }
                    // Flushes a batch when 1000 headers are collected or the current header is the
                    // last one; e.g. 2500 headers flush after the 1000th, the 2000th and the
                    // 2500th, the last batch holding 500.
                    if (childNumber == limit || result.Tables["Encabezado"].Rows.Count == childCounter + 1)
                    {
                        // The batch size is passed to dalSAT.GetFolio and the folio is read again,
                        // so the next batch's NUM_DOC values start from the folio returned after
                        // that call.
                        folio = childNumber;
                        dalSAT.GetFolio(BookName, folio);
                        folio = dalSAT.GetFolioOnly(BookName);

                        CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                        {
                            StepCustom = "SHOWSPLASH",
                            MssgGral = "Por favor espere...",
                            MssgDet = string.Format("Guardando Pagos", childCounter)
                        });
                        // Headers are written before details, each in its own transaction, so a
                        // failure while writing the details leaves that batch's headers committed.
                        InsertBulk(ref table, table, HeaderTableName);

                        CallBack.FireEvent(new CLS_BackgroundResponseInfo()
                        {
                            StepCustom = "SHOWSPLASH",
                            MssgGral = "Por favor espere...",
                            MssgDet = string.Format("Guardando Facturas", childCounter)
                        });
                        InsertBulk(ref tableDet, tableDet, DetailTableName);

                        childNumber = 0;

                    }
                    childCounter++;
                }
            }
            catch (Exception em)
            {
                throw new Exception(string.Format("SaveResults: {0}", em.Message));
            }
        }

        /// <summary>
        /// Adds the book control columns; SaveResults fills CVE_BLOQ, FHA_ALTA, USUARIO,
        /// NUMDOCPADRE, BLQPADRE and CONT_ENC, while CVE_ENC, FHA_CAMBIO, ULTIMOUSR and ACTUALIZADO
        /// stay empty. A second call on the same table would throw DuplicateNameException.
        /// </summary>
        private void AddColumnsControl(DataTable dt)
        {
            dt.Columns.Add("CVE_ENC", typeof(int));
            dt.Columns.Add("CVE_BLOQ", typeof(int));
            dt.Columns.Add("FHA_ALTA", typeof(DateTime));
            dt.Columns.Add("FHA_CAMBIO", typeof(DateTime));
            dt.Columns.Add("USUARIO", typeof(string));
            dt.Columns.Add("ULTIMOUSR", typeof(string));
            dt.Columns.Add("ACTUALIZADO", typeof(bool));
            dt.Columns.Add("NUMDOCPADRE", typeof(int));
            dt.Columns.Add("BLQPADRE", typeof(int));
            dt.Columns.Add("CONT_ENC", typeof(int));
        }
        /// <summary>
        /// Bulk-copies dt, inside one transaction, into the table named by the BookName parameter,
        /// which receives a table name and hides the class constant within this method. SaveResults
        /// passes the same table as dt and schema, and every schema column is mapped to the
        /// destination column of the same name. On failure the transaction is rolled back and the
        /// error rethrown with a second 'InsertBulk: ' prefix, and dt is not cleared.
        /// </summary>
        private string InsertBulk(ref DataTable dt, DataTable schema, string BookName)
        {
            try
            {
                using (SqlConnection conn = new SqlConnection(ConnectionString))
                {
                    conn.Open();
                    using (var Transaction = conn.BeginTransaction())
                    {
                        using (SqlBulkCopy sqlbulkcopy = new SqlBulkCopy(conn, SqlBulkCopyOptions.Default, Transaction))
                        {
                            sqlbulkcopy.DestinationTableName = BookName;
                            // BatchSize equals the row count, so all rows go in a single batch; an
                            // empty table gives 0, which SqlBulkCopy also treats as one batch of
                            // all rows.
                            sqlbulkcopy.BatchSize = dt.Rows.Count;
                            sqlbulkcopy.BulkCopyTimeout = 9999;

                            foreach (DataColumn column in schema.Columns)
                            {
                                sqlbulkcopy.ColumnMappings.Add(column.ColumnName, column.ColumnName);
                                if (!dt.Columns.Contains(column.ColumnName))
                                    dt.Columns.Add(column.ColumnName, column.DataType);
                            }
                            try
                            {
                                sqlbulkcopy.WriteToServer(dt);
                                Transaction.Commit();
                            }
                            catch (Exception ex)
                            {
                                Transaction.Rollback();
                                throw new Exception(string.Format("InsertBulk: {0}", ex.Message));
                            }
                            sqlbulkcopy.Close();
                        }
                    }
                    conn.Close();
                }
                // Clears only the rows, so the next batch in SaveResults starts empty; the columns
                // added above remain and Contains finds them next time.
                dt.Clear();
                return string.Empty;
            }
            catch (Exception em)
            {
                throw new Exception(string.Format("InsertBulk: {0}", em.Message));
            }
        }


        /// <summary>
        /// For one RFC, totals MontoPago over all reconciled headers and ImportePagado over the
        /// invoice rows of headers with ExisteSAT = 0, then reports the pending share as a
        /// percentage rounded to two places, labelled 'CORRECTO' below tolerancia and 'PENDIENTE'
        /// otherwise. E.g. totals of 1000 and 150 give 15.00, which is CORRECTO with tolerancia 20.
        /// The inner join returns no row when the RFC has no pending invoices.
        /// </summary>
        public DataTable GetStatusProveedorByRFC(string RFC, decimal tolerancia)
        {
            try
            {
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    RFC = EscapeSqlValue(RFC);
                    StringBuilder cmdText = new StringBuilder();
                    cmdText.AppendLine("SELECT RFC, SUM(MontoPago) AS TOTAL_MONTOPAGO ");
                    cmdText.AppendLine("INTO #MONTOSPAGOS ");
                    cmdText.AppendLine(string.Format("FROM {0} ", HeaderTableName));
                    cmdText.AppendLine(string.Format("WHERE RFC = '{0}' GROUP BY RFC; ", RFC));
                    cmdText.AppendLine("SELECT PAGO.RFC, SUM(FACTURA.ImportePagado) AS TOTAL_IMPORTEPAGADO ");
                    cmdText.AppendLine("INTO #MONTOSDOCTOS ");
                    cmdText.AppendLine(string.Format("FROM {0} PAGO ", HeaderTableName));
                    cmdText.AppendLine(string.Format("INNER JOIN {0} FACTURA ON PAGO.NUM_DOC = FACTURA.NUM_DOC ", DetailTableName));
                    cmdText.AppendLine("WHERE PAGO.ExisteSAT = 0 ");
                    cmdText.AppendLine(string.Format(" AND PAGO.RFC = '{0}' ", RFC));
                    cmdText.AppendLine("GROUP BY PAGO.RFC; ");
                    cmdText.AppendLine("SELECT ");
                    cmdText.AppendLine("#MONTOSPAGOS.RFC,");
                    cmdText.AppendLine("#MONTOSPAGOS.TOTAL_MONTOPAGO AS MONTOTOTAL, ");
                    cmdText.AppendLine("#MONTOSDOCTOS.TOTAL_IMPORTEPAGADO AS MONTOPENDIENTE, ");
                    cmdText.AppendLine("ROUND(CAST((#MONTOSDOCTOS.TOTAL_IMPORTEPAGADO / #MONTOSPAGOS.TOTAL_MONTOPAGO) *  100 AS FLOAT), 2) AS [% PENDIENTE], ");
                    cmdText.AppendLine("CASE ");
                    cmdText.AppendLine(string.Format("WHEN ROUND(CAST((#MONTOSDOCTOS.TOTAL_IMPORTEPAGADO / #MONTOSPAGOS.TOTAL_MONTOPAGO) *  100 AS FLOAT), 2) < {0} THEN 'CORRECTO' ", tolerancia));
                    cmdText.AppendLine("ELSE 'PENDIENTE' ");
                    cmdText.AppendLine("END AS PORCENTAJE ");
                    cmdText.AppendLine("FROM #MONTOSPAGOS ");
                    cmdText.AppendLine("INNER JOIN #MONTOSDOCTOS ON #MONTOSDOCTOS.RFC = #MONTOSPAGOS.RFC;");
                    cmdText.AppendLine("DROP TABLE #MONTOSDOCTOS;");
                    cmdText.AppendLine("DROP TABLE #MONTOSPAGOS;");

                    
                    return SqlHelper.ExecuteDatatable(cmdText.ToString(), ConnectionString);
                }
                else
                {
                    // An unresolved header table name raises this message directly, and the catch
                    // below rethrows it with the message unchanged.
                    throw new Exception(string.Format("No encontré la tabla de encabezado del book [{0}].", BookName));
                }

            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("{0}", ex.Message));
            }
        }
        #endregion
        #endregion
    }
}
