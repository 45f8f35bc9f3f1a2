/*
 * Maps the records of the "MaestraSAP" book between SQL rows, CLS_Paper_Info objects and field
 * lists, and runs maintenance over that book and the payment-complement books. Nearly every method
 * first asks a fresh CLS_MAESTRA for the physical table behind a book name, then builds SQL text
 * around that name and runs it through SqlHelper. Reads turn DataRows into entities, while writes
 * turn entities or rows into CLS_FieldValues lists for Functions.InsertinBook and UpdateinBook.
 * Deletion negates NUM_DOC, and most lookups filter on num_doc > 0 so negated rows drop out. Excel
 * import goes through Interop and OLE DB, and the payment repairs reparse stored XML through
 * temporary files.
 */
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper;
using LORVAVEX.PROCNASA.DataAccess;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Windows.Forms;
using System.Runtime.InteropServices;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;
using System.IO;
using System.Text.RegularExpressions;
using System.Linq;
using static LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper
{
    /// <summary>
    /// Holds one connection string per instance and no other lasting state except HeaderTableName,
    /// which each method overwrites. Each method builds its own CLS_MAESTRA and copies
    /// ConnectionString into it before asking for a table name, so the order of calls between
    /// methods does not matter.
    /// </summary>
    public class CLS_Paper_DAL
    {
        /// <summary>
        /// Logical book name, resolved to a physical table on every call through GetHeaderTableName
        /// and passed as is to InsertinBook and UpdateinBook; the resolved name is never cached
        /// across calls.
        /// </summary>
        public const string BookName = "MaestraSAP";
        /// <summary>
        /// Filled by the constructor from the global system connection string when one is
        /// configured, otherwise left null until the caller assigns it. ReportePaper and
        /// ReportePaper02 run their queries on the global connection string instead of this
        /// property.
        /// </summary>
        public string ConnectionString { get; set; }
        /// <summary>
        /// Receives the resolved table name in Insert, Update, Delete, VaciarTemp and the other
        /// writers, and keeps whatever the last such call found. GetEntityObject(int), ReportePaper
        /// and ReportePaper02 use local variables instead, so they leave it untouched.
        /// </summary>
        private string HeaderTableName = string.Empty;
        /// <summary>
        /// With no configured global connection the property stays null, and every later database
        /// call depends on the caller setting it first.
        /// </summary>
        public CLS_Paper_DAL()
        {
            // quiere decir que existe configurada una conexión
            if (!string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
            {
                ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal without ending
        /// it: O'Brien becomes O''Brien, written into the query as 'O''Brien'. A null input comes
        /// back as null, and string.Format then writes it as empty text between the quotes.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? value : value.Replace("'", "''");
        }

        /// <summary>
        /// Llena un entity object desde un row
        /// </summary>
        public CLS_Paper_Info GetEntityObject(DataRow row)
        {
            CLS_Paper_Info objLog;
            // Every column read below must exist in the row's table, because the DataRow indexer
            // throws on an unknown name. Any failure, including a parse error, reaches the caller
            // as a plain Exception that carries only the original message.
            try
            {
                objLog = new CLS_Paper_Info();
                // Each guarded assignment leaves the property at its default when the column holds
                // DBNull, so an absent value and a never-set value look the same on the entity.
                if (row["NUM_DOC"] != DBNull.Value) { objLog.Id = Convert.ToInt32(row["NUM_DOC"]); }
                if (row["DocumentCode"] != DBNull.Value) { objLog.DocumentCode = row["DocumentCode"].ToString(); }
                // Dates follow three cases: DBNull leaves the property untouched, text that
                // renders as an empty string becomes DateTime.MinValue, and anything else goes
                // through Convert.ToDateTime using the current culture.
                if (row["ReceptionDate"] != DBNull.Value)
                {
                    if (!string.IsNullOrEmpty(row["ReceptionDate"].ToString()))
                    {
                        objLog.ReceptionDate = Convert.ToDateTime(row["ReceptionDate"]);
                    }
                    else
                        objLog.ReceptionDate = DateTime.MinValue;
                }
                if (row["BatchNumber"] != DBNull.Value) { objLog.BatchNumber = Convert.ToInt32(row["BatchNumber"]); }
                if (row["CompanyCode"] != DBNull.Value) { objLog.CompanyCode = row["CompanyCode"].ToString(); }
                if (row["CompanyName"] != DBNull.Value) { objLog.CompanyName = row["CompanyName"].ToString(); }
                if (row["CompanyRFC"] != DBNull.Value) { objLog.CompanyRFC = row["CompanyRFC"].ToString(); }
                if (row["CustomerNumber"] != DBNull.Value) { objLog.CustomerNumber = row["CustomerNumber"].ToString(); }
                if (row["CustomerName"] != DBNull.Value) { objLog.CustomerName = row["CustomerName"].ToString(); }
                if (row["CustomerRFC"] != DBNull.Value) { objLog.CustomerRFC = row["CustomerRFC"].ToString(); }
                if (row["VendorNumber"] != DBNull.Value) { objLog.VendorNumber = row["VendorNumber"].ToString(); }
                if (row["VendorName"] != DBNull.Value) { objLog.VendorName = row["VendorName"].ToString(); }
                if (row["VendorRFC"] != DBNull.Value) { objLog.VendorRFC = row["VendorRFC"].ToString(); }
                if (row["CfdiDocumentType"] != DBNull.Value) { objLog.CfdiDocumentType = row["CfdiDocumentType"].ToString(); }
                if (row["CfdiUUID"] != DBNull.Value) { objLog.CfdiUUID = row["CfdiUUID"].ToString(); }
                // Amounts are parsed from their ToString text with decimal.Parse, which uses the
                // current culture's separators. For example, "1234.50" parses to 1234.50 when the
                // decimal separator is a period, and parsing throws when it is not.
                if (row["CfdiMontoTotal"] != DBNull.Value) { objLog.CfdiMontoTotal = decimal.Parse(row["CfdiMontoTotal"].ToString()); }
                if (row["CfdiMoneda"] != DBNull.Value) { objLog.CfdiMoneda = row["CfdiMoneda"].ToString(); }
                if (row["CfdiTipodecambio"] != DBNull.Value) { objLog.CfdiTipodeCambio = decimal.Parse(row["CfdiTipodecambio"].ToString()); }
                // Reads the column named fdiTaxCode, the same name Insert and Update write, into
                // CfdiTaxCode as an int.
                if (row["fdiTaxCode"] != DBNull.Value) { objLog.CfdiTaxCode = Convert.ToInt32(row["fdiTaxCode"]); }
                if (row["CfdiPaymentTerms"] != DBNull.Value) { objLog.CfdiPaymentTerms = row["CfdiPaymentTerms"].ToString(); }
                if (row["CfdiNumRegistroSAP"] != DBNull.Value) { objLog.CfdiNumRegistroSAP = row["CfdiNumRegistroSAP"].ToString(); }
                if (row["CfdiFechaRegistroSAP"] != DBNull.Value)
                {
                    if (!string.IsNullOrEmpty(row["CfdiFechaRegistroSAP"].ToString()))
                    {
                        objLog.CfdiFechaRegistroSAP = Convert.ToDateTime(row["CfdiFechaRegistroSAP"]);
                    }
                    else
                        objLog.CfdiFechaRegistroSAP = DateTime.MinValue;
                }
                if (row["PaymentBanckName"] != DBNull.Value) { objLog.PaymentBanckName = row["PaymentBanckName"].ToString(); }
                if (row["PaymentUUID"] != DBNull.Value) { objLog.PaymentUUID = row["PaymentUUID"].ToString(); }
                if (row["PaymentMontoTotal"] != DBNull.Value) { objLog.PaymentMontoTotal = decimal.Parse(row["PaymentMontoTotal"].ToString()); }
                if (row["PaymentMoneda"] != DBNull.Value) { objLog.PaymentMoneda = row["PaymentMoneda"].ToString(); }
                if (row["PaymentTipodeCambio"] != DBNull.Value) { objLog.PaymentTipodeCambio = decimal.Parse(row["PaymentTipodeCambio"].ToString()); }
                if (row["PaymentNumRegistroSAP"] != DBNull.Value) { objLog.PaymentNumRegistroSAP = row["PaymentNumRegistroSAP"].ToString(); }
                if (row["PaymentFechaRegistroSAP"] != DBNull.Value)
                {
                    if (!string.IsNullOrEmpty(row["PaymentFechaRegistroSAP"].ToString()))
                    {
                        objLog.PaymentFechaRegistroSAP = Convert.ToDateTime(row["PaymentFechaRegistroSAP"]);
                    }
                    else
                        objLog.PaymentFechaRegistroSAP = DateTime.MinValue;
                }
                if (row["ProfitCenter"] != DBNull.Value) { objLog.ProfitCenter = row["ProfitCenter"].ToString(); }
                if (row["InvoiceDocNum"] != DBNull.Value) { objLog.InvoiceDocNum = row["InvoiceDocNum"].ToString(); }
                if (row["MotivoCambio"] != DBNull.Value) { objLog.MotivoCambio = row["MotivoCambio"].ToString(); }
                // The entity is returned even when every column was DBNull, so callers get an
                // object with default values rather than null.
                return objLog;
            }
            catch (Exception ex)
            {
                // Rethrowing as a new Exception keeps only the message text, so callers cannot
                // catch the original exception type, such as FormatException.
                throw new Exception(ex.Message);
            }
        }

        /*Busca un registro en base a un id determinado*/
        public CLS_Paper_Info GetEntityObject(int id)
        {
            try
            {
                // A null or empty table name from CLS_MAESTRA makes the method return null, the
                // same result as a missing record.
                CLS_Paper_Info objLog = new CLS_Paper_Info();
                CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                objMaestra.ConnectionString = ConnectionString;
                string strTableHeader = objMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(strTableHeader))
                {
                    // The num_doc > 0 clause keeps soft-deleted records out of the result. After
                    // Delete(15), the stored value is -15, so GetEntityObject(15) returns null,
                    // and any id of zero or less always returns null.
                    string strSql = string.Format("select * from {0} where (num_doc >0) and (num_doc ={1})", strTableHeader, id);
                    DataTable dt = SqlHelper.ExecuteDatatable(strSql, ConnectionString);
                    if ((dt != null) && (dt.Rows.Count > 0))
                    {
                        // Only the first returned row is mapped; the id is formatted as an
                        // integer, so at most one row is expected.
                        return GetEntityObject(dt.Rows[0]);
                    }
                    else
                        return null;
                }
                else { return null; }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Calls the stored procedure SP_Audi_ReportesPaper with seven named parameters held in a
        /// Hashtable and returns its table. The header table lookup only decides whether the call
        /// happens, and its name is not passed on. A missing table returns null.
        /// </summary>
        public DataTable ReportePaper(string CampoFecha, string FechaInicial, string FechaFinal, string RFC, string UUID, string NumRef, string TipoReporte)
        {
            try
            {
                CLS_Paper_Info objLog = new CLS_Paper_Info();
                CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                objMaestra.ConnectionString = ConnectionString;
                string strTableHeader = objMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(strTableHeader))
                {
                    // Every value is passed as the caller's string, so the procedure receives
                    // dates and filters in whatever text format the caller chose.
                    Hashtable parameters = new Hashtable();
                    parameters.Add("@FHAINI", FechaInicial);
                    parameters.Add("@FHAFIN", FechaFinal); ;
                    parameters.Add("@CampoFecha", CampoFecha);
                    parameters.Add("@RFCBusqueda", RFC);
                    parameters.Add("@UUIDBusqueda", UUID);
                    parameters.Add("@NumRegistroBusqueda", NumRef);
                    parameters.Add("@Tipo", TipoReporte);

                    // Runs on the global system connection string, not on this instance's
                    // ConnectionString, so a caller that overrode the property still reports
                    // against the configured system database.
                    DataTable dt = SqlHelper.GetTableFromStoredProcedure("SP_Audi_ReportesPaper", parameters, PROCNASA.GLOBAL.CONFIG.SystemConnectionString);
                    return dt;
                }
                else { return null; }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Runs SP_Aud_PaperComparativo02 as a literal EXEC statement whose nine arguments are
        /// escaped strings in a fixed order: dates, status, type, date field, include list, exclude
        /// list and the two interval bounds. A missing header table returns null without running
        /// anything.
        /// </summary>
        public DataTable ReportePaper02(string FechaInicial, string FechaFinal, string Status, string Tipo, string CampoFecha,
            string Incluir, string Excluir, string Inter_Ini, string Inter_Fin)
        {
            try
            {
                CLS_Paper_Info objLog = new CLS_Paper_Info();
                CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                objMaestra.ConnectionString = ConnectionString;
                string strTableHeader = objMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(strTableHeader))
                {
                    Hashtable parameters = new Hashtable();
                    parameters.Add("@FHAINI", FechaInicial);
                    parameters.Add("@FHAFIN", FechaFinal); ;
                    parameters.Add("@STATUS", Status);
                    parameters.Add("@TIPO", Tipo);
                    parameters.Add("@CampoFecha", CampoFecha);
                    parameters.Add("@IncluirP", Incluir);
                    parameters.Add("@ExcluirP", Excluir);
                    parameters.Add("@IntervaloINI", Inter_Ini);
                    parameters.Add("@IntervaloFIN", Inter_Fin);

                    string query = string.Empty;

                    // With neither list given, all nine arguments are wrapped in plain single
                    // quotes, so the two lists arrive as empty strings.
                    if (string.IsNullOrEmpty(Incluir) && string.IsNullOrEmpty(Excluir))
                    {
                        query = string.Format("exec SP_Aud_PaperComparativo02 '{0}','{1}','{2}','{3}','{4}','{5}','{6}','{7}','{8}'"
                            , EscapeSql(FechaInicial), EscapeSql(FechaFinal), EscapeSql(Status), EscapeSql(Tipo), EscapeSql(CampoFecha), EscapeSql(Incluir), EscapeSql(Excluir), EscapeSql(Inter_Ini), EscapeSql(Inter_Fin));
                    }
                    else
                    {
                        // A non-empty include list is wrapped in tripled quotes, so the procedure
                        // receives it with one pair of quotes around it. For example, Incluir =
                        // A,B is written as '''A,B''' and arrives as the text 'A,B'. This branch
                        // wins when both lists are set, so Excluir then stays in plain quotes.
                        if (!string.IsNullOrEmpty(Incluir))
                        {
                            query = string.Format("exec SP_Aud_PaperComparativo02 '{0}','{1}','{2}','{3}','{4}','''{5}''','{6}','{7}','{8}'"
                            , EscapeSql(FechaInicial), EscapeSql(FechaFinal), EscapeSql(Status), EscapeSql(Tipo), EscapeSql(CampoFecha), EscapeSql(Incluir), EscapeSql(Excluir), EscapeSql(Inter_Ini), EscapeSql(Inter_Fin));
                        }
                        else if (!string.IsNullOrEmpty(Excluir))
                        {
                            // Reached only when Incluir is empty and Excluir is not, giving the
                            // exclude list the same extra pair of quotes.
                            query = string.Format("exec SP_Aud_PaperComparativo02 '{0}','{1}','{2}','{3}','{4}','{5}','''{6}''','{7}','{8}'"
                            , EscapeSql(FechaInicial), EscapeSql(FechaFinal), EscapeSql(Status), EscapeSql(Tipo), EscapeSql(CampoFecha), EscapeSql(Incluir), EscapeSql(Excluir), EscapeSql(Inter_Ini), EscapeSql(Inter_Fin));
                        }
                    }

                    // Runs on the global system connection string, like ReportePaper, and passes
                    // 200000 as the helper's third argument.
                    DataTable dt = SqlHelper.ExecuteDatatable(query, PROCNASA.GLOBAL.CONFIG.SystemConnectionString, 200000);
                    return dt;
                }
                else { return null; }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Copies 31 entity properties into a CLS_FieldValues list and hands it to InsertinBook
        /// under the book name, returning that call's result. It returns 0 when PaperInfo is null
        /// or the book has no header table. ProfitCenter, InvoiceDocNum and MotivoCambio are read
        /// through ToString(), so they must not be null here.
        /// </summary>
        public int Insert(CLS_Paper_Info PaperInfo)
        {
            try
            {
                if (PaperInfo != null)
                {
                    List<CLS_FieldValues> lstFields = new List<CLS_FieldValues>();
                    lstFields.Add(new CLS_FieldValues("DocumentCode", PaperInfo.DocumentCode, ModEnums.FieldType.clsVarChar));
                    // Dates and numbers are turned to text with the current culture before being
                    // tagged as datetime or numeric. A never-set date therefore travels as
                    // DateTime.MinValue's text rather than as an empty value.
                    lstFields.Add(new CLS_FieldValues("ReceptionDate", PaperInfo.ReceptionDate.ToString(), ModEnums.FieldType.clsDatetime));
                    lstFields.Add(new CLS_FieldValues("BatchNumber", PaperInfo.BatchNumber.ToString(), ModEnums.FieldType.clsNumeric));
                    lstFields.Add(new CLS_FieldValues("CompanyCode", PaperInfo.CompanyCode, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CompanyName", PaperInfo.CompanyName, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CompanyRFC", PaperInfo.CompanyRFC, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CustomerNumber", PaperInfo.CustomerNumber, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CustomerName", PaperInfo.CustomerName, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CustomerRFC", PaperInfo.CustomerRFC, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("VendorNumber", PaperInfo.VendorNumber, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("VendorName", PaperInfo.VendorName, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("VendorRFC", PaperInfo.VendorRFC, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CfdiDocumentType", PaperInfo.CfdiDocumentType, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CfdiUUID", PaperInfo.CfdiUUID, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CfdiMontoTotal", PaperInfo.CfdiMontoTotal.ToString(), ModEnums.FieldType.clsNumeric));
                    lstFields.Add(new CLS_FieldValues("CfdiMoneda", PaperInfo.CfdiMoneda, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CfdiTipodecambio", PaperInfo.CfdiTipodeCambio.ToString(), ModEnums.FieldType.clsNumeric));
                    // The tax code goes to the column named fdiTaxCode, matching the name that
                    // GetEntityObject reads back.
                    lstFields.Add(new CLS_FieldValues("fdiTaxCode", PaperInfo.CfdiTaxCode.ToString(), ModEnums.FieldType.clsNumeric));
                    lstFields.Add(new CLS_FieldValues("CfdiPaymentTerms", PaperInfo.CfdiPaymentTerms, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CfdiNumRegistroSAP", PaperInfo.CfdiNumRegistroSAP, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CfdiFechaRegistroSAP", PaperInfo.CfdiFechaRegistroSAP.ToString(), ModEnums.FieldType.clsDatetime));
                    lstFields.Add(new CLS_FieldValues("PaymentBanckName", PaperInfo.PaymentBanckName, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("PaymentUUID", PaperInfo.PaymentUUID, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("PaymentMontoTotal", PaperInfo.PaymentMontoTotal.ToString(), ModEnums.FieldType.clsNumeric));
                    lstFields.Add(new CLS_FieldValues("PaymentMoneda", PaperInfo.PaymentMoneda, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("PaymentTipodeCambio", PaperInfo.PaymentTipodeCambio.ToString(), ModEnums.FieldType.clsNumeric));
                    lstFields.Add(new CLS_FieldValues("PaymentNumRegistroSAP", PaperInfo.PaymentNumRegistroSAP, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("PaymentFechaRegistroSAP", PaperInfo.PaymentFechaRegistroSAP.ToString(), ModEnums.FieldType.clsDatetime));
                    lstFields.Add(new CLS_FieldValues("ProfitCenter", PaperInfo.ProfitCenter.ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("InvoiceDocNum", PaperInfo.InvoiceDocNum.ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("MotivoCambio", PaperInfo.MotivoCambio.ToString(), ModEnums.FieldType.clsVarChar));
                    /*Obtuve mi tabla*/
                    CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                    objMaestra.ConnectionString = ConnectionString;
                    // The resolved name only decides whether to insert; InsertinBook receives
                    // BookName, not the table name.
                    HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                    if (!string.IsNullOrEmpty(HeaderTableName))
                        return Functions.InsertinBook(BookName, lstFields, null, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }
        /// <summary>
        /// Same 31 fields as the entity overload, read by column name from the row, so the row's
        /// table must contain every one of those columns. A DBNull cell becomes an empty string
        /// through ToString(). It returns 0 when the row is null or no header table exists.
        /// </summary>
        public int Insert(DataRow nRow)
        {
            try
            {
                if (nRow != null)
                {
                    List<CLS_FieldValues> lstFields = new List<CLS_FieldValues>();
                    lstFields.Add(new CLS_FieldValues("DocumentCode", nRow["DocumentCode"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("ReceptionDate", nRow["ReceptionDate"].ToString(), ModEnums.FieldType.clsDatetime));
                    lstFields.Add(new CLS_FieldValues("BatchNumber", nRow["BatchNumber"].ToString(), ModEnums.FieldType.clsNumeric));
                    lstFields.Add(new CLS_FieldValues("CompanyCode", nRow["CompanyCode"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CompanyName", nRow["CompanyName"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CompanyRFC", nRow["CompanyRFC"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CustomerNumber", nRow["CustomerNumber"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CustomerName", nRow["CustomerName"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CustomerRFC", nRow["CustomerRFC"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("VendorNumber", nRow["VendorNumber"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("VendorName", nRow["VendorName"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("VendorRFC", nRow["VendorRFC"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CfdiDocumentType", nRow["CfdiDocumentType"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CfdiUUID", nRow["CfdiUUID"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CfdiMontoTotal", nRow["CfdiMontoTotal"].ToString(), ModEnums.FieldType.clsNumeric));
                    lstFields.Add(new CLS_FieldValues("CfdiMoneda", nRow["CfdiMoneda"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CfdiTipodecambio", nRow["CfdiTipodecambio"].ToString(), ModEnums.FieldType.clsNumeric));
                    lstFields.Add(new CLS_FieldValues("fdiTaxCode", nRow["fdiTaxCode"].ToString(), ModEnums.FieldType.clsNumeric));
                    lstFields.Add(new CLS_FieldValues("CfdiPaymentTerms", nRow["CfdiPaymentTerms"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CfdiNumRegistroSAP", nRow["CfdiNumRegistroSAP"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CfdiFechaRegistroSAP", nRow["CfdiFechaRegistroSAP"].ToString(), ModEnums.FieldType.clsDatetime));
                    lstFields.Add(new CLS_FieldValues("PaymentBanckName", nRow["PaymentBanckName"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("PaymentUUID", nRow["PaymentUUID"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("PaymentMontoTotal", nRow["PaymentMontoTotal"].ToString(), ModEnums.FieldType.clsNumeric));
                    lstFields.Add(new CLS_FieldValues("PaymentMoneda", nRow["PaymentMoneda"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("PaymentTipodeCambio", nRow["PaymentTipodeCambio"].ToString(), ModEnums.FieldType.clsNumeric));
                    lstFields.Add(new CLS_FieldValues("PaymentNumRegistroSAP", nRow["PaymentNumRegistroSAP"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("PaymentFechaRegistroSAP", nRow["PaymentFechaRegistroSAP"].ToString(), ModEnums.FieldType.clsDatetime));
                    lstFields.Add(new CLS_FieldValues("ProfitCenter", nRow["ProfitCenter"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("InvoiceDocNum", nRow["InvoiceDocNum"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("MotivoCambio", nRow["MotivoCambio"].ToString(), ModEnums.FieldType.clsVarChar));
                    /*Obtuve mi tabla*/
                    CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                    objMaestra.ConnectionString = ConnectionString;
                    HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                    if (!string.IsNullOrEmpty(HeaderTableName))
                        return Functions.InsertinBook(BookName, lstFields, null, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }
        /// <summary>
        /// Builds the same 31-field list as Insert and passes PaperInfo.Id to UpdateinBook as the
        /// record key, returning that call's result. A null entity or a missing table returns
        /// int.MinValue, unlike Insert, which returns 0 in those cases.
        /// </summary>
        public int Update(CLS_Paper_Info PaperInfo)
        {
            try
            {
                if (PaperInfo != null)
                {
                    List<CLS_FieldValues> lstFields = new List<CLS_FieldValues>();
                    lstFields.Add(new CLS_FieldValues("DocumentCode", PaperInfo.DocumentCode, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("ReceptionDate", PaperInfo.ReceptionDate.ToString(), ModEnums.FieldType.clsDatetime));
                    lstFields.Add(new CLS_FieldValues("BatchNumber", PaperInfo.BatchNumber.ToString(), ModEnums.FieldType.clsNumeric));
                    lstFields.Add(new CLS_FieldValues("CompanyCode", PaperInfo.CompanyCode, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CompanyName", PaperInfo.CompanyName, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CompanyRFC", PaperInfo.CompanyRFC, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CustomerNumber", PaperInfo.CustomerNumber, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CustomerName", PaperInfo.CustomerName, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CustomerRFC", PaperInfo.CustomerRFC, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("VendorNumber", PaperInfo.VendorNumber, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("VendorName", PaperInfo.VendorName, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("VendorRFC", PaperInfo.VendorRFC, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CfdiDocumentType", PaperInfo.CfdiDocumentType, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CfdiUUID", PaperInfo.CfdiUUID, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CfdiMontoTotal", PaperInfo.CfdiMontoTotal.ToString(), ModEnums.FieldType.clsNumeric));
                    lstFields.Add(new CLS_FieldValues("CfdiMoneda", PaperInfo.CfdiMoneda, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CfdiTipodecambio", PaperInfo.CfdiTipodeCambio.ToString(), ModEnums.FieldType.clsNumeric));
                    lstFields.Add(new CLS_FieldValues("fdiTaxCode", PaperInfo.CfdiTaxCode.ToString(), ModEnums.FieldType.clsNumeric));
                    lstFields.Add(new CLS_FieldValues("CfdiPaymentTerms", PaperInfo.CfdiPaymentTerms, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CfdiNumRegistroSAP", PaperInfo.CfdiNumRegistroSAP, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CfdiFechaRegistroSAP", PaperInfo.CfdiFechaRegistroSAP.ToString(), ModEnums.FieldType.clsDatetime));
                    lstFields.Add(new CLS_FieldValues("PaymentBanckName", PaperInfo.PaymentBanckName, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("PaymentUUID", PaperInfo.PaymentUUID, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("PaymentMontoTotal", PaperInfo.PaymentMontoTotal.ToString(), ModEnums.FieldType.clsNumeric));
                    lstFields.Add(new CLS_FieldValues("PaymentMoneda", PaperInfo.PaymentMoneda, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("PaymentTipodeCambio", PaperInfo.PaymentTipodeCambio.ToString(), ModEnums.FieldType.clsNumeric));
                    lstFields.Add(new CLS_FieldValues("PaymentNumRegistroSAP", PaperInfo.PaymentNumRegistroSAP, ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("PaymentFechaRegistroSAP", PaperInfo.PaymentFechaRegistroSAP.ToString(), ModEnums.FieldType.clsDatetime));
                    lstFields.Add(new CLS_FieldValues("ProfitCenter", PaperInfo.ProfitCenter.ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("InvoiceDocNum", PaperInfo.InvoiceDocNum.ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("MotivoCambio", PaperInfo.MotivoCambio.ToString(), ModEnums.FieldType.clsVarChar));
                    /*Obtuve mi tabla*/
                    CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                    objMaestra.ConnectionString = ConnectionString;
                    HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        // The Id normally comes from NUM_DOC through GetEntityObject, so an entity
                        // built by hand must have its Id set to the record's NUM_DOC before
                        // calling.
                        return Functions.UpdateinBook(BookName, lstFields, null, PaperInfo.Id, ConnectionString);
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
        /// Row-based counterpart of Update that takes the record key separately, since the row
        /// carries no NUM_DOC mapping. The row must hold all 31 named columns. A null row or a
        /// missing table returns 0, not the int.MinValue that the entity overload returns.
        /// </summary>
        public int Update(DataRow nRow, int Id)
        {
            try
            {
                if (nRow != null)
                {
                    List<CLS_FieldValues> lstFields = new List<CLS_FieldValues>();
                    lstFields.Add(new CLS_FieldValues("DocumentCode", nRow["DocumentCode"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("ReceptionDate", nRow["ReceptionDate"].ToString(), ModEnums.FieldType.clsDatetime));
                    lstFields.Add(new CLS_FieldValues("BatchNumber", nRow["BatchNumber"].ToString(), ModEnums.FieldType.clsNumeric));
                    lstFields.Add(new CLS_FieldValues("CompanyCode", nRow["CompanyCode"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CompanyName", nRow["CompanyName"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CompanyRFC", nRow["CompanyRFC"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CustomerNumber", nRow["CustomerNumber"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CustomerName", nRow["CustomerName"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CustomerRFC", nRow["CustomerRFC"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("VendorNumber", nRow["VendorNumber"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("VendorName", nRow["VendorName"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("VendorRFC", nRow["VendorRFC"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CfdiDocumentType", nRow["CfdiDocumentType"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CfdiUUID", nRow["CfdiUUID"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CfdiMontoTotal", nRow["CfdiMontoTotal"].ToString(), ModEnums.FieldType.clsNumeric));
                    lstFields.Add(new CLS_FieldValues("CfdiMoneda", nRow["CfdiMoneda"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CfdiTipodecambio", nRow["CfdiTipodecambio"].ToString(), ModEnums.FieldType.clsNumeric));
                    lstFields.Add(new CLS_FieldValues("fdiTaxCode", nRow["fdiTaxCode"].ToString(), ModEnums.FieldType.clsNumeric));
                    lstFields.Add(new CLS_FieldValues("CfdiPaymentTerms", nRow["CfdiPaymentTerms"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CfdiNumRegistroSAP", nRow["CfdiNumRegistroSAP"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("CfdiFechaRegistroSAP", nRow["CfdiFechaRegistroSAP"].ToString(), ModEnums.FieldType.clsDatetime));
                    lstFields.Add(new CLS_FieldValues("PaymentBanckName", nRow["PaymentBanckName"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("PaymentUUID", nRow["PaymentUUID"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("PaymentMontoTotal", nRow["PaymentMontoTotal"].ToString(), ModEnums.FieldType.clsNumeric));
                    lstFields.Add(new CLS_FieldValues("PaymentMoneda", nRow["PaymentMoneda"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("PaymentTipodeCambio", nRow["PaymentTipodeCambio"].ToString(), ModEnums.FieldType.clsNumeric));
                    lstFields.Add(new CLS_FieldValues("PaymentNumRegistroSAP", nRow["PaymentNumRegistroSAP"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("PaymentFechaRegistroSAP", nRow["PaymentFechaRegistroSAP"].ToString(), ModEnums.FieldType.clsDatetime));
                    lstFields.Add(new CLS_FieldValues("ProfitCenter", nRow["ProfitCenter"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("InvoiceDocNum", nRow["InvoiceDocNum"].ToString(), ModEnums.FieldType.clsVarChar));
                    lstFields.Add(new CLS_FieldValues("MotivoCambio", nRow["MotivoCambio"].ToString(), ModEnums.FieldType.clsVarChar));
                    /*Obtuve mi tabla*/
                    CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                    objMaestra.ConnectionString = ConnectionString;
                    HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                    if (!string.IsNullOrEmpty(HeaderTableName))
                        return Functions.UpdateinBook(BookName, lstFields, null, Id, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }
        /*Marca como eliminado un registro (NUM_DOC negativo) en base a clave unica*/
        public int Delete(int id)
        {
            try
            {
                CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                objMaestra.ConnectionString = ConnectionString;
                HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // Soft delete that multiplies NUM_DOC by -1. For example, record 15 becomes
                    // -15, which every num_doc > 0 filter here then skips. A second Delete(15)
                    // matches nothing, while Delete(-15) would turn it back into 15.
                    string strSql = string.Format("UPDATE {0} SET NUM_DOC = (NUM_DOC * -1) WHERE NUM_DOC = {1};", HeaderTableName, id);
                    // The returned value is whatever SqlHelper.ExecuteScalar yields for an UPDATE
                    // statement converted to int. It is not a row count computed here.
                    return Convert.ToInt32(SqlHelper.ExecuteScalar(strSql, ConnectionString));
                }
                // int.MinValue marks that the book's header table could not be resolved.
                return int.MinValue;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Removes every row of the header table with no WHERE clause, including soft-deleted rows
        /// with negative NUM_DOC. A missing table returns int.MinValue.
        /// </summary>
        public int VaciarTemp()
        {
            try
            {
                CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                objMaestra.ConnectionString = ConnectionString;
                HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    string strSql = string.Format("DELETE FROM {0};", HeaderTableName);
                    return Convert.ToInt32(SqlHelper.ExecuteScalar(strSql, ConnectionString));
                }
                return int.MinValue;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Looks for a record matching a document code, both UUIDs and both totals. Because the
        /// UUIDs are compared through isnull(...,''), passing an empty string matches a NULL
        /// column. It returns the converted ExecuteScalar result, or int.MinValue when the table is
        /// missing.
        /// </summary>
        public int VerificarUUID(string DocCode, string CFDIUUID, string PAYMENTUUID, decimal CFDITotal, decimal PaymentTotal)
        {
            try
            {
                CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                objMaestra.ConnectionString = ConnectionString;
                HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // The two decimal totals are written unquoted with string.Format's
                    // current-culture text, so 1500.75 appears as 1500.75 where the decimal
                    // separator is a period and as 1500,75 where it is a comma. There is no
                    // num_doc > 0 filter here, so soft-deleted rows also match.
                    string strSql = string.Format("SELECT * FROM {0} WHERE isnull(CFDIUUID,'')='{1}' AND isnull(PAYMENTUUID,'')='{2}' and CFDIMontoTotal={3} and PaymentMontoTotal={4} and DocumentCode='{5}';", HeaderTableName, EscapeSql(CFDIUUID), EscapeSql(PAYMENTUUID), CFDITotal, PaymentTotal, EscapeSql(DocCode));
                    return Convert.ToInt32(SqlHelper.ExecuteScalar(strSql, ConnectionString));
                }
                return int.MinValue;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Loads one worksheet into a DataSet in two passes. Excel Interop opens the workbook only
        /// to read its sheet names, then the ACE OLE DB provider reads the data. The Interop steps
        /// sit outside the try block, so their exceptions reach the caller directly.
        /// </summary>
        public DataSet CargarExcel(string FileName)
        {
            string excelSheet = "";
            string excelSheetName = "";

            OleDbConnection excelObj = null;
            DataSet excelSetHijos = null;
            OleDbDataAdapter excelAdapterHijos = null;

            Microsoft.Office.Interop.Excel.Application Excel = new Microsoft.Office.Interop.Excel.Application();
            var wb = Excel.Workbooks.Open(FileName, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing, Type.Missing);

            // Each pass overwrites both variables, so only the last sheet in the workbook is the
            // one that gets loaded. A workbook with no sheets leaves the query empty, and the Fill
            // below then fails into the message box.
            foreach (Microsoft.Office.Interop.Excel.Worksheet Sheet in wb.Sheets)
            {
                // OLE DB addresses a whole sheet as its name followed by $ in brackets. For
                // example, a sheet named Datos is read with Select * from [Datos$].
                excelSheet = "Select * from [" + Sheet.Name + "$]";
                excelSheetName = Sheet.Name;
            }
            // The workbook is closed without saving and Excel is quit before the OLE DB connection
            // opens the same file.
            wb.Close(false);
            Excel.Quit();
            // The file path is placed inside single quotes in the connection string, and Extended
            // Properties selects the Excel 12.0 format.
            var connectionString = "provider=Microsoft.ACE.OLEDB.12.0;Data Source='" + FileName + "';" +
                      "Extended Properties=Excel 12.0;";

            try
            {
                excelObj = new OleDbConnection(connectionString);
                excelObj.Open();

                excelAdapterHijos = new OleDbDataAdapter(excelSheet, excelObj);
                excelSetHijos = new DataSet();
                // The resulting table in the DataSet is named after the sheet, without the $
                // suffix.
                excelAdapterHijos.Fill(excelSetHijos, excelSheetName);

                excelObj.Close();
            }
            catch (Exception exception)
            {
                // Errors are reported to the user rather than thrown. The method then returns null
                // if the connection failed to open, or an empty or partly filled DataSet if Fill
                // failed.
                MessageBox.Show("Error, Verificar el archivo o el nombre de la hoja", exception.Message);
            }
            finally
            {
                if (excelObj != null)
                {
                    // Closing an OleDbConnection that the try block already closed does nothing,
                    // so this only matters when an exception skipped that first Close.
                    excelObj.Close();
                }
            }
            return excelSetHijos;
        }
        /// <summary>
        /// Reads the active sheet of a workbook opened read-only into a DataTable of string
        /// columns. Row 1 supplies the column names, and each following row becomes a data row.
        /// Every failure is rethrown as a plain Exception with the original message.
        /// </summary>
        public DataTable ConvertToDataTable(string path)
        {
            DataTable tbl = null;
            Microsoft.Office.Interop.Excel.Application Excel = null;
            try
            {
                tbl = new DataTable();
                Excel = new Microsoft.Office.Interop.Excel.Application();
                // The third argument opens the workbook read-only; the others are positional
                // Workbooks.Open options.
                var wb = Excel.Workbooks.Open(path, 0, true, 5, "", "", true, Microsoft.Office.Interop.Excel.XlPlatform.xlWindows, "\t", false, false, 0, true, 1, 0);
                var ws = (Microsoft.Office.Interop.Excel.Worksheet)wb.ActiveSheet;
                int index = 1;
                // Headers are read left to right until the first empty cell, leaving index one
                // past the last column. For example, headers in A1:C1 give three columns and index
                // = 4. Two identical header texts make Columns.Add throw a DuplicateNameException.
                while ((ws.Cells[1, index] as Microsoft.Office.Interop.Excel.Range).Value2 != null)
                {
                    tbl.Columns.Add(Convert.ToString((ws.Cells[1, index] as Microsoft.Office.Interop.Excel.Range).Value2));
                    index++;
                }
                int StartRow = 1;
                int ActualRow = StartRow;
                int ActualCell;
                DataRow row;
                // Data rows end at the first row whose column A is empty, so rows below a blank in
                // column A are never read, even if they have other data.
                while ((ws.Cells[ActualRow + 1, 1] as Microsoft.Office.Interop.Excel.Range).Value2 != null)
                {
                    row = tbl.NewRow();
                    for (ActualCell = 1; ActualCell < index; ActualCell++)
                    {
                        // Each cell's Value2 is stored as text: empty cells become empty strings,
                        // and dates arrive as their numeric serial value because Value2 does not
                        // return dates.
                        row[ActualCell - 1] = Convert.ToString((ws.Cells[ActualRow + 1, ActualCell] as Microsoft.Office.Interop.Excel.Range).Value2);
                    }
                    tbl.Rows.Add(row);
                    ActualRow++;
                }
                // The finally block closes workbooks again and quits Excel on success and failure
                // alike, whenever the Excel application object was created.
                Excel.Workbooks.Close();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            finally
            {
                if (Excel != null)
                {
                    Excel.Workbooks.Close();
                    Excel.Quit();
                }
            }
            return tbl;
        }
        /// <summary>
        /// Runs a SQL script stored in the project resources after rewriting its placeholders to
        /// the physical tables of the related-document and payment books. String.Replace changes
        /// every occurrence, so any other text in the script containing DocRel or PagosPago is
        /// rewritten as well.
        /// </summary>
        public void CorreccionDocRel()
        {
            CLS_MAESTRA objMaestra = new CLS_MAESTRA();
            string Headertable1 = objMaestra.GetHeaderTableName("ComplementosPagosDoctoRelacionadoSAT");
            string PagoTable = objMaestra.GetHeaderTableName("ComplementosPagosPagoSAT");
            string strsql = "";
            strsql = Resources.scr_CorreccionDuplicadosDocRel.Replace("DocRel", Headertable1);
            strsql = strsql.Replace("PagosPago", PagoTable);
            SqlHelper.ExecuteNonQuery(strsql, ConnectionString);

        }
        /// <summary>
        /// Removes duplicated related-document rows for payments whose OperacionIdSAT appears more
        /// than once in the payment table. It rebuilds, from each payment's stored XML, the list of
        /// related-document NUM_DOC values to keep, then deletes the other related-document rows of
        /// those operations in a single DELETE.
        /// </summary>
        public void FnCorregirDuplicidadDocRel()
        {
            try
            {
                // Columns are later addressed by position: 0 is the payment num_doc, 1 the
                // document UUID, 2 the operation id, 3 the payment amount, 4 the amount paid on
                // the document and 5 the related-document NUM_DOC to keep. Reordering these
                // columns would break every dr1[n] access.
                DataTable dtDocRel = new DataTable();
                dtDocRel.Columns.Add("ID");
                dtDocRel.Columns.Add("UUID");
                dtDocRel.Columns.Add("OperacionID");
                dtDocRel.Columns.Add("Monto");
                dtDocRel.Columns.Add("MondoDoc");
                dtDocRel.Columns.Add("NUMDOC_D");
                CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                objMaestra.ConnectionString = ConnectionString;
                var Headertable1 = objMaestra.GetHeaderTableName("ComplementosPagosDoctoRelacionadoSAT");
                var Pagostablename = objMaestra.GetHeaderTableName("ComplementosPagosPagoSAT");
                var XmlTableName = objMaestra.GetHeaderTableName("gMaestraSAT");
                string strsql = "";
                // Only the payment table name is checked; the related-document and XML table names
                // are used as resolved.
                if (!string.IsNullOrEmpty(Pagostablename))
                {
                    // Related-document rows whose payment shares its OperacionIdSAT with another
                    // payment. The join links DR.OperacionIdSAT to the payment's NUM_DOC, which is
                    // why DR.OperacionIdSAT is matched later against a payment num_doc.
                    strsql = string.Format("SELECT DR.NUM_DOC,DR.OperacionIdSAT,DR.IdDocumentoSAT,DR.ImpPagadoSAT FROM {0} DR LEFT OUTER JOIN {1} PP ON PP.NUM_DOC = DR.OperacionIdSAT WHERE PP.OperacionIdSAT  in (select OperacionIdSAT from {1} group by OperacionIdSAT having(count(OperacionIdSAT))>1)", Headertable1, Pagostablename);
                    DataTable dt = SqlHelper.ExecuteDatatable(strsql, ConnectionString);

                    // Each duplicated OperacionIdSAT is used below as the NUM_DOC of a record in
                    // the XML table, linking the duplicated payments back to the XML they were
                    // read from.
                    strsql = string.Format("select OperacionIdSAT from {0} group by OperacionIdSAT having(count(OperacionIdSAT))>1", Pagostablename);
                    DataTable dtNumdoc = SqlHelper.ExecuteDatatable(strsql, ConnectionString);

                    // The duplicated payment rows with their amounts, searched in memory below to
                    // find the payment num_doc for each Pago element of the XML.
                    strsql = string.Format("select num_doc,MontoSAT,OperacionIdSAT from {0} where OperacionIdSAT in (select OperacionIdSAT from {0} group by OperacionIdSAT having(count(OperacionIdSAT))>1)", Pagostablename);
                    DataTable dtPago = SqlHelper.ExecuteDatatable(strsql, ConnectionString);

                    foreach (DataRow r in dtNumdoc.Rows)
                    {
                        strsql = string.Format("select NUM_DOC,XmlSAT from {0} where NUM_DOC='{1}'", XmlTableName, r["OperacionIdSAT"].ToString());
                        DataTable dtXMl = SqlHelper.ExecuteDatatable(strsql, ConnectionString);
                        foreach (DataRow r1 in dtXMl.Rows)
                        {
                            string strXML = r1["XmlSAT"].ToString().Trim();
                            // The temporary file name joins hour, minute and second without
                            // padding. For example, a time of 9:05:07 gives xmltmp957.xml. The
                            // file is deleted once read, so the next record can reuse the name.
                            string xml = System.DateTime.Now.Hour.ToString() + System.DateTime.Now.Minute.ToString() + System.DateTime.Now.Second.ToString();

                            // Whitespace between tags is collapsed before ReadXml. For example, a
                            // closing tag, a line break with indentation and the next opening tag
                            // become adjacent as "><".
                            strXML = System.Text.RegularExpressions.Regex.Replace(strXML, ">\\s+<", "><");

                            // The eFactTMP folder under the startup path must already exist here,
                            // since this method does not create it.
                            StreamWriter sw = new StreamWriter(Path.Combine(Application.StartupPath + "\\eFactTMP\\", string.Format("{0}{1}.xml", "xmltmp", xml)));
                            sw.Write(strXML);
                            sw.Close();
                            string ruta = Path.Combine(Application.StartupPath + "\\eFactTMP\\", string.Format("{0}{1}.xml", "xmltmp", xml));
                            DataSet ds = new DataSet();
                            // ReadXml infers a table per repeated element, so Pago and
                            // DoctoRelacionado become tables whose rows share a Pago_id value that
                            // ties each related document to its payment.
                            ds.ReadXml(ruta);

                            int cont = 0;
                            if (ds != null && ds.Tables.Contains("Pago") && ds.Tables["Pago"].Rows.Count > 0)
                            {
                                foreach (DataRow dr in ds.Tables["Pago"].Rows)
                                {
                                    // A fresh keep-row is started for each Pago element and gets
                                    // its amount and operation id before the document loop.
                                    // Documents of other payments are skipped by the Pago_id
                                    // comparisons.
                                    DataRow dr1 = dtDocRel.NewRow();
                                    if (ds.Tables["Pago"].Columns.Contains("Monto"))
                                    {
                                        dr1[3] = dr["Monto"].ToString();
                                    }
                                    dr1[2] = r1["NUM_DOC"].ToString();
                                    if (ds != null && ds.Tables.Contains("DoctoRelacionado") && ds.Tables["DoctoRelacionado"].Rows.Count > 0)
                                    {
                                        foreach (DataRow dr2 in ds.Tables["DoctoRelacionado"].Rows)
                                        {
                                            // After the first document of a payment is added, dr1
                                            // is a new empty row, so for the second and later
                                            // documents the operation id and amount are copied
                                            // again. For example, a payment with two documents
                                            // produces two keep-rows, both carrying its Monto.
                                            if (cont > 0 && dr["Pago_id"].ToString() == dr2["Pago_id"].ToString())
                                            {
                                                dr1[2] = r1["NUM_DOC"].ToString();
                                                dr1[3] = dr["Monto"].ToString();
                                            }
                                            if (ds.Tables["DoctoRelacionado"].Columns.Contains("IdDocumento"))
                                            {
                                                if (dr["Pago_id"].ToString() == dr2["Pago_id"].ToString())
                                                {
                                                    dr1[1] = dr2["IdDocumento"].ToString();
                                                }
                                            }
                                            if (ds.Tables["DoctoRelacionado"].Columns.Contains("ImpPagado"))
                                            {
                                                if (dr["Pago_id"].ToString() == dr2["Pago_id"].ToString())
                                                {
                                                    dr1[4] = dr2["ImpPagado"].ToString();
                                                    // Finds the payment num_doc by amount and operation
                                                    // id among the duplicated payments. When no row
                                                    // matches, dr1[0] stays empty, and the next lookup
                                                    // searches for an empty OperacionIdSAT.
                                                    DataRow[] fil1 = dtPago.Select(string.Format("MontoSAT='{0}' and OperacionIdSAT='{1}'", dr["Monto"].ToString(), r1["NUM_DOC"].ToString()));
                                                    if (fil1.Length > 0)
                                                    {
                                                        dr1[0] = fil1[0][0].ToString();
                                                    }
                                                    // Finds the related-document row by amount paid,
                                                    // owning payment num_doc and document UUID. Its
                                                    // NUM_DOC goes into column 5, which is the value the
                                                    // final DELETE keeps.
                                                    DataRow[] fil2 = dt.Select(string.Format("ImpPagadoSAT='{0}' and OperacionIdSAT='{1}' and IdDocumentoSAT='{2}'", dr2["ImpPagado"].ToString(), dr1[0].ToString(), dr2["IdDocumento"].ToString()));
                                                    if (fil2.Length > 0)
                                                    {
                                                        dr1[5] = fil2[0][0].ToString();
                                                    }
                                                }
                                            }
                                            if (dr["Pago_id"].ToString() == dr2["Pago_id"].ToString())
                                            {
                                                // A keep-row is committed only when the document
                                                // belongs to the current Pago, and cont counts how
                                                // many were committed for it.
                                                dtDocRel.Rows.Add(dr1);
                                                dr1 = dtDocRel.NewRow();
                                                cont++;
                                            }
                                        }
                                    }
                                    cont = 0;
                                }
                            }
                            // Each temporary XML file is deleted after it is parsed, before the
                            // next record is written.
                            File.Delete(ruta);
                        }
                    }
                    string strId = string.Empty;
                    string strIdMD = string.Empty;
                    // Builds a comma-separated list of the duplicated operation ids, skipping
                    // empty values. For example, ids 10 and 11 give the text 10,11.
                    foreach (DataRow r in dtNumdoc.Rows)
                    {
                        if (string.IsNullOrEmpty(strIdMD))
                        {
                            if (!string.IsNullOrEmpty(r[0].ToString()))
                            {
                                strIdMD = r[0].ToString();
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(r[0].ToString()))
                            {
                                strIdMD = strIdMD + "," + r[0].ToString();
                            }
                        }
                    }
                    // Builds the comma-separated keep list from column 5, so keep-rows whose
                    // related-document lookup found nothing are left out.
                    foreach (DataRow dr1 in dtDocRel.Rows)
                    {
                        if (string.IsNullOrEmpty(strId))
                        {
                            if (!string.IsNullOrEmpty(dr1[5].ToString()))
                            {
                                strId = dr1[5].ToString();
                            }
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(dr1[5].ToString()))
                            {
                                strId = strId + "," + dr1[5].ToString();
                            }
                        }
                    }
                    // The delete runs only when both lists are non-empty, so an operation with no
                    // resolved keep-row leaves its related documents untouched.
                    if (!string.IsNullOrEmpty(strId) && !string.IsNullOrEmpty(strIdMD))
                    {
                        // The assembled statement deletes the related-document rows of the listed
                        // operations except the kept ones. For example, with operation ids 10,11
                        // and keep ids 501,502 it ends with IN (10,11) AND DC.NUM_DOC NOT IN
                        // (501,502)). Both lists are inserted unquoted, so their values must be
                        // numeric text.
                        strsql = string.Format("DELETE FROM {0} WHERE NUM_DOC IN (", Headertable1);
                        strsql += string.Format("SELECT DC.NUM_DOC from {0} DC LEFT OUTER JOIN {1} PP ", Headertable1, Pagostablename);
                        strsql += string.Format("ON PP.NUM_DOC=DC.OperacionIdSAT WHERE PP.OperacionIdSAT IN ({0}) AND DC.NUM_DOC NOT IN ({1}))", strIdMD, strId);
                        SqlHelper.ExecuteScalar(strsql, ConnectionString);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Returns the template rows of the book named by the argument rather than BookName,
        /// skipping soft-deleted rows. A missing table yields an empty DataTable, not null, and the
        /// book's table must have every column named in the SELECT.
        /// </summary>
        public DataTable GetTempletePaper(string BookNameTempletes)
        {
            DataTable objLog = new DataTable();
            try
            {
                CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                objMaestra.ConnectionString = ConnectionString;
                HeaderTableName = objMaestra.GetHeaderTableName(BookNameTempletes);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    string strSql = string.Format("SELECT NUM_DOC,name,EmailSender,DisplayName,Subject,Body,ProgramSec,IdSec,SendViaWebService FROM {0} where NUM_DOC>0;", HeaderTableName);
                    return objLog = SqlHelper.ExecuteDatatable(strSql, ConnectionString);
                }
                else { return objLog; }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Soft-deletes, by negating NUM_DOC, every live record with the given document code whose
        /// CfdiFechaRegistroSAP falls in the inclusive range. It returns the ExecuteNonQuery
        /// result, or 0 when the table cannot be resolved.
        /// </summary>
        public int EliminarSAPbyIntervalosDocumentCode(string FechaInicial, string FechaFinal, string DocumentoCode)
        {

            string strSQL = string.Empty;
            int Result = 0;
            try
            {
                CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                objMaestra.ConnectionString = ConnectionString;
                HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // The date bounds are passed as quoted text, so they must be in a format SQL
                    // Server can convert. A date-only upper bound means midnight, so same-day
                    // records later than midnight fall outside the range.
                    strSQL = string.Format("UPDATE {0} SET NUM_DOC= (NUM_DOC *-1) WHERE  NUM_DOC IN (select NUM_DOC from {0} where (num_doc >0) AND DocumentCode ='{1}' and  CfdiFechaRegistroSAP BETWEEN '{2}' and '{3}')", HeaderTableName, EscapeSql(DocumentoCode), EscapeSql(FechaInicial), EscapeSql(FechaFinal));
                    return Result = SqlHelper.ExecuteNonQuery(strSQL, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            return 0;
        }
        /// <summary>
        /// Returns the live records of one document code in a CfdiFechaRegistroSAP range, with a
        /// single RFC and Nombre column and a signed total. A missing table returns an empty
        /// DataTable.
        /// </summary>
        public DataTable GetSAPbyIntervalosDocumentCode(string FechaInicial, string FechaFinal, string DocumentoCode)
        {
            DataTable objLog = new DataTable();
            string strSQL = string.Empty;
            try
            {
                CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                objMaestra.ConnectionString = ConnectionString;
                HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // For codes other than ZR, RFC and name come from the customer when the code
                    // is AR and from the vendor otherwise. The total is negated for AP or ZR with
                    // type KG, and for AR or ZR with type DG. For example, an AP row of type KG
                    // with total 1000 returns -1000, while an AR row of type KG returns 1000.
                    if (DocumentoCode != "ZR")
                    {
                        strSQL = string.Format("select DocumentCode,CompanyRFC,CompanyName,case when ((DocumentCode = 'AR')) then CustomerRFC else vendorRFC end as RFC,case when ((DocumentCode = 'AR')) then CustomerName else Vendorname end as Nombre,CfdiUUID,case when ((DocumentCode='AP')OR(DocumentCode='ZR')) AND CFDIDocumentType='KG' then (CfdiMontoTotal * -1) when ((DocumentCode='AR')OR(DocumentCode='ZR')) AND CFDIDocumentType='DG' then (CfdiMontoTotal * -1) else CfdiMontoTotal end CfdiMontoTotal ,CfdiMoneda,CfdiTipodecambio,CfdiNumRegistroSAP,CfdiFechaRegistroSAP from {1} where (num_doc >0) AND DocumentCode ='{0}' and  CfdiFechaRegistroSAP BETWEEN '{2}' and '{3}'",
                       EscapeSql(DocumentoCode), HeaderTableName, EscapeSql(FechaInicial), EscapeSql(FechaFinal));
                    }
                    else
                    {
                        // For ZR the customer RFC and name are used when the customer RFC or name
                        // is non-empty, and the vendor's otherwise. A ZR row has its total negated
                        // for type KG or DG.
                        strSQL = string.Format("select DocumentCode,CompanyRFC,CompanyName,case when ((DocumentCode = 'ZR')and(isnull(CustomerRFC,'') <> '')) then CustomerRFC else vendorRFC end as RFC,case when ((DocumentCode = 'ZR')and(isnull(CustomerName,'') <> '')) then CustomerName else Vendorname end as Nombre,CfdiUUID,case when ((DocumentCode='AP')OR(DocumentCode='ZR')) AND CFDIDocumentType='KG' then (CfdiMontoTotal * -1) when ((DocumentCode='AR')OR(DocumentCode='ZR')) AND CFDIDocumentType='DG' then (CfdiMontoTotal * -1) else CfdiMontoTotal end CfdiMontoTotal ,CfdiMoneda,CfdiTipodecambio,CfdiNumRegistroSAP,CfdiFechaRegistroSAP from {1} where (num_doc >0) AND DocumentCode ='{0}' and  CfdiFechaRegistroSAP BETWEEN '{2}' and '{3}'",
                       EscapeSql(DocumentoCode), HeaderTableName, EscapeSql(FechaInicial), EscapeSql(FechaFinal));
                    }
                    return objLog = SqlHelper.ExecuteDatatable(strSQL, ConnectionString);
                }
                else
                    return objLog;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// For each payment-type XML record created in the given year and month, finds the matching
        /// payment row and points every matching related-document row at it through OperacionIdSat.
        /// It returns 1 on every path that does not throw, including when no record matches.
        /// </summary>
        public int CorregirDocumentosRelacionados(int yyyy, int mm)
        {
            try
            {
                DataTable dt = new DataTable();
                DataTable dt1 = new DataTable();
                DataTable dt2 = new DataTable();

                CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                objMaestra.ConnectionString = ConnectionString;
                var Headertable1 = objMaestra.GetHeaderTableName("ComplementosPagosDoctoRelacionadoSAT");
                var Pagostablename = objMaestra.GetHeaderTableName("ComplementosPagosPagoSAT");
                var XmlTableName = objMaestra.GetHeaderTableName("gMaestraSAT");

                // Filters on fha_alta by calendar year and month numbers, skipping soft-deleted
                // records and empty XML.
                string strsql = string.Format("select num_doc,xmlsat from {0} where tipocomprobantesat='pago' and  year(fha_alta)={1} and month(fha_alta)={2} and num_doc>0 and isnull(XmlSAT,'')<>''", XmlTableName, yyyy, mm);
                dt = SqlHelper.ExecuteDatatable(strsql, ConnectionString);
                string ruta = string.Empty;
                if (dt.Rows.Count > 0)
                {
                    foreach (DataRow drx in dt.Rows)
                    {
                        // The eFactTMP1 folder is created on demand before each record, and one
                        // temporary file per record is written into it.
                        if (!Directory.Exists(Path.Combine(Application.StartupPath + "\\eFactTMP1\\")))
                        {
                            Directory.CreateDirectory(Path.Combine(Application.StartupPath + "\\eFactTMP1\\"));
                        }
                        string strXML = drx["XmlSAT"].ToString().Trim();

                        // The file name uses unpadded hour, minute and second. For example, a time
                        // of 9:05:07 gives xmltmp957.xml, and each file is deleted after
                        // processing.
                        var xml = "xmltmp" + System.DateTime.Now.Hour.ToString() + System.DateTime.Now.Minute.ToString() + System.DateTime.Now.Second.ToString();

                        ruta = Path.Combine(Application.StartupPath + "\\eFactTMP1\\" + "", string.Format("{0}.{1}", xml, "xml"));

                        strXML = System.Text.RegularExpressions.Regex.Replace(strXML, ">\\s+<", "><");


                        StreamWriter sw = new StreamWriter(ruta);
                        sw.Write(strXML);
                        sw.Close();
                        DataSet ds = new DataSet();
                        ds.ReadXml(ruta);
                        var Idpago = string.Empty;
                        if (ds != null && ds.Tables.Contains("Pago") && ds.Tables["Pago"].Rows.Count > 0)
                        {
                            foreach (DataRow dr in ds.Tables["Pago"].Rows)
                            {
                                // Every payment attribute defaults to an empty string when the XML
                                // lacks it, and the query below compares that empty string against
                                // the stored column.
                                var FormaDePagoP = string.Empty;//FormaDePagoP
                                var MonedaP = string.Empty;//MonedaP
                                var TipoCambioP = string.Empty;//TipoCambioP
                                var Monto = string.Empty;//Monto
                                var RfcEmisorCtaOrd = string.Empty;//RfcEmisorCtaOrd
                                var NomBancoOrdExt = string.Empty;//NomBancoOrdExt
                                var CtaOrdenante = string.Empty;//CtaOrdenante
                                var RfcEmisorCtaBen = string.Empty;//RfcEmisorCtaBen
                                var CtaBeneficiario = string.Empty;//CtaBeneficiario
                                var TipoCadPago = string.Empty;//TipoCadPago
                                var CertPago = string.Empty;//CertPago
                                var CadPago = string.Empty;//CadPago
                                var FechaPago = default(DateTime);//FechaPago

                                if (ds.Tables["Pago"].Columns.Contains("FormaDePagoP"))
                                {
                                    FormaDePagoP = dr["FormaDePagoP"].ToString();
                                }
                                if (ds.Tables["Pago"].Columns.Contains("MonedaP"))
                                {
                                    MonedaP = dr["MonedaP"].ToString();
                                }
                                if (ds.Tables["Pago"].Columns.Contains("TipoCambioP"))
                                {
                                    TipoCambioP = dr["TipoCambioP"].ToString();
                                }
                                if (ds.Tables["Pago"].Columns.Contains("Monto"))
                                {
                                    Monto = dr["Monto"].ToString();
                                }

                                if (ds.Tables["Pago"].Columns.Contains("RfcEmisorCtaOrd"))
                                {
                                    RfcEmisorCtaOrd = dr["RfcEmisorCtaOrd"].ToString();
                                }
                                if (ds.Tables["Pago"].Columns.Contains("NomBancoOrdExt"))
                                {
                                    NomBancoOrdExt = dr["NomBancoOrdExt"].ToString();
                                }
                                if (ds.Tables["Pago"].Columns.Contains("CtaOrdenante"))
                                {
                                    CtaOrdenante = dr["CtaOrdenante"].ToString();
                                }
                                if (ds.Tables["Pago"].Columns.Contains("RfcEmisorCtaBen"))
                                {
                                    RfcEmisorCtaBen = dr["RfcEmisorCtaBen"].ToString();
                                }
                                if (ds.Tables["Pago"].Columns.Contains("CtaBeneficiario"))
                                {
                                    CtaBeneficiario = dr["CtaBeneficiario"].ToString();
                                }
                                if (ds.Tables["Pago"].Columns.Contains("TipoCadPago"))
                                {
                                    TipoCadPago = dr["TipoCadPago"].ToString();
                                }
                                if (ds.Tables["Pago"].Columns.Contains("CertPago"))
                                {
                                    CertPago = dr["CertPago"].ToString();
                                }
                                if (ds.Tables["Pago"].Columns.Contains("CadPago"))
                                {
                                    CadPago = dr["CadPago"].ToString();
                                }

                                if (ds.Tables["Pago"].Columns.Contains("FechaPago"))
                                {
                                    // FechaPago is parsed from the XML text with the current
                                    // culture; without the attribute it stays DateTime.MinValue
                                    // and is formatted with the same pattern.
                                    FechaPago = Convert.ToDateTime(dr["FechaPago"]);
                                }
                                // Every attribute is compared as quoted text, including amounts
                                // and exchange rates, so the stored values must match the XML text
                                // exactly. The {6} slot receives an empty string, so
                                // NomBancoOrdExt does not take part in the match. The date uses an
                                // unpadded hour, so nine in the morning appears as 9:05:00.
                                strsql = string.Format("select num_doc from {0} where FormaDePagoPSAT='{1}' and MonedaPSAT='{2}' and TipoCambioPSAT='{3}' and MontoSAT='{4}' and RfcEmisorCtaOrdSAT='{5}' {6} and CtaOrdenanteSAT='{7}' and RfcEmisorCtaBenSAT='{8}' and CtaBeneficiarioSAT='{9}' and TipoCadPagoSAT='{10}' and CertPagoSAT='{11}' and CadPagoSAT='{12}' and FechaPagoSAT='{13}' AND OperacionIdSat={14}"
                                    , Pagostablename, EscapeSql(FormaDePagoP), EscapeSql(MonedaP), EscapeSql(TipoCambioP), EscapeSql(Monto), EscapeSql(RfcEmisorCtaOrd), "", EscapeSql(CtaOrdenante), EscapeSql(RfcEmisorCtaBen), EscapeSql(CtaBeneficiario), EscapeSql(TipoCadPago), EscapeSql(CertPago), EscapeSql(CadPago), FechaPago.ToString("yyyy-MM-dd H:mm:ss"), drx["NUM_DOC"]);
                                dt1 = SqlHelper.ExecuteDatatable(strsql, ConnectionString);

                                if (dt1 != null)
                                {
                                    if (dt1.Rows.Count > 0)
                                    {
                                        // The first matching payment's num_doc becomes the value
                                        // written into the related documents.
                                        var numdocpagos = dt1.Rows[0][0].ToString();
                                        if (ds != null && ds.Tables.Contains("DoctoRelacionado") && ds.Tables["DoctoRelacionado"].Rows.Count > 0)
                                        {
                                            foreach (DataRow dr1 in ds.Tables["DoctoRelacionado"].Rows)
                                            {
                                                // Related documents of other Pago elements are
                                                // skipped only when both tables carry Pago_id.
                                                // Otherwise every related document in the XML is
                                                // processed for each payment.
                                                if (ds.Tables["DoctoRelacionado"].Columns.Contains("Pago_id") && ds.Tables["Pago"].Columns.Contains("Pago_id") && dr["Pago_id"].ToString() != dr1["Pago_id"].ToString())
                                                {
                                                    continue;
                                                }
                                                var IdDocumento = string.Empty;//IdDocumento
                                                var Serie = string.Empty;//Serie
                                                var Folio = string.Empty;//Folio
                                                var MonedaDR = string.Empty;//MonedaDR
                                                var TipoCambioDR = string.Empty;//TipoCambioDR
                                                var MetodoDePagoDR = string.Empty;//MetodoDePagoDR
                                                var NumParcialidad = string.Empty;//NumParcialidad
                                                var ImpSaldoAnt = string.Empty;//ImpSaldoAnt
                                                var ImpPagado = string.Empty;//ImpPagado
                                                var ImpSaldoInsoluto = string.Empty;//ImpSaldoInsoluto


                                                if (ds.Tables["DoctoRelacionado"].Columns.Contains("IdDocumento"))
                                                {
                                                    IdDocumento = dr1["IdDocumento"].ToString();
                                                }
                                                if (ds.Tables["DoctoRelacionado"].Columns.Contains("Serie"))
                                                {
                                                    Serie = dr1["Serie"].ToString();
                                                }
                                                if (ds.Tables["DoctoRelacionado"].Columns.Contains("Folio"))
                                                {
                                                    Folio = dr1["Folio"].ToString();
                                                }

                                                if (ds.Tables["DoctoRelacionado"].Columns.Contains("MonedaDR"))
                                                {
                                                    MonedaDR = dr1["MonedaDR"].ToString();
                                                }
                                                if (ds.Tables["DoctoRelacionado"].Columns.Contains("TipoCambioDR"))
                                                {
                                                    TipoCambioDR = dr1["TipoCambioDR"].ToString();
                                                }
                                                if (ds.Tables["DoctoRelacionado"].Columns.Contains("MetodoDePagoDR"))
                                                {
                                                    MetodoDePagoDR = dr1["MetodoDePagoDR"].ToString();
                                                }
                                                if (ds.Tables["DoctoRelacionado"].Columns.Contains("NumParcialidad"))
                                                {
                                                    NumParcialidad = dr1["NumParcialidad"].ToString();
                                                }
                                                if (ds.Tables["DoctoRelacionado"].Columns.Contains("ImpSaldoAnt"))
                                                {
                                                    ImpSaldoAnt = dr1["ImpSaldoAnt"].ToString();
                                                }
                                                if (ds.Tables["DoctoRelacionado"].Columns.Contains("ImpPagado"))
                                                {
                                                    ImpPagado = dr1["ImpPagado"].ToString();
                                                }
                                                if (ds.Tables["DoctoRelacionado"].Columns.Contains("ImpSaldoInsoluto"))
                                                {
                                                    ImpSaldoInsoluto = dr1["ImpSaldoInsoluto"].ToString();
                                                }
                                                // Rewrites OperacionIdSat on related-document rows
                                                // that match all ten attributes as text and do not
                                                // already point at this payment. A rerun therefore
                                                // changes nothing for rows that were already
                                                // corrected.
                                                strsql = string.Format("update {0} set OperacionIdSat='{1}' where IdDocumentoSAT='{2}' and SerieSAT='{3}' and FolioSAT='{4}' and MonedaDRSAT='{5}' and TipoCambioDRSAT='{6}' and MetodoDePagoDRSAT='{7}' and NumParcialidadSAT='{8}' and ImpSaldoAntSAT='{9}' and ImpPagadoSAT='{10}' and ImpSaldoInsolutoSAT='{11}' and OperacionIdSAT<>{12}"
                                                    , Headertable1, numdocpagos, EscapeSql(IdDocumento), EscapeSql(Serie), EscapeSql(Folio), EscapeSql(MonedaDR), EscapeSql(TipoCambioDR), EscapeSql(MetodoDePagoDR), EscapeSql(NumParcialidad), EscapeSql(ImpSaldoAnt), EscapeSql(ImpPagado), EscapeSql(ImpSaldoInsoluto), numdocpagos);
                                                // dt1 now holds the update's result; numdocpagos was
                                                // copied out before, and the next Pago row assigns
                                                // dt1 again from its own select.
                                                dt1 = SqlHelper.ExecuteDatatable(strsql, ConnectionString);
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Errors deleting the temporary file are ignored so that one locked file
                        // does not stop the remaining records.
                        try
                        {
                            File.Delete(ruta);
                        }
                        catch
                        { }

                    }
                    try
                    {
                        // Directory.Delete without the recursive flag only removes an empty
                        // folder. Any failure, including leftover files, still returns 1.
                        Directory.Delete(Path.Combine(new[] { Application.StartupPath + "\\eFactTMP1\\" }));
                    }
                    catch
                    {
                        return 1;
                    }
                }


                return 1;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Creates four single-column indexes on the header table, each named idx_ followed by the
        /// table and column. For example, a table named T1 gets idx_T1_CfdiNumRegistroSAP. Each
        /// CREATE runs only when sysindexes has no index of that name. There is no try block, so
        /// errors keep their original type, and a missing table throws instead of returning a
        /// sentinel.
        /// </summary>
        public int CreateMaestraSAPIndex()
        {
            int Result;
            CLS_MAESTRA objMaestra = new CLS_MAESTRA();
            objMaestra.ConnectionString = ConnectionString;
            HeaderTableName = objMaestra.GetHeaderTableName(BookName);
            if (!string.IsNullOrEmpty(HeaderTableName))
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();

                sb.AppendLine(string.Format("IF NOT EXISTS (SELECT name FROM sysindexes WHERE name = 'idx_{0}_{1}')", HeaderTableName, "PaymentFechaRegistroSAP"));
                sb.AppendLine(string.Format("create index [idx_{0}_{1}] ON [dbo].[{0}] ([{1}])", HeaderTableName, "PaymentFechaRegistroSAP"));

                sb.AppendLine(string.Format("IF NOT EXISTS (SELECT name FROM sysindexes WHERE name = 'idx_{0}_{1}')", HeaderTableName, "PaymentNumRegistroSAP"));
                sb.AppendLine(string.Format("create index [idx_{0}_{1}] ON [dbo].[{0}] ([{1}])", HeaderTableName, "PaymentNumRegistroSAP"));

                sb.AppendLine(string.Format("IF NOT EXISTS (SELECT name FROM sysindexes WHERE name = 'idx_{0}_{1}')", HeaderTableName, "CfdiFechaRegistroSAP"));
                sb.AppendLine(string.Format("create index [idx_{0}_{1}] ON [dbo].[{0}] ([{1}])", HeaderTableName, "CfdiFechaRegistroSAP"));

                sb.AppendLine(string.Format("IF NOT EXISTS (SELECT name FROM sysindexes WHERE name = 'idx_{0}_{1}')", HeaderTableName, "CfdiNumRegistroSAP"));
                sb.AppendLine(string.Format("create index [idx_{0}_{1}] ON [dbo].[{0}] ([{1}])", HeaderTableName, "CfdiNumRegistroSAP"));
                return Result = SqlHelper.ExecuteNonQuery(sb.ToString(), ConnectionString);
            }

            else
            {
                throw new Exception(string.Format("No fue posible encontrar la tabla del book [{0}].", BookName));
            }
        }
        /// <summary>
        /// Returns the NUM_DOC of a live record matching both SAP registration numbers and the
        /// document code: 0 when none match, int.MinValue when the table is missing. The loop keeps
        /// the last row, so with rows 12 and 40 in that order it returns 40, and the query sets no
        /// order.
        /// </summary>
        public int VerificarUUID(string CfdiNumRegistroSAP, string DocumentCode, string PaymentNumRegistroSAP)
        {
            try
            {
                DataTable objLog = new DataTable();
                int Ok = 0;
                CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                objMaestra.ConnectionString = ConnectionString;
                HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    string strSql = string.Format("SELECT * FROM {0} WHERE CfdiNumRegistroSAP='{1}' AND DocumentCode='{2}' and PaymentNumRegistroSAP='{3}' and num_doc>0", HeaderTableName, EscapeSql(CfdiNumRegistroSAP), EscapeSql(DocumentCode), EscapeSql(PaymentNumRegistroSAP));
                    objLog = SqlHelper.ExecuteDatatable(strSql, ConnectionString);
                    if (objLog.Rows.Count > 0)
                    {
                        foreach (DataRow dr in objLog.Rows)
                        {
                            Ok = Convert.ToInt32(dr["NUM_DOC"]);
                        }
                        return Ok;
                    }
                    else
                        return 0;
                }
                return int.MinValue;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Same pattern as VerificarUUID for AP documents with a given payment registration number:
        /// the NUM_DOC of the last live match, 0 when none match, or int.MinValue without a table.
        /// </summary>
        public int VerificarDoctoPago39(string DoctoPago39)
        {
            try
            {
                DataTable objLog = new DataTable();
                int Ok = 0;
                CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                objMaestra.ConnectionString = ConnectionString;
                HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    string strSql = string.Format("SELECT * FROM {0} WHERE PaymentNumRegistroSAP='{1}' and DocumentCode='AP' and num_doc>0", HeaderTableName, EscapeSql(DoctoPago39));
                    objLog = SqlHelper.ExecuteDatatable(strSql, ConnectionString);
                    if (objLog.Rows.Count > 0)
                    {
                        foreach (DataRow dr in objLog.Rows)
                        {
                            Ok = Convert.ToInt32(dr["NUM_DOC"]);
                        }
                        return Ok;
                    }
                    else
                        return 0;
                }
                return int.MinValue;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Searches live AP records where the column named by Filtro equals NumRegistro. The column
        /// name is bracketed with any ] doubled, so a]b becomes [a]]b]. A missing table returns
        /// null.
        /// </summary>
        public DataTable SearchNumRegistroSAP(string NumRegistro, string Filtro)
        {
            try
            {
                DataTable objLog;
                CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                objMaestra.ConnectionString = ConnectionString;
                HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    string strSql = string.Format("SELECT * FROM {0} WHERE [{1}]='{2}' and DocumentCode='AP' and num_doc>0"
                        , HeaderTableName, Filtro == null ? Filtro : Filtro.Replace("]", "]]"), EscapeSql(NumRegistro));
                    objLog = SqlHelper.ExecuteDatatable(strSql, ConnectionString);
                    return objLog;
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Replaces the body of UTILfn_Split with ALTER, so the function must already exist in the
        /// database. The method returns 0 whenever the statement runs without error.
        /// </summary>
        public int Alter_UTILfn_Split()
        {
            try
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                int Result = 0;
                sb.AppendLine("ALTER function [dbo].[UTILfn_Split](@String nvarchar (max),@Delimiter nvarchar (10))");
                sb.AppendLine("returns @ValueTable table ([Value] nvarchar(max), [ID] int)");
                sb.AppendLine("begin");
                sb.AppendLine("declare @NextString nvarchar(max)");
                sb.AppendLine("declare @Pos int");
                sb.AppendLine("declare @NextPos int");
                sb.AppendLine("declare @CommaCheck nvarchar(1)");
                sb.AppendLine("declare @Cont int");
                sb.AppendLine("");
                sb.AppendLine("--Initialize");
                sb.AppendLine("set @NextString = ''");
                // @CommaCheck is set, but the trailing-delimiter test that used it is commented
                // out, so the delimiter is always appended. For example, a,b becomes a,b, and
                // yields (a,1),(b,2), while a,b, becomes a,b,, and adds a third row ('',3).
                sb.AppendLine("set @CommaCheck = right(@String,1) ");
                sb.AppendLine("");
                sb.AppendLine("--Check for trailing Comma, if not exists, INSERT");
                sb.AppendLine("--if (@CommaCheck <> @Delimiter )");
                sb.AppendLine("set @String = @String + @Delimiter");
                sb.AppendLine("SET @Cont = 1");
                sb.AppendLine("");
                sb.AppendLine("--Get position of first Comma");
                sb.AppendLine("set @Pos = charindex(@Delimiter,@String)");
                sb.AppendLine("set @NextPos = 1");
                sb.AppendLine("");
                sb.AppendLine("--Loop while there is still a comma in the String of levels");
                sb.AppendLine("while (@Pos <>  0)  ");
                sb.AppendLine("begin");
                sb.AppendLine("set @NextString = substring(@String,1,@Pos - 1)");
                sb.AppendLine("");
                sb.AppendLine("insert into @ValueTable ( [Value], [ID]) Values (@NextString, @Cont)");
                sb.AppendLine("");
                // The remainder starts one character past the delimiter's position, and @Cont
                // numbers the pieces from 1 in input order.
                sb.AppendLine("set @String = substring(@String,@Pos +1,len(@String))");
                sb.AppendLine("");
                sb.AppendLine("set @NextPos = @Pos");
                sb.AppendLine("set @Pos  = charindex(@Delimiter,@String)");
                sb.AppendLine("set @Cont = @Cont + 1");
                sb.AppendLine("End");
                sb.AppendLine("");
                sb.AppendLine("Return");
                sb.AppendLine("End");

                SqlHelper.ExecuteNonQuery(sb.ToString(), ConnectionString);

                return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Lists every object that INFORMATION_SCHEMA.TABLES reports outside the dbo schema, which
        /// includes views as well as tables.
        /// </summary>
        public DataTable getSchemaDistinct()
        {
            try
            {
                DataTable objLog;
                string strSql = string.Format(@"SELECT *  FROM Information_Schema.Tables where TABLE_SCHEMA <>'dbo'");
                objLog = SqlHelper.ExecuteDatatable(strSql, ConnectionString);
                return objLog;

            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Moves one object from the given schema into dbo with ALTER SCHEMA TRANSFER, doubling any
        /// ] in both names. The TABLE_SCHEMA and TABLE_NAME columns from getSchemaDistinct supply
        /// matching arguments.
        /// </summary>
        public int Cambiar_A_dbo(string SchemaOld, string Tabla)
        {
            try
            {
                string strSql = string.Format("ALTER SCHEMA [dbo] TRANSFER [{0}].[{1}]", SchemaOld == null ? SchemaOld : SchemaOld.Replace("]", "]]"), Tabla == null ? Tabla : Tabla.Replace("]", "]]"));
                return Convert.ToInt32(SqlHelper.ExecuteScalar(strSql, ConnectionString));
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

    }
}
