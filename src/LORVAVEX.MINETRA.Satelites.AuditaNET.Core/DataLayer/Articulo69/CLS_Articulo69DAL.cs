/*
 * Data access for the Artículo 69 RFC book and for the pipeline that downloads, stages and imports
 * the 69 and 69-B lists. Most query methods resolve a book's physical table through CLS_MAESTRA at
 * call time, build a T-SQL batch as text (often with temp tables and a cursor that keeps the
 * newest row per RFC) and run it through SqlHelper; rows are soft-deleted by negating NUM_DOC, so
 * readers filter num_doc > 0. LoadBlacklistIndividual drives the import: it creates the tables,
 * downloads each CSV, zips a snapshot, lets ProcessFiles truncate and bulk-load one staging table
 * per file, then runs an embedded merge script. ProcessFiles accumulates per-file totals and
 * sample RFCs in Dt_Totales and Dt_Pruebas, which EnviarResultadosDescargas later turns into an
 * HTML e-mail, so both must run on the same instance. HeaderTableName and ConfigLN are shared
 * fields that many methods overwrite or read.
 */
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Articulo69
{
 /// <summary>
 /// An instance carries state between calls: the last resolved table names, the loaded list
 /// configuration and the import summaries. Concurrent calls on one instance would overwrite each
 /// other's HeaderTableName and summary rows.
 /// </summary>
 public class CLS_Articulo69DAL
    {

        #region Properties
        /// <summary>
        /// Book names, not table names: GetHeaderTableName maps each to its physical header table.
        /// BookName backs almost all RFC queries and writes; BookName2 is read only by
        /// GetRelatedInvoicesCallBack when CurrentArticle is non-zero; the gMaestra book supplies
        /// the second invoice source joined in the related-invoice scripts.
        /// </summary>
        public const string BookName = "RFCArticulo69";
        public const string BookName2 = "RFCArticulo69B";
        public const string BookNamegMaestra = "gMaestra";
        private DataTable Dt_TMP;
        /// <summary>
        /// Filled by LoadConfigLN, which DeleteAndDownloadFiles calls for every file. It stays null
        /// until the first download, and VerificarFechaActualizaionSAT and
        /// EnviarResultadosDescargas dereference it, so they need a download step on this instance
        /// first.
        /// </summary>
        private CLS_ConfigListasNegrasInfo ConfigLN;
        private DevExpress.XtraSplashScreen.SplashScreenManager splash;


        /// <summary>
        /// Defaults to the global system connection string when that is non-empty; callers may
        /// replace it. GetRelatedInvoicesByRFC and the helper instance inside
        /// VerificarColumnasDocAndBD go back to the global string instead of this value.
        /// </summary>
        public string ConnectionString { get; set; }
        /// <summary>
        /// Scratch field overwritten by most methods with the table resolved for BookName; it is
        /// not reset between calls, so its value reflects whichever method ran last.
        /// </summary>
        private string HeaderTableName = string.Empty;
        private string HeaderTableNamegMaestra = string.Empty;
        /// <summary>
        /// Holds the staging table built for the last 69-B file processed; each 69-B file replaces
        /// it.
        /// </summary>
        private DataTable dt_lista69b = new DataTable();

        /// <summary>
        /// GetRelatedInvoicesCallBack casts its int Origin to this enum, so 0 means All, 1
        /// Suppliers and 2 Clients; any other number matches no case and no Paso 1 statement is
        /// emitted.
        /// </summary>
        public enum OriginType
        {
            All,
            Suppliers,
            Clients
        }

        /// <summary>
        /// Running count of staged rows across every ProcessFiles call on this instance; nothing
        /// here resets it.
        /// </summary>
        private int Totales69 = 0;
        /// <summary>
        /// One summary row per processed file, with columns added by EstructuraResult69B. Adding
        /// the same columns twice throws DuplicateNameException, so a second
        /// LoadBlacklistIndividual on the same instance fails at that step.
        /// </summary>
        private DataTable Dt_Totales = new DataTable();
        /// <summary>
        /// One sampled RFC per non-empty file, with columns from EstructuraTablaPruebas;
        /// EnviarResultadosDescargas reads it back to check each sample.
        /// </summary>
        private DataTable Dt_Pruebas = new DataTable();
        /// <summary>
        /// Publication dates scraped from the catalog pages by VerificarFechaActualizaionSAT before
        /// processing; ProcessFiles stamps them into FHA_CAMBIO_SAT of every staged row of the
        /// matching article.
        /// </summary>
        private string FechaPublicacionSAT_69B = string.Empty;
        private string FechaPublicacionSAT_69 = string.Empty;
        private string BookNameLista69B = "";
        /// <summary>
        /// Taken from the first line of the last 69-B file and stamped into FHA_CAMBIO_DOC of 69-B
        /// rows; 69 rows get an empty string there instead.
        /// </summary>
        private string FechaPublicacionDOC_69B = string.Empty;
        #endregion

        #region Constructor
        public CLS_Articulo69DAL()
        {
            if (!string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString)) { ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString; }
        }
        #endregion

        /// <summary>
        /// Delegates to CLS_SupplierDAO and, like the other wrappers here, rethrows a plain
        /// Exception that prefixes the method name and carries only the inner message, not the
        /// inner exception itself.
        /// </summary>
        public List<CLS_SupplierInfo> GetSuppliers()
        {
            try
            {
                CLS_SupplierDAO SupplierDAO = new CLS_SupplierDAO();
                return SupplierDAO.GetEntityObjects();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CLS_Articulo69DAL.GetSuppliers: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Runs the related-invoice script for every RFC. Before executing, the script is appended
        /// to the event log with the user's login and written to Consulta2.txt, a relative path
        /// resolved against the process's current directory.
        /// </summary>
        public DataTable GetRelatedInvoices()
        {
            try
            {
                string script = GetRelatedinvoicesScript("");
                WriteToBitacora(script);
                CLS_FileAccess.WriteTextFile("Consulta2.txt", script);

                return SqlHelper.ExecuteDatatable(script, this.ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CLS_Articulo69DAL.GetRelatedInvoices: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Same script narrowed to one RFC; it runs on the global system connection string rather
        /// than this.ConnectionString and passes 999 as SqlHelper's third argument.
        /// </summary>
        public DataTable GetRelatedInvoicesByRFC(string RFC)
        {
            try
            {

                string script = GetRelatedinvoicesScript(RFC);

                return SqlHelper.ExecuteDatatable(script.ToString(), PROCNASA.GLOBAL.CONFIG.SystemConnectionString, 999);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CLS_Articulo69DAL.GetRelatedInvoicesByRFC: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Builds, without executing, a batch that returns invoices from two sources (gMaestraSAT
        /// and the gMaestra book table) for the RFCs in the Artículo 69 book. As side effects it
        /// refreshes HeaderTableName and HeaderTableNamegMaestra; only a missing gMaestra table
        /// raises an exception here. A non-empty RFC restricts both RFC lists to that value. The
        /// temp tables are created and dropped inside the same batch, so it must run as one command
        /// on one connection.
        /// </summary>
        public string GetRelatedinvoicesScript(string RFC)
        {
            CLS_MAESTRA MAESTRA = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
            HeaderTableName = MAESTRA.GetHeaderTableName(BookName);
            HeaderTableNamegMaestra = MAESTRA.GetHeaderTableName(BookNamegMaestra);
            if (string.IsNullOrEmpty(HeaderTableNamegMaestra))
                throw new Exception(string.Format("No encontré la tabla del book [{0}]", BookNamegMaestra));

            StringBuilder query = new StringBuilder();
            query.AppendLine("--Paso 1.Poner en tablas temporales a todos los rfcs encotrados en el artículo 69");
            // The RFC is quote-escaped and placed inside a literal, and num_doc > 0 excludes
            // soft-deleted rows. With RFC empty the filter text is empty and every listed RFC of
            // that origin is taken.
            query.AppendLine(string.Format("select distinct rfc into #rfcsproveedores from {0} where num_doc>0 and Origen = 'Proveedores' {1}", HeaderTableName, !string.IsNullOrEmpty(RFC) ? string.Format("and rfc = '{0}'", EscapeSql(RFC)) : string.Empty));
            query.AppendLine(string.Format("select distinct rfc into #rfcsclientes from {0} where num_doc>0 and Origen = 'Clientes' {1}", HeaderTableName, !string.IsNullOrEmpty(RFC) ? string.Format("and rfc = '{0}'", EscapeSql(RFC)) : string.Empty));
            query.AppendLine("");
            query.AppendLine("--Paso 2.Poner en una tabla temporal los num_docs de las facturas de auditanet relacionadas a los rfcs encontrados");
            // Suppliers are matched on the issuer RFC and clients on the receiver RFC, each
            // restricted to rows tagged with the same origin, so an RFC listed only as a supplier
            // brings in only invoices it issued.
            query.AppendLine("select r.RFC, GMS.NUM_DOC into #fact_auditanet from #rfcsproveedores r inner join gMaestraSAT GMS on r.RFC = GMS.RFCEmisorSAT where GMS.NUM_DOC>0 and GMS.OrigenSAT='Proveedores'");
            query.AppendLine("insert into #fact_auditanet select r.RFC, GMS.NUM_DOC from #rfcsclientes r inner join gMaestraSAT GMS on r.RFC = GMS.RFCReceptorSAT where GMS.NUM_DOC>0 and GMS.OrigenSAT='Clientes'");
            query.AppendLine("");
            query.AppendLine("--Paso 3.Poner en una tabla temporal los num_docs de las facturas de guardata relacionadas a los rfcs encontrados");
            // @gMaestra is not a SQL parameter: it is a placeholder swapped for the real table
            // name by the final Replace, so the text must not contain it anywhere else.
            query.AppendLine("select r.RFC, GM.NUM_DOC into #fact_guardata from #rfcsproveedores r inner join @gMaestra GM on r.RFC = GM.RFCEmisor where GM.NUM_DOC>0 and GM.Origen='Proveedores'");
            query.AppendLine("insert into #fact_guardata select r.RFC, GM.NUM_DOC from #rfcsclientes r inner join @gMaestra GM on r.RFC = GM.RFCReceptor where GM.NUM_DOC>0 and GM.Origen='Clientes'");
            query.AppendLine("");
            query.AppendLine("--Paso 4.Guardar en una tabla temporal todos los datos de las facturas encontradas en auditanet");
            // RFC and name are picked by origin: the issuer's for suppliers, the receiver's for
            // clients, while the name column keeps the label RazonSocialEmisorSAT.
            query.AppendLine("select cast((1) as bit) as IsAuditaNet, cast((0) as bit) as IsGuardata, GMS.NUM_DOC, SerieSAT, FolioSAT, FechaFacturacionSAT, FechaTimbradoSAT, case OrigenSAT when 'Proveedores' then RFCEmisorSAT else RFCReceptorSAT end as RFC, case OrigenSAT when 'Proveedores' then RazonSocialEmisorSAT else RazonSocialReceptorSAT end as RazonSocialEmisorSAT,UUIDSAT,DescuentoSAT,");
            // Totals are signed and converted to pesos: 'ingreso' stays positive, any other type
            // is negated, and the exchange rate is applied unless the currency is MXN or the rate
            // is null or zero. Example: TotalSAT 100 in USD at rate 17 gives 1700 for 'ingreso'
            // and -1700 otherwise; 100 MXN of another type gives -100.
            query.AppendLine("case when TipoComprobanteSAT = 'ingreso' then case when MonedaSAT = 'MXN' or isnull(TipoCambioSAT,0)= 0 then TotalSAT else TotalSAT* TipoCambioSAT end  else case when MonedaSAT = 'MXN'or isnull(TipoCambioSAT,0)= 0 then TotalSAT *-1 else TotalSAT* TipoCambioSAT *-1 end end as TotalSAT,");
            // Three type literals map to labels; any other value, null included, falls to the else
            // branch and is labelled Nota de Crédito. Cancelado is converted to bit.
            query.AppendLine("MonedaSAT,VersionSAT,FormaDePagoSAT,MetodoDePagoSAT, cast((0) as bit) as Marcar,OrigenSAT AS Origen, convert(bit, CanceladoSAT) as Cancelado, case when TipoComprobanteSAT='ingreso' then 'Factura' when TipoComprobanteSAT = 'pago' then 'Pago' when TipoComprobanteSAT = 'trasaldo' then 'Traslado' else  'Nota de Crédito' end as TipoComprobante");
            query.AppendLine("into #auditanet");
            query.AppendLine("from #fact_auditanet fa inner join gMaestraSAT GMS on fa.NUM_DOC = GMS.NUM_DOC");
            query.AppendLine("");
            query.AppendLine("--Paso 5.Guardar en una tabla temporal todos los datos de las facturas encontradas en guardata");
            // Columns are aliased to the auditanet names and kept in the same count and order,
            // because Paso 6 inserts g.* into #auditanet by position; adding or moving a column in
            // one SELECT without the other breaks that insert.
            query.AppendLine("select cast((0) as bit) as IsAuditaNet, cast((1) as bit) as IsGuardata, GM.NUM_DOC, Serie as SerieSAT, Folio as FolioSAT, FechaFacturacion as FechaFacturacionSAT, FechaTimbrado as FechaTimbradoSAT, case Origen when 'Proveedores' then RFCEmisor else RFCReceptor end as RFC, case Origen when 'Proveedores' then RazonSocialEmisor else RazonSocialReceptor end as RazonSocialReceptorSAT,UUID as UUIDSAT, Descuento as DescuentoSAT,");
            query.AppendLine("case when TipoComprobante = 'ingreso' then case when Moneda = 'MXN' or isnull(TipoCambio,0)= 0 then Total else Total* TipoCambio end  else case when Moneda = 'MXN'or isnull(TipoCambio,0)= 0 then Total *-1 else Total* TipoCambio *-1 end end as TotalSAT,");
            query.AppendLine("Moneda, Version, FormaDePago, MetodoDePago, cast((0) as bit) as Marcar, GM.Origen AS Origen, Convert(bit, Cancelado) as Cancelado, case when TipoComprobante='ingreso' then 'Factura' when TipoComprobante = 'pago' then 'Pago' when TipoComprobante = 'trasaldo' then 'Traslado' else  'Nota de Crédito' end as TipoComprobante");
            query.AppendLine("into #guardata");
            query.AppendLine("from #fact_guardata fg inner join @gMaestra GM on fg.num_doc = GM.num_doc");
            query.AppendLine("");
            query.AppendLine("--Paso 5.5 Actualiza los registros que si están en auditanet  también en guardata...");
            // Rows present in both sources are matched by UUID and flagged IsGuardata = 1 while
            // keeping the auditanet values.
            query.AppendLine("update #auditanet set IsGuardata = 1 from #guardata where #auditanet.UUIDSAT = #guardata.UUIDSAT;");
            query.AppendLine("");
            query.AppendLine("--Paso 6.Agregar a la tabla temporal de auditanet, los datos de las facturas que se encuentran solo en guardata");
            // The anti-join adds only gMaestra rows whose UUID has no auditanet row, so an invoice
            // in both sources appears once, from auditanet. Duplicates inside a single source are
            // not merged.
            query.AppendLine("insert into #auditanet select g.* from #guardata g left outer join #auditanet a  on g.UUIDSAT = a.UUIDSAT where a.UUIDSAT is null");
            query.AppendLine("");
            query.AppendLine("--Paso 7.Obtener todos los datos de la tabla temporal #auditanet");
            query.AppendLine("select *from #auditanet	--2057835");
            query.AppendLine("");
            query.AppendLine("--Paso 8.Eliminar las tablas temporales");
            query.AppendLine("drop table #rfcsproveedores");
            query.AppendLine("drop table #rfcsclientes");
            query.AppendLine("drop table #fact_auditanet");
            query.AppendLine("drop table #fact_guardata");
            query.AppendLine("drop table #auditanet");
            query.AppendLine("drop table #guardata");

            // Every @gMaestra occurrence is replaced textually by HeaderTableNamegMaestra before
            // the batch is returned.
            return query.ToString().Replace("@gMaestra", HeaderTableNamegMaestra);
        }

        /// <summary>
        /// A leaner variant of the related-invoice query that executes immediately. CurrentArticle
        /// 0 reads RFCs from BookName, any other value from BookName2; Origin selects which origins
        /// feed #tmpRFC. Unlike GetRelatedinvoicesScript it has no single-RFC filter, no Paso 5.5
        /// flag update, omits Cancelado and TipoComprobante, and takes RFC straight from the
        /// matching temp table.
        /// </summary>
        public DataTable GetRelatedInvoicesCallBack(int CurrentArticle, int Origin)
        {
            var RFC = string.Empty;
            var BookNameHeader = string.Empty;
            var BookNameHeaderDigitalizador = string.Empty;
            var BookNameHeaderTable = string.Empty;
            var BookNameHeaderTableRFC = string.Empty;
            DataTable dt = null;
            try
            {
                // Origen ' Clientes , Proveedores

                StringBuilder query = new StringBuilder();
                CLS_MAESTRA MAESTRA = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
                HeaderTableNamegMaestra = MAESTRA.GetHeaderTableName(BookNamegMaestra);
                BookNameHeaderTableRFC = CurrentArticle == 0 ? MAESTRA.GetHeaderTableName(BookName) : MAESTRA.GetHeaderTableName(BookName2);

                var wOrigin = string.Empty;


                query.AppendLine("");

                query.AppendLine("--Paso 1.Poner en tablas temporales a todos los rfcs encotrados en el artículo 69");
                // Origin only decides which RFCs enter #tmpRFC; the enum gives the numeric
                // mapping.
                switch((OriginType)Origin)
                {
                    case OriginType.All:
                        query.AppendLine(string.Format("select distinct rfc into #tmpRFC from {0} where num_doc>0 and Origen in('Proveedores','Clientes')", BookNameHeaderTableRFC));
                        break;
                    case OriginType.Suppliers:
                        query.AppendLine(string.Format("select distinct rfc into #tmpRFC from {0} where num_doc>0 and Origen = 'Proveedores'", BookNameHeaderTableRFC));
                        break;
                    case OriginType.Clients:
                        query.AppendLine(string.Format("select distinct rfc into #tmpRFC from {0} where num_doc>0 and Origen = 'Clientes'", BookNameHeaderTableRFC));
                        break;
                }
                query.AppendLine("--Paso 2.Poner en una tabla temporal los num_docs de las facturas de auditanet relacionadas a los rfcs encontrados");
                // Every RFC in #tmpRFC is tried both as issuer of supplier invoices and as
                // receiver of client invoices, whatever origin put it there, so with Origin
                // Suppliers an RFC can still bring in client invoices.
                query.AppendLine("select r.RFC, GMS.NUM_DOC into #fact_auditanet from #tmpRFC r inner join gMaestraSAT GMS on r.RFC = GMS.RFCEmisorSAT where GMS.NUM_DOC>0 and GMS.OrigenSAT='Proveedores'");
                query.AppendLine("insert into #fact_auditanet select r.RFC, GMS.NUM_DOC from #tmpRFC r inner join gMaestraSAT GMS on r.RFC = GMS.RFCReceptorSAT where GMS.NUM_DOC>0 and GMS.OrigenSAT='Clientes'");
                query.AppendLine("--Paso 3.Poner en una tabla temporal los num_docs de las facturas de guardata relacionadas a los rfcs encontrados");
                // The gMaestra table name is concatenated directly into the text here instead of
                // going through a placeholder.
                query.AppendLine("select r.RFC, GM.NUM_DOC into #fact_guardata from #tmpRFC r inner join " + HeaderTableNamegMaestra + " GM on r.RFC = GM.RFCEmisor where GM.NUM_DOC>0 and GM.Origen='Proveedores'");
                query.AppendLine("insert into #fact_guardata select r.RFC, GM.NUM_DOC from #tmpRFC r inner join " + HeaderTableNamegMaestra + " GM on r.RFC = GM.RFCReceptor where GM.NUM_DOC>0 and GM.Origen='Clientes'");
                query.AppendLine("--Paso 4.Guardar en una tabla temporal todos los datos de las facturas encontradas en auditanet");
                // RazonSocialEmisorSAT is taken as stored regardless of origin, unlike the
                // origin-based choice in GetRelatedinvoicesScript; the column list is also
                // shorter, so results of the two methods do not share a schema.
                query.AppendLine("select cast((1) as bit) as IsAuditaNet, cast((0) as bit) as IsGuardata, GMS.NUM_DOC, SerieSAT, FolioSAT, FechaFacturacionSAT, FechaTimbradoSAT, fa.RFC, RazonSocialEmisorSAT,UUIDSAT,DescuentoSAT,");
                query.AppendLine("case when TipoComprobanteSAT = 'ingreso' then case when MonedaSAT = 'MXN' or isnull(TipoCambioSAT,0)= 0 then TotalSAT else TotalSAT* TipoCambioSAT end  else case when MonedaSAT = 'MXN'or isnull(TipoCambioSAT,0)= 0 then TotalSAT *-1 else TotalSAT* TipoCambioSAT *-1 end end as TotalSAT,");
                query.AppendLine("MonedaSAT,VersionSAT,FormaDePagoSAT,MetodoDePagoSAT, cast((0) as bit) as Marcar,OrigenSAT AS Origen ");
                query.AppendLine("into #auditanet");
                query.AppendLine("from #fact_auditanet fa inner join gMaestraSAT GMS on fa.NUM_DOC = GMS.NUM_DOC");
                query.AppendLine("--Paso 5.Guardar en una tabla temporal todos los datos de las facturas encontradas en guardata");
                // Must stay column-for-column aligned with the Paso 4 SELECT for the positional
                // insert in Paso 6.
                query.AppendLine("select cast((0) as bit) as IsAuditaNet, cast((1) as bit) as IsGuardata, GM.NUM_DOC, Serie as SerieSAT, Folio as FolioSAT, FechaFacturacion as FechaFacturacionSAT, FechaTimbrado as FechaTimbradoSAT, fg.RFC, RazonSocialReceptor as RazonSocialReceptorSAT,UUID as UUIDSAT, Descuento as DescuentoSAT,");
                query.AppendLine("case when TipoComprobante = 'ingreso' then case when Moneda = 'MXN' or isnull(TipoCambio,0)= 0 then Total else Total* TipoCambio end  else case when Moneda = 'MXN'or isnull(TipoCambio,0)= 0 then Total *-1 else Total* TipoCambio *-1 end end as TotalSAT,");
                query.AppendLine("Moneda, Version, FormaDePago, MetodoDePago, cast((0) as bit) as Marcar, GM.Origen AS Origen");
                query.AppendLine("into #guardata");
                query.AppendLine("from #fact_guardata fg inner join " + HeaderTableNamegMaestra + " GM on fg.num_doc = GM.num_doc");

                query.AppendLine("--Paso 6.Agregar a la tabla temporal de auditanet, los datos de las facturas que se encuentran solo en guardata");
                query.AppendLine("insert into #auditanet select g.* from #guardata g left outer join #auditanet a  on g.UUIDSAT = a.UUIDSAT where a.UUIDSAT is null");
                query.AppendLine("--Paso 7.Obtener todos los datos de la tabla temporal #auditanet");
                query.AppendLine("select *from #auditanet	--2057835");
                query.AppendLine("--Paso 8.Eliminar las tablas temporales");
                query.AppendLine("drop table #tmpRFC");
                query.AppendLine("drop table #fact_auditanet");
                query.AppendLine("drop table #fact_guardata");
                query.AppendLine("drop table #auditanet");
                query.AppendLine("drop table #guardata");

                // The batch is logged before execution so a failing batch still leaves its text in
                // the event log; 999 is passed as SqlHelper's third argument.
                WriteToBitacora(query.ToString());
                dt = SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, 999);
                return dt;
            }
            catch (Exception ex)
            {
                // The error prefix names GetRelatedInvoices, so errors from this method and from
                // GetRelatedInvoices read the same.
                throw new Exception(string.Format("CLS_Articulo69DAL.GetRelatedInvoices: {0}", ex.Message));
            }
        }


        /// <summary>
        /// Prefixes the current user's login and appends to the event log. Any failure, including a
        /// null global user, is swallowed so logging never interrupts the query that follows.
        /// </summary>
        private void WriteToBitacora(string _msj)
        {
            try
            {
                _msj = string.Format("{0} {1}", PROCNASA.GLOBAL.gUsuario.Login, _msj);
                PROCNASA.BusinessLayer.CLS_EventLog.AppendToLogFile(_msj);
            }
            catch
            { }
        }

        /// <summary>
        /// Doubles each single quote so text can sit inside a '...' literal. Example: O'Neil
        /// becomes O''Neil. It does nothing for text placed outside quotes, and null passes through
        /// as null.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Produces one quoted literal: trims, removes one surrounding pair of quotes and
        /// un-doubles inner quotes, then re-escapes and re-wraps, so quoted and unquoted input end
        /// the same. Example: input AB'C and input 'AB''C' both return 'AB''C'; null or blank
        /// returns ''.
        /// </summary>
        private static string ToSqlLiteral(string value)
        {
            string item = (value ?? string.Empty).Trim();
            if (item.Length >= 2 && item[0] == '\'' && item[item.Length - 1] == '\'')
                item = item.Substring(1, item.Length - 2).Replace("''", "'");
            return "'" + EscapeSql(item) + "'";
        }

        /// <summary>
        /// Turns a comma-separated string into a list of literals for IN (...). Example: 12,15
        /// gives '12','15'. Null or empty yields '' so IN ('') matches only empty values. Splitting
        /// is purely on commas, so an item cannot itself contain one.
        /// </summary>
        private static string ToSqlList(string values)
        {
            if (string.IsNullOrEmpty(values)) return "''";
            return string.Join(",", values.Split(',').Select(ToSqlLiteral));
        }

        /// <summary>
        /// Wraps a column name in brackets, stripping one existing pair and doubling inner closing
        /// brackets. Example: FechaInicial and [FechaInicial] both give [FechaInicial]; a]b gives
        /// [a]]b].
        /// </summary>
        private static string ToSqlIdentifier(string name)
        {
            string item = (name ?? string.Empty).Trim();
            if (item.Length >= 2 && item[0] == '[' && item[item.Length - 1] == ']')
                item = item.Substring(1, item.Length - 2).Replace("]]", "]");
            return "[" + item.Replace("]", "]]") + "]";
        }

        /// <summary>
        /// Maps one row of the RFC book to CLS_Articulo69Info. The row must contain every column
        /// read here, because the DataRow indexer throws for a missing column; a DBNull value
        /// leaves the property at its default. IsArticulo69 is cast directly, so that column must
        /// hold a bool. Any exception is rethrown as a plain Exception with the same message.
        /// </summary>
        public CLS_Articulo69Info GetEntityObject(DataRow row)
        {
            CLS_Articulo69Info entityInfo = new CLS_Articulo69Info();
            try
            {
                if (row["NUM_DOC"] != System.DBNull.Value)
                    entityInfo.Id = Convert.ToInt32(row["NUM_DOC"]);
                if (row["RFC"] != System.DBNull.Value)
                    entityInfo.RFC = row["RFC"].ToString();
                if (row["RazonSocial"] != System.DBNull.Value)
                    entityInfo.RazonSocial = row["RazonSocial"].ToString();
                if (row["IsArticulo69"] != System.DBNull.Value)
                    entityInfo.IsArticulo69 = (bool)row["IsArticulo69"];
                if (row["Tipo"] != System.DBNull.Value)
                    entityInfo.Tipo = row["Tipo"].ToString();
                if (row["EstatusInvestigacion"] != System.DBNull.Value)
                    entityInfo.EstatusInvestigacion = row["EstatusInvestigacion"].ToString();
                if (row["Message"] != System.DBNull.Value)
                    entityInfo.Message = row["Message"].ToString();
                if (row["Persona"] != System.DBNull.Value)
                    entityInfo.Persona = row["Persona"].ToString();
                // The else binds to the inner if: a DBNull date keeps its default, a non-null
                // value whose text is empty becomes DateTime.MinValue, and anything else goes
                // through Convert.ToDateTime.
                if (row["FechaInicial"] != System.DBNull.Value)
                    if (!string.IsNullOrEmpty(row["FechaInicial"].ToString()))
                        entityInfo.FechaInicial = Convert.ToDateTime(row["FechaInicial"]);
                    else
                        entityInfo.FechaInicial = DateTime.MinValue;
                if (row["FechaPublicacion"] != System.DBNull.Value)
                    if (!string.IsNullOrEmpty(row["FechaPublicacion"].ToString()))
                        entityInfo.FechaPublicacion = Convert.ToDateTime(row["FechaPublicacion"]);
                    else
                        entityInfo.FechaPublicacion = DateTime.MinValue;
                if (row["Origen"] != System.DBNull.Value)
                    entityInfo.Origen = row["Origen"].ToString();


                return entityInfo;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }

        }
        /// <summary>
        /// Loads one active record by NUM_DOC. Returns null when the book has no table, or the id
        /// matches nothing or only a soft-deleted row; the id is an int, so it is formatted into
        /// the query without quoting.
        /// </summary>
        public CLS_Articulo69Info GetEntityObject(int id)
        {
            try
            {
                CLS_Articulo69Info sourceObject = new CLS_Articulo69Info();
                CLS_MAESTRA MAESTRA = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
                string headerTableName = MAESTRA.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(headerTableName))
                {
                    string query = string.Format(@"select * from {0} where (num_doc >0) and (num_doc ={1})", headerTableName, id);
                    DataTable dt = SqlHelper.ExecuteDatatable(query, ConnectionString);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        sourceObject = GetEntityObject(dt.Rows[0]);
                        return sourceObject;
                    }
                    else
                    {
                        return null;
                    }
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Inserts through Functions.InsertinBook by field name and returns its result, or 0 when
        /// the object is null or the book table cannot be resolved. RazonSocial.ToString() throws
        /// when RazonSocial is null. The boolean is sent as the text 1 or 0 and dates as
        /// DateTime.ToString() under the current culture.
        /// </summary>
        public int Insert(CLS_Articulo69Info Articulo69Info)
        {
            try
            {
                if (Articulo69Info != null)
                {
                    List<CLS_FieldValues> llistOfValues = new List<CLS_FieldValues>();

                    llistOfValues.Add(new CLS_FieldValues("RFC", Articulo69Info.RFC, ModEnums.FieldType.String));
                    llistOfValues.Add(new CLS_FieldValues("RazonSocial", Articulo69Info.RazonSocial.ToString(), ModEnums.FieldType.String));
                    llistOfValues.Add(new CLS_FieldValues("IsArticulo69", (Convert.ToBoolean(Articulo69Info.IsArticulo69) ? 1 : 0).ToString(), ModEnums.FieldType.Bool));
                    llistOfValues.Add(new CLS_FieldValues("Tipo", Articulo69Info.Tipo, ModEnums.FieldType.String));
                    llistOfValues.Add(new CLS_FieldValues("EstatusInvestigacion", Articulo69Info.EstatusInvestigacion, ModEnums.FieldType.String));
                    llistOfValues.Add(new CLS_FieldValues("Message", Articulo69Info.Message, ModEnums.FieldType.String));
                    llistOfValues.Add(new CLS_FieldValues("Persona", Articulo69Info.Persona, ModEnums.FieldType.String));
                    llistOfValues.Add(new CLS_FieldValues("FechaInicial", Articulo69Info.FechaInicial.ToString(), ModEnums.FieldType.Date));
                    llistOfValues.Add(new CLS_FieldValues("FechaPublicacion", Articulo69Info.FechaPublicacion.ToString(), ModEnums.FieldType.Date));
                    llistOfValues.Add(new CLS_FieldValues("FechaListaSAT", Articulo69Info.FechaListaSAT.ToString(), ModEnums.FieldType.Date));
                    llistOfValues.Add(new CLS_FieldValues("FechaActualizacionLista", Articulo69Info.FechaActualizacionLista.ToString(), ModEnums.FieldType.Date));
                    llistOfValues.Add(new CLS_FieldValues("FechaValidacionRFC", Articulo69Info.FechaValidacionRFC.ToString(), ModEnums.FieldType.Date));
                    llistOfValues.Add(new CLS_FieldValues("Origen", Articulo69Info.Origen, ModEnums.FieldType.String));

                    CLS_MAESTRA MAESTRA = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
                    // Only confirms that the book resolves; InsertinBook itself receives the book
                    // name, not the table name.
                    HeaderTableName = MAESTRA.GetHeaderTableName(BookName);

                    if (!string.IsNullOrEmpty(HeaderTableName))
                        return Functions.InsertinBook(BookName, llistOfValues, null, ConnectionString);
                }
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
            return 0;
        }
        /// <summary>
        /// Same insert fed from a DataRow that must contain every listed column. DBNull cells
        /// become empty strings through ToString(), but a DBNull IsArticulo69 makes
        /// Convert.ToBoolean throw InvalidCastException.
        /// </summary>
        public int Insert(DataRow nRow)
        {
            try
            {
                if (nRow != null)
                {
                    List<CLS_FieldValues> llistOfValues = new List<CLS_FieldValues>();

                    llistOfValues.Add(new CLS_FieldValues("RFC", nRow["RFC"].ToString(), ModEnums.FieldType.String));
                    llistOfValues.Add(new CLS_FieldValues("RazonSocial", nRow["RazonSocial"].ToString(), ModEnums.FieldType.String));
                    llistOfValues.Add(new CLS_FieldValues("IsArticulo69", (Convert.ToBoolean(nRow["IsArticulo69"]) ? 1 : 0).ToString(), ModEnums.FieldType.Bool));
                    llistOfValues.Add(new CLS_FieldValues("Tipo", nRow["Tipo"].ToString(), ModEnums.FieldType.String));
                    llistOfValues.Add(new CLS_FieldValues("EstatusInvestigacion", nRow["EstatusInvestigacion"].ToString(), ModEnums.FieldType.String));
                    llistOfValues.Add(new CLS_FieldValues("Message", nRow["Message"].ToString(), ModEnums.FieldType.String));
                    llistOfValues.Add(new CLS_FieldValues("Persona", nRow["Persona"].ToString(), ModEnums.FieldType.String));
                    llistOfValues.Add(new CLS_FieldValues("FechaInicial", nRow["FechaInicial"].ToString(), ModEnums.FieldType.Date));
                    llistOfValues.Add(new CLS_FieldValues("FechaPublicacion", nRow["FechaPublicacion"].ToString(), ModEnums.FieldType.Date));

                    llistOfValues.Add(new CLS_FieldValues("FechaListaSAT", nRow["FechaListaSAT"].ToString(), ModEnums.FieldType.Date));
                    llistOfValues.Add(new CLS_FieldValues("FechaActualizacionLista", nRow["FechaActualizacionLista"].ToString(), ModEnums.FieldType.Date));
                    llistOfValues.Add(new CLS_FieldValues("FechaValidacionRFC", nRow["FechaValidacionRFC"].ToString(), ModEnums.FieldType.Date));

                    llistOfValues.Add(new CLS_FieldValues("Origen", nRow["Origen"].ToString(), ModEnums.FieldType.String));

                    CLS_MAESTRA MAESTRA = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
                    HeaderTableName = MAESTRA.GetHeaderTableName(BookName);

                    if (!string.IsNullOrEmpty(HeaderTableName))
                        return Functions.InsertinBook(BookName, llistOfValues, null, ConnectionString);
                }
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
            return 0;
        }
        /// <summary>
        /// Updates the record whose NUM_DOC equals Articulo69Info.Id through
        /// Functions.UpdateinBook. This overload sends ten fields and does not send FechaListaSAT,
        /// FechaActualizacionLista or FechaValidacionRFC; the DataRow overload sends all thirteen.
        /// Returns int.MinValue when the object is null or the table is missing.
        /// </summary>
        public int Update(CLS_Articulo69Info Articulo69Info)
        {
            try
            {
                if (Articulo69Info != null)
                {
                    List<CLS_FieldValues> llistOfValues = new List<CLS_FieldValues>();

                    llistOfValues.Add(new CLS_FieldValues("RFC", Articulo69Info.RFC, ModEnums.FieldType.String));
                    llistOfValues.Add(new CLS_FieldValues("RazonSocial", Articulo69Info.RazonSocial.ToString(), ModEnums.FieldType.String));
                    llistOfValues.Add(new CLS_FieldValues("IsArticulo69", (Convert.ToBoolean(Articulo69Info.IsArticulo69) ? 1 : 0).ToString(), ModEnums.FieldType.Bool));
                    llistOfValues.Add(new CLS_FieldValues("Tipo", Articulo69Info.Tipo, ModEnums.FieldType.String));
                    llistOfValues.Add(new CLS_FieldValues("EstatusInvestigacion", Articulo69Info.EstatusInvestigacion, ModEnums.FieldType.String));
                    llistOfValues.Add(new CLS_FieldValues("Message", Articulo69Info.Message, ModEnums.FieldType.String));
                    llistOfValues.Add(new CLS_FieldValues("Persona", Articulo69Info.Persona, ModEnums.FieldType.String));
                    llistOfValues.Add(new CLS_FieldValues("FechaInicial", Articulo69Info.FechaInicial.ToString(), ModEnums.FieldType.Date));
                    llistOfValues.Add(new CLS_FieldValues("FechaPublicacion", Articulo69Info.FechaPublicacion.ToString(), ModEnums.FieldType.Date));
                    llistOfValues.Add(new CLS_FieldValues("Origen", Articulo69Info.Origen, ModEnums.FieldType.String));

                    CLS_MAESTRA MAESTRA = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
                    HeaderTableName = MAESTRA.GetHeaderTableName(BookName);

                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        return Functions.UpdateinBook(BookName, llistOfValues, null, Articulo69Info.Id, ConnectionString);
                    }
                }
                return int.MinValue;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// The key comes from the row's ID column, which the list queries return as the alias of
        /// num_doc; a DBNull or non-numeric ID makes Convert.ToInt32 throw.
        /// </summary>
        public int Update(DataRow nRow)
        {
            try
            {
                if (nRow != null)
                {
                    List<CLS_FieldValues> llistOfValues = new List<CLS_FieldValues>();

                    llistOfValues.Add(new CLS_FieldValues("RFC", nRow["RFC"].ToString(), ModEnums.FieldType.String));
                    llistOfValues.Add(new CLS_FieldValues("RazonSocial", nRow["RazonSocial"].ToString(), ModEnums.FieldType.String));
                    llistOfValues.Add(new CLS_FieldValues("IsArticulo69", (Convert.ToBoolean(nRow["IsArticulo69"]) ? 1 : 0).ToString(), ModEnums.FieldType.Bool));
                    llistOfValues.Add(new CLS_FieldValues("Tipo", nRow["Tipo"].ToString(), ModEnums.FieldType.String));
                    llistOfValues.Add(new CLS_FieldValues("EstatusInvestigacion", nRow["EstatusInvestigacion"].ToString(), ModEnums.FieldType.String));
                    llistOfValues.Add(new CLS_FieldValues("Message", nRow["Message"].ToString(), ModEnums.FieldType.String));
                    llistOfValues.Add(new CLS_FieldValues("Persona", nRow["Persona"].ToString(), ModEnums.FieldType.String));
                    llistOfValues.Add(new CLS_FieldValues("FechaInicial", nRow["FechaInicial"].ToString(), ModEnums.FieldType.Date));
                    llistOfValues.Add(new CLS_FieldValues("FechaPublicacion", nRow["FechaPublicacion"].ToString(), ModEnums.FieldType.Date));

                    llistOfValues.Add(new CLS_FieldValues("FechaListaSAT", nRow["FechaListaSAT"].ToString(), ModEnums.FieldType.Date));
                    llistOfValues.Add(new CLS_FieldValues("FechaActualizacionLista", nRow["FechaActualizacionLista"].ToString(), ModEnums.FieldType.Date));
                    llistOfValues.Add(new CLS_FieldValues("FechaValidacionRFC", nRow["FechaValidacionRFC"].ToString(), ModEnums.FieldType.Date));
                    llistOfValues.Add(new CLS_FieldValues("Origen", nRow["Origen"].ToString(), ModEnums.FieldType.String));

                    CLS_MAESTRA MAESTRA = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
                    HeaderTableName = MAESTRA.GetHeaderTableName(BookName);

                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        return Functions.UpdateinBook(BookName, llistOfValues, null, Convert.ToInt32(nRow["ID"]), ConnectionString);
                    }
                }
                return int.MinValue;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Soft delete: NUM_DOC is negated, so readers that filter num_doc &gt; 0 hide the row
        /// while it stays in the table. Repeating the call with the same id matches nothing, since
        /// the row now holds -id. The result is ExecuteScalar's value for an UPDATE passed to
        /// Convert.ToInt32, which turns null into 0; int.MinValue means the table was not found.
        /// </summary>
        public int Delete(int id)
        {
            try
            {
                CLS_MAESTRA MAESTRA = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
                HeaderTableName = MAESTRA.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    string query = String.Format(@"UPDATE {0} SET NUM_DOC = (NUM_DOC * -1) WHERE NUM_DOC = {1};", HeaderTableName, id);
                    return Convert.ToInt32(SqlHelper.ExecuteScalar(query, ConnectionString));
                }
                return int.MinValue;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Returns one row per RFC and origin with an attachment flag. The batch loads the active
        /// rows into #Articulo69, then for RFCs appearing more than once keeps a single row per RFC
        /// and origin and deletes the rest. It reads the table by its literal name RFCArticulo69;
        /// HeaderTableName only decides whether the batch runs. Returns an empty DataTable when the
        /// book is missing.
        /// </summary>
        public DataTable GetListaRFC()
        {
            DataTable dt = new DataTable();
            StringBuilder query = new StringBuilder();
            try
            {
                CLS_MAESTRA MAESTRA = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
                HeaderTableName = MAESTRA.GetHeaderTableName(BookName);
                string HeaderTableNameDigitalizador = MAESTRA.GetHeaderTableName("Digitalizador_Articulo69");
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // Adjunto marks RFCs with at least one active document of TipoArticulo 0 in
                    // the Digitalizador_Articulo69 book.
                    query.AppendLine("create table #DocDi (RFC Nvarchar(30),Adjunto BIT)");
                    query.AppendLine("insert into #DocDi(RFC, Adjunto) ");
                    query.AppendLine(string.Format("select distinct RFC,CAST(1 as bit) from {0} where NUM_DOC > 0 and TipoArticulo = 0", HeaderTableNameDigitalizador));
                    query.AppendLine("");
                    query.AppendLine("create table #Articulo69 (ID int,RFC nvarchar(30),RazonSocial nvarchar(2000),Tipo nvarchar(50),IsArticulo69 bit,EstatusInvestigacion nvarchar(150),[Message] nvarchar(max),Persona nvarchar(1000),FechaInicial nvarchar(100),FechaPublicacion nvarchar(100),Origen nvarchar(50),Marcar Bit, Adjuntos BIT)");
                    query.AppendLine("");
                    query.AppendLine("insert into #Articulo69 ");
                    query.AppendLine("select A69.num_doc,A69.rfc,A69.RazonSocial,A69.Tipo,A69.IsArticulo69,");
                    query.AppendLine("A69.EstatusInvestigacion,A69.[Message],A69.Persona,A69.FechaInicial,A69.FechaPublicacion,A69.Origen,0,Dc.Adjunto");
                    query.AppendLine("from RFCArticulo69 A69");
                    // The collate clause forces a case-insensitive comparison between the two RFC
                    // columns whatever their own collations; RFCs without documents get a null
                    // Adjuntos.
                    query.AppendLine("left outer join  #DocDi Dc on A69.RFC collate SQL_Latin1_General_CP1_CI_AS =Dc.RFC ");
                    query.AppendLine("where num_doc > 0");
                    query.AppendLine("");
                    query.AppendLine("-- RFCs duplicados");
                    // For each RFC with more than one row, one group per origin with its greatest
                    // FechaInicial. FechaInicial is nvarchar in #Articulo69, so max compares text,
                    // not dates.
                    query.AppendLine("select rfc, origen, max(fechainicial) as FechaInicial into #Duplicados from #Articulo69 ");
                    query.AppendLine("where rfc in (SELECT RFC FROM #Articulo69 GROUP BY RFC HAVING COUNT(RFC)>1) group by rfc, origen");
                    query.AppendLine("");
                    query.AppendLine(" -- Registros que salvaremos, la fecha de inicio mas reciente de la publicacion");
                    query.AppendLine("select d.rfc, d.origen, d.fechainicial, a.Id");
                    query.AppendLine("into #Salvados");
                    // Picks one surviving ID per group: an arbitrary row (top 1 without order)
                    // among those whose FechaInicial equals the group maximum. The left join keeps
                    // the group even when no row matches, leaving Id null.
                    query.AppendLine("from #Duplicados d left outer join #Articulo69 a on (a.rfc = d.rfc and a.Origen = d.Origen and a.FechaInicial = a.FechaInicial and a.Id in (select top 1 x.id from #Articulo69 x where x.rfc = d.RFC and x.Origen = d.Origen and x.FechaInicial = d.FechaInicial))");
                    query.AppendLine("order by d.RFC, d.Origen, d.FechaInicial");
                    query.AppendLine("");
                    query.AppendLine("-- Boramos los registros duplicados");
                    // Deletes rows of multi-row RFCs that were not saved. Example: RFC A with id 5
                    // (Clientes, older date), id 7 (Clientes, newer date) and id 9 (Proveedores)
                    // forms groups A/Clientes and A/Proveedores, saves 7 and 9, and deletes 5. If
                    // any saved Id is null, NOT IN is unknown for every row and nothing is
                    // deleted.
                    query.AppendLine("delete #Articulo69");
                    query.AppendLine("where RFC in (SELECT a.RFC FROM #Articulo69 a GROUP BY a.RFC HAVING COUNT(a.RFC)>1)");
                    query.AppendLine("and ID not in (select s.Id from #Salvados s)");
                    query.AppendLine("");
                    query.AppendLine("-- Resultado Final...");
                    // The text dates are cast to date here, so each stored value must convert
                    // under the session's date settings or the whole batch fails.
                    query.AppendLine("select ID, RFC, RazonSocial, Tipo, IsArticulo69, EstatusInvestigacion,[Message], Persona, cast((FechaInicial) as date) as FechaInicial, cast((FechaPublicacion) as date) as FechaPublicacion, Origen, Marcar, Adjuntos  from #Articulo69 ");
                    query.AppendLine("order by RFC");
                    query.AppendLine("");

                    query.AppendLine("drop table #Articulo69");
                    query.AppendLine("drop table #DocDi");
                    query.AppendLine("drop table #Duplicados ");
                    query.AppendLine("drop table #Salvados");
                    // The batch runs as one command because the temp tables live only for this
                    // session; 999 is SqlHelper's third argument.
                    return dt = SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, 999);
                }
                return dt;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Same deduplication as GetListaRFC, additionally carrying FechaListaSAT,
        /// FechaActualizacionLista and FechaValidacionRFC as uncast text.
        /// </summary>
        public DataTable GetLista_RFC()
        {
            DataTable dt = new DataTable();
            StringBuilder query = new StringBuilder();
            try
            {
                CLS_MAESTRA MAESTRA = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
                HeaderTableName = MAESTRA.GetHeaderTableName(BookName);
                string HeaderTableNameDigitalizador = MAESTRA.GetHeaderTableName("Digitalizador_Articulo69");
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    query.AppendLine("create table #DocDi (RFC Nvarchar(30),Adjunto BIT)");
                    query.AppendLine("insert into #DocDi(RFC, Adjunto) ");
                    query.AppendLine(string.Format("select distinct RFC,CAST(1 as bit) from {0} where NUM_DOC > 0 and TipoArticulo = 0", HeaderTableNameDigitalizador));
                    query.AppendLine("");
                    query.AppendLine("create table #Articulo69 (ID int,RFC nvarchar(30),RazonSocial nvarchar(2000),Tipo nvarchar(50),IsArticulo69 bit,EstatusInvestigacion nvarchar(150),[Message] nvarchar(max),Persona nvarchar(1000),FechaInicial nvarchar(100),FechaPublicacion nvarchar(100),Origen nvarchar(50),Marcar Bit, Adjuntos BIT, FechaListaSAT nvarchar(100), FechaActualizacionLista nvarchar(100), FechaValidacionRFC nvarchar(100))");
                    query.AppendLine("");
                    query.AppendLine("insert into #Articulo69 ");
                    query.AppendLine("select A69.num_doc,A69.rfc,A69.RazonSocial,A69.Tipo,A69.IsArticulo69,");
                    query.AppendLine("A69.EstatusInvestigacion,A69.[Message],A69.Persona,A69.FechaInicial,A69.FechaPublicacion,A69.Origen,0,Dc.Adjunto, A69.FechaListaSAT, A69.FechaActualizacionLista, A69.FechaValidacionRFC ");
                    query.AppendLine("from RFCArticulo69 A69");
                    query.AppendLine("left outer join  #DocDi Dc on A69.RFC collate SQL_Latin1_General_CP1_CI_AS =Dc.RFC ");
                    query.AppendLine("where num_doc > 0");
                    query.AppendLine("");
                    query.AppendLine("-- RFCs duplicados");
                    query.AppendLine("select rfc, origen, max(fechainicial) as FechaInicial into #Duplicados from #Articulo69 ");
                    query.AppendLine("where rfc in (SELECT RFC FROM #Articulo69 GROUP BY RFC HAVING COUNT(RFC)>1) group by rfc, origen");
                    query.AppendLine("");
                    query.AppendLine(" -- Registros que salvaremos, la fecha de inicio mas reciente de la publicacion");
                    query.AppendLine("select d.rfc, d.origen, d.fechainicial, a.Id");
                    query.AppendLine("into #Salvados");
                    query.AppendLine("from #Duplicados d left outer join #Articulo69 a on (a.rfc = d.rfc and a.Origen = d.Origen and a.FechaInicial = a.FechaInicial and a.Id in (select top 1 x.id from #Articulo69 x where x.rfc = d.RFC and x.Origen = d.Origen and x.FechaInicial = d.FechaInicial))");
                    query.AppendLine("order by d.RFC, d.Origen, d.FechaInicial");
                    query.AppendLine("");
                    query.AppendLine("-- Boramos los registros duplicados");
                    query.AppendLine("delete #Articulo69");
                    query.AppendLine("where RFC in (SELECT a.RFC FROM #Articulo69 a GROUP BY a.RFC HAVING COUNT(a.RFC)>1)");
                    query.AppendLine("and ID not in (select s.Id from #Salvados s)");
                    query.AppendLine("");
                    query.AppendLine("-- Resultado Final...");
                    query.AppendLine("select ID, RFC, RazonSocial, Tipo, IsArticulo69, EstatusInvestigacion,[Message], Persona, cast((FechaInicial) as date) as FechaInicial, cast((FechaPublicacion) as date) as FechaPublicacion, Origen, Marcar, Adjuntos, FechaListaSAT, FechaActualizacionLista, FechaValidacionRFC  from #Articulo69 ");
                    query.AppendLine("order by RFC");
                    query.AppendLine("");
                    query.AppendLine("drop table #Articulo69");
                    query.AppendLine("drop table #DocDi");
                    query.AppendLine("drop table #Duplicados ");
                    query.AppendLine("drop table #Salvados");

                    return dt = SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, 999);
                }
                return dt;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns one row per RFC: the row with the highest ID among that RFC's active rows,
        /// whatever its origin. JustNew keeps only rows whose FHA_ALTA falls on the server's
        /// current date. The batch text is written to RFCUnicos.txt in the current directory before
        /// it runs.
        /// </summary>
        public DataTable GetListaRFC2(bool JustNew = false)
        {
            DataTable dt = new DataTable();
            StringBuilder query = new StringBuilder();
            try
            {
                CLS_MAESTRA MAESTRA = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
                HeaderTableName = MAESTRA.GetHeaderTableName(BookName);
                string HeaderTableNameDigitalizador = MAESTRA.GetHeaderTableName("Digitalizador_Articulo69");
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    query.AppendLine("create table #DocDi (RFC Nvarchar(30),Adjunto BIT)");
                    // This insert has no distinct, so an RFC with several documents adds several
                    // #DocDi rows and multiplies its #Articulo69 rows; the later max ID and
                    // grouping collapse them back to one.
                    query.AppendLine(string.Format("insert into #DocDi select RFC,CAST (1 as bit) from {0} where NUM_DOC >0 and TipoArticulo =0", HeaderTableNameDigitalizador));
                    query.AppendLine("create table #Articulo69 (ID int,RFC nvarchar(30),RazonSocial nvarchar(2000),Tipo nvarchar(50),IsArticulo69 bit,EstatusInvestigacion nvarchar(150),[Message] nvarchar(max),Persona nvarchar(1000),FechaInicial nvarchar(100),FechaPublicacion nvarchar(100),Origen nvarchar(50),Marcar Bit, Adjuntos BIT)");
                    query.AppendLine("insert into #Articulo69 ");
                    query.AppendLine("select A69.num_doc,A69.rfc,A69.RazonSocial,A69.Tipo,A69.IsArticulo69,");
                    query.AppendLine("A69.EstatusInvestigacion,A69.[Message],A69.Persona,A69.FechaInicial,A69.FechaPublicacion,A69.Origen,0,Dc.Adjunto");
                    query.AppendLine(string.Format("from {0} A69", HeaderTableName));
                    query.AppendLine("left outer join  #DocDi Dc on A69.RFC collate SQL_Latin1_General_CP1_CI_AS =Dc.RFC ");
                    query.AppendLine("where num_doc > 0");
                    if (JustNew)
                        query.AppendLine(" AND CAST(A69. FHA_ALTA AS DATE)= CAST(GETDATE() AS DATE) ");
                    query.AppendLine("order by A69.FHA_ALTA desc");

                    query.AppendLine("select rfc, origen, count(rfc) as total into #rfcdup  from #Articulo69");
                    query.AppendLine("group by rfc, origen");
                    query.AppendLine("having count(rfc) > 1");

                    // Per RFC, the largest ID and the latest FechaInicial; the left outer join has
                    // no condition on its columns in the WHERE, so every RFC gets an entry.
                    query.AppendLine("select A69.rfc, max(cast((A69.FechaInicial) as date)) as fecha,MAX(A69.ID) as ID into #RFCUNIQ from #Articulo69 A69");
                    query.AppendLine("left outer join  #rfcdup rd on A69.RFC collate SQL_Latin1_General_CP1_CI_AS =rd.RFC");

                    query.AppendLine("group by  A69.rfc");
                    query.AppendLine("order by A69.rfc");

                    // Keeping only rows whose ID equals that RFC's maximum gives one row per RFC.
                    // Example: RFC A with IDs 5, 7 and 9 returns only row 9.
                    query.AppendLine("select max(A69.ID) as ID, A69.RFC, A69.RazonSocial, A69.Tipo, A69.IsArticulo69, A69.EstatusInvestigacion, A69.Message, A69.Persona, cast((A69.FechaInicial) as date) as FechaInicial,");
                    query.AppendLine("cast((A69.FechaPublicacion) as date) as FechaPublicacion, A69.Origen, A69.Marcar, A69.Adjuntos");
                    query.AppendLine("from #Articulo69  A69");
                    query.AppendLine("left outer join  #RFCUNIQ RU on A69.RFC collate SQL_Latin1_General_CP1_CI_AS =RU.RFC ");
                    query.AppendLine("WHERE a69.ID = RU.ID--cast ((A69.FechaInicial) as date) = RU.FECHA");
                    query.AppendLine("GROUP BY A69.RFC, A69.RazonSocial, A69.Tipo, A69.IsArticulo69, A69.EstatusInvestigacion, A69.Message, A69.Persona, A69.FechaInicial,A69.FechaPublicacion, A69.Origen, A69.Marcar, A69.Adjuntos");
                    query.AppendLine("order by  max(A69.ID), rfc, tipo, fechainicial--ID, Origen");

                    query.AppendLine("drop table #Articulo69");
                    query.AppendLine("drop table #DocDi");
                    query.AppendLine("drop table #rfcdup");
                    query.AppendLine("DROP TABLE #RFCUNIQ");

                    CLS_FileAccess.WriteTextFile("RFCUnicos.txt", query.ToString());
                    return dt = SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, 999);
                }
                return dt;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }
        //Implemenntacion de Filtros
        public DataTable GetListaRFC(string FHAINI, string FHAFIN, string Campo, string Origen)
        {

            DataTable dt = new DataTable();
            StringBuilder query = new StringBuilder();
            string queryfecha = string.Empty;
            string queryorigen = string.Empty;

            try
            {
                if (Campo == "Todos")
                {
                    queryfecha = " ";
                    if (Origen == "Todos")
                    {
                        queryorigen = " ";
                    }
                    else
                    {
                        queryorigen = String.Format(" and origen ='{0}' ", EscapeSql(Origen));
                    }

                }
                else
                {
                    queryfecha = String.Format(" and dateadd(dd, datediff(dd, 0, {0}), 0) BETWEEN dateadd(dd, datediff(dd, 0, '{1}'), 0) and dateadd(dd, datediff(dd, 0, '{2}'), 0)", ToSqlIdentifier(Campo), EscapeSql(FHAINI), EscapeSql(FHAFIN));
                    if (Origen == "Todos")
                    {
                        queryorigen = " ";
                    }
                    else
                    {
                        queryorigen = String.Format(" and origen ='{0}'", EscapeSql(Origen));
                    }
                }
                CLS_MAESTRA MAESTRA = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
                HeaderTableName = MAESTRA.GetHeaderTableName(BookName);
                string HeaderTableNameDigitalizador = MAESTRA.GetHeaderTableName("Digitalizador_Articulo69");
                if (!string.IsNullOrEmpty(HeaderTableName))
                {

                    query.AppendLine("create table #DocDi (RFC Nvarchar(30),Adjunto BIT)");
                    query.AppendLine(string.Format("insert into #DocDi select RFC,CAST (1 as bit) from {0} where NUM_DOC >0 and TipoArticulo =0", HeaderTableNameDigitalizador));
                    query.AppendLine("create table #Articulo69 (ID int,RFC nvarchar(30),RazonSocial nvarchar(2000),Tipo nvarchar(50),IsArticulo69 bit,EstatusInvestigacion nvarchar(150),[Message] nvarchar(max),Persona nvarchar(1000),FechaInicial nvarchar(100),FechaPublicacion nvarchar(100),Origen nvarchar(50),Marcar Bit, Adjuntos BIT)");
                    query.AppendLine("declare @ID int");
                    query.AppendLine("declare @RFC nvarchar(30)");
                    query.AppendLine("set @ID =0");
                    query.AppendLine("set @RFC =''");
                    // The cursor walks each distinct RFC that passes the filters and inserts that
                    // RFC's newest active row by FHA_ALTA. The per-RFC insert does not reapply the
                    // date or origin filter, so the row shown can be of another origin or outside
                    // the date range as long as some row of the RFC matched.
                    query.AppendLine("DECLARE #ListaNegra CURSOR FOR ");
                    query.AppendLine(string.Format("SELECT distinct rfc from {0} where num_doc>0 {1} {2}", HeaderTableName, queryfecha, queryorigen));
                    query.AppendLine("OPEN #ListaNegra  ");
                    query.AppendLine("FETCH NEXT FROM #ListaNegra   ");
                    query.AppendLine("INTO @RFC");
                    query.AppendLine("WHILE @@FETCH_STATUS = 0  ");
                    query.AppendLine("BEGIN  ");
                    query.AppendLine("insert into #Articulo69 ");
                    query.AppendLine("select top 1 A69.num_doc,A69.rfc,A69.RazonSocial, A69.Tipo,A69.IsArticulo69,");
                    query.AppendLine("A69.EstatusInvestigacion,A69.[Message],A69.Persona,A69.FechaInicial,A69.FechaPublicacion,A69.Origen,0,Dc.Adjunto");
                    query.AppendLine(string.Format("from {0} A69", HeaderTableName));
                    query.AppendLine(string.Format("left outer join  #DocDi Dc on A69.RFC collate SQL_Latin1_General_CP1_CI_AS =Dc.RFC "));
                    query.AppendLine(string.Format("where num_doc >0 and A69.RFC =@RFC order by A69.FHA_ALTA desc"));
                    query.AppendLine("FETCH NEXT FROM #ListaNegra INTO @RFC");
                    query.AppendLine("END");
                    query.AppendLine("CLOSE #ListaNegra");
                    query.AppendLine("DEALLOCATE #ListaNegra ");
                    query.AppendLine("select ID,RFC,RazonSocial,Tipo,IsArticulo69,EstatusInvestigacion,[Message],Persona,cast ((FechaInicial) as date )as FechaInicial,cast((FechaPublicacion) as date) as FechaPublicacion,Origen,Marcar,Adjuntos  from #Articulo69 ");
                    query.AppendLine("order by ID,Origen");
                    query.AppendLine("drop table #Articulo69");
                    query.AppendLine("drop table #DocDi");
                    return dt = SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, 999);


                }
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Returns the NUM_DOC of the newest active row of the RFC whose Tipo equals the given
        /// Tipo, ignoring case; 0 when no row matches, -1 when the book table is missing. Example:
        /// rows newest first (12, Firmes) and (8, Exigibles) with Tipo exigibles return 8.
        /// </summary>
        public int ValidarRFC(string RFC, string Tipo)
        {
            DataTable dt = new DataTable();
            try
            {
                string[] estatus = { "CANCELADOS", "CONDONADOS", "EXIGIBLES", "FIRMES", "NO LOCALIZADOS", "RETORNO INVERSIONES", "SENTENCIAS" };
                CLS_MAESTRA MAESTRA = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
                HeaderTableName = MAESTRA.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    string query = string.Format(@"select num_doc,RFC,RazonSocial,Tipo,Message,Persona,FechaInicial,FechaPublicacion,EstatusInvestigacion,Origen from {0} where num_doc>0 and  rfc='{1}' order by FHA_ALTA desc;", HeaderTableName, EscapeSql(RFC));
                    dt = SqlHelper.ExecuteDatatable(query, ConnectionString);
                    if (dt != null && dt.Rows.Count > 0)
                    {

                        foreach (DataRow row in dt.Rows)
                        {
                            if (string.Compare(row["Tipo"].ToString(), Tipo, true) == 0)
                                return Convert.ToInt32(row["num_doc"].ToString());
                        }
                        return 0;
                    }
                    else
                    {
                        return 0;
                    }
                }
                else
                    return -1;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Looks at the RFC's newest active row only (top 1 by FHA_ALTA). Returns its NUM_DOC when
        /// FechaInicial is on or after the stored FechaInicial and Tipo matches exactly, case
        /// included; otherwise 0, and -1 when the table is missing. A null stored date counts as
        /// DateTime.MinValue, so any date passes; stored text is parsed with Convert.ToDateTime
        /// under the current culture. Example: stored date D and Tipo Firmes, called with the day
        /// before D, return 0.
        /// </summary>
        public int ValidarRFC(string RFC, string Tipo, DateTime FechaInicial)
        {
            DataTable dt = new DataTable();
            try
            {
                string[] estatus = { "CANCELADOS", "CONDONADOS", "EXIGIBLES", "FIRMES", "NO LOCALIZADOS", "RETORNO INVERSIONES", "SENTENCIAS" };
                CLS_MAESTRA MAESTRA = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
                HeaderTableName = MAESTRA.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    string query = string.Format(@"select top 1 num_doc,RFC,RazonSocial,Tipo,Message,Persona,FechaInicial,FechaPublicacion,EstatusInvestigacion,Origen from {0} where num_doc>0 and  rfc='{1}' order by FHA_ALTA desc;", HeaderTableName, EscapeSql(RFC));
                    dt = SqlHelper.ExecuteDatatable(query, ConnectionString);
                    if (dt != null && dt.Rows.Count > 0)
                    {

                        foreach (DataRow row in dt.Rows)
                        {
                            if (FechaInicial >= (row["FechaInicial"] == DBNull.Value ? DateTime.MinValue : Convert.ToDateTime(row["FechaInicial"].ToString())))
                            {
                                if (row["Tipo"].ToString() == Tipo)
                                    return Convert.ToInt32(row["num_doc"].ToString());
                            }
                            return 0;
                        }
                    }
                    else
                    {
                        return 0;
                    }
                }
                return -1;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Sets one investigation status on many records. ListaID is a comma-separated list of
        /// NUM_DOC values; ToSqlList quotes each, so 12,15 becomes NUM_DOC in ('12','15') and SQL
        /// Server converts the text for the numeric comparison, failing on non-numeric items.
        /// Returns -1 when the table is missing, otherwise ExecuteScalar's result through
        /// Convert.ToInt32, which maps null to 0.
        /// </summary>
        public int CambiarEstatusInvestigacion(string ListaID, string Estatus)
        {
            try
            {
                CLS_EstatusInvestigacionInfo sourceObject = new CLS_EstatusInvestigacionInfo();
                CLS_MAESTRA MAESTRA = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
                string headerTableName = MAESTRA.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(headerTableName))
                {
                    string query = String.Format(@"UPDATE {0} SET EstatusInvestigacion = '{1}' WHERE NUM_DOC in ({2});", headerTableName, EscapeSql(Estatus), ToSqlList(ListaID));
                    return Convert.ToInt32(SqlHelper.ExecuteScalar(query, ConnectionString));
                }
                return -1;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns every column of the RFC's newest active row as the query yields it, and null
        /// when the book table is missing.
        /// </summary>
        public DataTable ValidarEstatusRFC(string RFC)
        {
            DataTable dt = new DataTable();
            try
            {               

                CLS_MAESTRA MAESTRA = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
                HeaderTableName = MAESTRA.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    string query = string.Format(@"select top 1 * from {0} where num_doc>0 and rfc='{1}' order by FHA_ALTA desc;", HeaderTableName, EscapeSql(RFC));
                    return dt = SqlHelper.ExecuteDatatable(query, ConnectionString);
                }
                else
                    return null;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }

        public DataTable ValidarEstatusRFC(string RFC, int Origen)
        {
            try
            {

                Hashtable hash = new Hashtable();
                hash.Add("@ARTICULO", "69");
                hash.Add("@RFC", RFC);
                hash.Add("@ORIGEN", Origen);

                return SqlHelper.GetTableFromStoredProcedure("usp_rpt_Articulo69_EstatusRFC", hash, ConnectionString);

            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("ValidarEstatusRFC: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Newest active row for each RFC in ListaRFC, a comma-separated list. Example: A1,B2
        /// filters rfc in ('A1','B2'). Empty input becomes '', which ToSqlList unwraps and re-wraps
        /// as '', so only an empty RFC could match. Adds FechaListaSAT and FechaActualizacionLista
        /// to the usual columns and runs with SqlHelper's default overload.
        /// </summary>
        public DataTable GetListaRFC(string ListaRFC)
        {
            DataTable dt = new DataTable();
            StringBuilder query = new StringBuilder();
            try
            {
                CLS_MAESTRA MAESTRA = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
                HeaderTableName = MAESTRA.GetHeaderTableName(BookName);
                string HeaderTableNameDigitalizador = MAESTRA.GetHeaderTableName("Digitalizador_Articulo69");
                if (string.IsNullOrEmpty(ListaRFC)) ListaRFC = "''";
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    query.AppendLine("create table #DocDi (RFC Nvarchar(30),Adjunto BIT)");
                    query.AppendLine(string.Format("insert into #DocDi select RFC,CAST (1 as bit) from {0} where NUM_DOC >0 and TipoArticulo =0", HeaderTableNameDigitalizador));
                    query.AppendLine("create table #Articulo69 (ID int,RFC nvarchar(30),RazonSocial nvarchar(2000),Tipo nvarchar(50),IsArticulo69 bit,EstatusInvestigacion nvarchar(150),[Message] nvarchar(max),Persona nvarchar(1000),FechaInicial nvarchar(100),FechaPublicacion nvarchar(100),FechaListaSAT nvarchar(100), FechaActualizacionLista nvarchar(100),Origen nvarchar(50),Marcar Bit, Adjuntos BIT)");
                    query.AppendLine("declare @ID int");
                    query.AppendLine("declare @RFC nvarchar(30)");
                    query.AppendLine("set @ID =0");
                    query.AppendLine("set @RFC =''");
                    query.AppendLine("DECLARE #ListaNegra CURSOR FOR ");
                    query.AppendLine(string.Format("SELECT distinct rfc from {0} where num_doc>0 and rfc in ({1})", HeaderTableName, ToSqlList(ListaRFC)));
                    query.AppendLine("OPEN #ListaNegra  ");
                    query.AppendLine("FETCH NEXT FROM #ListaNegra   ");
                    query.AppendLine("INTO @RFC");
                    query.AppendLine("WHILE @@FETCH_STATUS = 0  ");
                    query.AppendLine("BEGIN  ");
                    query.AppendLine("insert into #Articulo69 ");
                    query.AppendLine("select top 1 A69.num_doc,A69.rfc,A69.RazonSocial,A69.Tipo,A69.IsArticulo69,");
                    query.AppendLine("A69.EstatusInvestigacion,A69.[Message],A69.Persona,A69.FechaInicial,A69.FechaPublicacion,A69.FechaListaSAT,A69.FechaActualizacionLista,A69.Origen,0,Dc.Adjunto");
                    query.AppendLine(string.Format("from {0} A69", HeaderTableName));
                    query.AppendLine(string.Format("left outer join  #DocDi Dc on A69.RFC collate SQL_Latin1_General_CP1_CI_AS =Dc.RFC "));
                    query.AppendLine(string.Format("where num_doc >0 and A69.RFC =@RFC order by A69.FHA_ALTA desc"));
                    query.AppendLine("FETCH NEXT FROM #ListaNegra INTO @RFC");
                    query.AppendLine("END");
                    query.AppendLine("CLOSE #ListaNegra");
                    query.AppendLine("DEALLOCATE #ListaNegra ");
                    query.AppendLine("select ID,RFC,RazonSocial,Tipo,IsArticulo69,EstatusInvestigacion,[Message],Persona,cast ((FechaInicial) as date )as FechaInicial,cast((FechaPublicacion)as date) as FechaPublicacion,cast(FechaActualizacionLista as date) as FechaActualizacionLista, cast(FechaListaSAT as date) as FechaListaSAT,Origen,Marcar,Adjuntos from #Articulo69 ");
                    query.AppendLine("order by ID,Origen");
                    query.AppendLine("drop table #Articulo69");
                    query.AppendLine("drop table #DocDi");
                    return dt = SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString);
                }
                return dt;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Runs against another database given by ConexionSucursales: both the table lookup and the
        /// batch use that connection, and HeaderTableName is overwritten with the table found
        /// there. The newest active row per RFC is returned, stamped with the caller's Empresa and
        /// Division as constant columns.
        /// </summary>
        public DataTable GetListaRFCSucursales(string ConexionSucursales, string Empresa, string Division)
        {
            DataTable dt = new DataTable();
            StringBuilder query = new StringBuilder();
            try
            {
                CLS_MAESTRA MAESTRA = new CLS_MAESTRA { ConnectionString = ConexionSucursales };
                HeaderTableName = MAESTRA.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    query.AppendLine("create table #Articulo69 (ID int,RFC nvarchar(30),RazonSocial nvarchar(2000),Tipo nvarchar(50),Origen nvarchar(50),Empresa nvarchar(2000),EstatusInvestigacion nvarchar(150),Usuario nvarchar(100),FechaCambio datetime,Division nvarchar(500))");
                    query.AppendLine("declare @ID int");
                    query.AppendLine("declare @RFC nvarchar(30)");
                    query.AppendLine("set @ID =0");
                    query.AppendLine("set @RFC =''");
                    query.AppendLine("DECLARE #ListaNegra CURSOR FOR ");
                    query.AppendLine(string.Format("SELECT distinct rfc from {0} where num_doc>0", HeaderTableName));
                    query.AppendLine("OPEN #ListaNegra  ");
                    query.AppendLine("FETCH NEXT FROM #ListaNegra   ");
                    query.AppendLine("INTO @RFC");
                    query.AppendLine("WHILE @@FETCH_STATUS = 0  ");
                    query.AppendLine("BEGIN  ");
                    query.AppendLine("insert into #Articulo69 ");
                    query.AppendLine(string.Format("select top 1 num_doc,rfc,RazonSocial,Tipo,Origen,'{0}',", EscapeSql(Empresa)));
                    // Usuario falls back to USUARIO when ULTIMOUSR is null or empty, FechaCambio
                    // to FHA_ALTA when FHA_CAMBIO is null; comparing a datetime with '' converts
                    // '' to the datetime zero value, so that exact value also falls back. Division
                    // goes through ToSqlLiteral, so an input already wrapped in quotes is
                    // unwrapped first; Empresa is only escaped.
                    query.AppendLine(string.Format("EstatusInvestigacion,case when isnull(ULTIMOUSR ,'' )='' then USUARIO else ULTIMOUSR end , case when isnull(FHA_CAMBIO,'' )='' then FHA_ALTA else FHA_CAMBIO end, {0} ", ToSqlLiteral(Division)));
                    query.AppendLine(string.Format("from {0} where num_doc>0 and RFC=@RFC order by FHA_ALTA desc", HeaderTableName));
                    query.AppendLine("FETCH NEXT FROM #ListaNegra INTO @RFC");
                    query.AppendLine("END");
                    query.AppendLine("CLOSE #ListaNegra");
                    query.AppendLine("DEALLOCATE #ListaNegra ");
                    query.AppendLine("select *  from #Articulo69 order by ID");
                    query.AppendLine("drop table #Articulo69");
                    return dt = SqlHelper.ExecuteDatatable(query.ToString(), ConexionSucursales);
                }
                return dt;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Same per-RFC newest-row batch as GetListaRFCSucursales with Message, Persona and the
        /// list dates added. Division here is escaped inside quotes, so surrounding quotes in the
        /// input stay part of the text.
        /// </summary>
        public DataTable GetRFCSListaNegra(string ConexionSucursales, string Empresa, string Division)
        {
            DataTable dt = new DataTable();
            StringBuilder query = new StringBuilder();
            try
            {
                CLS_MAESTRA MAESTRA = new CLS_MAESTRA { ConnectionString = ConexionSucursales };
                HeaderTableName = MAESTRA.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    query.AppendLine("create table #Articulo69 (ID int, RFC nvarchar(30), RazonSocial nvarchar(2000), Tipo nvarchar(50),Origen nvarchar(50), Empresa nvarchar(2000), EstatusInvestigacion nvarchar(150), Usuario nvarchar(100), FechaCambio datetime, Division nvarchar(500), [Message] nvarchar(max),Persona nvarchar(1000),FechaInicial nvarchar(100),FechaPublicacion nvarchar(100), FechaListaSAT nvarchar(100), FechaActualizacionLista nvarchar(100))");
                    query.AppendLine("declare @ID int");
                    query.AppendLine("declare @RFC nvarchar(30)");
                    query.AppendLine("set @ID =0");
                    query.AppendLine("set @RFC =''");
                    query.AppendLine("DECLARE #ListaNegra CURSOR FOR ");
                    query.AppendLine(string.Format("SELECT distinct rfc from {0} where num_doc>0", HeaderTableName));
                    query.AppendLine("OPEN #ListaNegra  ");
                    query.AppendLine("FETCH NEXT FROM #ListaNegra   ");
                    query.AppendLine("INTO @RFC");
                    query.AppendLine("WHILE @@FETCH_STATUS = 0  ");
                    query.AppendLine("BEGIN  ");
                    query.AppendLine("insert into #Articulo69 ");
                    query.AppendLine(string.Format("select top 1 num_doc,rfc,RazonSocial,Tipo,Origen,'{0}',", EscapeSql(Empresa)));
                    query.AppendLine(string.Format("EstatusInvestigacion,case when isnull(ULTIMOUSR ,'' )='' then USUARIO else ULTIMOUSR end , case when isnull(FHA_CAMBIO,'' )='' then FHA_ALTA else FHA_CAMBIO end, '{0}', Message, Persona, FechaInicial, FechaPublicacion, FechaListaSAT, FechaActualizacionLista ", EscapeSql(Division)));
                    query.AppendLine(string.Format("from {0} where num_doc>0 and RFC=@RFC order by FHA_ALTA desc", HeaderTableName));
                    query.AppendLine("FETCH NEXT FROM #ListaNegra INTO @RFC");
                    query.AppendLine("END");
                    query.AppendLine("CLOSE #ListaNegra");
                    query.AppendLine("DEALLOCATE #ListaNegra ");
                    query.AppendLine("select *  from #Articulo69 order by ID");

                    // RFCS.txt receives the batch before the drop statement is appended, so the
                    // saved text ends with the final select.
                    CLS_FileAccess.WriteTextFile("RFCS.txt", query.ToString());
                    query.AppendLine("drop table #Articulo69");
                    return dt = SqlHelper.ExecuteDatatable(query.ToString(), ConexionSucursales);
                }
                return dt;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }

        public List<CLS_ClientInfo> GetClients()
        {
            try
            {
                // Delegates to CLS_ClientDAL and rethrows with the method name prefixed to the
                // message.
                CLS_ClientDAL ClientDAL = new CLS_ClientDAL();
                return ClientDAL.GetClients();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CLS_Articulo69DAL.GetClients: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Reports whether the RFC belongs to an active supplier or client. Suppliers are checked
        /// first, so an RFC in both books returns Proveedores. Returns an empty string when neither
        /// matches, when neither book resolves, or on any exception, which is swallowed.
        /// </summary>
        public string ValidarOrigenRFC(string RFC)
        {
            string Origen = string.Empty;
            DataTable dt = new DataTable();
            string BookNameProveedores = string.Empty;
            string BookNameClientes = string.Empty;
            try
            {
                CLS_MAESTRA MAESTRA = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
                BookNameProveedores = MAESTRA.GetHeaderTableName("eSupplier");
                BookNameClientes = MAESTRA.GetHeaderTableName("eClient");

                if (!string.IsNullOrEmpty(BookNameProveedores))
                {
                    string query = string.Format(@"select * from {0} where num_doc>0 and  rfc='{1}'", BookNameProveedores, EscapeSql(RFC));
                    dt = SqlHelper.ExecuteDatatable(query, ConnectionString);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        return Origen = "Proveedores";
                    }
                }
                if (!string.IsNullOrEmpty(BookNameClientes))
                {
                    string query = string.Format(@"select * from {0} where num_doc>0 and rfc='{1}';", BookNameClientes, EscapeSql(RFC));
                    dt = SqlHelper.ExecuteDatatable(query, ConnectionString);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        return Origen = "Clientes";
                    }
                }
                return string.Empty;
            }
            catch (Exception)
            {
                return string.Empty;
            }
        }

        /// <summary>
        /// Combines the RFC list of GetListaRFC(string) with the date and origin filters of the
        /// four-argument overload. All filters only choose which RFCs the cursor visits; each still
        /// contributes its newest active row. An empty list becomes '', so only an empty RFC could
        /// match.
        /// </summary>
        public DataTable GetListaRFC(string FHAINI, string FHAFIN, string Campo, string Origen, string ListaRFC)
        {
            DataTable dt = new DataTable();
            StringBuilder query = new StringBuilder();
            string queryfecha = string.Empty;
            string queryorigen = string.Empty;
            string HeaderTableNameDigitalizador = string.Empty;
            try
            {
                if (Campo == "Todos")
                {
                    queryfecha = " ";
                    if (Origen == "Todos")
                    {
                        queryorigen = " ";
                    }
                    else
                    {
                        queryorigen = String.Format(" and origen ='{0}'", EscapeSql(Origen));
                    }

                }
                else
                {
                    queryfecha = String.Format(" and dateadd(dd, datediff(dd, 0, {0}), 0) BETWEEN dateadd(dd, datediff(dd, 0, '{1}'), 0) and dateadd(dd, datediff(dd, 0, '{2}'), 0)", ToSqlIdentifier(Campo), EscapeSql(FHAINI), EscapeSql(FHAFIN));
                    if (Origen == "Todos")
                    {
                        queryorigen = " ";
                    }
                    else
                    {
                        queryorigen = String.Format(" and origen ='{0}'", EscapeSql(Origen));
                    }
                }
                CLS_MAESTRA MAESTRA = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
                HeaderTableName = MAESTRA.GetHeaderTableName(BookName);
                HeaderTableNameDigitalizador = MAESTRA.GetHeaderTableName("Digitalizador_Articulo69");
                if (string.IsNullOrEmpty(ListaRFC)) ListaRFC = "''";
                if (!string.IsNullOrEmpty(HeaderTableName))
                {

                    query.AppendLine("create table #DocDi (RFC Nvarchar(30),Adjunto BIT)");
                    query.AppendLine(string.Format("insert into #DocDi select RFC,CAST (1 as bit) from {0} where NUM_DOC >0 and TipoArticulo =0", HeaderTableNameDigitalizador));
                    query.AppendLine("create table #Articulo69 (ID int,RFC nvarchar(30),RazonSocial nvarchar(2000),Tipo nvarchar(50),IsArticulo69 bit,EstatusInvestigacion nvarchar(150),[Message] nvarchar(max),Persona nvarchar(1000),FechaInicial nvarchar(100),FechaPublicacion nvarchar(100),Origen nvarchar(50),Marcar Bit, Adjuntos BIT)");
                    query.AppendLine("declare @ID int");
                    query.AppendLine("declare @RFC nvarchar(30)");
                    query.AppendLine("set @ID =0");
                    query.AppendLine("set @RFC =''");
                    query.AppendLine("DECLARE #ListaNegra CURSOR FOR ");
                    query.AppendLine(string.Format("SELECT distinct rfc from {0} where num_doc>0 and rfc in({1}) {2} {3}", HeaderTableName, ToSqlList(ListaRFC), queryfecha, queryorigen));
                    query.AppendLine("OPEN #ListaNegra  ");
                    query.AppendLine("FETCH NEXT FROM #ListaNegra   ");
                    query.AppendLine("INTO @RFC");
                    query.AppendLine("WHILE @@FETCH_STATUS = 0  ");
                    query.AppendLine("BEGIN  ");
                    query.AppendLine("insert into #Articulo69 ");
                    query.AppendLine("select top 1 A69.num_doc,A69.rfc,A69.RazonSocial, A69.Tipo,A69.IsArticulo69,");
                    query.AppendLine("A69.EstatusInvestigacion,A69.[Message],A69.Persona,A69.FechaInicial,A69.FechaPublicacion,A69.Origen,0,Dc.Adjunto");
                    query.AppendLine(string.Format("from {0} A69", HeaderTableName));
                    query.AppendLine(string.Format("left outer join  #DocDi Dc on A69.RFC collate SQL_Latin1_General_CP1_CI_AS =Dc.RFC "));
                    query.AppendLine(string.Format("where num_doc >0 and A69.RFC =@RFC order by A69.FHA_ALTA desc"));
                    query.AppendLine("FETCH NEXT FROM #ListaNegra INTO @RFC");
                    query.AppendLine("END");
                    query.AppendLine("CLOSE #ListaNegra");
                    query.AppendLine("DEALLOCATE #ListaNegra ");
                    query.AppendLine("select ID,RFC,RazonSocial,Tipo,IsArticulo69,EstatusInvestigacion,[Message],Persona,cast ((FechaInicial) as date )as FechaInicial,cast((FechaPublicacion) as date) as FechaPublicacion,Origen,Marcar,Adjuntos  from #Articulo69 ");
                    query.AppendLine("order by ID,Origen");
                    query.AppendLine("drop table #Articulo69");
                    query.AppendLine("drop table #DocDi");
                    return dt = SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString);


                }
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        //Eliminacion por Rfc
        public int DeleteByRFC(string RFC)
        {
            // Soft-deletes every active row of the RFC by negating NUM_DOC; returns int.MinValue
            // when the table is missing, otherwise ExecuteScalar's result through Convert.ToInt32.
            try
            {
                CLS_MAESTRA MAESTRA = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
                HeaderTableName = MAESTRA.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {

                    string query = String.Format(@"UPDATE {0} SET NUM_DOC = (NUM_DOC * -1) WHERE NUM_DOC >0 and RFC='{1}';", HeaderTableName, EscapeSql(RFC));
                    return Convert.ToInt32(SqlHelper.ExecuteScalar(query, ConnectionString));
                }
                return int.MinValue;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        //Lista de RFC que tiene historial 
        public DataTable GetLista_RFCHistorialEstatus()
        {

            // Same deduplication as GetListaRFC over fewer columns, with FechaActualizacion taken
            // from FHA_CAMBIO or, when that is null, FHA_ALTA. The final filter
            // EstatusInvestigacion <> '' also drops null statuses, since a comparison with null is
            // not true, so only records with an investigation status are returned.
            DataTable dt = new DataTable();
            StringBuilder query = new StringBuilder();
            try
            {
                CLS_MAESTRA MAESTRA = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
                HeaderTableName = MAESTRA.GetHeaderTableName(BookName);
                string HeaderTableNameDigitalizador = MAESTRA.GetHeaderTableName("Digitalizador_Articulo69");
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    query.Clear();
                    query.AppendLine("create table #Articulo69 (ID int,RFC nvarchar(30),RazonSocial nvarchar(2000),Tipo nvarchar(50),IsArticulo69 bit,EstatusInvestigacion nvarchar(150),FechaInicial nvarchar(100),Origen nvarchar(50),FechaActualizacion Nvarchar(50))");
                    query.AppendLine("");
                    query.AppendLine("insert into #Articulo69 ");
                    query.AppendLine("select A69.num_doc,A69.rfc,A69.RazonSocial,A69.Tipo,A69.IsArticulo69,");
                    query.AppendLine("A69.EstatusInvestigacion,A69.FechaInicial,A69.Origen, IIF(A69.FHA_CAMBIO is null,A69.FHA_ALTA,A69.FHA_CAMBIO)");
                    query.AppendLine("from RFCArticulo69 A69");
                    query.AppendLine("where num_doc > 0");
                    query.AppendLine("");
                    query.AppendLine("-- RFCs duplicados");
                    query.AppendLine("select rfc, origen, max(fechainicial) as FechaInicial into #Duplicados from #Articulo69 ");
                    query.AppendLine("where rfc in (SELECT RFC FROM #Articulo69 GROUP BY RFC HAVING COUNT(RFC)>1) group by rfc, origen");
                    query.AppendLine("");
                    query.AppendLine(" -- Registros que salvaremos, la fecha de inicio mas reciente de la publicacion");
                    query.AppendLine("select d.rfc, d.origen, d.fechainicial, a.Id");
                    query.AppendLine("into #Salvados");
                    query.AppendLine("from #Duplicados d left outer join #Articulo69 a on (a.rfc = d.rfc and a.Origen = d.Origen and a.FechaInicial = a.FechaInicial and a.Id in (select top 1 x.id from #Articulo69 x where x.rfc = d.RFC and x.Origen = d.Origen and x.FechaInicial = d.FechaInicial))");
                    query.AppendLine("order by d.RFC, d.Origen, d.FechaInicial");
                    query.AppendLine("");
                    query.AppendLine("-- Boramos los registros duplicados");
                    query.AppendLine("delete #Articulo69");
                    query.AppendLine("where RFC in (SELECT a.RFC FROM #Articulo69 a GROUP BY a.RFC HAVING COUNT(a.RFC)>1)");
                    query.AppendLine("and ID not in (select s.Id from #Salvados s)");
                    query.AppendLine("");
                    query.AppendLine("-- Resultado Final...");
                    query.AppendLine("select ID, RFC, RazonSocial, Tipo, IsArticulo69, EstatusInvestigacion, cast((FechaInicial) as date) as FechaInicial, Origen,cast((FechaActualizacion) as date) as FechaActualizacion from #Articulo69 ");
                    query.AppendLine("where EstatusInvestigacion <> ''");
                    query.AppendLine("order by RFC");
                    query.AppendLine("");
                    query.AppendLine("drop table #Articulo69");
                    query.AppendLine("drop table #Duplicados ");
                    query.AppendLine("drop table #Salvados");
                    return dt = SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString, 999);
                }
                return dt;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Same history query restricted to the NUM_DOC values in ListaRFC, which here holds IDs,
        /// not RFCs; deduplication runs only among the selected rows. Example: 5,9 becomes NUM_DOC
        /// in ('5','9').
        /// </summary>
        public DataTable GetListaRFCById(string ListaRFC)
        {
            DataTable dt = new DataTable();
            StringBuilder query = new StringBuilder();
            try
            {
                CLS_MAESTRA MAESTRA = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
                HeaderTableName = MAESTRA.GetHeaderTableName(BookName);
                string HeaderTableNameDigitalizador = MAESTRA.GetHeaderTableName("Digitalizador_Articulo69");
                if (string.IsNullOrEmpty(ListaRFC)) ListaRFC = "''";
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    query.Clear();
                    query.AppendLine("create table #Articulo69 (ID int,RFC nvarchar(30),RazonSocial nvarchar(2000),Tipo nvarchar(50),IsArticulo69 bit,EstatusInvestigacion nvarchar(150),FechaInicial nvarchar(100),Origen nvarchar(50),FechaActualizacion Nvarchar(50))");
                    query.AppendLine("");
                    query.AppendLine("insert into #Articulo69 ");
                    query.AppendLine("select A69.num_doc,A69.rfc,A69.RazonSocial,A69.Tipo,A69.IsArticulo69,");
                    query.AppendLine("A69.EstatusInvestigacion,A69.FechaInicial,A69.Origen, IIF(A69.FHA_CAMBIO is null,A69.FHA_ALTA,A69.FHA_CAMBIO)");
                    query.AppendLine("from RFCArticulo69 A69");
                    query.AppendLine(string.Format("where num_doc > 0 and NUM_DOC in ({0})",ToSqlList(ListaRFC)));
                    query.AppendLine("");
                    query.AppendLine("-- RFCs duplicados");
                    query.AppendLine("select rfc, origen, max(fechainicial) as FechaInicial into #Duplicados from #Articulo69 ");
                    query.AppendLine("where rfc in (SELECT RFC FROM #Articulo69 GROUP BY RFC HAVING COUNT(RFC)>1) group by rfc, origen");
                    query.AppendLine("");
                    query.AppendLine(" -- Registros que salvaremos, la fecha de inicio mas reciente de la publicacion");
                    query.AppendLine("select d.rfc, d.origen, d.fechainicial, a.Id");
                    query.AppendLine("into #Salvados");
                    query.AppendLine("from #Duplicados d left outer join #Articulo69 a on (a.rfc = d.rfc and a.Origen = d.Origen and a.FechaInicial = a.FechaInicial and a.Id in (select top 1 x.id from #Articulo69 x where x.rfc = d.RFC and x.Origen = d.Origen and x.FechaInicial = d.FechaInicial))");
                    query.AppendLine("order by d.RFC, d.Origen, d.FechaInicial");
                    query.AppendLine("");
                    query.AppendLine("-- Boramos los registros duplicados");
                    query.AppendLine("delete #Articulo69");
                    query.AppendLine("where RFC in (SELECT a.RFC FROM #Articulo69 a GROUP BY a.RFC HAVING COUNT(a.RFC)>1)");
                    query.AppendLine("and ID not in (select s.Id from #Salvados s)");
                    query.AppendLine("");
                    query.AppendLine("-- Resultado Final...");
                    query.AppendLine("select ID, RFC, RazonSocial, Tipo, IsArticulo69, EstatusInvestigacion, cast((FechaInicial) as date) as FechaInicial, Origen,cast((FechaActualizacion) as date) as FechaActualizacion from #Articulo69 ");
                    query.AppendLine("where EstatusInvestigacion <> ''");
                    query.AppendLine("order by RFC");
                    query.AppendLine("");
                    query.AppendLine("drop table #Articulo69");
                    query.AppendLine("drop table #Duplicados ");
                    query.AppendLine("drop table #Salvados");
                    return dt = SqlHelper.ExecuteDatatable(query.ToString(), ConnectionString);
                }
                return dt;
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }

        #region CargaIndividualBlackList SATV2.0

        /// <summary>
        /// Runs the whole list update and reports through CallBack: a MensajeAlSplash event per
        /// stage, TerminoProceso at the end, or ErrorEnProceso with the message when any step
        /// throws; exceptions are not rethrown. Order matters: tables exist before staging,
        /// downloads set ConfigLN before catalog dates are scraped, dates are scraped before
        /// ProcessFiles stamps them, and every staging table is loaded before InsertOrUpdateLN
        /// merges them.
        /// </summary>
        public void LoadBlacklistIndividual(CLS_BackgroundCallBack CallBack)
        {
            string line = "";
            try
            {
                #region Descarga de archivos ODatos

                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "MensajeAlSplash", MssgGral = "Revisamos si existe las tablas" });

                //Crear tablas en su defecto de no existir
                CreateTablesln();

                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "MensajeAlSplash", MssgGral = "Cargamos la configuracion" });

                List<string> ListFiles = new List<string>();

                // Each descriptor is file name|staging table|article|settings property: the file
                // saved under TemporalPath, the table ProcessFiles truncates and fills, 69 or 69B
                // to choose the parser, and the CLS_ConfigListasNegrasInfo property read by
                // reflection for the download URL.
                ListFiles.Add("cancelados.csv|fileCancelados|69|Cancelados");
                ListFiles.Add("condonadosMultas.csv|fileCondonadosMultas|69|CondonadosMultas");
                ListFiles.Add("condonadosMercantil.csv|fileCondonadosMercantil|69|CondonadosConcursoMercantil");
                ListFiles.Add("condonadosRecargos.csv|fileCondonadosRecargos|69|CondonadosRecargos");
                ListFiles.Add("condonadosDecreto.csv|fileCondonadosDecreto|69|CondonadosDecreto");
                ListFiles.Add("retornoInversiones.csv|fileRetornoInversiones|69|RetornoInversiones");
                ListFiles.Add("exigibles.csv|fileExigibles|69|Exigibles");
                ListFiles.Add("firmes.csv|fileFirmes|69|Firmes");
                ListFiles.Add("noLocalizados.csv|fileNoLocalizados|69|NoLocalizados");
                ListFiles.Add("sentencias.csv|fileSentencias|69|Sentencias");
                ListFiles.Add("eliminados.csv|fileEliminados|69|Eliminados");

                //69B
                ListFiles.Add("Definitivos.csv|fileDefinitivos|69B|Definitivos");
                ListFiles.Add("Desvirtuados.csv|fileDesvirtuados|69B|Desvirtuados");
                ListFiles.Add("Presuntos.csv|filePresuntos|69B|Presuntos");
                ListFiles.Add("SentenciasFavorables.csv|fileSentenciasFavorables|69B|SentenciasFavorables");

                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "MensajeAlSplash", MssgGral = "Estructura de las tablas" });
                // The summary tables get their columns here; ProcessFiles adds rows to them, so
                // this must precede processing.
                EstructuraResult69B();
                EstructuraTablaPruebas();

                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "MensajeAlSplash", MssgGral = "Descargamos los archivos" });
                //Nombre de las carpetas
                string TemporalPath = string.Format(@"{0}\TEMP\Articulo69\Files\", Application.StartupPath);
                string HistorialPath = string.Format(@"{0}\TEMP\Articulo69\Historial\", Application.StartupPath);

                Directory.CreateDirectory(TemporalPath);
                Directory.CreateDirectory(HistorialPath);

                //Eliminar archivos de la carpeta temporal y
                //Descargar archivos del indice ODatos
                foreach (var file in ListFiles)
                {
                    // Every file is downloaded before any is processed, so a failed download
                    // aborts the run before any staging table is truncated.
                    DeleteAndDownloadFiles(TemporalPath, file);
                }

                FechaPublicacionSAT_69B = VerificarFechaActualizaionSAT(ConfigLN.URLCatalogo69B, "Listado69B");
                FechaPublicacionSAT_69 = VerificarFechaActualizaionSAT(ConfigLN.URLCatalogo69, "Listado69");

                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "MensajeAlSplash", MssgGral = "Comprimir Archivos" });
                // The downloaded files are zipped into the history folder as
                // LN-YYYYMMDD-HHMMSS.zip with zero-padded parts, each read from its own
                // DateTime.Now call.
                using (Ionic.Zip.ZipFile zip = new Ionic.Zip.ZipFile())
                {
                    zip.AddDirectory(TemporalPath);
                    zip.Save(string.Format("{0}LN-{1}{2}{3}-{4}{5}{6}.zip", HistorialPath,
                                                    DateTime.Now.Year, DateTime.Now.Month.ToString("D2"),
                                                    DateTime.Now.Day.ToString("D2"), DateTime.Now.Hour.ToString("D02"),
                                                    DateTime.Now.Minute.ToString("D2"), DateTime.Now.Second.ToString("D2")));
                }
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "MensajeAlSplash", MssgGral = "Procesando archivos" });
                //Procesar archivos
                foreach (var file in ListFiles)
                {
                    // Each call truncates and refills its own staging table and appends one
                    // summary row.
                    ProcessFiles(TemporalPath, file);
                }

                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "MensajeAlSplash", MssgGral = "Importando a BD..." });
                // The merge script runs once after all staging tables are filled; its ErrMessage
                // lands in ReInsert.
                string ReInsert = InsertOrUpdateLN();

                #endregion

                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "TerminoProceso", MssgGral = "Proceso de actualización terminado correctamente." });
            }
            catch (Exception ex)
            {
                string msg = string.Format("CLS_ListanegraBAL.SaveIndividual: {0}; {1}", ex.Message,line);
                Console.WriteLine(msg);
                CallBack.FireEvent(new CLS_BackgroundResponseInfo { StepCustom = "ErrorEnProceso", MssgError = msg });
            }

        }

        /// <summary>
        /// Reloads settings into ConfigLN on every call, reads the download URL from the property
        /// named in the descriptor's fourth field, deletes any previous copy and downloads with a
        /// single attempt. A property name that does not exist makes GetProperty return null and
        /// the next call throw, rethrown with its message.
        /// </summary>
        private void DeleteAndDownloadFiles(string path, string file)
        {
            try
            {
                string th = Properties.Settings.Default.ToString();
                ConfigLN = LoadConfigLN();
                string[] DivFile = file.Split('|');
                string fileName = DivFile[0];
                PropertyInfo myPropInfo = ConfigLN.GetType().GetProperty(DivFile[3]);
                var myPropValue = myPropInfo.GetValue(ConfigLN, null);
                string webFile = myPropInfo.GetValue(ConfigLN, null).ToString();

                string pathTemp = string.Format("{0}{1}", path, fileName);

                if (File.Exists(pathTemp))
                {
                    File.Delete(pathTemp);
                }

                WebClient WClient = new WebClient();
                WClient.DownloadFile(webFile, string.Format("{0}{1}", path, fileName));


            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }

        private void CreateTablesln()
        {
            try
            {
                // Runs the embedded script_CreateTablesLN resource at the start of every load.
                string query = Properties.Resources.script_CreateTablesLN.ToString();
                int NumRowsAffected = SqlHelper.ExecuteNonQuery(query, ConnectionString);
            }
            catch (Exception ex)
            {

                throw new Exception(string.Format("CreateTablesln: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Downloads with up to three attempts. Example: two failures then a success end with OK
        /// true after the third attempt; three failures end the loop without throwing.
        /// </summary>
        private void ExecDownload(string url, string path)
        {
            try
            {
                bool OK = false;
                int TryLimit = 3;
                WebClient WC = new WebClient();
                while (!OK && TryLimit > 0)
                {
                    try
                    {
                        WC.DownloadFile(url, path);
                        OK = true;
                    }
                    catch (Exception)
                    {
                        TryLimit--;
                    }
                }
            }
            catch (Exception ex)
            {

                throw new Exception(string.Format("ExecDownload: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Copies the list URLs, catalog URLs, temp path and recipient list from Settings into a
        /// new CLS_ConfigListasNegrasInfo, stores it in ConfigLN and returns it; any failure
        /// becomes a generic configuration error.
        /// </summary>
        private CLS_ConfigListasNegrasInfo LoadConfigLN()
        {
            try
            {
                ConfigLN = new CLS_ConfigListasNegrasInfo();
                ConfigLN.Listado69B = Settings.Default.Listado69B;
                ConfigLN.Listado69 = Settings.Default.Listado69;
                ConfigLN.Cancelados = Settings.Default.Cancelados;
                ConfigLN.CondonadosMultas = Settings.Default.CondonadosMultas;
                ConfigLN.CondonadosConcursoMercantil = Settings.Default.CondonadosConcursoMercantil;
                ConfigLN.CondonadosRecargos = Settings.Default.CondonadosRecargos;
                ConfigLN.CondonadosDecreto = Settings.Default.CondonadosDecreto;
                ConfigLN.RetornoInversiones = Settings.Default.RetornoInversiones;
                ConfigLN.Exigibles = Settings.Default.Exigibles;
                ConfigLN.Firmes = Settings.Default.Firmes;
                ConfigLN.NoLocalizados = Settings.Default.NoLocalizados;
                ConfigLN.Sentencias = Settings.Default.Sentencias;
                ConfigLN.Eliminados = Settings.Default.Eliminados;

                ConfigLN.URLCatalogo69 = Settings.Default.URLCatalogo69;
                ConfigLN.Definitivos = Settings.Default.Definitivos;
                ConfigLN.Desvirtuados = Settings.Default.Desvirtuados;
                ConfigLN.Presuntos = Settings.Default.Presuntos;
                ConfigLN.SentenciasFavorables = Settings.Default.SentenciasFavorables;
                ConfigLN.URLCatalogo69B = Settings.Default.URLCatalogo69B;

                ConfigLN.TemporalPath = Settings.Default.TempPath;
                ConfigLN.EmailArticulo69 = Settings.Default.EmailArticulo69;
                return ConfigLN;
            }
            catch (Exception)
            {

                throw new Exception("Error al cargar la configuracion");
            }
        }

        /// <summary>
        /// Columns for the per-file summary; Dif_Descargados and Dif_Columnas are compared with 0
        /// in EnviarResultadosDescargas to raise the alert.
        /// </summary>
        public void EstructuraResult69B()
        {
            Dt_Totales.Columns.Add("Estatus", typeof(string));
            Dt_Totales.Columns.Add("Articulo", typeof(string));
            Dt_Totales.Columns.Add("Total", typeof(int));
            Dt_Totales.Columns.Add("TotalIndividual", typeof(int));
            Dt_Totales.Columns.Add("Dif_Descargados", typeof(int));
            Dt_Totales.Columns.Add("ColumnasBD", typeof(int));
            Dt_Totales.Columns.Add("ColumnasDoc", typeof(int));
            Dt_Totales.Columns.Add("Dif_Columnas", typeof(int));
            Dt_Totales.Columns.Add("ColumExtras", typeof(string));

        }

        public void EstructuraTablaPruebas()
        {
            Dt_Pruebas.Columns.Add("Archivo", typeof(string));
            Dt_Pruebas.Columns.Add("Estatus", typeof(string));
            Dt_Pruebas.Columns.Add("Articulo", typeof(string));
            Dt_Pruebas.Columns.Add("RFC", typeof(string));
            Dt_Pruebas.Columns.Add("Respuesta", typeof(string));
            Dt_Pruebas.Columns.Add("Resultado", typeof(string));
        }

        /// <summary>
        /// Deletes the file named in the descriptor's first field from path when it exists.
        /// </summary>
        private void DeleteFiles(string path, string file)
        {
            try
            {
                string[] DivFile = file.Split('|');
                string fileName = DivFile[0];

                if (File.Exists(string.Format("{0}{1}", path, fileName)))
                {
                    File.Delete(string.Format("{0}{1}", path, fileName));
                }
            }
            catch (Exception ex)
            {

                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Parses one downloaded CSV into its staging table. The table is truncated first, so it
        /// stays empty if parsing fails later. The empty result of select top(0) * gives a
        /// DataTable with the destination schema, so new rows carry the table's exact columns in
        /// ordinal order for SqlBulkCopy. Afterwards one RFC is sampled into Dt_Pruebas and a
        /// column-count summary appended to Dt_Totales.
        /// </summary>
        private void ProcessFiles(string path, string file)
        {
            string[] DivFile = file.Split('|');
            string fileName = DivFile[0];
            string BookNameP = DivFile[1];
            string tipo = DivFile[2];
            string RID = "";

            CultureInfo culture = new CultureInfo("es-MX");
            try
            {
                // Today's date as short-date text, converted back below, so FHA_ALTA and
                // FHA_CAMBIO carry the date without time.
                string day = DateTime.Now.ToShortDateString();
                TruncateTable(BookNameP);


                DataTable dtTMP_Final = new DataTable();
                string filePath = string.Format("{0}{1}", path, fileName);

                // CLS_Excel.GetCSVFileData supplies the raw rows; this local hides the field of
                // the same name.
                DataTable Dt_TMP = CLS_Excel.GetCSVFileData(filePath);

                dtTMP_Final = SqlHelper.ExecuteDatatable(string.Format("select top(0) * from {0}", BookNameP), ConnectionString);

                while (Dt_TMP.Columns.Count < 7) Dt_TMP.Columns.Add();

                // Padding to seven columns just above lets row[6] be read even from narrower
                // files. For 69-B files, the first field of the first line from its 28th character
                // on becomes FechaPublicacionDOC_69B.
                if (tipo == "69B")
                {
                    BookNameLista69B = BookNameP;
                    string[] linesFile = File.ReadAllLines(filePath);
                    string[] links = linesFile[0].Split(new char[] { ',' }, StringSplitOptions.RemoveEmptyEntries);
                    FechaPublicacionDOC_69B = links[0].Substring(27);

                    foreach (DataRow row in Dt_TMP.Rows)
                    {
                        // Rows with an empty RFC cell, header rows whose RFC cell contains RFC,
                        // and rows whose RFC is the literal XXXXXXXXXXXX are skipped.
                        if (!string.IsNullOrEmpty(row[1].ToString()))
                        {
                            if (row[1].ToString().Contains("RFC"))
                            {
                                continue;
                            }
                            if (row[1].ToString().Trim() == "XXXXXXXXXXXX")
                            {
                                continue;
                            }

                            DataRow newRow = dtTMP_Final.NewRow();
                            RID = row[0].ToString();
                            string FHAPUB = row[5].ToString();
                            // Single quotes are stripped from the name.
                            string Nombre = row[2].ToString().Replace("'", "");

                            newRow["FHA_ALTA"] = Convert.ToDateTime(day);
                            newRow["USUARIO"] = "LORVAVEX";
                            newRow["RFC"] = row[1].ToString();
                            newRow["Nombre"] = Nombre;
                            newRow["Tipo"] = row[3].ToString();
                            newRow["Infosatpresunto"] = row[4].ToString();
                            newRow["fhasatpresunto"] = FHAPUB;
                            newRow["Infodofpresunto"] = row[6].ToString();

                            // Extra columns depend on the file: Definitivos and Desvirtuados read
                            // up to field 16 and need 17 fields, SentenciasFavorables needs 16 and
                            // maps field 15 to fhadofsentenciafavorable; Presuntos gets only the
                            // common columns. A shorter row throws IndexOutOfRangeException,
                            // reported with the row's first field.
                            switch (BookNameP)
                            {
                                case "fileDefinitivos":
                                    newRow["fhasatdesvirtuaron"] = row[7].ToString();
                                    newRow["Infodesvirtuaron"] = row[8].ToString();
                                    newRow["fhadofdesvirtuaron"] = row[9].ToString();
                                    newRow["Infodefinitivo"] = row[10].ToString();
                                    newRow["fhasatdefinitivos"] = row[11].ToString();
                                    newRow["fhadofdefinitivos"] = row[12].ToString();
                                    newRow["Infosentenciafavorable"] = row[13].ToString();
                                    newRow["fhasatsentenciafavorable"] = row[14].ToString();
                                    newRow["Infosentenciafavorable2"] = row[15].ToString();
                                    newRow["fhadofsentenciafavorable"] = row[16].ToString();
                                    break;
                                case "fileDesvirtuados":
                                    newRow["fhasatdesvirtuaron"] = row[7].ToString();
                                    newRow["Infodesvirtuaron"] = row[8].ToString();
                                    newRow["fhadofdesvirtuaron"] = row[9].ToString();
                                    newRow["Infodefinitivo"] = row[10].ToString();
                                    newRow["fhasatdefinitivos"] = row[11].ToString();
                                    newRow["fhadofdefinitivos"] = row[12].ToString();
                                    newRow["Infosentenciafavorable"] = row[13].ToString();
                                    newRow["fhasatsentenciafavorable"] = row[14].ToString();
                                    newRow["Infosentenciafavorable2"] = row[15].ToString();
                                    newRow["fhadofsentenciafavorable"] = row[16].ToString();
                                    break;
                                case "fileSentenciasFavorables":
                                    newRow["fhasatdesvirtuaron"] = row[7].ToString();
                                    newRow["Infodesvirtuaron"] = row[8].ToString();
                                    newRow["fhadofdesvirtuaron"] = row[9].ToString();
                                    newRow["Infodefinitivo"] = row[10].ToString();
                                    newRow["fhasatdefinitivos"] = row[11].ToString();
                                    newRow["fhadofdefinitivos"] = row[12].ToString();
                                    newRow["Infosentenciafavorable"] = row[13].ToString();
                                    newRow["fhasatsentenciafavorable"] = row[14].ToString();
                                    newRow["fhadofsentenciafavorable"] = row[15].ToString();
                                    break;
                            }

                            // New rows start with Descargado and Eliminado false and the load date
                            // as FHA_CAMBIO.
                            newRow["Descargado"] = false;
                            newRow["Eliminado"] = false;
                            newRow["FHA_CAMBIO"] = Convert.ToDateTime(day);
                            newRow["FHA_CAMBIO_SAT"] = FechaPublicacionSAT_69B;
                            newRow["FHA_CAMBIO_DOC"] = FechaPublicacionDOC_69B;

                            dtTMP_Final.Rows.Add(newRow);
                        }
                    }

                    dt_lista69b = dtTMP_Final;

                    if (dtTMP_Final != null && dtTMP_Final.Rows.Count > 0)
                    {
                        // Nothing is bulk-copied when no row survived, leaving the table
                        // truncated.
                        BulkIns(dtTMP_Final, BookNameP);
                    }

                }
                else
                {
                    if (tipo == "69")
                    {
                        foreach (DataRow row in Dt_TMP.Rows)
                        {
                            // For 69 files the Tipo cell drives filtering: rows with an empty
                            // Tipo, header rows whose Tipo contains SUPUESTO, and rows whose RFC
                            // is the placeholder literal are skipped.
                            if (!string.IsNullOrEmpty(row[3].ToString()))
                            {
                                if (row[3].ToString().Contains("SUPUESTO"))
                                {
                                    continue;
                                }
                                if (row[0].ToString().Trim() == "XXXXXXXXXXXX")
                                {
                                    continue;
                                }

                                DataRow newRow = dtTMP_Final.NewRow();
                                string FHAINI = row[4].ToString();

                                newRow["FHA_ALTA"] = Convert.ToDateTime(day);
                                newRow["USUARIO"] = "LORVAVEX";
                                newRow["RFC"] = row[0].ToString();
                                newRow["Nombre"] = row[1].ToString().Replace("'", "");
                                newRow["Tipo"] = row[3].ToString();
                                newRow["Persona"] = row[2].ToString();
                                newRow["FechaIni"] = FHAINI;
                                newRow["Monto"] = row[5].ToString();

                                // If FechaPub cannot be set, for instance when the staging table
                                // has no such column, the error is ignored and the cell stays
                                // unset.
                                try
                                {
                                    newRow["FechaPub"] = row[6].ToString();
                                }
                                catch { }

                                newRow["Eliminado"] = false;
                                newRow["Descargado"] = false;
                                newRow["FHA_CAMBIO"] = Convert.ToDateTime(day);
                                newRow["FHA_CAMBIO_SAT"] = FechaPublicacionSAT_69;
                                // 69 rows carry no document date.
                                newRow["FHA_CAMBIO_DOC"] = "";

                                dtTMP_Final.Rows.Add(newRow);
                            }
                        }

                        if (dtTMP_Final != null && dtTMP_Final.Rows.Count > 0)
                        {
                            BulkIns(dtTMP_Final, BookNameP);
                        }
                    }
                }



                #region Summary

                DataRow dtRow = Dt_Totales.NewRow();
                // Row counts accumulate across files in Totales69.
                Totales69 = Totales69 + dtTMP_Final.Rows.Count;

                if (dtTMP_Final.Rows.Count > 0)
                {
                    Random r = new Random();
                    // Random.Next excludes its upper bound, so with n rows the sample index runs
                    // from 0 to n-2; with one row Next(0, 0) returns 0.
                    int x = r.Next(0, dtTMP_Final.Rows.Count - 1);
                    string RandomTipo = dtTMP_Final.Rows[x]["Tipo"].ToString();

                    DataRow TablaPruebas = Dt_Pruebas.NewRow();
                    TablaPruebas["Archivo"] = fileName;
                    TablaPruebas["Estatus"] = RandomTipo;
                    TablaPruebas["Articulo"] = tipo;
                    TablaPruebas["RFC"] = dtTMP_Final.Rows[x]["RFC"].ToString();
                    TablaPruebas["Respuesta"] = "";
                    TablaPruebas["Resultado"] = "";

                    Dt_Pruebas.Rows.Add(TablaPruebas);
                }

                List<string> ValuesColumnas;
                // Header row used for the column check: the first line for 69 files, the third
                // line for 69-B files.
                if (tipo == "69") ValuesColumnas = VerificarColumnasDocAndBD(filePath, 0, BookNameP);
                else ValuesColumnas = VerificarColumnasDocAndBD(filePath, 3, BookNameP);

                dtRow["Estatus"] = BookNameP;
                dtRow["Articulo"] = tipo;
                // Total and TotalIndividual get the same count and Dif_Descargados is 0, so only
                // column differences, failed sample checks or an error message can raise the alert
                // later.
                dtRow["Total"] = dtTMP_Final.Rows.Count;
                dtRow["TotalIndividual"] = dtTMP_Final.Rows.Count;
                dtRow["Dif_Descargados"] = 0;
                dtRow["ColumnasBD"] = ValuesColumnas[0];
                dtRow["ColumnasDoc"] = ValuesColumnas[1];
                dtRow["Dif_Columnas"] = ValuesColumnas[2];
                dtRow["ColumExtras"] = ValuesColumnas[3];

                Dt_Totales.Rows.Add(dtRow);

                #endregion

                dtTMP_Final.Dispose();

            }
            catch (Exception ex)
            {
                // RID is set only while parsing 69-B rows, so errors in 69 files report an empty
                // record id.
                throw new Exception("Process File " + fileName + ": regitro: " + RID + ex.Message);
            }

        }

        /// <summary>
        /// Builds and mails an HTML summary of the last load from Dt_Totales and Dt_Pruebas, so
        /// LoadBlacklistIndividual must have run on this instance and ConfigLN must be loaded.
        /// Alert turns true when any row has a non-zero Dif_Descargados or Dif_Columnas, when any
        /// sample check is Incorrecto, or when Msg is non-empty; it prefixes both subjects with
        /// Alerta. Errors are written to the console and rethrown.
        /// </summary>
        public void EnviarResultadosDescargas(string Msg, List<string> ListArchivos)
        {
            try
            {
                DataRow[] RowsFilter69;
                DataRow[] RowsFilter69B;
                string TRfiltro69 = string.Empty;
                string TRfiltro69B = string.Empty;
                string TRfiltroResultado = string.Empty;

                RowsFilter69 = Dt_Totales.Select("Articulo='69'");
                RowsFilter69B = Dt_Totales.Select("Articulo='69B'");

                StringBuilder Filtro69 = new StringBuilder();
                bool Alert = false;
                foreach (DataRow row in RowsFilter69)
                {
                    Filtro69.AppendFormat("<TR>{0}", Environment.NewLine);
                    // 69 rows drop the file prefix from the table name; 69-B rows show it
                    // unchanged.
                    Filtro69.AppendFormat("<TD WIDTH=150>{0}</TD>{1}", row["Estatus"].ToString().Replace("file", ""), Environment.NewLine);
                    Filtro69.AppendFormat("<TD WIDTH=150>{0}</TD>{1}", row["Total"].ToString(), Environment.NewLine);
                    
                    Filtro69.AppendFormat("<TD WIDTH=150>{0}</TD>{1}", row["TotalIndividual"].ToString(), Environment.NewLine);
                    Filtro69.AppendFormat("<TD WIDTH=95>{0}</TD>{1}", row["Dif_Descargados"].ToString(), Environment.NewLine);
                    Filtro69.AppendFormat("<TD WIDTH=107>{0}</TD>{1}", row["ColumnasBD"].ToString(), Environment.NewLine);
                    Filtro69.AppendFormat("<TD WIDTH=107>{0}</TD>{1}", row["ColumnasDoc"].ToString(), Environment.NewLine);
                    Filtro69.AppendFormat("<TD WIDTH=82>{0}</TD>{1}", row["Dif_Columnas"].ToString(), Environment.NewLine);
                    Filtro69.AppendFormat("<TD WIDTH=200>{0}</TD>{1}", row["ColumExtras"].ToString(), Environment.NewLine);
                    Filtro69.AppendFormat("</TR>{0}", Environment.NewLine);
                    if ((row["Dif_Descargados"].ToString() != "0" || row["Dif_Columnas"].ToString() != "0") && !Alert)
                    {
                        Alert = true;
                    }
                }
                TRfiltro69 = Filtro69.ToString();

                Filtro69 = new StringBuilder();

                foreach (DataRow row in RowsFilter69B)
                {
                    Filtro69.AppendFormat("<TR>{0}", Environment.NewLine);
                    Filtro69.AppendFormat("<TD WIDTH=114>{0}</TD>{1}", row["Estatus"].ToString(), Environment.NewLine);
                    Filtro69.AppendFormat("<TD WIDTH=100>{0}</TD>{1}", row["Total"].ToString(), Environment.NewLine);
                    Filtro69.AppendFormat("<TD WIDTH=130>{0}</TD>{1}", row["TotalIndividual"].ToString(), Environment.NewLine);
                    Filtro69.AppendFormat("<TD WIDTH=95>{0}</TD>{1}", row["Dif_Descargados"].ToString(), Environment.NewLine);
                    Filtro69.AppendFormat("<TD WIDTH=107>{0}</TD>{1}", row["ColumnasBD"].ToString(), Environment.NewLine);
                    Filtro69.AppendFormat("<TD WIDTH=107>{0}</TD>{1}", row["ColumnasDoc"].ToString(), Environment.NewLine);
                    Filtro69.AppendFormat("<TD WIDTH=82>{0}</TD>{1}", row["Dif_Columnas"].ToString(), Environment.NewLine);
                    Filtro69.AppendFormat("<TD WIDTH=200>{0}</TD>{1}", row["ColumExtras"].ToString(), Environment.NewLine);
                    Filtro69.AppendFormat("</TR>{0}", Environment.NewLine);
                    if ((row["Dif_Descargados"].ToString() != "0" || row["Dif_Columnas"].ToString() != "0") && !Alert)
                    {
                        Alert = true;
                    }
                }
                TRfiltro69B = Filtro69.ToString();

                Filtro69 = new StringBuilder();
                string Estatus = string.Empty;
                string RFCResult = string.Empty;

                if (Dt_Pruebas.Rows.Count > 0)
                {
                    foreach (DataRow row in Dt_Pruebas.Rows)
                    {
                        Filtro69.AppendFormat("<TR>{0}", Environment.NewLine);
                        Filtro69.AppendFormat("<TD WIDTH=146>{0}</TD>{1}", row["Archivo"].ToString(), Environment.NewLine);
                        Filtro69.AppendFormat("<TD WIDTH=144>{0}</TD>{1}", row["Estatus"].ToString(), Environment.NewLine);
                        Filtro69.AppendFormat("<TD WIDTH=85>{0}</TD>{1}", row["Articulo"].ToString(), Environment.NewLine);
                        Filtro69.AppendFormat("<TD WIDTH=129>{0}</TD>{1}", row["RFC"].ToString(), Environment.NewLine);

                        // Each sampled RFC is looked up again by its article. For eliminados.csv
                        // an empty answer counts as correct; for other files the answer must equal
                        // the sampled Tipo after trimming.
                        if (row["Articulo"].ToString() == "69")
                            RFCResult = GetAriculo69(row["RFC"].ToString());
                        else RFCResult = GetArticulo69B(row["RFC"].ToString());

                        if (row["Archivo"].ToString() == "eliminados.csv")
                            Estatus = RFCResult.Trim() == string.Empty ? "Correcto" : "Incorrecto";
                        else
                            Estatus = RFCResult.Trim() == row["Estatus"].ToString().Trim() ? "Correcto" : "Incorrecto";

                        Filtro69.AppendFormat("<TD WIDTH=124>{0}</TD>{1}", RFCResult, Environment.NewLine);
                        Filtro69.AppendFormat("<TD WIDTH=92>{0}</TD>{1}", Estatus, Environment.NewLine);
                        Filtro69.AppendFormat("</TR>{0}", Environment.NewLine);

                        if (Estatus == "Incorrecto" && !Alert)
                        {
                            Alert = true;
                        }
                    }
                }
                TRfiltroResultado = Filtro69.ToString();

                string ResultImport = "";
                if (string.IsNullOrEmpty(Msg))
                {
                    ResultImport = "<b>Resultados de Importacion: </b> <font color='#000099'><b>Importacion Satisfactoria.</b></font>";
                }
                else
                {
                    ResultImport = string.Format("<b>Resultados de Importacion: </b> <font color='#FF0000'> <b>Error ({0})</b></font>", Msg);
                    Alert = true;
                }

                string hbody;
                // Placeholders in the BodyListasNegrasResumen resource are replaced textually; a
                // placeholder missing from the template is simply skipped.
                hbody = Resources.BodyListasNegrasResumen.Replace("@TituloEncabezado", "Tabla de diferencias en resultados de descargas e importacion de las lista negras 69 y 69B.");
                hbody = hbody.Replace("@ResImp", ResultImport);
                hbody = hbody.Replace("@TituloB", "Resumen Listado de contribuyentes (Artículo 69-B del Código Fiscal de la Federación)");
                hbody = hbody.Replace("@Titulo69", "Resumen Listado de contribuyentes (Artículo 69 del Código Fiscal de la Federación)");
                hbody = hbody.Replace("@Row69", TRfiltro69);
                hbody = hbody.Replace("@RowB", TRfiltro69B);
                hbody = hbody.Replace("@RowVer", TRfiltroResultado);

                // Recipients come from EmailArticulo69 split on semicolons; Split yields at least
                // one entry, so the count check passes whenever the setting is not null. The first
                // address is passed separately as the fifth argument along with the full list, and
                // nothing is sent when no mail configuration is returned.
                List<string> ListDestinosAdmin = ConfigLN.EmailArticulo69.Split(';').ToList<string>();

                if (ListDestinosAdmin != null && ListDestinosAdmin.Count > 0)
                {
                    CLS_ClientConfiguration ClientConfiguration = new CLS_ClientConfiguration();
                    var ConfigCorreo = ClientConfiguration.GetConfig();

                    if (ConfigCorreo != null)
                    {
                        string subject = "Resumen de Diferencias en lista Negras";
                        string subject2 = "Resumen de Diferencia de descargas de listas negras del articulo 69 y 69-B";

                        CLS_Email.SendEmailMessage(ConfigCorreo.SmtpServer, ConfigCorreo.SmtpPort, ConfigCorreo.SmtpLogin, ConfigCorreo.SmtpPass, ListDestinosAdmin[0],
                            Alert ? "Alerta " + subject : subject,
                            ListDestinosAdmin,
                            Alert ? "Alerta " + subject2 : subject2,
                            hbody);
                    }
                }
            }
            catch (Exception ex)
            {
                string msg = string.Format("CLS_ListanegraBAL.EnviarResultadosDescargas: {0}", ex.Message);
                Console.WriteLine(msg);
                throw new Exception(string.Format("EnviarResultadosDescargas: {0}", msg));
            }
        }

        /// <summary>
        /// Scrapes the last-update text from a catalog page. The vinculo.html?page= fragment is
        /// removed from the URL, the HTML is saved to Articulo.txt under ConfigLN.DescargasPath and
        /// read back until a line holds both markers. That line is split on '&gt;' and the second
        /// piece, without the fixed prefix, periods and '&lt;/td', is returned. Example: &lt;td
        /// class="auto-style2" &gt;Información actualizada al X.&lt;/td&gt; yields X. No matching
        /// line gives an empty string.
        /// </summary>
        public string VerificarFechaActualizaionSAT(string URL, string Articulo)
        {
            WebClient wc = new WebClient();
            string FechaSAT = string.Empty;
            string NewURL = URL.Replace("vinculo.html?page=", "");
            string DownloadString = (wc.DownloadString(NewURL));
            string pathTemp = string.Format("{0}{1}.txt", ConfigLN.DescargasPath, Articulo);

            if (File.Exists(pathTemp))
            {
                File.Delete(pathTemp);
            }

            using (StreamWriter sw = File.CreateText(pathTemp))
            {
                sw.WriteLine(DownloadString);
            }

            var fichero = new StreamReader(pathTemp);

            string linea;
            bool EncntroCoincidencia = false;

            while (!EncntroCoincidencia)
            {
                linea = fichero.ReadLine();
                if (linea == null) break;
                //Verificar si existe coincidencia
                if (linea.Contains("<td class=\"auto-style2\" ") && linea.Contains("Información actualizada"))
                {
                    EncntroCoincidencia = true;
                    string[] div = linea.Split(new char[] { '>' }, StringSplitOptions.RemoveEmptyEntries);

                    FechaSAT = div[1].ToString().Replace("Información actualizada al ", "").Replace(".", "").Replace("</td", "");
                }
            }
            fichero.Close();

            if (File.Exists(pathTemp))
            {
                File.Delete(pathTemp);
            }

            return FechaSAT;
        }

        /// <summary>
        /// Compares the column count of a CSV header row with the staging table and returns four
        /// strings: table columns, document columns, their difference, and the cleaned names of
        /// surplus document columns joined by semicolons. Fila 0 counts non-empty fields of the
        /// first line; Fila n reads n lines and counts the nth minus one. The table count comes
        /// from a new instance whose connection string is the global one, not this instance's.
        /// </summary>
        public List<string> VerificarColumnasDocAndBD(string FilePath, int Fila, string BookNameP)
        {
            int TotalColDocemnto = 0;
            int TotalColumnasMenos = 0;
            int TotalColumnasBD = 0;
            CLS_Articulo69DAL ArticuloDAL = new CLS_Articulo69DAL();
            List<string> str = new List<string>();
            // The CSV is read as Windows-1252 text.
            StreamReader streamReader = new StreamReader(FilePath, Encoding.GetEncoding(1252));
            string[] columnsDoc = new string[] { "" };
            string columnDif = "";
            if (Fila == 0)
            {
                columnsDoc = streamReader.ReadLine().Split(',');
                foreach (var item in columnsDoc)
                {
                    if (!string.IsNullOrEmpty(item))
                        TotalColDocemnto += 1;
                }
            }
            else
            {
                for (int i = 1; i <= Fila; i++)
                {
                    columnsDoc = streamReader.ReadLine().Split(',');
                    if (Fila == i)
                    {
                        foreach (var item in columnsDoc)
                        {
                            if (!string.IsNullOrEmpty(item))
                                TotalColDocemnto += 1;

                        }
                        TotalColDocemnto -= 1;

                    }

                }
            }

            TotalColumnasBD = ArticuloDAL.TotalColumnasBD(BookNameP);
            TotalColumnasMenos = TotalColDocemnto - TotalColumnasBD;

            str.Add(TotalColumnasBD.ToString());
            str.Add(TotalColDocemnto.ToString());
            str.Add(TotalColumnasMenos.ToString());

            // Surplus names are taken by raw field position from the table count through the
            // document count inclusive; positions past the split array fall into the empty catch.
            // Example: table 5, document 7 reads indices 5, 6 and 7, then the trailing semicolon
            // is removed.
            if (TotalColumnasMenos > 0)
            {
                for (int i = TotalColumnasBD; i <= TotalColDocemnto; i++)
                {
                    try
                    {
                        columnDif = columnDif + RemoveSpecialCharacters(columnsDoc[i].ToString()) + ";";
                    }
                    catch
                    {
                    }

                }
                if (!string.IsNullOrWhiteSpace(columnDif))
                {
                    columnDif = columnDif.Substring(0, columnDif.Length - 1);
                }

            }
            str.Add(columnDif);

            return str;
        }

        /// <summary>
        /// Encodes to ISO-8859-8 bytes and decodes them as UTF-8, then removes every character
        /// outside ASCII letters, digits and underscore. Example: Fecha Pub. becomes FechaPub. Null
        /// or whitespace returns an empty string.
        /// </summary>
        public string RemoveSpecialCharacters(string Str)
        {
            try
            {
                if (!string.IsNullOrWhiteSpace(Str))
                {
                    byte[] bytes = Encoding.GetEncoding("ISO-8859-8").GetBytes(Str);
                    string str = Encoding.UTF8.GetString(bytes);
                    Regex rgx = new Regex("[^a-zA-Z0-9_]");
                    return rgx.Replace(str, string.Empty);
                }

                return "";
            }
            catch (Exception ex)
            {

                throw new Exception(string.Format("RemoveSpecialCharacters: {0}", ex.Message));
            }
        }

        public string GetArticulo69B(string RFC)
        {
            try
            {
                return "";
            }
            catch (Exception ex)
            {
                return ex.ToString();
            }
        }

        public string GetAriculo69(string RFC)
        {
            try
            {
                return "";
            }
            catch (Exception ex)
            {
                return ex.ToString();
            }
        }

        /// <summary>
        /// Runs the embedded UpdateOrInsertLN script and returns ErrMessage from its first result
        /// row; a script that returns no rows makes Rows[0] throw, rethrown with the method name.
        /// </summary>
        public string InsertOrUpdateLN()
        {
            try
            {
                string query = Resources.UpdateOrInsertLN.ToString();
                DataTable dtResult = SqlHelper.ExecuteDatatable(query, ConnectionString);

                return dtResult.Rows[0]["ErrMessage"].ToString();

            }
            catch (Exception ex)
            {
                throw new Exception("InsertOrUpdateLN: " + ex.Message);
            }
        }

        /// <summary>
        /// Copies all rows into TableName in one SqlBulkCopy with default options, which map
        /// columns by ordinal position; ProcessFiles builds the DataTable from the destination's
        /// own schema, so the order matches.
        /// </summary>
        public void BulkIns(DataTable dt, string TableName)
        {
            using (SqlBulkCopy s = new SqlBulkCopy(ConnectionString))
            {
                s.DestinationTableName = TableName;
                s.WriteToServer(dt);
                s.Close();
            }
        }

        public void TruncateTable(string TableName)
        {
            try
            {
                // The table name goes into the command as given, without quoting; callers pass
                // staging names from the file descriptors.
                string trntable = string.Format("truncate table {0}", TableName);
                SqlHelper.ExecuteNonQuery(trntable, ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception("TruncateTable: " + ex.Message);
            }
        }

        /// <summary>
        /// Counts the staging table's columns in INFORMATION_SCHEMA, excluding housekeeping
        /// columns, plus Monto and FechaPub for the four listed tables and FechaPub for
        /// fileEliminados. Example: fileFirmes with the nine excluded housekeeping columns plus
        /// RFC, Nombre, Tipo, Monto and FechaPub counts 3. The match is by TABLE_NAME only, across
        /// schemas.
        /// </summary>
        public int TotalColumnasBD(string BookNameP)
        {
            string columExtra = "";
            string sysconnUCFG = ConnectionString;
            if (BookNameP == "fileExigibles" || BookNameP == "fileFirmes" || BookNameP == "fileNoLocalizados" || BookNameP == "fileSentencias")
            {
                columExtra = ",'Monto','FechaPub'";
            }
            if (BookNameP == "fileEliminados")
            {
                columExtra = ",'FechaPub'";
            }

            string query = string.Format("SELECT count(*) FROM Information_Schema.Columns WHERE TABLE_NAME = '{0}' and COLUMN_NAME not in ('CVE_ENC','FHA_ALTA','Usuario','FHA_CAMBIO','Descargado','FHA_CAMBIO_SAT','FHA_CAMBIO_DOC','Eliminado','FechaEliminacion' {1})", BookNameP, columExtra);

            object mObjParameter = SqlHelper.ExecuteScalar(query, sysconnUCFG);
            return Convert.ToInt32(mObjParameter);
        }

        #endregion

        #region Importar Listas Negras

        /// <summary>
        /// Rebuilds the RFC book from the LN69 list. The table is truncated, removing every row
        /// including soft-deleted ones, then repopulated for clients when tipo is 2 or 0 and for
        /// suppliers when tipo is 1 or 0. New rows are numbered and the filtered rows returned, or
        /// null when none. Any other tipo still truncates and inserts nothing.
        /// </summary>
        public DataTable GetBoletinados(int tipo)
        {
            try
            {

                CLS_MAESTRA MAESTRA = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
                HeaderTableName = MAESTRA.GetHeaderTableName(BookName);
                string HeaderTableNameProveedores = MAESTRA.GetHeaderTableName("eSupplier");


                StringBuilder Query = new StringBuilder();
                // The TRUNCATE is only queued here; it runs with the rest of the batch, which
                // executes only when the table name resolved.
                Query.AppendLine(string.Format("TRUNCATE TABLE {0}", HeaderTableName));
                string Where = string.Empty;

                //Insertar los RFCs para clientes y proveedores
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // Where ends as Clientes for tipo 2, Proveedores for tipo 1 and empty for tipo
                    // 0, so tipo 0 returns both origins.
                    if (tipo == 2 || tipo == 0)
                    {
                        Where = "WHERE ORIGEN='Clientes'";
                        Query.AppendFormat("INSERT INTO {0}(RFC,RAZONSOCIAL,TIPO,PERSONA,FECHAINICIAL,FECHAPUBLICACION,ISARTICULO69,ESTATUSINVESTIGACION,ORIGEN)", HeaderTableName);
                        Query.AppendLine("SELECT RFC, NOMBRE,TIPO, PERSONA,");
                        // SUBSTRING from 0 with length 11 yields the first ten characters, parsed
                        // with style 103 as dd/mm/yyyy; an empty or null value stays null.
                        Query.AppendLine("CASE WHEN LEN(ISNULL(FECHAINI,''))<1 THEN NULL ELSE CONVERT(DATE,SUBSTRING(FECHAINI,0,11),103)END, ");
                        Query.AppendLine("CASE WHEN LEN(ISNULL(FECHAPUB,''))<1 THEN NULL ELSE CONVERT(DATE,SUBSTRING(FECHAPUB,0,11),103)END,");
                        Query.AppendLine("1,'', 'Clientes' ");
                        // Only RFCs active in the client table and not flagged ELIMINADO are
                        // copied; the client table is named literally here while suppliers use the
                        // resolved eSupplier table.
                        Query.AppendLine("FROM LN69 AS LN WHERE RFC IN (SELECT RFC FROM ECLIENT WHERE NUM_DOC > 0) and isnull(ELIMINADO, 0) = 0;");
                    }

                    if (tipo == 1 || tipo == 0)
                    {
                        if (string.IsNullOrEmpty(Where))
                        {
                            Where = "WHERE ORIGEN='Proveedores'";
                        }
                        else
                        {
                            Where = "";
                        }
                        Query.AppendFormat("INSERT INTO {0}(RFC,RAZONSOCIAL,TIPO,PERSONA,FECHAINICIAL,FECHAPUBLICACION,ISARTICULO69,ESTATUSINVESTIGACION,ORIGEN)", HeaderTableName);
                        Query.AppendLine("SELECT RFC, NOMBRE,TIPO, PERSONA, ");
                        Query.AppendLine("CASE WHEN LEN(ISNULL(FECHAINI,''))<1 THEN NULL ELSE CONVERT(DATE,SUBSTRING(FECHAINI,0,11),103)END, ");
                        Query.AppendLine("CASE WHEN LEN(ISNULL(FECHAPUB,''))<1 THEN NULL ELSE CONVERT(DATE,SUBSTRING(FECHAPUB,0,11),103)END,");
                        Query.AppendLine("1,'', 'Proveedores' ");
                        Query.AppendFormat("FROM LN69 AS LN WHERE RFC IN (SELECT RFC FROM {0} WHERE NUM_DOC > 0) and isnull(ELIMINADO, 0) = 0;", HeaderTableNameProveedores);
                    }
                    //Numeros de control

                    Query.AppendLine("DECLARE @NUM_DOC NUMERIC;");
                    // @NUM_DOC starts one below FOL_ACT; the UPDATE assigns the variable and the
                    // column together for each null NUM_DOC, serially because of MAXDOP 1, and the
                    // counter is written back one past the last number. Example: FOL_ACT 100 and
                    // three new rows give 100, 101 and 102 and set FOL_ACT to 103. The write-back
                    // matches DES_BLOQ against the resolved table name.
                    Query.AppendLine("SET @NUM_DOC = ((SELECT TOP 1 FOL_ACT FROM DBCONF_BLOQ WHERE DES_BLOQ='RFCARTICULO69' AND ESTATUS='A' )-1);");
                    Query.AppendFormat("UPDATE {0} SET @NUM_DOC = NUM_DOC= @NUM_DOC + 1 WHERE NUM_DOC IS NULL  OPTION(MAXDOP 1);", HeaderTableName);
                    Query.AppendFormat("UPDATE DBCONF_BLOQ SET FOL_ACT=@NUM_DOC+1 WHERE DES_BLOQ='{0}';", HeaderTableName);

                    Query.AppendFormat("SELECT * FROM {0} {1}", HeaderTableName, Where);


                    DataTable dt = SqlHelper.ExecuteDatatable(Query.ToString(), ConnectionString);
                    if (dt != null && dt.Rows.Count > 0)
                        return dt;
                    else
                        return null;
                }
                else
                {
                    return null;
                }

            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetBoletinados: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Joins LN69 rows for the listed RFCs to the book: ID is the book's NUM_DOC or 0 when
        /// absent, and Origen is the constant text Clientes. The join has no NUM_DOC filter, so a
        /// book RFC with several rows, soft-deleted ones included, repeats the LN69 row. Returns
        /// null when nothing matches.
        /// </summary>
        public DataTable GetBoletinadosRFC(string RFCs)
        {
            try
            {

                CLS_MAESTRA MAESTRA = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
                HeaderTableName = MAESTRA.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    string Query = string.Format("select isnull({0}.NUM_DOC,0) as ID, ln.RFC,ln.Nombre as RazonSocial, ln.Tipo,'' as [Message], ln.Persona, ln.FechaIni as FechaInicial, ln.FechaPub as FechaPublicacion, 1 as IsArticulo69, '' as EstatusInvestigacion, 'Clientes' as Origen from ln69 as ln left join {0} on {0}.rfc = ln.rfc where ln.rfc in ({1})", HeaderTableName, ToSqlList(RFCs));
                    DataTable dt = SqlHelper.ExecuteDatatable(Query, ConnectionString);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        return dt;
                    }
                    else
                        return null;
                }
                else
                {
                    return null;
                }

            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetBoletinadosRFC: {0}", ex.Message));
            }
        }

        /// <summary>
        /// True when the last update stamp is today. TimeSpan.Days truncates, so a stamp from
        /// yesterday with a time part also gives 0; with no stamp FechaActualizacion returns
        /// DateTime.MinValue and the result is false.
        /// </summary>
        public bool isVerifiedToday()
        {

            DateTime FecchaUltimaActualizacion = FechaActualizacion();

            int days = (DateTime.Today - FecchaUltimaActualizacion).Days;
            if (days == 0)
                return true;
            return false;
        }

        /// <summary>
        /// Reads one non-null FHA_CAMBIO from ln69 without ordering, or an empty string when the
        /// table does not exist; an empty or null answer yields default(DateTime).
        /// </summary>
        public DateTime FechaActualizacion()
        {
            try
            {
                string query = string.Format("IF (EXISTS (SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES  WHERE TABLE_NAME = 'ln69')) SELECT top 1 FHA_CAMBIO from ln69 where FHA_CAMBIO is not null ELSE SELECT ''");
                object ObjDocsFile = SqlHelper.ExecuteScalar(query, ConnectionString);
                DateTime FecchaActualizacion = default(DateTime);

                if (ObjDocsFile != null && !string.IsNullOrEmpty(ObjDocsFile.ToString()))
                    FecchaActualizacion = Convert.ToDateTime(ObjDocsFile);
                return FecchaActualizacion;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("FechaActualizacion: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Soft-deletes book rows whose RFC is active in neither the client table nor the supplier
        /// table. It runs when at least one of the two tables resolves and returns 1 after
        /// executing, 0 when neither does; ExecuteDatatable carries the UPDATE and its table is
        /// discarded.
        /// </summary>
        public int DeleteRFC()
        {
            try
            {
                CLS_MAESTRA MAESTRA = new CLS_MAESTRA { ConnectionString = this.ConnectionString };
                HeaderTableName = MAESTRA.GetHeaderTableName(BookName);
                string HeaderTableNameEClient = MAESTRA.GetHeaderTableName("eClient");
                string HeaderTableNameESupplier = MAESTRA.GetHeaderTableName("eSupplier");

                if (!string.IsNullOrEmpty(HeaderTableNameEClient) || !string.IsNullOrEmpty(HeaderTableNameESupplier))
                {
                    string query = string.Format("UPDATE A SET A.NUM_DOC = A.NUM_DOC * -1 from {0} A left join {1} c on A.rfc = c.rfc AND(C.NUM_DOC > 0) LEFT JOIN " +
                        "{2} P ON A.RFC = P.RFC AND (P.NUM_DOC > 0) where(c.rfc is null) AND(P.RFC IS NULL) AND(A.NUM_DOC > 0) ", HeaderTableName, HeaderTableNameEClient, HeaderTableNameESupplier);
                    DataTable dt = SqlHelper.ExecuteDatatable(query, ConnectionString, 999);
                    return 1;
                }
                else
                    return 0;
            }
            catch (Exception ex)
            {

                throw new Exception(string.Format("DeleteRFC: {0}", ex.Message));
            }
        }

        #endregion
    }
}
