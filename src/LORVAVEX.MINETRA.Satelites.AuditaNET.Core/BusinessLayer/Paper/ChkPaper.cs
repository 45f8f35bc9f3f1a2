/*
 * Registers the AuditaNET module with the host framework, which it extends through
 * CLS_AssemblyStructure. It supplies the module's name, description and icon from resources and a
 * list of book structures. When the base structure step runs, it follows it with a fixed setup
 * sequence: stored procedures, reports, subsets, mail templates, outbox bodies, master-table
 * indexes, the error catalog and a split function. The menu and ribbon helpers look up entries by
 * name and program code before inserting, so a repeated run adds only what is absent. The class
 * holds no mutable state: each helper builds its own BAL or DAL objects and shares only the
 * constants.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using System.Data;

using System.Windows.Forms;

using System.Drawing;
using System.Drawing.Imaging;

using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;

using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;


using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;

using LORVAVEX.PROCNASA.BusinessLayer;

using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper.Catalogos;

using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper;



namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper
{
    public class ChkPaper : CLS_AssemblyStructure
    {

 #region "Parametros de configuración"
        
        /// <summary>
        /// Module identifier that is passed to every book-structure builder and stored as
        /// ProgramCode on each menu and ribbon row this class creates. The lookups filter on that
        /// ProgramCode, so changing this value makes earlier rows invisible to them and leads to
        /// new duplicates.
        /// </summary>
        public const string m_AssemblyName = "AuditaNET";
        private const string m_AssemblyDescription = "";
 #endregion

        /// <summary>
        /// Executable name written into every "EXE" menu option created by AddItemToMenu; the
        /// option's Command string is stored alongside it.
        /// </summary>
        private const string m_DefaultGuardataExe = "AuditaNET.exe";

        public ChkPaper()
        {           
        }

    
       
        #region "Estructura de Programa"

        public override string  GetAssemblyName()
        {
                       
            // Name and description come from the resource file, so they can change per culture
            // without code changes.
            return Resources.ProgramName;
        }


        public override string GetAssemblyDescription()
        {
                        
            return Resources.ProgramDescription;
        }

        public override Image GetAssemblyIcon()
        {          
            return Resources.auditanetICON;
        }

        public override string GetAssemblyUrl()
        {
            // A fixed literal, unlike the name, description and icon, which are read from
            // resources.
            return "www.producto.example";
        }

        /// <summary>
        /// Collects one book structure from each of eleven business objects, all tagged with
        /// m_AssemblyName. The list keeps the order of the calls below, so any consumer that
        /// depends on order gets this sequence.
        /// </summary>
        public override List<CLS_BookStructure> GetDefaultBookStruct()
        {
            List<CLS_BookStructure> _ListBooks = new List<CLS_BookStructure>();

            CLS_Paper_BAL _PaperBal = new CLS_Paper_BAL();
            _ListBooks.Add(_PaperBal.GetBookStructure(m_AssemblyName));

            CLS_ConfPaper_BAL _ConfPaperBal = new CLS_ConfPaper_BAL();
            _ListBooks.Add(_ConfPaperBal.GetBookStructure(m_AssemblyName));

            CLS_PaperB2B_BAL _PaperB2BBal = new CLS_PaperB2B_BAL();
            _ListBooks.Add(_PaperB2BBal.GetBookStructure(m_AssemblyName));

            CLS_PDirectorio_BAL _DirectorioBal = new CLS_PDirectorio_BAL();
            _ListBooks.Add(_DirectorioBal.GetBookStructure(m_AssemblyName));

            CLS_PProveedores_BAL _ProveedoresBal = new CLS_PProveedores_BAL();
            _ListBooks.Add(_ProveedoresBal.GetBookStructure(m_AssemblyName));

            CLS_OutBoxPaper_BAL _OutBoxBal = new CLS_OutBoxPaper_BAL();
            _ListBooks.Add(_OutBoxBal.GetBookStructure(m_AssemblyName));

            CLS_BitacoraPaper_BAL _BitacoraBal = new CLS_BitacoraPaper_BAL();
            _ListBooks.Add(_BitacoraBal.GetBookStructure(m_AssemblyName));

            CLS_Errores_Paper_BAL _ErroresBal = new CLS_Errores_Paper_BAL();
            _ListBooks.Add(_ErroresBal.GetBookStructure(m_AssemblyName));

            CLS_ExcluirComplementosPaper_BAL _ExcluirComplementosBal = new CLS_ExcluirComplementosPaper_BAL();
            _ListBooks.Add(_ExcluirComplementosBal.GetBookStructure(m_AssemblyName));

            CLS_Bitacora_UpdateAndExclude_PaperBAL _BitacoraUpdateBal = new CLS_Bitacora_UpdateAndExclude_PaperBAL();
            _ListBooks.Add(_BitacoraUpdateBal.GetBookStructure(m_AssemblyName));

            CLS_ExcluirProveedoresAndErroresBAL _ExcluirProveedoresBal = new CLS_ExcluirProveedoresAndErroresBAL();
            _ListBooks.Add(_ExcluirProveedoresBal.GetBookStructure(m_AssemblyName));

            return _ListBooks;
        }

        public override int ExecuteAssemblyBookStructure()
        {

            // The base result is what this method returns; none of the setup steps after it
            // changes that value. No step here catches exceptions, so a failure in any of them
            // stops the remaining steps and propagates to the caller.
            int wResult = base.ExecuteAssemblyBookStructure();

            verifyDefaultStoredProcedures();
            verifyDefaultReport();
            verifyDefaultSubset();

            //verificar y / o construir plantillas de Correo
            CreateTempletes();

            //actualizar cuerpo de todos los correos cuando tiene, internamente verifica si tiene correo
            CLS_OutBoxPaper_DAL outbox = new CLS_OutBoxPaper_DAL();
            // Runs after CreateTempletes, so all six named templates exist in storage by the time
            // the outbox bodies are refreshed.
            outbox.ActualizarBodyBandeja();
            
            ////verificar Index y KeyPrimary de tablas Maestras
            CreateIndex();

            // The error catalog defaults are applied on every run, after the index step and before
            // the split-function step.
            CLS_Errores_Paper_BAL _errores = new CLS_Errores_Paper_BAL();

            //Actualizar catalogo de Errores
            _errores.Default_Errores();

            
            Alter_UTILfn_Split();
            return wResult;
        }

        #region "Funciones Locales"

        /// <summary>
        /// One reports object handles both procedure checks, and they run in the order shown.
        /// </summary>
        private void verifyDefaultStoredProcedures()
        {
            CLS_Reports_BAL wRpt_Bal = new CLS_Reports_BAL();

            wRpt_Bal.VerifyDefaultProceduresPaper();
            wRpt_Bal.VerifyDefaultProcedurePaper02();
        }

        /// <summary>
        /// Runs after the stored-procedure check in ExecuteAssemblyBookStructure. Each of the three
        /// calls handles one report: the paper report, the exclusions log and the modifications
        /// log.
        /// </summary>
        private void verifyDefaultReport()
        {
            CLS_Reports_BAL wRpt_Bal = new CLS_Reports_BAL();
            wRpt_Bal.getCreateReportPaper();
            wRpt_Bal.getOrCreateReportBitacoraExclusiones();
            wRpt_Bal.getOrCreateReportBitacoraModificaciones();
        }

        /// <summary>
        /// Ensures that six mail templates named "Plantilla 1" to "Plantilla 6" exist. A missing
        /// template is built with a body containing the company name and with the sender taken from
        /// the client configuration's SMTP login. Every template, found or new, is passed to Save.
        /// Blocks 2 to 5 share one display name and differ only in the body builder they call.
        /// </summary>
        private void CreateTempletes()
        {
            //Obtener Valores dinamicos de los correos
            string _Empresa = string.Empty;

            #region "Información de la Empresa"

            CLS_CompaniaBAL _CompaniaBal = new CLS_CompaniaBAL();
            CLS_CompaniaInfo _CompaniaInfo = new CLS_CompaniaInfo();
            _CompaniaInfo = _CompaniaBal.GetCompaniaInfo();
            // The company name is read once and inserted into every new template body. A null
            // result from GetCompaniaInfo would throw at this read and stop
            // ExecuteAssemblyBookStructure.
            _Empresa = _CompaniaInfo.RazonSocial;

            #endregion
            #region "Objetos de Configuración de Correo"

            //Correos
            CLS_EmailTemplate _EmailTemplateBal = new CLS_EmailTemplate();
            CLS_EmailTemplateInfo _EmailTemplateInfo = new CLS_EmailTemplateInfo();
            CLS_EstuderConfigurationInfo _ConfigBitpro = new CLS_EstuderConfigurationInfo();
            CLS_ClientConfiguration _ClientConfig = new CLS_ClientConfiguration();
            CLS_Paper_BAL _Paper_Bal = new CLS_Paper_BAL();
            // Read once before the six blocks; only its SmtpLogin is used, as the sender of new
            // templates.
            _ConfigBitpro = _ClientConfig.GetConfig();


            #endregion

            #region "Plantilla 01"
            _EmailTemplateInfo = _EmailTemplateBal.GetEmailTemplate("Plantilla 1");
            // A non-null result is kept as loaded, so bodies or subjects edited by users are not
            // overwritten; only a null result builds defaults.
            if (_EmailTemplateInfo == null)
            {
                _EmailTemplateInfo = new CLS_EmailTemplateInfo();
                _EmailTemplateInfo.Name = "Plantilla 1";
                _EmailTemplateInfo.DisplayName = "Notificación de Pago";
                _EmailTemplateInfo.Body = _Paper_Bal.GetEmailBodyPapertemplate01(_Empresa);
                _EmailTemplateInfo.EmailSender = _ConfigBitpro.SmtpLogin;
                // Formatting a literal with "{0}" yields the literal itself, so every new template
                // gets the same subject text.
                _EmailTemplateInfo.Subject = string.Format("{0}", "Solicitud CFDI Complemento de Pago");
            }
            // Save is called on both paths. An existing template is written back unchanged by this
            // code; a new one is stored for the first time.
            _EmailTemplateBal.Save(_EmailTemplateInfo);
            #endregion
            #region "Plantilla 02"
            _EmailTemplateInfo = _EmailTemplateBal.GetEmailTemplate("Plantilla 2");
            if (_EmailTemplateInfo == null)
            {
                _EmailTemplateInfo = new CLS_EmailTemplateInfo();
                _EmailTemplateInfo.Name = "Plantilla 2";
                _EmailTemplateInfo.DisplayName = "Solicitud de Complemento";
                _EmailTemplateInfo.Body = _Paper_Bal.GetEmailBodyPapertemplate02(_Empresa);
                _EmailTemplateInfo.EmailSender = _ConfigBitpro.SmtpLogin;
                _EmailTemplateInfo.Subject = string.Format("{0}", "Solicitud CFDI Complemento de Pago");
            }
            _EmailTemplateBal.Save(_EmailTemplateInfo);
            #endregion

            #region "Plantilla 03"

            _EmailTemplateInfo = _EmailTemplateBal.GetEmailTemplate("Plantilla 3");
            if (_EmailTemplateInfo == null)
            {
                _EmailTemplateInfo = new CLS_EmailTemplateInfo();
                _EmailTemplateInfo.Name = "Plantilla 3";
                _EmailTemplateInfo.DisplayName = "Solicitud de Complemento";
                _EmailTemplateInfo.Body = _Paper_Bal.GetEmailBodyPapertemplate03(_Empresa);
                _EmailTemplateInfo.EmailSender = _ConfigBitpro.SmtpLogin;
                _EmailTemplateInfo.Subject = string.Format("{0}", "Solicitud CFDI Complemento de Pago");
            }
            _EmailTemplateBal.Save(_EmailTemplateInfo);


            #endregion

            #region "Plantilla 04"

            _EmailTemplateInfo = _EmailTemplateBal.GetEmailTemplate("Plantilla 4");
            if (_EmailTemplateInfo == null)
            {
                _EmailTemplateInfo = new CLS_EmailTemplateInfo();
                _EmailTemplateInfo.Name = "Plantilla 4";
                _EmailTemplateInfo.DisplayName = "Solicitud de Complemento";
                _EmailTemplateInfo.Body = _Paper_Bal.GetEmailBodyPapertemplate04(_Empresa);
                _EmailTemplateInfo.EmailSender = _ConfigBitpro.SmtpLogin;
                _EmailTemplateInfo.Subject = string.Format("{0}", "Solicitud CFDI Complemento de Pago");
            }
            _EmailTemplateBal.Save(_EmailTemplateInfo);


            #endregion

            #region "Plantilla 05"

            _EmailTemplateInfo = _EmailTemplateBal.GetEmailTemplate("Plantilla 5");
            if (_EmailTemplateInfo == null)
            {
                _EmailTemplateInfo = new CLS_EmailTemplateInfo();
                _EmailTemplateInfo.Name = "Plantilla 5";
                _EmailTemplateInfo.DisplayName = "Solicitud de Complemento";
                _EmailTemplateInfo.Body = _Paper_Bal.GetEmailBodyPapertemplate05(_Empresa);
                _EmailTemplateInfo.EmailSender = _ConfigBitpro.SmtpLogin;
                _EmailTemplateInfo.Subject = string.Format("{0}", "Solicitud CFDI Complemento de Pago");
            }
            _EmailTemplateBal.Save(_EmailTemplateInfo);


            #endregion

            #region "Plantilla 06"

            _EmailTemplateInfo = _EmailTemplateBal.GetEmailTemplate("Plantilla 6");
            if (_EmailTemplateInfo == null)
            {
                _EmailTemplateInfo = new CLS_EmailTemplateInfo();
                _EmailTemplateInfo.Name = "Plantilla 6";
                _EmailTemplateInfo.DisplayName = "Suspensión de Servicios ó Compras";
                    _EmailTemplateInfo.Body = _Paper_Bal.GetEmailBodyPapertemplate06(_Empresa);
                _EmailTemplateInfo.EmailSender = _ConfigBitpro.SmtpLogin;
                _EmailTemplateInfo.Subject = string.Format("{0}", "Solicitud CFDI Complemento de Pago");
            }
            _EmailTemplateBal.Save(_EmailTemplateInfo);


            #endregion
        }

        /// <summary>
        /// Builds the "IPaper" menu group and its options, then two ribbon groups with their items.
        /// Order matters: AddItemToMenu finds its parent by name and program code, so the group
        /// must exist before any option is added. Each AddItemToRibbon call likewise needs its
        /// group row from the AddItemToRibbonPaper calls above it.
        /// </summary>
        private void MenuIPaper()
        {

            #region "Menú"
            // Creates "IPaper" under the menu entry named m_AssemblyName, if that entry is found.
            AddMenuPaper(m_AssemblyName, "IPaper");



            #region "Configuración"
            // The Command text is stored as given, together with m_DefaultGuardataExe, in the new
            // option.
            AddItemToMenu("IPaper", "Configuración General IPaper", "EXE", "&USR &PASS CANBG");
            #endregion

            #region "Configuración Automática"
            AddItemToMenu("IPaper", "Configuración Automática", "EXE", "&USR &PASS CANBM");
            #endregion

            #region "Plantillas Paper"
            AddItemToMenu("IPaper", "Plantillas Paper", "EXE", "&USR &PASS CANBQ");
            #endregion

            #region "Importaciones"

            AddItemToMenu("IPaper", "Importar SAP", "EXE", "&USR &PASS CANBK 0");
            AddItemToMenu("IPaper", "Importar B2B", "EXE", "&USR &PASS CANBJ 0");
            AddItemToMenu("IPaper", "Importar Proveedores/Contactos", "EXE", "&USR &PASS CANBO");

            #endregion

            #region "Reportes"

            AddItemToMenu("IPaper", "Reporte Buzón Tributario", "EXE", "&USR &PASS CANBI");
            AddItemToMenu("IPaper", "Reporte Complementos de Pago AP", "EXE", "&USR &PASS CANBN");
            #endregion

            #region "Operativos"

            AddItemToMenu("IPaper", "Bandeja de Salida", "EXE", "&USR &PASS CANBR");

            #endregion

            #region "Bitácora"

            AddItemToMenu("IPaper", "Biracora IPaper", "EXE", "&USR &PASS CANBS");

            #endregion

            #region "Utileria"
            AddItemToMenu("IPaper", "Verificar Tablas IPaper", "EXE", "&USR &PASS CANBL");
            #endregion

            #endregion

            #region "Ribbon"
            // Each call re-reads the ribbon table, so an entry inserted by one call is visible to
            // the next. When the top-level entry for m_AssemblyName is absent, a call only creates
            // that entry and skips its Element, so the group named in it is added on a later run.
            AddItemToRibbonPaper(m_AssemblyName, "Importaciones IPaper");
            AddItemToRibbonPaper(m_AssemblyName, "Reportes IPaper");

            // The Element here must match an "Opcion" value in the option-menu table;
            // AddItemToRibbon reads row[0] of that match.
            AddItemToRibbon("Importaciones IPaper", "Importar SAP");
            AddItemToRibbon("Importaciones IPaper", "Importar B2B");
            AddItemToRibbon("Importaciones IPaper", "Importar Proveedores/Contactos");

            AddItemToRibbon("Reportes IPaper", "Reporte Buzón Tributario");
            AddItemToRibbon("Reportes IPaper", "Reporte Complementos de Pago AP");
            #endregion

        }
        #region "agregar reportes a menú"
        /// <summary>
        /// Builds a ribbon tree in one pass, but only if no row matches the module name in either
        /// Description or ProgramCode: a top-level entry (ItemType 0), a "Configuración" child
        /// (ItemType 1), and four option items (ItemType 2) under that child. Each item's
        /// description and MenuOptionId come from the option-menu row whose Opcion equals the
        /// listed text.
        /// </summary>
        private void verifyIPaperRibbon()
        {
            int _miParent;
            int _iParent;
            CLS_RibbonConfiguration oDalRibbon = new CLS_RibbonConfiguration();
            CLS_RibbonConfigurationInfo oObjRibbon;
            DataTable oDt = oDalRibbon.GetSimpleTable();

            try
            {
                // The literal in this filter equals m_AssemblyName, and any matching row, even one
                // from another program code, skips the whole build.
                var rows = oDt.Select("Description = 'AuditaNET' or ProgramCode = 'AuditaNET'");

                if (rows.Length <= 0)
                {
                    oObjRibbon = new CLS_RibbonConfigurationInfo();
                    oObjRibbon.Descripcion = m_AssemblyName;
                    oObjRibbon.ParentId = 0;
                    oObjRibbon.Order = 0;
                    oObjRibbon.ItemType = 0;
                    oObjRibbon.ProgramCode = m_AssemblyName;
                    _miParent = oDalRibbon.InsertParent(oObjRibbon);


                    _iParent = _miParent;
                    oObjRibbon = new CLS_RibbonConfigurationInfo();
                    oObjRibbon.Descripcion = "Configuración";
                    oObjRibbon.ParentId = _miParent;
                    oObjRibbon.Order = 0;
                    oObjRibbon.ItemType = 1;
                    // _miParent now holds the id of the "Configuración" child, so the four items
                    // below hang from it, not from the top-level entry.
                    _miParent = oDalRibbon.InsertParent(oObjRibbon);


                    System.Collections.Generic.List<String> oList = new System.Collections.Generic.List<String>();
                    oList.Add("Importación SAP");
                    oList.Add("Importación B2B");
                    oList.Add("Reporte Buzón Tributario");
                    oList.Add("Reporte Complmentos de Pago");

                    DataTable oDtMenu = oDalRibbon.GetOptionMenu();

                    foreach (string item in oList)
                    {
                        oObjRibbon = new CLS_RibbonConfigurationInfo();
                        // GetValue(0) on an empty result throws IndexOutOfRangeException. That
                        // happens when an option name is not in the menu table, and the rows
                        // already inserted in this call stay in place.
                        System.Data.DataRow row = (System.Data.DataRow)oDtMenu.Select(string.Format("Opcion = '{0}'", item)).GetValue(0);
                        int _ItemTypeId = (int)row[0];
                        string _ItemType = row[1].ToString();
                        oObjRibbon.Descripcion = _ItemType;
                        oObjRibbon.ItemType = 2;
                        oObjRibbon.MenuOptionId = _ItemTypeId;
                        oObjRibbon.Order = 0;
                        oObjRibbon.ParentId = _miParent;
                        oObjRibbon.ProgramCode = m_AssemblyName;


                        oDalRibbon.InsertChild(oObjRibbon);
                    }
                }
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception carrying only the message, so the caller receives
                // neither the original type nor its stack trace.
                throw new Exception(ex.Message);
            }
        }
        #endregion
        #region "Metodos Personales"

        /// <summary>
        /// Adds one option under the menu entry named ParentName for this module. It first finds
        /// the parent's id, then checks for an option with the same parent, program code and name.
        /// The option is created only when that second lookup returns null. ActionType "EXE" stores
        /// the executable and Command; "SUBSET" parses Command as an integer and stores an image
        /// converted from null. Any other ActionType does nothing.
        /// </summary>
        private void AddItemToMenu(string ParentName, string OptionName, string ActionType, string Command)
        {
            try
            {
                CLS_MenuInfo _Menu = new CLS_MenuInfo();
                CLS_MENU _Menu_Bal = new CLS_MENU();
                int _ParentId = 0;

                List<CLS_MenuInfo> _ListMenu = new List<CLS_MenuInfo>();


                _Menu.OptionName = ParentName;
                _Menu.ProgramCode = m_AssemblyName;
                _ListMenu = _Menu_Bal.FindBy(_Menu);
                if (_ListMenu != null && _ListMenu.Count > 0)
                {
                    // When several entries match, the first one returned is used as the parent.
                    _ParentId = _ListMenu[0].Id;


                    _Menu = new CLS_MenuInfo();
                    _Menu.ParentId = _ParentId;
                    _Menu.ProgramCode = m_AssemblyName;
                    _Menu.OptionName = OptionName;
                    _ListMenu = _Menu_Bal.FindBy(_Menu);

                    if (_ListMenu == null)
                    {
                        switch (ActionType)
                        {
                            case "EXE":
                                _Menu_Bal.CreateMenuOption(_ParentId, OptionName, "", "EXE", string.Format("{0}", m_DefaultGuardataExe), Command, null, "", Resources.ProgramName);
                                break;
                            case "SUBSET":
                                _Menu_Bal.CreateMenuOption(_ParentId, OptionName, "", "SUBSET", Convert.ToInt32(Command), CLS_Image.ConvertImageToByteArray(null, ImageFormat.Png), "", Resources.ProgramName);
                                break;
                        }

                    }

                }
            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Creates the menu item OptionName under a parent found by FindBy, and only when the
        /// lookup for that name under the parent returns null. Exceptions are caught and discarded,
        /// like in AddItemToMenu.
        /// </summary>
        private void AddMenuPaper(string ParentName, string OptionName)
        {
            try
            {
                CLS_MenuInfo _Menu = new CLS_MenuInfo();
                CLS_MENU _Menu_Bal = new CLS_MENU();
                int _ParentId = 0;

                List<CLS_MenuInfo> _ListMenu = new List<CLS_MenuInfo>();

                // This lookup runs before OptionName and ProgramCode are set on _Menu, so it uses
                // the freshly constructed search object.
                _ListMenu = _Menu_Bal.FindBy(_Menu);

                _Menu.OptionName = ParentName;
                _Menu.ProgramCode = m_AssemblyName;
                if (_ListMenu != null && _ListMenu.Count > 0)
                {
                    _ParentId = _ListMenu[0].Id;

                    _Menu = new CLS_MenuInfo();
                    _Menu.ParentId = _ParentId;
                    _Menu.ProgramCode = m_AssemblyName;
                    _Menu.OptionName = OptionName;
                    _ListMenu = _Menu_Bal.FindBy(_Menu);
                    if (_ListMenu == null)
                    {
                        _Menu_Bal.CreateMenuItem(_ParentId, OptionName, "", Resources.ProgramName);
                    } 
                }

            }
            catch (Exception)
            {

            }
        }

        /// <summary>
        /// Adds Element as an ItemType 2 ribbon item under the group whose Description is Parent
        /// for this module. Nothing happens when the ribbon table is empty or the group is missing.
        /// </summary>
        private void AddItemToRibbon(string Parent, string Element)
        {
            CLS_RibbonConfiguration ribbon_bal = new CLS_RibbonConfiguration();
            CLS_RibbonConfigurationInfo ribbon_info = new CLS_RibbonConfigurationInfo();
            int _ItemId = 0;
            DataTable _DtRibbon = new DataTable();
            _DtRibbon = ribbon_bal.GetSimpleTable();

            if (_DtRibbon != null && _DtRibbon.Rows.Count > 0)
            {
                var rowsParent = _DtRibbon.Select(string.Format("Description = '{0}' and ProgramCode = '{1}'", Parent, m_AssemblyName));
                if (rowsParent.Length > 0)
                {
                    // The first column of the matched row is taken as the group's id and later
                    // stored as ParentId on the new item.
                    _ItemId = Convert.ToInt32(rowsParent[0][0]);
                    // se pregunta por el elemento, si existe o no para ver si lo inserto
                    var rowsItem = _DtRibbon.Select(string.Format("Description = '{0}' and ProgramCode = '{1}' and ParentId={2}", Element, m_AssemblyName, _ItemId));
                    // The duplicate check compares Description with Element, but the inserted
                    // description comes from the option table's second column. A repeat call
                    // therefore recognises an earlier insert only when the two texts are equal.
                    if (rowsItem.Length == 0)
                    {
                        DataTable oDt1 = ribbon_bal.GetOptionMenu();
                        ribbon_info = new CLS_RibbonConfigurationInfo();
                        var row = oDt1.Select(string.Format("Opcion = '{0}'", Element));
                        // row[0] throws IndexOutOfRangeException when no option has this Opcion,
                        // and nothing in this method catches it.
                        int _ItemTypeId = Convert.ToInt32(row[0][0]);
                        string _ItemType = row[0][1].ToString();
                        ribbon_info.Descripcion = _ItemType;
                        ribbon_info.ItemType = 2;
                        ribbon_info.MenuOptionId = _ItemTypeId;
                        ribbon_info.Order = 0;
                        ribbon_info.ParentId = _ItemId;
                        ribbon_info.ProgramCode = m_AssemblyName;
                        ribbon_bal.InsertChild(ribbon_info);
                    }
                }
            }
        }

        /// <summary>
        /// Returns the id of the ribbon row it inserts, or 0 when nothing was inserted. If no entry
        /// named Parent exists for this module, it inserts Parent as a top-level entry (ParentId 0)
        /// and ignores Element on that call. Otherwise a non-empty Element is inserted under
        /// Parent, unless one with that description already exists there. Both kinds of insert use
        /// ItemType 0. On an empty ribbon table nothing is inserted and 0 is returned.
        /// </summary>
        private int AddItemToRibbonPaper(string Parent, string Element)
        {
            int retVal = 0;
            CLS_RibbonConfiguration ribbon_bal = new CLS_RibbonConfiguration();
            CLS_RibbonConfigurationInfo ribbon_info = new CLS_RibbonConfigurationInfo();
            int _ItemId = 0;
            DataTable _DtRibbon = new DataTable();
            _DtRibbon = ribbon_bal.GetSimpleTable();

            if (_DtRibbon != null && _DtRibbon.Rows.Count > 0)
            {
                var rowsParent = _DtRibbon.Select(string.Format("Description = '{0}' and ProgramCode = '{1}'", Parent, m_AssemblyName));
                if (rowsParent.Length == 0)
                {
                    ribbon_info = new CLS_RibbonConfigurationInfo();
                    ribbon_info.Descripcion = Parent;
                    ribbon_info.ParentId = 0;
                    ribbon_info.Order = 0;
                    ribbon_info.ItemType = 0;
                    ribbon_info.ProgramCode = m_AssemblyName;
                    retVal = ribbon_bal.InsertParent(ribbon_info);
                }
                else
                {
                    // An empty Element allows a call that only ensures Parent exists.
                    if (Element != "")
                    {
                        _ItemId = Convert.ToInt32(rowsParent[0][0]);
                        // se pregunta por el elemento, si existe o no para ver si lo inserto
                        var rowsItem = _DtRibbon.Select(string.Format("Description = '{0}' and ProgramCode = '{1}' and ParentId={2}", Element, m_AssemblyName, _ItemId));
                        if (rowsItem.Length == 0)
                        {
                            ribbon_info = new CLS_RibbonConfigurationInfo();
                            ribbon_info.Descripcion = Element;
                            ribbon_info.ParentId = _ItemId;
                            ribbon_info.Order = 0;
                            ribbon_info.ItemType = 0;
                            ribbon_info.ProgramCode = m_AssemblyName;
                            retVal = ribbon_bal.InsertParent(ribbon_info);
                        }
                    }
                }
            }

            return retVal;
        }


        /// <summary>
        /// Index creation runs for the SAP master first, then the B2B master, through separate
        /// business objects.
        /// </summary>
        private void CreateIndex()
        {
            CLS_Paper_BAL _pBll = new CLS_Paper_BAL();
            CLS_PaperB2B_BAL _pB2BBll = new CLS_PaperB2B_BAL();

            _pBll.CreateMaestraSAPIndex();
            _pB2BBll.CreateMaestraB2BIndex();
        }

        /// <summary>
        /// The four subset getters run in order on one object, and their return values are
        /// discarded.
        /// </summary>
        private void verifyDefaultSubset()
        {
            CLS_Bitacora_UpdateAndExclude_PaperBAL oBll = new CLS_Bitacora_UpdateAndExclude_PaperBAL();

            oBll.GetSubsetBitacoraExclusiones();
            oBll.GetSubsetBitacoraModificaciones();
            oBll.GetSubsetProveedoresPaper();
            oBll.GetSubsetContactosPaper();
        }

        /// <summary>
        /// Asks the SAT master DAL to update payment ids over a range from a fixed start date up to
        /// today. The upper bound moves with each run.
        /// </summary>
        public void UpdateIdPayment()
        {
            CLS_gMaestraSAT_DAL _SatBll = new CLS_gMaestraSAT_DAL();
            _SatBll.UpdatePaymentId(new DateTime(2017,12,06), DateTime.Today);
        }

        /// <summary>
        /// Delegates the correction of duplicate related documents entirely to the paper DAL.
        /// </summary>
        public void CorregirDocRel()
        {
            CLS_Paper_DAL _Bll = new CLS_Paper_DAL();
            _Bll.FnCorregirDuplicidadDocRel();
        }

        /// <summary>
        /// Passes the year and month through unchanged to the DAL's related-document correction.
        /// </summary>
        private void CorregirPaper(int yyyy, int mm)
        {
            CLS_Paper_DAL _Bll = new CLS_Paper_DAL();
            _Bll.CorregirDocumentosRelacionados(yyyy,mm);
        }

        /// <summary>
        /// Called as the last step of ExecuteAssemblyBookStructure, after the error catalog update.
        /// </summary>
        private void Alter_UTILfn_Split()
        {
            CLS_Paper_DAL _Bll = new CLS_Paper_DAL();
            _Bll.Alter_UTILfn_Split();
        }

        #endregion
        #endregion
        #endregion
    }
}
