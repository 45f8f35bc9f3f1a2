/*
 * Builds the egresos report by calling the stored procedure named in SPEgresos and reshaping its
 * rows into a DataSet. GetReporteEgresos passes the date range and the trimmed RFC, then hands the
 * rows to GetImpuestos. GetImpuestos collapses each pair of NoImpuestos = 2 rows into one header
 * row and copies both taxes into a detail table linked by IdConcepto. VerifyStoreProcedureEgresos
 * looks the procedure up in sysobjects and runs the embedded resource script to create it when it
 * is absent, so the procedure exists before the report calls it.
 */
using System;
using System.Collections;
using System.Data;
using System.Text;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    public class CLS_Reportes_EvveTra_DAL
    {
        #region Properties
        public string ConnectionString { get; set; }
        #endregion

        #region Campos del libro

        /// <summary>
        /// The same name is used to call the procedure and to check that it exists, so it must
        /// match the name the resource script creates.
        /// </summary>
        private string SPEgresos = "SP_REPORT_EGRESOS_EVVETRA";

        #endregion
        #region Constructors
        public CLS_Reportes_EvveTra_DAL()
        {
            if (!string.IsNullOrEmpty(CONFIG.SystemConnectionString))
            {
                this.ConnectionString = CONFIG.SystemConnectionString;
            }
        }
        #endregion

        /// <summary>
        /// Método para obtener el reporte de egresos
        /// </summary>
        /// <param name="FHAINI"></param>
        /// <param name="FHAFN"></param>
        /// <param name="RFC"></param>
        /// <returns></returns>
        public DataSet GetReporteEgresos(DateTime FHAINI, DateTime FHAFN, string RFC)
        {
            try
            {
                Hashtable htTable = new Hashtable();
                // Dates are sent as yyyy-MM-dd text; a null RFC throws on Trim and is rethrown
                // with the method name as prefix. With no rows the method returns null.
                htTable.Add("@FHAINI", FHAINI.ToString("yyyy-MM-dd"));
                htTable.Add("@FHAFN", FHAFN.ToString("yyyy-MM-dd"));
                htTable.Add("@RFC", RFC.Trim());

                DataTable dtbl = SqlHelper.GetTableFromStoredProcedure(SPEgresos, htTable, ConnectionString,999);
                if (dtbl != null && dtbl.Rows.Count>0)
                {   
                   return GetImpuestos(dtbl);
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetReporteEgresos: {0}",ex.Message));
            }
        }

        private DataSet GetImpuestos(DataTable dt)
        {
            try
            {
                // A null or empty input returns null. Otherwise the result always contains dt as
                // ENC, and it contains DET and the relation only when at least one tax pair was
                // found.
                if (dt != null && dt.Rows.Count > 0)
                {
                    DataSet data = new DataSet();
                    DataTable details = new DataTable();
                    // Select returns an array, so removing rows from dt inside the loop does not
                    // shift the indexes used below.
                    DataRow[] rows = dt.Select("NoImpuestos=2");
                    if (rows != null && rows.Length > 0)
                    {
                        details.Columns.Add("Importe", typeof(double));
                        details.Columns.Add("TasaOCuota", typeof(double));
                        details.Columns.Add("Impuesto", typeof(String));
                        details.Columns.Add("Base", typeof(double));
                        details.Columns.Add("IdConcepto", typeof(decimal));
                        // Pairs are taken as adjacent entries i and i + 1. With an odd count, for
                        // example 5 rows, only i = 0 and 2 run and the fifth row stays unchanged.
                        for (int i = 0; i < rows.Length - 1; i += 2)
                        {
                            // Both detail rows carry the IdConcepto of the first row of the pair,
                            // which is the row kept in ENC.
                            addRowDetails(ref details, rows[i],Convert.ToInt32(rows[i]["IdConcepto"]));
                            addRowDetails(ref details, rows[i + 1], Convert.ToInt32(rows[i]["IdConcepto"]));
                            // The kept row sums the pair: ImporteIVA 16 and 8 become 24, Tasa 0.16
                            // and 0.08 become 0.24, BaseIva 100 and 100 become 200, and Impuesto
                            // is set to "VARIOS".
                            rows[i]["ImporteIVA"] = Convert.ToDouble(rows[i]["ImporteIVA"]) + Convert.ToDouble(rows[i + 1]["ImporteIVA"]);
                            rows[i]["Tasa"] = Convert.ToDouble(rows[i]["Tasa"]) + Convert.ToDouble(rows[i + 1]["Tasa"]);
                            rows[i]["Impuesto"] = "VARIOS";
                            rows[i]["BaseIva"] = Convert.ToDouble(rows[i]["BaseIva"]) + Convert.ToDouble(rows[i + 1]["BaseIva"]);
                            dt.Rows.Remove(rows[i + 1]);
                        }
                    }
                    dt.TableName = "ENC";
                    data.Tables.Add(dt);
                    if (details!=null && details.Rows.Count > 0)
                    {
                        details.TableName = "DET";
                        data.Tables.Add(details);
                        // Under ADO.NET rules the relation requires ENC.IdConcepto values to be
                        // unique and the two columns to have matching types, or Add throws.
                        data.Relations.Add("Impuestos", data.Tables["ENC"].Columns["IdConcepto"], data.Tables["DET"].Columns["IdConcepto"]);
                    }    
                    return data;
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("EiminarDuplicados: {0}", ex.Message));
            }
        }
        /// <summary>
        /// Copies the tax values by position into the DET columns Importe, TasaOCuota, Impuesto and
        /// Base, then stores relacion as IdConcepto.
        /// </summary>
        private void addRowDetails(ref DataTable detalles,DataRow drow,int relacion)
        {
            try
            {
                if (drow != null)
                {
                    DataRow row = detalles.NewRow();
                    row.BeginEdit();
                    row[0] = drow["ImporteIVA"];
                    row[1] = drow["Tasa"];
                    row[2] = drow["Impuesto"];
                    row[3] = drow["BaseIva"];
                    row[4] = relacion;                    
                    row.EndEdit();
                    detalles.Rows.Add(row);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("addRowDetails: {0}", ex.Message));
            }
        }

        public void VerifyStoreProcedureEgresos()
        {
            try
            {
                StringBuilder sql = new StringBuilder();
                // The batch returns 1 when an object with that name exists and 0 otherwise.
                sql.AppendFormat("IF EXISTS (SELECT * FROM sysobjects WHERE name='{0}') BEGIN ", SPEgresos);
                sql.AppendLine("SELECT 1");
                sql.AppendLine("END");
                sql.AppendLine("ELSE BEGIN");
                sql.AppendLine("SELECT 0");
                sql.AppendLine("END");
                // CreateSP is true when the procedure already exists, so the resource script runs
                // only when the value is false.
                bool CreateSP = Convert.ToBoolean(SqlHelper.ExecuteScalar(sql.ToString(), ConnectionString));
                if (!CreateSP)
                {
                    SqlHelper.ExecuteNonQuery(Resources.SP_REPORT_EGRESOS_EVVETRA.ToString(), ConnectionString);
                }               
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("VerifyStoreProcedureEgresos: {0}", ex.Message));
            }
        }
    }
}
