/*
 * Reads and writes the general configuration record of the book named by BookName, converting
 * between a database row and CLS_GeneralConfig_Info. A read takes the row with the highest
 * positive NUM_DOC and converts each column, falling back to false, 0, empty text or a fixed enum
 * member where most nullable columns hold DBNull. Insert and Update build the same list of
 * column/value pairs and pass it to Functions.InsertinBook or Functions.UpdateinBook. Delete
 * negates NUM_DOC, so the row drops out of every NUM_DOC > 0 filter used by the other methods.
 * Before touching data, the write, delete and emptiness methods resolve the header table through
 * CLS_MAESTRA, store it in HeaderTableName, and do nothing when that name comes back empty.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;

using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// Data access for the configuration book; each method opens its own work through the
    /// connection string, and only HeaderTableName carries state between calls.
    /// </summary>
    public class CLS_GeneralConfig_DAL
    {
        /// <summary>
        /// Used two ways: as the book key given to GetHeaderTableName, InsertinBook and
        /// UpdateinBook, and directly as the table name in the SQL of GetGeneralConfigInfo and
        /// UpdateFieldVisualizarResumen.
        /// </summary>
        public const string BookName = "SATBrowserConfig";
        /// <summary>
        /// Every method except GetGeneralConfigInfo uses this value; that method reads the global
        /// system connection string directly.
        /// </summary>
        public string ConnectionString { get; set; }
        /// <summary>
        /// Overwritten by each call to IsGeneralConfigEmpty, Delete, Update and Insert, so it only
        /// holds the name from the latest lookup; Update and Insert use it just as a guard, while
        /// the other two put it into their SQL.
        /// </summary>
        private string HeaderTableName = string.Empty;

        public CLS_GeneralConfig_DAL()
        {
            // When the global connection string is null or empty, ConnectionString stays null
            // until a caller assigns it.
            if (!string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
            {
                ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
        }

        public CLS_GeneralConfig_Info GetGeneralConfigInfo()
        {
            // Picks the live record with the largest key: with NUM_DOC values 3, -2 and 7 the
            // query returns the row for 7, and the deleted row -2 is never considered.
            string sql = string.Format("select top 1 * from {1} where {0} > 0 order by {0} desc;", "NUM_DOC", BookName);
            DataTable dtCFG = PROCNASA.DataAccess.SqlHelper.ExecuteDatatable(sql, PROCNASA.GLOBAL.CONFIG.SystemConnectionString);
            // Returns null, not an exception, when the table has no row with a positive NUM_DOC.
            if (dtCFG != null && dtCFG.Rows.Count > 0)
                return GetGeneralConfigInfo(dtCFG.Rows[0]);
            else
                return null;
        }

        /// <summary>
        /// Converts one row into a new CLS_GeneralConfig_Info; a null row throws
        /// ArgumentNullException instead of returning null.
        /// </summary>
        private CLS_GeneralConfig_Info GetGeneralConfigInfo(DataRow row)
        {
            if (row != null)
            {
                CLS_GeneralConfig_Info info = new CLS_GeneralConfig_Info();

                // Text columns read through ToString, so a DBNull value becomes an empty string
                // rather than null.
                info.TipoFecha = row["TipoFecha"].ToString();
                // Always positive on the path from GetGeneralConfigInfo, because that query
                // filters NUM_DOC > 0.
                info.Id = Convert.ToInt32(row["NUM_DOC"]);
                info.FolderFacturasEmitidas = row["dirfacEmitidas"].ToString();
                info.FolderFacturasRecibidas = row["dirfacRecibidas"].ToString();
                info.FolderRetencionesEmitidas = row["dirRetEmitidas"].ToString();
                info.FolderRetencionesRecibidas = row["dirRetRecibidas"].ToString();
                info.ImportErrorPath = row["dirError"].ToString();
                info.ImportProcessedPath = row["dirProcessed"].ToString();
                info.ImportXMLPath = row["dirImport"].ToString();
                // Each flag follows the same rule: DBNull reads as false; otherwise
                // Convert.ToBoolean decides. The writers store these flags as "1" or "0", which
                // read back as true and false.
                info.AutoImmportClient = (row["importClient"] != DBNull.Value && Convert.ToBoolean(row["importClient"]));
                info.AutoImmportProduct = (row["importProduct"] != DBNull.Value && Convert.ToBoolean(row["importProduct"]));
                info.AutoImmportSupplier = (row["importSupplier"] != DBNull.Value && Convert.ToBoolean(row["importSupplier"]));
                info.AutoImmportTrabajador = (row["importTrabajador"] != DBNull.Value && Convert.ToBoolean(row["importTrabajador"]));
                info.AutoImportSupplierProduct = (row["importSupplierProduct"] != DBNull.Value && Convert.ToBoolean(row["importSupplierProduct"]));
                info.AutoImportTrabajadorProduct = (row["importTrabajadorProduct"] != DBNull.Value && Convert.ToBoolean(row["importTrabajadorProduct"]));
                info.MostrarImpuestos = (row["MostrarImpuestos"] != DBNull.Value && Convert.ToBoolean(row["MostrarImpuestos"]));
                info.MostrarImpuestosSum = (row["MostrarImpuestosSum"] != DBNull.Value && Convert.ToBoolean(row["MostrarImpuestosSum"]));
                info.MostrarImpuestosDet = (row["MostrarImpuestosDet"] != DBNull.Value && Convert.ToBoolean(row["MostrarImpuestosDet"]));
                // The stored value is trimmed and passed to Decrypt; if Decrypt yields null or
                // empty, the raw trimmed text is kept, otherwise the decrypted text is used.
                // Decrypt therefore runs twice when it succeeds.
                if (string.IsNullOrEmpty(PROCNASA.BusinessLayer.CLS_Encryption.Decrypt(row["ContrasenaSAT"].ToString().Trim())))
                {
                    info.ContrasenaSAT = row["ContrasenaSAT"].ToString().Trim();
                }
                else
                {
                    info.ContrasenaSAT = PROCNASA.BusinessLayer.CLS_Encryption.Decrypt(row["ContrasenaSAT"].ToString().Trim());
                }
                info.FormatOutputName = row["FormatOutputName"].ToString().Trim();
                info.ImportarEspirit = (row["ImportarEspirit"] != DBNull.Value && Convert.ToBoolean(row["ImportarEspirit"]));
                info.IDProyEspirit = row["IDProyEspirit"].ToString();
                // No DBNull check here or for PartDay1 and PartDay2: a null column becomes ""
                // through ToString, and int.Parse throws FormatException on it, so these three
                // columns must hold integer text.
                info.IntervalDays = int.Parse(row["IntervalDays"].ToString().Trim());
                info.TryMonth = (row["TryMonth"] != DBNull.Value && Convert.ToBoolean(row["TryMonth"]));
                info.PartDay1 = int.Parse(row["PartDay1"].ToString().Trim());
                info.PartDay2 = int.Parse(row["PartDay2"].ToString().Trim());
                // A missing download frequency reads as 0.
                if (row["frecuenciaDescarga"] != DBNull.Value)
                    info.frecuenciaDescarga = int.Parse(row["frecuenciaDescarga"].ToString().Trim());
                else
                    info.frecuenciaDescarga = 0;

                // Enum.Parse accepts either a member name or numeric text; the writers store the
                // enum as its int, so text such as "2" maps to the member whose value is 2. A
                // DBNull value falls back to Preguntar.
                if (row["descargaAutomatica"] != DBNull.Value)
                    info.descargaAutomatica = (CLS_GeneralConfig_Info.TipoDescarga)Enum.Parse(typeof(CLS_GeneralConfig_Info.TipoDescarga), row["descargaAutomatica"].ToString().Trim());
                else
                    info.descargaAutomatica = CLS_GeneralConfig_Info.TipoDescarga.Preguntar;

                // Same parsing rule; DBNull falls back to TipoImportacion.Automatica.
                if (row["ImportacionAutomatica"] != DBNull.Value)
                    info.ImportacionAutomatica = (CLS_GeneralConfig_Info.TipoImportacion)Enum.Parse(typeof(CLS_GeneralConfig_Info.TipoImportacion), row["ImportacionAutomatica"].ToString().Trim());
                else
                    info.ImportacionAutomatica = CLS_GeneralConfig_Info.TipoImportacion.Automatica;

                // Same parsing rule; DBNull falls back to TipoMonitor.Automatico.
                if (row["MonitorAutomatico"] != DBNull.Value)
                    info.MonitorAutomatico = (CLS_GeneralConfig_Info.TipoMonitor)Enum.Parse(typeof(CLS_GeneralConfig_Info.TipoMonitor), row["MonitorAutomatico"].ToString().Trim());
                else
                    info.MonitorAutomatico = CLS_GeneralConfig_Info.TipoMonitor.Automatico;

                info.VisualizarInmediatamente = (row["VisualizarInmediatamente"] != DBNull.Value && Convert.ToBoolean(row["VisualizarInmediatamente"]));
                
                // Same parsing rule; DBNull falls back to TipoRespaldo.Ninguna.
                if (row["TypeBackupZip"] != DBNull.Value)
                    info.TypeBackupZip = (CLS_GeneralConfig_Info.TipoRespaldo)Enum.Parse(typeof(CLS_GeneralConfig_Info.TipoRespaldo), row["TypeBackupZip"].ToString().Trim());
                else
                    info.TypeBackupZip = CLS_GeneralConfig_Info.TipoRespaldo.Ninguna;


                // Unlike the earlier text columns, these later ones check DBNull explicitly and
                // substitute empty text or 0.
                info.DownloadZipPath = row["DownloadZipPath"] != DBNull.Value ? row["DownloadZipPath"].ToString() : string.Empty;
                info.ForceAnalysis = row["ForceAnalysis"] != DBNull.Value && Convert.ToBoolean(row["ForceAnalysis"]);
                info.LimpiarBitacora = row["LimpiarBitacora"] != DBNull.Value && Convert.ToBoolean(row["LimpiarBitacora"]);
                // A null age reads as 0; any other value must be integer text or int.Parse throws.
                info.DiasAntiguedad = (row["DiasAntiguedad"] == System.DBNull.Value) ? 0 : int.Parse(row["DiasAntiguedad"].ToString().Trim());
                // Trimmed here, while DownloadZipPath above is kept untrimmed.
                info.OutputPath = (row["OutputPath"] == System.DBNull.Value) ? "" : row["OutputPath"].ToString().Trim();
                info.VisualizarResumen = row["VisualizarResumen"] != DBNull.Value && Convert.ToBoolean(row["VisualizarResumen"]);

                return info;
            }
            else
            {
                throw new ArgumentNullException("El Valor del registro especificado está vacio.");
            }
        }

        /// <summary>
        /// Returns false only when the header table resolves and holds at least one row with a
        /// positive NUM_DOC. It returns true when the header name is empty or no such row exists.
        /// For example, a table whose only row has NUM_DOC -4 after a Delete counts as empty.
        /// </summary>
        public bool IsGeneralConfigEmpty()
        {
            try
            {
                CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA DalMaestra = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA() { ConnectionString = ConnectionString };

                HeaderTableName = DalMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    string sql = string.Format("SELECT * FROM {0} WHERE {1} > 0", HeaderTableName, "NUM_DOC");
                    DataTable dt = PROCNASA.DataAccess.SqlHelper.ExecuteDatatable(sql, ConnectionString);
                    if (dt != null && dt.Rows.Count > 0)
                        return false;
                }
            }
            catch (Exception ex)
            {
                // Callers receive a plain Exception that carries only the original message; the
                // original exception type is not kept.
                throw new Exception(ex.Message);
            }

            return true;

        }

        /// <summary>
        /// Soft delete: the row stays in the table with its key negated, so every NUM_DOC &gt; 0
        /// query skips it.
        /// </summary>
        public int Delete(int Id)
        {
            try
            {
                CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA DalMaestra = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA() { ConnectionString = ConnectionString };

                HeaderTableName = DalMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // For Id 7, NUM_DOC 7 becomes -7 and @@RowCount returns 1. Calling again with
                    // 7 matches nothing and returns 0, as does an Id that never existed.
                    string sql = string.Format("UPDATE {0} SET {1} = ({1} * -1) WHERE {1} = {2}; SELECT @@RowCount ", HeaderTableName, "NUM_DOC", Id.ToString());
                    // The scalar is the @@RowCount from the second statement of the batch, which
                    // is an int in SQL Server, so the cast returns the number of rows negated.
                    return (int)PROCNASA.DataAccess.SqlHelper.ExecuteScalar(sql, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            // Reached only when the header table name is empty; 0 then means nothing was done.
            return 0;
        }

        /// <summary>
        /// Writes every configuration column of the record identified by GeneralConfigInfo.Id and
        /// returns whatever UpdateinBook returns, or 0 when the info is null or the header table
        /// cannot be resolved.
        /// </summary>
        public int Update(CLS_GeneralConfig_Info GeneralConfigInfo)
        {
            try
            {
                if (GeneralConfigInfo != null)
                {
                    // The column names here must match those read in the row converter above; a
                    // column written under a different name would read back as its default.
                    List<CLS_FieldValues> fldVal = new List<CLS_FieldValues>();
                    fldVal.Add(new CLS_FieldValues("dirfacEmitidas", GeneralConfigInfo.FolderFacturasEmitidas, ModEnums.FieldType.FldTypeString));
                    fldVal.Add(new CLS_FieldValues("dirfacRecibidas", GeneralConfigInfo.FolderFacturasRecibidas, ModEnums.FieldType.FldTypeString));
                    fldVal.Add(new CLS_FieldValues("dirRetEmitidas", GeneralConfigInfo.FolderRetencionesEmitidas, ModEnums.FieldType.FldTypeString));
                    fldVal.Add(new CLS_FieldValues("dirRetRecibidas", GeneralConfigInfo.FolderRetencionesRecibidas, ModEnums.FieldType.FldTypeString));

                    fldVal.Add(new CLS_FieldValues("TipoFecha", GeneralConfigInfo.TipoFecha, ModEnums.FieldType.FldTypeString));
                    
                    fldVal.Add(new CLS_FieldValues("dirImport", GeneralConfigInfo.ImportXMLPath, ModEnums.FieldType.FldTypeString));
                    fldVal.Add(new CLS_FieldValues("dirProcessed", GeneralConfigInfo.ImportProcessedPath, ModEnums.FieldType.FldTypeString));
                    fldVal.Add(new CLS_FieldValues("dirError", GeneralConfigInfo.ImportErrorPath, ModEnums.FieldType.FldTypeString));

                    // Booleans are sent as "1" or "0" with FldTypeInt, which Convert.ToBoolean
                    // reads back as true or false.
                    fldVal.Add(new CLS_FieldValues("importClient", (GeneralConfigInfo.AutoImmportClient ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("importProduct", (GeneralConfigInfo.AutoImmportProduct ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("importSupplier", (GeneralConfigInfo.AutoImmportSupplier ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("importSupplierProduct", (GeneralConfigInfo.AutoImportSupplierProduct ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("importTrabajador", (GeneralConfigInfo.AutoImmportTrabajador ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("importTrabajadorProduct", (GeneralConfigInfo.AutoImportTrabajadorProduct ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("MostrarImpuestos", (GeneralConfigInfo.MostrarImpuestos ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("MostrarImpuestosSum", (GeneralConfigInfo.MostrarImpuestosSum ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("MostrarImpuestosDet", (GeneralConfigInfo.MostrarImpuestosDet ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("ContrasenaSAT", GeneralConfigInfo.ContrasenaSAT, ModEnums.FieldType.FldTypeBool));
                    fldVal.Add(new CLS_FieldValues("FormatOutputName", GeneralConfigInfo.FormatOutputName, ModEnums.FieldType.FldTypeString));
                    fldVal.Add(new CLS_FieldValues("ImportarEspirit", (GeneralConfigInfo.ImportarEspirit ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("IDProyEspirit", GeneralConfigInfo.IDProyEspirit, ModEnums.FieldType.FldTypeString));
                    // Integer settings are written with ToString; the reader parses them back with
                    // int.Parse.
                    fldVal.Add(new CLS_FieldValues("IntervalDays", GeneralConfigInfo.IntervalDays.ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("TryMonth", (GeneralConfigInfo.TryMonth ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("PartDay1", GeneralConfigInfo.PartDay1.ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("PartDay2", GeneralConfigInfo.PartDay2.ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("frecuenciaDescarga", (GeneralConfigInfo.frecuenciaDescarga).ToString(), ModEnums.FieldType.FldTypeInt));
                    // Enums are written as their numeric value, which the reader turns back into
                    // the member through Enum.Parse.
                    fldVal.Add(new CLS_FieldValues("descargaAutomatica", ((int)GeneralConfigInfo.descargaAutomatica).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("ImportacionAutomatica", ((int)GeneralConfigInfo.ImportacionAutomatica).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("MonitorAutomatico", ((int)GeneralConfigInfo.MonitorAutomatico).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("VisualizarInmediatamente", (GeneralConfigInfo.VisualizarInmediatamente ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));

                    fldVal.Add(new CLS_FieldValues("DownloadZipPath", GeneralConfigInfo.DownloadZipPath, ModEnums.FieldType.FldTypeString));
                    fldVal.Add(new CLS_FieldValues("TypeBackupZip", ((int)GeneralConfigInfo.TypeBackupZip).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("ForceAnalysis", (GeneralConfigInfo.ForceAnalysis == true ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("LimpiarBitacora", (GeneralConfigInfo.LimpiarBitacora == true ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("DiasAntiguedad", (GeneralConfigInfo.DiasAntiguedad).ToString(), ModEnums.FieldType.FldTypeInt));
                    // ToString is called on OutputPath itself, so it must not be null here;
                    // DownloadZipPath above is passed as is.
                    fldVal.Add(new CLS_FieldValues("OutputPath", GeneralConfigInfo.OutputPath.ToString(), ModEnums.FieldType.FldTypeString));
                    fldVal.Add(new CLS_FieldValues("VisualizarResumen", (GeneralConfigInfo.VisualizarResumen == true ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));

                    CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA DalMaestra = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA() { ConnectionString = ConnectionString };
                    // The header table lookup comes after the list is built and serves only as a
                    // guard; UpdateinBook receives BookName, not this table name.
                    HeaderTableName = DalMaestra.GetHeaderTableName(BookName);
                    // No detail rows are passed (null list); the record to change is chosen by
                    // GeneralConfigInfo.Id.
                    if (!string.IsNullOrEmpty(HeaderTableName))
                        return Functions.UpdateinBook(BookName, fldVal, (List<List<CLS_FieldValues>>)null, GeneralConfigInfo.Id, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            // 0 covers both a null argument and an unresolved header table, so callers cannot tell
            // these cases apart from a write that changed nothing.
            return 0;
        }

        /// <summary>
        /// Adds a new configuration record from the same column set as Update. No Id is passed, so
        /// the new record's NUM_DOC is left to InsertinBook. The result of InsertinBook is
        /// returned, or 0 when the info is null or the header table cannot be resolved.
        /// </summary>
        public int Insert(CLS_GeneralConfig_Info GeneralConfigInfo)
        {
            try
            {
                if (GeneralConfigInfo != null)
                {
                    // Same columns as in Update, with the three import paths listed in a different
                    // order; keep both lists in step when adding a column.
                    List<CLS_FieldValues> fldVal = new List<CLS_FieldValues>();
                    fldVal.Add(new CLS_FieldValues("dirfacEmitidas", GeneralConfigInfo.FolderFacturasEmitidas, ModEnums.FieldType.FldTypeString));
                    fldVal.Add(new CLS_FieldValues("dirfacRecibidas", GeneralConfigInfo.FolderFacturasRecibidas, ModEnums.FieldType.FldTypeString));
                    fldVal.Add(new CLS_FieldValues("dirRetEmitidas", GeneralConfigInfo.FolderRetencionesEmitidas, ModEnums.FieldType.FldTypeString));
                    fldVal.Add(new CLS_FieldValues("dirRetRecibidas", GeneralConfigInfo.FolderRetencionesRecibidas, ModEnums.FieldType.FldTypeString));

                    fldVal.Add(new CLS_FieldValues("TipoFecha", GeneralConfigInfo.TipoFecha, ModEnums.FieldType.FldTypeString));
                    
                    fldVal.Add(new CLS_FieldValues("dirError", GeneralConfigInfo.ImportErrorPath, ModEnums.FieldType.FldTypeString));
                    fldVal.Add(new CLS_FieldValues("dirProcessed", GeneralConfigInfo.ImportProcessedPath, ModEnums.FieldType.FldTypeString));
                    fldVal.Add(new CLS_FieldValues("dirImport", GeneralConfigInfo.ImportXMLPath, ModEnums.FieldType.FldTypeString));
                    fldVal.Add(new CLS_FieldValues("importClient", (GeneralConfigInfo.AutoImmportClient ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("importProduct", (GeneralConfigInfo.AutoImmportProduct ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("importSupplier", (GeneralConfigInfo.AutoImmportSupplier ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("importSupplierProduct", (GeneralConfigInfo.AutoImportSupplierProduct ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("importTrabajador", (GeneralConfigInfo.AutoImmportTrabajador ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("importTrabajadorProduct", (GeneralConfigInfo.AutoImportTrabajadorProduct ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("MostrarImpuestos", (GeneralConfigInfo.MostrarImpuestos ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("MostrarImpuestosSum", (GeneralConfigInfo.MostrarImpuestosSum ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("MostrarImpuestosDet", (GeneralConfigInfo.MostrarImpuestosDet ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("ContrasenaSAT", GeneralConfigInfo.ContrasenaSAT, ModEnums.FieldType.FldTypeBool));
                    fldVal.Add(new CLS_FieldValues("FormatOutputName", GeneralConfigInfo.FormatOutputName, ModEnums.FieldType.FldTypeString));
                    fldVal.Add(new CLS_FieldValues("ImportarEspirit", (GeneralConfigInfo.ImportarEspirit ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("IDProyEspirit", GeneralConfigInfo.IDProyEspirit, ModEnums.FieldType.FldTypeString));
                    fldVal.Add(new CLS_FieldValues("IntervalDays", GeneralConfigInfo.IntervalDays.ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("TryMonth", (GeneralConfigInfo.TryMonth ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("PartDay1", GeneralConfigInfo.PartDay1.ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("PartDay2", GeneralConfigInfo.PartDay2.ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("frecuenciaDescarga", (GeneralConfigInfo.frecuenciaDescarga).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("descargaAutomatica", ((int)GeneralConfigInfo.descargaAutomatica).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("ImportacionAutomatica", ((int)GeneralConfigInfo.ImportacionAutomatica).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("MonitorAutomatico", ((int)GeneralConfigInfo.MonitorAutomatico).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("VisualizarInmediatamente", (GeneralConfigInfo.VisualizarInmediatamente ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("DownloadZipPath", GeneralConfigInfo.DownloadZipPath, ModEnums.FieldType.FldTypeString));
                    fldVal.Add(new CLS_FieldValues("TypeBackupZip", ((int)GeneralConfigInfo.TypeBackupZip).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("ForceAnalysis", (GeneralConfigInfo.ForceAnalysis == true ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("LimpiarBitacora", (GeneralConfigInfo.LimpiarBitacora == true ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("DiasAntiguedad", (GeneralConfigInfo.DiasAntiguedad).ToString(), ModEnums.FieldType.FldTypeInt));
                    fldVal.Add(new CLS_FieldValues("OutputPath", GeneralConfigInfo.OutputPath.ToString(), ModEnums.FieldType.FldTypeString));
                    fldVal.Add(new CLS_FieldValues("VisualizarResumen", (GeneralConfigInfo.VisualizarResumen == true ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));

                    CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA DalMaestra = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA() { ConnectionString = ConnectionString };
                    HeaderTableName = DalMaestra.GetHeaderTableName(BookName);
                    // As in Update, the header table name is only checked, and the book itself is
                    // addressed by BookName.
                    if (!string.IsNullOrEmpty(HeaderTableName))
                        return Functions.InsertinBook(BookName, fldVal, (List<List<CLS_FieldValues>>)null, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Fills in VisualizarResumen on live rows where it is still NULL, for example on records
        /// stored before the column held values.
        /// </summary>
        public int UpdateFieldVisualizarResumen(bool Enabled)
        {
            try
            {
                // Only NULL values change: among live rows holding NULL, 0 and 1, only the NULL
                // row becomes 1. Rows already set keep their value, and rows with a negated
                // NUM_DOC are skipped.
                string sql = string.Format("UPDATE {0} SET {1} = 1 WHERE NUM_DOC >0 AND {1} IS NULL; SELECT @@RowCount ", BookName, "VisualizarResumen", Enabled);
                // The returned number is what ExecuteNonQuery reports for the batch.
                return PROCNASA.DataAccess.SqlHelper.ExecuteNonQuery(sql, ConnectionString);
            }
            catch
            {
                // Any failure is swallowed and reported as 0, the same value returned when no row
                // needed a change.
                return 0;
            }
        }
    }
}
