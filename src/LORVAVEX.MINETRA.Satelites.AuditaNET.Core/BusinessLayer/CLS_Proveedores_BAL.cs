/*
 * Creates or refreshes the records that let a supplier's SAT invoices and products be browsed:
 * data reports whose SQL comes from embedded resources, subsets that show those reports, RFC
 * filters and a view on the gMaestraSAT book, and buttons on a subset or on the main and detail
 * sections of an Integrador configuration. Each button method looks a button up by configuration
 * id, program, section and prompt, and creates it only when none is found. The Integrador buttons
 * call a subset method, which calls a report method, so one call can save a report, a subset and a
 * button in turn. Subsets and the invoice report are saved again on every call with the values
 * fixed here. The class keeps no state, and each method builds its own data-access objects.
 */
using Ionic.Zip;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;
using LORVAVEX.PROCNASA.GLOBAL;
using System;
using System.Collections.Generic;
using System.Data.OleDb;
using System.IO;
using System.Windows.Forms;
using static LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks.CLS_ButtonInfo;
using static LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks.CLS_SubsetInfo;


namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Holds no fields, so its methods can be called in any order and on any instance. Ids read
    /// from the database are the only link between them.
    /// </summary>
    public class CLS_Proveedores_BAL
    {
        /// <summary>
        /// Retorna el subset FacturasProveedor
        /// </summary>
        /// <returns></returns>
        public CLS_SubsetInfo createDefaultSubset()
        {
            // Looks the subset up by its code so that an existing record is rewritten rather than
            // duplicated. Every property below is set on each call, so edits made elsewhere to
            // these properties are replaced.
            CLS_SubSet subSet = new CLS_SubSet();
            CLS_SubsetInfo subset = subSet.GetSubSetConfiguration("Subset-FacturasProveedor");

            if (subset == null)
                subset = new CLS_SubsetInfo();

            subset.Code = "Subset-FacturasProveedor";
            subset.SourceType = CLS_SubsetInfo.eSubSetSourceType.Report;
            // Calls getorCreateReportFacturasSupplier, which saves the report every time. Each
            // call here therefore saves the report once and the subset once.
            subset.SourceId = getorCreateReportFacturasSupplier();
            subset.Title = "FacturasProveedor";
            subset.DisplayEmailButton = false;
            subset.DisplayExcelButton = true;
            subset.DisplayPreviewButton = false;
            subset.AllowNew = false;
            subset.AllowEdit = false;
            subset.ReadOnly = true;
            subset.MultiSelect = true;

            // Save returns the subset id, which is stored on the object. The Integrador button
            // methods read it as their OptionTypeId.
            subset.Id = subSet.Save(subset);

            return subset;
        }

        /// <summary>
        /// Obtiene el filtro del proveedor o lo crea en caso de no existir, 
        /// </summary>
        /// <returns></returns>
        public int getOrCreateDefaultFilter()
        {
            int retVal = 0;
            // Loads the book template by the gMaestraSAT book name. A template that is missing or
            // has a non-positive Id ends in the exception below.
            CLS_Template book_template = new CLS_Template(new CLS_gMaestraSAT_DAL().BookName);
            if (book_template != null && book_template.Id > 0)
            {
                // damos de alta el filtro
                string desFilter = "Facturas por Proveedor";
                CLS_TemplateFilters filterInfo = new CLS_TemplateFilters()
                {
                    TemplateId = book_template.Id,
                    FilterDescription = desFilter,
                };

                // Template id and description together form the lookup key. If several filters
                // match, the first one's FilterId is returned and its content is not compared with
                // the definition below.
                List<CLS_TemplateFilters> Lstfilters = CLS_TemplateFilters.FindBy(filterInfo);
                if (Lstfilters == null || !(Lstfilters.Count > 0))
                {
                    // A newly built filter object may have no detail collection yet, so one is
                    // created before the RFC detail is added.
                    if (filterInfo.FilterCollection == null)
                        filterInfo.FilterCollection = new List<CLS_TemplateFilters_Detail>();

                    // Defines the single prompted parameter. @RFC is asked for, required, and
                    // compared with "=" against RFCEmisorSAT in section "E". Its VariableName
                    // matches the placeholder in FilterSelection below.
                    filterInfo.FilterCollection.Add(new CLS_TemplateFilters_Detail
                    {
                        Ask = true,
                        FieldBookType = "TEXTO",
                        FieldDescription = "RFC Proveedor",
                        FieldName = "RFCEmisorSAT",
                        Obligatorio = true,
                        Operator = "=",
                        SectionType = "E",
                        VariableName = "@RFC"
                    });

                    // Builds a selection such as "[CanceladoSAT] = 0 AND [<origin>] =
                    // 'Proveedores' AND [<issuer RFC>] = @RFC", using the column names from
                    // SATEnum.FirstSection. Only rows that are not cancelled, whose origin is
                    // Proveedores and whose issuer RFC equals the prompted value qualify.
                    filterInfo.FilterSelection = string.Format("[{0}] = 0 AND [{1}] = 'Proveedores' AND [{2}] = @RFC", "CanceladoSAT", SATEnum.FirstSection.OrigenSAT, SATEnum.FirstSection.RFCEmisorSAT);
                    filterInfo.ModifiedQuery = true;
                    retVal = filterInfo.Save();
                    
                }
                else
                {
                    retVal = Lstfilters[0].FilterId;
                }
            }
            else
            {
                // The message always names "gMaestra" as a fixed string, whatever book name was
                // actually used.
                throw new Exception(string.Format("No fue posible encontra la plantilla del book {0}", "gMaestra"));
            }
            return retVal;
        }

        /// <summary>
        /// Obtiene la vista del book gMaestraSAT o la crea en caso de no existir, con base en la plantilla del book
        /// </summary>
        /// <returns></returns>
        public int getOrCreateDefaultView()
        {
            // Any failure, including a missing book or field, is rethrown as a new Exception. Its
            // message is the method name followed by the original message, and the original
            // exception is not attached.
            try
            {

                CLS_View cls_View = new CLS_View();

                CLS_Book cls_book = new CLS_Book();
                // If GetBook returns null, reading book.TemplateId throws, and the catch block
                // reports that error.
                CLS_BookInfo book = cls_book.GetBook(new CLS_gMaestraSAT_DAL().BookName);
                CLS_Template book_template = new CLS_Template(book.TemplateId);
                // A template named "FacturasProveedor" stands for the saved view. When it exists,
                // its Id goes onto the view so Save receives an id. Otherwise the view keeps its
                // default Id.
                CLS_Template proveedor_template = new CLS_Template("FacturasProveedor");

                //asigna las propiedades del template padre al template, esto solo aplica
                //cuando la plantilla base del book se modifica, para que la plantilla 
                //personalizada de la bd se actualice.
                cls_View.Description = "FacturasProveedor";
                // The field set is taken from the book's template on every call, so later changes
                // to the base template reach this view. The visibility, order and format settings
                // below are then applied on top.
                cls_View.Fields = book_template.Fields;
                cls_View.BookId = book.Id;
                cls_View.ParentTemplate = book.TemplateId;
               

                if (proveedor_template != null && proveedor_template.Id > 0)
                {
                    cls_View.Id = proveedor_template.Id;
                }

               

                //Oculta los campos del emisor, Campos de inicio de cuarta entidad
                CLS_Template_Fields Emisor = cls_View.Fields.GetField(SATEnum.FirstSection.RazonSocialEmisorSAT, 'E');
                CLS_Template_Fields Emisor_RFC = cls_View.Fields.GetField(SATEnum.FirstSection.RFCEmisorSAT, 'E');

                CLS_Template_Fields Receptor_RazonSocial = cls_View.Fields.GetField(SATEnum.FirstSection.RazonSocialReceptorSAT, 'E');
                CLS_Template_Fields Receptor_RFC = cls_View.Fields.GetField(SATEnum.FirstSection.RFCReceptorSAT, 'E');

                CLS_Template_Fields Moneda = cls_View.Fields.GetField(SATEnum.FirstSection.MonedaSAT, 'E');
                CLS_Template_Fields Origen= cls_View.Fields.GetField(SATEnum.FirstSection.OrigenSAT, 'E');

                CLS_Template_Fields serie = cls_View.Fields.GetField(SATEnum.FirstSection.SerieSAT, 'E');
                CLS_Template_Fields folio = cls_View.Fields.GetField(SATEnum.FirstSection.FolioSAT, 'E');
                CLS_Template_Fields UUID = cls_View.Fields.GetField(SATEnum.FirstSection.UUIDSAT, 'E');
                CLS_Template_Fields fecha = cls_View.Fields.GetField(SATEnum.FirstSection.FechaFacturacionSAT, 'E');
                CLS_Template_Fields fechaTimbra= cls_View.Fields.GetField(SATEnum.FirstSection.FechaTimbradoSAT, 'E');
                CLS_Template_Fields subtotal = cls_View.Fields.GetField(SATEnum.FirstSection.SubtotalSAT, 'E');
                CLS_Template_Fields iva = cls_View.Fields.GetField(SATEnum.FirstSection.IvaSAT, 'E');
                CLS_Template_Fields total = cls_View.Fields.GetField(SATEnum.FirstSection.TotalSAT, 'E');

                // Hides the issuer, receiver, origin and UUID columns and shows currency, both
                // dates and the three amounts. Serie and folio visibility is left as the template
                // defines it.
                Emisor.Hide = true;
                Emisor_RFC.Hide = true;
                Receptor_RazonSocial.Hide = true;
                Receptor_RFC.Hide = true;
                Moneda.Hide = false;
                Origen.Hide = true;
                fecha.Hide = false;
                fechaTimbra.Hide = false;
                subtotal.Hide = false;
                iva.Hide = false;
                total.Hide = false;
                UUID.Hide = true;

                // Tab positions go up in steps of 4. The resulting order is serie, folio, UUID,
                // invoice date, stamping date, issuer, subtotal, IVA, total, currency.
                serie.TabIndex = 4;
                folio.TabIndex = 8;
                UUID.TabIndex = 12;
                fecha.TabIndex = 16;
                fechaTimbra.TabIndex = 20;
                Emisor.TabIndex = 24;
                subtotal.TabIndex = 28;
                // These are standard .NET currency format strings. For 1234.5 under an en-US
                // culture, "c3" shows $1,234.500 and "c2" shows $1,234.50, so subtotal gets one
                // more decimal than IVA and total.
                subtotal.DisplayFormat = "c3";
                iva.DisplayFormat = "c2";
                total.DisplayFormat = "c2";
                iva.TabIndex = 32;
                total.TabIndex = 36;
                Moneda.TabIndex = 40;


                // Returns the int that Save produces for the view.
                return cls_View.Save();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CLS_Proveedores_BAL.getOrCreateDefaultView: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Agrega los botones de VER XML y VER COMPROBANTE al ABCXCb, ya que 
        /// el prov. no tiene asignado acceso a la herramienta
        /// </summary>
        /// <param name="subsetId"></param>
        /// <returns></returns>
        public bool addButontoSubset(int subsetId)
        {
            string strFullPath = "";
            int intBtnId = 0;

            // The print format is fetched or created before subsetId is checked, so this step runs
            // even when no button will be added.
            CLS_gComproanteSAT_BAL obj_gComprobanteSAT_BAL = new CLS_gComproanteSAT_BAL();
            int formatoId_RPT = obj_gComprobanteSAT_BAL.GetOrCreateDefaultFormatPrint();

            // A subsetId of zero or less adds nothing, yet the method still returns true. Callers
            // cannot tell this case from a successful one.
            if (subsetId > 0)
            {
                CLS_Button cls_Button = new CLS_Button();
                // The four values in this initializer are the search key for FindBy. The same
                // values are set again below before saving.
                CLS_ButtonInfo cls_ButtonInfo = new CLS_ButtonInfo
                {
                    IdConfiguracion = subsetId,
                    ProgramName = "Minetra",
                    ProgramSectionName = "Subconjunto",
                    Prompt = "Visualizar Comprobante Proveedor"    
                };

                List<CLS_ButtonInfo> lstButtons = cls_Button.FindBy(cls_ButtonInfo);
                // A null result or an empty list both mean the button does not exist. Any match
                // skips the whole creation block, so running the method again adds no duplicate.
                if (lstButtons == null || !(lstButtons.Count > 0))
                {
                    cls_ButtonInfo.IdConfiguracion = subsetId;
                    cls_ButtonInfo.ProgramName = "Minetra";
                    cls_ButtonInfo.ProgramSectionName = "Subconjunto";
                    cls_ButtonInfo.Prompt = "Visualizar Comprobante Proveedor";
                    cls_ButtonInfo.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.Report;
                    cls_ButtonInfo.Description = "Mediante esta opción usted podrá visualizar los comprobantes de sus proveedores.";
                    cls_ButtonInfo.ExeFullPath = "";
                    cls_ButtonInfo.ExeParameters = "";
                    cls_ButtonInfo.OptionTypeId = formatoId_RPT.ToString();
                    cls_ButtonInfo.Order = 1;
                    cls_ButtonInfo.ProcessType = eType.Minetra;
                    cls_ButtonInfo.MinetraParameters = "FILTER_RESP01=&ID"; 

                    // The button is saved only inside the icon check. If no icon file exists at
                    // the returned path, the button is not created at all.
                    strFullPath = GetResourceIcon_Path("BtnVerRPT");
                    if (!string.IsNullOrEmpty(strFullPath) && File.Exists(strFullPath))
                    {
                        cls_ButtonInfo.IconPath = strFullPath;
                        // Save returns the new button id, and the icon file is uploaded against
                        // that id with the current user's initials.
                        intBtnId = cls_Button.Save(cls_ButtonInfo);
                        cls_Button.UploadIconImageFile(intBtnId, strFullPath, gUsuario.Iniciales);
                    }
                }

                //agregamos el VER XML
                cls_ButtonInfo = new CLS_ButtonInfo
                {
                    IdConfiguracion = subsetId,
                    ProgramName = "Minetra",
                    ProgramSectionName = "Subconjunto",
                    Prompt = "Visualizar XML Proveedor"
                };

                lstButtons = cls_Button.FindBy(cls_ButtonInfo);
                if (lstButtons == null || !(lstButtons.Count > 0))
                {
                    // This button launches an executable instead of a Minetra element, so
                    // MinetraOptionType is None and the process is described by ExeFullPath and
                    // ExeParameters.
                    cls_ButtonInfo.ProcessType = eType.SoftwareExe;
                    cls_ButtonInfo.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.None;
                    cls_ButtonInfo.Description = "Mediante esta opción usted podrá visualizar los XML de sus Proveedores.";
                    cls_ButtonInfo.ExeFullPath = "AuditaNET.exe";
                    cls_ButtonInfo.ExeParameters = "&USR &PASS VERXMLPAGOS &ID";
                    cls_ButtonInfo.Order = 2;

                    strFullPath = GetResourceIcon_Path("BtnVerXML");
                    if (!string.IsNullOrEmpty(strFullPath) && File.Exists(strFullPath))
                    {
                        cls_ButtonInfo.IconPath = strFullPath;
                        intBtnId = cls_Button.Save(cls_ButtonInfo);
                        cls_Button.UploadIconImageFile(intBtnId, strFullPath, gUsuario.Iniciales);
                    }
                }
            }
            return true;
        }

        public bool addButon2Integrador(int IntegradorId)
        {
            string strFullPath = "";
            int intBtnId = 0;

            // Same guard as in addButontoSubset: a non-positive id adds nothing and still returns
            // true.
            if (IntegradorId > 0)
            {
                CLS_Button cls_Button = new CLS_Button();
                CLS_ButtonInfo cls_ButtonInfo = new CLS_ButtonInfo
                {
                    IdConfiguracion = IntegradorId,
                    ProgramName = "Integrador",
                    ProgramSectionName = "IntegradorPrincipal",
                    Prompt = "SAT Facturas X Proveedor"
                };

                List<CLS_ButtonInfo> lstButtons = cls_Button.FindBy(cls_ButtonInfo);
                if (lstButtons == null || !(lstButtons.Count > 0))
                {
                    cls_ButtonInfo.IdConfiguracion = IntegradorId;
                    cls_ButtonInfo.ProgramName = "Integrador";
                    cls_ButtonInfo.ProgramSectionName = "IntegradorPrincipal";
                    cls_ButtonInfo.Prompt = "SAT Facturas X Proveedor";
                    cls_ButtonInfo.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.Subset;
                    cls_ButtonInfo.Description = "Mediante esta opción usted podrá visualizar los comprobantes de su proveedor.";
                    cls_ButtonInfo.MinetraParameters = "FILTER_PARM01=&RFC";
                    // The subset is created or refreshed only when the button is missing. Its id,
                    // as a string, becomes the option the button opens. Through
                    // createDefaultSubset this also saves the invoice report.
                    cls_ButtonInfo.OptionTypeId = createDefaultSubset().Id.ToString();
                    cls_ButtonInfo.Order = 1;
                    cls_ButtonInfo.ProcessType = eType.Minetra;

                    strFullPath = GetResourceIcon_Path("BtnVerRPT");
                    if (!string.IsNullOrEmpty(strFullPath) && File.Exists(strFullPath))
                    {
                        cls_ButtonInfo.IconPath = strFullPath;
                        intBtnId = cls_Button.Save(cls_ButtonInfo);
                        cls_Button.UploadIconImageFile(intBtnId, strFullPath, gUsuario.Iniciales);
                    }
                }


                //agregamos el VER Historial 69 y 69B
                cls_ButtonInfo = new CLS_ButtonInfo
                {
                    IdConfiguracion = IntegradorId,
                    ProgramName = "Integrador",
                    ProgramSectionName = "IntegradorPrincipal",
                    Prompt = "Historial en Lista Negra SAT"
                };

                lstButtons = cls_Button.FindBy(cls_ButtonInfo);
                if (lstButtons == null || !(lstButtons.Count > 0))
                {
                    cls_ButtonInfo.IdConfiguracion = IntegradorId;
                    cls_ButtonInfo.ProgramName = "Integrador";
                    cls_ButtonInfo.ProgramSectionName = "IntegradorPrincipal";
                    cls_ButtonInfo.Prompt = "Historial en Lista Negra SAT";
                    cls_ButtonInfo.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.None;
                    cls_ButtonInfo.Description = "Mediante esta opción usted podrá consultar el historial del proveedor en el articulo 69 y 69B";
                    cls_ButtonInfo.ExeFullPath = "BlackListsNET.exe";
                    cls_ButtonInfo.ExeParameters = "&USR &PASS BLAJ &RFC";
                    cls_ButtonInfo.Order = 2;
                    // Enabled is set to true only for this button; the other buttons keep the
                    // default value of CLS_ButtonInfo.
                    cls_ButtonInfo.Enabled = true;
                    cls_ButtonInfo.ProcessType = eType.SoftwareExe;

                    // Uses the BtnVer69 icon. As with the other buttons, a missing icon file means
                    // the button is not saved.
                    strFullPath = GetResourceIcon_Path("BtnVer69");
                    if (!string.IsNullOrEmpty(strFullPath) && File.Exists(strFullPath))
                    {
                        cls_ButtonInfo.IconPath = strFullPath;
                        intBtnId = cls_Button.Save(cls_ButtonInfo);
                        cls_Button.UploadIconImageFile(intBtnId, strFullPath, gUsuario.Iniciales);
                    }
                }

            }
            return true;
        }

        public bool addButon2IntegradorDetalle(int IntegradorId)
        {
            string strFullPath = "";
            int intBtnId = 0;

            if (IntegradorId > 0)
            {
                CLS_Button cls_Button = new CLS_Button();
                // The section name is part of the search key, so this button is found and created
                // apart from the IntegradorPrincipal button with the same prompt.
                CLS_ButtonInfo cls_ButtonInfo = new CLS_ButtonInfo
                {
                    IdConfiguracion = IntegradorId,
                    ProgramName = "Integrador",
                    ProgramSectionName = "IntegradorDetalle",
                    Prompt = "SAT Facturas X Proveedor"
                };

                List<CLS_ButtonInfo> lstButtons = cls_Button.FindBy(cls_ButtonInfo);
                if (lstButtons == null || !(lstButtons.Count > 0))
                {
                    cls_ButtonInfo.IdConfiguracion = IntegradorId;
                    cls_ButtonInfo.ProgramName = "Integrador";
                    cls_ButtonInfo.ProgramSectionName = "IntegradorDetalle";
                    cls_ButtonInfo.Prompt = "SAT Facturas X Proveedor";
                    cls_ButtonInfo.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.Subset;
                    cls_ButtonInfo.Description = "Mediante esta opción usted podrá visualizar los comprobantes de su proveedor.";
                    cls_ButtonInfo.MinetraParameters = "FILTER_PARM01=&RFC";
                    // If addButon2Integrador has already run, createDefaultSubset finds the
                    // existing subset by its code and saves it again instead of adding a new one.
                    cls_ButtonInfo.OptionTypeId = createDefaultSubset().Id.ToString();
                    cls_ButtonInfo.Order = 1;
                    cls_ButtonInfo.ProcessType = eType.Minetra;

                    strFullPath = GetResourceIcon_Path("BtnVerRPT");
                    if (!string.IsNullOrEmpty(strFullPath) && File.Exists(strFullPath))
                    {
                        cls_ButtonInfo.IconPath = strFullPath;
                        intBtnId = cls_Button.Save(cls_ButtonInfo);
                        cls_Button.UploadIconImageFile(intBtnId, strFullPath, gUsuario.Iniciales);
                    }
                }
            }
            return true;
        }

        private string GetResourceIcon_Path(string btn)
        {
            try
            {
                // Icons are written to a CXCTmp folder under the application's startup directory.
                string tempCarpeta = Path.Combine(Application.StartupPath, "CXCTmp");
                // The name is the button key plus a timestamp in the form yyyyMMddHHmmss, for
                // example BtnVerRPT_yyyyMMddHHmmss.PNG. Two calls with the same key within the
                // same second get the same path.
                string tempName = string.Format("{0}_{1}.PNG", btn, DateTime.Now.ToString("yyyyMMddHHmmss"));
                string tempFullPath = Path.Combine(tempCarpeta, tempName);

                // The folder is created on first use. Directory.CreateDirectory does nothing if
                // the folder already exists.
                if (!Directory.Exists(tempCarpeta))
                {
                    Directory.CreateDirectory(tempCarpeta);
                }

                // Only three keys write an image. For any other key nothing is written, but the
                // path is still returned, and callers then skip the button because of their
                // File.Exists check, unless a file already exists at that path.
                switch (btn)
                {
                    case "BtnVerRPT":
                        Resources.Reports_icon.Save(tempFullPath);
                        break;
                    case "BtnVerXML":
                        Resources.XML_Data_2.Save(tempFullPath);
                        break;
                    case "BtnVer69":
                        Resources.RFCWarning.Save(tempFullPath);
                        break;
                }

                return tempFullPath;
            }
            catch (Exception ex)
            {
                // Errors from creating the folder or saving the image reach the caller, and no
                // button is created.
                throw ex;
            }

        }


        /// <summary>
        /// Obtiene el reporte de Productos por Proveedor, lo crea si no existe.
        /// </summary>
        /// <returns></returns>
        public int getorCreateReportProductosSupplier()
        {
            int retval = 0;
            CLS_ReportBAL obj_ReportBAL = new CLS_ReportBAL();

            string ReportName = "GetProductsSupplier";
            CLS_ReportInfo Report = obj_ReportBAL.GetReport(ReportName);

            // A null report, or one whose Id is not positive, is replaced by a new report object.
            // Otherwise the stored report is updated with the values below.
            if (Report == null || !(Report.Id > 0))
                Report = new CLS_ReportInfo();

            Report.Name = ReportName;
            Report.Description = "Productos solicitados al proveedor.";
            Report.ReportType = CLS_ReportInfo.eReportType.Data;
            // The SQL text is taken unchanged from the embedded GetProductsSupplier resource, with
            // no placeholder replacement.
            Report.SQLStatement = Resources.GetProductsSupplier;

            //preguntas
            List<CLS_ReportQuestionInfo> questions = new List<CLS_ReportQuestionInfo>();
            // The report has one required text question, @RFC, compared with "=". The whole list
            // is passed to Save together with the report.
            CLS_ReportQuestionInfo question = new CLS_ReportQuestionInfo();
            question.FilterName = "@RFC";
            question.FilterPrompt = "RFC";
            question.FieldType = "TEXTO";
            question.CompareOperator = "=";
            question.Obligatorio = true;
            questions.Add(question);

            // The report is saved only when the report's ActualizarPorChk flag is set, so an
            // existing report with the flag cleared keeps its stored SQL and description.
            if (Report.ActualizarPorChk)
                retval = obj_ReportBAL.Save(Report, questions);

            // A positive Report.Id takes priority over the value from Save. For example, an
            // existing report with Id 17 and the flag cleared returns 17, while a new report that
            // was not saved returns 0.
            if (Report.Id > 0)
                retval = Report.Id;

            return retval;
        }

        /// <summary>
        /// Crea el subset para visualizar los productos del proveedor
        /// </summary>
        /// <returns></returns>
        public CLS_SubsetInfo getOrCreateProductSupplierSubset()
        {
            CLS_SubSet subSet = new CLS_SubSet();
            // The code "eProductSupplier" is the lookup key. Unlike createDefaultSubset, this
            // method sets AllowDelete and leaves ReadOnly and MultiSelect as they are.
            CLS_SubsetInfo subset = subSet.GetSubSetConfiguration("eProductSupplier");

            if (subset == null)
                subset = new CLS_SubsetInfo();

            subset.AllowDelete = false;
            subset.AllowEdit = false;
            subset.AllowNew = false;
            subset.Code = "eProductSupplier";
            subset.Title = "Productos por proveeedor.";
            subset.SourceType = CLS_SubsetInfo.eSubSetSourceType.Report;
            // The source report id may be 0 when getorCreateReportProductosSupplier did not save a
            // new report. In that case the subset is saved with SourceId 0.
            subset.SourceId = getorCreateReportProductosSupplier();
            subset.DisplayEmailButton = false;
            subset.DisplayExcelButton = true;
            subset.DisplayPreviewButton = false;

            subset.Id = subSet.Save(subset);

            return subset;
        }

        /// <summary>
        /// Obtiene el filtro del proveedor o lo crea en caso de no existir, 
        /// </summary>
        /// <returns></returns>
        public int getOrCreateProductSuppliertFilter()
        {
            int retVal = 0;
            CLS_Template book_template = new CLS_Template(new CLS_gMaestraSAT_DAL().BookName);
            if (book_template != null && book_template.Id > 0)
            {
                // damos de alta el filtro
                string desFilter = "Facturas por Proveedor";
                CLS_TemplateFilters filterInfo = new CLS_TemplateFilters()
                {
                    TemplateId = book_template.Id,
                    FilterDescription = desFilter,
                };

                List<CLS_TemplateFilters> Lstfilters = CLS_TemplateFilters.FindBy(filterInfo);
                if (Lstfilters == null || !(Lstfilters.Count > 0))
                {
                    if (filterInfo.FilterCollection == null)
                        filterInfo.FilterCollection = new List<CLS_TemplateFilters_Detail>();

                    filterInfo.FilterCollection.Add(new CLS_TemplateFilters_Detail
                    {
                        Ask = true,
                        FieldBookType = "TEXTO",
                        FieldDescription = "RFC Proveedor",
                        FieldName = "RFCEmisorSAT",
                        Obligatorio = true,
                        Operator = "=",
                        SectionType = "E",
                        VariableName = "@RFC"
                    });

                    filterInfo.FilterSelection = string.Format("[{0}] = 0 AND [{1}] = 'Proveedores' AND [{2}] = @RFC", 
                        "CanceladoSAT", 
                        SATEnum.FirstSection.OrigenSAT, 
                        SATEnum.FirstSection.RFCEmisorSAT);

                    filterInfo.ModifiedQuery = true;
                    retVal = filterInfo.Save();
                }
                else
                {
                    // Returns the first matching filter's id without comparing its definition with
                    // the one built above.
                    retVal = Lstfilters[0].FilterId;
                }
            }
            else
            {
                throw new Exception(string.Format("No fue posible encontra la plantilla del book {0}", "gMaestra"));
            }
            return retVal;
        }



        /// <summary>
        /// Agrega los botones de Productos por Proveedor al integrador
        /// </summary>
        /// <param name="IntegradorId"></param>
        /// <returns></returns>
        public bool addProductsSupplierButon2Integrador(int IntegradorId)
        {
            string strFullPath = "";
            int intBtnId = 0;

            if (IntegradorId > 0)
            {
                CLS_Button cls_Button = new CLS_Button();
                CLS_ButtonInfo cls_ButtonInfo = new CLS_ButtonInfo
                {
                    IdConfiguracion = IntegradorId,
                    ProgramName = "Integrador",
                    ProgramSectionName = "IntegradorPrincipal",
                    Prompt = "SAT Productos X Proveedor"
                };

                // Keyed on the "SAT Productos X Proveedor" prompt in IntegradorPrincipal, so the
                // invoice buttons in that section do not block this one.
                List<CLS_ButtonInfo> lstButtons = cls_Button.FindBy(cls_ButtonInfo);
                if (lstButtons == null || !(lstButtons.Count > 0))
                {
                    cls_ButtonInfo.IdConfiguracion = IntegradorId;
                    cls_ButtonInfo.ProgramName = "Integrador";
                    cls_ButtonInfo.ProgramSectionName = "IntegradorPrincipal";
                    cls_ButtonInfo.Prompt = "SAT Productos X Proveedor";
                    cls_ButtonInfo.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.Subset;
                    cls_ButtonInfo.Description = "Mediante esta opción usted podrá visualizar los productos de su proveedor.";
                    cls_ButtonInfo.MinetraParameters = "FILTER_PARM01=&RFC";
                    // The product subset is created or refreshed only when the button is missing,
                    // and through it the product report may be saved.
                    cls_ButtonInfo.OptionTypeId = getOrCreateProductSupplierSubset().Id.ToString();
                    cls_ButtonInfo.Order = 1;
                    cls_ButtonInfo.ProcessType = eType.Minetra;

                    strFullPath = GetResourceIcon_Path("BtnVerRPT");
                    if (!string.IsNullOrEmpty(strFullPath) && File.Exists(strFullPath))
                    {
                        cls_ButtonInfo.IconPath = strFullPath;
                        intBtnId = cls_Button.Save(cls_ButtonInfo);
                        cls_Button.UploadIconImageFile(intBtnId, strFullPath, gUsuario.Iniciales);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Agrega los botones de Productos por Proveedor en el detalle del integrador
        /// </summary>
        /// <param name="IntegradorId"></param>
        /// <returns></returns>
        public bool addProductsSupplierButon2IntegradorDetalle(int IntegradorId)
        {
            string strFullPath = "";
            int intBtnId = 0;

            if (IntegradorId > 0)
            {
                CLS_Button cls_Button = new CLS_Button();
                CLS_ButtonInfo cls_ButtonInfo = new CLS_ButtonInfo
                {
                    IdConfiguracion = IntegradorId,
                    ProgramName = "Integrador",
                    ProgramSectionName = "IntegradorDetalle",
                    Prompt = "SAT Productos X Proveedor"
                };

                // The IntegradorDetalle section in the search key keeps this button separate from
                // the one that addProductsSupplierButon2Integrador adds to the main section.
                List<CLS_ButtonInfo> lstButtons = cls_Button.FindBy(cls_ButtonInfo);
                if (lstButtons == null || !(lstButtons.Count > 0))
                {
                    cls_ButtonInfo.IdConfiguracion = IntegradorId;
                    cls_ButtonInfo.ProgramName = "Integrador";
                    cls_ButtonInfo.ProgramSectionName = "IntegradorDetalle";
                    cls_ButtonInfo.Prompt = "SAT Productos X Proveedor";
                    cls_ButtonInfo.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.Subset;
                    cls_ButtonInfo.Description = "Mediante esta opción usted podrá visualizar los productos de su proveedor.";
                    cls_ButtonInfo.MinetraParameters = "FILTER_PARM01=&RFC";
                    // Calls getOrCreateProductSupplierSubset again. The subset is found by its
                    // code, so it is saved again instead of duplicated.
                    cls_ButtonInfo.OptionTypeId = getOrCreateProductSupplierSubset().Id.ToString();
                    cls_ButtonInfo.Order = 1;
                    cls_ButtonInfo.ProcessType = eType.Minetra;

                    strFullPath = GetResourceIcon_Path("BtnVerRPT");
                    if (!string.IsNullOrEmpty(strFullPath) && File.Exists(strFullPath))
                    {
                        cls_ButtonInfo.IconPath = strFullPath;
                        intBtnId = cls_Button.Save(cls_ButtonInfo);
                        cls_Button.UploadIconImageFile(intBtnId, strFullPath, gUsuario.Iniciales);
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Obtiene el reporte de Facturas por Proveedor, lo crea si no existe.
        /// </summary>
        /// <returns></returns>
        public int getorCreateReportFacturasSupplier()
        {
            int retval = 0;
            CLS_ReportBAL obj_ReportBAL = new CLS_ReportBAL();

            string ReportName = "eFacturasSupplier";
            CLS_ReportInfo Report = obj_ReportBAL.GetReport(ReportName);

            // The actual header table name for gComprobanteSATENC is looked up so that the SQL
            // resource can refer to it by name.
            CLS_MAESTRA reporte = new CLS_MAESTRA();
            string tableName = reporte.GetHeaderTableName("gComprobanteSATENC");
           
            if (Report == null || !(Report.Id > 0))
                Report = new CLS_ReportInfo();

            Report.Name = ReportName;
            Report.Description = "Obtiene las facturas del proveedor seleccionado.";
            Report.ReportType = CLS_ReportInfo.eReportType.Data;
            // Every occurrence of @COMPROBANTEENC in the resource SQL is replaced with that table
            // name before the statement is stored.
            Report.SQLStatement = Resources.GetFacturasSupplier.Replace("@COMPROBANTEENC", tableName);

            //preguntas
            List<CLS_ReportQuestionInfo> questions = new List<CLS_ReportQuestionInfo>();
            CLS_ReportQuestionInfo question = new CLS_ReportQuestionInfo();
            question.FilterName = "@RFC";
            question.FilterPrompt = "RFC";
            question.FieldType = "TEXTO";
            question.CompareOperator = "=";
            question.Obligatorio = true;
            questions.Add(question);

            // Unlike the product report, this report is saved on every call, with no
            // ActualizarPorChk check.
            retval = obj_ReportBAL.Save(Report, questions);

            // A positive Report.Id is returned first. Otherwise the id returned by Save is used.
            if (Report.Id > 0)
                return Report.Id;
            else
                return retval;
        }

    }
}
