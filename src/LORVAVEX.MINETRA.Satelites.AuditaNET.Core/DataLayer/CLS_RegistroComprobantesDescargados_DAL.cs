/*
 * Reads and writes per-day download records for one comprobante type in a book table, along with
 * the SAT process results that belong to an import session. Each record holds a total, a
 * downloaded flag, a last date and a serie-folio. Every book method first resolves the physical
 * table name through CLS_MAESTRA.GetHeaderTableName(BookName). Reads build SQL text, run it
 * through SqlHelper and map each DataRow with GetEntityObject(DataRow), and FechaExists sits on
 * top of GetEntityObjectByFecha. Inserts and updates pass a CLS_FieldValues list to
 * Functions.InsertinBook or UpdateinBook. Delete negates NUM_DOC, so every query filtering NUM_DOC
 * > 0 stops returning that row.
 */
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    public class CLS_RegistroComprobantesDescargados_DAL
    {
        #region Properties
        /// <summary>
        /// Book key handed to GetHeaderTableName and to InsertinBook/UpdateinBook; it is not itself
        /// a table name.
        /// </summary>
        public const string BookName = "RegistroDescargadosSAT";

        /// <summary>
        /// Filled from CONFIG.SystemConnectionString only when that value is non-empty, otherwise
        /// it stays null until a caller sets it; every method passes it to SqlHelper and to the
        /// CLS_MAESTRA it creates.
        /// </summary>
        public string ConnectionString { get; set; }
        #endregion

        #region Constructors
        /// <summary>
        /// Used only by GetCancelledResults to resolve the gMaestraSAT table name; unlike the
        /// per-call CLS_MAESTRA instances below, m_dbMaestra_DAL is created without a
        /// ConnectionString.
        /// </summary>
        CLS_gMaestraSAT_DAL m_gMaestraSAT_DAL;
        CLS_MAESTRA m_dbMaestra_DAL;

        public CLS_RegistroComprobantesDescargados_DAL()
        {
            if (!string.IsNullOrEmpty(CONFIG.SystemConnectionString))
            {
                this.ConnectionString = CONFIG.SystemConnectionString;
            }
            // Both fields are still null when the constructor runs, so both objects are created
            // here.
            if (m_gMaestraSAT_DAL == null)
                m_gMaestraSAT_DAL = new CLS_gMaestraSAT_DAL();

            if (m_dbMaestra_DAL == null)
                m_dbMaestra_DAL = new CLS_MAESTRA();
        }
        #endregion

        #region Methods read
        /// <summary>
        /// Obtener objeto entity object
        /// </summary>
        /// <param name="row"></param>
        public CLS_RegistroComprobantesDescargados GetEntityObject(DataRow row)
        {
            // A column is copied only when it is not DBNull, so a null column leaves the entity's
            // default value; the row must still contain every named column, or the indexer throws.
            CLS_RegistroComprobantesDescargados RowObjet = new CLS_RegistroComprobantesDescargados();
            try
            {

                if (row["NUM_DOC"] != DBNull.Value)
                    RowObjet.Id = Convert.ToInt32(row["NUM_DOC"]);

                if (row["ANIO"] != DBNull.Value)
                    RowObjet.Año = Convert.ToInt32(row["ANIO"]);

                if (row["MES"] != DBNull.Value)
                    RowObjet.Mes = Convert.ToInt32(row["MES"]);

                if (row["DIA"] != DBNull.Value)
                    RowObjet.Dia = Convert.ToInt32(row["DIA"]);

                if (row["TOTAL"] != DBNull.Value)
                    RowObjet.TotalComprobantes = Convert.ToInt32(row["TOTAL"]);

                if (row["DOWNLOADED"] != DBNull.Value)
                    RowObjet.Descargado = Convert.ToInt32(row["DOWNLOADED"]) == 1;

                // The else belongs to the inner if: a non-null LASTDATE whose text is empty
                // becomes DateTime.MinValue, matching Insert/Update, which write "" when the date
                // is MinValue.
                if (row["LASTDATE"] != DBNull.Value)
                    if (!string.IsNullOrEmpty(row["LASTDATE"].ToString()))
                    {
                        RowObjet.FechaUltimoComprobante = Convert.ToDateTime(row["LASTDATE"]);
                    }
                    else
                    {
                        RowObjet.FechaUltimoComprobante = DateTime.MinValue;
                    }

                if (row["SERIEFOLIO"] != DBNull.Value)
                    RowObjet.SerieFolio = row["SERIEFOLIO"].ToString();

                if (row["TipoComprobante"] != DBNull.Value)
                    RowObjet.TipoComprobante = row["TipoComprobante"].ToString();
                return RowObjet;
            }
            catch (Exception ex)
            {
                // Rethrows as a new Exception that carries only the message, so callers lose the
                // original type and stack trace.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Obtener objeto entity object por id
        /// </summary>
        /// <param name="id"></param>
        public CLS_RegistroComprobantesDescargados GetEntityObject(int id)
        {
            try
            {
                // Returns null both when the book table name cannot be resolved and when no row
                // matches; the num_doc > 0 filter means a deleted (negated) id never matches.
                CLS_RegistroComprobantesDescargados RowObjet = new CLS_RegistroComprobantesDescargados();
                CLS_MAESTRA dbMaestra = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                string strTable = dbMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(strTable))
                {
                    string sqlQuery = string.Format("select * from {0} where (num_doc >0) and (num_doc ={1})", strTable, id);
                    DataTable TablaDatos = SqlHelper.ExecuteDatatable(sqlQuery, this.ConnectionString);
                    if (TablaDatos != null && TablaDatos.Rows.Count > 0)
                    {
                        return GetEntityObject(TablaDatos.Rows[0]);
                    }
                    return null;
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
        /// Obtener ojb por mes
        /// </summary>
        /// <param name="mes">mes</param>
        /// <param name="año">año</param>
        public List<CLS_RegistroComprobantesDescargados> GetEntityObjectsByMesAño(int mes, int año)
        {
            try
            {
                CLS_MAESTRA dbMaestra = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                string strTable = dbMaestra.GetHeaderTableName(BookName);
                #region Query
                // Year and month are quoted and compared as text against the columns; for mes 3
                // and año 2024 the condition is (ANIO = '2024') and (MES = '3'). With no rows the
                // method returns null rather than an empty list.
                string sqlQuery = string.Format("select * from {0} where ({1} > 0) and ({2} = '{3}') and ({4} = '{5}')",
                    strTable, "NUM_DOC", "ANIO", año, "MES", mes);
                #endregion
                DataTable TablaDatos = SqlHelper.ExecuteDatatable(sqlQuery, this.ConnectionString);
                if (TablaDatos != null && TablaDatos.Rows.Count > 0)
                {
                    List<CLS_RegistroComprobantesDescargados> Lista = new List<CLS_RegistroComprobantesDescargados>();
                    foreach (DataRow row in TablaDatos.Rows)
                    {
                        Lista.Add(GetEntityObject(row));
                    }
                    return Lista;
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Obtener lista de registos descargados entre una fecha de inicio y una de fin
        /// </summary>
        /// <param name="fhaInicio"></param>
        /// <param name="fhaFin"></param>
        /// <param name="emitidos"></param>
        /// <param name="recibidos"></param>
        public List<CLS_RegistroComprobantesDescargados> GetEntityObjectsByFechaInicioYFin(DateTime fhaInicio, DateTime fhaFin, string emitidos, string recibidos)
        {
            try
            {
                CLS_MAESTRA dbMaestra = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                string strTable = dbMaestra.GetHeaderTableName(BookName);
                #region Query                
                // The dateadd rebuilds a date from the three columns: day dia - 1 from base 0
                // (1900-01-01) plus (anio - 1900) * 12 + mes - 1 months. For 2024/3/15 that is
                // 1900-01-15 plus 1490 months, which is 2024-03-15. BETWEEN includes both ends,
                // and the rows come back by TipoComprobante descending, then by date.
                string sqlQuery = string.Format("select * from {0} where ({1} > 0) and " +
                    "dateadd(mm, (anio - 1900) * 12 + mes - 1 , dia - 1) " +
                    "between '{2}' and '{3}' and (TipoComprobante = '{4}' or TipoComprobante='{5}') order by TipoComprobante desc, anio asc, mes asc, dia asc",
                    strTable, "NUM_DOC", fhaInicio.ToString("yyyy-MM-dd"), fhaFin.ToString("yyyy-MM-dd"), EscapeSqlText(emitidos), EscapeSqlText(recibidos));
                #endregion
                DataTable TablaDatos = SqlHelper.ExecuteDatatable(sqlQuery, this.ConnectionString);
                if (TablaDatos != null && TablaDatos.Rows.Count > 0)
                {
                    List<CLS_RegistroComprobantesDescargados> Lista = new List<CLS_RegistroComprobantesDescargados>();
                    foreach (DataRow row in TablaDatos.Rows)
                    {
                        Lista.Add(GetEntityObject(row));
                    }
                    return Lista;
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }


        #endregion

        #region Methods search
        /// <summary>
        /// Obtener objeto entity object de una fecha en especifico
        /// </summary>
        /// <param name="dia"></param>
        /// <param name="mes"></param>
        /// <param name="año"></param>
        public CLS_RegistroComprobantesDescargados GetEntityObjectByFecha(int dia, int mes, int año, string tipoComprobante)
        {
            try
            {
                CLS_MAESTRA dbMaestra = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                string strTable = dbMaestra.GetHeaderTableName(BookName);
                #region Query
                // Numbers are inlined unquoted, and the type is trimmed and has its quotes
                // doubled; a null tipoComprobante throws on Trim and surfaces as a rethrown
                // Exception. When several rows match, only the first is mapped.
                string sqlQuery = string.Format("select * from {0} where ({1} > 0) and ({2} = {3}) and ({4} = {5}) and ({6} = {7})and ({8} = '{9}')",
                     strTable, "NUM_DOC", "ANIO", año, "MES", mes, "DIA", dia, "TipoComprobante", EscapeSqlText(tipoComprobante.Trim()));
                #endregion
                DataTable TablaDatos = SqlHelper.ExecuteDatatable(sqlQuery, this.ConnectionString);
                if (TablaDatos != null && TablaDatos.Rows.Count > 0)
                {
                    return GetEntityObject(TablaDatos.Rows[0]);
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Verificar si existe el día, mes y año
        /// </summary>
        /// <param name="mes"></param>
        /// <param name="año"></param>
        /// <returns></returns>
        public bool FechaExists(int dia, int mes, int año, string tipoComprobante)
        {
            // True only when a row is found and its Id is positive; exceptions from the lookup are
            // not caught here.
            CLS_RegistroComprobantesDescargados Exists = GetEntityObjectByFecha(dia, mes, año, tipoComprobante);
            if (Exists != null && Exists.Id > 0)
            {
                return true;
            }
            return false;
        }
        #endregion

        #region Methods write
        /// <summary>
        /// Insertar
        /// </summary>
        /// <param name="info"></param>
        public int Insert(CLS_RegistroComprobantesDescargados info)
        {
            try
            {
                if (info != null)
                {
                    // The same eight fields are sent by Update; DOWNLOADED and LASTDATE are
                    // encoded the way GetEntityObject(DataRow) decodes them.
                    List<CLS_FieldValues> fieldValueList = new List<CLS_FieldValues>();
                    fieldValueList.Add(new CLS_FieldValues("ANIO", info.Año.ToString(), ModEnums.FieldType.Int));
                    fieldValueList.Add(new CLS_FieldValues("DOWNLOADED", (info.Descargado == true ? 1 : 0).ToString(), ModEnums.FieldType.Int));
                    fieldValueList.Add(new CLS_FieldValues("DIA", info.Dia.ToString(), ModEnums.FieldType.Int));
                    // A date at or below DateTime.MinValue is sent as an empty string, which
                    // GetEntityObject reads back as MinValue.
                    fieldValueList.Add(new CLS_FieldValues("LASTDATE", (info.FechaUltimoComprobante > DateTime.MinValue ? info.FechaUltimoComprobante.ToString() : ""), ModEnums.FieldType.DateTime));
                    fieldValueList.Add(new CLS_FieldValues("MES", info.Mes.ToString(), ModEnums.FieldType.Int));
                    fieldValueList.Add(new CLS_FieldValues("SERIEFOLIO", info.SerieFolio, ModEnums.FieldType.Varchar));
                    fieldValueList.Add(new CLS_FieldValues("TOTAL", info.TotalComprobantes.ToString(), ModEnums.FieldType.Int));
                    fieldValueList.Add(new CLS_FieldValues("TipoComprobante", info.TipoComprobante, ModEnums.FieldType.Varchar));
                    #region Guardar en el libro
                    CLS_MAESTRA dbMaestra = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                    string strTable = dbMaestra.GetHeaderTableName(BookName);
                    if (!string.IsNullOrEmpty(strTable))
                    {
                        return Functions.InsertinBook(BookName, fieldValueList, null, this.ConnectionString);
                    }
                    #endregion
                }
                // int.MinValue marks that nothing was written, either because info was null or
                // because the table name was empty; otherwise InsertinBook's result is returned.
                return int.MinValue;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Actualizar
        /// </summary>
        /// <param name="info"></param>
        public int Update(CLS_RegistroComprobantesDescargados info)
        {
            try
            {
                if (info != null)
                {
                    List<CLS_FieldValues> fieldValueList = new List<CLS_FieldValues>();
                    fieldValueList.Add(new CLS_FieldValues("ANIO", info.Año.ToString(), ModEnums.FieldType.Int));
                    fieldValueList.Add(new CLS_FieldValues("DOWNLOADED", (info.Descargado == true ? 1 : 0).ToString(), ModEnums.FieldType.Int));
                    fieldValueList.Add(new CLS_FieldValues("DIA", info.Dia.ToString(), ModEnums.FieldType.Int));
                    fieldValueList.Add(new CLS_FieldValues("LASTDATE", (info.FechaUltimoComprobante > DateTime.MinValue ? info.FechaUltimoComprobante.ToString() : ""), ModEnums.FieldType.DateTime));
                    fieldValueList.Add(new CLS_FieldValues("MES", info.Mes.ToString(), ModEnums.FieldType.Int));
                    fieldValueList.Add(new CLS_FieldValues("SERIEFOLIO", info.SerieFolio, ModEnums.FieldType.Varchar));
                    fieldValueList.Add(new CLS_FieldValues("TOTAL", info.TotalComprobantes.ToString(), ModEnums.FieldType.Int));
                    fieldValueList.Add(new CLS_FieldValues("TipoComprobante", info.TipoComprobante, ModEnums.FieldType.Varchar));
                    #region Guardar en el libro
                    CLS_MAESTRA dbMaestra = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                    string strTable = dbMaestra.GetHeaderTableName(BookName);
                    if (!string.IsNullOrEmpty(strTable))
                    {
                        // The row to change is identified by info.Id, which must be the record's
                        // positive NUM_DOC.
                        return Functions.UpdateinBook(CLS_RegistroComprobantesDescargados_DAL.BookName, fieldValueList, null, info.Id, this.ConnectionString);
                    }
                    #endregion
                }
                return int.MinValue;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        #endregion

        /// <summary>
        /// Eliminar
        /// </summary>
        /// <param name="id"></param>
        public int Delete(int id)
        {
            try
            {
                CLS_MAESTRA dbMaestra = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                string strTable = dbMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(strTable))
                {
                    // Soft delete: NUM_DOC 15 becomes -15, hiding the row from every NUM_DOC > 0
                    // query, and @@RowCount returns the number of rows changed. A second call with
                    // 15 finds nothing and returns 0.
                    string sqlQuery = string.Format("UPDATE {0} SET NUM_DOC = (NUM_DOC * -1) WHERE NUM_DOC = {1}; SELECT @@RowCount", strTable, id);
                    return Convert.ToInt32(SqlHelper.ExecuteScalar(sqlQuery, this.ConnectionString));
                }
                return int.MinValue;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Obtener resultados de la importación
        /// </summary>
        /// <param name="SessionId"></param>
        /// <returns></returns>
        public DataTable GetImportedResults(int SessionId)
        {
            string strSQL = string.Empty;
            string gMaestraTableName = "gMaestra";
            DataTable Datos = new DataTable();

            try
            {
                if (!string.IsNullOrEmpty(gMaestraTableName))
                {
                    // The left joins keep the session row even without CFDI or gMaestraSAT
                    // matches, and the CFDI columns are then null. Unlike GetCancelledResults,
                    // this query names the gMaestraSAT table directly instead of resolving it from
                    // a book.
                    strSQL = string.Format("Select SATpcfdi.UUID As [UUID],gmS.RFCEmisorSAT As [RFC Emisor], gmS.RazonSocialEmisorSAT As [Razón Social Emisor], gmS.RFCReceptorSAT As [RFC Receptor], gmS.RazonSocialReceptorSAT As [Razón Social Receptor], gmS.FechaFacturacionSAT As [Fecha de Emisión],gmS.FechaTimbradoSAT As [Fecha de Timbrado], gmS.TotalSAT As [Total], gmS.OrigenSAT As [Origen], gmS.TipoComprobanteSAT As [Tipo Comprobante], Case When (SATpcfdi.Cancelled = 0) Then 'Vigente' else 'Cancelado' End As [Estado],SATpcfdi.Downloaded As [Descargado], SATpcfdi.Imported As [Importado], SATpcfdi.URL As [Resultado] from SATProcess SATp left outer join SATProcessCFDI SATpcfdi on SATp.ProcessId = SATpcfdi.SessionId left outer join gMaestraSAT gmS on SATpcfdi.UUID = gmS.UUIDSAT Where SATp.ProcessId = {0}", SessionId);

                    Datos = SqlHelper.ExecuteDatatable(strSQL, this.ConnectionString, 15 * 60);

                    return Datos;
                }
                return null;
            }
            catch (Exception ex)
            {
                // throw ex rethrows the same exception but restarts its stack trace at this line.
                throw ex;
            }
        }

        /// <summary>
        /// Obtener CFDI's cancelados
        /// </summary>
        /// <param name="UUIDs"></param>
        /// <returns></returns>
        public DataTable GetCancelledResults(DateTime StartDate, DateTime EndDate, string UUIDs)
        {
            try
            {
                // Resolves the physical gMaestraSAT table through the book name that
                // m_gMaestraSAT_DAL exposes.
                string gMaestraTableName = m_dbMaestra_DAL.GetHeaderTableName(m_gMaestraSAT_DAL.BookName);

                // UUIDs is pasted into IN (...) unchanged, so it must already be a quoted,
                // comma-separated list such as 'a','b'; a null or empty value drops the UUID
                // filter.
                string OnlyUUIDs = string.IsNullOrEmpty(UUIDs) ? string.Empty : string.Format("and UUIDSAT in ({0})", UUIDs);

                // Dates are built without zero padding, for example 2024-3-5.
                string FromDate = string.Format("{0}-{1}-{2}", StartDate.Year, StartDate.Month, StartDate.Day);
                string ToDate = string.Format("{0}-{1}-{2}", EndDate.Year, EndDate.Month, EndDate.Day);
                // dateadd(DD, DATEDIFF(DD, 0, x), 0) drops the time part, so FechaFacturacionSAT
                // is compared by whole day and both ends of the range are included; only live rows
                // (NUM_DOC > 0) flagged CanceladoSAT = 1 are returned.
                string strSQL = string.Format("Select UUIDSAT As [UUID], RFCEmisorSAT As [RFC Emisor], RazonSocialEmisorSAT As [Razón Social Emisor], RFCReceptorSAT As [RFC Receptor], RazonSocialReceptorSAT As [Razón Social Receptor], FechaFacturacionSAT As [Fecha de Emisión], FechaTimbradoSAT As [Fecha de Timbrado], TotalSAT As [Total], TipoComprobanteSAT As [Tipo Comprobante], 'Cancelado' As [Estado] from {0} Where NUM_DOC>0 and CanceladoSAT = 1 and (dateadd(DD,DATEDIFF(DD,0,FechaFacturacionSAT),0) between '{1}' and '{2}') {3}", gMaestraTableName, FromDate, ToDate, OnlyUUIDs);
                return SqlHelper.ExecuteDatatable(strSQL, this.ConnectionString, 15 * 60);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetCancelledResults: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Borra las tablas creadas
        /// </summary>
        public void DisposeTables(int SessionId)
        {
            string strSQL = string.Empty;
            
            try
            {
                // The statement deletes only from SATProcess for this ProcessId.
                strSQL = string.Format("Delete from SATProcess Where ProcessId = {0};", SessionId);
                SqlHelper.ExecuteNonQuery(strSQL, this.ConnectionString, 15 * 60);
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Obtiene datos del reporte
        /// </summary>
        /// <param name="SessionId"></param>
        /// <returns></returns>
        public DataTable GetReportResults(int SessionId)
        {
            string strSQL = string.Empty;
            DataTable dtResults = new DataTable();
            
            try
            {                
                // Returns one row per process. RealDownloads counts CFDIs with Downloaded = 1, and
                // CanceledIssued and CanceledReceived count cancelled CFDIs with CFDIType 0 and 1.
                // The CASE expressions without ELSE yield null for other rows, SUM skips nulls,
                // and IsNull turns a sum with no matches into 0. Every non-aggregated SATProcess
                // column must be listed in the GROUP BY.
                strSQL = string.Format("Select ProcessUser,Comments, InitialDate As FhaIni, FinalDate As FhaFin, StartOn As FhaIniP, EndOn As FhaFinP, AmountFind, AmountDownload, AmountImport, SaveInvoice, SaveReceived, Complement, SearchFinished, DownloadFinished, ImportFinished, Overwrite, ImportClients, ImportSuppliers, " +
                        "ImportProducts, ImportEmployes, ImportSuplierProduct, ImportEmployesProduct, ImportFinished2, IsNull(Sum(CASE WHEN (spc.Downloaded = 1)  THEN 1 ELSE 0 END),0) As RealDownloads, IsNull(Sum(Case When (Cancelled = 1 and CFDIType = 0) Then 1 End),0) As CanceledIssued, " +
                        "IsNull(Sum(Case When (Cancelled = 1 and CFDIType = 1) Then 1 End),0) As CanceledReceived, KeepFiles, RetryImport, RetryImportReceived From SATProcess sp left outer join SATProcessCFDI spc On sp.ProcessId = spc.SessionId Where sp.ProcessId = {0} " +
                        "group by ProcessUser, Comments, InitialDate, FinalDate, StartOn, EndOn ,AmountFind, AmountDownload, AmountImport, SaveInvoice, SaveReceived, Complement, SearchFinished, DownloadFinished, " +
                        "ImportFinished, Overwrite, ImportClients, ImportSuppliers, ImportProducts, ImportEmployes, ImportSuplierProduct, ImportEmployesProduct, ImportFinished2, KeepFiles, RetryImport, RetryImportReceived ", SessionId);

                dtResults = SqlHelper.ExecuteDatatable(strSQL, this.ConnectionString, 15 * 60);
                return dtResults;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Escapa las comillas simples de un texto para una consulta
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        private static string EscapeSqlText(string value)
        {
            // Doubles single quotes, so O'Neil becomes O''Neil; null stays null, and string.Format
            // then inserts it as empty text.
            return value == null ? null : value.Replace("'", "''");
        }
    }
}
