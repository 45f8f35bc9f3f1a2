/*
 * Installs or refreshes the stored procedures and report definitions behind the auditing reports.
 * Procedure installers take SQL scripts from the project resources and swap placeholder tokens for
 * physical table names from CLS_MAESTRA. When verifyIfStoredExists finds the name, they turn
 * CREATE PROCEDURE into ALTER PROCEDURE, then run the script on ConnectionString. The getOrCreate
 * methods find a report by name, fill in its SQL and prompt questions, save it only when
 * ActualizarPorChk is true, and return its id. Several then attach a layout file keyed by that id,
 * so the report save has to come first.
 */
using System;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using System.Text;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper.Catalogos;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Each public method builds its own CLS_MAESTRA, CLS_ReportBAL or attachment objects, so the
    /// only state the instance carries between calls is ConnectionString. Methods can therefore be
    /// called in any order, though the cube method reaches into the products report and help
    /// methods on its own.
    /// </summary>
    public class CLS_Reports_BAL
    {
        /// <summary>
        /// Name passed to verifyIfStoredExists by VerifyTruncateTableSP. Being public and const,
        /// other code can refer to the same procedure name without repeating the literal.
        /// </summary>
        public const string TruncateTableSpName = "usp_TruncateTable";
        /// <summary>
        /// Used by GetOrCreateUpdatePaymentId both to look the report up and as the saved name, so
        /// a caller that needs that report can fetch it by this same constant.
        /// </summary>
        public const string UpdatePaymentIdReportName = "AuditaNet_ActualizarIdPago";
        /// <summary>
        /// Used by GetOrCreateResumenMensualCancelados for lookup and save, so the stored report
        /// and any caller that opens it agree on one spelling.
        /// </summary>
        public const string ResumenMensualCanceladosReportName = "AuditaNET_ResumenMensualCancelados";
        /// <summary>
        /// Seeds ConnectionString from the global configuration. The property has a public setter,
        /// so a caller may point the procedure installers at another database after construction
        /// and before calling them.
        /// </summary>
        public CLS_Reports_BAL()
        {
            this.ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// Passed only to the SqlHelper calls in this class. The report, attachment, help and cube
        /// objects created below are built without it, so changing it does not redirect their
        /// saves.
        /// </summary>
        public string ConnectionString { get; set; }

        #region verify methods

        /// <summary>
        /// Asks SQL Server whether any object with the given name exists and returns true for a 1
        /// result and false for 0. Each installer calls it right before running its script, to
        /// choose between CREATE and ALTER.
        /// </summary>
        private bool verifyIfStoredExists(string StoredName)
        {
            // Any failure, whether from building the query or from the database call, is rethrown
            // as a new Exception that carries only the original message. The calling installer
            // then stops before running its script.
            try
            {
                // Doubles single quotes so the name can sit inside a quoted T-SQL literal, and
                // turns null into an empty string. For example O'Name becomes O''Name, which SQL
                // reads back as O'Name.
                string safeStoredName = (StoredName ?? string.Empty).Replace("'", "''");

                StringBuilder dinStrSQL = new StringBuilder();
                // sysobjects lists every kind of object, so a table or view with the same name
                // also makes this return 1, not only a stored procedure. Whether case matters
                // follows the database collation.
                dinStrSQL.AppendLine("IF EXISTS (SELECT * FROM sysobjects WHERE name='" + safeStoredName + "') BEGIN");
                // Both branches select a single integer, so ExecuteScalar gets exactly one value.
                // Convert.ToBoolean then maps 1 to true and 0 to false.
                dinStrSQL.AppendLine("SELECT 1");
                dinStrSQL.AppendLine("END");
                dinStrSQL.AppendLine("ELSE BEGIN");
                dinStrSQL.AppendLine("SELECT 0");
                dinStrSQL.AppendLine("END");

                // The check runs on this instance's ConnectionString, the same one the installers
                // pass to ExecuteNonQuery, so existence and creation are judged against one
                // database.
                return Convert.ToBoolean(LORVAVEX.PROCNASA.DataAccess.SqlHelper.ExecuteScalar(dinStrSQL.ToString(), this.ConnectionString));
            }
            catch (Exception ex)
            {
                throw new System.Exception(ex.Message);
            }
        }

        /// <summary>
        /// Installs or updates eleven stored procedures in sequence. Each block has no error
        /// handling of its own, so if an existence check or a script fails, the exception
        /// propagates and the procedures after it are left as they were.
        /// </summary>
        public void VerifyDefaultProcedures()
        {
            // The names resolved here are the physical tables behind logical book names. Each one
            // is spliced into the scripts below through string.Replace, which changes every
            // occurrence of its token.
            CLS_MAESTRA theMaestra = new CLS_MAESTRA();
            string theHeaderComprobantesENCTableName = theMaestra.GetHeaderTableName("gComprobanteSATENC");
            string theDetailComprobantesENCTableName = theMaestra.GetDetailTableName("gComprobanteSATENC");
            string theHeaderPagosPagoSAT = theMaestra.GetHeaderTableName("ComplementosPagosDoctoRelacionadoSAT");
            string theHeaderPagosPagoPagosSAT = theMaestra.GetHeaderTableName("ComplementosPagosPagoSAT");
            string theHeaderMaestraSATName = theMaestra.GetHeaderTableName("gMaestraSAT");
            string theHeaderMaestraSAP = theMaestra.GetHeaderTableName("MaestraSAP");
            string theHeaderMaestraB2B = theMaestra.GetHeaderTableName("MaestraB2B");
            string theQRCodeDataBase = theMaestra.GetHeaderTableName("eFact_QRCode");
            string theHeaderComercioExtSAT = theMaestra.GetHeaderTableName("ComercioExteriorSAT");
            string theDetailComercioExtSAT= theMaestra.GetHeaderTableName("ComercioExteriorMercanciaSAT");
            string theHeaderRetenciones= theMaestra.GetHeaderTableName("Aud_ImpuestosRetenciones");

            string theHeaderMaestraName = theMaestra.GetHeaderTableName("gMaestra");
            string currentSQL = "";
            /*Get_Company_Info usp_AUDITANET_GET_COMPANY_INFO*/
            currentSQL = Properties.Resources.SP_get_Company_Info;
            // If the procedure already exists, CREATE PROCEDURE becomes ALTER PROCEDURE, so
            // rerunning the installer updates the body instead of failing on a duplicate name.
            // String.Replace is ordinal and case sensitive, so a script spelled Create Procedure
            // would be run unchanged.
            if (this.verifyIfStoredExists("usp_AUDITANET_GET_COMPANY_INFO")) { currentSQL = currentSQL.Replace("CREATE PROCEDURE", "ALTER PROCEDURE"); }
            SqlHelper.ExecuteNonQuery(currentSQL, this.ConnectionString);
            /*Get_Aud_GETIMPUESTOSXCOMPROBANTE*/
            currentSQL = Properties.Resources.SP_AUD_GETIMPUESTOSXCOMPROBANTE;
            // Every block repeats the same check, swap and execute steps. The name given to
            // verifyIfStoredExists alone decides between CREATE and ALTER, so it has to match the
            // procedure name written inside the resource script.
            if (this.verifyIfStoredExists("SP_AUD_GETIMPUESTOSXCOMPROBANTE")) { currentSQL = currentSQL.Replace("CREATE PROCEDURE", "ALTER PROCEDURE"); }
            SqlHelper.ExecuteNonQuery(currentSQL, this.ConnectionString);
            //Get_Recibo
            currentSQL = Properties.Resources.RPT_USP_GetReciboNomina;
            if (this.verifyIfStoredExists("RPT_USP_GetReciboAuditaNET")) { currentSQL = currentSQL.Replace("CREATE PROCEDURE", "ALTER PROCEDURE"); }
            SqlHelper.ExecuteNonQuery(currentSQL, this.ConnectionString);
            currentSQL = Properties.Resources.RPT_USP_GetPercepcionesAuditaNET;
            if (this.verifyIfStoredExists("RPT_USP_GetPercepcionesAuditaNET")) { currentSQL = currentSQL.Replace("CREATE PROCEDURE", "ALTER PROCEDURE"); }
            SqlHelper.ExecuteNonQuery(currentSQL, this.ConnectionString);
            //Get_Deducciones
            currentSQL = Properties.Resources.RPT_USP_GetDeduccionesAuditaNET;
            if (this.verifyIfStoredExists("RPT_USP_GetDeduccionesAuditaNET")) { currentSQL = currentSQL.Replace("CREATE PROCEDURE", "ALTER PROCEDURE"); }
            SqlHelper.ExecuteNonQuery(currentSQL, this.ConnectionString);
            // Get_QRCode
            currentSQL = Properties.Resources.SP_GetQRCode.Replace("dbQRCode", theQRCodeDataBase);
            if (this.verifyIfStoredExists("RPT_USP_GetQRCode")) { currentSQL = currentSQL.Replace("CREATE PROCEDURE", "ALTER PROCEDURE"); }
            SqlHelper.ExecuteNonQuery(currentSQL, this.ConnectionString);
            //Get_Pagos
            currentSQL = Properties.Resources.usp_RPT_GET_PAGOSSAT.Replace("PAGDOCRELSAT", theHeaderPagosPagoSAT);
            currentSQL = currentSQL.Replace("PAGPAGSAT", theHeaderPagosPagoPagosSAT);
            currentSQL = currentSQL.Replace("gMaestraSAT", theHeaderMaestraSATName);
            if (this.verifyIfStoredExists("usp_RPT_GET_PAGOSSAT")) { currentSQL = currentSQL.Replace("CREATE PROCEDURE", "ALTER PROCEDURE"); }
            SqlHelper.ExecuteNonQuery(currentSQL, this.ConnectionString);
            //Get_FacturabyPagos
            currentSQL = Properties.Resources.usp_RPT_GET_FACTURABYPAGOSSAT.Replace("PAGDOCRELSAT", theHeaderPagosPagoSAT);
            currentSQL = currentSQL.Replace("PAGPAGSAT", theHeaderPagosPagoPagosSAT);
            currentSQL = currentSQL.Replace("GMAESTRASAT", theHeaderMaestraSATName);
            if (this.verifyIfStoredExists("usp_RPT_GET_FACTURABYPAGOSSAT")) { currentSQL = currentSQL.Replace("CREATE PROCEDURE", "ALTER PROCEDURE"); }
            SqlHelper.ExecuteNonQuery(currentSQL, this.ConnectionString);
            /*GET COMERCIO EXTERIOR SAT*/
            currentSQL = Properties.Resources.usp_RPT_GET_COMERCIOEXTERIORSAT.Replace("dbCOMEXT", theHeaderComercioExtSAT);
            currentSQL = currentSQL.Replace("dbMERC", theDetailComercioExtSAT);
            if (this.verifyIfStoredExists("usp_RPT_GET_COMERCIOEXTERIORSAT")) { currentSQL = currentSQL.Replace("CREATE PROCEDURE", "ALTER PROCEDURE"); }
            SqlHelper.ExecuteNonQuery(currentSQL, this.ConnectionString);
            /*GET RETENCIONES*/
            currentSQL = Properties.Resources.usp_RPT_AuditanetRetenciones.Replace("Aud_IR", theHeaderRetenciones);
            if (this.verifyIfStoredExists("usp_RPT_AuditanetRetenciones")) { currentSQL = currentSQL.Replace("CREATE PROCEDURE", "ALTER PROCEDURE"); }
            SqlHelper.ExecuteNonQuery(currentSQL, this.ConnectionString);
            // SP_BulkInsertToTables takes no substitutions and is checked under its upper-case
            // name. The sysobjects comparison follows the database collation, which decides
            // whether that casing matters.
            currentSQL = Properties.Resources.SP_BulkInsertToTables;
            if (this.verifyIfStoredExists("SP_BULKINSERTTOTABLES")) { currentSQL = currentSQL.Replace("CREATE PROCEDURE", "ALTER PROCEDURE"); }
            SqlHelper.ExecuteNonQuery(currentSQL, this.ConnectionString);

        }

        #region Anuales por cliente/proveedor
        /// <summary>
        /// Builds the report that runs the sales-by-customer procedure over a date range and
        /// attaches its Ventas_Cliente_80_20 layout. It returns a found report's id, or Save's
        /// result for a new one, or 0 when nothing was saved.
        /// </summary>
        public int getOrCreateReportVentasCliente8020()
        {
            // In the EXEC text below, the left side of each pair names the procedure parameter and
            // the right side is a placeholder. Each placeholder shares its name with a question
            // FilterName defined further down, here @FechaInicial and @FechaFinal.
            int reportId = 0;

            /*CREACION DEL QUERY*/
            string newSqlText = "EXEC [DBO].[usp_AUDITANET_GET_VENTAS_POR_CLIENTE] @FechaInicial = @FechaInicial,@FechaFinal = @FechaFinal";

            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL theReportBAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
            string reportName = "GetVentasCliente80-20";
            // GetReport finds the report by name. A null result or an Id of zero or less counts as
            // not found, and a blank CLS_ReportInfo takes its place, so the same assignments below
            // serve both the update and the create path.
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo theReport = theReportBAL.GetReport(reportName);
            if (theReport == null || theReport.Id <= 0)
            {
                theReport = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo();
            }
            // Name, description, type and SQL are overwritten on every call, so an existing report
            // takes this text whenever it is saved. Those changes stay in memory when the flag
            // check below skips the save.
            theReport.Name = reportName;
            theReport.Description = "Formato de impresion";
            theReport.ReportType = CLS_ReportInfo.eReportType.Query;
            theReport.SQLStatement = newSqlText;

            List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo> questions = new List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo>();
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo newReportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            // FilterName must equal the placeholder in the SQL text. FieldType FECHA with >=
            // describes the start of the range, and Obligatorio marks the prompt as required.
            newReportQuestion.FilterName = "@FechaInicial";
            newReportQuestion.FilterPrompt = "Fecha de Inicio";
            newReportQuestion.FieldType = "FECHA";
            newReportQuestion.CompareOperator = ">=";
            newReportQuestion.Obligatorio = true;

            questions.Add(newReportQuestion);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo newReportQuestion2 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            // The end-date prompt pairs with the start prompt through <=. Both are required, so a
            // caller has to supply the whole range.
            newReportQuestion2.FilterName = "@FechaFinal";
            newReportQuestion2.FilterPrompt = "Fecha Final";
            newReportQuestion2.FieldType = "FECHA";
            newReportQuestion2.CompareOperator = "<=";
            newReportQuestion2.Obligatorio = true;
            questions.Add(newReportQuestion2);

            // Save runs only when ActualizarPorChk is true. Otherwise nothing here writes to the
            // database and the question list is discarded. Whether a new CLS_ReportInfo starts
            // with that flag set depends on that class.
            if (theReport.ActualizarPorChk == true)
                reportId = theReportBAL.Save(theReport, questions);

            // An Id already on the report wins over Save's return value. For example, an existing
            // report with Id 42 returns 42 whatever Save returned. A new report with Id 0 keeps
            // Save's value, say 17, unless Save writes an Id back onto the object.
            if (theReport.Id > 0)
            {
                reportId = theReport.Id;
            }

            //CREACION DEL REPORTE
            if (theReport.ActualizarPorChk == true)
            {
                // The layout step runs under the same flag as the report save, and after it,
                // because the attachment is keyed on reportId. With the flag false, no attachment
                // is read or written.
                byte[] rptData = Properties.Resources.Ventas_Cliente_80_20;
                CLS_FileAttach theFileAttachBAL = new CLS_FileAttach();
                // Attachments are found by the program key dbCONF_REPORTES and the report id. The
                // false argument is passed through to CLS_FileAttach unchanged.
                CLS_FileAttachInfo theFileAttachInfo = theFileAttachBAL.GetFileAttach("dbCONF_REPORTES", reportId, false);
                // An attachment with an Id of zero or less counts as missing, and a new one is
                // built with the same key. A found row is updated in place, so repeated calls do
                // not add duplicates.
                if (theFileAttachInfo == null || theFileAttachInfo.Id <= 0)
                    theFileAttachInfo = new CLS_FileAttachInfo() { ProgramSec = "dbCONF_REPORTES", IdSec = reportId };
                // The key fields are set again even on a found attachment, so both branches reach
                // Save in the same state. AttachDate moves to the current local time, and the
                // bytes are replaced with the embedded resource on every save.
                theFileAttachInfo.ProgramSec = "dbCONF_REPORTES";
                theFileAttachInfo.IdSec = reportId;
                theFileAttachInfo.AttachDate = DateTime.Now;
                theFileAttachInfo.FileName = "Ventas_Cliente_80_20.rpt";
                theFileAttachInfo.FileData = rptData;
                theFileAttachBAL.Save(theFileAttachInfo);
            }
            return reportId;
        }

        /// <summary>
        /// Same flow as the customer version, but it runs the purchases-by-supplier procedure,
        /// saves under GetComprasProveedor80-20 and attaches the Compras_Proveedores_80_20 layout.
        /// </summary>
        public int getOrCreateReportComprasProveedor8020()
        {
            int reportId = 0;

            /*CREACION DEL QUERY*/
            string newSqlText = "EXEC [DBO].[usp_AUDITANET_GET_COMPRAS_POR_PROVEEDOR] @FechaInicial = @FechaInicial,@FechaFinal = @FechaFinal";

            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL theReportBAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
            string reportName = "GetComprasProveedor80-20";
            // A lookup by name means renaming the report string would create a second report on
            // the next run instead of updating this one.
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo theReport = theReportBAL.GetReport(reportName);
            if (theReport == null || theReport.Id <= 0)
            {
                theReport = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo();
            }
            theReport.Name = reportName;
            theReport.Description = "Formato de impresion";
            theReport.ReportType = CLS_ReportInfo.eReportType.Query;
            theReport.SQLStatement = newSqlText;

            List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo> questions = new List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo>();
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo newReportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            newReportQuestion.FilterName = "@FechaInicial";
            newReportQuestion.FilterPrompt = "Fecha de Inicio";
            newReportQuestion.FieldType = "FECHA";
            newReportQuestion.CompareOperator = ">=";
            newReportQuestion.Obligatorio = true;

            questions.Add(newReportQuestion);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo newReportQuestion2 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            newReportQuestion2.FilterName = "@FechaFinal";
            newReportQuestion2.FilterPrompt = "Fecha Final";
            newReportQuestion2.FieldType = "FECHA";
            newReportQuestion2.CompareOperator = "<=";
            newReportQuestion2.Obligatorio = true;
            questions.Add(newReportQuestion2);

            // When ActualizarPorChk is false on an existing report, the method still returns that
            // report's Id. Both the stored SQL and the layout are left as they were in the
            // database.
            if (theReport.ActualizarPorChk == true)
                reportId = theReportBAL.Save(theReport, questions);

            if (theReport.Id > 0)
            {
                reportId = theReport.Id;
            }

            //CREACION DEL REPORTE
            if (theReport.ActualizarPorChk == true)
            {
                // The attachment record carries the FileName set below, not the resource property
                // name, so the two can be changed independently.
                byte[] rptData = Properties.Resources.Compras_Proveedores_80_20;
                CLS_FileAttach theFileAttachBAL = new CLS_FileAttach();
                CLS_FileAttachInfo theFileAttachInfo = theFileAttachBAL.GetFileAttach("dbCONF_REPORTES", reportId, false);
                if (theFileAttachInfo == null || theFileAttachInfo.Id <= 0)
                    theFileAttachInfo = new CLS_FileAttachInfo() { ProgramSec = "dbCONF_REPORTES", IdSec = reportId };
                theFileAttachInfo.ProgramSec = "dbCONF_REPORTES";
                theFileAttachInfo.IdSec = reportId;
                theFileAttachInfo.AttachDate = DateTime.Now;
                theFileAttachInfo.FileName = "Compras_Proveedores_80_20.rpt";
                theFileAttachInfo.FileData = rptData;
                theFileAttachBAL.Save(theFileAttachInfo);
            }

            return reportId;
        }
        #endregion

        public int getOrCreateReportVentasTotales()
        {
            int reportId = 0;

            /*CREACION DEL QUERY*/
            string newSqlText = "EXEC [DBO].[usp_AUDITANET_GET_VENTAS_TOTALES] @ANIO = @ANIO";

            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL theReportBAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
            string reportName = "GetVentasAnual";
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo theReport = theReportBAL.GetReport(reportName);
            // A null or non-positive lookup result is swapped for a blank report, so the flag and
            // Id rules below decide whether anything is written.
            if (theReport == null || theReport.Id <= 0)
                theReport = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo();
            theReport.Name = reportName;
            theReport.Description = "Formato de impresion";
            theReport.ReportType = CLS_ReportInfo.eReportType.Query;
            theReport.SQLStatement = newSqlText;

            List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo> questions = new List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo>();
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo newReportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            newReportQuestion.FilterName = "@ANIO";
            newReportQuestion.FilterPrompt = "Año";
            newReportQuestion.FieldType = "NUMERO";
            newReportQuestion.CompareOperator = "=";
            newReportQuestion.Obligatorio = true;

            questions.Add(newReportQuestion);

            // Save receives the one-question list. The year placeholder in the EXEC text must keep
            // the FilterName spelling @ANIO for the prompt to reach it.
            if (theReport.ActualizarPorChk == true)
                reportId = theReportBAL.Save(theReport, questions);

            if (theReport.Id > 0)
            {
                reportId = theReport.Id;
            }

            //CREACION DEL REPORTE
            if (theReport.ActualizarPorChk == true)
            {
                // The embedded layout Ventas_Totales03 is stored under the plain file name
                // Ventas_Totales.rpt, so the attachment name stays the same when a different
                // resource is embedded.
                byte[] rptData = Properties.Resources.Ventas_Totales03;
                CLS_FileAttach theFileAttachBAL = new CLS_FileAttach();
                CLS_FileAttachInfo theFileAttachInfo = theFileAttachBAL.GetFileAttach("dbCONF_REPORTES", reportId, false);
                if (theFileAttachInfo == null || theFileAttachInfo.Id <= 0)
                    theFileAttachInfo = new CLS_FileAttachInfo() { ProgramSec = "dbCONF_REPORTES", IdSec = reportId };
                theFileAttachInfo.ProgramSec = "dbCONF_REPORTES";
                theFileAttachInfo.IdSec = reportId;
                theFileAttachInfo.AttachDate = DateTime.Now;
                theFileAttachInfo.FileName = "Ventas_Totales.rpt";
                theFileAttachInfo.FileData = rptData;
                theFileAttachBAL.Save(theFileAttachInfo);
            }

            return reportId;
        }

        /// <summary>
        /// Stores scr_ResumenAnual as the report SQL with three required prompts: year, origin as
        /// TEXTO and initials as CLAVE. No layout is attached, so the return value is only the
        /// report id under the usual save and Id rules.
        /// </summary>
        public int GetOrCreateResumenAnual()
        {
            int theReportId = 0;
            CLS_MAESTRA theMaestra = new CLS_MAESTRA();
            // The script is stored as is, with no placeholder replacement. Any table names it uses
            // are sent to the report exactly as written in the resource.
            string theSQL = Properties.Resources.scr_ResumenAnual;
            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL theReportBAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
            string ReportName = "AuditaNet_ResumenAnual";
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo theReport = theReportBAL.GetReport(ReportName);
            if (theReport == null || theReport.Id <= 0)
                theReport = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo();
            theReport.Name = ReportName;
            theReport.Description = "Reporte resumen anual de comprobantes descargados del SAT.";
            theReport.ReportType = CLS_ReportInfo.eReportType.Query;
            theReport.SQLStatement = theSQL;

            List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo> reportQuestions = new List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo>();
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion.FilterName = "@ANIO";
            theReportQuestion.FilterPrompt = "Año";
            theReportQuestion.FieldType = "NUMERO";
            theReportQuestion.CompareOperator = "=";
            theReportQuestion.Obligatorio = true;
            reportQuestions.Add(theReportQuestion);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion2 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion2.FilterName = "@ORIGEN";
            theReportQuestion2.FilterPrompt = "Origen";
            theReportQuestion2.FieldType = "TEXTO";
            theReportQuestion2.CompareOperator = "=";
            theReportQuestion2.Obligatorio = true;
            reportQuestions.Add(theReportQuestion2);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion3 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion3.FilterName = "@INICIALES";
            theReportQuestion3.FilterPrompt = "Iniciales";
            theReportQuestion3.FieldType = "CLAVE";
            theReportQuestion3.CompareOperator = "=";
            theReportQuestion3.Obligatorio = true;
            reportQuestions.Add(theReportQuestion3);
            // Report and questions are saved together, and there is no attachment step afterwards
            // in this method.
            if (theReport.ActualizarPorChk == true)
                theReportId = theReportBAL.Save(theReport, reportQuestions);
            if (theReport.Id > 0) theReportId = theReport.Id;

            return theReportId;
        }

        public int GetOrCreateResumenAnualPagos()
        {
            int theReportId = 0;
            CLS_MAESTRA theMaestra = new CLS_MAESTRA();
            string theSQL = Properties.Resources.scr_ResumenAnualPagos;
            // The gGeneralConfigTableName token is replaced only when CLS_MAESTRA returns a
            // non-empty name. With null or empty, the token is stored in the report SQL exactly as
            // written.
            string tableName = theMaestra.GetHeaderTableName("gGeneralConfig");
            if (!string.IsNullOrEmpty(tableName))
                theSQL = theSQL.Replace("gGeneralConfigTableName", tableName);
            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL theReportBAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
            string ReportName = "AuditaNet_ResumenAnualPagos";
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo theReport = theReportBAL.GetReport(ReportName);
            if (theReport == null || theReport.Id <= 0)
                theReport = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo();
            theReport.Name = ReportName;
            theReport.Description = "Reporte resumen anual de Pagos descargados del SAT.";
            theReport.ReportType = CLS_ReportInfo.eReportType.Query;
            theReport.SQLStatement = theSQL;

            List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo> reportQuestions = new List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo>();
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion.FilterName = "@ANIO";
            theReportQuestion.FilterPrompt = "Año";
            theReportQuestion.FieldType = "NUMERO";
            theReportQuestion.CompareOperator = "=";
            theReportQuestion.Obligatorio = true;
            reportQuestions.Add(theReportQuestion);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion2 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion2.FilterName = "@ORIGEN";
            theReportQuestion2.FilterPrompt = "Origen";
            theReportQuestion2.FieldType = "TEXTO";
            theReportQuestion2.CompareOperator = "=";
            theReportQuestion2.Obligatorio = true;
            reportQuestions.Add(theReportQuestion2);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion3 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion3.FilterName = "@INICIALES";
            theReportQuestion3.FilterPrompt = "Iniciales";
            theReportQuestion3.FieldType = "CLAVE";
            theReportQuestion3.CompareOperator = "=";
            theReportQuestion3.Obligatorio = true;
            reportQuestions.Add(theReportQuestion3);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion4 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion4.FilterName = "@FECHAPAGO";
            theReportQuestion4.FilterPrompt = "FechaPago";
            theReportQuestion4.FieldType = "TEXTO";
            theReportQuestion4.CompareOperator = "=";
            theReportQuestion4.Obligatorio = true;
            reportQuestions.Add(theReportQuestion4);

            // Four questions are saved with the report. Their FilterNames must match the
            // placeholders inside scr_ResumenAnualPagos, which is not built here.
            if (theReport.ActualizarPorChk == true)
                theReportId = theReportBAL.Save(theReport, reportQuestions);
            if (theReport.Id > 0) theReportId = theReport.Id;

            return theReportId;
        }

        /// <summary>
        /// Same as GetOrCreateResumenAnualPagos except for the resource script, report name and
        /// description. A change to the prompts has to be repeated in both methods to keep them
        /// alike.
        /// </summary>
        public int GetOrCreateResumenAnualPagos2()
        {
            int theReportId = 0;
            CLS_MAESTRA theMaestra = new CLS_MAESTRA();
            string theSQL = Properties.Resources.scr_ResumenAnualPagos2;
            // The same non-empty guard applies, so this script also keeps its
            // gGeneralConfigTableName token when the config book has no table name.
            string tableName = theMaestra.GetHeaderTableName("gGeneralConfig");
            if (!string.IsNullOrEmpty(tableName))
                theSQL = theSQL.Replace("gGeneralConfigTableName", tableName);
            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL theReportBAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
            string ReportName = "AuditaNet_ResumenAnualPagos2";
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo theReport = theReportBAL.GetReport(ReportName);
            if (theReport == null || theReport.Id <= 0)
                theReport = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo();
            theReport.Name = ReportName;
            theReport.Description = "Reporte resumen anual de Pagos descargados del SAT. 2";
            theReport.ReportType = CLS_ReportInfo.eReportType.Query;
            theReport.SQLStatement = theSQL;

            List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo> reportQuestions = new List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo>();
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion.FilterName = "@ANIO";
            theReportQuestion.FilterPrompt = "Año";
            theReportQuestion.FieldType = "NUMERO";
            theReportQuestion.CompareOperator = "=";
            theReportQuestion.Obligatorio = true;
            reportQuestions.Add(theReportQuestion);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion2 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion2.FilterName = "@ORIGEN";
            theReportQuestion2.FilterPrompt = "Origen";
            theReportQuestion2.FieldType = "TEXTO";
            theReportQuestion2.CompareOperator = "=";
            theReportQuestion2.Obligatorio = true;
            reportQuestions.Add(theReportQuestion2);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion3 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion3.FilterName = "@INICIALES";
            theReportQuestion3.FilterPrompt = "Iniciales";
            theReportQuestion3.FieldType = "CLAVE";
            theReportQuestion3.CompareOperator = "=";
            theReportQuestion3.Obligatorio = true;
            reportQuestions.Add(theReportQuestion3);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion4 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion4.FilterName = "@FECHAPAGO";
            theReportQuestion4.FilterPrompt = "FechaPago";
            theReportQuestion4.FieldType = "TEXTO";
            theReportQuestion4.CompareOperator = "=";
            theReportQuestion4.Obligatorio = true;
            reportQuestions.Add(theReportQuestion4);

            if (theReport.ActualizarPorChk == true)
                theReportId = theReportBAL.Save(theReport, reportQuestions);
            if (theReport.Id > 0) theReportId = theReport.Id;

            return theReportId;

        }

        public int GetOrCreateResumenMensual()
        {
            int theReportId = 0;
            CLS_MAESTRA theMaestra = new CLS_MAESTRA();
            string theSQL = Properties.Resources.scr_AuditaNet_ResumenMensual;
            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL theReportBAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
            string ReportName = "AuditaNet_ResumenMensual";
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo theReport = theReportBAL.GetReport(ReportName);
            if (theReport == null || theReport.Id <= 0)
                theReport = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo();
            theReport.Name = ReportName;
            theReport.Description = "Reporte resumen mensual de comprobantes descargados del SAT.";
            theReport.ReportType = CLS_ReportInfo.eReportType.Query;
            theReport.SQLStatement = theSQL;

            List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo> reportQuestions = new List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo>();
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion.FilterName = "@ANIO";
            theReportQuestion.FilterPrompt = "Año";
            theReportQuestion.FieldType = "NUMERO";
            theReportQuestion.CompareOperator = "=";
            theReportQuestion.Obligatorio = true;
            reportQuestions.Add(theReportQuestion);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion2 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion2.FilterName = "@MES";
            theReportQuestion2.FilterPrompt = "Mes";
            theReportQuestion2.FieldType = "NUMERO";
            theReportQuestion2.CompareOperator = "=";
            theReportQuestion2.Obligatorio = true;
            reportQuestions.Add(theReportQuestion2);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion3 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion3.FilterName = "@CANCELADOS";
            theReportQuestion3.FilterPrompt = "Cancelados";
            // @CANCELADOS is a NUMERO prompt compared with =. The stored script decides what its
            // values mean.
            theReportQuestion3.FieldType = "NUMERO";
            theReportQuestion3.CompareOperator = "=";
            theReportQuestion3.Obligatorio = true;
            reportQuestions.Add(theReportQuestion3);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion4 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion4.FilterName = "@ORIGEN";
            theReportQuestion4.FilterPrompt = "Origen";
            theReportQuestion4.FieldType = "TEXTO";
            theReportQuestion4.CompareOperator = "=";
            theReportQuestion4.Obligatorio = true;
            reportQuestions.Add(theReportQuestion4);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion5 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion5.FilterName = "@INICIALES";
            theReportQuestion5.FilterPrompt = "Iniciales";
            theReportQuestion5.FieldType = "CLAVE";
            theReportQuestion5.CompareOperator = "=";
            theReportQuestion5.Obligatorio = true;
            reportQuestions.Add(theReportQuestion5);
            // Five questions are saved. Their order in the list is the order in which they were
            // added: year, month, cancelled, origin, initials.
            if (theReport.ActualizarPorChk == true)
                theReportId = theReportBAL.Save(theReport, reportQuestions);
            if (theReport.Id > 0) theReportId = theReport.Id;
            return theReportId;
        }
        public int GetOrCreateResumenMensualCancelados() {
            int theReportId = 0;
            CLS_MAESTRA theMaestra = new CLS_MAESTRA();
            string theSQL = Properties.Resources.scr_AuditaNET_ResumenMensualCancelados;
            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL theReportBAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
            // Using the constant keeps the stored name and any external lookup in step. Changing
            // the constant renames the report for both at once.
            string ReportName = ResumenMensualCanceladosReportName; 
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo theReport = theReportBAL.GetReport(ReportName);
            if (theReport == null || theReport.Id <= 0)
                theReport = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo();
            theReport.Name = ReportName;
            theReport.Description = "Reporte resumen mensual de comprobantes cancelados descargados del SAT.";
            theReport.ReportType = CLS_ReportInfo.eReportType.Query;
            theReport.SQLStatement = theSQL;

            List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo> reportQuestions = new List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo>();
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion.FilterName = "@ANIO";
            theReportQuestion.FilterPrompt = "Año";
            theReportQuestion.FieldType = "NUMERO";
            theReportQuestion.CompareOperator = "=";
            theReportQuestion.Obligatorio = true;
            reportQuestions.Add(theReportQuestion);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion2 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion2.FilterName = "@MES";
            theReportQuestion2.FilterPrompt = "Mes";
            theReportQuestion2.FieldType = "NUMERO";
            theReportQuestion2.CompareOperator = "=";
            theReportQuestion2.Obligatorio = true;
            reportQuestions.Add(theReportQuestion2);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion3 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion3.FilterName = "@ORIGEN";
            theReportQuestion3.FilterPrompt = "Origen";
            theReportQuestion3.FieldType = "TEXTO";
            theReportQuestion3.CompareOperator = "=";
            theReportQuestion3.Obligatorio = true;
            reportQuestions.Add(theReportQuestion3);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion4 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion4.FilterName = "@INICIALES";
            theReportQuestion4.FilterPrompt = "Iniciales";
            theReportQuestion4.FieldType = "CLAVE";
            theReportQuestion4.CompareOperator = "=";
            theReportQuestion4.Obligatorio = true;
            reportQuestions.Add(theReportQuestion4);
            if (theReport.ActualizarPorChk == true)
                theReportId = theReportBAL.Save(theReport, reportQuestions);
            if (theReport.Id > 0) theReportId = theReport.Id;
            return theReportId;
        }

    public int GetOrCreateReporteAuditoria()
        {
            int theReportId = 0;
            CLS_MAESTRA theMaestra = new CLS_MAESTRA();
            string theSQL = Properties.Resources.scr_Auditar4;
            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL theReportBAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
            string ReportName = "AuditaNet_Auditoria";
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo theReport = theReportBAL.GetReport(ReportName);
            if (theReport == null || theReport.Id <= 0)
                theReport = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo();
            theReport.Name = ReportName;
            theReport.Description = "Reporte principal de auditoria de comprobantes.";
            theReport.ReportType = CLS_ReportInfo.eReportType.Query;
            theReport.SQLStatement = theSQL;

            List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo> reportQuestions = new List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo>();
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion.FilterName = "@ANIO";
            theReportQuestion.FilterPrompt = "Año";
            theReportQuestion.FieldType = "NUMERO";
            theReportQuestion.CompareOperator = "=";
            theReportQuestion.Obligatorio = true;
            reportQuestions.Add(theReportQuestion);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion2 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion2.FilterName = "@MES";
            theReportQuestion2.FilterPrompt = "Mes";
            theReportQuestion2.FieldType = "NUMERO";
            theReportQuestion2.CompareOperator = "=";
            theReportQuestion2.Obligatorio = true;
            reportQuestions.Add(theReportQuestion2);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion3 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            // @PORFECHATIMBRADO is a NUMERO equality prompt. How the script uses its value is
            // decided inside scr_Auditar4.
            theReportQuestion3.FilterName = "@PORFECHATIMBRADO";
            theReportQuestion3.FilterPrompt = "Por Fecha de Timbrado";
            theReportQuestion3.FieldType = "NUMERO";
            theReportQuestion3.CompareOperator = "=";
            theReportQuestion3.Obligatorio = true;
            reportQuestions.Add(theReportQuestion3);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion4 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion4.FilterName = "@ORIGEN";
            theReportQuestion4.FilterPrompt = "Origen";
            theReportQuestion4.FieldType = "TEXTO";
            theReportQuestion4.CompareOperator = "=";
            theReportQuestion4.Obligatorio = true;
            reportQuestions.Add(theReportQuestion4);
            if (theReport.ActualizarPorChk == true)
                theReportId = theReportBAL.Save(theReport, reportQuestions);
            if (theReport.Id > 0) theReportId = theReport.Id;
            return theReportId;
        }

        public int GetOrCreateReporteAuditoria2()
        {
            int theReportId = 0;
            CLS_MAESTRA theMaestra = new CLS_MAESTRA();
            string theGMaestraSAT = theMaestra.GetHeaderTableName("gMaestraSAT");
            string theGMaestra = theMaestra.GetHeaderTableName("gMaestra");
            // Both tokens are wrapped in @ on each side, so @gMaestra@ cannot match inside
            // @gMaestraSAT@. The order of the two Replace calls therefore does not change the
            // result.
            string theSQL = Properties.Resources.scr_Auditar2.Replace("@gMaestraSAT@", theGMaestraSAT).Replace("@gMaestra@", theGMaestra);
            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL theReportBAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
            string ReportName = "AuditaNet_Auditoria2";
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo theReport = theReportBAL.GetReport(ReportName);
            if (theReport == null || theReport.Id <= 0)
                theReport = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo();
            theReport.Name = ReportName;
            theReport.Description = "Reporte principal de auditoria de comprobantes 2.";
            theReport.ReportType = CLS_ReportInfo.eReportType.Query;
            theReport.SQLStatement = theSQL;

            List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo> reportQuestions = new List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo>();
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion.FilterName = "@FINI";
            theReportQuestion.FilterPrompt = "Fecha Inicio";
            theReportQuestion.FieldType = "FECHA";
            // Both date prompts use the = operator rather than >= and <=. Start and end are told
            // apart by FilterName alone.
            theReportQuestion.CompareOperator = "=";
            theReportQuestion.Obligatorio = true;
            reportQuestions.Add(theReportQuestion);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion1 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion1.FilterName = "@FFIN";
            theReportQuestion1.FilterPrompt = "Fecha Fin";
            theReportQuestion1.FieldType = "FECHA";
            theReportQuestion1.CompareOperator = "=";
            theReportQuestion1.Obligatorio = true;
            reportQuestions.Add(theReportQuestion1);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion2 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion2.FilterName = "@PORFECHATIMBRADO";
            theReportQuestion2.FilterPrompt = "Por Fecha de Timbrado";
            theReportQuestion2.FieldType = "NUMERO";
            theReportQuestion2.CompareOperator = "=";
            theReportQuestion2.Obligatorio = true;
            reportQuestions.Add(theReportQuestion2);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion3 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion3.FilterName = "@ORIGEN";
            theReportQuestion3.FilterPrompt = "Origen";
            theReportQuestion3.FieldType = "TEXTO";
            theReportQuestion3.CompareOperator = "=";
            theReportQuestion3.Obligatorio = true;
            reportQuestions.Add(theReportQuestion3);
            if (theReport.ActualizarPorChk == true)
                theReportId = theReportBAL.Save(theReport, reportQuestions);
            if (theReport.Id > 0) theReportId = theReport.Id;
            return theReportId;
        }

        public int GetOrCreateReporteAuditoriaNomina()
        {
            int theReportId = 0;
            CLS_MAESTRA theMaestra = new CLS_MAESTRA();
            string theGMaestraSAT = theMaestra.GetHeaderTableName("gMaestraSAT");
            string thegComprobanteSAT = theMaestra.GetHeaderTableName("gComprobanteSATENC");
            string thegRecibosSAT = theMaestra.GetHeaderTableName("gRecibosSAT");
            // @gComprobanteSATENC@ and @gRecibosSAT@ do not overlap, so they can be replaced in
            // either order.
            string theSQL = Properties.Resources.scr_AuditarNomina.Replace("@gComprobanteSATENC@",thegComprobanteSAT).Replace("@gRecibosSAT@",thegRecibosSAT);
            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL theReportBAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
            string ReportName = "AuditaNet_AuditoriaNomina";
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo theReport = theReportBAL.GetReport(ReportName);
            if (theReport == null || theReport.Id <= 0)
                theReport = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo();
            theReport.Name = ReportName;
            theReport.Description = "Reporte de auditoria de comprobantes de nómina.";
            theReport.ReportType = CLS_ReportInfo.eReportType.Query;
            theReport.SQLStatement = theSQL;

            List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo> reportQuestions = new List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo>();
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion.FilterName = "@FINI";
            theReportQuestion.FilterPrompt = "Fecha Inicio";
            theReportQuestion.FieldType = "FECHA";
            theReportQuestion.CompareOperator = "=";
            theReportQuestion.Obligatorio = true;
            reportQuestions.Add(theReportQuestion);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion1 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion1.FilterName = "@FFIN";
            theReportQuestion1.FilterPrompt = "Fecha Fin";
            theReportQuestion1.FieldType = "FECHA";
            theReportQuestion1.CompareOperator = "=";
            theReportQuestion1.Obligatorio = true;
            reportQuestions.Add(theReportQuestion1);

 
            // Only two questions are passed to Save, so the payroll report prompts for dates and
            // nothing else.
            if (theReport.ActualizarPorChk == true)
                theReportId = theReportBAL.Save(theReport, reportQuestions);
            if (theReport.Id > 0) theReportId = theReport.Id;
            return theReportId;
        }

        /// <summary>
        /// Audit report with taxes. It has the same four prompts as GetOrCreateReporteAuditoria,
        /// with scr_AuditarConImpuestos stored as is.
        /// </summary>
        public int GetOrCreateReporteAuditoriaConImpuestos()
        {
            int theReportId = 0;
            CLS_MAESTRA theMaestra = new CLS_MAESTRA();
            string theSQL = Properties.Resources.scr_AuditarConImpuestos;
            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL theReportBAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
            string ReportName = "AuditaNet_AuditoriaConImpuestos";
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo theReport = theReportBAL.GetReport(ReportName);
            if (theReport == null || theReport.Id <= 0)
                theReport = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo();
            theReport.Name = ReportName;
            // This description is the same text used by GetOrCreateReporteAuditoria. The report
            // name is what tells the two apart in GetReport.
            theReport.Description = "Reporte principal de auditoria de comprobantes.";
            theReport.ReportType = CLS_ReportInfo.eReportType.Query;
            theReport.SQLStatement = theSQL;

            List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo> reportQuestions = new List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo>();
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion.FilterName = "@ANIO";
            theReportQuestion.FilterPrompt = "Año";
            theReportQuestion.FieldType = "NUMERO";
            theReportQuestion.CompareOperator = "=";
            theReportQuestion.Obligatorio = true;
            reportQuestions.Add(theReportQuestion);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion2 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion2.FilterName = "@MES";
            theReportQuestion2.FilterPrompt = "Mes";
            theReportQuestion2.FieldType = "NUMERO";
            theReportQuestion2.CompareOperator = "=";
            theReportQuestion2.Obligatorio = true;
            reportQuestions.Add(theReportQuestion2);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion3 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion3.FilterName = "@PORFECHATIMBRADO";
            theReportQuestion3.FilterPrompt = "Por Fecha de Timbrado";
            theReportQuestion3.FieldType = "NUMERO";
            theReportQuestion3.CompareOperator = "=";
            theReportQuestion3.Obligatorio = true;
            reportQuestions.Add(theReportQuestion3);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion4 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion4.FilterName = "@ORIGEN";
            theReportQuestion4.FilterPrompt = "Origen";
            theReportQuestion4.FieldType = "TEXTO";
            theReportQuestion4.CompareOperator = "=";
            theReportQuestion4.Obligatorio = true;
            reportQuestions.Add(theReportQuestion4);
            if (theReport.ActualizarPorChk == true)
                theReportId = theReportBAL.Save(theReport, reportQuestions);
            if (theReport.Id > 0) theReportId = theReport.Id;
            return theReportId;
        }

        /// <summary>
        /// Yearly purchases report over usp_AUDITANET_GET_COMPRAS_TOTALES. The Compras_Totales02
        /// layout is attached under the file name Compras_Totales.rpt.
        /// </summary>
        public int getOrCreateReportComprasTotales()
        {
            int reportId = 0;

            /*CREACION DEL QUERY*/
            string newSqlText = "EXEC [DBO].[usp_AUDITANET_GET_COMPRAS_TOTALES] @ANIO = @ANIO";

            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL theReportBAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
            string reportName = "GetComprasAnual";
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo theReport = theReportBAL.GetReport(reportName);
            if (theReport == null || theReport.Id <= 0)
                theReport = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo();
            theReport.Name = reportName;
            theReport.Description = "Formato de impresion";
            theReport.ReportType = CLS_ReportInfo.eReportType.Query;
            theReport.SQLStatement = newSqlText;

            List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo> questions = new List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo>();
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo newReportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            newReportQuestion.FilterName = "@ANIO";
            newReportQuestion.FilterPrompt = "Año";
            newReportQuestion.FieldType = "NUMERO";
            newReportQuestion.CompareOperator = "=";
            newReportQuestion.Obligatorio = true;

            questions.Add(newReportQuestion);

            // As elsewhere, the save result is kept only while the report has no Id of its own.
            if (theReport.ActualizarPorChk == true)
                reportId = theReportBAL.Save(theReport, questions);

            if (theReport.Id > 0)
            {
                reportId = theReport.Id;
            }

            //CREACION DEL REPORTE
            if (theReport.ActualizarPorChk == true)
            {
                // The embedded layout is written only when the flag allowed the report save, so
                // report and layout are refreshed together or not at all.
                byte[] rptData = Properties.Resources.Compras_Totales02;
                CLS_FileAttach theFileAttachBAL = new CLS_FileAttach();
                CLS_FileAttachInfo theFileAttachInfo = theFileAttachBAL.GetFileAttach("dbCONF_REPORTES", reportId, false);
                if (theFileAttachInfo == null || theFileAttachInfo.Id <= 0)
                    theFileAttachInfo = new CLS_FileAttachInfo() { ProgramSec = "dbCONF_REPORTES", IdSec = reportId };
                theFileAttachInfo.ProgramSec = "dbCONF_REPORTES";
                theFileAttachInfo.IdSec = reportId;
                theFileAttachInfo.AttachDate = DateTime.Now;
                theFileAttachInfo.FileName = "Compras_Totales.rpt";
                theFileAttachInfo.FileData = rptData;
                theFileAttachBAL.Save(theFileAttachInfo);
            }

            return reportId;
        }

        public int getOrCreateReportIngresosVsEgresos()
        {
            int reportId = 0;

            /*CREACION DEL QUERY*/
            string newSqlText = "EXEC [DBO].[usp_AUDITANET_GET_COMPRAS_TOTALES] @ANIO = @ANIO";

            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL theReportBAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
            string reportName = "IngresoVsEgresoAnual";
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo theReport = theReportBAL.GetReport(reportName);
            if (theReport == null || theReport.Id <= 0)
                theReport = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo();
            theReport.Name = reportName;
            theReport.Description = "Formato de impresion";
            theReport.ReportType = CLS_ReportInfo.eReportType.Query;
            theReport.SQLStatement = newSqlText;

            List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo> questions = new List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo>();
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo newReportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            newReportQuestion.FilterName = "@ANIO";
            newReportQuestion.FilterPrompt = "Año";
            newReportQuestion.FieldType = "NUMERO";
            newReportQuestion.CompareOperator = "=";
            newReportQuestion.Obligatorio = true;

            questions.Add(newReportQuestion);

            if (theReport.ActualizarPorChk == true)
                reportId = theReportBAL.Save(theReport, questions);

            if (theReport.Id > 0)
            {
                reportId = theReport.Id;
            }

            //CREACION DEL REPORTE
            if (theReport.ActualizarPorChk == true)
            {
                // The layout bytes come from ResumenIngresoVsEgreso01 and are stored as
                // ResumenIngresoVsEgreso.rpt under this report's id, separate from the purchases
                // layout.
                byte[] rptData = Properties.Resources.ResumenIngresoVsEgreso01;
                CLS_FileAttach theFileAttachBAL = new CLS_FileAttach();
                CLS_FileAttachInfo theFileAttachInfo = theFileAttachBAL.GetFileAttach("dbCONF_REPORTES", reportId, false);
                if (theFileAttachInfo == null || theFileAttachInfo.Id <= 0)
                    theFileAttachInfo = new CLS_FileAttachInfo() { ProgramSec = "dbCONF_REPORTES", IdSec = reportId };
                theFileAttachInfo.ProgramSec = "dbCONF_REPORTES";
                theFileAttachInfo.IdSec = reportId;
                theFileAttachInfo.AttachDate = DateTime.Now;
                theFileAttachInfo.FileName = "ResumenIngresoVsEgreso.rpt";
                theFileAttachInfo.FileData = rptData;
                theFileAttachBAL.Save(theFileAttachInfo);
            }

            return reportId;
        }

        /// <summary>
        /// Sales-by-product report over a required date range. It attaches Ventas_producto_80_20 as
        /// Ventas_Producto_80_20.rpt.
        /// </summary>
        public int getOrCreateReportVentasProducto8020()
        {
            int reportId = 0;

            /*CREACION DEL QUERY*/
            string newSqlText = "EXEC [DBO].[usp_AUDITANET_GET_VENTAS_POR_PRODUCTO] @FechaInicial = @FechaInicial,@FechaFinal = @FechaFinal";

            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL theReportBAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
            string reportName = "GetVentasProducto80-20";
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo theReport = theReportBAL.GetReport(reportName);
            if (theReport == null || theReport.Id <= 0)
            {
                theReport = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo();
            }
            theReport.Name = reportName;
            theReport.Description = "Formato de impresion";
            theReport.ReportType = CLS_ReportInfo.eReportType.Query;
            theReport.SQLStatement = newSqlText;

            List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo> questions = new List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo>();
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo newReportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            newReportQuestion.FilterName = "@FechaInicial";
            newReportQuestion.FilterPrompt = "Fecha de Inicio";
            newReportQuestion.FieldType = "FECHA";
            newReportQuestion.CompareOperator = ">=";
            newReportQuestion.Obligatorio = true;

            questions.Add(newReportQuestion);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo newReportQuestion2 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            newReportQuestion2.FilterName = "@FechaFinal";
            newReportQuestion2.FilterPrompt = "Fecha Final";
            newReportQuestion2.FieldType = "FECHA";
            newReportQuestion2.CompareOperator = "<=";
            newReportQuestion2.Obligatorio = true;
            questions.Add(newReportQuestion2);

            if (theReport.ActualizarPorChk == true)
                reportId = theReportBAL.Save(theReport, questions);

            if (theReport.Id > 0)
            {
                reportId = theReport.Id;
            }

            //CREACION DEL REPORTE
            if (theReport.ActualizarPorChk == true)
            {
                // The resource name's casing differs from the stored file name. Only the FileName
                // string set below reaches the attachment record.
                byte[] rptData = Properties.Resources.Ventas_producto_80_20;
                CLS_FileAttach theFileAttachBAL = new CLS_FileAttach();
                CLS_FileAttachInfo theFileAttachInfo = theFileAttachBAL.GetFileAttach("dbCONF_REPORTES", reportId, false);
                if (theFileAttachInfo == null || theFileAttachInfo.Id <= 0)
                    theFileAttachInfo = new CLS_FileAttachInfo() { ProgramSec = "dbCONF_REPORTES", IdSec = reportId };
                theFileAttachInfo.ProgramSec = "dbCONF_REPORTES";
                theFileAttachInfo.IdSec = reportId;
                theFileAttachInfo.AttachDate = DateTime.Now;
                theFileAttachInfo.FileName = "Ventas_Producto_80_20.rpt";
                theFileAttachInfo.FileData = rptData;
                theFileAttachBAL.Save(theFileAttachInfo);
            }

            return reportId;
        }


        /// <summary>
        /// Purchases-by-product counterpart of the sales report, with the same two date prompts.
        /// The Compras_Producto_80_20_04 layout is stored under that same name plus .rpt.
        /// </summary>
        public int getOrCreateReportComprasProducto8020()
        {
            int reportId = 0;

            /*CREACION DEL QUERY*/
            string newSqlText = "EXEC [DBO].[usp_AUDITANET_GET_COMPRAS_POR_PRODUCTO] @FechaInicial = @FechaInicial,@FechaFinal = @FechaFinal";

            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL theReportBAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
            string reportName = "GetComprasProducto80-20";
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo theReport = theReportBAL.GetReport(reportName);
            if (theReport == null || theReport.Id <= 0)
                theReport = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo();
            theReport.Name = reportName;
            theReport.Description = "Formato de impresion";
            theReport.ReportType = CLS_ReportInfo.eReportType.Query;
            theReport.SQLStatement = newSqlText;

            List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo> questions = new List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo>();
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo newReportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            newReportQuestion.FilterName = "@FechaInicial";
            newReportQuestion.FilterPrompt = "Fecha de Inicio";
            newReportQuestion.FieldType = "FECHA";
            newReportQuestion.CompareOperator = ">=";
            newReportQuestion.Obligatorio = true;

            questions.Add(newReportQuestion);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo newReportQuestion2 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            newReportQuestion2.FilterName = "@FechaFinal";
            newReportQuestion2.FilterPrompt = "Fecha Final";
            newReportQuestion2.FieldType = "FECHA";
            newReportQuestion2.CompareOperator = "<=";
            newReportQuestion2.Obligatorio = true;
            questions.Add(newReportQuestion2);

            if (theReport.ActualizarPorChk == true)
                reportId = theReportBAL.Save(theReport, questions);

            // Same override as elsewhere: a found report's Id replaces whatever Save returned, so
            // the attachment below is keyed on the stored report.
            if (theReport.Id > 0) reportId = theReport.Id;

            //CREACION DEL REPORTE
            if (theReport.ActualizarPorChk == true)
            {
                byte[] rptData = Properties.Resources.Compras_Producto_80_20_04;
                CLS_FileAttach theFileAttachBAL = new CLS_FileAttach();
                CLS_FileAttachInfo theFileAttachInfo = theFileAttachBAL.GetFileAttach("dbCONF_REPORTES", reportId, false);
                if (theFileAttachInfo == null || theFileAttachInfo.Id <= 0)
                    theFileAttachInfo = new CLS_FileAttachInfo() { ProgramSec = "dbCONF_REPORTES", IdSec = reportId };
                theFileAttachInfo.ProgramSec = "dbCONF_REPORTES";
                theFileAttachInfo.IdSec = reportId;
                theFileAttachInfo.AttachDate = DateTime.Now;
                theFileAttachInfo.FileName = "Compras_Producto_80_20_04.rpt";
                theFileAttachInfo.FileData = rptData;
                theFileAttachBAL.Save(theFileAttachInfo);
            }

            return reportId;
        }

        public int getOrCreateReportComparativoClient()
        {
            int theReportId = 0;
            CLS_MAESTRA theMaestra = new CLS_MAESTRA();
            string theGComprobanteSATENC = theMaestra.GetHeaderTableName("gComprobanteSATENC");
            // @ComprobanteENC has no closing delimiter, so any longer identifier in the script
            // that starts with it would also be rewritten, since Replace matches plain substrings.
            string theSQL = Properties.Resources.ReporteComparativo_Cliente_Proveedor.Replace("@ComprobanteENC", theGComprobanteSATENC);
            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL theReportBAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
            string ReportName = "ReporteComparativoClientes";
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo theReport = theReportBAL.GetReport(ReportName);
            if (theReport == null || theReport.Id <= 0)
                theReport = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo();
            theReport.Name = ReportName;
            theReport.Description = "Reporte comparativo entre periodos de las ventas realizadas a clientes.";
            theReport.ReportType = CLS_ReportInfo.eReportType.Query;
            theReport.SQLStatement = theSQL;

            List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo> reportQuestions = new List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo>();
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            // Start prompts use >= and end prompts <=, pairing @pInit1 with @pFin1 and @pInit2
            // with @pFin2.
            theReportQuestion.FilterName = "@pInit1";
            theReportQuestion.FilterPrompt = "Fecha de Inicio de Primer Periodo";
            theReportQuestion.FieldType = "FECHA";
            theReportQuestion.CompareOperator = ">=";
            theReportQuestion.Obligatorio = true;
            reportQuestions.Add(theReportQuestion);

            // The variable is pointed at a fresh object for each prompt. Reusing the old instance
            // would add the same object to the list several times, and every entry would show the
            // last settings.
            theReportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion.FilterName = "@pFin1";
            theReportQuestion.FilterPrompt = "Fecha Final de Primer Periodo";
            theReportQuestion.FieldType = "FECHA";
            theReportQuestion.CompareOperator = "<=";
            theReportQuestion.Obligatorio = true;
            reportQuestions.Add(theReportQuestion);

            theReportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion.FilterName = "@pInit2";
            theReportQuestion.FilterPrompt = "Fecha de Inicio de Segundo Periodo";
            theReportQuestion.FieldType = "FECHA";
            theReportQuestion.CompareOperator = ">=";
            theReportQuestion.Obligatorio = true;
            reportQuestions.Add(theReportQuestion);

            theReportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion.FilterName = "@pFin2";
            theReportQuestion.FilterPrompt = "Fecha Final de Segundo Periodo";
            theReportQuestion.FieldType = "FECHA";
            theReportQuestion.CompareOperator = "<=";
            theReportQuestion.Obligatorio = true;
            reportQuestions.Add(theReportQuestion);

            if (theReport.ActualizarPorChk == true)
                theReportId = theReportBAL.Save(theReport, reportQuestions);
            if (theReport.Id > 0) theReportId = theReport.Id;
            //CREACION DEL REPORTE
            if (theReport.ActualizarPorChk == true)
            {
                byte[] rptData = Properties.Resources.ReportComparativoClientes;
                CLS_FileAttach theFileAttachBAL = new CLS_FileAttach();
                // The attachment is keyed on theReportId, which at this point holds either the
                // found Id or Save's result.
                CLS_FileAttachInfo theFileAttachInfo = theFileAttachBAL.GetFileAttach("dbCONF_REPORTES", theReportId, false);
                if (theFileAttachInfo == null || theFileAttachInfo.Id <= 0)
                    theFileAttachInfo = new CLS_FileAttachInfo() { ProgramSec = "dbCONF_REPORTES", IdSec = theReportId };
                theFileAttachInfo.ProgramSec = "dbCONF_REPORTES";
                theFileAttachInfo.IdSec = theReportId;
                theFileAttachInfo.AttachDate = DateTime.Now;
                theFileAttachInfo.FileName = "ReporteComparativoClientes.rpt";
                theFileAttachInfo.FileData = rptData;
                theFileAttachBAL.Save(theFileAttachInfo);
            }
            return theReportId;
        }


        /// <summary>
        /// Turns the customer comparison script into a supplier one by text substitution, then
        /// registers it with its own name, prompts and layout.
        /// </summary>
        public int getOrCreateReportComparativoSupplier()
        {
            int theReportId = 0;
            CLS_MAESTRA theMaestra = new CLS_MAESTRA();
            string theGComprobanteSATENC = theMaestra.GetHeaderTableName("gComprobanteSATENC");
            string theSQL = Properties.Resources.ReporteComparativo_Cliente_Proveedor.Replace("@ComprobanteENC", theGComprobanteSATENC);
            // The replacements are case sensitive and run in order: clientes becomes proveedores,
            // rfcreceptorsat becomes rfcemisorsat, then eclient becomes the supplier table. Any
            // eclientes is already eproveedores before the eclient step, so that step only sees
            // eclient not followed by es.
            theSQL = theSQL.Replace("clientes", "proveedores").Replace("rfcreceptorsat", "rfcemisorsat");
            string eSupplier = theMaestra.GetHeaderTableName("eSupplier");
            // If GetHeaderTableName returns null for eSupplier, String.Replace removes every
            // eclient occurrence, because a null new value deletes the match.
            theSQL = theSQL.Replace("eclient", eSupplier);

            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL theReportBAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
            // This name differs from the customer report's name, so both can exist side by side
            // even though they start from the same resource script.
            string ReportName = "ReporteComparativoSupplier";
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo theReport = theReportBAL.GetReport(ReportName);
            if (theReport == null || theReport.Id <= 0)
            {
                theReport = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo();
            }
            theReport.Name = ReportName;
            theReport.Description = "Reporte comparativo entre periodos de las compras realizadas a proveedores.";
            theReport.ReportType = CLS_ReportInfo.eReportType.Query;
            theReport.SQLStatement = theSQL;

            List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo> reportQuestions = new List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo>();
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion.FilterName = "@pInit1";
            theReportQuestion.FilterPrompt = "Fecha de Inicio de Primer Periodo";
            theReportQuestion.FieldType = "FECHA";
            theReportQuestion.CompareOperator = ">=";
            theReportQuestion.Obligatorio = true;
            reportQuestions.Add(theReportQuestion);

            theReportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion.FilterName = "@pFin1";
            theReportQuestion.FilterPrompt = "Fecha Final de Primer Periodo";
            theReportQuestion.FieldType = "FECHA";
            theReportQuestion.CompareOperator = "<=";
            theReportQuestion.Obligatorio = true;
            reportQuestions.Add(theReportQuestion);

            theReportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion.FilterName = "@pInit2";
            theReportQuestion.FilterPrompt = "Fecha de Inicio de Segundo Periodo";
            theReportQuestion.FieldType = "FECHA";
            theReportQuestion.CompareOperator = ">=";
            theReportQuestion.Obligatorio = true;
            reportQuestions.Add(theReportQuestion);

            theReportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion.FilterName = "@pFin2";
            theReportQuestion.FilterPrompt = "Fecha Final de Segundo Periodo";
            theReportQuestion.FieldType = "FECHA";
            theReportQuestion.CompareOperator = "<=";
            theReportQuestion.Obligatorio = true;
            reportQuestions.Add(theReportQuestion);

            // Prompts are identical to the customer report, since the substitutions change only
            // the script, not the question definitions.
            if (theReport.ActualizarPorChk == true)
                theReportId = theReportBAL.Save(theReport, reportQuestions);
            if (theReport.Id > 0) theReportId = theReport.Id;
            //CREACION DEL REPORTE
            if (theReport.ActualizarPorChk == true)
            {
                byte[] rptData = Properties.Resources.ReportComparativoSuppliers;
                CLS_FileAttach theFileAttachBAL = new CLS_FileAttach();
                CLS_FileAttachInfo theFileAttachInfo = theFileAttachBAL.GetFileAttach("dbCONF_REPORTES", theReportId, false);
                if (theFileAttachInfo == null || theFileAttachInfo.Id <= 0)
                    theFileAttachInfo = new CLS_FileAttachInfo() { ProgramSec = "dbCONF_REPORTES", IdSec = theReportId };
                theFileAttachInfo.ProgramSec = "dbCONF_REPORTES";
                theFileAttachInfo.IdSec = theReportId;
                theFileAttachInfo.AttachDate = DateTime.Now;
                // The layout is stored as ReporteComparativoProveedores.rpt, while the report
                // itself is named ReporteComparativoSupplier.
                theFileAttachInfo.FileName = "ReporteComparativoProveedores.rpt";
                theFileAttachInfo.FileData = rptData;
                theFileAttachBAL.Save(theFileAttachInfo);
            }
            return theReportId;
        }


        //******************************CUBOS******************************

        //Reporte

        /// <summary>
        /// Obtiene o crea el reporte de productos.
        /// </summary>
        /// <returns>El id del reporte.</returns>
        public int getOrCreateReportProducts()
        {
            // Source report for the product cube. It stores aud_query_productosanual as is, with a
            // required year prompt and an origin prompt linked to a help lookup. No layout is
            // attached.
            int reportId = 0;

            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL theReportBAL
                = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
            string reportName = "GetProductosAnual";
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo theReport
                = theReportBAL.GetReport(reportName);
            if (theReport == null || theReport.Id <= 0)
                theReport = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo();
            theReport.Name = reportName;
            theReport.Description = "Formato de impresion";
            theReport.ReportType = CLS_ReportInfo.eReportType.Query;
            theReport.SQLStatement = Properties.Resources.aud_query_productosanual;

            List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo> questions
                = new List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo>();

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo newReportQuestion
               = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();

            newReportQuestion.FilterName = "@ANIO";
            newReportQuestion.FilterPrompt = "AÑO";
            newReportQuestion.FieldType = "NUMERO";
            newReportQuestion.CompareOperator = "=";
            newReportQuestion.Obligatorio = true;

            questions.Add(newReportQuestion);

            newReportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            newReportQuestion.FilterName = "@ORIGEN";
            newReportQuestion.FilterPrompt = "ORIGEN";
            newReportQuestion.FieldType = "TEXTO";
            newReportQuestion.CompareOperator = "=";
            // HelpId comes from GetOrCreateReportHelp, which may insert a help record. It runs on
            // every call, even when ActualizarPorChk is false and nothing else is saved, and a
            // result of 0 means the origin book had no table name.
            newReportQuestion.HelpId = GetOrCreateReportHelp();
            newReportQuestion.Obligatorio = true;

            questions.Add(newReportQuestion);

            if (theReport.ActualizarPorChk == true)
                reportId = theReportBAL.Save(theReport, questions);

            // The returned id is what CreateProductsCube stores as the cube's ReportSourceId.
            if (theReport.Id > 0)
            {
                reportId = theReport.Id;
            }
            return reportId;
        }

        /// <summary>
        /// Returns the id of the help lookup for the origin book, creating it on first use. It
        /// returns 0, with no help lookup or insert, when the gOrigen book has no header table
        /// name.
        /// </summary>
        private int GetOrCreateReportHelp()
        {
            CLS_Book theBook = new CLS_Book();
            int originBookId = theBook.GetBookId("gOrigen");
            CLS_MAESTRA theMaestra = new CLS_MAESTRA();
            string maestraName = theMaestra.GetHeaderTableName("gOrigen");
            int theID = 0;
            if (!string.IsNullOrEmpty(maestraName))
            {
                /*
                * primero verifica si existen ayudas para este libro, en caso de no existir,
                * entonces creara una ayuda para este libro en especifico.
                 */
                LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer.CLS_HELP theHELP = new LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer.CLS_HELP();
                // Only Description is set on the probe when it is passed to FindBy. When the list
                // comes back non-empty, the first entry's Id is taken and any later entries are
                // ignored.
                LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_TabEstInfo theTabEst = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_TabEstInfo();
                theTabEst.Description = "AYUDA-OrigenComprobante";
                System.Collections.Generic.List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_TabEstInfo> helpList = theHELP.FindBy(theTabEst);
                if (helpList != null && helpList.Count > 0)
                    theID = helpList[0].Id;
                else
                {
                    // The same probe object is filled in further and inserted as the new help. It
                    // shows two columns, Nombre and Descripcion, under matching headers, and
                    // points at the origin table.
                    theTabEst.Field1 = "Nombre";
                    theTabEst.Field2 = "Descripcion";
                    // Code joins a fixed prefix with the book id found for the table name. For a
                    // book id of 12 the code is AF4-12.
                    theTabEst.Code = string.Format("AF4-{0}", theMaestra.GetBookIdbyTableName(maestraName));
                    theTabEst.Header1 = "Nombre";
                    theTabEst.Header2 = "Descripcion";
                    theTabEst.TableName = maestraName;
                    // Insert's return value becomes both the object's Id and this method's result.
                    theTabEst.Id = theHELP.Insert(theTabEst);
                    theID = theTabEst.Id;
                }
            }
            return theID;
        }
        //CUBO
        /// <summary>
        /// Crea un cubo para productos.
        /// </summary>
        public void CreateProductsCube()
        {

            // Creates the ResumenAnualProductos cube only when FindBy returns no match. An
            // existing cube is left untouched, including its source report and layout.
            try
            {
                CLS_OLAPCubeInfo theCube = new CLS_OLAPCubeInfo();
                theCube.Name = "ResumenAnualProductos";

                CLS_OLAPCube theCubeBAL = new CLS_OLAPCube();
                // The probe has only Name set. A null or empty list is read as no cube existing
                // yet.
                List<CLS_OLAPCubeInfo> list = theCubeBAL.FindBy(theCube);
                if (list == null || list.Count <= 0)
                {
                    int theID = 0;
                    // A fresh info object is built for the insert, so nothing from the probe
                    // carries over except the name, which is set again here.
                    theCube = new CLS_OLAPCubeInfo();
                    theCube.Name = "ResumenAnualProductos";
                    theCube.Description = theCube.Name;
                    // getOrCreateReportProducts runs here, so creating the cube may also create or
                    // update the source report and its origin help. A 0 is stored as is when that
                    // report was not saved.
                    theCube.ReportSourceId = getOrCreateReportProducts();
                    theCube.AllowExportExcel = true;
                    theCube.AllowPrintPreview = true;

                    // The cube id returned by Save is written back onto the info object and keys
                    // the layout attachment below.
                    theID = theCubeBAL.Save(theCube);
                    theCube.Id = theID;


                    //Y EL ARCHIVO PREDETERMINADO
                    CLS_FileAttach theFA = new CLS_FileAttach();
                    CLS_FileAttachInfo theFAI;
                    // The layout is stored under the program key OlapCubeLayout and the file name
                    // layout, as the UTF-8 bytes of the CuboProductos text resource.
                    theFAI = new CLS_FileAttachInfo()
                    {
                        ProgramSec = "OlapCubeLayout",
                        IdSec = theID,
                        AttachDate = DateTime.Now,
                        FileName = "layout",
                        FileData = System.Text.Encoding.UTF8.GetBytes(Properties.Resources.CuboProductos)
                    };
                    // If this save fails, the cube row already exists, so a later call finds it by
                    // name and skips both the cube and its layout.
                    theFA.Save(theFAI);
                }
            }
            catch (Exception ex)
            {
                // Every failure, including those from the nested report and help calls, is
                // rethrown as a new Exception whose message is prefixed with the class and method
                // names. The original exception object is not attached.
                string msgErr = string.Format("CLS_ReportsBAl.CreateProductsCube: {0}",
                    ex.Message);
                throw new System.Exception(msgErr);
            }
        }

        /// <summary>
        /// Second product report, GetProductosAnual2, running SP_AUD_RESUMENPRODUCTOSANUAL with
        /// origin then year. The question order matches the parameter order in the EXEC text, and
        /// the rpt_aud_products01_0_2 layout is attached.
        /// </summary>
        public int getOrCreateReportProductsAnual()
        {
            int reportId = 0;

            /*CREACION DEL QUERY*/
            string newSqlText = "EXEC [DBO].[SP_AUD_RESUMENPRODUCTOSANUAL] @ORIGEN=@ORIGEN, @ANIO = @ANIO";

            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL theReportBAL
                = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
            string reportName = "GetProductosAnual2";
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo theReport
                = theReportBAL.GetReport(reportName);
            if (theReport == null || theReport.Id <= 0)
                theReport = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo();
            theReport.Name = reportName;
            theReport.Description = "GetProductosAnual2";
            theReport.ReportType = CLS_ReportInfo.eReportType.Query;
            theReport.SQLStatement = newSqlText;

            List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo> questions
                = new List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo>();
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo newReportQuestion
                = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            newReportQuestion.FilterName = "@ORIGEN";
            newReportQuestion.FilterPrompt = "Origen";
            newReportQuestion.FieldType = "TEXTO";
            newReportQuestion.CompareOperator = "=";
            newReportQuestion.Obligatorio = true;
            // The origin prompt again uses GetOrCreateReportHelp. This method and
            // getOrCreateReportProducts therefore get the same help id whenever FindBy returns
            // that record first.
            newReportQuestion.HelpId = GetOrCreateReportHelp();
            questions.Add(newReportQuestion);


            newReportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            newReportQuestion.FilterName = "@ANIO";
            newReportQuestion.FilterPrompt = "Año";
            newReportQuestion.FieldType = "NUMERO";
            newReportQuestion.CompareOperator = "=";
            newReportQuestion.Obligatorio = true;
            questions.Add(newReportQuestion);
            if (theReport.ActualizarPorChk == true)
                reportId = theReportBAL.Save(theReport, questions);

            if (theReport.Id > 0)
            {
                reportId = theReport.Id;
            }

            //EL ARCHIVO .rpt
            if (theReport.ActualizarPorChk == true)
            {
                // The layout is refreshed only when the report save was allowed, keeping the
                // stored report and its .rpt in step.
                byte[] rptData = Properties.Resources.rpt_aud_products01_0_2;
                CLS_FileAttach theFileAttachBAL = new CLS_FileAttach();
                CLS_FileAttachInfo theFileAttachInfo = theFileAttachBAL.GetFileAttach("dbCONF_REPORTES", reportId, false);
                if (theFileAttachInfo == null || theFileAttachInfo.Id <= 0)
                    theFileAttachInfo = new CLS_FileAttachInfo() { ProgramSec = "dbCONF_REPORTES", IdSec = reportId };
                theFileAttachInfo.ProgramSec = "dbCONF_REPORTES";
                theFileAttachInfo.IdSec = reportId;
                theFileAttachInfo.AttachDate = DateTime.Now;
                theFileAttachInfo.FileName = "rpt_aud_products01_0_2.rpt";
                theFileAttachInfo.FileData = rptData;
                theFileAttachBAL.Save(theFileAttachInfo);
            }

            return reportId;
        }

        #region Paper
        /// <summary>
        /// Registers ReportePaper over SP_Audi_ReportesPaper with ten prompts, one per parameter in
        /// the EXEC text and in the same order, then attaches the RPT_Paper14 layout. No prompt
        /// here sets Obligatorio, and even the date prompts are typed TEXTO.
        /// </summary>
        public int getCreateReportPaper()
        {
            int l_Creado = 0;

            // Each name=placeholder pair must keep its placeholder spelled as a FilterName below,
            // for example @TIPOUUID and @TIPOREGBUS.
            string newSqlText = "EXEC [DBO].[SP_Audi_ReportesPaper] @FHAINI=@FHAINI,@FHAFIN=@FHAFIN,@CampoFecha=@CampoFecha,@RFCBusqueda=@RFCBusqueda,@UUIDBusqueda=@UUIDBusqueda,@NumRegistroBusqueda=@NumRegistroBusqueda,@Tipo=@Tipo,@Usuario=@Usuario,@TIPOUUID=@TIPOUUID,@TIPOREGBUS=@TIPOREGBUS";
            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL theReportBAL =
                new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
            
            string reportName = "ReportePaper";

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo theReport =
                    theReportBAL.GetReport(reportName);

            if (theReport == null || theReport.Id <= 0)
                theReport = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo();


            theReport.Name = reportName;
            theReport.Description = "ReportePaper";
            theReport.ReportType = CLS_ReportInfo.eReportType.Query;
            theReport.SQLStatement = newSqlText;

            // The short name CLS_ReportQuestionInfo names the same eBook entity type as the fully
            // qualified one, since the list is assigned to a variable of that full type.
            List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo> questions =
                new List<CLS_ReportQuestionInfo>();

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo newReportQuestion =
                new CLS_ReportQuestionInfo();
            newReportQuestion.FilterName = "@FHAINI";
            newReportQuestion.FilterPrompt = "FechaInicio";
            newReportQuestion.FieldType = "TEXTO";
            newReportQuestion.CompareOperator = "=";
            questions.Add(newReportQuestion);


            CLS_ReportQuestionInfo newReportQuestion2 =
                new CLS_ReportQuestionInfo();
            newReportQuestion2.FilterName = "@FHAFIN";
            newReportQuestion2.FilterPrompt = "FechaFin";
            newReportQuestion2.FieldType = "TEXTO";
            newReportQuestion2.CompareOperator = "=";
            questions.Add(newReportQuestion2);

            CLS_ReportQuestionInfo newReportQuestion3 =
               new CLS_ReportQuestionInfo();
            newReportQuestion3.FilterName = "@CampoFecha";
            newReportQuestion3.FilterPrompt = "CampoFecha";
            newReportQuestion3.FieldType = "TEXTO";
            newReportQuestion3.CompareOperator = "=";
            questions.Add(newReportQuestion3);



            CLS_ReportQuestionInfo newReportQuestion4 =
               new CLS_ReportQuestionInfo();
            newReportQuestion4.FilterName = "@RFCBusqueda";
            newReportQuestion4.FilterPrompt = "RFC";
            newReportQuestion4.FieldType = "TEXTO";
            newReportQuestion4.CompareOperator = "=";
            questions.Add(newReportQuestion4);

            CLS_ReportQuestionInfo newReportQuestion5 =
             new CLS_ReportQuestionInfo();
            newReportQuestion5.FilterName = "@UUIDBusqueda";
            newReportQuestion5.FilterPrompt = "UUID";
            newReportQuestion5.FieldType = "TEXTO";
            newReportQuestion5.CompareOperator = "=";
            questions.Add(newReportQuestion5);

            CLS_ReportQuestionInfo newReportQuestion6 =
               new CLS_ReportQuestionInfo();
            newReportQuestion6.FilterName = "@NumRegistroBusqueda";
            newReportQuestion6.FilterPrompt = "NumRegistroBusqueda";
            newReportQuestion6.FieldType = "TEXTO";
            newReportQuestion6.CompareOperator = "=";
            questions.Add(newReportQuestion6);

            CLS_ReportQuestionInfo newReportQuestion7 =
              new CLS_ReportQuestionInfo();
            newReportQuestion7.FilterName = "@Tipo";
            newReportQuestion7.FilterPrompt = "TipoReporte";
            newReportQuestion7.FieldType = "TEXTO";
            newReportQuestion7.CompareOperator = "=";
            questions.Add(newReportQuestion7);

            CLS_ReportQuestionInfo newReportQuestion8 =
              new CLS_ReportQuestionInfo();
            newReportQuestion8.FilterName = "@Usuario";
            newReportQuestion8.FilterPrompt = "NombreUsuario";
            newReportQuestion8.FieldType = "TEXTO";
            newReportQuestion8.CompareOperator = "=";
            questions.Add(newReportQuestion8);

            CLS_ReportQuestionInfo newReportQuestion9 =
              new CLS_ReportQuestionInfo();
            newReportQuestion9.FilterName = "@TIPOUUID";
            newReportQuestion9.FilterPrompt = "TipoUUID";
            newReportQuestion9.FieldType = "TEXTO";
            newReportQuestion9.CompareOperator = "=";
            questions.Add(newReportQuestion9);

            CLS_ReportQuestionInfo newReportQuestion10 =
              new CLS_ReportQuestionInfo();
            newReportQuestion10.FilterName = "@TIPOREGBUS";
            newReportQuestion10.FilterPrompt = "TipoNumeroReferencia";
            newReportQuestion10.FieldType = "TEXTO";
            newReportQuestion10.CompareOperator = "=";
            questions.Add(newReportQuestion10);

            // l_Creado holds the report id under the same flag and Id rules as the other builders,
            // despite its name.
            if (theReport.ActualizarPorChk == true)
                l_Creado = theReportBAL.Save(theReport, questions);

            if (theReport.Id > 0)
            {
                l_Creado = theReport.Id;
            }

            
            if (theReport.ActualizarPorChk == true)
            {
                byte[] rptData = Properties.Resources.RPT_Paper14;
                CLS_FileAttach theFileAttachBAL = new CLS_FileAttach();
                // The attachment lookup and save use l_Creado, so a report that was neither found
                // nor saved gets its layout keyed on 0.
                CLS_FileAttachInfo theFileAttachInfo = theFileAttachBAL.GetFileAttach("dbCONF_REPORTES", l_Creado, false);
                if (theFileAttachInfo == null || theFileAttachInfo.Id <= 0)
                    theFileAttachInfo = new CLS_FileAttachInfo() { ProgramSec = "dbCONF_REPORTES", IdSec = l_Creado };
                theFileAttachInfo.ProgramSec = "dbCONF_REPORTES";
                theFileAttachInfo.IdSec = l_Creado;
                theFileAttachInfo.AttachDate = DateTime.Now;
                theFileAttachInfo.FileName = "RPT_Paper14.rpt";
                theFileAttachInfo.FileData = rptData;
                theFileAttachBAL.Save(theFileAttachInfo);
            }


            return l_Creado;
        }

        /// <summary>
        /// Installs or updates SP_Audi_ReportesPaper from Get_ReportePaper after replacing five
        /// tokens with physical table names.
        /// </summary>
        public void VerifyDefaultProceduresPaper()
        {

            CLS_MAESTRA theMaestra = new CLS_MAESTRA();

            string theHeaderPagosPagoSAT = theMaestra.GetHeaderTableName("ComplementosPagosDoctoRelacionadoSAT");
            string theHeaderPagosPagoPagosSAT = theMaestra.GetHeaderTableName("ComplementosPagosPagoSAT");
            string theHeaderMaestraName = theMaestra.GetHeaderTableName("gMaestraSAT");
            string theHeaderMaestraSAP = theMaestra.GetHeaderTableName("MaestraSAP");
            string theHeaderMaestraB2B = theMaestra.GetHeaderTableName("MaestraB2B");
            string currentSQL = "";
            /*Get_ReportePaper SP_Audi_ReportesPaper*/
            currentSQL = Properties.Resources.Get_ReportePaper.Replace("gMaestraSAT", theHeaderMaestraName);
            currentSQL = currentSQL.Replace("DocRel", theHeaderPagosPagoSAT);
            currentSQL = currentSQL.Replace("PagosPago", theHeaderPagosPagoPagosSAT);
            // The temporary names TEMP_B2BPaper and TEMP_MaestraPaper in the script become the B2B
            // and SAP master tables.
            currentSQL = currentSQL.Replace("TEMP_B2BPaper", theHeaderMaestraB2B);
            currentSQL = currentSQL.Replace("TEMP_MaestraPaper", theHeaderMaestraSAP);
            if (this.verifyIfStoredExists("SP_Audi_ReportesPaper")) { currentSQL = currentSQL.Replace("CREATE PROCEDURE", "ALTER PROCEDURE"); }
            SqlHelper.ExecuteNonQuery(currentSQL, this.ConnectionString);

        }

        /// <summary>
        /// Installs or updates SP_Aud_PaperComparativo02 from Get_ReportePaper02. Twelve table
        /// tokens, an exclusion value and the company RFC are replaced first.
        /// </summary>
        public void VerifyDefaultProcedurePaper02()
        {

            CLS_MAESTRA theMaestra = new CLS_MAESTRA();

            string theHeaderPagosPagoSAT = theMaestra.GetHeaderTableName("ComplementosPagosDoctoRelacionadoSAT");
            string theHeaderPagosPagoPagosSAT = theMaestra.GetHeaderTableName("ComplementosPagosPagoSAT");
            string theHeaderMaestraName = theMaestra.GetHeaderTableName("gMaestraSAT");
            string theHeaderMaestraSAP = theMaestra.GetHeaderTableName("MaestraSAP");
            string theTablaDirCon = theMaestra.GetHeaderTableName("PContacto");
            string theTablaCatProv = theMaestra.GetHeaderTableName("PProveedor");
            string theConfigPaperTable = theMaestra.GetHeaderTableName("Config_Paper");
            string theOutBoxPaperTable = theMaestra.GetHeaderTableName("OutBoxIPaper");
            string theGComprobanteTable = theMaestra.GetHeaderTableName("gComprobanteSATENC");
            string theErrPaperTable = theMaestra.GetHeaderTableName("Errores_Paper");
            string theExcluirCompTable = theMaestra.GetHeaderTableName("ExcluirComplementosPaper");
            string theExcluirProvErrTable = theMaestra.GetHeaderTableName("ExcluirProveedoresAndErrores");

            CLS_CompaniaBAL theCompania = new CLS_CompaniaBAL();
            CLS_CompaniaInfo theCompaniaInfo = new CLS_CompaniaInfo();
            // The first CLS_CompaniaInfo instance is replaced by GetCompaniaInfo's result, and
            // only its Rfc is used below.
            theCompaniaInfo = theCompania.GetCompaniaInfo();

            string strCompRFC = theCompaniaInfo.Rfc;


            string currentSQL = "";
            currentSQL = Properties.Resources.Get_ReportePaper02.Replace("gMaestraSAT", theHeaderMaestraName);
            currentSQL = currentSQL.Replace("DocRel", theHeaderPagosPagoSAT);
            currentSQL = currentSQL.Replace("PagosPP", theHeaderPagosPagoPagosSAT);
            // MaestraSAP is replaced after gMaestraSAT. The two tokens differ in their last
            // letter, so neither matches inside the other.
            currentSQL = currentSQL.Replace("MaestraSAP", theHeaderMaestraSAP);
            currentSQL = currentSQL.Replace("ConfigP", theConfigPaperTable);
            currentSQL = currentSQL.Replace("EmailPaper", theOutBoxPaperTable);
            currentSQL = currentSQL.Replace("DirCon", theTablaDirCon);
            currentSQL = currentSQL.Replace("CatProv", theTablaCatProv);
            currentSQL = currentSQL.Replace("CompSAT", theGComprobanteTable);
            currentSQL = currentSQL.Replace("Errores_P", theErrPaperTable);
            currentSQL = currentSQL.Replace("BookExcluir", theExcluirCompTable);
            currentSQL = currentSQL.Replace("ExcProvError", theExcluirProvErrTable);
            // @ValorExclusion becomes the enum member's name, ExcluirProveedor, as plain text in
            // the script.
            currentSQL = currentSQL.Replace("@ValorExclusion", CLS_ExcluirProveedoresAndErrores_Info.TipoExclusionPaper.ExcluirProveedor.ToString());
            // The RFC is quote-doubled the same way verifyIfStoredExists treats names, so a value
            // with an apostrophe stays a valid literal. A null RFC becomes an empty string.
            currentSQL = currentSQL.Replace("Comp_RFC", (strCompRFC ?? string.Empty).Replace("'", "''"));

            // The existence check uses the procedure name SP_Aud_PaperComparativo02, so reruns
            // alter that procedure rather than create it again.
            if (this.verifyIfStoredExists("SP_Aud_PaperComparativo02")) { currentSQL = currentSQL.Replace("CREATE PROCEDURE", "ALTER PROCEDURE"); }
            SqlHelper.ExecuteNonQuery(currentSQL, this.ConnectionString);

        }
        #endregion
        /// <summary>
        /// Installs or updates the usp_TruncateTable procedure, using the shared constant for the
        /// existence check. The script takes no substitutions.
        /// </summary>
        public void VerifyTruncateTableSP()
        {
            string currentSQL = Properties.Resources.usp_TruncateTable;
            if (this.verifyIfStoredExists(CLS_Reports_BAL.TruncateTableSpName))
            {
                currentSQL = currentSQL.Replace("CREATE PROCEDURE", "ALTER PROCEDURE");
            }

            SqlHelper.ExecuteNonQuery(currentSQL, this.ConnectionString);
        }

        public int GetOrCreateUpdatePaymentId()
        {
            int theReportId = 0;
            CLS_MAESTRA theMaestra = new CLS_MAESTRA();
            // scr_CorreccionPagosId is stored as is. Running this report runs whatever that script
            // contains, through the same report mechanism as the read-only reports.
            string theSQL = Properties.Resources.scr_CorreccionPagosId;
            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL theReportBAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
            string ReportName = CLS_Reports_BAL.UpdatePaymentIdReportName;
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo theReport = theReportBAL.GetReport(ReportName);
            if (theReport == null || theReport.Id <= 0)
                theReport = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo();
            theReport.Name = ReportName;
            theReport.Description = "Proceso para corregir los Ids de Pagos.";
            theReport.ReportType = CLS_ReportInfo.eReportType.Query;
            theReport.SQLStatement = theSQL;

            List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo> reportQuestions = new List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo>();
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo reportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            reportQuestion.FilterName = "@FHA_ALTA_INIPARAM";
            reportQuestion.FilterPrompt = "Fecha Inicial";
            reportQuestion.FieldType = "FECHA";
            reportQuestion.CompareOperator = "=";
            reportQuestion.Obligatorio = true;
            reportQuestions.Add(reportQuestion);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo reportQuestion2 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            reportQuestion2.FilterName = "@FHA_ALTA_FINPARAM";
            reportQuestion2.FilterPrompt = "Fecha Final";
            reportQuestion2.FieldType = "FECHA";
            reportQuestion2.CompareOperator = "=";
            reportQuestion2.Obligatorio = true;
            reportQuestions.Add(reportQuestion2);


            // Save and Id rules match the other builders, so the correction report's id comes back
            // even when the flag blocks the save.
            if (theReport.ActualizarPorChk == true)
                theReportId = theReportBAL.Save(theReport, reportQuestions);
            if (theReport.Id > 0) theReportId = theReport.Id;
            return theReportId;
        }

        /// <summary>
        /// Obtiene o crea el reporte de auditoria 3.
        /// </summary>
        /// <returns></returns>
        public int GetOrCreateReporteAuditoria3()
        {
            // Third audit report. Six @-wrapped table tokens are replaced in scr_Auditar3, and the
            // prompts match the main audit report.
            int theReportId = 0;
            CLS_MAESTRA theMaestra = new CLS_MAESTRA();
          
            string theGMaestraSAT = theMaestra.GetHeaderTableName("gMaestraSAT");
            string theGMaestra = theMaestra.GetHeaderTableName("gMaestra");
            string theGRecibos = theMaestra.GetHeaderTableName("gRecibos");
            string theGRecibosSAT = theMaestra.GetHeaderTableName("gRecibosSAT");
            string theGComprobanteENC = theMaestra.GetHeaderTableName("gComprobanteENC");
			string theGComprobanteSATENC = theMaestra.GetHeaderTableName("gComprobanteSATENC");

            // @gRecibosSAT@ and @gRecibos@ share a prefix but end differently because of the
            // closing @, so replacing either one first leaves the other intact. The same holds for
            // the two voucher tokens.
            string theSQL = Properties.Resources.scr_Auditar3.Replace("@gMaestraSAT@", theGMaestraSAT).Replace("@gMaestra@", theGMaestra).Replace("@gComprobanteSATENC@", theGComprobanteSATENC).Replace("@gRecibosSAT@", theGRecibosSAT).Replace("@gComprobanteENC@", theGComprobanteENC).Replace("@gRecibos@", theGRecibos);
            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL theReportBAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
            string ReportName = "AuditaNet_Auditoria3";
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo theReport = theReportBAL.GetReport(ReportName);
            if (theReport == null || theReport.Id <= 0)
                theReport = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo();
            theReport.Name = ReportName;
            theReport.Description = "Reporte principal de auditoria de comprobantes 3.";
            theReport.ReportType = CLS_ReportInfo.eReportType.Query;
            theReport.SQLStatement = theSQL;

            List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo> reportQuestions = new List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo>();
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion.FilterName = "@ANIO";
            theReportQuestion.FilterPrompt = "Año";
            theReportQuestion.FieldType = "NUMERO";
            theReportQuestion.CompareOperator = "=";
            theReportQuestion.Obligatorio = true;
            reportQuestions.Add(theReportQuestion);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion2 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion2.FilterName = "@MES";
            theReportQuestion2.FilterPrompt = "Mes";
            theReportQuestion2.FieldType = "NUMERO";
            theReportQuestion2.CompareOperator = "=";
            theReportQuestion2.Obligatorio = true;
            reportQuestions.Add(theReportQuestion2);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion3 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion3.FilterName = "@PORFECHATIMBRADO";
            theReportQuestion3.FilterPrompt = "Por Fecha de Timbrado";
            theReportQuestion3.FieldType = "NUMERO";
            theReportQuestion3.CompareOperator = "=";
            theReportQuestion3.Obligatorio = true;
            reportQuestions.Add(theReportQuestion3);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion4 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion4.FilterName = "@ORIGEN";
            theReportQuestion4.FilterPrompt = "Origen";
            theReportQuestion4.FieldType = "TEXTO";
            theReportQuestion4.CompareOperator = "=";
            theReportQuestion4.Obligatorio = true;
            reportQuestions.Add(theReportQuestion4);
            if (theReport.ActualizarPorChk == true)
                theReportId = theReportBAL.Save(theReport, reportQuestions);
            // As elsewhere, a found report's Id replaces Save's result.
            if (theReport.Id > 0) theReportId = theReport.Id;
            return theReportId;
        }

        /// <summary>
        /// Obtiene o crea el reporte de la bitacora de modificaciones.
        /// </summary>
        /// <returns></returns>
        public int getOrCreateReportBitacoraModificaciones()
        {
            // Registers the SAP modification log report. Its SQL comes from
            // ScriptsBitacoraModificaciones, and its six prompts use worded operators such as
            // Mayor Igual a instead of symbols.
            int theReportId = 0;
            CLS_Bitacora_UpdateAndExclude_PaperBAL theBitacora =
                new CLS_Bitacora_UpdateAndExclude_PaperBAL();


            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL theReportBAL =
                new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
            string ReportName = "BitacoradeModificacionesInterfaseSAP";
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo theReport =
                theReportBAL.GetReport(ReportName);

            if (theReport == null || theReport.Id <= 0)
                theReport = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo();


            theReport.Name = ReportName;
            theReport.Description = "Bitacora de Modificaciones de registros SAP Paper";
            theReport.ReportType = CLS_ReportInfo.eReportType.Query;


            theReport.SQLStatement = theBitacora.ScriptsBitacoraModificaciones();

            List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo> reportQuestions =
                new List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo>();

            //Campos del WHERE en el SQL para el reporte

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion =
                new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();

            // All six question objects are created first and filled in afterwards. Each is still a
            // separate instance, so the list holds six distinct prompts.
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion2 =
                new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion3 =
                new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion4 =
                new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion5 =
                new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion6 =
                new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();


            theReportQuestion.FilterName = "@FHAINI";
            theReportQuestion.FilterPrompt = "Fecha Inicial";
            theReportQuestion.FieldType = "FECHA";
            theReportQuestion.CompareOperator = "Mayor Igual a";
            reportQuestions.Add(theReportQuestion);

            theReportQuestion2.FilterName = "@FHAFIN";
            theReportQuestion2.FilterPrompt = "Fecha Final";
            theReportQuestion2.FieldType = "FECHA";
            theReportQuestion2.CompareOperator = "Menor Igual a";
            reportQuestions.Add(theReportQuestion2);

            theReportQuestion3.FilterName = "@CFDINUM";
            theReportQuestion3.FilterPrompt = "CfdiNumRegistroSAP";
            theReportQuestion3.FieldType = "TEXTO";
            theReportQuestion3.CompareOperator = "Igual a";
            reportQuestions.Add(theReportQuestion3);

            theReportQuestion4.FilterName = "@PAYMENTNUM";
            theReportQuestion4.FilterPrompt = "PaymentNumRegistroSAP";
            theReportQuestion4.FieldType = "TEXTO";
            theReportQuestion4.CompareOperator = "Igual a";
            reportQuestions.Add(theReportQuestion4);

            theReportQuestion5.FilterName = "@FXFECHAS";
            theReportQuestion5.FilterPrompt = "Filtrar por Fechas (S ó N)";
            theReportQuestion5.FieldType = "TEXTO";
            theReportQuestion5.CompareOperator = "Igual a";
            // @FXFECHAS defaults to S, and its prompt offers S or N. None of the six prompts in
            // this report is marked required.
            theReportQuestion5.DefaultValue = "S";

            reportQuestions.Add(theReportQuestion5);


            theReportQuestion6.FilterName = "@UUID";
            theReportQuestion6.FilterPrompt = "CfdiUUID";
            theReportQuestion6.FieldType = "TEXTO";
            theReportQuestion6.CompareOperator = "Igual a";
            reportQuestions.Add(theReportQuestion6);



            // Save stores whatever SQL the bitacora class generated on this call, together with
            // the six prompts.
            if (theReport.ActualizarPorChk == true)
                theReportId = theReportBAL.Save(theReport, reportQuestions);
            if (theReport.Id > 0) theReportId = theReport.Id;
            return theReportId;
        }

        /// <summary>
        /// Obtiene o crea el reporte de la bitacora de exclusiones.
        /// </summary>
        /// <returns></returns>
        public int getOrCreateReportBitacoraExclusiones()
        {
            // Same prompts and flow as the modification log report. Its SQL comes from
            // ScriptsBitacoraExclusiones, and it is saved as ReporteBitacoraExclusiones.
            int theReportId = 0;
            CLS_Bitacora_UpdateAndExclude_PaperBAL theBitacora =
                new CLS_Bitacora_UpdateAndExclude_PaperBAL();

            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL theReportBAL =
                new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
            string ReportName = "ReporteBitacoraExclusiones";
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo theReport =
                theReportBAL.GetReport(ReportName);

            if (theReport == null || theReport.Id <= 0)
                theReport = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo();


            theReport.Name = ReportName;
            theReport.Description = "Bitacora de Exclusiones de Pagos Paper";
            theReport.ReportType = CLS_ReportInfo.eReportType.Query;


            // The script text is produced at call time by the bitacora class, so each save stores
            // whatever that method returns then.
            theReport.SQLStatement = theBitacora.ScriptsBitacoraExclusiones();

            List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo> reportQuestions =
                new List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo>();

            //Campos del WHERE en el SQL para el reporte

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion =
                new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion2 =
                new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion3 =
                new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion4 =
                new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion5 =
                new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion6 =
                new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();


            theReportQuestion.FilterName = "@FHAINI";
            theReportQuestion.FilterPrompt = "Fecha Inicial";
            theReportQuestion.FieldType = "FECHA";
            theReportQuestion.CompareOperator = "Mayor Igual a";
            reportQuestions.Add(theReportQuestion);

            theReportQuestion2.FilterName = "@FHAFIN";
            theReportQuestion2.FilterPrompt = "Fecha Final";
            theReportQuestion2.FieldType = "FECHA";
            theReportQuestion2.CompareOperator = "Menor Igual a";
            reportQuestions.Add(theReportQuestion2);

            theReportQuestion3.FilterName = "@CFDINUM";
            theReportQuestion3.FilterPrompt = "CfdiNumRegistroSAP";
            theReportQuestion3.FieldType = "TEXTO";
            theReportQuestion3.CompareOperator = "Igual a";
            reportQuestions.Add(theReportQuestion3);

            theReportQuestion4.FilterName = "@PAYMENTNUM";
            theReportQuestion4.FilterPrompt = "PaymentNumRegistroSAP";
            theReportQuestion4.FieldType = "TEXTO";
            theReportQuestion4.CompareOperator = "Igual a";
            reportQuestions.Add(theReportQuestion4);

            theReportQuestion5.FilterName = "@FXFECHAS";
            theReportQuestion5.FilterPrompt = "Filtrar por Fechas (S ó N)";
            theReportQuestion5.FieldType = "TEXTO";
            theReportQuestion5.CompareOperator = "Igual a";
            // As in the modification log, S is the default for the date-filter switch, and all
            // prompts stay optional.
            theReportQuestion5.DefaultValue = "S";

            reportQuestions.Add(theReportQuestion5);


            theReportQuestion6.FilterName = "@UUID";
            theReportQuestion6.FilterPrompt = "CfdiUUID";
            theReportQuestion6.FieldType = "TEXTO";
            theReportQuestion6.CompareOperator = "Igual a";
            reportQuestions.Add(theReportQuestion6);



            if (theReport.ActualizarPorChk == true)
                theReportId = theReportBAL.Save(theReport, reportQuestions);
            if (theReport.Id > 0) theReportId = theReport.Id;
            return theReportId;
        }
        #endregion

        /// <summary>
        /// Obtiene o crea el reporte de auditoria con observaciones.
        /// </summary>
        /// <returns></returns>
        public int GetOrCreateReporteAuditoriaFenreVik()
        {
            // Audit report with observations, built from scr_Auditar_FenreVik. It keeps the main
            // audit prompts and adds an observations table through two extra tokens.
            int theReportId = 0;
            CLS_MAESTRA theMaestra = new CLS_MAESTRA();
            string theGMaestraSAT = theMaestra.GetHeaderTableName("gMaestraSAT");
            string theGMaestra = theMaestra.GetHeaderTableName("gMaestra");
            string theGMaestra_Observaciones = theMaestra.GetHeaderTableName("gMaestraObservaciones");
            // Order matters here: @Observ_gMaestra must go before @Observ, which is its prefix.
            // Done the other way, @Observ_gMaestra would first become
            // gMaestraObservaciones_gMaestra. @Observ is replaced by the literal book name
            // gMaestraObservaciones, not a resolved table name.
            string theSQL = Properties.Resources.scr_Auditar_FenreVik.Replace("@gMaestraSAT@", theGMaestraSAT).Replace("@gMaestra@", theGMaestra).Replace("@Observ_gMaestra", theGMaestra_Observaciones).Replace("@Observ", "gMaestraObservaciones");

            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL theReportBAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
            string ReportName = "AuditaNet_Auditoria_FenreVik";
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo theReport = theReportBAL.GetReport(ReportName);
            if (theReport == null || theReport.Id <= 0)
                theReport = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo();
            theReport.Name = ReportName;
            theReport.Description = "Reporte principal de auditoria de comprobantes FenreVik.";
            theReport.ReportType = CLS_ReportInfo.eReportType.Query;
            theReport.SQLStatement = theSQL;

            List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo> reportQuestions = new List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo>();
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion.FilterName = "@ANIO";
            theReportQuestion.FilterPrompt = "Año";
            theReportQuestion.FieldType = "NUMERO";
            theReportQuestion.CompareOperator = "=";
            theReportQuestion.Obligatorio = true;
            reportQuestions.Add(theReportQuestion);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion2 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion2.FilterName = "@MES";
            theReportQuestion2.FilterPrompt = "Mes";
            theReportQuestion2.FieldType = "NUMERO";
            theReportQuestion2.CompareOperator = "=";
            theReportQuestion2.Obligatorio = true;
            reportQuestions.Add(theReportQuestion2);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion3 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion3.FilterName = "@PORFECHATIMBRADO";
            theReportQuestion3.FilterPrompt = "Por Fecha de Timbrado";
            theReportQuestion3.FieldType = "NUMERO";
            theReportQuestion3.CompareOperator = "=";
            theReportQuestion3.Obligatorio = true;
            reportQuestions.Add(theReportQuestion3);

            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo theReportQuestion4 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion4.FilterName = "@ORIGEN";
            theReportQuestion4.FilterPrompt = "Origen";
            theReportQuestion4.FieldType = "TEXTO";
            theReportQuestion4.CompareOperator = "=";
            theReportQuestion4.Obligatorio = true;
            reportQuestions.Add(theReportQuestion4);
            if (theReport.ActualizarPorChk == true)
                theReportId = theReportBAL.Save(theReport, reportQuestions);
            if (theReport.Id > 0) theReportId = theReport.Id;
            return theReportId;
        }


        /// <summary>
        /// Obtiene o crea el reporte de comprobantes con detalle SAT.
        /// </summary>
        /// <returns></returns>
        public int GetOrCreateReporteComprobantesDetalladoSAT()
        {
            // Voucher report with SAT detail. Four upper-case tokens become the master, voucher
            // header, voucher detail and payment tables, and the prompts add origin and type
            // lookups plus optional issuer and receiver RFC filters.
            int theReportId = 0;
            CLS_MAESTRA theMaestra = new CLS_MAESTRA();
            string theGMaestraSAT = theMaestra.GetHeaderTableName("gMaestraSAT");
            string theGComprobanteSATENC = theMaestra.GetHeaderTableName("gComprobanteSATENC");
            // The detail table comes from GetDetailTableName on the header book name
            // gComprobanteSATENC, not from a separate book.
            string theGComprobanteSATDET = theMaestra.GetDetailTableName("gComprobanteSATENC");
            string theComplementosPagosPagoSAT= theMaestra.GetHeaderTableName("ComplementosPagosPagoSAT");
            // The tokens are matched in upper case only. GCOMPROBANTESATENC and GCOMPROBANTESATDET
            // share a prefix but differ in their ending, so their order does not matter.
            string theSQL = Properties.Resources.scr_ComprobantesDetalladoSAT
                .Replace("GMAESTRASAT", theGMaestraSAT)
                .Replace("GCOMPROBANTESATENC", theGComprobanteSATENC)
                .Replace("GCOMPROBANTESATDET", theGComprobanteSATDET)
                .Replace("COMPLEMENTOSPAGOSPAGOSAT", theComplementosPagosPagoSAT);


            LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL theReportBAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_ReportBAL();
            string ReportName = "Comprobantes_Con_Detalle_SAT";
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo theReport = theReportBAL.GetReport(ReportName);
            if (theReport == null || theReport.Id <= 0)
                theReport = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo();
            theReport.Name = ReportName;
            theReport.Description = "Reporte con detalles SAT";
            theReport.ReportType = CLS_ReportInfo.eReportType.Query;
            theReport.SQLStatement = theSQL;

            List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo> reportQuestions = new List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo>();

            CLS_ReportQuestionInfo theReportQuestion = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion.FilterName = "@FHAINI";
            theReportQuestion.FilterPrompt = "FECHA INICIO";
            theReportQuestion.FieldType = "FECHA";
            theReportQuestion.CompareOperator = ">=";
            theReportQuestion.Obligatorio = true;
            reportQuestions.Add(theReportQuestion);

            CLS_ReportQuestionInfo theReportQuestion2 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion2.FilterName = "@FHAFIN";
            theReportQuestion2.FilterPrompt = "FECHA FINAL";
            theReportQuestion2.FieldType = "FECHA";
            theReportQuestion2.CompareOperator = "<=";
            theReportQuestion2.Obligatorio = true;
            reportQuestions.Add(theReportQuestion2);





            CLS_ReportQuestionInfo theReportQuestion3 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion3.FilterName = "@ORIGEN";
            theReportQuestion3.FilterPrompt = "ORIGEN";
            theReportQuestion3.FieldType = "CLAVE";
            theReportQuestion3.CompareOperator = "=";
            // Origin and type prompts take their help ids from CLS_gOrigen and
            // CLS_gTipoComprobante, not from GetOrCreateReportHelp. Both are called on every run,
            // even when nothing is saved.
            theReportQuestion3.HelpId = (new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gOrigen().GetOrCreateHelp());
            theReportQuestion3.Obligatorio = true;
            reportQuestions.Add(theReportQuestion3);

            CLS_ReportQuestionInfo theReportQuestion4 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion4.FilterName = "@TIPO";
            theReportQuestion4.FilterPrompt = "TIPO";
            theReportQuestion4.FieldType = "CLAVE";
            theReportQuestion4.CompareOperator = "=";
            theReportQuestion4.HelpId = (new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gTipoComprobante().GetOrCreateHelp());
            theReportQuestion4.Obligatorio = true;
            reportQuestions.Add(theReportQuestion4);

            CLS_ReportQuestionInfo theReportQuestion5 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion5.FilterName = "@RFC_EMISOR";
            theReportQuestion5.FilterPrompt = "EMISOR";
            theReportQuestion5.FieldType = "CLAVE";
            theReportQuestion5.CompareOperator = "=";
            // The issuer and receiver RFC prompts are the only optional ones in this report, and
            // neither has a help lookup.
            theReportQuestion5.Obligatorio = false;
            reportQuestions.Add(theReportQuestion5);

            CLS_ReportQuestionInfo theReportQuestion6 = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo();
            theReportQuestion6.FilterName = "@RFC_RECEPTOR";
            theReportQuestion6.FilterPrompt = "RECEPTOR";
            theReportQuestion6.FieldType = "CLAVE";
            theReportQuestion6.CompareOperator = "=";
            theReportQuestion6.Obligatorio = false;
            reportQuestions.Add(theReportQuestion6);


            // Six prompts are saved with the report: two required dates, two required lookups and
            // two optional RFCs.
            if (theReport.ActualizarPorChk == true)
                theReportId = theReportBAL.Save(theReport, reportQuestions);
            if (theReport.Id > 0) theReportId = theReport.Id;
            return theReportId;
        }
    }


}
