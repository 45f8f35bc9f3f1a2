/*
 * Keeps result records for download processes: it loads and saves them through
 * CLS_ResultSATProcess_DAL, builds HTML email bodies full of @-placeholders, sends a per-request
 * summary email, and describes the record's eBook template and its default read-only subset.
 * SaveFomSATProcess seeds a result row from a process configuration and stores that process's Id
 * as SessionId. GetEntityObjectBySessionId and UpdateAmounts later find the row by that SessionId.
 * GetEmailBodyResult01 is the body stored by CreateMailTemplate, while sendEmail fills
 * GetEmailBodyResultWS itself from a DataTable. GetOrCreateDefaultSubset returns null unless a
 * book named ResultSATProcessENC is already registered, so the book described by GetBookStructure
 * must exist first.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.Windows.Forms;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using System.Linq;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using System.Net;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using Ionic.Zip;
using SpreadsheetGear;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess
{
    /// <summary>
    /// Instance members use the data-access object created in the constructor, while the static
    /// members build their own or call static data-access methods, so they work without an
    /// instance.
    /// </summary>
    public class CLS_ResultSATProcess_BAL
    {
        /// <summary>
        /// Code under which the default subset is looked up and saved; GetOrCreateDefaultSubset
        /// finds an existing subset only if this value matches the stored one.
        /// </summary>
        public const string SubSetName = "SubSet-ResultSATProcess";
        /// <summary>
        /// Created once per instance in the constructor and shared by GetEntityObject,
        /// GetEntityObjectBySessionId and Save.
        /// </summary>
        private CLS_ResultSATProcess_DAL ResultSATProcess_DAL;
        /// <summary>
        /// Defaults to ResultSATProcessENC in the constructor and names both the book and the
        /// template in GetBookStructure. GetOrCreateDefaultSubset looks up that name as a literal,
        /// so changing this property alone leaves the subset pointing at the old name.
        /// </summary>
        public string BookName { get; set; }
        public string ConnectionString { get; set; }

        /// <summary>
        /// Written to the template in GetBookStructure together with the field list from
        /// GetTemplateFieldCollection, so a change to that field list goes together with a new
        /// value here.
        /// </summary>
        private string TemplateVersion = "4.4.0.9";

        /// <summary>
        /// Constructor
        /// </summary>
        public CLS_ResultSATProcess_BAL()
        {
            // Must run before any instance lookup or save, because those methods call into this
            // object without a null check.
            ResultSATProcess_DAL = new CLS_ResultSATProcess_DAL();
            BookName = "ResultSATProcessENC";
        }

        /// <summary>
        /// Obtiene un Objeto para su modificación
        /// </summary>
        /// <param name="num_doc"></param>
        /// <returns></returns>
        public CLS_ResultSATProcess_Info GetEntityObject(int num_doc)
        {
            try
            {
                // Any row the data layer returns is kept only when it carries a positive Id. A
                // missing row and a row with Id 0 or below both come back to the caller as null.
                CLS_ResultSATProcess_Info _entitySATProcess = ResultSATProcess_DAL.GetEntityObject(num_doc);
               
                if (_entitySATProcess != null && _entitySATProcess.Id > 0)
                {
                    return _entitySATProcess;
                }
                return null;
            }
            catch (Exception ex)
            {
                // Rewraps the failure in a new Exception that carries only the original message,
                // so callers catch a plain Exception whatever the data layer threw.
                throw new Exception(ex.Message);
            }
        }

        public CLS_ResultSATProcess_Info GetEntityObjectBySessionId(int SessionId)
        {
            try
            {
                // Same filtering as GetEntityObject, keyed instead by the SessionId that
                // SaveFomSATProcess copies from the process configuration's Id.
                CLS_ResultSATProcess_Info _entitySATProcess = ResultSATProcess_DAL.GetEntityObjectBySessionId(SessionId);               
                if (_entitySATProcess != null && _entitySATProcess.Id > 0) return _entitySATProcess;
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns whatever the data layer's Insert or Update returns; a null argument skips both
        /// and returns 0.
        /// </summary>
        public int Save(CLS_ResultSATProcess_Info ResultSATProcess_Info)
        {
            try
            {
                if (ResultSATProcess_Info != null)
                {
                    // An Id of exactly 0 marks a new record and goes to Insert. Any other Id,
                    // negative ones included, is sent to Update.
                    if (ResultSATProcess_Info.Id == 0)
                    {
                        return ResultSATProcess_DAL.Insert(ResultSATProcess_Info);
                    }
                    else
                        return ResultSATProcess_DAL.Update(ResultSATProcess_Info);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Static, so a caller can record a process result without creating an instance; it builds
        /// its own data-access object below.
        /// </summary>
        public static void SaveFomSATProcess(CLS_SATProcess_Info SATProcessInfo)
        {
            try
            {
                // Only the configuration fields are copied into the new row. Status and count
                // fields such as SearchFinished, AmountFind or CancIssued keep the entity's
                // defaults until later updates, for example UpdateAmounts.
                CLS_ResultSATProcess_Info _ResultSchInfo = new CLS_ResultSATProcess_Info();
                _ResultSchInfo.ProcessUser = SATProcessInfo.ProcessUser;
                _ResultSchInfo.InitialDate = SATProcessInfo.InitialDate;
                _ResultSchInfo.FinalDate = SATProcessInfo.FinalDate;
                _ResultSchInfo.SaveInvoice = SATProcessInfo.SaveInvoice;
                _ResultSchInfo.SaveReceived = SATProcessInfo.SaveReceived;
                _ResultSchInfo.Complement = SATProcessInfo.Complement;
                _ResultSchInfo.StartOn = SATProcessInfo.StartOn;
                _ResultSchInfo.EndOn = SATProcessInfo.EndOn;
                _ResultSchInfo.Overwrite = SATProcessInfo.Overwrite;
                _ResultSchInfo.ImportClients = SATProcessInfo.ImportClients;
                _ResultSchInfo.ImportSuppliers = SATProcessInfo.ImportSuppliers;
                _ResultSchInfo.ImportProducts = SATProcessInfo.ImportProducts;
                _ResultSchInfo.ImportEmployes = SATProcessInfo.ImportEmployes;
                _ResultSchInfo.ImportSuplierProduct = SATProcessInfo.ImportSuplierProduct;
                _ResultSchInfo.ImportEmployesProduct = SATProcessInfo.ImportEmployesProduct;
                _ResultSchInfo.Comments = SATProcessInfo.Comments;
                _ResultSchInfo.KeepFiles = SATProcessInfo.KeepFiles;
                _ResultSchInfo.RetryImport = SATProcessInfo.RetryImport;
                _ResultSchInfo.RetryImportReceived = SATProcessInfo.RetryImportReceived;
                // Links the result row to the process configuration that produced it;
                // GetEntityObjectBySessionId and UpdateAmounts rely on this key to find the row
                // again.
                _ResultSchInfo.SessionId = SATProcessInfo.Id;

                CLS_ResultSATProcess_DAL _ResultSchDAL = new CLS_ResultSATProcess_DAL();
                // Always inserts and never updates, so calling this twice for the same process
                // configuration makes two rows with the same SessionId, as far as the data layer
                // allows it.
                _ResultSchDAL.Insert(_ResultSchInfo);
            }
            catch (Exception)
            {

            }
        }

        public static void UpdateAmounts(int SessionId)
        {
            // Delegates the whole work to the static data-layer method; nothing is read or checked
            // here before the call.
            CLS_ResultSATProcess_DAL.UpdateAmounts(SessionId);
        }

        public string GetEmailBodyResult01()
        {
            StringBuilder EmailBody = new StringBuilder();

            // Every line goes through AppendFormat with the newline as argument {0}, so any
            // literal curly brace added to this markup must be doubled or the call throws a
            // FormatException.
            EmailBody.AppendFormat("<!DOCTYPE html>{0}", Environment.NewLine);
            EmailBody.AppendFormat("<html>{0}", Environment.NewLine);
            EmailBody.AppendFormat("<head>{0}", Environment.NewLine);
            EmailBody.AppendFormat("<meta charset=utf-8 />{0}", Environment.NewLine);
            EmailBody.AppendFormat("<title>ResultSATProcess</title>{0}", Environment.NewLine);
            EmailBody.AppendFormat("</head>{0}", Environment.NewLine);
            EmailBody.AppendFormat("<body>{0}", Environment.NewLine);
            EmailBody.AppendFormat("  <table cellspacing=\"0\" cellpadding=\"0\" border=\"0\" align=\"center\">{0}", Environment.NewLine);
            // The mso-yfti-irow style on the rows is passed through unchanged as part of the
            // markup.
            EmailBody.AppendFormat("    <tr style='mso-yfti-irow:3;height:17.0pt'>{0}", Environment.NewLine);
            EmailBody.AppendFormat("    <td align=\"center\" valign=\"center\"> {0}", Environment.NewLine);
            EmailBody.AppendFormat("      <p>{0}", Environment.NewLine);
            // The company line puts @RFC before @EMPRESA. Whoever fills the body should replace
            // whole tokens, because a plain Replace of a token that is the prefix of another token
            // would also hit the longer one.
            EmailBody.AppendFormat("        <b><FONT COLOR=\"gray\">Empresa: </FONT></b><b>@RFC - @EMPRESA</b>{0}", Environment.NewLine);
            EmailBody.AppendFormat("      </p> {0}", Environment.NewLine);
            EmailBody.AppendFormat("      <p>{0}", Environment.NewLine);
            EmailBody.AppendFormat("        <FONT COLOR=\"gray\">Usuario: </FONT> <b>@USER</b><br>  {0}", Environment.NewLine);
            EmailBody.AppendFormat("      </p><br>{0}", Environment.NewLine);
            EmailBody.AppendFormat("    </td>{0}", Environment.NewLine);
            EmailBody.AppendFormat("  </tr>{0}", Environment.NewLine);
            EmailBody.AppendFormat("  </table>{0}", Environment.NewLine);
            EmailBody.AppendFormat("<table cellspacing=\"0\" cellpadding=\"0\" border=\"0\" align=\"center\">{0}", Environment.NewLine);
            EmailBody.AppendFormat("  <!-- Nueva fila -->{0}", Environment.NewLine);
            EmailBody.AppendFormat("  <tr style='mso-yfti-irow:3;height:17.0pt'>{0}", Environment.NewLine);
            EmailBody.AppendFormat("    <td> {0}", Environment.NewLine);
            EmailBody.AppendFormat("      <table Style = \"border-collapse: collapse; border: Black 2px solid;\" width=\"100%\" height=\"100%\">{0}", Environment.NewLine);
            EmailBody.AppendFormat("        <tr style='mso-yfti-irow:3;height:17.0pt'>{0}", Environment.NewLine);
            EmailBody.AppendFormat("          <td align=\"center\" valign=\"center\">{0}", Environment.NewLine);
            EmailBody.AppendFormat("            <P><FONT Size=5 COLOR=\"gray\"><b>Datos del Proceso</b></FONT></P>{0}", Environment.NewLine);
            EmailBody.AppendFormat("            <p>{0}", Environment.NewLine);
            // Block with the run's data: folio, date range, start and end of processing, and
            // duration.
            EmailBody.AppendFormat("              <FONT COLOR=\"gray\">Folio: </FONT><b>@FOLIO</b><br>{0}", Environment.NewLine);
            EmailBody.AppendFormat("              <FONT COLOR=\"gray\">Fecha Inicial: </FONT><b>@FHAINI</b><br>{0}", Environment.NewLine);
            EmailBody.AppendFormat("              <FONT COLOR=\"gray\">Fecha Final: </FONT><b>@FHAFIN</b><br>{0}", Environment.NewLine);
            EmailBody.AppendFormat("              <FONT COLOR=\"gray\">Comienza en: </FONT><b>@INIPROCESS</b><br>{0}", Environment.NewLine);
            EmailBody.AppendFormat("              <FONT COLOR=\"gray\">Termina en: </FONT><b>@FINPROCESS</b><br>{0}", Environment.NewLine);
            EmailBody.AppendFormat("              <FONT COLOR=\"gray\">Duración: </FONT><b>@DURACION</b><br>{0}", Environment.NewLine);
            EmailBody.AppendFormat("            </p><br>{0}", Environment.NewLine);
            EmailBody.AppendFormat("          </td>{0}", Environment.NewLine);
            EmailBody.AppendFormat("        </tr> {0}", Environment.NewLine);
            EmailBody.AppendFormat("      </table>{0}", Environment.NewLine);
            EmailBody.AppendFormat("    </td>{0}", Environment.NewLine);
            EmailBody.AppendFormat("  </tr>{0}", Environment.NewLine);
            EmailBody.AppendFormat("  <!-- Nueva fila --> {0}", Environment.NewLine);
            EmailBody.AppendFormat("  <tr style='mso-yfti-irow:3;height:17.0pt'>{0}", Environment.NewLine);
            EmailBody.AppendFormat("    <td>{0}", Environment.NewLine);
            EmailBody.AppendFormat("      <br>{0}", Environment.NewLine);
            EmailBody.AppendFormat("      <table Style = \"border-collapse: collapse; border: Black 2px solid;\" width=\"100%\" height=\"100%\">{0}", Environment.NewLine);
            EmailBody.AppendFormat("        <tr style='mso-yfti-irow:3;height:17.0pt'>{0}", Environment.NewLine);
            EmailBody.AppendFormat("          <td align=\"center\" valign=\"center\">{0}", Environment.NewLine);
            EmailBody.AppendFormat("            <P><FONT Size=5 COLOR=\"gray\"><b>Resultados</b></FONT></P>{0}", Environment.NewLine);
            EmailBody.AppendFormat("            <p>{0}", Environment.NewLine);
            // Counts block; the cancelled count is split into issued and received here, unlike the
            // single @CANCELLED token in GetEmailBodyResultWS.
            EmailBody.AppendFormat("              <FONT COLOR=\"gray\">Encontrados: </FONT><b>@FINDED</b><br>{0}", Environment.NewLine);
            EmailBody.AppendFormat("              <FONT COLOR=\"gray\">Canc. Emitidos: </FONT><b>@CANC_ISSUED</b><br>{0}", Environment.NewLine);
            EmailBody.AppendFormat("              <FONT COLOR=\"gray\">Canc. Recibidos: </FONT><b>@CANC_RECEIVED</b><br>{0}", Environment.NewLine);
            EmailBody.AppendFormat("              <FONT COLOR=\"gray\">Descargados: </FONT><b>@DOWNLOADED</b><br> {0}", Environment.NewLine);
            EmailBody.AppendFormat("              <FONT COLOR=\"gray\">Importados: </FONT><b>@IMPORTED</b><br>{0}", Environment.NewLine);
            EmailBody.AppendFormat("            </p><br>{0}", Environment.NewLine);
            EmailBody.AppendFormat("          </td> {0}", Environment.NewLine);
            EmailBody.AppendFormat("        </tr> {0}", Environment.NewLine);
            EmailBody.AppendFormat("      </table>{0}", Environment.NewLine);
            EmailBody.AppendFormat("    </td>{0}", Environment.NewLine);
            EmailBody.AppendFormat("  </tr>{0}", Environment.NewLine);
            EmailBody.AppendFormat("  <!-- Nueva fila -->{0}", Environment.NewLine);
            EmailBody.AppendFormat("  <tr style='mso-yfti-irow:3;height:17.0pt'>{0}", Environment.NewLine);
            EmailBody.AppendFormat("    <td>{0}", Environment.NewLine);
            EmailBody.AppendFormat("      <br>{0}", Environment.NewLine);
            EmailBody.AppendFormat("      <table Style = \"border-collapse: collapse; border: Black 2px solid;\" width=\"100%\" height=\"100%\">{0}", Environment.NewLine);
            EmailBody.AppendFormat("        <tr style='mso-yfti-irow:3;height:17.0pt'>{0}", Environment.NewLine);
            EmailBody.AppendFormat("          <td align=\"center\" valign=\"center\">{0}", Environment.NewLine);
            EmailBody.AppendFormat("            <P><FONT Size=5 COLOR=\"gray\"><b>Estadísticos estimados</b></FONT></P>{0}", Environment.NewLine);
            EmailBody.AppendFormat("            <p>{0}", Environment.NewLine);
            // The three lines share the same Aprox label and differ only in the @DAY, @HOUR and
            // @MINUTE tokens.
            EmailBody.AppendFormat("              <FONT COLOR=\"gray\">Aprox: </FONT><b>@DAY</b><br>{0}", Environment.NewLine);
            EmailBody.AppendFormat("              <FONT COLOR=\"gray\">Aprox: </FONT><b>@HOUR</b><br>{0}", Environment.NewLine);
            EmailBody.AppendFormat("              <FONT COLOR=\"gray\">Aprox: </FONT><b>@MINUTE</b><br> {0}", Environment.NewLine);
            EmailBody.AppendFormat("            </p><br>{0}", Environment.NewLine);
            EmailBody.AppendFormat("          </td> {0}", Environment.NewLine);
            EmailBody.AppendFormat("        </tr> {0}", Environment.NewLine);
            EmailBody.AppendFormat("      </table> {0}", Environment.NewLine);
            EmailBody.AppendFormat("    </td>{0}", Environment.NewLine);
            EmailBody.AppendFormat("  </tr>{0}", Environment.NewLine);
            EmailBody.AppendFormat("  <tr>{0}", Environment.NewLine);
            EmailBody.AppendFormat("    <td align=\"center\" valign=\"center\">{0}", Environment.NewLine);
            EmailBody.AppendFormat("      <br>{0}", Environment.NewLine);
            // Free text at the foot of the report; a filler has to replace it, with an empty
            // string if nothing else, or the raw token shows in the email.
            EmailBody.AppendFormat("      <b><FONT COLOR=\"black\">@COMMENTS</FONT></b>{0}", Environment.NewLine);
            EmailBody.AppendFormat("    </td>{0}", Environment.NewLine);
            EmailBody.AppendFormat("  </tr>{0}", Environment.NewLine);
            EmailBody.AppendFormat("</table>{0}", Environment.NewLine);
            EmailBody.AppendFormat("</body>{0}", Environment.NewLine);
            EmailBody.AppendFormat("</html>{0}", Environment.NewLine);

            return EmailBody.ToString();
        }

        public string GetEmailBodyResultWS()
        {
            StringBuilder EmailBody = new StringBuilder();

            EmailBody.AppendFormat("<!DOCTYPE html>{0}", Environment.NewLine);
            EmailBody.AppendFormat("<html>{0}", Environment.NewLine);
            EmailBody.AppendFormat("<head>{0}", Environment.NewLine);
            EmailBody.AppendFormat("<meta charset=utf-8 />{0}", Environment.NewLine);
            EmailBody.AppendFormat("<title>ResultWSSATProcess</title>{0}", Environment.NewLine);
            EmailBody.AppendFormat("</head>{0}", Environment.NewLine);
            EmailBody.AppendFormat("<body>{0}", Environment.NewLine);
            EmailBody.AppendFormat("  <table cellspacing=\"0\" cellpadding=\"0\" border=\"0\" align=\"center\">{0}", Environment.NewLine);
            EmailBody.AppendFormat("    <tr style='mso-yfti-irow:3;height:17.0pt'>{0}", Environment.NewLine);
            EmailBody.AppendFormat("    <td align=\"center\" valign=\"center\"> {0}", Environment.NewLine);
            EmailBody.AppendFormat("      <p>{0}", Environment.NewLine);
            EmailBody.AppendFormat("        <b><FONT COLOR=\"gray\">Empresa: </FONT></b><b>@RFC - @EMPRESA</b>{0}", Environment.NewLine);
            EmailBody.AppendFormat("      </p> {0}", Environment.NewLine);
            EmailBody.AppendFormat("      <p>{0}", Environment.NewLine);
            EmailBody.AppendFormat("        <FONT COLOR=\"gray\">Usuario: </FONT> <b>@USER</b><br>  {0}", Environment.NewLine);
            EmailBody.AppendFormat("      </p><br>{0}", Environment.NewLine);
            EmailBody.AppendFormat("    </td>{0}", Environment.NewLine);
            EmailBody.AppendFormat("  </tr>{0}", Environment.NewLine);
            EmailBody.AppendFormat("  </table>{0}", Environment.NewLine);
            EmailBody.AppendFormat("<table cellspacing=\"0\" cellpadding=\"0\" border=\"0\" align=\"center\">{0}", Environment.NewLine);
            EmailBody.AppendFormat("  <!-- Nueva fila -->{0}", Environment.NewLine);
            EmailBody.AppendFormat("  <tr style='mso-yfti-irow:3;height:17.0pt'>{0}", Environment.NewLine);
            EmailBody.AppendFormat("    <td> {0}", Environment.NewLine);
            EmailBody.AppendFormat("      <table Style = \"border-collapse: collapse; border: Black 2px solid;\" width=\"100%\" height=\"100%\">{0}", Environment.NewLine);
            EmailBody.AppendFormat("        <tr style='mso-yfti-irow:3;height:17.0pt'>{0}", Environment.NewLine);
            EmailBody.AppendFormat("          <td align=\"center\" valign=\"center\">{0}", Environment.NewLine);
            // Headings here use font size 3 instead of 5 as in GetEmailBodyResult01.
            EmailBody.AppendFormat("            <P><FONT Size=3 COLOR=\"gray\"><b>Datos Generales</b></FONT></P>{0}", Environment.NewLine);
            EmailBody.AppendFormat("            <p>{0}", Environment.NewLine);
            // In this body @FOLIO sits under the label Id Solicitud, and sendEmail fills it with
            // the request's IdSolicitud.
            EmailBody.AppendFormat("              <FONT COLOR=\"gray\">Id Solicitud: </FONT><b>@FOLIO</b><br>{0}", Environment.NewLine);
            EmailBody.AppendFormat("              <FONT COLOR=\"gray\">Fecha Inicial: </FONT><b>@FHAINI</b><br>{0}", Environment.NewLine);
            EmailBody.AppendFormat("              <FONT COLOR=\"gray\">Fecha Final: </FONT><b>@FHAFIN</b><br>{0}", Environment.NewLine);
            EmailBody.AppendFormat("            </p><br>{0}", Environment.NewLine);
            EmailBody.AppendFormat("          </td>{0}", Environment.NewLine);
            EmailBody.AppendFormat("        </tr> {0}", Environment.NewLine);
            EmailBody.AppendFormat("      </table>{0}", Environment.NewLine);
            EmailBody.AppendFormat("    </td>{0}", Environment.NewLine);
            EmailBody.AppendFormat("  </tr>{0}", Environment.NewLine);
            EmailBody.AppendFormat("  <!-- Nueva fila --> {0}", Environment.NewLine);
            EmailBody.AppendFormat("  <tr style='mso-yfti-irow:3;height:17.0pt'>{0}", Environment.NewLine);
            EmailBody.AppendFormat("    <td>{0}", Environment.NewLine);
            EmailBody.AppendFormat("      <br>{0}", Environment.NewLine);
            EmailBody.AppendFormat("      <table Style = \"border-collapse: collapse; border: Black 2px solid;\" width=\"100%\" height=\"100%\">{0}", Environment.NewLine);
            EmailBody.AppendFormat("        <tr style='mso-yfti-irow:3;height:17.0pt'>{0}", Environment.NewLine);
            EmailBody.AppendFormat("          <td align=\"center\" valign=\"center\">{0}", Environment.NewLine);
            EmailBody.AppendFormat("            <P><FONT Size=3 COLOR=\"gray\"><b>Resultados</b></FONT></P>{0}", Environment.NewLine);
            EmailBody.AppendFormat("            <p>{0}", Environment.NewLine);
            EmailBody.AppendFormat("              <FONT COLOR=\"gray\">Encontrados: </FONT><b>@FINDED</b><br>{0}", Environment.NewLine);
            // sendEmail fills @CANCELLED with the number of rows whose Estado column is false.
            EmailBody.AppendFormat("              <FONT COLOR=\"gray\">Cancelados: </FONT><b>@CANCELLED</b><br> {0}", Environment.NewLine);
            EmailBody.AppendFormat("              <FONT COLOR=\"gray\">Descargados: </FONT><b>@DOWNLOADED</b><br> {0}", Environment.NewLine);
            EmailBody.AppendFormat("              <FONT COLOR=\"gray\">Importados: </FONT><b>@IMPORTED</b><br>{0}", Environment.NewLine);
            EmailBody.AppendFormat("            </p><br>{0}", Environment.NewLine);
            EmailBody.AppendFormat("          </td> {0}", Environment.NewLine);
            EmailBody.AppendFormat("        </tr> {0}", Environment.NewLine);
            EmailBody.AppendFormat("      </table>{0}", Environment.NewLine);
            EmailBody.AppendFormat("    </td>{0}", Environment.NewLine);
            EmailBody.AppendFormat("  </tr>{0}", Environment.NewLine);
            EmailBody.AppendFormat("  <tr>{0}", Environment.NewLine);
            EmailBody.AppendFormat("    <td align=\"center\" valign=\"center\">{0}", Environment.NewLine);
            EmailBody.AppendFormat("      <br>{0}", Environment.NewLine);
            // sendEmail replaces @COMMENTS with an empty string, so this cell goes out blank.
            EmailBody.AppendFormat("      <b><FONT COLOR=\"black\">@COMMENTS</FONT></b>{0}", Environment.NewLine);
            EmailBody.AppendFormat("    </td>{0}", Environment.NewLine);
            EmailBody.AppendFormat("  </tr>{0}", Environment.NewLine);
            EmailBody.AppendFormat("</table>{0}", Environment.NewLine);
            EmailBody.AppendFormat("</body>{0}", Environment.NewLine);
            EmailBody.AppendFormat("</html>{0}", Environment.NewLine);

            return EmailBody.ToString();
        }

        /// <summary>
        /// Ensures a stored template named ResultSATProcessTemplate exists, with
        /// GetEmailBodyResult01 as its body when it is first created.
        /// </summary>
        public void CreateMailTemplate()
        {
            CLS_EmailTemplate _BAL = new CLS_EmailTemplate();
            CLS_EmailTemplateInfo _Info = new CLS_EmailTemplateInfo();
            // The object made on the line above is thrown away as soon as this lookup returns.
            // When a template with this name already exists, it is saved back below unchanged.
            _Info = _BAL.GetEmailTemplate("ResultSATProcessTemplate");
            if (_Info == null)
            {
                // Defaults used only when the lookup found nothing; existing templates keep their
                // own body, subject and sender.
                _Info = new CLS_EmailTemplateInfo();
                _Info.Name = "ResultSATProcessTemplate";
                _Info.DisplayName = "Informe de descarga";
                _Info.Body = GetEmailBodyResult01();
                _Info.EmailSender = "notifications@mail.example";
                _Info.Subject = String.Format("{0}", "Informe de resultados de la descarga");
            }
            // Runs in both branches, so an existing template is saved again as it was loaded.
            _BAL.Save(_Info);
        }

        /// <summary>
        /// Sends one summary email for a request, built from the rows of dt. dt must have the
        /// columns Estado, Descargado and Importado, because the Select filters below refer to them
        /// by name. ShowError decides whether a failure is shown in a message box or dropped
        /// without a trace.
        /// </summary>
        public static void sendEmail(string emailFrom, CLS_SolicitudInfo _SolInfo, DataTable dt, bool ShowError)
        {
            try
            {
                CLS_ClientConfiguration _Config = new CLS_ClientConfiguration();
                // Read first only to decide whether mail is configured at all; the settings used
                // for the actual send are read again a few lines below.
                CLS_EstuderConfigurationInfo EstuderConfigurationInfo = _Config.GetConfig();

                //Si no es el correo por default, se envía el correo
                if (EstuderConfigurationInfo.SmtpLogin != "notifications@mail.example" && !string.IsNullOrEmpty(EstuderConfigurationInfo.SmtpLogin))
                {
                    var _CompaniaBAL = new CLS_CompaniaBAL();
                    var _CompaniaInfo = _CompaniaBAL.GetCompaniaInfo();
                    // A missing company record also skips the email, because the body needs the
                    // company's RfC and name.
                    if (_CompaniaInfo != null)
                    {
                        var _emilTem = new CLS_EmailTemplate();
                        var _emailTemSender = new CLS_EmailTemplateInfo();
                        // The subject carries the request id, and it is passed to the mail call
                        // twice below.
                        _emailTemSender.Subject = String.Format("Informe de importación de AuditaNET [ Id Solicitud: {0} ]", _SolInfo.IdSolicitud);
                        String _Body = string.Empty;
                        CLS_ResultSATProcess_BAL _bal = new CLS_ResultSATProcess_BAL();
                        // A fresh instance is made only to get the WS body, since this method is
                        // static.
                        _Body = _bal.GetEmailBodyResultWS();

                        CLS_ClientConfiguration _ClientConfiguration = new CLS_ClientConfiguration();
                        CLS_EstuderConfigurationInfo _EstuderConfigurationInfo = _ClientConfiguration.GetConfig();

                        //Calculamos montos
                        int _Finded = dt.Rows.Count;
                        // DataTable.Select takes a filter expression and returns the matching
                        // rows, so each count is the Length of the array it returns.
                        int _Cancelled = dt.Select("Estado = False").Length;
                        int _Downloaded = dt.Select("Descargado = True").Length;
                        int _Imported = dt.Select("Importado = True").Length;

                        //Ajustamos datos del email
                        _Body = _Body.Replace("@EMPRESA", _CompaniaInfo.RazonSocial.ToString());
                        _Body = _Body.Replace("@RFC", _CompaniaInfo.Rfc.ToString());
                        _Body = _Body.Replace("@FOLIO", _SolInfo.IdSolicitud);
                        // The user shown in the email is the initials held in gUsuario, not
                        // anything taken from the request.
                        _Body = _Body.Replace("@USER", gUsuario.Iniciales);
                        // Both dates are formatted as year-month-day, for example 2020-03-01,
                        // regardless of the machine's culture settings.
                        _Body = _Body.Replace("@FHAINI", _SolInfo.FechaInicial.ToString("yyyy-MM-dd"));
                        _Body = _Body.Replace("@FHAFIN", _SolInfo.FechaFinal.ToString("yyyy-MM-dd"));
                        _Body = _Body.Replace("@FINDED", _Finded.ToString());
                        _Body = _Body.Replace("@CANCELLED", _Cancelled.ToString());
                        _Body = _Body.Replace("@DOWNLOADED", _Downloaded.ToString());
                        _Body = _Body.Replace("@IMPORTED", _Imported.ToString());
                        // Clears the comment token so that it does not appear in the sent email.
                        _Body = _Body.Replace("@COMMENTS", string.Empty);                        

                        //Asunto y cuerpo del correo
                        _emailTemSender.Body = _Body;
                        // An empty or blank emailFrom falls back to the configured SMTP login.
                        // Despite its name, the resulting address is used as the only recipient,
                        // not as the sender.
                        emailFrom = string.IsNullOrEmpty(emailFrom.Trim()) ? _EstuderConfigurationInfo.SmtpLogin.ToString() : emailFrom;
                        
                        List<string> _AddTo = new List<string> { emailFrom };

                        // The message goes out through the configured server, port, credentials
                        // and SSL setting, with the SMTP login as sender and one recipient. The
                        // remaining literal arguments are passed through unchanged.
                        CLS_Email.SendEmailMessage(_EstuderConfigurationInfo.SmtpServer, //@servidorSMTP
                                                  _EstuderConfigurationInfo.SmtpPort, //@puertoSMTP
                                                  _EstuderConfigurationInfo.SmtpLogin, //@correoDeSalida
                                                  _EstuderConfigurationInfo.SmtpPass, //@pass
                                                  _EstuderConfigurationInfo.SmtpLogin, //@from
                                                  _emailTemSender.Subject, //asunto
                                                  _AddTo, //@Para
                                                  _emailTemSender.Subject, //asunto
                                                  _emailTemSender.Body, //@Cuerpo html
                                                  false,
                                                  true,
                                                  null,
                                                  _EstuderConfigurationInfo.SmtpSSL);

                    }
                }


            }
            catch (Exception ex)
            {
                // Every failure in this method ends here, including configuration, company lookup,
                // filter and SMTP errors. Nothing is rethrown, so callers cannot tell whether the
                // email was sent.
                if (ShowError) MessageBox.Show(String.Format("SendEmail: {0}", ex.Message));
            }
        }
      
        /// <summary>
        /// Bundles the book description and its template for the given assembly. Both the book name
        /// and the template description come from BookName, and the fields are built fresh on each
        /// call.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                CLS_BookInfo _bookInfo = new CLS_BookInfo();
                _bookInfo.Description = "ResultSATProcess";
                // Marks the book as belonging to a module; ResultSATProcess is used as its
                // description here and as its fourth argument below.
                _bookInfo.IsForModule = true;
                _bookInfo.Name = this.BookName;

                CLS_Template _template = new CLS_Template();
                _template.Description = this.BookName;
                _template.Fields = GetTemplateFieldCollection();
                _template.Version = this.TemplateVersion;

                return new CLS_BookStructure(AssemblyName, _bookInfo, "ResultSATProcess", _template);
            }
            catch (Exception ex)
            {
                // Any failure while building the structure is rethrown with a GetBookStructure
                // prefix and the original message only.
                throw new Exception(string.Format("GetBookStructure: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Turns a list of comma-separated strings into template fields. Each entry holds, in
        /// order: field name, description, type keyword, length, base field and section letter.
        /// Position in the list sets screen position and tab order, so inserting an entry moves
        /// every field after it.
        /// </summary>
        public CLS_Template_Field_Collection GetTemplateFieldCollection()
        {
            CLS_Template_Field_Collection _fields = new CLS_Template_Field_Collection();

            List<string> _FieldInfo = new List<string>();
            // The type keywords Texto, Fecha, Numero and SINO are mapped to upper-case type names
            // in the switch below. A length of 0 means no length is set on the field.
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "ProcessUser", "ProcessUser", "Texto", "50", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "InitialDate", "InitialDate", "Fecha", "0", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "FinalDate", "FinalDate", "Fecha", "0", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "SaveInvoice", "SaveInvoice", "SINO", "0", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "SaveReceived", "SaveReceived", "SINO", "0", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "Complement", "Complement", "Texto", "50", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "StartOn", "StartOn", "Fecha", "0", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "EndOn", "EndOn", "Fecha", "0", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "SearchFinished", "SearchFinished", "SINO", "0", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "DownloadFinished", "DownloadFinished", "SINO", "0", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "ImportFinished", "ImportFinished", "SINO", "0", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "AmountFind", "AmountFind", "Numero", "0", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "AmountDownload", "AmountDownload", "Numero", "0", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "AmountImport", "AmountImport", "Numero", "0", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "Overwrite", "Overwrite", "SINO", "0", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "ImportClients", "ImportClients", "SINO", "0", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "ImportSuppliers", "ImportSuppliers", "SINO", "0", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "ImportProducts", "ImportProducts", "SINO", "0", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "ImportEmployes", "ImportEmployes", "SINO", "0", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "ImportSuplierProduct", "ImportSuplierProduct", "SINO", "0", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "ImportEmployesProduct", "ImportEmployesProduct", "SINO", "0", "0", "E"));
            // The longest text field at 4000 characters; the Length property receives this value
            // after Convert.ToInt32.
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "Cookie", "Cookie", "Texto", "4000", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "Comments", "Comments", "Texto", "500", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "ImportFinished2", "ImportFinished2", "SINO", "0", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "CancIssued", "CancIssued", "Numero", "0", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "CancReceived", "CancReceived", "Numero", "0", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "Duracion", "Duracion", "Texto", "100", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "AproxD", "AproxD", "Texto", "100", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "AproxH", "AproxH", "Texto", "100", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "AproxM", "AproxM", "Texto", "100", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "KeepFiles", "KeepFiles", "SINO", "0", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "RetryImport", "RetryImport", "Numero", "0", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "RetryImportReceived", "RetryImportReceived", "Numero", "0", "0", "E"));
            // SessionId is declared as a number so that the field SaveFomSATProcess fills can be
            // stored in the book.
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", "SessionId", "SessionId", "Numero", "0", "0", "E"));

            // Layout constants: every field sits at X 5, and each one moves 20 down and 5 further
            // in tab order than the one before.
            int _coorY = 5;
            int _YLINE = 20;
            int _tabIndex = 0;
            int _tabIndexLINE = 5;

            // Entries are split on commas, so no part of an entry may itself contain a comma or
            // the positions shift.
            foreach (string sFieldInfo in _FieldInfo)
            {
                CLS_Template_Fields _TemplateFieldInfo = new CLS_Template_Fields();
                string[] _Fieldoptions = sFieldInfo.Split(',');

                // Both counters grow before they are assigned. The first field therefore lands at
                // Y 25 with tab index 5, and the second at Y 45 with tab index 10.
                _coorY = _coorY + _YLINE;
                _tabIndex = _tabIndex + _tabIndexLINE;
                _TemplateFieldInfo.Coord_X = 5;
                _TemplateFieldInfo.Coord_Y = _coorY;
                _TemplateFieldInfo.TabIndex = _tabIndex;
                _TemplateFieldInfo.Hide = false;
                _TemplateFieldInfo.isMandatory = false;
                _TemplateFieldInfo.FieldName = _Fieldoptions[0];
                _TemplateFieldInfo.Description = _Fieldoptions[1];

                // An unknown keyword falls to the default case and leaves FieldType at whatever
                // the field object starts with. Clave and Archivo are handled, but no entry above
                // uses them.
                switch (_Fieldoptions[2])
                {
                    case "Texto":
                        _TemplateFieldInfo.FieldType = "TEXTO";
                        break;
                    case "Clave":
                        _TemplateFieldInfo.FieldType = "CLAVE";
                        break;
                    case "Numero":
                        _TemplateFieldInfo.FieldType = "NUMERO";
                        // Numeric fields are the only ones that get an empty Letter value.
                        _TemplateFieldInfo.Letter = "";
                        break;
                    case "Fecha":
                        _TemplateFieldInfo.FieldType = "FECHA";
                        break;
                    case "Archivo":
                        _TemplateFieldInfo.FieldType = "ARCHIVO";
                        break;
                    case "SINO":
                        _TemplateFieldInfo.FieldType = "SINO";
                        break;
                    default:
                        break;
                }
                // Only non-zero lengths are written. Dates, yes/no and number fields all pass 0
                // here and keep the field object's default length.
                if (_Fieldoptions[3] != "0")
                {
                    _TemplateFieldInfo.Length = Convert.ToInt32(_Fieldoptions[3]);
                }
                // Every entry above passes 0 for the base field, so BaseField is never set by this
                // list.
                if (_Fieldoptions[4] != "0")
                {
                    _TemplateFieldInfo.BaseField = Convert.ToInt32(_Fieldoptions[4]);
                }

                // Every field gets the same width, stays editable and has an empty default value.
                _TemplateFieldInfo.Width = 112;
                _TemplateFieldInfo.Read_Only = false;
                _TemplateFieldInfo.DefaultValue = "";
                // Every entry above uses E; D would set the other section type. Any other letter
                // sets neither the section type nor ActualizaChecka.
                if (_Fieldoptions[5] == "E")
                {
                    _TemplateFieldInfo.SectionType = 'E';
                    _TemplateFieldInfo.ActualizaChecka = true;
                }
                else if (_Fieldoptions[5] == "D")
                {
                    _TemplateFieldInfo.SectionType = 'D';
                    _TemplateFieldInfo.ActualizaChecka = true;
                }
                _fields.Add(_TemplateFieldInfo);
            }
            return _fields;
        }

        /// <summary>
        /// Metodo utilizado para generar el objeto con el la configuración básica del reporte
        /// </summary>
        /// <returns></returns>
        public CLS_SubsetInfo GetOrCreateDefaultSubset()
        {
            CLS_SubSet _bal = new CLS_SubSet();
            CLS_SubsetInfo _info = _bal.GetSubSetConfiguration(SubSetName);
            if (_info != null) return _info;

            CLS_Book _booksBAL = new CLS_Book();
            // The book is looked up by the literal name, not by BookName, so renaming the book
            // through the property is not seen here.
            var _bookId = _booksBAL.GetId("ResultSATProcessENC");
            // Without a positive book id no subset is created and the caller receives null;
            // registering the book from GetBookStructure first avoids this.
            if (_bookId <= 0) return null;

            _info = new CLS_SubsetInfo();
            // Users can view the subset's rows but cannot edit them or add new ones, and the Excel
            // and preview buttons are shown while the email button is hidden.
            _info.AllowEdit = false;
            _info.AllowNew = false;
            _info.ReadOnly = true;
            _info.Code = SubSetName;
            _info.DisplayEmailButton = false;
            _info.DisplayExcelButton = true;
            _info.DisplayPreviewButton = true;
            // Ties the subset to the book found above; SourceType says that SourceId is an eBook
            // id.
            _info.SourceId = _bookId;
            _info.SourceType = CLS_SubsetInfo.eSubSetSourceType.eBook;
            _info.Title = "Registro de Descargas";

            var _processes = new CLS_SubsetProcessInfo();
            _processes.ProcessName = "Ver resumen";
            _processes.FullPath = "AuditaNET.exe";
            _processes.Visible = true;
            _processes.UpdateAfterExecution = false;
            // Both actions start AuditaNET.exe and differ only in the third token of the parameter
            // string. The &-prefixed tokens are passed as they stand to whatever fills in the
            // parameters.
            _processes.Parameters = @"&USR &PWD ANBZ &NUM_DOC";

            var _processes2 = new CLS_SubsetProcessInfo();
            _processes2.ProcessName = "Recuperar Importación";
            _processes2.FullPath = "AuditaNET.exe";
            _processes2.Visible = true;
            _processes2.UpdateAfterExecution = false;
            _processes2.Parameters = @"&USR &PWD ANCF &NUM_DOC";

            // The two actions appear in the order they are listed: the summary first, then the
            // import recovery.
            _info.Processes = new List<CLS_SubsetProcessInfo>() { _processes,_processes2 };

            // The Id returned by the save is kept on the object, so the caller gets the same
            // record a later GetSubSetConfiguration call would find.
            _info.Id = _bal.Save(_info);
            return _info;
        }
    }
}
