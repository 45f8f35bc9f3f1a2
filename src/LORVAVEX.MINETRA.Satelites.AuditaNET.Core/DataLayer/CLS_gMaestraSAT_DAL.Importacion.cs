/*
 * Imports cancelled comprobantes into gMaestraSAT and keeps the related book tables and import log
 * up to date. Save4 takes the rows that GetComprobanteCancelado returns (or any table with the
 * same columns). For each row it builds one T-SQL batch that either updates the gMaestraSAT row
 * with the same UUID or inserts a new row numbered from the active book's fol_act in dbconf_bloq.
 * It then records the outcome per UUID through UpdateProcessCFDI. The other helpers reserve or
 * read dbconf_bloq folios, bulk-copy DataTables into tables resolved through CLS_MAESTRA, fill in
 * book ids on rows whose CVE_BLOQ is still 0, and run lookups and fixes on payments and product
 * codes, all sharing the inherited ConnectionString and BookName.
 */
using System;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using System.Data.OleDb;
using System.Data;
using System.Collections;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// Providers the access methods for the CLS_gMaestraSAT_DAL class.
    /// </summary>
    public partial class CLS_gMaestraSAT_DAL : CLS_gMaestraDAL
    {
        #region Consultas

        /// <summary>
        /// Each row must carry UUID, Total, FechaEmision, FechaTimbrado, FechaCancelacion,
        /// EmisorRS, EmisorRFC, ReceptorRS, ReceptorRFC and TipoComprobante. An exception on one
        /// row is caught and logged against that row's UUID, and the loop goes on with the next
        /// row.
        /// </summary>
        public void Save4(DataTable dtCancelados)
        {
            // One builder is reused for every row. It is cleared after execution and again in the
            // catch, so each batch holds only the current row's statements.
            StringBuilder Querysap = new StringBuilder();
            CLS_gMaestraInfo gMaestraInfo = new CLS_gMaestraInfo();
            CLS_gMaestraSATFieldNames gMaestraFields = new CLS_gMaestraSATFieldNames();

            foreach (DataRow rx in dtCancelados.Rows)
            {
                try
                {
                    Hashtable parms = new Hashtable();
                    // Total is sent as a SQL parameter instead of being formatted into the text,
                    // so no culture-dependent number formatting reaches the SQL.
                    parms.Add("@Total", rx["Total"]);
                    Querysap.AppendLine("declare @IdMaestra numeric(9,0); declare @Id numeric(9,0); declare @BookId numeric(9,0); declare @IdComprobante numeric(9,0); declare @cve_enc numeric(9,0); ");
                    Querysap.AppendLine("begin tran");
                    Querysap.AppendLine("begin try");
                    // Only rows with num_doc > 0 count as existing. When no row matches,
                    // @IdMaestra stays NULL, the test (@IdMaestra > 0) is not true, and the insert
                    // branch runs.
                    Querysap.AppendLine(String.Format("select @IdMaestra = isnull(num_doc, 0) from gMaestraSAT where uuidSAT = '{0}' and num_doc > 0", Funciones.sqlEscape(rx["UUID"].ToString())));
                    Querysap.AppendLine("if (@IdMaestra > 0)");
                    Querysap.AppendLine("begin");
                    // Mes is filled from the emission month in both branches, e.g. month 3 gives
                    // "Marzo".
                    string MonthName = GetMonthName(Convert.ToDateTime(rx["FechaEmision"]).Month);

                    Querysap.AppendLine(" UPDATE gMaestraSat SET ");
                    // Every date goes into the SQL text as a quoted yyyy-MM-dd H:mm:ss string with
                    // a single-digit hour before ten.
                    Querysap.AppendLine(String.Format("{0} = '{1}',", gMaestraFields.FechaTimbrado, Convert.ToDateTime(rx["FechaTimbrado"]).ToString("yyyy-MM-dd H:mm:ss")));
                    Querysap.Append(String.Format("{0} = '{1}',", gMaestraFields.FechaFacturacion, Convert.ToDateTime(rx["FechaEmision"]).ToString("yyyy-MM-dd H:mm:ss")));
                    Querysap.Append(String.Format("{0} = '{1}',", gMaestraFields.RazonSocialEmisor, Funciones.sqlEscape(rx["EmisorRS"].ToString())));
                    Querysap.Append(String.Format("{0} = '{1}',", gMaestraFields.RazonSocialReceptor, Funciones.sqlEscape(rx["ReceptorRS"].ToString())));
                    Querysap.Append(String.Format("{0} = '{1}',", gMaestraFields.RFCEmisor, Funciones.sqlEscape(rx["EmisorRFC"].ToString())));
                    Querysap.Append(String.Format("{0} = '{1}',", gMaestraFields.RFCReceptor, Funciones.sqlEscape(rx["ReceptorRFC"].ToString())));
                    Querysap.Append(String.Format("{0} = @Total,", gMaestraFields.Total));
                    Querysap.Append(String.Format("{0} = '{1}',", gMaestraFields.TipoComprobante, Funciones.sqlEscape(rx["TipoComprobante"].ToString().ToLower())));
                    // TipoComprobante is lowered before the comparison and before it is stored, so
                    // "INGRESO" and "Ingreso" both count as ingreso.
                    Querysap.Append(String.Format("{0} = {1},", gMaestraFields.AgrupacionId, (rx["TipoComprobante"].ToString().ToLower() == "ingreso") ? 10 : 12));    // Si el tipo de comprobante = Ingreso lleva el 10 (CFDI) de lo contrario lleva 12 (CFDI/NC)
                    Querysap.Append(String.Format("{0} = '{1}',", gMaestraFields.Mes, MonthName));
                    // The update branch marks the existing row as cancelled and overwrites its
                    // descriptive columns with the imported values.
                    Querysap.Append(String.Format("{0} = {1},", gMaestraFields.Cancelado, 1));
                    Querysap.Append(String.Format("{0} = '{1}',", gMaestraFields.FechaCancelacion, Convert.ToDateTime(rx["FechaCancelacion"]).ToString("yyyy-MM-dd H:mm:ss")));
                    // FechaCambioEstatus is set only while it is still NULL, so importing the same
                    // cancellation again keeps the first status-change time. FHA_CAMBIO and
                    // ULTIMOUSR are refreshed on every run.
                    Querysap.Append(String.Format("{0} = case when {0} is null then '{1}' else {0} end,", gMaestraFields.FechaCambioEstatus, DateTime.Now.ToString("yyyy-MM-dd H:mm:ss")));
                    Querysap.Append(String.Format("FHA_CAMBIO='{0}', ULTIMOUSR='{1}' ", DateTime.Now.ToString("yyyy-MM-dd H:mm:ss"), LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales));
                    Querysap.AppendLine(String.Format("WHERE {0} = @IdMaestra", gMaestraFields.ID));
                    Querysap.AppendLine("end");
                    Querysap.AppendLine("else");
                    Querysap.AppendLine("begin");
                    // The insert branch reads the active book's id and its current folio. That
                    // folio becomes the new row's NUM_DOC, and the update after the insert
                    // advances fol_act by one inside the same transaction.
                    Querysap.AppendLine(String.Format("select @BookId = cve_bloq, @IdMaestra = FOL_ACT from dbconf_bloq where des_bloq = '{0}' and estatus = 'A'", BookName));
                    Querysap.AppendLine("INSERT INTO gMaestraSat ( ");

                    Querysap.Append(gMaestraFields.FechaTimbrado + "," + gMaestraFields.RazonSocialEmisor + ",");
                    Querysap.Append(gMaestraFields.RazonSocialReceptor + "," + gMaestraFields.RFCEmisor + "," + gMaestraFields.RFCReceptor + ",");
                    Querysap.Append(gMaestraFields.Total + "," + gMaestraFields.uuid + "," + gMaestraFields.TipoComprobante + ",");
                    Querysap.Append(gMaestraFields.Año + "," + gMaestraFields.Mes + "," + gMaestraFields.Cancelado + ",");
                    Querysap.Append(gMaestraFields.FechaFacturacion + ",");
                    Querysap.Append(gMaestraFields.AgrupacionId + ",");
                    Querysap.Append(gMaestraFields.Origen + ",");
                    Querysap.Append(gMaestraFields.FechaCancelacion + ",");
                    Querysap.Append(gMaestraFields.FechaCambioEstatus + ",");

                    // The VALUES list below must follow this column order item by item. Any column
                    // added here needs its value at the same position there.
                    Querysap.Append("CVE_BLOQ,FHA_ALTA,USUARIO,NUMDOCPADRE,BLQPADRE,NUM_DOC");
                    Querysap.AppendLine(")VALUES(");
                    Querysap.Append(String.Format("'{0}','{1}',", Convert.ToDateTime(rx["FechaTimbrado"]).ToString("yyyy-MM-dd H:mm:ss"), Funciones.sqlEscape(rx["EmisorRS"].ToString())));
                    Querysap.Append(String.Format("'{0}','{1}','{2}',", Funciones.sqlEscape(rx["ReceptorRS"].ToString()), Funciones.sqlEscape(rx["EmisorRFC"].ToString()), Funciones.sqlEscape(rx["ReceptorRFC"].ToString())));
                    Querysap.Append(String.Format("@Total, '{0}','{1}',", Funciones.sqlEscape(rx["UUID"].ToString()), Funciones.sqlEscape(rx["TipoComprobante"].ToString().ToLower())));
                    // Año is the four-digit emission year written as an unquoted number, and
                    // Cancelado is written as '1'.
                    Querysap.Append(String.Format("{0},'{1}','1',", Convert.ToDateTime(rx["FechaEmision"]).ToString("yyyy"), MonthName));
                    Querysap.Append(String.Format("'{0}',", Convert.ToDateTime(rx["FechaEmision"]).ToString("yyyy-MM-dd H:mm:ss")));
                    Querysap.Append(String.Format("{0},", (rx["TipoComprobante"].ToString().ToLower() == "ingreso") ? 10 : 12));    // Si el tipo de comprobante = Ingreso lleva el 10 (CFDI) de lo contrario lleva 12 (CFDI/NC)
                    // Origen is fixed to 'Proveedores' for every inserted cancellation.
                    Querysap.Append(String.Format("'{0}',", "Proveedores"));
                    Querysap.Append(String.Format("'{0}',", Convert.ToDateTime(rx["FechaCancelacion"]).ToString("yyyy-MM-dd H:mm:ss")));
                    // The insert sets FechaCambioEstatus to the current time.
                    Querysap.Append(String.Format("'{0}',", DateTime.Now.ToString("yyyy-MM-dd H:mm:ss")));

                    // NUMDOCPADRE and BLQPADRE are written as 0, and NUM_DOC takes the folio that
                    // was read into @IdMaestra.
                    Querysap.Append(String.Format("@BookId,'{0}','{1}',0,0,@IdMaestra", DateTime.Now.ToString("yyyy-MM-dd H:mm:ss"), LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales));
                    Querysap.AppendLine(")");
                    Querysap.AppendLine("update dbconf_bloq set fol_act = fol_act + 1 where cve_bloq = @BookId");
                    Querysap.AppendLine("End");
                    // On success the batch returns a single row with an empty ErrorMessage. The
                    // catch block returns the SQL error text instead and rolls back, so the caller
                    // gets a one-row result either way.
                    Querysap.AppendLine("SELECT ISNULL(ERROR_MESSAGE(),'') AS ErrorMessage");
                    Querysap.AppendLine("commit tran");
                    Querysap.AppendLine("end try");
                    Querysap.AppendLine("begin catch");
                    Querysap.AppendLine("SELECT ERROR_MESSAGE() AS ErrorMessage");
                    Querysap.AppendLine("rollback tran");
                    Querysap.AppendLine("end catch");

                    DataTable dtper1 = new DataTable();
                    // A non-empty ErrorMessage is turned into an exception, which sends the row to
                    // the catch below and logs it as failed.
                    dtper1 = SqlHelper.ExecuteDatatable(Querysap.ToString(), parms, ConnectionString, 0);
                    Querysap.Clear();
                    if (dtper1 != null && dtper1.Rows.Count > 0 && dtper1.Rows[0]["ErrorMessage"].ToString() != string.Empty)
                        throw new Exception(dtper1.Rows[0]["ErrorMessage"].ToString());

                    // Success is logged as "OK" against the row's UUID, which sets Imported to 1.
                    UpdateProcessCFDI(true, Funciones.StringLimit("OK", 100, ""), rx["UUID"].ToString());
                }
                catch (Exception ex)
                {
                    Querysap.Clear();
                    // The exception message passes through Funciones.StringLimit with a limit of
                    // 100 before it is appended to the log, and Imported is set to 0.
                    UpdateProcessCFDI(false, Funciones.StringLimit(ex.Message, 100, ""), rx["UUID"].ToString());
                }
            }
        }

        #endregion

        #region Métodos Auxiliares

        /// <summary>
        /// Maps month numbers 1 to 12 to Spanish names. Any other value returns an empty string,
        /// which leaves Mes empty.
        /// </summary>
        private string GetMonthName(int MM)
        {
            switch (MM)
            {
                case 1: { return "Enero"; }
                case 2: { return "Febrero"; }
                case 3: { return "Marzo"; }
                case 4: { return "Abril"; }
                case 5: { return "Mayo"; }
                case 6: { return "Junio"; }
                case 7: { return "Julio"; }
                case 8: { return "Agosto"; }
                case 9: { return "Septiembre"; }
                case 10: { return "Octubre"; }
                case 11: { return "Noviembre"; }
                case 12: { return "Diciembre"; }
                default: { return string.Empty; }
            }
        }
        #endregion

        /// <summary>
        /// Obtiene proximo valor a utilizar
        /// </summary>
        public int GetNextId(string BookName)
        {
            // IDENT_CURRENT gives the last identity value generated for the table named by
            // BookName, across all sessions. It is not a reserved next value.
            string sqx = string.Format("SELECT IDENT_CURRENT('{0}')", Funciones.sqlEscape(BookName ?? string.Empty));
            object Result = SqlHelper.ExecuteScalar(sqx, ConnectionString, 999);
            return Convert.ToInt32(Result);
        }

        /// <summary>
        /// Obtiene proxima sequencia
        /// </summary>
        public int GetFolio(string BookName, int numdoc)
        {
            string sqx = "";
            // UPDLOCK and HOLDLOCK keep the dbconf_bloq row locked until commit, so concurrent
            // callers cannot read the same fol_act. The value before the increment is returned.
            // For example, with fol_act 100 and numdoc 5 the method returns 100 and leaves 105, so
            // the caller owns 100 to 104.
            sqx = "begin tran declare @fol as int SELECT TOP 1 @fol = fol_act FROM dbconf_bloq WITH (UPDLOCK, HOLDLOCK) where des_bloq = '" + Funciones.sqlEscape(BookName ?? string.Empty) + "' and estatus = 'A' " + "\r\n" +
                   "                   update dbconf_bloq set fol_act = (fol_act + " + numdoc.ToString() + ") where des_bloq = '" + Funciones.sqlEscape(BookName ?? string.Empty) + "' and estatus = 'A' select @fol commit tran";
            // @fol is declared int, so the scalar unboxes directly. When no active book matches,
            // @fol is NULL and the cast throws.
            return (int)SqlHelper.ExecuteScalar(sqx, ConnectionString, 999);
        }

        /// <summary>
        /// Obtiene proxima sequencia sin autoincremento
        /// </summary>
        public int GetFolioOnly(string BookName)
        {
            string sqx = "";
            // Reads fol_act without a lock and without advancing it. The number can still be
            // handed out by GetFolio before the caller uses it.
            sqx = "begin tran declare @fol as int SELECT TOP 1 @fol = fol_act FROM dbconf_bloq where des_bloq = '" + Funciones.sqlEscape(BookName ?? string.Empty) + "' and estatus = 'A' " + "\r\n" +
                   "                   select @fol commit tran";
            return (int)SqlHelper.ExecuteScalar(sqx, ConnectionString, 999);
        }

        /// <summary>
        /// Hace la inserción
        /// </summary>
        public void BulkIns(string BookName, string tipo, DataTable dt)
        {
            CLS_MAESTRA maestra = new CLS_MAESTRA();
            string TableDes = "";
            // "1" resolves the book's header table and "2" its detail table through CLS_MAESTRA.
            // "3" and any other value use BookName itself as the table name.
            switch (tipo)
            {
                case "1":   //Encabezado
                    TableDes = maestra.GetHeaderTableName(BookName);
                    break;
                case "2":   //Detalle
                    TableDes = maestra.GetDetailTableName(BookName);
                    break;
                case "3":   //Cátalogo
                    TableDes = BookName;
                    break;
                default:
                    TableDes = BookName;
                    break;
            }

            // No ColumnMappings are set, so SqlBulkCopy maps by ordinal and dt's column order must
            // match the destination table. Rows go in batches of 300, with a timeout of 9999
            // seconds.
            using (SqlBulkCopy bulkCopy = new SqlBulkCopy(ConnectionString))
            {
                bulkCopy.DestinationTableName = TableDes;
                bulkCopy.BatchSize = 300;
                bulkCopy.BulkCopyTimeout = 9999;

                bulkCopy.WriteToServer(dt);
                bulkCopy.Close();
            }
        }

        /// <summary>
        /// Actualiza el libro
        /// </summary>
        public void Updbloq(string BookName, string tipo)
        {
            CLS_MAESTRA maestra = new CLS_MAESTRA();
            string TableDes = "";
            // Resolves the table exactly as BulkIns does, so the same BookName and tipo reach the
            // rows written there.
            switch (tipo)
            {
                case "1":   //Encabezado
                    TableDes = maestra.GetHeaderTableName(BookName);
                    break;
                case "2":   //Detalle
                    TableDes = maestra.GetDetailTableName(BookName);
                    break;
                case "3":   //Cátalogo
                    TableDes = BookName;
                    break;
                default:
                    TableDes = BookName;
                    break;
            }

            ////Actualiza el BookId del registro insertado
            string sql = "";
            // Only rows whose CVE_BLOQ is still 0 receive the active book's id, so running this
            // again leaves rows that are already set untouched.
            sql = "update " + TableDes + " set CVE_BLOQ = (SELECT TOP 1 CVE_BLOQ FROM dbconf_bloq where des_bloq = '" + Funciones.sqlEscape(BookName ?? string.Empty) + "' and estatus = 'A') where CVE_BLOQ = 0";
            if (BookName == "gRecibosSAT")
            {
                // For gRecibosSAT, a second statement in the same batch fills
                // ComprobanteBookIdSAT, where it is 0, with the active gComprobanteSATENC book id.
                sql += " update " + TableDes + " set ComprobanteBookIdSAT = (SELECT TOP 1 CVE_BLOQ FROM dbconf_bloq where des_bloq = 'gComprobanteSATENC' and estatus = 'A') where ComprobanteBookIdSAT = 0";
            }
            SqlHelper.ExecuteScalar(sql, ConnectionString, 999);
        }
        public string Truncate(string value, int maxLength)
        {
            // Null and empty strings are returned unchanged. For example, "ABCDEF" with maxLength
            // 4 gives "ABCD", and a negative maxLength makes Substring throw.
            if (string.IsNullOrEmpty(value)) return value;
            return value.Length <= maxLength ? value : value.Substring(0, maxLength);
        }

        /// <summary>
        /// Ejecutar instrucción
        /// </summary>
        public void ExecImport(string sql)
        {
            try
            {
                // Runs the given text as-is. The catch rethrows with the original stack, so
                // callers see the SqlHelper exception unchanged.
                SqlHelper.ExecuteScalar(sql, ConnectionString, 999);
            }
            catch (Exception)
            {
                throw;
            }
        }
        public DataTable GetComprobanteCancelado(int SessionId)
        {
            string strSQL = string.Empty;
            DataTable dtCancCFDI = new DataTable();
            // The inner join drops cancellations without a SATProcessCFDI row. Because Imported <>
            // 1 is not true for NULL, rows whose Imported is NULL are excluded as well.
            strSQL = string.Format("Select Canc.* from SATProcessCanc Canc inner join SATProcessCFDI Cfdi on Canc.UUID = Cfdi.UUID Where Canc.SessionId = {0} and Cfdi.Imported<>1", SessionId);
            dtCancCFDI = SqlHelper.ExecuteDatatable(strSQL, ConnectionString);
            // Both paths return the same table, so callers get an empty table rather than null
            // when nothing matches.
            if (dtCancCFDI != null && dtCancCFDI.Rows.Count > 0) return dtCancCFDI;
            return dtCancCFDI;
        }
        public void UpdateProcessCFDI(Boolean EstatusImportacion, string Mensaje, string UUIDACT)
        {
            string strSQL = string.Empty;
            strSQL += string.Format("BEGIN TRY {0}", "\n");
            strSQL += string.Format("  BEGIN TRANSACTION {0}", "\n");
            // Each call appends '|Importado:' and the message to URL, so repeated imports pile up
            // entries. A NULL URL stays NULL, because string concatenation with NULL yields NULL.
            strSQL += string.Format("    UPDATE {0} SET Imported={1}, URL=(URL + '|Importado:' + @Mensaje) where UUID=@UUID {2}", "SATProcessCFDI", EstatusImportacion ? 1 : 0, "\n");
            strSQL += string.Format("  COMMIT TRANSACTION {0}", "\n");
            strSQL += string.Format("END TRY {0}", "\n");
            strSQL += string.Format("BEGIN CATCH {0}", "\n");
            // A failing update is rolled back and handled inside the batch, so the caller gets no
            // exception for it.
            strSQL += string.Format("  IF @@TRANCOUNT>0 ROLLBACK {0}", "\n");
            strSQL += string.Format("END CATCH {0}", "\n");
            Hashtable parms = new Hashtable();
            parms.Add("@Mensaje", Mensaje ?? string.Empty);
            parms.Add("@UUID", UUIDACT ?? string.Empty);
            LORVAVEX.PROCNASA.DataAccess.SqlHelper.ExecuteDatatable(strSQL, parms, ConnectionString, 0);
        }

        public bool UpdatePaymentId(DateTime FhaIni, DateTime FhaFin)
        {
            try
            {

                string mssqlSP;
                Hashtable parms;
                bool lread = false;
                bool bEOF = false;

                // The SQL comes from the scr_CorreccionPagosId resource and receives the dates as
                // MM/dd/yyyy strings. Any exception returns false instead of propagating.
                mssqlSP = Core.Properties.Resources.scr_CorreccionPagosId;
                parms = new Hashtable();
                parms.Add("@FHA_ALTA_INIPARAM", FhaIni.ToString("MM/dd/yyyy"));
                parms.Add("@FHA_ALTA_FINPARAM", FhaFin.ToString("MM/dd/yyyy"));
                SqlHelper.ExecuteDatatable(mssqlSP, parms, ConnectionString, 0);

                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        public DataTable GetResumenAnualPagosG(int Anio, string Origen, string FechaPago)
        {
            Hashtable parms = new Hashtable();
            parms.Add("@Anio", Anio);
            parms.Add("@Origen", Origen);
            parms.Add("@Iniciales", LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales);
            parms.Add("@FechaPago", FechaPago);
            // This query runs against CONFIG.SystemConnectionString, not the instance's
            // ConnectionString, and passes the current user's initials to the procedure.
            return SqlHelper.GetTableFromStoredProcedure("usp_RPT_Guardata_ResumenAnualPagos", parms, CONFIG.SystemConnectionString);
        }

        public DataTable GetFacturasPagosGeneric(int satellite, string UUID, CLS_Pago.FieldNames FieldsPagosPago, CLS_DoctoRelacionado.FieldNames FieldsDocRel, CLS_gMaestraInfo.FieldNames FieldsMaestra)
        {
            DataTable Resultado;
            CLS_MAESTRA maestra = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };

            string NameTableGMaestra = string.Empty;
            string NameTableProductosServiciosComplementosPagos = string.Empty;
            string NameTableDoctoRelacionadoPago = string.Empty;

            // Satellite 0 reads the gMaestra book and the base payment tables. Any other value
            // reads this.BookName and the tables whose names end in SAT. All names go through
            // GetHeaderTableName, even the related-document table.
            if (satellite == 0)
            {
                NameTableGMaestra = maestra.GetHeaderTableName("gMaestra");
                NameTableProductosServiciosComplementosPagos = maestra.GetHeaderTableName("ComplementosPagosPago");
                NameTableDoctoRelacionadoPago = maestra.GetHeaderTableName("ComplementosPagosDoctoRelacionado");
            }
            else
            {
                NameTableGMaestra = maestra.GetHeaderTableName(this.BookName);
                NameTableProductosServiciosComplementosPagos = maestra.GetHeaderTableName(string.Concat("ComplementosPagosPago", "SAT"));
                NameTableDoctoRelacionadoPago = maestra.GetHeaderTableName(string.Concat("ComplementosPagosDoctoRelacionado", "SAT"));
            }

            StringBuilder Query = new StringBuilder();
            // The left joins keep the master row when it has no payments, giving one row with NULL
            // Folio, Serie and IdDocumento. Otherwise there is one row per related document, with
            // Mensaje as an empty placeholder.
            Query.AppendLine(string.Format("select DR.{0} as Folio , dr.{1} as Serie , dr.{2} as IdDocumento,'' as Mensaje  from {3} MG", FieldsDocRel.Folio, FieldsDocRel.Serie, FieldsDocRel.IdDocumento, NameTableGMaestra));
            Query.AppendLine(string.Format("left outer join {0} PP on PP.{1} = MG.NUM_DOC ", NameTableProductosServiciosComplementosPagos, FieldsPagosPago.OperacionId));
            Query.AppendLine(string.Format("left outer join {0} DR on DR.{1} = PP.NUM_DOC ", NameTableDoctoRelacionadoPago, FieldsDocRel.OperacionId));
            Query.AppendLine(string.Format("where MG.{0} ='{1}'", FieldsMaestra.uuid, Funciones.sqlEscape(UUID ?? string.Empty)));

            Resultado = SqlHelper.ExecuteDatatable(Query.ToString(), ConnectionString);

            return Resultado;
        }

        public bool SetCodeToProduct()
        {
            try
            {
                CLS_MAESTRA maestra = new CLS_MAESTRA();
                string TableServicios = maestra.GetHeaderTableName("eProduct");
                string TableProductosServiciosConceptosSAT = maestra.GetDetailTableName("gComprobanteSATENC");
                StringBuilder QuerySetCodigo = new StringBuilder();
                QuerySetCodigo.AppendLine(string.Format("UPDATE {0}", TableServicios));
                // Products whose CLAVE is still 'Sin clasificar' receive 'SC_' plus the NUM_DOC of
                // a product with the same DESCRIPCION and NUM_DOC > 0. For example, NUM_DOC 42
                // gives 'SC_42'.
                QuerySetCodigo.AppendLine(string.Format("SET CLAVE = 'SC_' + CAST( NUEVASCLAVES.NUEVACLAVE AS NVARCHAR(100))"));
                QuerySetCodigo.AppendLine(string.Format("FROM {0} P, (SELECT NC.DESCRIPCION, NC.NUM_DOC AS NUEVACLAVE FROM {0} NC WHERE NC.NUM_DOC>0 ) NUEVASCLAVES", TableServicios));
                QuerySetCodigo.AppendLine(string.Format("WHERE P.DESCRIPCION = NUEVASCLAVES.DESCRIPCION AND P.CLAVE='Sin clasificar';"));

                // This statement runs after the product update in the same command, so concept
                // lines still marked 'Sin clasificar' copy the new CLAVE by matching DESCRIPCION.
                // Any exception returns false.
                QuerySetCodigo.AppendLine(string.Format("UPDATE {0}", TableProductosServiciosConceptosSAT));
                QuerySetCodigo.AppendLine(string.Format("SET {0}.NOIDENTIFICACION = P.CLAVE ", TableProductosServiciosConceptosSAT));
                QuerySetCodigo.AppendLine(string.Format("FROM {0} CD, {1} P WHERE CD.DESCRIPCION=P.DESCRIPCION AND CD.NOIDENTIFICACION='Sin clasificar';", TableProductosServiciosConceptosSAT, TableServicios));
                SqlHelper.ExecuteNonQuery(QuerySetCodigo.ToString(), this.ConnectionString);

                return true;
            }
            catch (Exception)
            {
                return false;
            }

        }

    }
}
