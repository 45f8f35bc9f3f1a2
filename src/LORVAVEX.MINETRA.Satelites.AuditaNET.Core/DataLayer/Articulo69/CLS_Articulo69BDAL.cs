/*
 * Reads and writes the Articulo 69-B RFC book and related invoice data through generated T-SQL.
 * Each method first resolves a book's physical header table with CLS_MAESTRA.GetHeaderTableName,
 * then builds a script with StringBuilder or string.Format and runs it through SqlHelper, usually
 * against ConnectionString. Many reads load temporary tables, keep one row per RFC (the newest
 * FHA_ALTA or the highest ID), flag RFCs that have a live Digitalizador_Articulo69 entry, and
 * select and drop the temporaries in the same batch. Writes pass a CLS_FieldValues list to
 * Functions.InsertinBook or UpdateinBook, deletes negate NUM_DOC so that queries filtering on
 * num_doc > 0 skip the row, and many methods overwrite the HeaderTableName field as a side effect.
 */
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Text;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Articulo69
{
    /// <summary>
    /// Methods create their helpers, such as CLS_MAESTRA or a DAO, fresh on every call. An instance
    /// therefore holds only the connection string and the last table names that some method stored
    /// in its fields, and nothing resolved by one call is reused by the next.
    /// </summary>
    public class CLS_Articulo69BDAL
    {
        #region **** Constants ****

        /// <summary>
        /// Book name given to GetHeaderTableName to find the physical Articulo 69-B table.
        /// GetListaRFC(), GetListaRFCHistorial, GetListaRFCById and GetRelatedInvoicesCallBack
        /// still name RFCArticulo69B literally in their SQL, so they read that table whatever name
        /// the lookup returns.
        /// </summary>
        public const string BookName = "RFCArticulo69B";
        /// <summary>
        /// Holds the same text as BookName. GetRelatedInvoicesCallBack picks it when CurrentArticle
        /// is nonzero, and because the texts match, that lookup returns the same header table as
        /// the zero case.
        /// </summary>
        public const string BookName2 = "RFCArticulo69B";
        /// <summary>
        /// Book name of the master invoice table. The name resolved from it is spliced into the
        /// guardata steps of GetRelatedInvoicesCallBack and also stored in the
        /// HeaderTableNamegMaestra field.
        /// </summary>
        public const string BookNamegMaestra = "gMaestra";

        /// <summary>
        /// Origin filter for GetRelatedInvoicesCallBack. The int argument is cast straight to this
        /// enum, so by declaration order 0 means All, 1 Suppliers and 2 Clients, and these match
        /// the 'Proveedores' and 'Clientes' values of the Origen column used in the scripts.
        /// </summary>
        public enum OriginType
        {
            /// <summary>
            /// Value 0 selects RFC rows whose Origen is either 'Proveedores' or 'Clientes'.
            /// </summary>
            All,
            /// <summary>
            /// Value 1 selects only rows whose Origen is 'Proveedores'.
            /// </summary>
            Suppliers,
            /// <summary>
            /// Value 2 selects only rows whose Origen is 'Clientes'.
            /// </summary>
            Clients
        }

        #endregion

        #region ***** Variables ****
        /// <summary>
        /// Connection string
        /// </summary>
        public string ConnectionString { get; set; }
        /// <summary>
        /// Articulo69B header table name
        /// </summary>
        private string HeaderTableName = string.Empty;
        /// <summary>
        /// gMaestra header table name
        /// </summary>
        private string HeaderTableNamegMaestra = string.Empty;
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public CLS_Articulo69BDAL()
        {
            // The system connection string is copied only when it is set. Otherwise
            // ConnectionString stays null until a caller assigns it, and every SqlHelper call
            // below reads whatever value the property holds at the moment of the call.
            if (!string.IsNullOrEmpty(CONFIG.SystemConnectionString))
            {
                ConnectionString = CONFIG.SystemConnectionString;
            }
        }

        /// <summary>
        /// Gets the registered suppliers
        /// </summary>
        /// <returns>Datasource</returns>
        public List<CLS_SupplierInfo> GetSuppliers()
        {
            // Delegates the work to CLS_SupplierDAO. Any failure is rethrown as a plain Exception
            // that carries only the original message behind a method prefix, so callers cannot
            // catch the original exception type.
            try
            {
                var Dao = new CLS_SupplierDAO();
                return Dao.GetEntityObjects();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CLS_Articulo69DAL.GetSuppliers: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Obtiene las facturas relacionadas con los rfcs de la tabla articulo69b
        /// </summary>
        /// <returns>Datasource</returns>
        public DataTable GetRelatedInvoices()
        {
            try
            {
                // An empty RFC asks the shared script builder for the version that covers all
                // RFCs. The extra 900 argument goes to SqlHelper.ExecuteDatatable, while the
                // by-RFC overload below uses the two-argument call.
                string sql = GetRelatedinvoicesScript("");
                return SqlHelper.ExecuteDatatable(sql, ConnectionString, 900);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CLS_Articulo69BDAL.GetRelatedInvoices: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Gets the xml's information related to a specific rfc search
        /// </summary>
        /// <param name="RFC">string</param>
        /// <returns>Datatable</returns>
        public DataTable GetRelatedInvoicesByRFC(string RFC)
        {
            try
            {
                // Uses the same script builder as GetRelatedInvoices, but passes the caller's RFC
                // through, so the shape of the returned rows is the same and only the RFC filter
                // differs.
                string sql = GetRelatedinvoicesScript(RFC);
                return SqlHelper.ExecuteDatatable(sql, ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CLS_Articulo69BDAL.GetRelatedInvoicesByRFC: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Obtiene el script para la obtencion de facturas relacionadas
        /// </summary>
        /// <param name="RFC">RFC</param>
        /// <returns>Script</returns>
        public string GetRelatedinvoicesScript(string RFC)
        {
            // This local variable shadows the field of the same name, so this method never reads
            // or changes the HeaderTableName stored on the instance.
            var HeaderTableName = "Articulo69B";
            if (string.IsNullOrEmpty(HeaderTableName))
                throw new Exception(string.Format("No encontré la tabla del book [{0}]", "Articulo69B"));

            // The base script comes from CLS_Articulo69DAL, which gets this instance's connection
            // string before building it, so any lookups it makes target the same database as this
            // class.
            CLS_Articulo69DAL Dal = new CLS_Articulo69DAL();
            Dal.ConnectionString = this.ConnectionString;
            // A plain string Replace changes every occurrence of "Articulo69" in the script text.
            // For example, a table named Articulo69 becomes Articulo69B, and a longer identifier
            // such as RFCArticulo69 becomes RFCArticulo69B, because matching ignores word
            // boundaries.
            return Dal.GetRelatedinvoicesScript(RFC).ToString().Replace("Articulo69", HeaderTableName);
        }

        /// <summary>
        /// Gets the xml's information related to the rfcs of the list
        /// Used for any fiscal period
        /// </summary>
        /// <param name="CurrentArticle">Article</param>
        /// <param name="Origin">Origin (all, suppliers or clients)</param>
        /// <returns>Datatable</returns>
        public DataTable GetRelatedInvoicesCallBack(int CurrentArticle, int Origin)
        {
            string IdentitygMaestra = string.Empty;
            string HeaderTableNameArticulo = string.Empty;
            string fechaI = string.Empty;
            string fechaF = string.Empty;
            string HeaderTableNameArticulo69 = string.Empty;
            DataTable dtgMaestra = null;
            try
            {
                StringBuilder sb = new StringBuilder();
                // The header table names are resolved before the script is built.
                // HeaderTableNamegMaestra is stored in the instance field and then concatenated
                // into steps 3 and 5, so an empty lookup result would leave those joins with no
                // table name.
                CLS_MAESTRA clsCtas3 = new CLS_MAESTRA();
                clsCtas3.ConnectionString = ConnectionString;

                //****Nombre de la tablas****
                HeaderTableNamegMaestra = clsCtas3.GetHeaderTableName(BookNamegMaestra);
                // BookName and BookName2 hold the same text, so both branches of this conditional
                // look up the same header table. The result is kept in a local variable rather
                // than in the instance field.
                HeaderTableNameArticulo69 = CurrentArticle == 0 ? clsCtas3.GetHeaderTableName(BookName) : clsCtas3.GetHeaderTableName(BookName2);


                //****Crear Script****
                //creamos un string string dependiendo del origen de proveedores o clientes o ambos
                string asds = string.Empty;
                // The whole script is sent as one batch on one connection. The #temp tables
                // created in each step therefore stay visible to the later steps until the drops
                // at the end.
                sb.AppendLine("");
                sb.AppendLine("--Paso 1.Poner en tablas temporales a todos los rfcs encotrados en el artículo 69");
                // Step 1 copies distinct RFCs and their list dates into #tmpRFC, filtered by
                // origin. An Origin value outside 0 to 2 matches no case, so no statement is
                // appended, and the later steps then refer to a #tmpRFC that was never created,
                // which makes the batch error out.
                switch ((CLS_Articulo69BDAL.OriginType)Origin)
                {
                    case OriginType.All:
                        // DISTINCT applies to all four columns, not just the RFC. For example, an
                        // RFC stored twice with different FechaListaSAT values yields two #tmpRFC
                        // rows, and every invoice matched to it in steps 2 and 3 then appears
                        // twice.
                        sb.AppendLine("select distinct rfc, FechaListaSAT, FechaActualizacionLista, FechaValidacionRFC into #tmpRFC from RFCArticulo69B where num_doc>0 and Origen in('Proveedores','Clientes')");
                        break;
                    case OriginType.Suppliers:
                        sb.AppendLine("select distinct rfc, FechaListaSAT, FechaActualizacionLista, FechaValidacionRFC into #tmpRFC from RFCArticulo69B where num_doc>0 and Origen = 'Proveedores'");
                        break;
                    case OriginType.Clients:
                        sb.AppendLine("select distinct rfc, FechaListaSAT, FechaActualizacionLista, FechaValidacionRFC into #tmpRFC from RFCArticulo69B where num_doc>0 and Origen = 'Clientes'");
                        break;
                }
                sb.AppendLine("--Paso 2.Poner en una tabla temporal los num_docs de las facturas de auditanet relacionadas a los rfcs encontrados");
                // Step 2 collects document numbers from gMaestraSAT. Supplier invoices are matched
                // on the issuer RFC (RFCEmisorSAT) and client invoices on the receiver RFC
                // (RFCReceptorSAT), and both keep only rows whose NUM_DOC is positive.
                sb.AppendLine("select r.RFC, r.FechaListaSAT, r.FechaActualizacionLista, r.FechaValidacionRFC, GMS.NUM_DOC into #fact_auditanet from #tmpRFC r inner join gMaestraSAT GMS on r.RFC = GMS.RFCEmisorSAT where GMS.NUM_DOC>0 and GMS.OrigenSAT='Proveedores'");
                // This insert appends to the table that the SELECT INTO above created. It must
                // keep the same column order, because the insert supplies no column list.
                sb.AppendLine("insert into #fact_auditanet select r.RFC, r.FechaListaSAT, r.FechaActualizacionLista, r.FechaValidacionRFC, GMS.NUM_DOC from #tmpRFC r inner join gMaestraSAT GMS on r.RFC = GMS.RFCReceptorSAT where GMS.NUM_DOC>0 and GMS.OrigenSAT='Clientes'");
                sb.AppendLine("--Paso 3.Poner en una tabla temporal los num_docs de las facturas de guardata relacionadas a los rfcs encontrados");
                // Step 3 repeats the matching against the resolved gMaestra header table. Its
                // columns carry no SAT suffix (RFCEmisor, RFCReceptor, Origen), so the issuer and
                // receiver rules are the same but the names differ.
                sb.AppendLine("select r.RFC, r.FechaListaSAT, r.FechaActualizacionLista, r.FechaValidacionRFC, GM.NUM_DOC into #fact_guardata from #tmpRFC r inner join " + HeaderTableNamegMaestra + " GM on r.RFC = GM.RFCEmisor where GM.NUM_DOC>0 and GM.Origen='Proveedores'");
                sb.AppendLine("insert into #fact_guardata select r.RFC, r.FechaListaSAT, r.FechaActualizacionLista, r.FechaValidacionRFC, GM.NUM_DOC from #tmpRFC r inner join " + HeaderTableNamegMaestra + " GM on r.RFC = GM.RFCReceptor where GM.NUM_DOC>0 and GM.Origen='Clientes'");
                sb.AppendLine("--Paso 4.Guardar en una tabla temporal todos los datos de las facturas encontradas en auditanet");
                // Step 4 creates #auditanet with IsAuditaNet set to 1 and IsGuardata set to 0. Its
                // column order fixes the layout that step 6 later fills positionally from
                // #guardata.
                sb.AppendLine("select cast((1) as bit) as IsAuditaNet, cast((0) as bit) as IsGuardata, GMS.NUM_DOC, SerieSAT, FolioSAT, FechaFacturacionSAT, FechaTimbradoSAT, fa.RFC, RazonSocialEmisorSAT,UUIDSAT,DescuentoSAT,");
                // TotalSAT becomes a signed amount. 'ingreso' documents stay positive, any other
                // type is negated, and non-MXN totals are multiplied by TipoCambioSAT unless that
                // rate is null or 0. For example, a non-ingreso USD total of 100 at rate 17.5
                // gives -1750, and an MXN ingreso total of 100 gives 100.
                sb.AppendLine("case when TipoComprobanteSAT = 'ingreso' then case when MonedaSAT = 'MXN' or isnull(TipoCambioSAT,0)= 0 then TotalSAT else TotalSAT* TipoCambioSAT end  else case when MonedaSAT = 'MXN'or isnull(TipoCambioSAT,0)= 0 then TotalSAT *-1 else TotalSAT* TipoCambioSAT *-1 end end as TotalSAT,");
                // Marcar always starts as 0, and Origen takes OrigenSAT. The list dates held in
                // #fact_auditanet are not selected, so the final result carries no FechaListaSAT,
                // FechaActualizacionLista or FechaValidacionRFC columns.
                sb.AppendLine("MonedaSAT,VersionSAT,FormaDePagoSAT,MetodoDePagoSAT, cast((0) as bit) as Marcar,OrigenSAT AS Origen --fa.FechaListaSAT, fa.FechaActualizacionLista, fa.FechaValidacionRFC ");
                sb.AppendLine("into #auditanet");
                sb.AppendLine("from #fact_auditanet fa inner join gMaestraSAT GMS on fa.NUM_DOC = GMS.NUM_DOC");
                sb.AppendLine("--Paso 5.Guardar en una tabla temporal todos los datos de las facturas encontradas en guardata");
                // Step 5 puts the guardata columns in the same positions as #auditanet. Step 6
                // inserts with select g.*, so columns are matched by position and not by name, and
                // the aliases used here do not reach the result; it keeps the #auditanet column
                // names.
                sb.AppendLine("select cast((0) as bit) as IsAuditaNet, cast((1) as bit) as IsGuardata, GM.NUM_DOC, Serie as SerieSAT, Folio as FolioSAT, FechaFacturacion as FechaFacturacionSAT, FechaTimbrado as FechaTimbradoSAT, fg.RFC, RazonSocialReceptor as RazonSocialReceptorSAT,UUID as UUIDSAT, Descuento as DescuentoSAT,");
                // Applies the same signed-amount rule as step 4, written with the unsuffixed
                // guardata columns Total, Moneda, TipoCambio and TipoComprobante.
                sb.AppendLine("case when TipoComprobante = 'ingreso' then case when Moneda = 'MXN' or isnull(TipoCambio,0)= 0 then Total else Total* TipoCambio end  else case when Moneda = 'MXN'or isnull(TipoCambio,0)= 0 then Total *-1 else Total* TipoCambio *-1 end end as TotalSAT,");
                sb.AppendLine("Moneda, Version, FormaDePago, MetodoDePago, cast((0) as bit) as Marcar, GM.Origen AS Origen --fg.FechaListaSAT, fg.FechaActualizacionLista, fg.FechaValidacionRFC ");
                sb.AppendLine("into #guardata");
                sb.AppendLine("from #fact_guardata fg inner join " + HeaderTableNamegMaestra + " GM on fg.num_doc = GM.num_doc");
                sb.AppendLine("--Paso 6.Agregar a la tabla temporal de auditanet, los datos de las facturas que se encuentran solo en guardata");
                // Step 6 adds only the guardata invoices whose UUID is missing from #auditanet,
                // because the left join leaves a.UUIDSAT null exactly for those rows. An invoice
                // found in both sources is therefore represented only by its auditanet row, with
                // IsAuditaNet set to 1.
                sb.AppendLine("insert into #auditanet select g.* from #guardata g left outer join #auditanet a  on g.UUIDSAT = a.UUIDSAT where a.UUIDSAT is null");
                sb.AppendLine("--Paso 7.Obtener todos los datos de la tabla temporal #auditanet");
                // This SELECT is the only statement in the batch that returns rows, so it is the
                // table ExecuteDatatable hands back. It lists invoice flags, NUM_DOC, serie and
                // folio, dates, RFC, name, UUIDSAT, discount, the signed TotalSAT, currency and
                // payment fields, Marcar and Origen.
                sb.AppendLine("select *from #auditanet\t--2057835");
                sb.AppendLine("--Paso 8.Eliminar las tablas temporales");
                // The drops must mirror the five temporary tables created above. A temporary table
                // added to the script needs its own drop here as well.
                sb.AppendLine("drop table #tmpRFC");
                sb.AppendLine("drop table #fact_auditanet");
                sb.AppendLine("drop table #fact_guardata");
                sb.AppendLine("drop table #auditanet");
                sb.AppendLine("drop table #guardata");

                //****Resultado****
                dtgMaestra = SqlHelper.ExecuteDatatable(sb.ToString(), ConnectionString, 999);
                return dtgMaestra;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CLS_Articulo69DAL.GetRelatedInvoices: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Gets the entity object [DataRow]
        /// </summary>
        /// <param name="row">DataRow</param>
        /// <returns>CLS_Articulo69BInfo</returns>
        public CLS_Articulo69BInfo GetEntityObject(DataRow row)
        {
            // Builds the entity one column at a time. A DBNull column leaves the matching property
            // at whatever default CLS_Articulo69BInfo gives it, and every column named below must
            // exist in the row, because the DataRow string indexer throws on an unknown name.
            CLS_Articulo69BInfo Articulo69Info = new CLS_Articulo69BInfo();
            try
            {
                // NUM_DOC becomes Id. Convert.ToInt32 rounds decimal values and throws an
                // OverflowException for values outside the int range.
                if (row[CLS_Articulo69BInfo._NUM_DOC] != DBNull.Value)
                    Articulo69Info.Id = Convert.ToInt32(row[CLS_Articulo69BInfo._NUM_DOC]);
                if (row[CLS_Articulo69BInfo._RFC] != DBNull.Value)
                    Articulo69Info.RFC = row[CLS_Articulo69BInfo._RFC].ToString();
                if (row[CLS_Articulo69BInfo._RazonSocial] != DBNull.Value)
                    Articulo69Info.RazonSocial = row[CLS_Articulo69BInfo._RazonSocial].ToString();
                // The unboxing cast needs the cell to hold a real bool. A numeric 1 or 0 in that
                // cell throws InvalidCastException, which the catch rethrows with only its
                // message.
                if (row[CLS_Articulo69BInfo._IsArticulo69] != DBNull.Value)
                    Articulo69Info.IsArticulo69 = (bool)row[CLS_Articulo69BInfo._IsArticulo69];
                if (row[CLS_Articulo69BInfo._Tipo] != DBNull.Value)
                    Articulo69Info.Tipo = row[CLS_Articulo69BInfo._Tipo].ToString();

                if (row[CLS_Articulo69BInfo._InfoSATPresunto] != DBNull.Value)
                    Articulo69Info.InfoSATPresunto = row[CLS_Articulo69BInfo._InfoSATPresunto].ToString();
                if (row[CLS_Articulo69BInfo._InfoDOFPresunto] != DBNull.Value)
                    Articulo69Info.InfoDOFPresunto = row[CLS_Articulo69BInfo._InfoDOFPresunto].ToString();
                if (row[CLS_Articulo69BInfo._InfoDesvirtuaron] != DBNull.Value)
                    Articulo69Info.InfoDesvirtuaron = row[CLS_Articulo69BInfo._InfoDesvirtuaron].ToString();
                if (row[CLS_Articulo69BInfo._InfoDefinitivo] != DBNull.Value)
                    Articulo69Info.InfoDefinitivo = row[CLS_Articulo69BInfo._InfoDefinitivo].ToString();

                // Every date follows the same pattern. DBNull leaves the property untouched, empty
                // text sets DateTime.MinValue, and anything else goes through Convert.ToDateTime,
                // which parses text under the current culture. The list dates (FechaListaSAT and
                // the others) are never read here.
                if (row[CLS_Articulo69BInfo._FechaSATPresunto] != DBNull.Value)
                    if (!string.IsNullOrEmpty(row[CLS_Articulo69BInfo._FechaSATPresunto].ToString()))
                    {
                        Articulo69Info.FechaSATPresunto = Convert.ToDateTime(row[CLS_Articulo69BInfo._FechaSATPresunto]);
                    }
                    else
                    {
                        Articulo69Info.FechaSATPresunto = DateTime.MinValue;
                    }
                if (row[CLS_Articulo69BInfo._FechaDOFPresunto] != DBNull.Value)
                    if (!string.IsNullOrEmpty(row[CLS_Articulo69BInfo._FechaDOFPresunto].ToString()))
                    {
                        Articulo69Info.FechaDOFPresunto = Convert.ToDateTime(row[CLS_Articulo69BInfo._FechaDOFPresunto]);
                    }
                    else
                    {
                        Articulo69Info.FechaDOFPresunto = DateTime.MinValue;
                    }
                if (row[CLS_Articulo69BInfo._FechaSATDesvirtuaron] != DBNull.Value)
                    if (!string.IsNullOrEmpty(row[CLS_Articulo69BInfo._FechaSATDesvirtuaron].ToString()))
                    {
                        Articulo69Info.FechaSATDesvirtuaron = Convert.ToDateTime(row[CLS_Articulo69BInfo._FechaSATDesvirtuaron]);
                    }
                    else
                    {
                        Articulo69Info.FechaSATDesvirtuaron = DateTime.MinValue;
                    }
                if (row[CLS_Articulo69BInfo._FechaDOFDesvirtuaron] != DBNull.Value)
                    if (!string.IsNullOrEmpty(row[CLS_Articulo69BInfo._FechaDOFDesvirtuaron].ToString()))
                    {
                        Articulo69Info.FechaDOFDesvirtuaron = Convert.ToDateTime(row[CLS_Articulo69BInfo._FechaDOFDesvirtuaron]);
                    }
                    else
                    {
                        Articulo69Info.FechaDOFDesvirtuaron = DateTime.MinValue;
                    }
                if (row[CLS_Articulo69BInfo._FechaSATDefinitivo] != DBNull.Value)
                    if (!string.IsNullOrEmpty(row[CLS_Articulo69BInfo._FechaSATDefinitivo].ToString()))
                    {
                        Articulo69Info.FechaSATDefinitivo = Convert.ToDateTime(row[CLS_Articulo69BInfo._FechaSATDefinitivo]);
                    }
                    else
                    {
                        Articulo69Info.FechaSATDefinitivo = DateTime.MinValue;
                    }
                if (row[CLS_Articulo69BInfo._FechaDOFDefinitivo] != DBNull.Value)
                    if (!string.IsNullOrEmpty(row[CLS_Articulo69BInfo._FechaDOFDefinitivo].ToString()))
                    {
                        Articulo69Info.FechaDOFDefinitivo = Convert.ToDateTime(row[CLS_Articulo69BInfo._FechaDOFDefinitivo]);
                    }
                    else
                    {
                        Articulo69Info.FechaDOFDefinitivo = DateTime.MinValue;
                    }
                if (row[CLS_Articulo69BInfo._EstatusInvestigacion] != DBNull.Value)
                    Articulo69Info.EstatusInvestigacion = row[CLS_Articulo69BInfo._EstatusInvestigacion].ToString();
                if (row[CLS_Articulo69BInfo._Origen] != DBNull.Value)
                    Articulo69Info.Origen = row[CLS_Articulo69BInfo._Origen].ToString();
                // The entity is returned even when every column was DBNull; in that case it
                // carries only its default values.
                return Articulo69Info;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Gets the entity object [by id]
        /// </summary>
        /// <param name="id">id</param>
        /// <returns>CLS_Articulo69BInfo</returns>
        public CLS_Articulo69BInfo GetEntityObject(int id)
        {
            try
            {
                
                CLS_Articulo69BInfo retValue = new CLS_Articulo69BInfo();
                CLS_MAESTRA clsMaestra = new CLS_MAESTRA();
                clsMaestra.ConnectionString = ConnectionString;
                // Uses a local HeaderTableName, so the instance field is left unchanged. The
                // method returns null both when the book has no header table and when no live row
                // has that id.
                string HeaderTableName = clsMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // The num_doc > 0 condition hides rows that Delete has negated. An id of 0 or
                    // below can therefore never be found and always yields null.
                    string sql = string.Format("select * from {0} where (num_doc >0) and (num_doc ={1})", HeaderTableName, id);
                    DataTable dt = SqlHelper.ExecuteDatatable(sql, ConnectionString);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // When the query returns rows, only the first one is mapped into the
                        // entity.
                        return GetEntityObject(dt.Rows[0]);
                    }
                    else
                        return null;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Insert new Artitulo69Info
        /// </summary>
        /// <param name="Articulo69Info">CLS_Articulo69Info</param>
        /// <returns>int</returns>
        public int Insert(CLS_Articulo69BInfo Articulo69Info)
        {
            try
            {
                // A null entity skips all the work, and the method falls through to return 0, the
                // same value returned when the header table cannot be found. Otherwise it returns
                // whatever Functions.InsertinBook reports.
                if (Articulo69Info != null)
                {
                    List<CLS_FieldValues> fields = new List<CLS_FieldValues>();
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._RFC, Articulo69Info.RFC, ModEnums.FieldType.TEXT));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._RazonSocial, Articulo69Info.RazonSocial.ToString(), ModEnums.FieldType.TEXT));
                    // Booleans are sent as the text "1" or "0" and tagged as NUMERIC, matching how
                    // the other write methods in this class encode IsArticulo69.
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._IsArticulo69, Convert.ToBoolean(Articulo69Info.IsArticulo69) ? (1).ToString() : (0).ToString(), ModEnums.FieldType.NUMERIC));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._Tipo, Articulo69Info.Tipo, ModEnums.FieldType.TEXT));

                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._InfoSATPresunto, Articulo69Info.InfoSATPresunto, ModEnums.FieldType.TEXT));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._InfoDOFPresunto, Articulo69Info.InfoDOFPresunto, ModEnums.FieldType.TEXT));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._InfoDesvirtuaron, Articulo69Info.InfoDesvirtuaron, ModEnums.FieldType.TEXT));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._InfoDefinitivo, Articulo69Info.InfoDefinitivo, ModEnums.FieldType.TEXT));

                    // Dates are sent as DateTime.ToString() text in the current culture. A
                    // DateTime.MinValue placed by GetEntityObject for an empty date goes out as
                    // the text form of that minimum value, not as an empty field.
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaSATPresunto, Articulo69Info.FechaSATPresunto.ToString(), ModEnums.FieldType.DATE));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaDOFPresunto, Articulo69Info.FechaDOFPresunto.ToString(), ModEnums.FieldType.DATE));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaSATDesvirtuaron, Articulo69Info.FechaSATDesvirtuaron.ToString(), ModEnums.FieldType.DATE));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaDOFDesvirtuaron, Articulo69Info.FechaDOFDesvirtuaron.ToString(), ModEnums.FieldType.DATE));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaSATDefinitivo, Articulo69Info.FechaSATDefinitivo.ToString(), ModEnums.FieldType.DATE));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaDOFDefinitivo, Articulo69Info.FechaDOFDefinitivo.ToString(), ModEnums.FieldType.DATE));

                    // These three list dates are written here even though GetEntityObject never
                    // reads them, so an entity loaded by id and saved again sends whatever values
                    // those properties hold.
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaListaSAT, Articulo69Info.FechaListaSAT.ToString(), ModEnums.FieldType.DATE));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaActualizacionLista, Articulo69Info.FechaActualizacionLista.ToString(), ModEnums.FieldType.DATE));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaValidacionRFC, Articulo69Info.FechaValidacionRFC.ToString(), ModEnums.FieldType.DATE));

                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._EstatusInvestigacion, Articulo69Info.EstatusInvestigacion, ModEnums.FieldType.TEXT));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._Origen, Articulo69Info.Origen, ModEnums.FieldType.TEXT));

                    // The header table lookup only decides whether the insert happens.
                    // InsertinBook receives the book name rather than the table name, and the
                    // resolved name is left behind in the instance field.
                    CLS_MAESTRA clsMaestra = new CLS_MAESTRA();
                    clsMaestra.ConnectionString = ConnectionString;
                    HeaderTableName = clsMaestra.GetHeaderTableName(BookName);
                    if (!string.IsNullOrEmpty(HeaderTableName))
                        return Functions.InsertinBook(BookName, fields, null, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Insert new Artitulo69Info from a datatable
        /// </summary>
        /// <param name="nRow">DataRow</param>
        /// <returns>int</returns>
        public int Insert(DataRow nRow)
        {
            // This DataRow variant reads cells by literal column names, and each of them must be
            // present in the row. DBNull.ToString() gives an empty string, so missing values are
            // sent as empty text or empty dates.
            try
            {
                if (nRow != null)
                {
                    List<CLS_FieldValues> fields = new List<CLS_FieldValues>();
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._RFC, nRow["RFC"].ToString(), ModEnums.FieldType.TEXT));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._RazonSocial, nRow["RazonSocial"].ToString(), ModEnums.FieldType.TEXT));
                    // Convert.ToBoolean accepts a bool, any number (nonzero means true) or the
                    // text "True" or "False". A DBNull cell throws InvalidCastException.
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._IsArticulo69, Convert.ToBoolean(nRow["IsArticulo69"]) ? (1).ToString() : (0).ToString(), ModEnums.FieldType.NUMERIC));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._Tipo, nRow["Tipo"].ToString(), ModEnums.FieldType.TEXT));

                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._InfoSATPresunto, nRow["InfoSATPresunto"].ToString(), ModEnums.FieldType.TEXT));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._InfoDOFPresunto, nRow["InfoDOFPresunto"].ToString(), ModEnums.FieldType.TEXT));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._InfoDesvirtuaron, nRow["InfoDesvirtuaron"].ToString(), ModEnums.FieldType.TEXT));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._InfoDefinitivo, nRow["InfoDefinitivo"].ToString(), ModEnums.FieldType.TEXT));

                    // Date cells are turned into text with the cell's ToString before being tagged
                    // as DATE, so their format depends on the cell type and the current culture.
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaSATPresunto, nRow["FechaSATPresunto"].ToString(), ModEnums.FieldType.DATE));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaDOFPresunto, nRow["FechaDOFPresunto"].ToString(), ModEnums.FieldType.DATE));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaSATDesvirtuaron, nRow["FechaSATDesvirtuaron"].ToString(), ModEnums.FieldType.DATE));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaDOFDesvirtuaron, nRow["FechaDOFDesvirtuaron"].ToString(), ModEnums.FieldType.DATE));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaSATDefinitivo, nRow["FechaSATDefinitivo"].ToString(), ModEnums.FieldType.DATE));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaDOFDefinitivo, nRow["FechaDOFDefinitivo"].ToString(), ModEnums.FieldType.DATE));

                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaListaSAT, nRow["FechaListaSAT"].ToString(), ModEnums.FieldType.DATE));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaActualizacionLista, nRow["FechaActualizacionLista"].ToString(), ModEnums.FieldType.DATE));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaValidacionRFC, nRow["FechaValidacionRFC"].ToString(), ModEnums.FieldType.DATE));

                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._EstatusInvestigacion, nRow["EstatusInvestigacion"].ToString(), ModEnums.FieldType.TEXT));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._Origen, nRow["Origen"].ToString(), ModEnums.FieldType.TEXT));


                    CLS_MAESTRA clsMaestra = new CLS_MAESTRA();
                    clsMaestra.ConnectionString = ConnectionString;
                    HeaderTableName = clsMaestra.GetHeaderTableName(BookName);
                    if (!string.IsNullOrEmpty(HeaderTableName))
                        return Functions.InsertinBook(BookName, fields, null, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Update Artitulo69Info
        /// </summary>
        /// <param name="Articulo69Info">CLS_Articulo69Info</param>
        /// <returns>int</returns>
        public int Update(CLS_Articulo69BInfo Articulo69Info)
        {
            try
            {
                // Returns int.MinValue when the entity is null or the header table is missing,
                // which differs from the 0 that Insert returns. Otherwise UpdateinBook rewrites
                // the record whose key is Articulo69Info.Id.
                if (Articulo69Info != null)
                {
                    List<CLS_FieldValues> fields = new List<CLS_FieldValues>();
                    // This field list matches Insert one for one. A column added to one write
                    // method should be added to all four, since each builds its list separately.
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._RFC, Articulo69Info.RFC, ModEnums.FieldType.TEXT));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._RazonSocial, Articulo69Info.RazonSocial.ToString(), ModEnums.FieldType.TEXT));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._IsArticulo69, Convert.ToBoolean(Articulo69Info.IsArticulo69) ? (1).ToString() : (0).ToString(), ModEnums.FieldType.NUMERIC));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._Tipo, Articulo69Info.Tipo, ModEnums.FieldType.TEXT));

                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._InfoSATPresunto, Articulo69Info.InfoSATPresunto, ModEnums.FieldType.TEXT));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._InfoDOFPresunto, Articulo69Info.InfoDOFPresunto, ModEnums.FieldType.TEXT));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._InfoDesvirtuaron, Articulo69Info.InfoDesvirtuaron, ModEnums.FieldType.TEXT));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._InfoDefinitivo, Articulo69Info.InfoDefinitivo, ModEnums.FieldType.TEXT));

                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaSATPresunto, Articulo69Info.FechaSATPresunto.ToString(), ModEnums.FieldType.DATE));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaDOFPresunto, Articulo69Info.FechaDOFPresunto.ToString(), ModEnums.FieldType.DATE));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaSATDesvirtuaron, Articulo69Info.FechaSATDesvirtuaron.ToString(), ModEnums.FieldType.DATE));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaDOFDesvirtuaron, Articulo69Info.FechaDOFDesvirtuaron.ToString(), ModEnums.FieldType.DATE));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaSATDefinitivo, Articulo69Info.FechaSATDefinitivo.ToString(), ModEnums.FieldType.DATE));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaDOFDefinitivo, Articulo69Info.FechaDOFDefinitivo.ToString(), ModEnums.FieldType.DATE));

                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaListaSAT, Articulo69Info.FechaListaSAT.ToString(), ModEnums.FieldType.DATE));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaActualizacionLista, Articulo69Info.FechaActualizacionLista.ToString(), ModEnums.FieldType.DATE));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaValidacionRFC, Articulo69Info.FechaValidacionRFC.ToString(), ModEnums.FieldType.DATE));

                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._EstatusInvestigacion, Articulo69Info.EstatusInvestigacion, ModEnums.FieldType.TEXT));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._Origen, Articulo69Info.Origen, ModEnums.FieldType.TEXT));
                    
                    CLS_MAESTRA clsMaestra = new CLS_MAESTRA();
                    clsMaestra.ConnectionString = ConnectionString;
                    HeaderTableName = clsMaestra.GetHeaderTableName(BookName);
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        return Functions.UpdateinBook(BookName, fields, null, Articulo69Info.Id, ConnectionString);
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
        /// Update Artitulo69Info from a datatable
        /// </summary>
        /// <param name="nRow">DataRow</param>
        /// <returns>int</returns>
        public int Update(DataRow nRow)
        {
            try
            {
                // A null row, or a book without a header table, returns int.MinValue, the same
                // sentinel that the entity overload uses.
                if (nRow != null)
                {
                    List<CLS_FieldValues> fields = new List<CLS_FieldValues>();
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._RFC, nRow["RFC"].ToString(), ModEnums.FieldType.TEXT));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._RazonSocial, nRow["RazonSocial"].ToString(), ModEnums.FieldType.TEXT));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._IsArticulo69, Convert.ToBoolean(nRow["IsArticulo69"]) ? (1).ToString() : (0).ToString(), ModEnums.FieldType.NUMERIC));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._Tipo, nRow["Tipo"].ToString(), ModEnums.FieldType.TEXT));

                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._InfoSATPresunto, nRow["InfoSATPresunto"].ToString(), ModEnums.FieldType.TEXT));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._InfoDOFPresunto, nRow["InfoDOFPresunto"].ToString(), ModEnums.FieldType.TEXT));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._InfoDesvirtuaron, nRow["InfoDesvirtuaron"].ToString(), ModEnums.FieldType.TEXT));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._InfoDefinitivo, nRow["InfoDefinitivo"].ToString(), ModEnums.FieldType.TEXT));

                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaSATPresunto, nRow["FechaSATPresunto"].ToString(), ModEnums.FieldType.DATE));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaDOFPresunto, nRow["FechaDOFPresunto"].ToString(), ModEnums.FieldType.DATE));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaSATDesvirtuaron, nRow["FechaSATDesvirtuaron"].ToString(), ModEnums.FieldType.DATE));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaDOFDesvirtuaron, nRow["FechaDOFDesvirtuaron"].ToString(), ModEnums.FieldType.DATE));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaSATDefinitivo, nRow["FechaSATDefinitivo"].ToString(), ModEnums.FieldType.DATE));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaDOFDefinitivo, nRow["FechaDOFDefinitivo"].ToString(), ModEnums.FieldType.DATE));

                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaListaSAT, nRow["FechaListaSAT"].ToString(), ModEnums.FieldType.DATE));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaActualizacionLista, nRow["FechaActualizacionLista"].ToString(), ModEnums.FieldType.DATE));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._FechaValidacionRFC, nRow["FechaValidacionRFC"].ToString(), ModEnums.FieldType.DATE));

                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._EstatusInvestigacion, nRow["EstatusInvestigacion"].ToString(), ModEnums.FieldType.TEXT));
                    fields.Add(new CLS_FieldValues(CLS_Articulo69BInfo._Origen, nRow["Origen"].ToString(), ModEnums.FieldType.TEXT));


                    CLS_MAESTRA clsMaestra = new CLS_MAESTRA();
                    clsMaestra.ConnectionString = ConnectionString;
                    HeaderTableName = clsMaestra.GetHeaderTableName(BookName);
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        // The key is read from an "ID" column, and Convert.ToInt32 throws if that
                        // cell is DBNull. The list queries in this class expose num_doc under that
                        // name, but a row passed here also needs every other column read above.
                        return Functions.UpdateinBook(BookName, fields, null, Convert.ToInt32(nRow["ID"]), ConnectionString);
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
        /// Deletes a specific record
        /// </summary>
        /// <param name="id">int</param>
        /// <returns>int</returns>
        public int Delete(int id)
        {
            // Performs a soft delete by negating NUM_DOC. For example, id 57 becomes -57, after
            // which every query that filters on num_doc > 0 skips the row, and calling Delete(57)
            // again matches nothing.
            try
            {
                CLS_MAESTRA clsMaestra = new CLS_MAESTRA();
                clsMaestra.ConnectionString = ConnectionString;
                HeaderTableName = clsMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // The WHERE clause has no sign condition. Passing -57 therefore turns a
                    // deleted row's -57 back into 57, making the row visible again.
                    string sql = string.Format("UPDATE {0} SET NUM_DOC = (NUM_DOC * -1) WHERE NUM_DOC = {1};", HeaderTableName, id);
                    return Convert.ToInt32(SqlHelper.ExecuteScalar(sql, ConnectionString));
                }
                return int.MinValue;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Elimina registros de un rfc específico
        /// </summary>
        /// <param name="RFC">string</param>
        /// <returns>int</returns>
        public int DeleteByRFC(string RFC)
        {
            try
            {
                CLS_MAESTRA clsMaestra = new CLS_MAESTRA();
                clsMaestra.ConnectionString = ConnectionString;
                HeaderTableName = clsMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // Negates every live row of that RFC at once, whatever its origin. Single
                    // quotes in the RFC are doubled so the value stays inside one literal, and a
                    // null RFC formats as RFC='', which matches only empty RFCs.
                    string sql = string.Format("UPDATE {0} SET NUM_DOC = (NUM_DOC * -1) WHERE NUM_DOC >0 and RFC='{1}';", HeaderTableName, RFC?.Replace("'", "''"));
                    return Convert.ToInt32(SqlHelper.ExecuteScalar(sql, ConnectionString));
                }
                return int.MinValue;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Gets the list of all RFC with their status
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable GetListaRFC()
        {
            // Returns an empty DataTable, not null, when the book has no header table. The script
            // reads RFCArticulo69B by its literal name even though the lookup above decides
            // whether it runs.
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            try
            {
                CLS_MAESTRA clsMaestra = new CLS_MAESTRA();
                clsMaestra.ConnectionString = ConnectionString;
                HeaderTableName = clsMaestra.GetHeaderTableName(BookName);
                string Digi = clsMaestra.GetHeaderTableName("Digitalizador_Articulo69");
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // #DocDi lists RFCs that have a live Digitalizador_Articulo69 entry with
                    // TipoArticulo 1. After the left join, an RFC without an entry gets a null
                    // Adjuntos, not 0.
                    sb.AppendLine("create table #DocDi (RFC Nvarchar(30),Adjunto BIT)");
                    sb.AppendLine(string.Format("insert into #DocDi select RFC,CAST (1 as bit) from {0} where NUM_DOC >0 and TipoArticulo =1", Digi));
                    sb.AppendLine("");
                    // The date columns here are nvarchar, so the final SELECT casts them back to
                    // date. Any stored text that SQL Server cannot convert to a date makes the
                    // whole batch fail.
                    sb.AppendLine("create table #Articulo69B (ID int, FHA_ALTA DATETIME,RFC nvarchar(30),RazonSocial nvarchar(2000),Tipo nvarchar(50),InfoSATpresunto nvarchar(2000),InfoDOFpresunto nvarchar(2000),InfoDesvirtuaron nvarchar(2000),InfoDefinitivo nvarchar(100),FechaSATpresunto nvarchar(100),FechaDOFpresunto nvarchar(100),FechaSATdesvirtuaron nvarchar(100),FechaDOFdesvirtuaron nvarchar(100),FechaSATdefinitivo nvarchar(100),FechaDOFdefinitivo nvarchar(100),IsArticulo69 bit,EstatusInvestigacion nvarchar(150),Origen nvarchar(50),Marcar Bit, Adjuntos BIT)");
                    sb.AppendLine("");
                    sb.AppendLine("insert into #Articulo69B ");
                    sb.AppendLine("select A69B.num_doc, A69B.FHA_ALTA,A69B.rfc,A69B.RazonSocial,A69B.Tipo,A69B.InfoSATpresunto, A69B.InfoDOFpresunto, A69B.InfoDesvirtuaron, A69B.InfoDefinitivo, A69B.FechaSATpresunto, A69B.FechaDOFpresunto,");
                    sb.AppendLine("A69B.FechaSATdesvirtuaron,A69B.FechaDOFdesvirtuaron,A69B.FechaSATdefinitivo,A69B.FechaDOFdefinitivo,A69B.IsArticulo69,A69B.EstatusInvestigacion,A69B.Origen,0,Dc.Adjunto");
                    sb.AppendLine("from RFCArticulo69B A69B");
                    // The COLLATE clause gives both sides one case-insensitive collation. This
                    // lets the temporary table be compared with the book table, and RFCs that
                    // differ only in letter case still match.
                    sb.AppendLine("left outer join  #DocDi Dc on A69B.RFC collate SQL_Latin1_General_CP1_CI_AS =Dc.RFC ");
                    sb.AppendLine("where num_doc > 0");
                    sb.AppendLine("");
                    sb.AppendLine("-- RFCs duplicados");
                    // Duplicate pruning: for each RFC that appears more than once, #Duplicados
                    // keeps the latest FHA_ALTA for each combination of RFC and origin. #Salvados
                    // then attaches one Id per combination through the TOP 1 subquery.
                    sb.AppendLine("select rfc, origen, max(FHA_ALTA) as FHA_ALTA into #Duplicados from #Articulo69B ");
                    sb.AppendLine("where rfc in (SELECT RFC FROM #Articulo69B GROUP BY RFC HAVING COUNT(RFC)>1) group by rfc, origen");
                    sb.AppendLine("");
                    sb.AppendLine(" -- Registros que salvaremos, la fecha de inicio mas reciente de la publicacion");
                    sb.AppendLine("select d.rfc, d.origen, d.FHA_ALTA, a.Id");
                    sb.AppendLine("into #Salvados");
                    // TOP 1 has no ORDER BY, so when several rows share the latest FHA_ALTA for
                    // the same RFC and origin, any one of their ids may be chosen.
                    sb.AppendLine("from #Duplicados d left outer join #Articulo69B a on (a.rfc = d.rfc and a.Origen = d.Origen and a.FHA_ALTA = a.FHA_ALTA and a.Id in (select top 1 x.id from #Articulo69B x where x.rfc = d.RFC and x.Origen = d.Origen and x.FHA_ALTA = d.FHA_ALTA))");
                    sb.AppendLine("order by d.RFC, d.Origen, d.FHA_ALTA");
                    sb.AppendLine("");
                    sb.AppendLine("-- Boramos los registros duplicados");
                    // Rows of a duplicated RFC whose Id is not in #Salvados are removed. For
                    // example, an RFC listed twice as Proveedores and once as Clientes keeps two
                    // rows: the newest Proveedores row and the Clientes row.
                    sb.AppendLine("delete #Articulo69B");
                    sb.AppendLine("where RFC in (SELECT a.RFC FROM #Articulo69B a GROUP BY a.RFC HAVING COUNT(a.RFC)>1)");
                    sb.AppendLine("and ID not in (select s.Id from #Salvados s)");
                    sb.AppendLine("");
                    // The output adds Marcar (always 0) and the Adjuntos flag, casts the six Fecha
                    // columns to date, and orders the rows by ID and then Origen.
                    sb.AppendLine("select ID, RFC, RazonSocial, Tipo, InfoSATpresunto, InfoDOFpresunto, InfoDesvirtuaron, InfoDefinitivo, cast((FechaSATpresunto) as date) as FechaSATpresunto, cast((FechaDOFpresunto) as date) as FechaDOFpresunto,");
                    sb.AppendLine("cast((FechaSATdesvirtuaron) as date) as FechaSATdesvirtuaron, cast((FechaDOFdesvirtuaron) as date) as FechaDOFdesvirtuaron, cast((FechaSATdefinitivo) as date) as FechaSATdefinitivo, cast((FechaDOFdefinitivo) as date) as FechaDOFdefinitivo, IsArticulo69, EstatusInvestigacion, Origen, Marcar, Adjuntos  from #Articulo69B ");
                    sb.AppendLine("order by ID, Origen");
                    sb.AppendLine("drop table #Articulo69B");
                    sb.AppendLine("drop table #DocDi");
                    sb.AppendLine("drop table #Duplicados");
                    sb.AppendLine("drop table #Salvados");

                    return dt = SqlHelper.ExecuteDatatable(sb.ToString(), ConnectionString);
                }
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Gets the list of all RFC with their status
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable GetListaRFC2(bool JustNew = false)
        {
            // Unlike GetListaRFC(), this reads the resolved header table and keeps, for each RFC,
            // the row with the highest ID rather than the newest FHA_ALTA. It also returns an
            // empty table when no header table is found.
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            try
            {
                CLS_MAESTRA clsMaestra = new CLS_MAESTRA();
                clsMaestra.ConnectionString = ConnectionString;
                HeaderTableName = clsMaestra.GetHeaderTableName(BookName);
                string Digi = clsMaestra.GetHeaderTableName("Digitalizador_Articulo69");
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    sb.AppendLine("create table #DocDi (RFC Nvarchar(30),Adjunto BIT)");
                    sb.AppendLine(string.Format("insert into #DocDi select RFC,CAST (1 as bit) from {0} where NUM_DOC >0 and TipoArticulo =1", Digi));
                    sb.AppendLine("create table #Articulo69B (ID int,RFC nvarchar(30),RazonSocial nvarchar(2000),Tipo nvarchar(50),InfoSATpresunto nvarchar(2000),InfoDOFpresunto nvarchar(2000),InfoDesvirtuaron nvarchar(2000),InfoDefinitivo nvarchar(2000),FechaSATpresunto nvarchar(100),FechaDOFpresunto nvarchar(100),FechaSATdesvirtuaron nvarchar(100),FechaDOFdesvirtuaron nvarchar(100),FechaSATdefinitivo nvarchar(100),FechaDOFdefinitivo nvarchar(100),IsArticulo69 bit,EstatusInvestigacion nvarchar(150),Origen nvarchar(50),Marcar Bit, Adjuntos BIT)");
                    sb.AppendLine("insert into #Articulo69B ");
                    sb.AppendLine("select A69B.num_doc,A69B.rfc,A69B.RazonSocial,A69B.Tipo,A69B.InfoSATpresunto, A69B.InfoDOFpresunto, A69B.InfoDesvirtuaron, A69B.InfoDefinitivo, A69B.FechaSATpresunto, A69B.FechaDOFpresunto,");
                    sb.AppendLine("A69B.FechaSATdesvirtuaron,A69B.FechaDOFdesvirtuaron,A69B.FechaSATdefinitivo,A69B.FechaDOFdefinitivo,A69B.IsArticulo69,A69B.EstatusInvestigacion,A69B.Origen,0,Dc.Adjunto");
                    sb.AppendLine(string.Format("from {0} A69B",HeaderTableName));
                    sb.AppendLine("left outer join  #DocDi Dc on A69B.RFC collate SQL_Latin1_General_CP1_CI_AS =Dc.RFC ");
                    sb.AppendLine("where num_doc > 0");
                    // Casting both sides to date drops the time of day. Any row whose FHA_ALTA
                    // falls on the server's current date qualifies, whatever its hour.
                    if (JustNew)
                        sb.AppendLine(" and CAST(A69B.FHA_ALTA AS DATE)= CAST(GETDATE() AS DATE) ");
                    sb.AppendLine("order by A69B.FHA_ALTA desc");                   
                    // #rfcdup counts RFCs that repeat within one origin. The left join that
                    // follows neither removes rows nor changes MAX(ID), so #RFCUNIQ ends up with
                    // one row per RFC across all origins.
                    sb.AppendLine("select rfc, origen, count(rfc) as total into #rfcdup  from #Articulo69B");
                    sb.AppendLine("group by rfc, origen");
                    sb.AppendLine("having count(rfc) > 1");
                    // The fecha column casts FechaSATpresunto text to date, so unparseable text
                    // there stops the batch even though the final query doesn't use fecha.
                    sb.AppendLine("select A69B.rfc, max(cast((A69B.FechaSATpresunto) as date)) as fecha, MAX(A69B.ID) as ID into #RFCUNIQ from #Articulo69B A69B");
                    sb.AppendLine("left outer join  #rfcdup rd on A69B.RFC collate SQL_Latin1_General_CP1_CI_AS =rd.RFC");
                    sb.AppendLine("group by  A69B.rfc");
                    sb.AppendLine("order by A69B.rfc");
                    // Only the row whose ID equals its RFC's MAX(ID) passes the WHERE clause, so
                    // each RFC yields one row even when it is listed under both origins. For
                    // example, IDs 10 (Clientes) and 14 (Proveedores) for the same RFC return only
                    // ID 14.
                    sb.AppendLine("select MAX(A69B.ID) as ID, A69B.RFC, A69B.RazonSocial, Tipo, A69B.InfoSATpresunto, A69B.InfoDOFpresunto, A69B.InfoDesvirtuaron, A69B.InfoDefinitivo,");
                    sb.AppendLine("cast((A69B.FechaSATpresunto) as date) as FechaSATpresunto, cast((A69B.FechaDOFpresunto) as date) as FechaDOFpresunto,");
                    sb.AppendLine("cast((A69B.FechaSATdesvirtuaron) as date) as FechaSATdesvirtuaron, cast((A69B.FechaDOFdesvirtuaron) as date) as FechaDOFdesvirtuaron,");
                    sb.AppendLine("cast((A69B.FechaSATdefinitivo) as date) as FechaSATdefinitivo, cast((A69B.FechaDOFdefinitivo) as date) as FechaDOFdefinitivo, A69B.IsArticulo69, A69B.EstatusInvestigacion, A69B.Origen, A69B.Marcar, A69B.Adjuntos ");
                    sb.AppendLine("from #Articulo69B A69B");
                    sb.AppendLine("left outer join  #RFCUNIQ RU on A69B.RFC collate SQL_Latin1_General_CP1_CI_AS =RU.RFC ");
                    // The two literal RFCs listed here are always left out of the result. Because
                    // the WHERE clause tests RU.ID, the left join behaves as an inner join.
                    sb.AppendLine("WHERE A69B.ID = RU.ID and A69B.RFC not in ('XAXX010101000', 'XEXX010101000')--cast ((A69B.FechaSATpresunto) as date) = RU.FECHA");
                    // The GROUP BY includes every selected column, and each ID survives only once,
                    // so the grouping returns one row per kept ID and never merges different RFCs.
                    sb.AppendLine("GROUP BY A69B.RFC, A69B.RazonSocial, Tipo, A69B.InfoSATpresunto,  A69B.InfoDOFpresunto, A69B.InfoDesvirtuaron, A69B.InfoDefinitivo, A69B.FechaSATpresunto, A69B.FechaDOFpresunto, A69B.FechaSATdesvirtuaron,");
                    sb.AppendLine("A69B.FechaDOFdesvirtuaron, A69B.FechaSATdefinitivo, A69B.FechaDOFdefinitivo, A69B.IsArticulo69, A69B.EstatusInvestigacion, A69B.Origen, A69B.Marcar, A69B.Adjuntos ");
                    sb.AppendLine("order by MAX(A69B.ID), A69B.Origen");
                    sb.AppendLine("drop table #Articulo69B");
                    sb.AppendLine("drop table #DocDi");
                    sb.AppendLine("drop table #rfcdup");
                    sb.AppendLine("DROP TABLE #RFCUNIQ");
                    return dt = SqlHelper.ExecuteDatatable(sb.ToString(), ConnectionString);
                }
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        /// <summary>
        /// Gets the list of all RFC with their status
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable GetListaRFC(string FHAINI, string FHAFIN, string Campo, string Origen)
        {
            // Returns an empty DataTable, not null, when the book has no header table.
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            string cadfmt = string.Empty;
            string cadfrt = string.Empty;
            try
            {
                if (Campo == "Todos")
                {
                    cadfmt = " ";
                    if (Origen == "Todos")
                    {
                        cadfrt = " ";
                    }
                    else
                    {
                        cadfrt = string.Format(" and origen ='{0}'", Origen?.Replace("'", "''"));
                    }


                }
                else
                {
                    // Campo names the column to filter. It is wrapped in brackets with any ]
                    // doubled so it stays one identifier, and a null Campo throws at Replace. The
                    // dateadd/datediff pair moves each side to midnight, so a row stamped 18:30 on
                    // the FHAFIN day still passes. The bounds go in as text that SQL Server parses
                    // under the connection's date settings.
                    cadfmt = string.Format(" and dateadd(dd, datediff(dd, 0, {0}), 0) BETWEEN dateadd(dd, datediff(dd, 0, '{1}'), 0) and dateadd(dd, datediff(dd, 0, '{2}'), 0)", "[" + Campo.Replace("]", "]]") + "]", FHAINI?.Replace("'", "''"), FHAFIN?.Replace("'", "''"));
                    if (Origen == "Todos")
                    {
                        cadfrt = " ";
                    }
                    else
                    {
                        cadfrt = string.Format(" and origen ='{0}'", Origen?.Replace("'", "''"));
                    }


                }
                CLS_MAESTRA clsMaestra = new CLS_MAESTRA();
                clsMaestra.ConnectionString = ConnectionString;
                HeaderTableName = clsMaestra.GetHeaderTableName(BookName);
                string Digi = clsMaestra.GetHeaderTableName("Digitalizador_Articulo69");
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    sb.AppendLine("create table #DocDi (RFC Nvarchar(30),Adjunto BIT)");
                    sb.AppendLine(string.Format("insert into #DocDi select RFC,CAST (1 as bit) from {0} where NUM_DOC >0 and TipoArticulo =1", Digi));
                    sb.AppendLine("create table #Articulo69B (ID int,RFC nvarchar(30),RazonSocial nvarchar(2000),Tipo nvarchar(50),InfoSATpresunto nvarchar(2000),InfoDOFpresunto nvarchar(2000),InfoDesvirtuaron nvarchar(2000),InfoDefinitivo nvarchar(100),FechaSATpresunto nvarchar(100),FechaDOFpresunto nvarchar(100),FechaSATdesvirtuaron nvarchar(100),FechaDOFdesvirtuaron nvarchar(100),FechaSATdefinitivo nvarchar(100),FechaDOFdefinitivo nvarchar(100),IsArticulo69 bit,EstatusInvestigacion nvarchar(150),Origen nvarchar(50),Marcar Bit, Adjuntos BIT)");
                    sb.AppendLine("declare @ID int");
                    sb.AppendLine("declare @RFC nvarchar(30)");
                    sb.AppendLine("set @ID =0");
                    sb.AppendLine("set @RFC =''");
                    // The cursor walks the distinct RFCs that pass the filters, and for each one
                    // the newest live row by FHA_ALTA is copied. The filters therefore decide
                    // which RFCs appear but not which of their rows is shown; for example, an RFC
                    // selected through 'Clientes' can come back with a newer 'Proveedores' row.
                    sb.AppendLine("DECLARE #ListaNegra CURSOR FOR ");
                    sb.AppendLine(string.Format("SELECT distinct rfc from {0} where num_doc>0 {1} {2}", HeaderTableName, cadfmt, cadfrt));
                    sb.AppendLine("OPEN #ListaNegra  ");
                    sb.AppendLine("FETCH NEXT FROM #ListaNegra   ");
                    sb.AppendLine("INTO @RFC");
                    sb.AppendLine("WHILE @@FETCH_STATUS = 0  ");
                    sb.AppendLine("BEGIN  ");
                    sb.AppendLine("insert into #Articulo69B ");
                    sb.AppendLine("select top 1 A69B.num_doc,A69B.rfc,A69B.RazonSocial, A69B.Tipo,A69B.InfoSATpresunto, A69B.InfoDOFpresunto, A69B.InfoDesvirtuaron, A69B.InfoDefinitivo, A69B.FechaSATpresunto, A69B.FechaDOFpresunto,");
                    sb.AppendLine("A69B.FechaSATdesvirtuaron,A69B.FechaDOFdesvirtuaron,A69B.FechaSATdefinitivo,A69B.FechaDOFdefinitivo,A69B.IsArticulo69,A69B.EstatusInvestigacion,A69B.Origen,0,Dc.Adjunto");
                    sb.AppendLine(string.Format("from {0} A69B", HeaderTableName));
                    sb.AppendLine(string.Format("left outer join  #DocDi Dc on A69B.RFC collate SQL_Latin1_General_CP1_CI_AS =Dc.RFC "));
                    sb.AppendLine(string.Format("where A69B.num_doc>0 and A69B.RFC=@RFC order by A69B.FHA_ALTA desc", HeaderTableName));
                    sb.AppendLine("FETCH NEXT FROM #ListaNegra INTO @RFC");
                    sb.AppendLine("END");
                    sb.AppendLine("CLOSE #ListaNegra");
                    sb.AppendLine("DEALLOCATE #ListaNegra ");
                    // The nvarchar dates are cast to date on output. A stored text that SQL Server
                    // cannot read as a date aborts the whole batch.
                    sb.AppendLine("select ID,RFC,RazonSocial,Tipo ,InfoSATpresunto,InfoDOFpresunto,InfoDesvirtuaron,InfoDefinitivo ,cast ((FechaSATpresunto) as date) as FechaSATpresunto ,cast((FechaDOFpresunto) as date) as FechaDOFpresunto,");
                    sb.AppendLine("cast ((FechaSATdesvirtuaron) as date )as FechaSATdesvirtuaron ,cast((FechaDOFdesvirtuaron) as date) as FechaDOFdesvirtuaron  ,cast((FechaSATdefinitivo) as date) as FechaSATdefinitivo ,cast((FechaDOFdefinitivo) as date) as FechaDOFdefinitivo,IsArticulo69,EstatusInvestigacion,Origen,Marcar,Adjuntos  from #Articulo69B ");
                    sb.AppendLine("order by ID,Origen");
                    sb.AppendLine("drop table #Articulo69B");
                    sb.AppendLine("drop table #DocDi");
                    return dt = SqlHelper.ExecuteDatatable(sb.ToString(), ConnectionString);
                }
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Validar RFC
        /// </summary>
        /// <param name="RFC">RFC a validar</param>
        /// <param name="Tipo">Tipo a buscar</param>
        /// <returns>Entero</returns>
        public int ValidarRFC(string RFC, string Tipo)
        {
            // Returns the num_doc of the newest live row whose Tipo matches the requested one. It
            // returns 0 when the RFC has no live rows or none of that Tipo, and -1 when the book
            // has no header table.
            DataTable dt = new DataTable();
            try
            {
                string[] Tipos = new[] { "Presunto", "Definitivo", "Desvirtuado", "Sentencia Favorable" };
                CLS_MAESTRA clsMaestra = new CLS_MAESTRA();
                clsMaestra.ConnectionString = ConnectionString;
                HeaderTableName = clsMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    string sql = string.Format("select num_doc,RFC,RazonSocial,Tipo,InfoSATPresunto,InfoDOFPresunto,InfoDesvirtuaron,InfoDefinitivo,EstatusInvestigacion,FechaSATPresunto,FechaDOFPresunto,FechaSATDesvirtuaron,FechaDOFDesvirtuaron,FechaSATDefinitivo,FechaDOFDefinitivo,IsArticulo69,EstatusInvestigacion,Origen from {0} where num_doc>0  and rfc='{1}' order by FHA_ALTA desc;", HeaderTableName, RFC?.Replace("'", "''"));
                    dt = SqlHelper.ExecuteDatatable(sql, ConnectionString);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // Rows come ordered by FHA_ALTA descending, so the first match is the most
                        // recently added row of that type. string.Compare with true ignores case,
                        // so "definitivo" matches "Definitivo".
                        foreach (DataRow row in dt.Rows)
                            if (string.Compare(row["Tipo"].ToString(), Tipo, true) == 0)
                                return Convert.ToInt32(row["num_doc"].ToString());
                        return 0;
                    }
                    else
                        return 0;
                }
                return -1;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Cambiar Estatus de Investigacion
        /// </summary>
        /// <param name="ListaID">Lista de ids separados por comas</param>
        /// <param name="Estatus">Nuevo estatus</param>
        /// <returns>Entero</returns>
        public int CambiarEstatusInvestigacion(string ListaID, string Estatus)
        {
            try
            {
                CLS_EstatusInvestigacionInfo Estatusobj = new CLS_EstatusInvestigacionInfo();
                CLS_MAESTRA clsMaestra = new CLS_MAESTRA();
                clsMaestra.ConnectionString = ConnectionString;
                // The local variable shadows the field, so this method leaves the instance
                // HeaderTableName unchanged.
                string HeaderTableName = clsMaestra.GetHeaderTableName(BookName);

                List<CLS_EstatusInvestigacionInfo> Infos = new List<CLS_EstatusInvestigacionInfo>();
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // ToIdList rebuilds ListaID as plain integers, so " 3, 7,,12" becomes
                    // "3,7,12". A non-numeric item throws FormatException, and a null or empty
                    // list gives "in ()", which SQL Server rejects as a syntax error.
                    string sql = string.Format("UPDATE {0} SET EstatusInvestigacion = '{1}' WHERE NUM_DOC in ({2});", HeaderTableName, Estatus?.Replace("'", "''"), ToIdList(ListaID));
                    return Convert.ToInt32(SqlHelper.ExecuteScalar(sql, ConnectionString));
                }
                // -1 means the book has no header table. Otherwise the value comes from the
                // ExecuteScalar call above.
                return -1;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Validar RFC
        /// </summary>
        /// <param name="RFC">RFC a validar</param>
        /// <returns>Datatable</returns>
        public DataTable ValidarEstatusRFC(string RFC)
        {
            // Returns a table holding at most the newest live row for the RFC, with all its
            // columns. The table is empty when there is no such row, and the method returns null
            // when the book has no header table.
            DataTable dt = new DataTable();
            try
            {
                CLS_MAESTRA clsMaestra = new CLS_MAESTRA();
                clsMaestra.ConnectionString = ConnectionString;
                HeaderTableName = clsMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    string sql = string.Format("select top 1 * from {0} where num_doc>0 and rfc='{1}' order by FHA_ALTA desc;", HeaderTableName, RFC?.Replace("'", "''"));
                    return dt = SqlHelper.ExecuteDatatable(sql, ConnectionString);
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Validar RFC Status
        /// </summary>
        /// <param name="RFC">RFC a validar</param>
        /// <param name="Origen">Origen(Cliente o Proveedor)</param>
        /// <returns>Datatable</returns>
        public DataTable ValidarEstatusRFC(string RFC, int Origen)
        {
            try
            {
                // The parameters are passed to usp_rpt_Articulo69_EstatusRFC by name. @ARTICULO is
                // fixed to "69B" and Origen goes in as the raw int, so the procedure decides what
                // each number means.
                Hashtable parameters = new Hashtable();
                parameters.Add("@ARTICULO", "69B");
                parameters.Add("@RFC", RFC);
                parameters.Add("@ORIGEN", Origen);

                return SqlHelper.GetTableFromStoredProcedure("usp_rpt_Articulo69_EstatusRFC", parameters, ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("ValidarEstatusRFC: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Gets the list of all RFC with their status
        /// </summary>
        /// <param name="ListaRFC">Lista de RFCs en una cadena</param>
        /// <returns>DataTable</returns>
        public DataTable GetListaRFC(string ListaRFC)
        {
            // Returns, for each listed RFC, the newest live row with its Adjuntos flag. An empty
            // table comes back when the book has no header table.
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            try
            {
                CLS_MAESTRA clsMaestra = new CLS_MAESTRA();
                clsMaestra.ConnectionString = ConnectionString;
                HeaderTableName = clsMaestra.GetHeaderTableName(BookName);
                string Digi = clsMaestra.GetHeaderTableName("Digitalizador_Articulo69");
                // An empty or null list becomes '', so the IN clause receives one empty literal
                // instead of the invalid "in ()".
                if (string.IsNullOrEmpty(ListaRFC))
                    ListaRFC = "''";
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    sb.AppendLine("create table #DocDi (RFC Nvarchar(30),Adjunto BIT)");
                    sb.AppendLine(string.Format("insert into #DocDi select RFC,CAST (1 as bit) from {0} where NUM_DOC >0 and TipoArticulo =1", Digi));
                    sb.AppendLine("create table #Articulo69B (ID int,RFC nvarchar(30),RazonSocial nvarchar(2000),Tipo nvarchar(50),InfoSATpresunto nvarchar(2000),InfoDOFpresunto nvarchar(2000),InfoDesvirtuaron nvarchar(2000),InfoDefinitivo nvarchar(100),FechaSATpresunto nvarchar(100),FechaDOFpresunto nvarchar(100),FechaSATdesvirtuaron nvarchar(100),FechaDOFdesvirtuaron nvarchar(100),FechaSATdefinitivo nvarchar(100),FechaDOFdefinitivo nvarchar(100),IsArticulo69 bit,EstatusInvestigacion nvarchar(150),Origen nvarchar(50),Marcar Bit, Adjuntos BIT)");
                    sb.AppendLine("declare @ID int");
                    sb.AppendLine("declare @RFC nvarchar(30)");
                    sb.AppendLine("set @ID =0");
                    sb.AppendLine("set @RFC =''");
                    sb.AppendLine("DECLARE #ListaNegra CURSOR FOR ");
                    // ToSqlStringList accepts the list with or without quotes. Both 'A','B' and A,
                    // B become 'A','B', and an RFC given twice is collapsed by DISTINCT.
                    sb.AppendLine(string.Format("SELECT distinct rfc from {0} where num_doc>0 and  rfc in ({1})", HeaderTableName, ToSqlStringList(ListaRFC)));
                    sb.AppendLine("OPEN #ListaNegra  ");
                    sb.AppendLine("FETCH NEXT FROM #ListaNegra   ");
                    sb.AppendLine("INTO @RFC");
                    sb.AppendLine("WHILE @@FETCH_STATUS = 0  ");
                    sb.AppendLine("BEGIN  ");
                    sb.AppendLine("insert into #Articulo69B ");
                    sb.AppendLine("select top 1 A69B.num_doc,A69B.rfc,A69B.RazonSocial,A69B.Tipo,A69B.InfoSATpresunto, A69B.InfoDOFpresunto, A69B.InfoDesvirtuaron, A69B.InfoDefinitivo, A69B.FechaSATpresunto, A69B.FechaDOFpresunto,");
                    sb.AppendLine("A69B.FechaSATdesvirtuaron,A69B.FechaDOFdesvirtuaron,A69B.FechaSATdefinitivo,A69B.FechaDOFdefinitivo,A69B.IsArticulo69,A69B.EstatusInvestigacion,A69B.Origen,0,Dc.Adjunto");
                    sb.AppendLine(string.Format("from {0} A69B", HeaderTableName));
                    sb.AppendLine(string.Format("left outer join  #DocDi Dc on A69B.RFC collate SQL_Latin1_General_CP1_CI_AS =Dc.RFC "));
                    sb.AppendLine(string.Format("where A69B.num_doc>0 and A69B.RFC=@RFC order by A69B.FHA_ALTA desc", HeaderTableName));
                    sb.AppendLine("FETCH NEXT FROM #ListaNegra INTO @RFC");
                    sb.AppendLine("END");
                    sb.AppendLine("CLOSE #ListaNegra");
                    sb.AppendLine("DEALLOCATE #ListaNegra ");
                    sb.AppendLine("select ID,RFC,RazonSocial,Tipo ,InfoSATpresunto,InfoDOFpresunto,InfoDesvirtuaron,InfoDefinitivo ,cast ((FechaSATpresunto) as date) as FechaSATpresunto ,cast((FechaDOFpresunto) as date) as FechaDOFpresunto,");
                    sb.AppendLine("cast ((FechaSATdesvirtuaron) as date )as FechaSATdesvirtuaron ,cast((FechaDOFdesvirtuaron) as date) as FechaDOFdesvirtuaron  ,cast((FechaSATdefinitivo) as date) as FechaSATdefinitivo ,cast((FechaDOFdefinitivo) as date) as FechaDOFdefinitivo,IsArticulo69,EstatusInvestigacion,Origen,Marcar,Adjuntos  from #Articulo69B ");
                    sb.AppendLine("order by ID,Origen");
                    sb.AppendLine("drop table #Articulo69B");
                    sb.AppendLine("drop table #DocDi");
                    return dt = SqlHelper.ExecuteDatatable(sb.ToString(), ConnectionString);
                }
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Gets the list of all RFC with their status
        /// </summary>
        /// <param name="ListaRFC">Lista de RFCs en una cadena</param>
        /// <returns>DataTable</returns>
        public DataTable GetListaNegraRFC(string ListaRFC)
        {
            // Works like GetListaRFC(string), but also returns FechaListaSAT and
            // FechaActualizacionLista. Those two come back as the stored text rather than being
            // cast to date.
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            try
            {
                CLS_MAESTRA clsMaestra = new CLS_MAESTRA();
                clsMaestra.ConnectionString = ConnectionString;
                HeaderTableName = clsMaestra.GetHeaderTableName(BookName);
                string Digi = clsMaestra.GetHeaderTableName("Digitalizador_Articulo69");
                if (string.IsNullOrEmpty(ListaRFC))
                    ListaRFC = "''";
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    sb.AppendLine("create table #DocDi (RFC Nvarchar(30),Adjunto BIT)");
                    sb.AppendLine(string.Format("insert into #DocDi select RFC,CAST (1 as bit) from {0} where NUM_DOC >0 and TipoArticulo =1", Digi));
                    // The insert below fills this table by position, so the two list dates must
                    // stay after Adjuntos both here and in the cursor's SELECT list.
                    sb.AppendLine("create table #Articulo69B (ID int,RFC nvarchar(30),RazonSocial nvarchar(2000),Tipo nvarchar(50),InfoSATpresunto nvarchar(2000),InfoDOFpresunto nvarchar(2000),InfoDesvirtuaron nvarchar(2000),InfoDefinitivo nvarchar(100),FechaSATpresunto nvarchar(100),FechaDOFpresunto nvarchar(100),FechaSATdesvirtuaron nvarchar(100),FechaDOFdesvirtuaron nvarchar(100),FechaSATdefinitivo nvarchar(100),FechaDOFdefinitivo nvarchar(100),IsArticulo69 bit,EstatusInvestigacion nvarchar(150),Origen nvarchar(50),Marcar Bit, Adjuntos BIT, FechaListaSAT nvarchar(100), FechaActualizacionLista nvarchar(100))");
                    sb.AppendLine("declare @ID int");
                    sb.AppendLine("declare @RFC nvarchar(30)");
                    sb.AppendLine("set @ID =0");
                    sb.AppendLine("set @RFC =''");
                    sb.AppendLine("DECLARE #ListaNegra CURSOR FOR ");
                    sb.AppendLine(string.Format("SELECT distinct rfc from {0} where num_doc>0 and  rfc in ({1})", HeaderTableName, ToSqlStringList(ListaRFC)));
                    sb.AppendLine("OPEN #ListaNegra  ");
                    sb.AppendLine("FETCH NEXT FROM #ListaNegra   ");
                    sb.AppendLine("INTO @RFC");
                    sb.AppendLine("WHILE @@FETCH_STATUS = 0  ");
                    sb.AppendLine("BEGIN  ");
                    sb.AppendLine("insert into #Articulo69B ");
                    sb.AppendLine("select top 1 A69B.num_doc,A69B.rfc,A69B.RazonSocial,A69B.Tipo,A69B.InfoSATpresunto, A69B.InfoDOFpresunto, A69B.InfoDesvirtuaron, A69B.InfoDefinitivo, A69B.FechaSATpresunto, A69B.FechaDOFpresunto,");
                    sb.AppendLine("A69B.FechaSATdesvirtuaron,A69B.FechaDOFdesvirtuaron,A69B.FechaSATdefinitivo,A69B.FechaDOFdefinitivo,A69B.IsArticulo69,A69B.EstatusInvestigacion,A69B.Origen,0,Dc.Adjunto, A69B.FechaListaSAT, A69B.FechaActualizacionLista ");
                    sb.AppendLine(string.Format("from {0} A69B", HeaderTableName));
                    sb.AppendLine(string.Format("left outer join  #DocDi Dc on A69B.RFC collate SQL_Latin1_General_CP1_CI_AS =Dc.RFC "));
                    sb.AppendLine(string.Format("where A69B.num_doc>0 and A69B.RFC=@RFC order by A69B.FHA_ALTA desc", HeaderTableName));
                    sb.AppendLine("FETCH NEXT FROM #ListaNegra INTO @RFC");
                    sb.AppendLine("END");
                    sb.AppendLine("CLOSE #ListaNegra");
                    sb.AppendLine("DEALLOCATE #ListaNegra ");
                    sb.AppendLine("select ID,RFC,RazonSocial,Tipo ,InfoSATpresunto,InfoDOFpresunto,InfoDesvirtuaron,InfoDefinitivo ,cast ((FechaSATpresunto) as date) as FechaSATpresunto ,cast((FechaDOFpresunto) as date) as FechaDOFpresunto,");
                    sb.AppendLine("cast ((FechaSATdesvirtuaron) as date )as FechaSATdesvirtuaron ,cast((FechaDOFdesvirtuaron) as date) as FechaDOFdesvirtuaron  ,cast((FechaSATdefinitivo) as date) as FechaSATdefinitivo ,cast((FechaDOFdefinitivo) as date) as FechaDOFdefinitivo,IsArticulo69,EstatusInvestigacion,Origen,Marcar,Adjuntos, FechaListaSAT, FechaActualizacionLista  from #Articulo69B ");
                    sb.AppendLine("order by ID,Origen");
                    sb.AppendLine("drop table #Articulo69B");
                    sb.AppendLine("drop table #DocDi");
                    return dt = SqlHelper.ExecuteDatatable(sb.ToString(), ConnectionString);
                }
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }



        /// <summary>
        /// Gets the list of all RFC with their status on sucursales
        /// </summary>
        /// <param name="ConexionSucursales">Cadena de conexión de la base de datos de sucursales</param>
        /// <param name="Empresa">Empresa</param>
        /// <param name="Division">División</param>
        /// <returns>DataTable</returns>
        public DataTable GetListaRFCSucursales(string ConexionSucursales, string Empresa, string Division)
        {
            // Runs entirely against the branch database given by ConexionSucursales, for the table
            // lookup as well as the query. It leaves ConnectionString untouched but overwrites the
            // HeaderTableName field with the branch's table name.
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            try
            {
                CLS_MAESTRA clsMaestra = new CLS_MAESTRA();
                clsMaestra.ConnectionString = ConexionSucursales;
                HeaderTableName = clsMaestra.GetHeaderTableName(BookName);
                string Digi = clsMaestra.GetHeaderTableName("Digitalizador_Articulo69");
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // Empresa and Division have no source column, so every inserted row gets the
                    // same two values supplied by the caller.
                    sb.AppendLine("create table #Articulo69 (ID int,RFC nvarchar(30),RazonSocial nvarchar(2000),Tipo nvarchar(50),Origen nvarchar(50),Empresa nvarchar(2000),EstatusInvestigacion nvarchar(150),Usuario nvarchar(100),FechaCambio datetime, Division nvarchar(500))");
                    sb.AppendLine("declare @ID int");
                    sb.AppendLine("declare @RFC nvarchar(30)");
                    sb.AppendLine("set @ID =0");
                    sb.AppendLine("set @RFC =''");
                    sb.AppendLine("DECLARE #ListaNegra CURSOR FOR ");
                    sb.AppendLine(string.Format("SELECT distinct rfc from {0} where num_doc>0", HeaderTableName));
                    sb.AppendLine("OPEN #ListaNegra  ");
                    sb.AppendLine("FETCH NEXT FROM #ListaNegra   ");
                    sb.AppendLine("INTO @RFC");
                    sb.AppendLine("WHILE @@FETCH_STATUS = 0  ");
                    sb.AppendLine("BEGIN  ");
                    sb.AppendLine("insert into #Articulo69 ");
                    // Empresa is quoted by doubling its single quotes. Division goes through
                    // ToSqlLiteral, which first strips one surrounding pair of quotes, so abc and
                    // 'abc' both arrive as 'abc'.
                    sb.AppendLine(string.Format("select top 1 num_doc,rfc,RazonSocial,Tipo,Origen,'{0}',", Empresa?.Replace("'", "''")));
                    // Usuario falls back to USUARIO when ULTIMOUSR is null or empty. FechaCambio
                    // falls back to FHA_ALTA when FHA_CAMBIO is missing, and each RFC contributes
                    // only its newest live row.
                    sb.AppendLine(string.Format("EstatusInvestigacion,case when isnull(ULTIMOUSR ,'' )='' then USUARIO else ULTIMOUSR end , case when isnull(FHA_CAMBIO,'' )='' then FHA_ALTA else FHA_CAMBIO end,{0} ", ToSqlLiteral(Division)));
                    sb.AppendLine(string.Format("from {0} where num_doc>0 and RFC=@RFC order by FHA_ALTA desc", HeaderTableName));
                    sb.AppendLine("FETCH NEXT FROM #ListaNegra INTO @RFC");
                    sb.AppendLine("END");
                    sb.AppendLine("CLOSE #ListaNegra");
                    sb.AppendLine("DEALLOCATE #ListaNegra ");
                    // SELECT * returns the columns in table order: ID, RFC, RazonSocial, Tipo,
                    // Origen, Empresa, EstatusInvestigacion, Usuario, FechaCambio and Division,
                    // sorted by ID.
                    sb.AppendLine("select *  from #Articulo69 order by ID");
                    sb.AppendLine("drop table #Articulo69");
                    return dt = SqlHelper.ExecuteDatatable(sb.ToString(), ConexionSucursales);
                }
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Extends GetListaRFCSucursales with the Info and Fecha columns and the two list dates. It
        /// also writes the generated script to RFC69B.txt through CLS_FileAccess before running it
        /// on the branch connection.
        /// </summary>
        public DataTable GetRFCSListaNegra(string ConexionSucursales, string Empresa, string Division)
        {
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            try
            {
                CLS_MAESTRA clsMaestra = new CLS_MAESTRA();
                clsMaestra.ConnectionString = ConexionSucursales;
                HeaderTableName = clsMaestra.GetHeaderTableName(BookName);
                string Digi = clsMaestra.GetHeaderTableName("Digitalizador_Articulo69");
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // The dates in this table are nvarchar and are selected without a cast, so
                    // callers receive them as text converted from the source columns, not as date
                    // values.
                    sb.AppendLine("create table #Articulo69 (ID int,RFC nvarchar(30),RazonSocial nvarchar(2000),Tipo nvarchar(50),Origen nvarchar(50),Empresa nvarchar(2000),EstatusInvestigacion nvarchar(150),Usuario nvarchar(100),FechaCambio datetime, Division nvarchar(500), InfoSATpresunto nvarchar(2000),InfoDOFpresunto nvarchar(2000),InfoDesvirtuaron nvarchar(2000),InfoDefinitivo nvarchar(100),FechaSATpresunto nvarchar(100),FechaDOFpresunto nvarchar(100),FechaSATdesvirtuaron nvarchar(100),FechaDOFdesvirtuaron nvarchar(100),FechaSATdefinitivo nvarchar(100),FechaDOFdefinitivo nvarchar(100), FechaListaSAT nvarchar(100), FechaActualizacionLista nvarchar(100))");
                    sb.AppendLine("declare @ID int");
                    sb.AppendLine("declare @RFC nvarchar(30)");
                    sb.AppendLine("set @ID =0");
                    sb.AppendLine("set @RFC =''");                    
                    sb.AppendLine("DECLARE #ListaNegra CURSOR FOR ");
                    sb.AppendLine(string.Format("SELECT distinct rfc from {0} where num_doc>0", HeaderTableName));
                    sb.AppendLine("OPEN #ListaNegra  ");
                    sb.AppendLine("FETCH NEXT FROM #ListaNegra   ");
                    sb.AppendLine("INTO @RFC");
                    sb.AppendLine("WHILE @@FETCH_STATUS = 0  ");
                    sb.AppendLine("BEGIN  ");
                    sb.AppendLine("insert into #Articulo69 ");
                    sb.AppendLine(string.Format("select top 1 num_doc,rfc,RazonSocial,Tipo,Origen,'{0}',", Empresa?.Replace("'", "''")));
                    sb.AppendLine(string.Format("EstatusInvestigacion,case when isnull(ULTIMOUSR ,'' )='' then USUARIO else ULTIMOUSR end , case when isnull(FHA_CAMBIO,'' )='' then FHA_ALTA else FHA_CAMBIO end,{0}, InfoSATPresunto,InfoDOFPresunto, InfoDesvirtuaron, InfoDefinitivo, FechaSATPresunto, FechaDOFPresunto, FechaSATDesvirtuaron, FechaDOFDesvirtuaron, FechaSATDefinitivo, FechaDOFDefinitivo, FechaListaSAT, FechaActualizacionLista ", ToSqlLiteral(Division)));
                    sb.AppendLine(string.Format("from {0} where num_doc>0 and RFC=@RFC order by FHA_ALTA desc", HeaderTableName));
                    sb.AppendLine("FETCH NEXT FROM #ListaNegra INTO @RFC");
                    sb.AppendLine("END");
                    sb.AppendLine("CLOSE #ListaNegra");
                    sb.AppendLine("DEALLOCATE #ListaNegra ");
                    sb.AppendLine("select *  from #Articulo69 order by ID");
                    sb.AppendLine("drop table #Articulo69");
                    // The script file is written before the query runs, so it exists even when the
                    // query then fails. If WriteTextFile throws, the catch rethrows and no SQL
                    // runs.
                    CLS_FileAccess.WriteTextFile("RFC69B.txt", sb.ToString());
                    return dt = SqlHelper.ExecuteDatatable(sb.ToString(), ConexionSucursales);
                }
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Gets the clients
        /// </summary>
        /// <returns>List</returns>
        public List<CLS_ClientInfo> GetClients()
        {
            try
            {
                // Delegates to CLS_ClientDAL.GetClients. Failures are rewrapped with a
                // "CLS_Articulo69DAL.GetClients" message prefix.
                var Dao = new CLS_ClientDAL();
                return Dao.GetClients();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CLS_Articulo69DAL.GetClients: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Validar en que tabla existe el RFC
        /// </summary>
        /// <param name="RFC">RFC</param>
        /// <returns></returns>
        public string ValidarOrigenRFC(string RFC)
        {
            // Checks the supplier book before the client book, so an RFC registered in both
            // reports "Proveedores". It returns an empty string when neither book has a live row,
            // when a book can't be resolved, or when any exception occurs, because the catch
            // swallows errors.
            string origen = string.Empty;
            DataTable dt = new DataTable();
            string HeaderTableNameClients = string.Empty;
            string HeaderTableNameSuppliers = string.Empty;
            
            try
            {
                CLS_MAESTRA clsMaestra = new CLS_MAESTRA();
                clsMaestra.ConnectionString = ConnectionString;
                // The eSupplier and eClient book names are resolved separately. Either lookup may
                // come back empty, and the matching check is then skipped.
                HeaderTableNameSuppliers = clsMaestra.GetHeaderTableName("eSupplier");
                HeaderTableNameClients = clsMaestra.GetHeaderTableName("eClient");

                if (!string.IsNullOrEmpty(HeaderTableNameSuppliers))
                {
                    string sql = string.Format("select * from {0} where num_doc>0 and  rfc='{1}'", HeaderTableNameSuppliers, RFC?.Replace("'", "''"));
                    dt = SqlHelper.ExecuteDatatable(sql, ConnectionString);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        return origen = "Proveedores"; ;
                    }
                }

                if (!string.IsNullOrEmpty(HeaderTableNameClients))
                {
                    string sql = string.Format("select * from {0} where num_doc>0 and rfc='{1}';", HeaderTableNameClients, RFC?.Replace("'", "''"));
                    dt = SqlHelper.ExecuteDatatable(sql, ConnectionString);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        return origen = "Clientes"; ;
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
        /// Gets the list of all rfc with filters
        /// </summary>
        /// <param name="FHAINI">Fecha inicial</param>
        /// <param name="FHAFIN">Fecha final</param>
        /// <param name="Campo">Campo a filtrar</param>
        /// <param name="Origen">Origen a filtrar</param>
        /// <param name="ListaRFC">Lista de RFCs en una cadena</param>
        /// <returns></returns>
        public DataTable GetListaRFC(string FHAINI, string FHAFIN, string Campo, string Origen, string ListaRFC)
        {
            // Combines the RFC list with the date and origin filters in the cursor's SELECT. As in
            // the four-argument overload, those filters only choose which RFCs appear, and each
            // RFC's newest live row is returned regardless of them.
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            string cadena = string.Empty;
            string cadena2 = string.Empty;
            string cadena3 = string.Empty;
            try
            {
                if (Campo == "Todos")
                {
                    cadena = " ";
                    if (Origen == "Todos")
                    {
                        cadena2 = " ";
                    }
                    else
                    {
                        cadena2 = string.Format(" and origen ='{0}'", Origen?.Replace("'", "''"));
                    }

                }
                else
                {
                    cadena = string.Format(" and dateadd(dd, datediff(dd, 0, {0}), 0) BETWEEN dateadd(dd, datediff(dd, 0, '{1}'), 0) and dateadd(dd, datediff(dd, 0, '{2}'), 0)", "[" + Campo.Replace("]", "]]") + "]", FHAINI?.Replace("'", "''"), FHAFIN?.Replace("'", "''"));
                    if (Origen == "Todos")
                    {
                        cadena2 = " ";
                    }
                    else
                    {
                        cadena2 = string.Format(" and origen ='{0}'", Origen?.Replace("'", "''"));
                    }
                }
                CLS_MAESTRA clsMaestra = new CLS_MAESTRA();
                clsMaestra.ConnectionString = ConnectionString;
                HeaderTableName = clsMaestra.GetHeaderTableName(BookName);
                string Digi = clsMaestra.GetHeaderTableName("Digitalizador_Articulo69");
                // As in the other list methods, an empty list becomes '' so the IN clause stays
                // valid and matches only empty RFCs.
                if (string.IsNullOrEmpty(ListaRFC))
                    ListaRFC = "''";
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    sb.AppendLine("create table #DocDi (RFC Nvarchar(30),Adjunto BIT)");
                    sb.AppendLine(string.Format("insert into #DocDi select RFC,CAST (1 as bit) from {0} where NUM_DOC >0 and TipoArticulo =1", Digi));
                    // Column order differs from the other list scripts: the two list dates sit
                    // before IsArticulo69, and the positional insert below follows the same order.
                    sb.AppendLine("create table #Articulo69B (ID int,RFC nvarchar(30),RazonSocial nvarchar(2000),Tipo nvarchar(50),InfoSATpresunto nvarchar(2000),InfoDOFpresunto nvarchar(2000),InfoDesvirtuaron nvarchar(2000),InfoDefinitivo nvarchar(100),FechaSATpresunto nvarchar(100),FechaDOFpresunto nvarchar(100),FechaSATdesvirtuaron nvarchar(100),FechaDOFdesvirtuaron nvarchar(100),FechaSATdefinitivo nvarchar(100),FechaDOFdefinitivo nvarchar(100), FechaListaSAT nvarchar(100), FechaActualizacionLista nvarchar(100), IsArticulo69 bit,EstatusInvestigacion nvarchar(150),Origen nvarchar(50),Marcar Bit, Adjuntos BIT)");
                    sb.AppendLine("declare @ID int");
                    sb.AppendLine("declare @RFC nvarchar(30)");
                    sb.AppendLine("set @ID =0");
                    sb.AppendLine("set @RFC =''");
                    sb.AppendLine("DECLARE #ListaNegra CURSOR FOR ");
                    sb.AppendLine(string.Format("SELECT distinct rfc from {0} where num_doc>0 and rfc in({1}) {2} {3}", HeaderTableName, ToSqlStringList(ListaRFC), cadena, cadena2));
                    sb.AppendLine("OPEN #ListaNegra  ");
                    sb.AppendLine("FETCH NEXT FROM #ListaNegra   ");
                    sb.AppendLine("INTO @RFC");
                    sb.AppendLine("WHILE @@FETCH_STATUS = 0  ");
                    sb.AppendLine("BEGIN  ");
                    sb.AppendLine("insert into #Articulo69B ");
                    sb.AppendLine("select top 1 A69B.num_doc,A69B.rfc,A69B.RazonSocial, A69B.Tipo,A69B.InfoSATpresunto, A69B.InfoDOFpresunto, A69B.InfoDesvirtuaron, A69B.InfoDefinitivo, A69B.FechaSATpresunto, A69B.FechaDOFpresunto,");
                    sb.AppendLine("A69B.FechaSATdesvirtuaron,A69B.FechaDOFdesvirtuaron,A69B.FechaSATdefinitivo,A69B.FechaDOFdefinitivo, A69B.FechaListaSAT,A69B.FechaActualizacionLista,A69B.IsArticulo69,A69B.EstatusInvestigacion,A69B.Origen,0,Dc.Adjunto ");
                    sb.AppendLine(string.Format("from {0} A69B", HeaderTableName));
                    sb.AppendLine(string.Format("left outer join  #DocDi Dc on A69B.RFC collate SQL_Latin1_General_CP1_CI_AS =Dc.RFC "));
                    sb.AppendLine(string.Format("where A69B.num_doc>0 and A69B.RFC=@RFC order by A69B.FHA_ALTA desc", HeaderTableName));
                    sb.AppendLine("FETCH NEXT FROM #ListaNegra INTO @RFC");
                    sb.AppendLine("END");
                    sb.AppendLine("CLOSE #ListaNegra");
                    sb.AppendLine("DEALLOCATE #ListaNegra ");
                    sb.AppendLine("select ID,RFC,RazonSocial,Tipo ,InfoSATpresunto,InfoDOFpresunto,InfoDesvirtuaron,InfoDefinitivo ,cast ((FechaSATpresunto) as date) as FechaSATpresunto ,cast((FechaDOFpresunto) as date) as FechaDOFpresunto,");
                    // The list dates are cast to date here, unlike in GetListaNegraRFC. In the
                    // output, FechaActualizacionLista comes before FechaListaSAT.
                    sb.AppendLine("cast ((FechaSATdesvirtuaron) as date )as FechaSATdesvirtuaron ,cast((FechaDOFdesvirtuaron) as date) as FechaDOFdesvirtuaron  ,cast((FechaSATdefinitivo) as date) as FechaSATdefinitivo ,cast((FechaDOFdefinitivo) as date) as FechaDOFdefinitivo, cast(FechaActualizacionLista as date) as FechaActualizacionLista, cast(FechaListaSAT as date) as FechaListaSAT,IsArticulo69,EstatusInvestigacion,Origen,Marcar,Adjuntos  from #Articulo69B ");
                    sb.AppendLine("order by ID,Origen");
                    sb.AppendLine("drop table #Articulo69B");
                    sb.AppendLine("drop table #DocDi");
                    return dt = SqlHelper.ExecuteDatatable(sb.ToString(), ConnectionString);
                }
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetListaRFC: {0}", ex.Message));
            }
        }
        /// <summary>
        /// Obtiene la lista del historial de rfcs para generar la bitacora
        /// </summary>
        /// <returns>DataTable</returns>
        public DataTable GetListaRFCHistorial()
        {
            // Applies the same duplicate pruning as GetListaRFC(), but compares FHA_CAMBIO when it
            // is set and FHA_ALTA otherwise. It returns that date as FechaActualizacion, without
            // the Info or Fecha columns, and reads RFCArticulo69B by its literal name.
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            try
            {
                CLS_MAESTRA clsMaestra = new CLS_MAESTRA();
                clsMaestra.ConnectionString = ConnectionString;
                HeaderTableName = clsMaestra.GetHeaderTableName(BookName);
                string Digi = clsMaestra.GetHeaderTableName("Digitalizador_Articulo69");
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    sb.Clear();
                    sb.AppendLine("create table #Articulo69B (ID int,RFC nvarchar(30),RazonSocial nvarchar(2000),Tipo nvarchar(50),IsArticulo69 bit,EstatusInvestigacion nvarchar(150),Origen nvarchar(50),FechaActualizacion DateTime)");
                    sb.AppendLine("");
                    sb.AppendLine("insert into #Articulo69B ");
                    // IIF picks FHA_CAMBIO when it is present. A record edited after it was added
                    // therefore competes in the pruning by its edit stamp rather than by its
                    // creation stamp.
                    sb.AppendLine("select A69B.num_doc,A69B.rfc,A69B.RazonSocial,A69B.Tipo,A69B.IsArticulo69,A69B.EstatusInvestigacion,A69B.Origen,IIF(A69B.FHA_CAMBIO is null,A69B.FHA_ALTA,A69B.FHA_CAMBIO)");
                    sb.AppendLine("from RFCArticulo69B A69B");
                    sb.AppendLine("where num_doc > 0");
                    sb.AppendLine("");
                    sb.AppendLine("-- RFCs duplicados");
                    sb.AppendLine("select rfc, origen, max(FechaActualizacion) as FechaActualizacion into #Duplicados from #Articulo69B ");
                    sb.AppendLine("where rfc in (SELECT RFC FROM #Articulo69B GROUP BY RFC HAVING COUNT(RFC)>1) group by rfc, origen");
                    sb.AppendLine("");
                    sb.AppendLine(" -- Registros que salvaremos, la fecha de inicio mas reciente de la publicacion");
                    sb.AppendLine("select d.rfc, d.origen, d.FechaActualizacion, a.Id");
                    sb.AppendLine("into #Salvados");
                    sb.AppendLine("from #Duplicados d left outer join #Articulo69B a on (a.rfc = d.rfc and a.Origen = d.Origen and a.FechaActualizacion = a.FechaActualizacion and a.Id in (select top 1 x.id from #Articulo69B x where x.rfc = d.RFC and x.Origen = d.Origen and x.FechaActualizacion = d.FechaActualizacion))");
                    sb.AppendLine("order by d.RFC, d.Origen, d.FechaActualizacion");
                    sb.AppendLine("");
                    sb.AppendLine("-- Boramos los registros duplicados");
                    sb.AppendLine("delete #Articulo69B");
                    sb.AppendLine("where RFC in (SELECT a.RFC FROM #Articulo69B a GROUP BY a.RFC HAVING COUNT(a.RFC)>1)");
                    sb.AppendLine("and ID not in (select s.Id from #Salvados s)");
                    sb.AppendLine("");
                    // The output casts FechaActualizacion to date and orders the rows by ID and
                    // then Origen.
                    sb.AppendLine("select ID, RFC, RazonSocial, Tipo, IsArticulo69, EstatusInvestigacion, Origen, cast((FechaActualizacion) as Date) FechaActualizacion from #Articulo69B ");
                    sb.AppendLine("order by ID, Origen");
                    sb.AppendLine("drop table #Articulo69B");
                    sb.AppendLine("drop table #Duplicados");
                    sb.AppendLine("drop table #Salvados");

                    return dt = SqlHelper.ExecuteDatatable(sb.ToString(), ConnectionString);
                }
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Gets the list of all RFC with their status
        /// </summary>
        /// <param name="ListaRFC">Lista de ids en una cadena</param>
        /// <returns>DataTable</returns>
        public DataTable GetListaRFCById(string ListaRFC)
        {
            // Despite the parameter name, ListaRFC holds num_doc values. ToIdList reduces it to
            // integers, and the duplicate pruning then runs only among the selected rows.
            DataTable dt = new DataTable();
            StringBuilder sb = new StringBuilder();
            try
            {
                CLS_MAESTRA clsMaestra = new CLS_MAESTRA();
                clsMaestra.ConnectionString = ConnectionString;
                HeaderTableName = clsMaestra.GetHeaderTableName(BookName);
                string Digi = clsMaestra.GetHeaderTableName("Digitalizador_Articulo69");
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    sb.Clear();
                    sb.AppendLine("create table #Articulo69B (ID int,RFC nvarchar(30),RazonSocial nvarchar(2000),Tipo nvarchar(50),IsArticulo69 bit,EstatusInvestigacion nvarchar(150),Origen nvarchar(50),FechaActualizacion DateTime)");
                    sb.AppendLine("");
                    sb.AppendLine("insert into #Articulo69B ");
                    sb.AppendLine("select A69B.num_doc,A69B.rfc,A69B.RazonSocial,A69B.Tipo,A69B.IsArticulo69,A69B.EstatusInvestigacion,A69B.Origen,IIF(A69B.FHA_CAMBIO is null,A69B.FHA_ALTA,A69B.FHA_CAMBIO)");
                    sb.AppendLine("from RFCArticulo69B A69B");
                    // An empty or null list gives NUM_DOC IN (), which SQL Server rejects. Unlike
                    // the RFC-list methods, no '' placeholder is substituted here.
                    sb.AppendLine(string.Format("where num_doc > 0 and NUM_DOC IN ({0})", ToIdList(ListaRFC)));
                    sb.AppendLine("");
                    sb.AppendLine("-- RFCs duplicados");
                    sb.AppendLine("select rfc, origen, max(FechaActualizacion) as FechaActualizacion into #Duplicados from #Articulo69B ");
                    sb.AppendLine("where rfc in (SELECT RFC FROM #Articulo69B GROUP BY RFC HAVING COUNT(RFC)>1) group by rfc, origen");
                    sb.AppendLine("");
                    sb.AppendLine(" -- Registros que salvaremos, la fecha de inicio mas reciente de la publicacion");
                    sb.AppendLine("select d.rfc, d.origen, d.FechaActualizacion, a.Id");
                    sb.AppendLine("into #Salvados");
                    sb.AppendLine("from #Duplicados d left outer join #Articulo69B a on (a.rfc = d.rfc and a.Origen = d.Origen and a.FechaActualizacion = a.FechaActualizacion and a.Id in (select top 1 x.id from #Articulo69B x where x.rfc = d.RFC and x.Origen = d.Origen and x.FechaActualizacion = d.FechaActualizacion))");
                    sb.AppendLine("order by d.RFC, d.Origen, d.FechaActualizacion");
                    sb.AppendLine("");
                    sb.AppendLine("-- Boramos los registros duplicados");
                    sb.AppendLine("delete #Articulo69B");
                    sb.AppendLine("where RFC in (SELECT a.RFC FROM #Articulo69B a GROUP BY a.RFC HAVING COUNT(a.RFC)>1)");
                    sb.AppendLine("and ID not in (select s.Id from #Salvados s)");
                    sb.AppendLine("");
                    sb.AppendLine("select ID, RFC, RazonSocial, Tipo, IsArticulo69, EstatusInvestigacion, Origen, cast((FechaActualizacion) as Date) FechaActualizacion from #Articulo69B ");
                    sb.AppendLine("order by ID, Origen");
                    sb.AppendLine("drop table #Articulo69B");
                    sb.AppendLine("drop table #Duplicados");
                    sb.AppendLine("drop table #Salvados");

                    return dt = SqlHelper.ExecuteDatatable(sb.ToString(), ConnectionString);
                }
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Obtiene los boletinados
        /// </summary>
        /// <param name="tipo">Elegir entre clientes/proveedores/todos. 0->Todos 1->Proveedores 2->Clientes</param>
        /// <returns></returns>
        public DataTable GetBoletinados(int tipo)
        {
            // Rebuilds the book from ln69b: the header table is emptied, refilled with listed RFCs
            // that belong to live clients, suppliers or both, numbered, and then read back. tipo 0
            // loads both origins, 1 suppliers and 2 clients; any other value only empties the
            // table, and the method returns null.
            try
            {
                DataTable dtgMaestra = new DataTable();
                CLS_MAESTRA clsMaestra = new CLS_MAESTRA();
                clsMaestra.ConnectionString = ConnectionString;
                HeaderTableName = clsMaestra.GetHeaderTableName(BookName);
                const string NameBookSuppliers = "eSupplier";
                string HeaderTableNameSuppliers = clsMaestra.GetHeaderTableName(NameBookSuppliers);
                StringBuilder sb = new StringBuilder();
                // The TRUNCATE is queued before the name check. When the script runs, every
                // existing row is removed, including soft-deleted rows and any
                // EstatusInvestigacion values, because reloaded rows get an empty status.
                sb.AppendLine(string.Format("TRUNCATE TABLE {0}", HeaderTableName));
                string condicion = string.Empty;
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    if (tipo == 2 || tipo == 0)
                    {
                        // condicion ends as WHERE ORIGEN='Clientes' for tipo 2, WHERE
                        // ORIGEN='Proveedores' for tipo 1, and empty for tipo 0, because the
                        // supplier branch clears it when the client branch has already set it.
                        condicion = "WHERE ORIGEN='Clientes'";
                        sb.AppendFormat("INSERT INTO {0}(RFC,RAZONSOCIAL,TIPO,infosatpresunto,infodofpresunto,infodesvirtuaron,infodefinitivo, ", HeaderTableName);
                        sb.Append("ISARTICULO69, ESTATUSINVESTIGACION, ORIGEN, FechaSATPresunto, fechadofpresunto, fechasatdesvirtuaron, fechadofdesvirtuaron, fechasatdefinitivo, fechadofdefinitivo)");
                        // Every loaded row gets IsArticulo69 = 1 and an empty
                        // EstatusInvestigacion. NUM_DOC is left null so that the numbering step
                        // below can find and fill it.
                        sb.AppendLine("SELECT RFC, NOMBRE,TIPO, infosatpresunto,infodofpresunto,infodesvirtuaron,infodefinitivo, 1,'', 'Clientes',");
                        // The ln69b dates are text. SUBSTRING from position 0 with length 11
                        // yields the first 10 characters, which are converted with style 103
                        // (day/month/year), so text shaped like dd/mm/yyyy hh:mm keeps only
                        // dd/mm/yyyy. Empty or null text becomes NULL.
                        sb.AppendLine("CASE WHEN LEN(ISNULL(fhasatpresunto, '')) < 1 THEN NULL ELSE CONVERT(DATE, SUBSTRING(fhasatpresunto,0, 11),103)END, ");
                        sb.AppendLine("CASE WHEN LEN(ISNULL(fhadofpresunto, '')) < 1 THEN NULL ELSE CONVERT(DATE, SUBSTRING(fhadofpresunto,0, 11),103)END, ");
                        sb.AppendLine("CASE WHEN LEN(ISNULL(fhasatdesvirtuaron, '')) < 1 THEN NULL ELSE CONVERT(DATE, SUBSTRING(fhasatdesvirtuaron,0, 11),103)END, ");
                        sb.AppendLine("CASE WHEN LEN(ISNULL(fhadofdesvirtuaron, '')) < 1 THEN NULL ELSE CONVERT(DATE, SUBSTRING(fhadofdesvirtuaron,0, 11),103)END, ");
                        sb.AppendLine("CASE WHEN LEN(ISNULL(fhasatdefinitivos, '')) < 1 THEN NULL ELSE CONVERT(DATE, SUBSTRING(fhasatdefinitivos,0, 11),103)END, ");
                        sb.AppendLine("CASE WHEN LEN(ISNULL(fhadofdefinitivos, '')) < 1 THEN NULL ELSE CONVERT(DATE, SUBSTRING(fhadofdefinitivos,0, 11),103)END");
                        // Client membership is checked against the literal ECLIENT table, while
                        // supplier membership below uses the resolved eSupplier header table.
                        sb.AppendLine("FROM LN69b AS LN WHERE RFC IN (SELECT RFC FROM ECLIENT WHERE NUM_DOC > 0);");
                    }
                    if (tipo == 1 || tipo == 0)
                    {
                        if (string.IsNullOrEmpty(condicion))
                        {
                            condicion = "WHERE ORIGEN='Proveedores'";
                        }
                        else
                        {
                            condicion = "";
                        }
                        sb.AppendFormat("INSERT INTO {0}(RFC,RAZONSOCIAL,TIPO,infosatpresunto,infodofpresunto,infodesvirtuaron,infodefinitivo, ISARTICULO69,ESTATUSINVESTIGACION,ORIGEN, ", HeaderTableName);
                        sb.Append(" FechaSATPresunto,fechadofpresunto,fechasatdesvirtuaron,fechadofdesvirtuaron,fechasatdefinitivo,fechadofdefinitivo)");
                        sb.AppendLine("SELECT RFC, NOMBRE,TIPO, infosatpresunto,infodofpresunto,infodesvirtuaron,infodefinitivo, 1,'', 'Proveedores', ");
                        sb.AppendLine("CASE WHEN LEN(ISNULL(fhasatpresunto, '')) < 1 THEN NULL ELSE CONVERT(DATE, SUBSTRING(fhasatpresunto,0, 11),103)END, ");
                        sb.AppendLine("CASE WHEN LEN(ISNULL(fhadofpresunto, '')) < 1 THEN NULL ELSE CONVERT(DATE, SUBSTRING(fhadofpresunto,0, 11),103)END, ");
                        sb.AppendLine("CASE WHEN LEN(ISNULL(fhasatdesvirtuaron, '')) < 1 THEN NULL ELSE CONVERT(DATE, SUBSTRING(fhasatdesvirtuaron,0, 11),103)END, ");
                        sb.AppendLine("CASE WHEN LEN(ISNULL(fhadofdesvirtuaron, '')) < 1 THEN NULL ELSE CONVERT(DATE, SUBSTRING(fhadofdesvirtuaron,0, 11),103)END, ");
                        sb.AppendLine("CASE WHEN LEN(ISNULL(fhasatdefinitivos, '')) < 1 THEN NULL ELSE CONVERT(DATE, SUBSTRING(fhasatdefinitivos,0, 11),103)END, ");
                        sb.AppendLine("CASE WHEN LEN(ISNULL(fhadofdefinitivos, '')) < 1 THEN NULL ELSE CONVERT(DATE, SUBSTRING(fhadofdefinitivos,0, 11),103)END ");
                        // AppendFormat adds no line break. The trailing semicolon keeps this
                        // statement separate from the DECLARE that follows on the same line.
                        sb.AppendFormat("FROM LN69b AS LN WHERE RFC IN (SELECT RFC FROM {0} WHERE NUM_DOC > 0);", HeaderTableNameSuppliers);
                    }
                    sb.AppendLine("DECLARE @NUM_DOC NUMERIC;");
                    // @NUM_DOC starts one below FOL_ACT of the active DBCONF_BLOQ entry for this
                    // table. For example, FOL_ACT 100 and three new rows give NUM_DOC values 100,
                    // 101 and 102, and FOL_ACT is then set to 103.
                    sb.AppendFormat("SET @NUM_DOC = ((SELECT TOP 1 FOL_ACT FROM DBCONF_BLOQ WHERE DES_BLOQ='{0}' AND ESTATUS='A' )-1);", HeaderTableName);
                    // The SET @var = column = @var + 1 form hands each null-NUM_DOC row the next
                    // number in turn. MAXDOP 1 keeps the update on a single thread, and this
                    // running-variable assignment depends on that.
                    sb.AppendFormat("UPDATE {0} SET @NUM_DOC = NUM_DOC= @NUM_DOC + 1 WHERE NUM_DOC IS NULL  OPTION(MAXDOP 1);", HeaderTableName);
                    sb.AppendFormat("UPDATE DBCONF_BLOQ SET FOL_ACT=@NUM_DOC+1 WHERE DES_BLOQ='{0}';", HeaderTableName);
                    sb.AppendFormat("SELECT * FROM {0} {1}", HeaderTableName, condicion);
                    dtgMaestra = SqlHelper.ExecuteDatatable(sb.ToString(), ConnectionString);
                    // An empty result is reported as null, not as an empty table.
                    if (dtgMaestra != null && dtgMaestra.Rows.Count > 0)
                        return dtgMaestra;
                    else
                        return null;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetBoletinados: {0}", ex.Message));
            }
        }
        /// <summary>
        /// Permite obtener los registros de eblacklist del tipo Cliente que estan en guardata vs eblacklist 69b
        /// </summary>
        /// <param name="RFCs">Tabla de texto con rfc's separados por comas con comillas simples en cada rfc</param>
        /// <returns></returns>
        public DataTable GetBoletinadosRFC(string RFCs)
        {
            // Reads the listed RFCs directly from ln69b and labels each one 'Clientes' with an
            // empty status. It attaches the num_doc of a matching live book row as ID, or 0 when
            // there is none, and reads IsArticulo69 from ln69b.Descargado, with null read as 0.
            try
            {
                CLS_MAESTRA clsMaestra = new CLS_MAESTRA();
                clsMaestra.ConnectionString = ConnectionString;
                HeaderTableName = clsMaestra.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // The dates come back as ln69b's raw text under the Fecha names, not
                    // converted. Because of the left join, an RFC with several live book rows
                    // appears once per row.
                    string sql = string.Format("select isnull({0}.NUM_DOC,0) as ID, ln.RFC,ln.Nombre as RazonSocial, ln.Tipo,ln.InfoSATpresunto,ln.InfoDOFpresunto, ln.InfoDesvirtuaron, ln.InfoDefinitivo, ln.FhaSATpresunto as FechaSATPresunto, ln.FhaDOFpresunto as FechaDOFPresunto,ln.FhaSATdesvirtuaron as FechaSATDesvirtuaron,ln.FhaDOFdesvirtuaron as FechaDOFDesvirtuaron, ln.FhaSATdefinitivos as FechaSATDefinitivo, ln.FhaDOFdefinitivos as FechaDOFDefinitivo, '' as EstatusInvestigacion, 'Clientes' as Origen, isnull(ln.Descargado, 0) as IsArticulo69 from ln69b as ln left join {0} on {0}.rfc = ln.rfc AND {0}.NUM_DOC > 0 WHERE ln.RFC in ({1});", HeaderTableName, ToSqlStringList(RFCs));
                    DataTable dt = SqlHelper.ExecuteDatatable(sql, ConnectionString);
                    // An empty result, like a missing header table, is returned as null rather
                    // than as an empty table.
                    if (dt != null && dt.Rows.Count > 0)
                        return dt;
                    else
                        return null;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetBoletinadosRFC: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Permite saber si la tabla ln69b procesa el dia actual
        /// </summary>
        /// <returns></returns>
        public bool isVerifiedToday()
        {
            try
            {
                CLS_MAESTRA clsMaestra = new CLS_MAESTRA();
                clsMaestra.ConnectionString = ConnectionString;
                // If ln69b doesn't exist, the batch selects an empty string. Otherwise it takes
                // the FHA_CAMBIO of one non-null row, and because TOP 1 has no ORDER BY, it can be
                // any stamped row.
                string sql = string.Format("IF (EXISTS (SELECT TABLE_NAME FROM INFORMATION_SCHEMA.TABLES  WHERE TABLE_NAME = 'ln69b')) SELECT top 1 FHA_CAMBIO from ln69b where FHA_CAMBIO is not null ELSE SELECT ''");
                object response = SqlHelper.ExecuteScalar(sql, ConnectionString);
                if (response != null && !string.IsNullOrEmpty(response.ToString()))
                {
                    DateTime fecha = Convert.ToDateTime(response);
                    // TimeSpan.Days truncates toward zero, so true is returned when the stamp is
                    // less than one day before midnight today or falls later today. For example, a
                    // stamp at 20:00 the previous day gives a 4-hour span, Days 0, and true.
                    int days = (DateTime.Today - fecha).Days;
                    if (days == 0)
                        return true;
                    else
                        return false;
                }
                else
                    return false;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("isVerifiedToday: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Borra los registros que no son rfcs de clientes y/o proveedores en auditanet
        /// </summary>
        /// <returns></returns>
        public int DeleteRFC()
        {
            // Soft-deletes every live book row whose RFC is neither a live client nor a live
            // supplier, by negating NUM_DOC. The update runs through ExecuteDatatable, and the
            // method returns 1 whatever the update changed.
            try
            {
                CLS_MAESTRA clsMaestra = new CLS_MAESTRA();
                clsMaestra.ConnectionString = ConnectionString;
                HeaderTableName = clsMaestra.GetHeaderTableName(BookName);
                string HeaderTableNameClient = clsMaestra.GetHeaderTableName("eClient");
                string HeaderTableNameSuppliers = clsMaestra.GetHeaderTableName("eSupplier");
                // Goes ahead when at least one of the client and supplier books resolves. If
                // neither resolves, it returns 0 without touching the book.
                if (!string.IsNullOrEmpty(HeaderTableNameClient) || !string.IsNullOrEmpty(HeaderTableNameSuppliers))
                {
                    // Client and supplier rows with a non-positive NUM_DOC count as absent. For
                    // example, an RFC present only as a client with NUM_DOC -3 has its book rows
                    // negated as well.
                    string sql = string.Format("UPDATE A SET A.NUM_DOC = A.NUM_DOC * -1 from {0} A left join {1} c on A.rfc = c.rfc AND (C.NUM_DOC > 0)  LEFT JOIN {2} P ON A.RFC = P.RFC AND (P.NUM_DOC > 0) where(c.rfc is null) AND(P.RFC IS NULL) AND (A.NUM_DOC > 0) ", HeaderTableName, HeaderTableNameClient, HeaderTableNameSuppliers);
                    DataTable dt = SqlHelper.ExecuteDatatable(sql, ConnectionString, 999);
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

        /// <summary>
        /// Rebuilds a comma separated list of numeric ids
        /// </summary>
        private static string ToIdList(string list)
        {
            // Items are trimmed, parsed as 64-bit integers under the invariant culture, and
            // written back. So " 007" becomes "7", "-5" stays allowed, "1.5" or "1e3" throw
            // FormatException, and null or empty input gives an empty string.
            List<string> ids = new List<string>();
            foreach (string item in (list ?? string.Empty).Split(','))
                if (!string.IsNullOrWhiteSpace(item))
                    ids.Add(long.Parse(item.Trim(), NumberStyles.Integer, CultureInfo.InvariantCulture).ToString(CultureInfo.InvariantCulture));
            return string.Join(",", ids);
        }

        /// <summary>
        /// Rebuilds a comma separated list of quoted values as SQL string literals
        /// </summary>
        private static string ToSqlStringList(string list)
        {
            // Splits on commas outside quotes, drops whitespace outside quotes, reads '' inside a
            // quoted part as one quote, and then re-quotes every item with its quotes doubled. For
            // example, 'O''X',B gives 'O''X','B'.
            List<string> items = new List<string>();
            StringBuilder item = new StringBuilder();
            string text = list ?? string.Empty;
            bool quoted = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\'')
                {
                    // A doubled quote counts as an escaped quote only inside a quoted part.
                    // Outside, two quotes just open and close an empty quoted part.
                    if (quoted && i + 1 < text.Length && text[i + 1] == '\'')
                    {
                        item.Append(c);
                        i++;
                    }
                    else
                        quoted = !quoted;
                }
                else if (c == ',' && !quoted)
                {
                    items.Add(item.ToString());
                    item.Clear();
                }
                else if (quoted || !char.IsWhiteSpace(c))
                    item.Append(c);
            }
            // The last item is always added, so empty input yields one empty literal '' and a
            // trailing comma yields an extra ''. For example, "A," gives 'A',''.
            items.Add(item.ToString());
            return string.Join(",", items.ConvertAll(x => "'" + x.Replace("'", "''") + "'"));
        }

        /// <summary>
        /// Writes a value, quoted or not, as a SQL string literal
        /// </summary>
        private static string ToSqlLiteral(string value)
        {
            // A null value becomes ''. A value wrapped in single quotes is unwrapped and its
            // doubled quotes undone before it is quoted again, so 'O''X' and O'X both give 'O''X'.
            // A lone quote is too short to unwrap and becomes ''''.
            string text = value ?? string.Empty;
            if (text.Length >= 2 && text[0] == '\'' && text[text.Length - 1] == '\'')
                text = text.Substring(1, text.Length - 2).Replace("''", "'");
            return "'" + text.Replace("'", "''") + "'";
        }
    }
}
