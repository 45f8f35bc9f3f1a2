/*
 * Business logic for one ERP payment configuration record, on top of CLS_ConfigERP_DAL.
 * GetBookStructure and GetTemplateFields describe that record's edit form as a book template with
 * header ('E') and detail ('D') fields. FillDefaultDatabase seeds the record with default folders,
 * dates and tolerance, creates the folders on disk and saves it. It then calls CreateERPTemplates,
 * which makes sure six named email templates exist and links each one to the record's Plantillas
 * list. The record must already be stored before CreateERPTemplates runs, because that method
 * reloads it through GetEntityObjectTopOne instead of taking it as a parameter. Nothing is cached;
 * each read goes back to the data layer.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.ERP
{
    #region Using Directives

    using System;
    using System.Data;
    using System.Text;
    using System.IO;
    using System.Reflection;
    using System.Collections.Generic;

    using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
    using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
    using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
    using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
    using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
    using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;

    using DataLayer.ERP;
    using EntityObjects.ERP;
    using CoreFoundation.Estuder.BusinessLayer;
    using CoreFoundation.Estuder.EntityObjects;

    #endregion

    /// <summary>
    /// Business-layer facade for the ERP payment configuration. It holds no data of its own beyond
    /// its data-access object, and every public method either builds template metadata in memory or
    /// delegates persistence to CLS_ConfigERP_DAL.
    /// </summary>
    public class CLS_ConfigERP_BAL
    {
        #region Static Class Fields

        /// <summary>
        /// A const value is compiled into any assembly that references it, so changing this version
        /// means recompiling those callers too, not just this one.
        /// </summary>
        public const string TemplateVersion = "1.0.0.3";
        /// <summary>
        /// Used both as the book's Name and as the template's Description in GetBookStructure, so
        /// the two always match.
        /// </summary>
        public const string BookName = "ConfigERP";
        #endregion

        #region Class Fields
        /// <summary>
        /// Created once in the constructor and shared by Save and every GetEntityObject overload;
        /// each CLS_ConfigERP_BAL instance has its own.
        /// </summary>
        private CLS_ConfigERP_DAL ConfigERPDAL;
        #endregion

        #region Class Properties

        public string ConnectionString { get; set; }

        #endregion

        #region Constructors

        /// <summary>
        /// Only the data-access object is set up here; ConnectionString stays null unless a caller
        /// assigns it.
        /// </summary>
        public CLS_ConfigERP_BAL()
        {
            ConfigERPDAL = new CLS_ConfigERP_DAL();
        }

        #endregion

        #region Class Methods

        #region Book Methods

        /// <summary>
        /// Builds an empty book descriptor and its template for the caller's assembly. The template
        /// version comes from TemplateVersion and the fields from GetTemplateFields, so the
        /// structure always reflects the current field layout.
        /// </summary>
        public CLS_BookStructure GetBookStructure(String AssemblyName)
        {
            try
            {
                // Status EMPTY marks the book as having no data yet; the structure is only a
                // description and holds no configuration values.
                CLS_BookInfo BookInfo = new CLS_BookInfo()
                {
                    Name = BookName,
                    Description = "Configuraciones Pagos ERP",
                    Status = CLS_BookInfo.eStatus.EMPTY,
                };

                CLS_Template Plantilla = new CLS_Template()
                {
                    Version = TemplateVersion,
                    Description = BookName,
                    Fields = GetTemplateFields()
                };

                // "Book" is passed as a fixed literal and does not vary with BookName.
                return new CLS_BookStructure(AssemblyName, BookInfo, "Book", Plantilla);
            }
            catch (Exception ex)
            {
                // The rethrown exception carries only the original message, prefixed with the
                // method name. For example, a failure whose message is "X" reaches callers as
                // "GetBookStructure: X".
                throw new Exception(String.Format("GetBookStructure: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Returns ten field definitions in a fixed order: seven header fields (section 'E') and
        /// then three detail fields (section 'D'). The header field names match the
        /// CLS_ConfigERPInfo properties written in FillDefaultDatabase, apart from
        /// DiferenciaCantidades. Char.Parse on a one-character string gives that character, so 'E'
        /// and 'D' are the section codes.
        /// </summary>
        public CLS_Template_Field_Collection GetTemplateFields()
        {
            CLS_Template_Field_Collection Fields = new CLS_Template_Field_Collection();

            // Each field has a fresh CLS_Template_Fields instance. Reusing one instance would make
            // every collection entry point at the same object, so each field gets a new one before
            // it is added.
            CLS_Template_Fields Field = new CLS_Template_Fields();
            Field.SectionType = Char.Parse("E");
            Field.FieldType = "TEXTO";
            Field.FieldName = "TxtPath";
            Field.Description = "Directorio de los TXT";
            Field.Coord_X = 5;
            Field.Coord_Y = 5;
            Field.Length = 4000;
            Field.Width = 250;
            Field.TabIndex = 0;
            Fields.Add(Field);

            // The first five header fields are placed 21 units apart vertically: 5, 26, 47, 68,
            // 89.
            Field = new CLS_Template_Fields();
            Field.SectionType = Char.Parse("E");
            Field.FieldType = "TEXTO";
            Field.FieldName = "ErroresPath";
            Field.Description = "Directorio para Errores";
            Field.Coord_X = 5;
            Field.Coord_Y = 26;
            Field.Length = 4000;
            Field.Width = 250;
            Field.TabIndex = 4;
            Fields.Add(Field);

            Field = new CLS_Template_Fields();
            Field.SectionType = Char.Parse("E");
            Field.FieldType = "TEXTO";
            Field.FieldName = "ExitososPath";
            Field.Description = "Directorio Importado Exitosamente";
            Field.Length = 4000;
            Field.Width = 250;
            Field.Length = 4000;
            Field.Width = 250;
            Field.Coord_X = 5;
            Field.Coord_Y = 47;
            Field.TabIndex = 8;
            Fields.Add(Field);

            // Length is assigned twice here and the later value wins, so this numeric field ends
            // with a Length of 400.
            Field = new CLS_Template_Fields();
            Field.SectionType = Char.Parse("E");
            Field.FieldType = "NUMERO";
            Field.FieldName = "DiferenciaCantidades";
            Field.Description = "Diferencia aceptable entre cantidades";
            Field.Length = 100;
            Field.Width = 250;
            Field.Length = 400;
            Field.Coord_X = 5;
            Field.Coord_Y = 68;
            Field.TabIndex = 12;
            Fields.Add(Field);

            Field = new CLS_Template_Fields();
            Field.SectionType = Char.Parse("E");
            Field.FieldType = "FECHA";
            Field.FieldName = "FechaEntradaVigor";
            Field.Description = "Fecha Entreda en vigor del Complemento de pago";
            Field.Length = 100;
            Field.Width = 250;
            Field.Coord_X = 5;
            Field.Coord_Y = 89;
            Field.TabIndex = 16;
            Fields.Add(Field);

            // This field and the next step down from 89 to 105 and 130, so they no longer follow
            // the 21-unit spacing of the fields above.
            Field = new CLS_Template_Fields();
            Field.SectionType = Char.Parse("E");
            Field.FieldType = "NUMERO";
            Field.FieldName = "ToleranciaEntregaPendiente";
            Field.Description = "Porcentaje de Tolerancia de Entrega de CRP";
            Field.Length = 100;
            Field.Width = 250;
            Field.Length = 400;
            Field.Coord_X = 5;
            Field.Coord_Y = 105;
            Field.TabIndex = 12;
            Fields.Add(Field);

            Field = new CLS_Template_Fields();
            Field.SectionType = Char.Parse("E");
            Field.FieldType = "FECHA";
            Field.FieldName = "FechaInicioValidacion";
            Field.Description = "Fecha de Inicio de Validación Pendientes CRP";
            Field.Length = 100;
            Field.Width = 250;
            Field.Coord_X = 5;
            Field.Coord_Y = 130;
            Field.TabIndex = 16;
            Fields.Add(Field);

            // Detail-section fields set no Length, so they keep whatever default
            // CLS_Template_Fields gives them.
            Field = new CLS_Template_Fields();
            Field.SectionType = Char.Parse("D");
            Field.FieldType = "NUMERO";
            Field.FieldName = "IdPlantilla";
            Field.Description = "Id Plantilla";
            Field.Coord_X = 5;
            Field.Coord_Y = 110;
            Field.Width = 112;
            Field.TabIndex = 20;
            Fields.Add(Field);

            // DMinimo and DMaximo are the detail names shown on the form, while the stored
            // plantilla entries set in CreateERPTemplates use DiasMinimo and DiasMaximo.
            Field = new CLS_Template_Fields();
            Field.SectionType = Char.Parse("D");
            Field.FieldType = "NUMERO";
            Field.FieldName = "DMinimo";
            Field.Description = "Rango Minimo";
            Field.Coord_X = 5;
            Field.Coord_Y = 131;
            Field.Width = 250;
            Field.TabIndex = 24;
            Fields.Add(Field);

            Field = new CLS_Template_Fields();
            Field.SectionType = Char.Parse("D");
            Field.FieldType = "NUMERO";
            Field.FieldName = "DMaximo";
            Field.Description = "Rango Maximo";
            Field.Coord_X = 5;
            Field.Coord_Y = 152;
            Field.Width = 112;
            Field.TabIndex = 28;
            Fields.Add(Field);

            // The collection order is the insertion order above. TabIndex values are listed
            // separately and are not strictly unique (12 and 16 each appear twice).
            return Fields;
        }

        #endregion

        #region Business Methods.

        /// <summary>
        /// Decides between insert and update by Id: 0 means the record has never been stored and
        /// goes to Insert, and any other value goes to Update. It returns whatever the DAL call
        /// returns, and FillDefaultDatabase uses the Insert result as the new record's Id.
        /// </summary>
        public int Save(CLS_ConfigERPInfo ConfigERPInfo)
        {
            try
            {
                // A null argument is rejected by throwing inside the try, so it is caught by this
                // method's own catch and reaches the caller as "Save: No recibí el parámetro
                // correcto para guardar los datos."
                if (ConfigERPInfo != null)
                {
                    if (ConfigERPInfo.Id == 0) return ConfigERPDAL.Insert(ConfigERPInfo);
                    else return ConfigERPDAL.Update(ConfigERPInfo);
                }
                else throw new Exception("No recibí el parámetro correcto para guardar los datos.");
            }
            catch (Exception ex)
            {
                // Nested calls stack their prefixes. A DAL failure "X" during the Save inside
                // CreateERPTemplates surfaces as "CreateERPTemplates:Save: X".
                throw new Exception(String.Format("Save: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Plain pass-through to the DAL lookup by key. Any failure is rewrapped with the
        /// "GetEntityObject:" prefix.
        /// </summary>
        public CLS_ConfigERPInfo GetEntityObject(Int64 Id)
        {
            try
            {
                return ConfigERPDAL.GetEntityObject(Id);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("GetEntityObject: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Returns the single record the DAL picks as top one. This is how FillDefaultDatabase and
        /// CreateERPTemplates find the configuration without knowing its Id, so the rest of the
        /// class treats the configuration as one row.
        /// </summary>
        public CLS_ConfigERPInfo GetEntityObjectTopOne()
        {
            try
            {
                return ConfigERPDAL.GetEntityObjectTopOne();
            }
            catch (Exception ex)
            {
                // The error prefix is the same text as in the by-Id overload, so a message alone
                // does not show which lookup failed.
                throw new Exception(String.Format("GetEntityObject: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Maps an already-loaded DataRow through the DAL, for callers that query rows themselves.
        /// </summary>
        public CLS_ConfigERPInfo GetEntityObject(DataRow Row)
        {
            try
            {
                return ConfigERPDAL.GetEntityObject(Row);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("GetEntityObject: {0}", ex.Message));
            }
        }
        /// <summary>
        /// Returns the stored configuration unchanged when it exists and already has a Plantillas
        /// list. Otherwise it writes defaults into the existing or new record, creates the three
        /// folders, saves, and then runs CreateERPTemplates to add the email templates and their
        /// plantilla links.
        /// </summary>
        public CLS_ConfigERPInfo FillDefaultDatabase()
        {
            try
            {
                CLS_ConfigERPInfo ConfigERPInfo = new CLS_ConfigERPInfo();

                // The instance created just above is replaced straight away by the stored record,
                // or by null when none exists.
                ConfigERPInfo = GetEntityObjectTopOne();
                if (ConfigERPInfo != null)
                {
                    // A non-null Plantillas list is the signal that seeding already ran. In that
                    // case the record is read again and returned without touching folders or
                    // templates.
                    if (ConfigERPInfo.Plantillas != null)
                        return GetEntityObjectTopOne();
                }

                // A stored record whose Plantillas is null keeps its Id and is overwritten with
                // defaults below. Only a missing record starts from a new instance with Id 0.
                if (ConfigERPInfo == null) ConfigERPInfo = new CLS_ConfigERPInfo();
                // No root or drive is given, so Directory.Exists and CreateDirectory resolve these
                // folders against the process's current directory. The stored paths therefore
                // depend on where the process was started.
                ConfigERPInfo.TxtPath = Path.Combine("", "Pagos ERP", "Archivos TXT");
                ConfigERPInfo.ExitososPath = Path.Combine("", "Pagos ERP", "Importados Exitosamente");
                ConfigERPInfo.ErroresPath = Path.Combine("", "Pagos ERP", "Importados con Errores");
                // Both dates get fixed constant defaults, and ToleranciaEntregaPendiente starts at
                // 0. DiferenciaCantidades is not set here.
                ConfigERPInfo.FechaEntradaVigor = new DateTime(2018, 09, 01);
                ConfigERPInfo.FechaInicioValidacion = new DateTime(2000, 01, 01);
                ConfigERPInfo.ToleranciaEntregaPendiente = 0;


                // Folders are created before the record is saved. If CreateDirectory throws, for
                // example on access denied, nothing is saved and no templates are created.
                if (!Directory.Exists(ConfigERPInfo.TxtPath)) Directory.CreateDirectory(ConfigERPInfo.TxtPath);
                if (!Directory.Exists(ConfigERPInfo.ExitososPath)) Directory.CreateDirectory(ConfigERPInfo.ExitososPath);
                if (!Directory.Exists(ConfigERPInfo.ErroresPath)) Directory.CreateDirectory(ConfigERPInfo.ErroresPath);

                // For a new record the Insert result is stored back into Id. This must happen
                // before CreateERPTemplates, which reloads the record and later saves it through
                // the update path.
                if (ConfigERPInfo.Id == 0) ConfigERPInfo.Id = Save(ConfigERPInfo);
                else Save(ConfigERPInfo);

                // Runs after the save because it reloads the configuration through
                // GetEntityObjectTopOne. If no company information exists, it returns without
                // creating templates, and this method still returns normally.
                CreateERPTemplates();

                // Returns the local object. Plantilla links added inside CreateERPTemplates went
                // to its own reloaded copy and were saved there, so they are not reflected in this
                // return value.
                return ConfigERPInfo;
            }
            catch (Exception ex)
            {
                // Only the message is rethrown, with no added prefix, so callers see the inner
                // method's text, such as "Save: ..." or "CreateERPTemplates:...".
                throw new Exception(ex.Message);
            }
        }

        public string GetEmailBodyERPtemplate01(string SucursalCompany)
        {
            StringBuilder Body = new StringBuilder();
            Body.AppendFormat("<p>A quien corresponda:</p>{0}", Environment.NewLine);
            // Each AppendFormat ends its fragment with Environment.NewLine, so the line breaks in
            // the body depend on the platform. The HTML rendering itself does not depend on them.
            Body.AppendFormat("<p>Buen día, la empresa <strong><u>{0}</u></strong> emitió un pago con fecha <u><strong>@FechaPago</strong></u> por la cantidad de <u><strong>$ @monto(@letra) </strong></u></p> <p>Según el siguiente detalle: </p>{1}", SucursalCompany, Environment.NewLine);
            // @tabla is left on a line of its own so that a single replacement can insert the
            // detail table between the two paragraphs.
            Body.AppendFormat("@tabla {0}", Environment.NewLine);
            Body.AppendFormat("<p>Favor de emitir su CFDI Complemento de Pago en un plazo no mayor a 5 d&iacute;as posteriores de la recepci&oacute;n de su pago de acuerdo con el detalle de la tabla anterior. <br/>{0}", Environment.NewLine);
            Body.AppendFormat("El no recibir este documento incumple con las disposiciones en el Art&iacute;culo 29 del C&oacute;digo Fiscal de la Federaci&oacute;n, Reglas 2.7.1.32 y 2.7.1.35, de la Resoluci&oacute;n Miscel&aacute;nea Fiscal para 2017 del Servicio de Administraci&oacute;n Tributaria (SAT).</p>{0}", Environment.NewLine);
            Body.AppendFormat("<p>&nbsp;</p>{0}", Environment.NewLine);
            Body.AppendFormat("<p>Atentamente.</p>{0}", Environment.NewLine);
            Body.AppendFormat("<p><strong><u>{0}</u></strong></p>{1}", SucursalCompany, Environment.NewLine);

            return Body.ToString();
        }

        /// <summary>
        /// Same header, table and signature as template 01. Only the middle paragraph differs: it
        /// reports that the amounts in the received complement do not match the payment.
        /// </summary>
        public string GetEmailBodyERPtemplate02(string SucursalCompany)
        {
            StringBuilder Body = new StringBuilder();
            Body.AppendFormat("<p>A quien corresponda:</p>{0}", Environment.NewLine);
            Body.AppendFormat("<p>Buen día, la empresa <strong><u>{0}</u></strong> emitió un pago con fecha <u><strong>@FechaPago</strong></u> por la cantidad de <u><strong>$ @monto(@letra) </strong></u></p> <p>Según el siguiente detalle: </p>{1}", SucursalCompany, Environment.NewLine);
            Body.AppendFormat("@tabla {0}", Environment.NewLine);
            Body.AppendFormat("<p>A pesar de haber recibido el CFDI complemento de pago, la situación que se presenta es que las cantidades no corresponden a las del pago realizado. Por lo que se solicita verificar dicha información.</p>{0}", Environment.NewLine);
            Body.AppendFormat("<p>&nbsp;</p>{0}", Environment.NewLine);
            Body.AppendFormat("<p>Atentamente.</p>{0}", Environment.NewLine);
            Body.AppendFormat("<p><strong><u>{0}</u></strong></p>{1}", SucursalCompany, Environment.NewLine);

            return Body.ToString();
        }

        /// <summary>
        /// Same frame as the other bodies. The middle paragraph reports that the related invoice
        /// UUIDs do not match, so the complement cannot be linked to the invoice.
        /// </summary>
        public string GetEmailBodyERPtemplate03(string SucursalCompany)
        {
            StringBuilder Body = new StringBuilder();
            Body.AppendFormat("<p>A quien corresponda:</p>{0}", Environment.NewLine);
            Body.AppendFormat("<p>Buen día, la empresa <strong><u>{0}</u></strong> emitió un pago con fecha <u><strong>@FechaPago</strong></u> por la cantidad de <u><strong>$ @monto(@letra) </strong></u></p> <p>Según el siguiente detalle: </p>{1}", SucursalCompany, Environment.NewLine);
            Body.AppendFormat("@tabla {0}", Environment.NewLine);
            Body.AppendFormat("<p>La situación que se presenta es que los valores con la factura relacionada no son correctos, es decir los UUID no coinciden y con ello no se pueden relacionar la factura con el complemento de pago recibido, por lo que se le solicita verificar dicha información.</p>{0}", Environment.NewLine);
            Body.AppendFormat("<p>&nbsp;</p>{0}", Environment.NewLine);
            Body.AppendFormat("<p>Atentamente.</p>{0}", Environment.NewLine);
            Body.AppendFormat("<p><strong><u>{0}</u></strong></p>{1}", SucursalCompany, Environment.NewLine);

            return Body.ToString();
        }

        /// <summary>
        /// Firmer version of template 01 that urges sending the complement promptly.
        /// CreateERPTemplates links it with DiasMinimo 4, whereas templates 1 to 3 get 0.
        /// </summary>
        public string GetEmailBodyERPtemplate04(string SucursalCompany)
        {
            StringBuilder Body = new StringBuilder();
            Body.AppendFormat("<p>A quien corresponda:</p>{0}", Environment.NewLine);
            Body.AppendFormat("<p>Buen día, la empresa <strong><u>{0}</u></strong> emitió un pago con fecha <u><strong>@FechaPago</strong></u> por la cantidad de <u><strong>$ @monto(@letra) </strong></u></p> <p>Según el siguiente detalle: </p>{1}", SucursalCompany, Environment.NewLine);
            Body.AppendFormat("@tabla {0}", Environment.NewLine);
            Body.AppendFormat("<p>Es entonces que se le exhorta a realizar el envío del CFDI Complemento de Pago a la brevedad, ya que de no recibir este documento incumple con las disposiciones en el Art&iacute;culo 29 del C&oacute;digo Fiscal de la Federaci&oacute;n, Reglas 2.7.1.32 y 2.7.1.35, de la Resoluci&oacute;n Miscel&aacute;nea Fiscal para 2017 del Servicio de Administraci&oacute;n Tributaria (SAT).</p>{0}", Environment.NewLine);
            Body.AppendFormat("<p>&nbsp;</p>{0}", Environment.NewLine);
            Body.AppendFormat("<p>Atentamente.</p>{0}", Environment.NewLine);
            Body.AppendFormat("<p><strong><u>{0}</u></strong></p>{1}", SucursalCompany, Environment.NewLine);

            return Body.ToString();
        }


        /// <summary>
        /// Firmer version of template 02 for mismatched amounts, asking for action promptly. It is
        /// linked with DiasMinimo 4.
        /// </summary>
        public string GetEmailBodyERPtemplate05(string SucursalCompany)
        {
            StringBuilder Body = new StringBuilder();
            Body.AppendFormat("<p>A quien corresponda:</p>{0}", Environment.NewLine);
            Body.AppendFormat("<p>Buen día, la empresa <strong><u>{0}</u></strong> emitió un pago con fecha <u><strong>@FechaPago</strong></u> por la cantidad de <u><strong>$ @monto(@letra) </strong></u></p> <p>Según el siguiente detalle: </p>{1}", SucursalCompany, Environment.NewLine);
            Body.AppendFormat("@tabla {0}", Environment.NewLine);
            Body.AppendFormat("<p>A pesar de haber recibido el CFDI complemento de pago, la situación que se presenta es que las cantidades no corresponden a las del pago realizado. Por lo que se exhorta tomar las acciones necesarias a la brevedad para dicha situación.</p>{0}", Environment.NewLine);
            Body.AppendFormat("<p>&nbsp;</p>{0}", Environment.NewLine);
            Body.AppendFormat("<p>Atentamente.</p>{0}", Environment.NewLine);
            Body.AppendFormat("<p><strong><u>{0}</u></strong></p>{1}", SucursalCompany, Environment.NewLine);

            return Body.ToString();
        }

        /// <summary>
        /// Firmer version of template 03 for mismatched UUIDs, asking for a prompt correction. It
        /// is linked with DiasMinimo 4.
        /// </summary>
        public string GetEmailBodyERPtemplate06(string SucursalCompany)
        {
            StringBuilder Body = new StringBuilder();
            Body.AppendFormat("<p>A quien corresponda:</p>{0}", Environment.NewLine);
            Body.AppendFormat("<p>Buen día, la empresa <strong><u>{0}</u></strong> emitió un pago con fecha <u><strong>@FechaPago</strong></u> por la cantidad de <u><strong>$ @monto(@letra) </strong></u></p> <p>Según el siguiente detalle: </p>{1}", SucursalCompany, Environment.NewLine);
            Body.AppendFormat("@tabla {0}", Environment.NewLine);
            Body.AppendFormat("<p>La situación que se presenta es que los valores con la factura relacionada no son correctos, es decir los UUID no coinciden y con ello no se pueden relacionar la factura con el complemento de pago recibido. Es entonces que se le pide corregir a la brevedad dicha situación.</p>{0}", Environment.NewLine);
            Body.AppendFormat("<p>&nbsp;</p>{0}", Environment.NewLine);
            Body.AppendFormat("<p>Atentamente.</p>{0}", Environment.NewLine);
            Body.AppendFormat("<p><strong><u>{0}</u></strong></p>{1}", SucursalCompany, Environment.NewLine);

            return Body.ToString();
        }

        /// <summary>
        /// Makes sure the email templates "Plantilla ERP 1" to "Plantilla ERP 6" exist, refreshes
        /// their sender and body, and adds one plantilla entry per template to the stored
        /// configuration if it is missing. Running it again creates no duplicates and keeps
        /// existing DiasMinimo and DiasMaximo values. It needs a stored configuration record,
        /// because it reloads that record itself.
        /// </summary>
        public void CreateERPTemplates()
        {
            try
            {
                string EmpresaRazonSocial = string.Empty;

                CLS_CompaniaBAL CompaniaBAL = new CLS_CompaniaBAL();
                CLS_CompaniaInfo CompaniaInfo = new CLS_CompaniaInfo();
                // The company's RazonSocial becomes the name in every body. Without company
                // information the method returns before any template or configuration is written.
                CompaniaInfo = CompaniaBAL.GetCompaniaInfo();
                if (CompaniaInfo != null) EmpresaRazonSocial = CompaniaInfo.RazonSocial;
                else return;

                CLS_EmailTemplate EmailTemplateBAL = new CLS_EmailTemplate();
                CLS_EmailTemplateInfo EmailTemplateInfo = new CLS_EmailTemplateInfo();

                CLS_EstuderConfigurationInfo EstuderConfig = new CLS_EstuderConfigurationInfo();
                CLS_ClientConfiguration EstuderConfigBAL = new CLS_ClientConfiguration();

                // Reloads the configuration rather than taking one as a parameter, so
                // FillDefaultDatabase must save the record first. If no record exists, the
                // Plantillas access below throws and is reported with the "CreateERPTemplates:"
                // prefix.
                CLS_ConfigERPInfo ConfigERPInfo = GetEntityObjectTopOne();
                // Starting an empty list lets Find and Add below work on a record that has never
                // had plantillas.
                if (ConfigERPInfo.Plantillas == null) ConfigERPInfo.Plantillas = new List<CLS_ConfigPlantillaInfo>();

                int idPlantilla = 0;

                EstuderConfig = EstuderConfigBAL.GetConfig();

                #region Template 1.
                // Templates are looked up by their fixed Name, so renaming one here would create a
                // new template on the next run and leave the old one linked.
                EmailTemplateInfo = EmailTemplateBAL.GetEmailTemplate("Plantilla ERP 1");
                // Only a new template gets Name, DisplayName and Subject. An existing template
                // keeps its Subject, DisplayName and recipients, and only its sender and body are
                // replaced, so body changes made outside this method are overwritten on each run.
                if (EmailTemplateInfo == null)
                {
                    EmailTemplateInfo = new CLS_EmailTemplateInfo();
                    if (EmailTemplateInfo.Destinatarios == null)
                    {
                        EmailTemplateInfo.Destinatarios = new List<string>();
                    }
                    EmailTemplateInfo.Name = "Plantilla ERP 1";
                    EmailTemplateInfo.DisplayName = "Solicitud de Pago";

                    EmailTemplateInfo.Body = GetEmailBodyERPtemplate01(EmpresaRazonSocial);
                    EmailTemplateInfo.EmailSender = "notificaciones@pagos.example";
                    EmailTemplateInfo.Subject = "Solicitud CFDI Complemento de Pago";
                }
                else
                {
                    EmailTemplateInfo.EmailSender = "notificaciones@pagos.example";
                    EmailTemplateInfo.Body = GetEmailBodyERPtemplate01(EmpresaRazonSocial);
                }
                // The Id assigned by Save is not read from its result. The template is fetched
                // again by name on the next line to learn it.
                EmailTemplateBAL.Save(EmailTemplateInfo);


                // Looking up by name right after saving gives the stored Id for both new and
                // existing templates. If the lookup returns null, the .Id access throws.
                idPlantilla = EmailTemplateBAL.GetEmailTemplate(EmailTemplateInfo.Name).Id;
                // The match is on IdPlantilla only, so a template already linked keeps its stored
                // Dias values and is not reset.
                if ((ConfigERPInfo.Plantillas.Find(a => a.IdPlantilla == idPlantilla)) == null)
                {
                    CLS_ConfigPlantillaInfo Plantilla = new CLS_ConfigPlantillaInfo();
                    if (EmailTemplateInfo.Destinatarios == null) EmailTemplateInfo.Destinatarios = new List<string>();
                    Plantilla.IdPlantilla = idPlantilla;
                    // Templates 1 to 3 are linked with DiasMinimo and DiasMaximo both 0.
                    Plantilla.DiasMaximo = 0;
                    Plantilla.DiasMinimo = 0;
                    ConfigERPInfo.Plantillas.Add(Plantilla);
                }
                #endregion

                #region Template 2.
                EmailTemplateInfo = EmailTemplateBAL.GetEmailTemplate("Plantilla ERP 2");
                if (EmailTemplateInfo == null)
                {
                    EmailTemplateInfo = new CLS_EmailTemplateInfo();
                    if (EmailTemplateInfo.Destinatarios == null)
                    {
                        EmailTemplateInfo.Destinatarios = new List<string>();
                    }
                    EmailTemplateInfo.Name = "Plantilla ERP 2";
                    EmailTemplateInfo.DisplayName = "Solicitud de Reenvio por Cantidades Erroneas";

                    EmailTemplateInfo.Body = GetEmailBodyERPtemplate02(EmpresaRazonSocial);
                    EmailTemplateInfo.EmailSender = "notificaciones@pagos.example";
                    EmailTemplateInfo.Subject = "Revisión de CFDI Complemento de Pago";
                }
                else
                {
                    EmailTemplateInfo.EmailSender = "notificaciones@pagos.example";
                    EmailTemplateInfo.Body = GetEmailBodyERPtemplate02(EmpresaRazonSocial);
                }
                EmailTemplateBAL.Save(EmailTemplateInfo);

                idPlantilla = EmailTemplateBAL.GetEmailTemplate(EmailTemplateInfo.Name).Id;
                if ((ConfigERPInfo.Plantillas.Find(a => a.IdPlantilla == idPlantilla)) == null)
                {
                    CLS_ConfigPlantillaInfo Plantilla = new CLS_ConfigPlantillaInfo();
                    Plantilla.IdPlantilla = idPlantilla;
                    Plantilla.DiasMaximo = 0;
                    Plantilla.DiasMinimo = 0;
                    ConfigERPInfo.Plantillas.Add(Plantilla);
                }
                #endregion

                #region Template 3.
                EmailTemplateInfo = EmailTemplateBAL.GetEmailTemplate("Plantilla ERP 3");
                if (EmailTemplateInfo == null)
                {
                    EmailTemplateInfo = new CLS_EmailTemplateInfo();
                    if (EmailTemplateInfo.Destinatarios == null)
                    {
                        EmailTemplateInfo.Destinatarios = new List<string>();
                    }
                    EmailTemplateInfo.Name = "Plantilla ERP 3";
                    EmailTemplateInfo.DisplayName = "Solicitud de Complemento Falta Factura";

                    EmailTemplateInfo.Body = GetEmailBodyERPtemplate03(EmpresaRazonSocial);
                    EmailTemplateInfo.EmailSender = "notificaciones@pagos.example";
                    EmailTemplateInfo.Subject = String.Format("{0}", "Revisión de CFDI Complemento de Pago");
                }
                else
                {
                    EmailTemplateInfo.EmailSender = "notificaciones@pagos.example";
                    EmailTemplateInfo.Body = GetEmailBodyERPtemplate03(EmpresaRazonSocial);
                }
                EmailTemplateBAL.Save(EmailTemplateInfo);

                idPlantilla = EmailTemplateBAL.GetEmailTemplate(EmailTemplateInfo.Name).Id;
                if ((ConfigERPInfo.Plantillas.Find(a => a.IdPlantilla == idPlantilla)) == null)
                {
                    CLS_ConfigPlantillaInfo Plantilla = new CLS_ConfigPlantillaInfo();
                    Plantilla.IdPlantilla = idPlantilla;
                    Plantilla.DiasMaximo = 0;
                    Plantilla.DiasMinimo = 0;
                    ConfigERPInfo.Plantillas.Add(Plantilla);
                }
                #endregion

                #region Template 4.
                // Templates 4 to 6 repeat the same find-or-create, save, re-read and link steps
                // with their own names, bodies and display names.
                EmailTemplateInfo = EmailTemplateBAL.GetEmailTemplate("Plantilla ERP 4");
                if (EmailTemplateInfo == null)
                {
                    EmailTemplateInfo = new CLS_EmailTemplateInfo();
                    if (EmailTemplateInfo.Destinatarios == null)
                    {
                        EmailTemplateInfo.Destinatarios = new List<string>();
                    }
                    EmailTemplateInfo.Name = "Plantilla ERP 4";
                    EmailTemplateInfo.DisplayName = "Solicitud de Complemento";

                    EmailTemplateInfo.Body = GetEmailBodyERPtemplate04(EmpresaRazonSocial);
                    EmailTemplateInfo.EmailSender = "notificaciones@pagos.example";
                    EmailTemplateInfo.Subject = String.Format("{0}", "Solicitud CFDI Complemento de Pago");
                }
                else
                {
                    EmailTemplateInfo.EmailSender = "notificaciones@pagos.example";
                    EmailTemplateInfo.Body = GetEmailBodyERPtemplate04(EmpresaRazonSocial);
                }
                EmailTemplateBAL.Save(EmailTemplateInfo);

                idPlantilla = EmailTemplateBAL.GetEmailTemplate(EmailTemplateInfo.Name).Id;
                if ((ConfigERPInfo.Plantillas.Find(a => a.IdPlantilla == idPlantilla)) == null)
                {
                    CLS_ConfigPlantillaInfo Plantilla = new CLS_ConfigPlantillaInfo();
                    Plantilla.IdPlantilla = idPlantilla;
                    Plantilla.DiasMaximo = 0;
                    // Templates 4 to 6 are linked with DiasMinimo 4 and DiasMaximo 0, which sets
                    // them apart from templates 1 to 3 on these two values.
                    Plantilla.DiasMinimo = 4;
                    ConfigERPInfo.Plantillas.Add(Plantilla);
                }
                #endregion

                #region Template 5.
                EmailTemplateInfo = EmailTemplateBAL.GetEmailTemplate("Plantilla ERP 5");
                if (EmailTemplateInfo == null)
                {
                    EmailTemplateInfo = new CLS_EmailTemplateInfo();
                    if (EmailTemplateInfo.Destinatarios == null)
                    {
                        EmailTemplateInfo.Destinatarios = new List<string>();
                    }
                    EmailTemplateInfo.Name = "Plantilla ERP 5";
                    EmailTemplateInfo.DisplayName = "Solicitud de Reenvio por Cantidades Erroneas";

                    EmailTemplateInfo.Body = GetEmailBodyERPtemplate05(EmpresaRazonSocial);
                    EmailTemplateInfo.EmailSender = "notificaciones@pagos.example";
                    EmailTemplateInfo.Subject = "Revisión de CFDI Complemento de Pago";
                }
                else
                {
                    EmailTemplateInfo.EmailSender = "notificaciones@pagos.example";
                    EmailTemplateInfo.Body = GetEmailBodyERPtemplate05(EmpresaRazonSocial);
                }
                EmailTemplateBAL.Save(EmailTemplateInfo);

                idPlantilla = EmailTemplateBAL.GetEmailTemplate(EmailTemplateInfo.Name).Id;
                if ((ConfigERPInfo.Plantillas.Find(a => a.IdPlantilla == idPlantilla)) == null)
                {
                    CLS_ConfigPlantillaInfo Plantilla = new CLS_ConfigPlantillaInfo();
                    Plantilla.IdPlantilla = idPlantilla;
                    Plantilla.DiasMaximo = 0;
                    Plantilla.DiasMinimo = 4;
                    ConfigERPInfo.Plantillas.Add(Plantilla);
                }
                #endregion

                #region Template 6.
                EmailTemplateInfo = EmailTemplateBAL.GetEmailTemplate("Plantilla ERP 6");
                if (EmailTemplateInfo == null)
                {
                    EmailTemplateInfo = new CLS_EmailTemplateInfo();
                    if (EmailTemplateInfo.Destinatarios == null)
                    {
                        EmailTemplateInfo.Destinatarios = new List<string>();
                    }
                    EmailTemplateInfo.Name = "Plantilla ERP 6";
                    EmailTemplateInfo.DisplayName = "Solicitud de Complemento Falta Factura";

                    EmailTemplateInfo.Body = GetEmailBodyERPtemplate06(EmpresaRazonSocial);
                    EmailTemplateInfo.EmailSender = "notificaciones@pagos.example";
                    EmailTemplateInfo.Subject = "Revisión de CFDI Complemento de Pago";
                }
                else
                {
                    EmailTemplateInfo.EmailSender = "notificaciones@pagos.example";
                    EmailTemplateInfo.Body = GetEmailBodyERPtemplate06(EmpresaRazonSocial);
                }
                EmailTemplateBAL.Save(EmailTemplateInfo);

                idPlantilla = EmailTemplateBAL.GetEmailTemplate(EmailTemplateInfo.Name).Id;
                if ((ConfigERPInfo.Plantillas.Find(a => a.IdPlantilla == idPlantilla)) == null)
                {
                    CLS_ConfigPlantillaInfo Plantilla = new CLS_ConfigPlantillaInfo();
                    Plantilla.IdPlantilla = idPlantilla;
                    Plantilla.DiasMaximo = 0;
                    Plantilla.DiasMinimo = 4;
                    ConfigERPInfo.Plantillas.Add(Plantilla);
                }

                // The new links are written in one save after all six templates. The reloaded
                // record has a non-zero Id, so Save takes the update path. If an earlier template
                // step throws, none of the new links are stored, although templates already saved
                // stay saved.
                Save(ConfigERPInfo);
                #endregion
            }
            catch (Exception ex)
            {
                // There is no space after the colon here, unlike the other prefixes. For example,
                // an inner "Save: X" reaches callers as "CreateERPTemplates:Save: X".
                throw new Exception(String.Format("CreateERPTemplates:{0}", ex.Message));
            }
        }


        #endregion

        #endregion
    }
}
