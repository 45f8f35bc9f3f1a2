/*
 * Loads the series that are both active and not deleted from the book table resolved for
 * m_BookNamePrefix. GetSeriesTable runs the query and returns the raw DataTable. GetSeries maps
 * each of its rows to a CLS_SerieInfo, filling defaults for null columns.
 */
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using System;
using System.Collections.Generic;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    internal class CLS_SerieDAL
    {
        #region Properties

        /// <summary>
        /// Book key passed to GetHeaderTableName to find the physical table.
        /// </summary>
        public const string m_BookNamePrefix = "Aud_Series";
        /// <summary>
        /// ConnectionString
        /// </summary>
        public string ConnectionString { get; set; }

        private string TableName = string.Empty;
        #endregion

        public CLS_SerieDAL()
        {

            if (!string.IsNullOrEmpty(CONFIG.SystemConnectionString))
            {
                this.ConnectionString = CONFIG.SystemConnectionString;
            }
        }

        /// <summary>
        /// Obtener series
        /// </summary>
        public List<CLS_SerieInfo> GetSeries()
        {
            try
            {
                CLS_SerieInfo SerieInfo;

                DataTable TablaDatos = GetSeriesTable();

                // The list is always returned, and it is empty rather than null when the table is
                // null or has no rows.
                List<CLS_SerieInfo> ListSeries = new List<CLS_SerieInfo>();
                if (TablaDatos != null && TablaDatos.Rows.Count > 0)
                {
                    foreach (DataRow Row in TablaDatos.Rows)
                    {
                        SerieInfo = new CLS_SerieInfo();
                        SerieInfo.Id = Row["num_doc"] != DBNull.Value ? Convert.ToInt32(Row["num_doc"]) : 0;
                        // rfc, series and TimbraFactura are checked against null rather than
                        // DBNull; a DBNull value passes that check and its ToString yields an
                        // empty string, so the outcome is the same.
                        SerieInfo.RFC = Row["rfc"] != null ? Row["rfc"].ToString() : "";
                        // Null defaults differ per column: OperationType and NextFolio fall back
                        // to 1, OmitirFactura to true, and the other columns to 0 or false.
                        SerieInfo.OperationType = Row["operationtype"] != DBNull.Value ? Convert.ToInt32(Row["operationtype"]) : 1;
                        SerieInfo.Serie = Row["series"] != null ? Row["series"].ToString().Trim() : "";
                        SerieInfo.Active = Row["active"] != DBNull.Value ? Convert.ToBoolean(Row["active"]) : false;
                        SerieInfo.NextFolio = Row["nextFolio"] != DBNull.Value ? Convert.ToInt64(Row["nextFolio"]) : 1;
                        SerieInfo.BookId = Row["BookId"] != DBNull.Value ? Convert.ToInt32(Row["BookId"]) : 0;
                        SerieInfo.IsRetencion = Row["IsRetencion"] != DBNull.Value ? Convert.ToBoolean(Row["IsRetencion"]) : false;
                        SerieInfo.TimbraFactura = Row["TimbraFactura"] != null ? Row["TimbraFactura"].ToString() : "";
                        SerieInfo.OmitirFactura = Row["OmitirFactura"] != DBNull.Value ? Convert.ToBoolean(Row["OmitirFactura"]) : true;

                        ListSeries.Add(SerieInfo);
                    }
                }
                return ListSeries;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Obtener datas table
        /// </summary>
        /// <returns></returns>
        public DataTable GetSeriesTable()
        {
            try
            {
                CLS_MAESTRA dbMaestra = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                string strTable = dbMaestra.GetHeaderTableName(CLS_SerieDAL.m_BookNamePrefix);
                // NUM_DOC > 0 excludes deleted rows and Active = 1 keeps only active series, so
                // every mapped CLS_SerieInfo has Active true.
                string sqlQuery = string.Format("select * from {0} where (num_doc>0) and (Active=1)", strTable);
                DataTable TablaDatos = SqlHelper.ExecuteDatatable(sqlQuery, this.ConnectionString);
                return TablaDatos;
            }
            catch (Exception ex)
            {
                // throw ex rethrows the same exception but restarts its stack trace here.
                throw ex;
            }
        }
    }
}
