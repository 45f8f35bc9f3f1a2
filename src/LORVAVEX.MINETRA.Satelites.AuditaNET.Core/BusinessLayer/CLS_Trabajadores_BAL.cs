using System;
using System.Collections.Generic;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using System.Windows.Forms;
using System.IO;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Clase que contiene los procesos de Trabajadores
    /// </summary>
    public class CLS_Trabajadores_BAL
    {
        #region parametros estaticos

        /// <summary>
        /// This key is both the lookup key and the Clave stored on a newly created integrador, so
        /// changing it makes the next run create a second default integrador instead of finding the
        /// old one.
        /// </summary>
        public const string m_DefaultIntegradorCode = "eIntegradorTrabajadores";
        /// <summary>
        /// If no book with this name exists, GetOrCreateDefaultIntegrador creates nothing.
        /// </summary>
        public const string BookName = "eTrabajador";

        #endregion

        public bool addButontoSubset(int subsetId)
        {
            string iconPath = "";
            int buttonId = 0;

            //creamos o actualizamos el formato
            CLS_ReciboSAT_BAL reciboBAL = new CLS_ReciboSAT_BAL();
            // The print format is fetched or created before the subsetId check, so this happens
            // even when no button is added.
            int idformato = reciboBAL.GetOrCreateDefaultFormatPrint();

            if (subsetId > 0)
            {
                CLS_Button buttonBAL = new CLS_Button();
                CLS_ButtonInfo buttonInfo = new CLS_ButtonInfo
                {
                    IdConfiguracion = subsetId,
                    ProgramName = "Minetra",
                    ProgramSectionName = "Subconjunto",
                    Prompt = "Visualizar Nómina"
                };

                List<CLS_ButtonInfo> buttonList = buttonBAL.FindBy(buttonInfo);

                // FindBy matches on the four fields set above, so the button is created at most
                // once per subset, program, section and prompt.
                if (buttonList == null || !(buttonList.Count > 0))
                {
                    buttonInfo.IdConfiguracion = subsetId;
                    buttonInfo.ProgramName = "Minetra";
                    buttonInfo.ProgramSectionName = "Subconjunto";
                    buttonInfo.Prompt = "Visualizar Nómina";
                    buttonInfo.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.Format;
                    buttonInfo.Description = "Mediante esta opción usted podrá visualizar la nómina del trabajador.";
                    buttonInfo.ExeFullPath = "";
                    buttonInfo.ExeParameters = "";
                    buttonInfo.OptionTypeId = idformato.ToString();
                    buttonInfo.Order = 1;
                    buttonInfo.ProcessType = CLS_ButtonInfo.eType.Minetra;
                    buttonInfo.MinetraParameters = "FILTER_RESP01=&ID";


                    iconPath = GetResourceIcon_Path("BtnVerRPT");
                    // The button is saved only when the icon file was written. With no icon, no
                    // button is created and the method still returns true.
                    if (!string.IsNullOrEmpty(iconPath) && System.IO.File.Exists(iconPath))
                    {
                        buttonInfo.IconPath = iconPath;
                        buttonId = buttonBAL.Save(buttonInfo);
                        buttonBAL.UploadIconImageFile(buttonId, iconPath, gUsuario.Iniciales);
                    }
                }
            }

            return true;
        }

        public bool addTrabajadorButon2Integrador(int IntegradorId)
        {
            string iconPath = "";
            int buttonId = 0;

            if (IntegradorId > 0)
            {
                CLS_Button buttonBAL = new CLS_Button();
                CLS_ButtonInfo buttonInfo = new CLS_ButtonInfo
                {
                    IdConfiguracion = IntegradorId,
                    ProgramName = "Integrador",
                    ProgramSectionName = "IntegradorPrincipal",
                    Prompt = "Comprobantes Por Trabajador"
                };

                List<CLS_ButtonInfo> buttonList = buttonBAL.FindBy(buttonInfo);

                if (buttonList == null || !(buttonList.Count > 0))
                {
                    buttonInfo.IdConfiguracion = IntegradorId;
                    buttonInfo.ProgramName = "Integrador";
                    buttonInfo.ProgramSectionName = "IntegradorPrincipal";
                    buttonInfo.Prompt = "Comprobantes Por Trabajador";
                    buttonInfo.ProcessType = CLS_ButtonInfo.eType.MinetraStandAlone;
                    buttonInfo.Description = "Mediante esta opción usted podrá visualizar los comprobantes de nómina del trabajador.";
                    buttonInfo.ExeFullPath = "AuditaNET.exe";
                    // These placeholders are passed through unchanged. Only the stored text is set
                    // here.
                    buttonInfo.ExeParameters = "&USR &PASS ANBG &RFC";
                    buttonInfo.Order = 1;

                    iconPath = GetResourceIcon_Path("BtnVerRPT");
                    if (!string.IsNullOrEmpty(iconPath) && System.IO.File.Exists(iconPath))
                    {
                        buttonInfo.IconPath = iconPath;
                        buttonId = buttonBAL.Save(buttonInfo);
                        buttonBAL.UploadIconImageFile(buttonId, iconPath, gUsuario.Iniciales);
                    }
                }
            }

            return true;
        }

        private string GetResourceIcon_Path(string btn)
        {
            try
            {
                // Icons are written to a CXCTmp folder under the startup folder and are not
                // deleted here.
                string TempPath = System.IO.Path.Combine(Application.StartupPath, "CXCTmp");
                // The 14-digit timestamp only goes down to seconds. Two calls within the same
                // second get the same name, and the later Save overwrites the file.
                string nameFile = string.Format("{0}_{1}.PNG", btn, DateTime.Now.ToString("yyyyMMddHHmmss"));
                string printImagePath = Path.Combine(TempPath, nameFile);

                if (!Directory.Exists(TempPath))
                {
                    Directory.CreateDirectory(TempPath);
                }

                // The same Reports_icon resource is always saved. The btn argument only affects
                // the file name.
                Properties.Resources.Reports_icon.Save(printImagePath);

                return printImagePath;
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public CLS_IntegradorConfigInfo GetOrCreateDefaultIntegrador()
        {
            CLS_IntegradorConfigBAL Integrador_BAL = new CLS_IntegradorConfigBAL();

            //Consultamos el integrador por default
            CLS_IntegradorConfigInfo IntegradorInfo = Integrador_BAL.GetEntityObject(m_DefaultIntegradorCode);
            // An integrador is treated as existing only when it was found and has a positive Id.
            if (IntegradorInfo != null && IntegradorInfo.Id > 0)
                return IntegradorInfo;

            CLS_Book BookBAL = new CLS_Book();
            int bookId = BookBAL.GetId(BookName);

            // When the book is missing, this returns null, or the found record with Id 0 or less,
            // without saving anything.
            if (bookId > 0)
            {
                CLS_ScheduleConfigInfo ScheduleInfo = new CLS_ScheduleConfigInfo();

                //Creamos el integrador default
                if (IntegradorInfo == null)
                    IntegradorInfo = new CLS_IntegradorConfigInfo();
                {
                    // The whole block below runs for a new object and also for a found record
                    // whose Id is not positive.
                    IntegradorInfo.BookId = bookId;
                    IntegradorInfo.Clave = m_DefaultIntegradorCode;
                    IntegradorInfo.Descripcion = "Integrador default del sistema para ver los trabajadores.";
                    IntegradorInfo.Nombre = "Integrador Trabajadores";
                    IntegradorInfo.ScheduleId = ScheduleInfo.Id;
                    IntegradorInfo.UsarAgenda = true;
                }

                // The integrador is saved first so its Id is available for the link row below.
                IntegradorInfo.Id = Integrador_BAL.Save(IntegradorInfo);

                //Creamos el subconjunto default
                CLS_SubsetInfo defaultSubSetConfiguration = GetOrCreateDefaultSubsetTrabajadores();

                //Relacionamos el integrador con el subconjunto
                CLS_SubConjuntosIntegradorBAL PC_SubconjuntoDetAgenda_BAL = new CLS_SubConjuntosIntegradorBAL();
                CLS_SubConjuntosIntegradorInfo PC_SubconjuntoDetAgenda_Info = new CLS_SubConjuntosIntegradorInfo()
                {
                    IntegradorId = IntegradorInfo.Id,
                    SubconjuntoId = defaultSubSetConfiguration.Id,
                    SubconjuntoName = defaultSubSetConfiguration.Title
                };
                // The link row is saved on every call that reaches this point, which means only
                // when the integrador had to be created.
                PC_SubconjuntoDetAgenda_BAL.Save(PC_SubconjuntoDetAgenda_Info);
            }

            return IntegradorInfo;
        }

        public CLS_SubsetInfo GetOrCreateDefaultSubsetTrabajadores()
        {
            CLS_SubSet subSetBAL = new CLS_SubSet();

            //consultamos el subconjunto que exista
            CLS_SubsetInfo subSetConfigInfo = subSetBAL.GetSubSetConfiguration("eTRABAJADORES");


            // A subset is created only when the lookup by code returns null. An existing subset is
            // returned unchanged.
            if (subSetConfigInfo == null)
            {
                subSetConfigInfo = new CLS_SubsetInfo();
                subSetConfigInfo.AllowDelete = false;
                subSetConfigInfo.AllowEdit = false;
                subSetConfigInfo.AllowNew = false;
                subSetConfigInfo.Code = "eTRABAJADORES";
                subSetConfigInfo.Title = "Trabajadores";
                subSetConfigInfo.SourceType = CLS_SubsetInfo.eSubSetSourceType.Report;

                // The report is fetched or created before the subset is saved, so SourceId refers
                // to a stored report id, or 0 if none was saved.
                subSetConfigInfo.SourceId = getorCreateReportTrabajador();

                subSetConfigInfo.DisplayEmailButton = false;
                subSetConfigInfo.DisplayExcelButton = true;
                subSetConfigInfo.DisplayPreviewButton = false;

                subSetConfigInfo.Id = subSetBAL.Save(subSetConfigInfo);
            }

            return subSetConfigInfo;
        }

        public CLS_SubsetInfo GetOrCreateDefaultSubsetNominaXTrabajador()
        {
            CLS_SubSet subSetBAL = new CLS_SubSet();

            //consultamos el subconjunto que exista
            CLS_SubsetInfo subSetConfigInfo = subSetBAL.GetSubSetConfiguration("GetNominasXTrabajador");


            if (subSetConfigInfo == null)
            {
                subSetConfigInfo = new CLS_SubsetInfo();
                subSetConfigInfo.AllowDelete = false;
                subSetConfigInfo.AllowEdit = false;
                subSetConfigInfo.AllowNew = false;
                subSetConfigInfo.Code = "GetNominasXTrabajador";
                subSetConfigInfo.Title = "Nómina";
                subSetConfigInfo.SourceType = CLS_SubsetInfo.eSubSetSourceType.Report;

                // This is called without an RFC, so the required @RFC question is saved with no
                // default value.
                subSetConfigInfo.SourceId = getorCreateReportNominaXTrabajador();

                subSetConfigInfo.DisplayEmailButton = false;
                subSetConfigInfo.DisplayExcelButton = true;
                subSetConfigInfo.DisplayPreviewButton = false;

                subSetConfigInfo.Id = subSetBAL.Save(subSetConfigInfo);
            }

            return subSetConfigInfo;
        }

        public int getorCreateReportTrabajador()
        {
            int id = 0;

            CLS_ReportBAL rpt_BAL = new CLS_ReportBAL();
            string nameRep = "GetAllEmployees";

            CLS_ReportInfo rpt_Info = rpt_BAL.GetReport(nameRep);

            if (rpt_Info == null || !(rpt_Info.Id > 0))
                rpt_Info = new CLS_ReportInfo();
            {
                CLS_Trabajadores_DAL DAL = new CLS_Trabajadores_DAL();

                rpt_Info.Name = nameRep;
                rpt_Info.Description = "Reporte que obtiene a todos los trabajadores.";
                rpt_Info.ReportType = CLS_ReportInfo.eReportType.SingleDataset;
                rpt_Info.SQLStatement = DAL.GetConsultaReporteTrabajadores();
            }

            // Save runs only when ActualizarPorChk is set, so otherwise the values above are not
            // stored.
            if (rpt_Info.ActualizarPorChk)
                id = rpt_BAL.Save(rpt_Info, null);

            // A stored Id takes precedence over the Save result. When the Id is 0 and Save did not
            // run, 0 is returned.
            if (rpt_Info.Id > 0)
                id = rpt_Info.Id;

            return id;
        }

        public int getorCreateReportNominaXTrabajador(string rfc = "")
        {
            int id = 0;

            CLS_ReportBAL rpt_BAL = new CLS_ReportBAL();
            string nameRep = "GetNominaXTrabajador";

            CLS_ReportInfo rpt_Info = rpt_BAL.GetReport(nameRep);

            if (rpt_Info == null || !(rpt_Info.Id > 0))
                rpt_Info = new CLS_ReportInfo();
            {
                CLS_Trabajadores_DAL DAL = new CLS_Trabajadores_DAL();

                rpt_Info.Name = nameRep;
                rpt_Info.Description = "Reporte que obtiene la nómina del trabajador.";
                rpt_Info.ReportType = CLS_ReportInfo.eReportType.SingleDataset;
                rpt_Info.SQLStatement = DAL.GetConsultaReporteNominaXTrabajador();
            }

            #region parametros de consulta

            // The report gets a single required text filter, @RFC, compared with "=".
            List<CLS_ReportQuestionInfo> rpt_QuestionList = new List<CLS_ReportQuestionInfo>();
            CLS_ReportQuestionInfo rptQ = new CLS_ReportQuestionInfo();

            // The default is set only for a non-empty RFC. An empty string leaves DefaultValue
            // unset.
            if (!string.IsNullOrEmpty(rfc))
                rptQ.DefaultValue = rfc;

            rptQ.FilterName = "@RFC";
            rptQ.FilterPrompt = "RFC";
            rptQ.FieldType = "TEXTO";
            rptQ.CompareOperator = "=";
            rptQ.Obligatorio = true;
            rpt_QuestionList.Add(rptQ);						

            #endregion
            
            if (rpt_Info.ActualizarPorChk)
                id = rpt_BAL.Save(rpt_Info, rpt_QuestionList);

            if (rpt_Info.Id > 0)
                id = rpt_Info.Id;

            return id;
        }
    }
}
