/*
 * Stores the setup that lets users look up a client's SAT invoices and purchased products. It
 * works find-or-create: it builds SQL reports from resource text, subsets that display those
 * reports, a template filter, a view, and buttons on integrator sections and on a subset. The
 * calls chain: each button method builds a subset, and each subset build first prepares its
 * report, so one button call can write a report, a subset and a button. Each button is saved only
 * when no existing button matches its configuration id, program, section and prompt, and only if
 * its icon file was written. Icons go to a temporary folder and are uploaded with the current
 * user's initials taken from gUsuario.
 */
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;
using LORVAVEX.PROCNASA.GLOBAL;
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows.Forms;
using static LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo;
using static LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks.CLS_ButtonInfo;
using static LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks.CLS_SubsetInfo;
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Has no fields. Every method creates its own business-layer objects and reads stored state
    /// fresh, so no call depends on an earlier call on the same instance.
    /// </summary>
    public class CLS_Clientes_BAL
    {
        /// <summary>
        /// Loads the subset with code "Subset-FacturasCliente", or starts a new one if none is
        /// found. It then reassigns every title, button and permission setting, so stored edits to
        /// these properties are overwritten each time it runs. It points the subset at the invoice
        /// report, saves it and returns it with the saved Id.
        /// </summary>
        public CLS_SubsetInfo createDefaultSubset()
        {
            CLS_SubSet SubsetBAL = new CLS_SubSet();

            // A null result means no stored subset, so a blank one is built and Save creates it.
            CLS_SubsetInfo comprobanteSubset = SubsetBAL.GetSubSetConfiguration("Subset-FacturasCliente");
            if (comprobanteSubset == null) comprobanteSubset = new CLS_SubsetInfo();
            comprobanteSubset.Code = "Subset-FacturasCliente";
            comprobanteSubset.SourceType = CLS_SubsetInfo.eSubSetSourceType.Report;
            // Calling the report method here also saves the report again, because that method
            // saves on every call.
            comprobanteSubset.SourceId =
getorCreateReportFacturasCliente();
            comprobanteSubset.Title = "FacturasCliente";
            comprobanteSubset.DisplayEmailButton = false;
            comprobanteSubset.DisplayExcelButton = true;
            comprobanteSubset.DisplayPreviewButton = false;
            comprobanteSubset.AllowNew = false;
            comprobanteSubset.AllowEdit = false;
            comprobanteSubset.ReadOnly = true;
            comprobanteSubset.MultiSelect = true;
            // The Id returned by Save is written back so callers can read it. The button methods
            // pass it as OptionTypeId, and addSubset2Integrador links it.
            comprobanteSubset.Id = SubsetBAL.Save(comprobanteSubset);
            return comprobanteSubset;
        }

        /// <summary>
        /// Returns the id of the filter described "Facturas por Cliente" on the gMaestraSAT book's
        /// template, creating and saving it when none exists. If a match exists, its stored
        /// definition is returned untouched. Throws when the template cannot be resolved.
        /// </summary>
        public int getOrCreateDefaultFilter()
        {
            int result = 0;

            CLS_Template oTemplateBAL = new CLS_Template(new CLS_gMaestraSAT_DAL().BookName);
            // The branch depends on the Id test: a template with Id 0 or less counts as not found
            // and leads to the exception below.
            if (oTemplateBAL != null && oTemplateBAL.Id > 0)
            {
                string filterDescription = "Facturas por Cliente";
                CLS_TemplateFilters oFilterInfo = new CLS_TemplateFilters
                { TemplateId = oTemplateBAL.Id, FilterDescription = filterDescription };

                // The filter object doubles as search criteria, matching on template id and
                // description.
                List<CLS_TemplateFilters> oFilters = CLS_TemplateFilters.FindBy(oFilterInfo);
                // A null or empty result both mean the filter does not exist yet.
                if (oFilters == null || !(oFilters.Count > 0))
                {
                    // A newly built filter may have no detail collection, so one is created before
                    // the RFC question is added.
                    if (oFilterInfo.FilterCollection == null)
                        oFilterInfo.FilterCollection = new List<CLS_TemplateFilters_Detail>();
                    // Defines the one required question the filter asks. Its VariableName "@RFC"
                    // is the placeholder that the FilterSelection text below refers to.
                    oFilterInfo.FilterCollection.Add(new CLS_TemplateFilters_Detail
                    {
                        Ask = true,
                        FieldBookType = "TEXTO",
                        FieldDescription = "RFC Cliente",
                        FieldName = "RFCReceptorSAT",
                        Obligatorio = true,
                        Operator = "=",
                        SectionType = "E",
                        VariableName = "@RFC"
                    });
                    // Produces "[CanceladoSAT] = 0 AND [OrigenSAT] = 'Clientes' AND
                    // [RFCReceptorSAT] = @RFC". This keeps uncancelled records from the Clientes
                    // origin whose receiver RFC matches the answer given for @RFC.
                    oFilterInfo.FilterSelection = string.Format("[{0}] = 0 AND [{1}] = 'Clientes' AND [{2}] = @RFC",
                         "CanceladoSAT",
                         "OrigenSAT",
                         "RFCReceptorSAT");
                    oFilterInfo.ModifiedQuery = true;
                    result = oFilterInfo.Save();
                }
                else
                {
                    // When several filters share the description, only the first one returned is
                    // used.
                    result = oFilters[0].FilterId;
                }
            }
            else
            {
                // The message always names "gMaestra", whatever book name was used in the lookup.
                throw new Exception(string.Format("No fue posible encontra la plantilla del book {0}", "gMaestra"));
            }
            return result;
        }

        /// <summary>
        /// Builds a view of the gMaestraSAT book from its template's fields and saves it, returning
        /// the result of Save. If a template named "FacturasCliente" exists, the view takes its Id,
        /// so Save targets that record instead of adding another. Any exception is rethrown as a
        /// new Exception that carries only the method name and the original message.
        /// </summary>
        public int getOrCreateDefaultView()
        {
            try
            {
                // Declared as CLS_Template but created as CLS_View, so the Save below runs on the
                // view object.
                CLS_Template oViewValue = new CLS_View();
                CLS_Book bookBAL = new CLS_Book();
                CLS_BookInfo oBookInfo = bookBAL.GetBook(new CLS_gMaestraSAT_DAL().BookName);
                // The field list is taken from the book's own template, identified by the book's
                // TemplateId.
                CLS_Template oTemplateValue = new CLS_Template(oBookInfo.TemplateId);

                CLS_Template oTemplateInfo = new CLS_Template("FacturasCliente");
                oViewValue.Description = "FacturasCliente";
                oViewValue.Fields = oTemplateValue.Fields;
                oViewValue.BookId = oBookInfo.Id;
                oViewValue.ParentTemplate = oBookInfo.TemplateId;
                // When no "FacturasCliente" template is found, the Id keeps whatever a new view
                // starts with.
                if (oTemplateInfo != null && oTemplateInfo.Id > 0) oViewValue.Id = oTemplateInfo.Id;

                // Each lookup uses section 'E'. If any lookup yields null, the first property
                // assignment on that field throws, and the catch below rewraps the error.
                CLS_Template_Fields nombreEmisor = oViewValue.Fields.GetField("RazonSocialEmisorSAT", 'E');
                CLS_Template_Fields rfcEmisor = oViewValue.Fields.GetField("RFCEmisorSAT", 'E');
                CLS_Template_Fields nombreReceptor = oViewValue.Fields.GetField("RazonSocialReceptorSAT", 'E');
                CLS_Template_Fields rfcReceptor = oViewValue.Fields.GetField("RFCReceptorSAT", 'E');
                CLS_Template_Fields moneda = oViewValue.Fields.GetField("MonedaSAT", 'E');
                CLS_Template_Fields origen = oViewValue.Fields.GetField("OrigenSAT", 'E');
                CLS_Template_Fields serie = oViewValue.Fields.GetField("SerieSAT", 'E');
                CLS_Template_Fields folio = oViewValue.Fields.GetField("FolioSAT", 'E');
                CLS_Template_Fields UUID = oViewValue.Fields.GetField("UUIDSAT", 'E');
                CLS_Template_Fields fechaEmision = oViewValue.Fields.GetField("FechaFacturacionSAT", 'E');
                CLS_Template_Fields fechaCobro = oViewValue.Fields.GetField("FechaTimbradoSAT", 'E');
                CLS_Template_Fields subtotal = oViewValue.Fields.GetField("SubtotalSAT", 'E');
                CLS_Template_Fields iva = oViewValue.Fields.GetField("IvaSAT", 'E');
                CLS_Template_Fields total = oViewValue.Fields.GetField("TotalSAT", 'E');

                // Emitter, receiver and origin columns and the UUID are hidden. Serie and folio
                // are not given a Hide value, so they keep the template's setting.
                nombreEmisor.Hide = true;
                rfcEmisor.Hide = true;
                nombreReceptor.Hide = true;
                rfcReceptor.Hide = true;
                moneda.Hide = false;
                origen.Hide = true;
                fechaEmision.Hide = false;
                fechaCobro.Hide = false;
                subtotal.Hide = false;
                iva.Hide = false;
                total.Hide = false;
                UUID.Hide = true;



                // Tab indexes go up in steps of 4, from serie at 4 to moneda at 40, which sets the
                // column order. Emitter name, emitter RFC, receiver RFC and origin get no index
                // and keep the template's values.
                serie.TabIndex = 4;
                folio.TabIndex = 8;
                UUID.TabIndex = 12;
                fechaEmision.TabIndex = 16;
                fechaCobro.TabIndex = 20;
                nombreReceptor.TabIndex = 24;
                subtotal.TabIndex = 28;
                iva.TabIndex = 32;
                total.TabIndex = 36;
                moneda.TabIndex = 40;

                // Uses .NET currency format strings: "c3" shows three decimals and "c2" two. For
                // example, 1234.5 shows as 1,234.500 for subtotal and 1,234.50 for total, with the
                // currency symbol and separators of the current culture.
                subtotal.DisplayFormat = "c3";
                iva.DisplayFormat = "c2";
                total.DisplayFormat = "c2";

                return oViewValue.Save();
            }
            catch (Exception ex)
            {
                // Only the message is carried over, so the inner exception and its stack trace are
                // not attached to the new exception.
                throw new Exception(string.Format("CLS_Clientes_BAL.getOrCreateDefaultView: {0}", ex.Message));
            }

        }

        /// <summary>
        /// Adds two buttons to the IntegradorPrincipal section of the given integrator: the
        /// client-invoice subset (Order 1) and the external blacklist program (Order 2). Does
        /// nothing when IntegradorId is 0 or less. Returns true in every case, including when
        /// nothing was saved.
        /// </summary>
        public bool addButon2Integrador(int IntegradorId)
        {
            string iconPath = "";
            int integradorId = 0;
            if (IntegradorId > 0)
            {
                CLS_Button oButon = new CLS_Button();
                CLS_ButtonInfo ooButonInfo = new CLS_ButtonInfo
                {
                    IdConfiguracion = IntegradorId,
                    ProgramName = "Integrador",
                    ProgramSectionName = "IntegradorPrincipal",
                    Prompt = "SAT Facturas X Cliente"
                };
                // Only the four properties set in the initializer act as criteria, so an existing
                // button with the same prompt in this section blocks a duplicate.
                List<CLS_ButtonInfo> buttons = oButon.FindBy(ooButonInfo);
                if (buttons == null || !(buttons.Count > 0))
                {
                    ooButonInfo.IdConfiguracion = IntegradorId;
                    ooButonInfo.ProgramName = "Integrador";
                    ooButonInfo.ProgramSectionName = "IntegradorPrincipal";
                    ooButonInfo.Prompt = "SAT Facturas X Cliente";
                    ooButonInfo.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.Subset;
                    ooButonInfo.Description = "Mediante esta opción usted podrá visualizar los comprobantes de su cliente.";
                    ooButonInfo.MinetraParameters = "FILTER_PARM01=&RFC";
                    // Builds and saves the subset and its report even if the button itself ends up
                    // unsaved because the icon file is missing.
                    ooButonInfo.OptionTypeId = createDefaultSubset().Id.ToString();
                    ooButonInfo.Order = 1;
                    ooButonInfo.ProcessType = eType.Minetra;

                    // GetResourceIcon_Path returns a path even when it wrote no file, so the
                    // File.Exists check decides whether the button is saved at all.
                    iconPath = GetResourceIcon_Path("BtnVerRPT");
                    if (!string.IsNullOrEmpty(iconPath) && File.Exists(iconPath))
                    {
                        ooButonInfo.IconPath = iconPath;
                        // The id returned by Save identifies the new button when its icon image is
                        // uploaded.
                        integradorId = oButon.Save(ooButonInfo);
                        oButon.UploadIconImageFile(integradorId, iconPath, gUsuario.Iniciales);
                    }
                }

                // A fresh object is used so the second search does not carry the first button's
                // extra properties as criteria.
                ooButonInfo = new CLS_ButtonInfo
                {
                    IdConfiguracion = IntegradorId,
                    ProgramName = "Integrador",
                    ProgramSectionName = "IntegradorPrincipal",
                    Prompt = "Historial en Lista Negra SAT Clientes"
                };
                buttons = oButon.FindBy(ooButonInfo);
                if (buttons == null || !(buttons.Count > 0))
                {
                    ooButonInfo.IdConfiguracion = IntegradorId;
                    ooButonInfo.ProgramName = "Integrador";
                    ooButonInfo.ProgramSectionName = "IntegradorPrincipal";
                    ooButonInfo.Prompt = "Historial en Lista Negra SAT Clientes";
                    ooButonInfo.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.Program;
                    ooButonInfo.Description = "Mediante esta opción usted podrá consultar el historial del proveedor en el articulo 69 y 69B";
                    ooButonInfo.ExeFullPath = "BlackListsNET.exe";
                    ooButonInfo.ExeParameters = "&USR &PASS BLAJ &RFC";
                    ooButonInfo.Enabled = true;
                    ooButonInfo.Order = 2;
                    // Marked as a PROCNASA process that runs an executable, unlike the Minetra
                    // subset button above.
                    ooButonInfo.ProcessType = eType.PROCNASA;
                    iconPath = GetResourceIcon_Path("BtnVer69");
                    if (!string.IsNullOrEmpty(iconPath) && File.Exists(iconPath))
                    {
                        ooButonInfo.IconPath = iconPath;
                        integradorId = oButon.Save(ooButonInfo);
                        oButon.UploadIconImageFile(integradorId, iconPath, gUsuario.Iniciales);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Same as the first button of addButon2Integrador, but targets the IntegradorDetalle
        /// section and adds no blacklist button. Returns true whether or not anything was saved.
        /// </summary>
        public bool addButon2IntegradorDetalle(int IntegradorId)
        {
            string iconPath = "";
            int integradorId = 0;
            if (IntegradorId > 0)
            {
                CLS_Button oButon = new CLS_Button();
                CLS_ButtonInfo ooButonInfo = new CLS_ButtonInfo
                {
                    IdConfiguracion = IntegradorId,
                    ProgramName = "Integrador",
                    ProgramSectionName = "IntegradorDetalle",
                    Prompt = "SAT Facturas X Cliente"
                };
                // Matches on integrator id, program, the IntegradorDetalle section and the prompt,
                // so buttons with this prompt in the principal section do not count.
                List<CLS_ButtonInfo> buttons = oButon.FindBy(ooButonInfo);
                if (buttons == null || !(buttons.Count > 0))
                {
                    ooButonInfo.IdConfiguracion = IntegradorId;
                    ooButonInfo.ProgramName = "Integrador";
                    ooButonInfo.ProgramSectionName = "IntegradorDetalle";
                    ooButonInfo.Prompt = "SAT Facturas X Cliente";
                    ooButonInfo.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.Subset;
                    ooButonInfo.Description = "Mediante esta opción usted podrá visualizar los comprobantes de su cliente.";
                    ooButonInfo.MinetraParameters = "FILTER_PARM01=&RFC";
                    // Also rebuilds and saves the invoice subset and report as a side effect.
                    ooButonInfo.OptionTypeId = createDefaultSubset().Id.ToString();
                    ooButonInfo.Order = 1;
                    ooButonInfo.ProcessType = eType.Minetra;

                    iconPath = GetResourceIcon_Path("BtnVerRPT");
                    if (!string.IsNullOrEmpty(iconPath) && File.Exists(iconPath))
                    {
                        ooButonInfo.IconPath = iconPath;
                        integradorId = oButon.Save(ooButonInfo);
                        oButon.UploadIconImageFile(integradorId, iconPath, gUsuario.Iniciales);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Attaches two buttons to a subset's Subconjunto section: a report that shows the selected
        /// invoice and a program that shows its XML. The default print format is fetched or created
        /// before subsetId is checked, so that call also runs when subsetId is 0 or less. Returns
        /// true in every case.
        /// </summary>
        public bool addButontoSubset(int subsetId)
        {
            string iconPath = "";
            int integradorId = 0;

            CLS_gComproanteSAT_BAL gComproanteSAT_BAL = new CLS_gComproanteSAT_BAL();


            // Its result becomes the report button's OptionTypeId further down.
            int optionTypeId = gComproanteSAT_BAL.GetOrCreateDefaultFormatPrint();
            if (subsetId > 0)
            {
                CLS_Button oButon = new CLS_Button();
                CLS_ButtonInfo ooButonInfo = new CLS_ButtonInfo
                {
                    IdConfiguracion = subsetId,
                    ProgramName = "Minetra",
                    ProgramSectionName = "Subconjunto",
                    Prompt = "Visualizar Comprobante Cliente"
                };
                List<CLS_ButtonInfo> buttons = oButon.FindBy(ooButonInfo);
                if (buttons == null || !(buttons.Count > 0))
                {
                    ooButonInfo.IdConfiguracion = subsetId;
                    ooButonInfo.ProgramName = "Minetra";
                    ooButonInfo.ProgramSectionName = "Subconjunto";
                    ooButonInfo.Prompt = "Visualizar Comprobante Cliente";
                    ooButonInfo.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.Report;
                    ooButonInfo.Description = "Mediante esta opción usted podrá visualizar los comprobantes de sus Clientes.";
                    ooButonInfo.ExeFullPath = "";
                    ooButonInfo.ExeParameters = "";
                    ooButonInfo.OptionTypeId = "0";
                    ooButonInfo.Order = 1;
                    ooButonInfo.ProcessType = eType.Minetra;
                    // Replaces the "0" assigned a few lines above, so the button points at the
                    // print format fetched at the start.
                    ooButonInfo.OptionTypeId = optionTypeId.ToString();
                    // Uses the RESP filter key with the &ID token, unlike the integrator buttons,
                    // which pass FILTER_PARM01=&RFC.
                    ooButonInfo.MinetraParameters = "FILTER_RESP01=&ID";

                    iconPath = GetResourceIcon_Path("BtnVerRPT");
                    if (!string.IsNullOrEmpty(iconPath) && File.Exists(iconPath))
                    {
                        ooButonInfo.IconPath = iconPath;
                        integradorId = oButon.Save(ooButonInfo);
                        oButon.UploadIconImageFile(integradorId, iconPath, gUsuario.Iniciales);
                    }
                }

                // The initializer already holds the id, program, section and prompt, so the block
                // below only adds the remaining properties.
                ooButonInfo = new CLS_ButtonInfo
                {
                    IdConfiguracion = subsetId,
                    ProgramName = "Minetra",
                    ProgramSectionName = "Subconjunto",
                    Prompt = "Visualizar XML Cliente"
                };
                buttons = oButon.FindBy(ooButonInfo);
                if (buttons == null || !(buttons.Count > 0))
                {
                    // Runs AuditaNET.exe as a PROCNASA program, passing the tokens in
                    // ExeParameters.
                    ooButonInfo.ProcessType = eType.PROCNASA;
                    ooButonInfo.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.Program;
                    ooButonInfo.Description = "Mediante esta opción usted podrá visualizar los XML de sus Clientes.";
                    ooButonInfo.ExeFullPath = "AuditaNET.exe";
                    ooButonInfo.ExeParameters = "&USR &PASS VERXMLPAGOS &ID";
                    ooButonInfo.Order = 2;
                    iconPath = GetResourceIcon_Path("BtnVerXML");
                    if (!string.IsNullOrEmpty(iconPath) && File.Exists(iconPath))
                    {
                        ooButonInfo.IconPath = iconPath;
                        integradorId = oButon.Save(ooButonInfo);
                        oButon.UploadIconImageFile(integradorId, iconPath, gUsuario.Iniciales);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Writes the embedded image chosen by btn into a "CXCTmp" folder under the application's
        /// startup path and returns the file path. The name is btn, an underscore, a 14-digit local
        /// timestamp and ".PNG", such as BtnVerXML_ followed by the digits. Two calls for the same
        /// button within one second get the same name. Files are not removed here.
        /// </summary>
        private string GetResourceIcon_Path(string btn)
        {
            try
            {
                string tempFolder = Path.Combine(Application.StartupPath, "CXCTmp");
                string fileName = string.Format("{0}_{1}.PNG", btn, DateTime.Now.ToString("yyyyMMddHHmmss"));
                string fullName = Path.Combine(tempFolder, fileName);

                // The folder is created on first use, so the image Save below has a directory to
                // write into.
                if (!Directory.Exists(tempFolder))
                {
                    Directory.CreateDirectory(tempFolder);
                }

                // An unrecognized name writes nothing, yet the path is still returned, which is
                // why callers check File.Exists.
                switch (btn)
                {
                    case "BtnVerRPT":
                        Resources.Reports_icon.Save(fullName);
                        break;
                    case "BtnVerXML":
                        Resources.XML_Data_2.Save(fullName);
                        break;
                    case "BtnVer69":
                        Resources.RFCWarning.Save(fullName);
                        break;
                }
                return fullName;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Builds and saves the invoice subset, then saves a link between it and the integrator
        /// under the subset's title. It does no lookup first, so every call hands a new link object
        /// to Save.
        /// </summary>
        public void addSubset2Integrador(int IntegradorId)
        {
            CLS_SubsetInfo ComprobanteSubset = createDefaultSubset();
            CLS_SubConjuntosIntegradorBAL SubConjuntosIntegradorBAL = new CLS_SubConjuntosIntegradorBAL();
            CLS_SubConjuntosIntegradorInfo SubConjuntosIntegradorInfo = new CLS_SubConjuntosIntegradorInfo
            {
                IntegradorId = IntegradorId,
                SubconjuntoId = ComprobanteSubset.Id,
                SubconjuntoName = ComprobanteSubset.Title
            };
            SubConjuntosIntegradorBAL.Save(SubConjuntosIntegradorInfo);
        }

        /// <summary>
        /// Returns the id of the "GetProductsClient" report after filling in its description, SQL
        /// from the resources and one required RFC question. Unlike the invoice report method, it
        /// saves only when the report's ActualizarPorChk flag is true.
        /// </summary>
        public int getorCreateReportProductosCliente()
        {
            int reportId = 0;
            CLS_ReportBAL reportBAL = new CLS_ReportBAL();
            string reportName = "GetProductsClient";
            CLS_ReportInfo report = reportBAL.GetReport(reportName);
            // A missing report, or one with an Id of 0 or less, is replaced by a new object, so
            // the stored Id check below reflects only a real existing report.
            if (report == null || !(report.Id > 0)) report = new CLS_ReportInfo();
            report.Name = reportName;
            report.Description = "Productos adquiridos por cliente.";
            report.ReportType = eReportType.SQLStatement;
            report.SQLStatement = Resources.GetProductsClient;
            List<CLS_ReportQuestionInfo> questions = new List<CLS_ReportQuestionInfo>();
            CLS_ReportQuestionInfo rfcPreg = new CLS_ReportQuestionInfo();
            rfcPreg.FilterName = "@RFC";
            rfcPreg.FilterPrompt = "RFC";
            rfcPreg.FieldType = "TEXTO";
            rfcPreg.CompareOperator = "=";
            rfcPreg.Obligatorio = true;
            questions.Add(rfcPreg);
            // For example, an existing report with Id 12 and the flag false is not saved, and 12
            // is returned. A new report with the flag false is never saved, and returns 0 unless
            // its Id is above zero.
            if (report.ActualizarPorChk) reportId = reportBAL.Save(report, questions);
            // A positive stored Id takes priority over the value returned by Save.
            if (report.Id > 0) reportId = report.Id;
            return reportId;
        }

        /// <summary>
        /// Loads the subset with code "eProductClient", or starts a new one, points it at the
        /// products report and saves it, returning it with the saved Id. Unlike
        /// createDefaultSubset, it sets AllowDelete and leaves ReadOnly and MultiSelect as they
        /// are.
        /// </summary>
        public CLS_SubsetInfo getOrCreateProductClientSubset()
        {
            CLS_SubSet SubsetBAL = new CLS_SubSet();

            CLS_SubsetInfo comprobanteSubset = SubsetBAL.GetSubSetConfiguration("eProductClient");
            if (comprobanteSubset == null) comprobanteSubset = new CLS_SubsetInfo();
            comprobanteSubset.AllowDelete = false;
            comprobanteSubset.AllowEdit = false;
            comprobanteSubset.AllowNew = false;
            comprobanteSubset.Code = "eProductClient";
            comprobanteSubset.Title = "Productos por cliente.";
            comprobanteSubset.SourceType = CLS_SubsetInfo.eSubSetSourceType.Report;
            // Runs the products report method, which saves the report only when its
            // ActualizarPorChk flag allows it.
            comprobanteSubset.SourceId = getorCreateReportProductosCliente();
            comprobanteSubset.DisplayEmailButton = false;
            comprobanteSubset.DisplayExcelButton = true;
            comprobanteSubset.DisplayPreviewButton = false;
            // Callers read this Id for the button's OptionTypeId.
            comprobanteSubset.Id = SubsetBAL.Save(comprobanteSubset);
            return comprobanteSubset;
        }

        /// <summary>
        /// Adds one "SAT Productos X Cliente" button to the IntegradorPrincipal section, linked to
        /// the products subset. Skipped when IntegradorId is 0 or less or when a matching button
        /// already exists. Returns true either way.
        /// </summary>
        public bool addProductsClientButon2Integrador(int IntegradorId)
        {
            string iconPath = "";
            int integradorId = 0;
            if (IntegradorId > 0)
            {
                CLS_Button oButon = new CLS_Button();
                CLS_ButtonInfo ooButonInfo = new CLS_ButtonInfo
                {
                    IdConfiguracion = IntegradorId,
                    ProgramName = "Integrador",
                    ProgramSectionName = "IntegradorPrincipal",
                    Prompt = "SAT Productos X Cliente"
                };
                List<CLS_ButtonInfo> buttons = oButon.FindBy(ooButonInfo);
                if (buttons == null || !(buttons.Count > 0))
                {
                    ooButonInfo.IdConfiguracion = IntegradorId;
                    ooButonInfo.ProgramName = "Integrador";
                    ooButonInfo.ProgramSectionName = "IntegradorPrincipal";
                    ooButonInfo.Prompt = "SAT Productos X Cliente";
                    ooButonInfo.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.Subset;
                    ooButonInfo.Description = "Mediante esta opción usted podrá visualizar los productos de su cliente.";
                    ooButonInfo.MinetraParameters = "FILTER_PARM01=&RFC";
                    // Building the subset here saves it even if the missing icon later stops the
                    // button from being saved.
                    ooButonInfo.OptionTypeId = getOrCreateProductClientSubset().Id.ToString();
                    ooButonInfo.Order = 1;
                    ooButonInfo.ProcessType = eType.Minetra;

                    iconPath = GetResourceIcon_Path("BtnVerRPT");
                    if (!string.IsNullOrEmpty(iconPath) && File.Exists(iconPath))
                    {
                        ooButonInfo.IconPath = iconPath;
                        integradorId = oButon.Save(ooButonInfo);
                        oButon.UploadIconImageFile(integradorId, iconPath, gUsuario.Iniciales);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Same as addProductsClientButon2Integrador, but for the IntegradorDetalle section.
        /// Returns true in every case.
        /// </summary>
        public bool addProductsClientButon2IntegradorDetalle(int IntegradorId)
        {
            string iconPath = "";
            int integradorId = 0;
            if (IntegradorId > 0)
            {
                CLS_Button oButon = new CLS_Button();
                CLS_ButtonInfo ooButonInfo = new CLS_ButtonInfo
                {
                    IdConfiguracion = IntegradorId,
                    ProgramName = "Integrador",
                    ProgramSectionName = "IntegradorDetalle",
                    Prompt = "SAT Productos X Cliente"
                };
                // Matching includes the section, so a button in IntegradorPrincipal does not stop
                // this one from being created.
                List<CLS_ButtonInfo> buttons = oButon.FindBy(ooButonInfo);
                if (buttons == null || !(buttons.Count > 0))
                {
                    ooButonInfo.IdConfiguracion = IntegradorId;
                    ooButonInfo.ProgramName = "Integrador";
                    ooButonInfo.ProgramSectionName = "IntegradorDetalle";
                    ooButonInfo.Prompt = "SAT Productos X Cliente";
                    ooButonInfo.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.Subset;
                    ooButonInfo.Description = "Mediante esta opción usted podrá visualizar los productos de su cliente.";
                    ooButonInfo.MinetraParameters = "FILTER_PARM01=&RFC";
                    ooButonInfo.OptionTypeId = getOrCreateProductClientSubset().Id.ToString();
                    ooButonInfo.Order = 1;
                    ooButonInfo.ProcessType = eType.Minetra;

                    iconPath = GetResourceIcon_Path("BtnVerRPT");
                    if (!string.IsNullOrEmpty(iconPath) && File.Exists(iconPath))
                    {
                        ooButonInfo.IconPath = iconPath;
                        integradorId = oButon.Save(ooButonInfo);
                        oButon.UploadIconImageFile(integradorId, iconPath, gUsuario.Iniciales);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the id of the "eFacturasCliente" report after rewriting its description, SQL and
        /// required RFC question. It saves on every call, whether or not the report existed.
        /// </summary>
        public int getorCreateReportFacturasCliente()
        {
            int reportId = 0;
            CLS_ReportBAL reportBAL = new CLS_ReportBAL();
            string reportName = "eFacturasCliente";
            CLS_ReportInfo report = reportBAL.GetReport(reportName);
            CLS_MAESTRA maestraDAL = new CLS_MAESTRA();
            // Finds the real header table name behind "gComprobanteSATENC". This runs whether or
            // not the report already exists.
            string tableName = maestraDAL.GetHeaderTableName("gComprobanteSATENC");
            if (report == null || !(report.Id > 0)) report = new CLS_ReportInfo();
            report.Name = reportName;
            report.Description = "Obtiene las facturas del cliente seleccionado.";
            report.ReportType = eReportType.SQLStatement;
            // Every occurrence of "@COMPROBANTEENC" in the resource SQL is replaced by that table
            // name, so the stored statement names the actual table.
            report.SQLStatement = Resources.GetFacturasCliente.Replace("@COMPROBANTEENC", tableName);
            List<CLS_ReportQuestionInfo> questions = new List<CLS_ReportQuestionInfo>();
            CLS_ReportQuestionInfo rfcPreg = new CLS_ReportQuestionInfo();
            rfcPreg.FilterName = "@RFC";
            rfcPreg.FilterPrompt = "RFC";
            rfcPreg.FieldType = "TEXTO";
            rfcPreg.CompareOperator = "=";
            rfcPreg.Obligatorio = true;
            questions.Add(rfcPreg);
            reportId = reportBAL.Save(report, questions);
            // A positive stored Id wins over the Save result, so an existing report keeps
            // reporting its own Id.
            if (report.Id > 0) return report.Id;
            return reportId;
        }

    }
}
