/*
 * Adds SAT book and field names to the gMaestra data access, along with routines that export
 * cancelled invoices to Oracle and that read or update single records. GetStructureFenreVik
 * returns an empty table whose columns match what GetCanceladosOracle reads from its DT_Aud
 * argument. GetCanceladosOracle inserts Oracle rows only for UUIDs not already there and marks
 * each exported DT_Aud row. UpdateCalendarioPago and GetEntityObjectsByUUIDFenreVik each resolve
 * the book's header table first and store it in the shared HeaderTableName field.
 */
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using Oracle.ManagedDataAccess.Client;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;
using DevExpress.XtraSplashScreen;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    public partial class CLS_gMaestraSAT_DAL : Guardata.Core.DataLayer.CLS_gMaestraDAL
    {
        /// <summary>
        /// Each lookup overwrites this, so it holds only the header table name of the latest call.
        /// </summary>
        string HeaderTableName = string.Empty;
        CLS_gMaestraSATFieldNames fieldname = new CLS_gMaestraSATFieldNames();
        public override string BookName
        {
            get
            {
                return "gMaestraSAT";
            }
        }
        public override CLS_gMaestraInfo.FieldNames FieldName
        {
            get
            {
                return fieldname;
            }
        }

        /// <summary>
        /// Runs ListaUUIDs as the whole SQL text and treats its rows as the UUIDs already in
        /// TablaCancelaciones. It inserts a row for each DT_Aud entry whose UUIDSAT is missing and
        /// returns DT_Aud with Exportado set on those entries. DT_Aud needs UUIDSAT, FechaNum and
        /// Exportado, and the query result must hold the FACT_ columns filled below.
        /// </summary>
        public DataTable GetCanceladosOracle(string m_Servidor, string m_protocolo,
                string m_puerto, string m_Service_Name, string m_database, string m_usuario, string m_password,
                string ListaUUIDs, DataTable DT_Aud, SplashScreenManager SP, string TablaCancelaciones)
        {
            System.Text.StringBuilder sSQL = new System.Text.StringBuilder();
            DataTable DT;
            string Lista = string.Empty;
            OracleConnection conn = new OracleConnection(string.Format("Data Source=(DESCRIPTION="
                  + "(ADDRESS=(PROTOCOL={0})(HOST={1})(PORT={2}))"
                  + "(CONNECT_DATA=(SERVICE_NAME={3})));"

                      + "User Id = {4}; Password = {5}; Connection Timeout=60; ",
                      m_protocolo, m_Servidor, m_puerto, m_Service_Name,
                      m_usuario, m_password));
            try
            {
                DataSet oDataSet = new DataSet();
                DataSet DS;
                conn.Open();
                OracleCommand cmd = new OracleCommand();
                cmd.Connection = conn;
                // The fetched rows serve both as the existing-UUID check and as the schema the
                // command builder uses.
                cmd.CommandText = string.Format("{0}", ListaUUIDs);
                cmd.CommandType = CommandType.Text;
                OracleDataAdapter da = new OracleDataAdapter();
                da.SelectCommand = cmd;
                da.Fill(oDataSet, string.Format("{0}", TablaCancelaciones));
                // The INSERT statement is derived from the select command's single-table result.
                var cb = new OracleCommandBuilder(da);
                da.InsertCommand = cb.GetInsertCommand();
                DS = oDataSet;
                DT = DS.Tables[0];
                OracleTransaction trans;
                trans = conn.BeginTransaction(IsolationLevel.ReadCommitted);
                da.InsertCommand.Transaction = trans;
                // With no existing rows every DT_Aud row is exported, and no empty NOT IN ()
                // filter is ever built.
                if (DT.Rows.Count == 0)
                {
                    try
                    {
                        int Contador = 0;
                        foreach (DataRow dtr in DT_Aud.Rows)
                        {
                            Contador += 1;
                            SP.SetWaitFormDescription("Exportando " + Contador + " de " + DT_Aud.Rows.Count);
                            dtr["Exportado"] = "Exportado";
                            // Fill created this table under that name, so it is the same table as
                            // DT. New rows are only staged here and are sent by da.Update.
                            DataRow DR = DS.Tables[TablaCancelaciones].NewRow();
                            DR["FACT_UUID"] = dtr["UUIDSAT"].ToString();
                            // Load date as yyyyMMdd with zero padding, so month 3 and day 7 become
                            // 03 and 07.
                            DR["FACT_FCARGA"] = DateTime.Today.Year.ToString() + DateTime.Today.Month.ToString().PadLeft(2, '0') + DateTime.Today.Day.ToString().PadLeft(2, '0');
                            // Load time as HHmmss, so hour 9, minute 5 and second 0 give 090500.
                            DR["FACT_HCARGA"] = DateTime.Now.Hour.ToString().PadLeft(2, '0') + DateTime.Now.Minute.ToString().PadLeft(2, '0') + DateTime.Now.Second.ToString().PadLeft(2, '0');
                            // FechaNum is the yyyyMMdd text built by GetStructureFenreVik's query,
                            // or 00000000 when there is no cancellation date.
                            DR["FACT_FCANC"] = dtr["FechaNum"].ToString();
                            DS.Tables[TablaCancelaciones].Rows.Add(DR);
                        }
                    }
                    catch (Exception Ex)
                    {
                        trans.Rollback();
                        conn.Close();

                        throw new Exception(Ex.Message);
                    }
                }
                else
                {
                    if (DT.Rows.Count > 0)
                    {
                        foreach (DataRow dtr in DT.Rows)
                        {
                            // Builds a quoted, comma-separated list, so UUIDs A and B give
                            // 'A','B'.
                            if (string.IsNullOrEmpty(Lista))
                            {
                                Lista = "'" + dtr["FACT_UUID"].ToString() + "'";
                            }
                            else
                            {
                                Lista = Lista + "," + "'" + dtr["FACT_UUID"].ToString() + "'";
                            }
                        }
                    }
                    // Keeps only the DT_Aud rows whose UUID is not yet in Oracle, so running the
                    // export again skips UUIDs inserted earlier.
                    DataRow[] DTs = DT_Aud.Select(string.Format("UUIDSAT NOT IN ({0})", Lista));
                    int Contador2 = 0;
                    foreach (DataRow dtr in DTs)
                    {
                        Contador2 += 1;
                        SP.SetWaitFormDescription("Exportando " + Contador2 + " de " + DT_Aud.Rows.Count);
                        dtr["Exportado"] = "Exportado";
                        DataRow DR = DS.Tables[TablaCancelaciones].NewRow();
                        DR["FACT_UUID"] = dtr["UUIDSAT"].ToString();
                        DR["FACT_FCARGA"] = DateTime.Today.Year.ToString() + DateTime.Today.Month.ToString().PadLeft(2, '0') + DateTime.Today.Day.ToString().PadLeft(2, '0');
                        DR["FACT_HCARGA"] = DateTime.Now.Hour.ToString().PadLeft(2, '0') + DateTime.Now.Minute.ToString().PadLeft(2, '0') + DateTime.Now.Second.ToString().PadLeft(2, '0');
                        DR["FACT_FCANC"] = dtr["FechaNum"].ToString();
                        DS.Tables[TablaCancelaciones].Rows.Add(DR);
                    }
                }
                try
                {
                    // Sends every added row through the generated INSERT inside the transaction,
                    // and commits only if the update succeeds.
                    da.Update(DS, TablaCancelaciones);
                    trans.Commit();
                }
                catch (Exception Ex)
                {
                    trans.Rollback();
                    conn.Close();

                    throw new Exception(Ex.Message);
                }
                conn.Dispose();

                return DT_Aud;
            }
            catch (Exception ex)
            {
                conn.Close();

                throw new Exception(ex.Message);
            }
            finally
            {
                conn.Close();
            }
        }

        /// <summary>
        /// The WHERE 1&gt;2 condition matches no row, so only the column layout used for DT_Aud
        /// comes back.
        /// </summary>
        public DataTable GetStructureFenreVik()
        {
            System.Text.StringBuilder sSQL = new System.Text.StringBuilder();
            DataTable DT;
            string Query = string.Empty;
            string Calumnas = string.Empty;
            CLS_GeneralConfig_Info GeneralConfig_Info;
            CLS_GeneralConfig_BAL GeneralConfig_BAL = new CLS_GeneralConfig_BAL();
            GeneralConfig_Info = GeneralConfig_BAL.GetGeneralConfigInfo();

            try
            {
                sSQL.AppendLine("SELECT UUIDSAT,TipoComprobanteSAT,OrigenSAT ,FolioSAT ,SerieSAT , RFCEmisorSAT  ,");
                sSQL.AppendLine("RazonSocialEmisorSAT, RFCReceptorSAT , RazonSocialReceptorSAT,");
                sSQL.AppendLine("ISNULL(IvaSAT,0) as IvaSAT ,ISNULL(SubtotalSAT,0) as SubtotalSAT,");
                sSQL.AppendLine("ISNULL(TotalSAT,0) as TotalSAT,FechaCancelacionSAT,");
                sSQL.AppendLine("case ");
                // STR(month,2) gives a space-padded value that REPLACE turns into a leading zero,
                // so month 3 gives 03. A null or empty date gives 00000000.
                sSQL.AppendLine("when isnull(FechaCancelacionSAT,'')<>'' then ");
                sSQL.AppendLine("CAST(YEAR (FechaCancelacionSAT) AS nvarchar(10)) + " +
                                "CAST(REPLACE(STR(MONTH (FechaCancelacionSAT), 2), SPACE(1), '0') AS nvarchar (5)) " +
                                "+CAST(REPLACE(STR(DAY (FechaCancelacionSAT), 2), SPACE(1), '0') AS nvarchar (5))");
                sSQL.AppendLine("	else ");
                sSQL.AppendLine("		'00000000'");
                // Exportado and RFCEmpresa start empty, and GetCanceladosOracle later writes
                // Exportado.
                sSQL.AppendLine("	end AS FechaNum,'' as Exportado,");
                sSQL.AppendLine("'' as RFCEmpresa");
                sSQL.AppendLine(string.Format("FROM gMaestraSAT   WHERE 1>2"));

                DT = SqlHelper.ExecuteDatatable(sSQL.ToString(), ConnectionString, 0);
                return DT;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Writes only Observaciones1 of the record gMaestraInfo.ID. It returns 0 when gMaestraInfo
        /// is null or no header table is found, and otherwise returns Functions.UpdateinBook's
        /// result.
        /// </summary>
        public int UpdateCalendarioPago(CLS_gMaestraInfo gMaestraInfo, String Conn)
        {
            try
            {
                if (gMaestraInfo != null)
                {
                    List<CLS_FieldValues> fieldValues = new List<CLS_FieldValues>();

                    fieldValues.Add(new CLS_FieldValues(FieldName.Observaciones1, gMaestraInfo.Observaciones1, ModEnums.FieldType.Caracter));

                    CLS_MAESTRA DAL = new CLS_MAESTRA() { ConnectionString = Conn };
                    HeaderTableName = DAL.GetHeaderTableName(BookName);
                    if (!String.IsNullOrWhiteSpace(HeaderTableName))
                        return Functions.UpdateinBook(BookName, fieldValues, null, gMaestraInfo.ID, Conn);
                }
                return 0;
            }
            catch (Exception ex)
            {
                // The rethrown exception keeps only the original message, prefixed with
                // UpdateMetadata.
                throw new Exception(String.Format("UpdateMetadata: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Maps the first header-table row whose UUIDSAT equals UUID, using the SAT field names. It
        /// returns null when the header table name is empty or no row matches.
        /// </summary>
        public CLS_gMaestraInfo GetEntityObjectsByUUIDFenreVik(string UUID, String conn)
        {
            try
            {
                CLS_gMaestraInfo entityObject = new CLS_gMaestraInfo();

                CLS_MAESTRA DAL = new CLS_MAESTRA() { ConnectionString = conn };
                HeaderTableName = DAL.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // Single quotes are doubled, so A'B becomes A''B inside the literal, and a
                    // null UUID searches for the empty string.
                    var mQuery = string.Format("SELECT * FROM {0} WHERE UUIDSAT = '{1}'", HeaderTableName, (UUID ?? string.Empty).Replace("'", "''"));

                    DataTable DT = SqlHelper.ExecuteDatatable(mQuery, conn, 0);
                    if (DT != null && DT.Rows.Count > 0)
                    {
                        return GetEntityObjects(DT.Rows[0],new Core.EntityObjects.CLS_gMaestraSATFieldNames());
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return null;
        }
    }
}
