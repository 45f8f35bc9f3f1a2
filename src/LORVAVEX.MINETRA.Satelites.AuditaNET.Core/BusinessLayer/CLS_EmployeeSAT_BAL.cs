/*
 * Extends the employee business layer with setup routines and data-access pass-throughs. The setup
 * routines get or create stored configuration: a report keyed by name with an RFC filter, a subset
 * that uses that report as its source, and buttons attached to a subset or an integrator. Each
 * button is looked up first by configuration Id, program, section and prompt, and is created only
 * when absent. An icon is written to a temporary PNG, and the button is saved only if that file
 * exists, then the icon is uploaded under the new button Id. The remaining methods create a
 * CLS_EmployeeSAT_DAL and return or discard its result.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Windows.Forms;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{

    public class CLS_EmployeeSAT_BAL : CLS_EmployeeBAL
    {
        /// <summary>
        /// Finds the "GetNominaXTrabajador" report by name or starts a new one, and refreshes its
        /// description, type and SQL from the DAL. It attaches one mandatory RFC filter and returns
        /// the report Id.
        /// </summary>
        public int GetOrCreateReportNominaXTrabajador(string rfc = "")
        {
            int Id = 0;

            CLS_ReportBAL Report_BAL = new CLS_ReportBAL();

            #region 1 - General Info
            string ReporteName = "GetNominaXTrabajador";

            CLS_ReportInfo Report_Info = Report_BAL.GetReport(ReporteName);

            // A null report and a non-positive Id are treated the same: a new report object is
            // used.
            if (Report_Info == null || Report_Info.Id <= 0)
                Report_Info = new CLS_ReportInfo();

            CLS_EmployeeSAT_DAL Cheque_DAL = new CLS_EmployeeSAT_DAL();

            Report_Info.Name = ReporteName;
            Report_Info.Description = "Reporte que obtiene la nómina del trabajador.";
            Report_Info.ReportType = CLS_ReportInfo.eReportType.Templates;
            // The SQL text is taken from the DAL on every call, so a save replaces the stored
            // statement.
            Report_Info.SQLStatement = Cheque_DAL.GetConsultaReporteNominaXTrabajador();

            #endregion 1 - General Info

            List<CLS_ReportQuestionInfo> Question_collection = new List<CLS_ReportQuestionInfo>();
            #region 2 - Create Fiter
            CLS_ReportQuestionInfo RFC_Info = new CLS_ReportQuestionInfo();
            // An empty or null rfc leaves the filter without a default value. Otherwise the value
            // is preset for the prompt.
            if (!string.IsNullOrEmpty(rfc))
                RFC_Info.DefaultValue = rfc;

            RFC_Info.FilterName = "@RFC";
            RFC_Info.FilterPrompt = "RFC";
            RFC_Info.FieldType = "TEXTO";
            RFC_Info.CompareOperator = "=";
            RFC_Info.Obligatorio = true;

            Question_collection.Add(RFC_Info);
            #endregion 2 - Create Fiter

            // Save runs only when ActualizarPorChk is set. The Id then comes from Save, unless the
            // next check finds a positive existing Id.
            if (Report_Info.ActualizarPorChk)
                Id = Report_BAL.Save(Report_Info, Question_collection);

            // A stored report keeps its own Id. A new, unsaved report returns 0 unless its Id is
            // already positive.
            if (Report_Info.Id > 0)
                Id = Report_Info.Id;

            return Id;
        }

        /// <summary>
        /// Adds up to two buttons to the subset, "Visualizar Nómina" and "Visualizar XML Empleado",
        /// skipping any that already exist. It always returns true.
        /// </summary>
        public bool AddButtonNominaToSubset(int subsetId)
        {
            string btnIconPath = "";
            int btnId = 0;

            CLS_ReciboSAT_BAL Recibo_BAL = new CLS_ReciboSAT_BAL();

            // The default print format is fetched or created even when subsetId is not positive.
            // Its Id becomes the first button's OptionTypeId.
            int idFormatPrint = Recibo_BAL.GetOrCreateDefaultFormatPrint();

            if (subsetId > 0)
            {
                CLS_Button btn_bal = new CLS_Button();
                CLS_ButtonInfo btn_info = new CLS_ButtonInfo()
                {
                    IdConfiguracion = subsetId,
                    ProgramName = "Minetra",
                    ProgramSectionName = "Subconjunto",
                    Prompt = "Visualizar Nómina"
                };

                // The search uses only the four initializer values, so a button with the same
                // subset, program, section and prompt counts as existing.
                var btnCollection = btn_bal.FindBy(btn_info);
                if (btnCollection == null || btnCollection.Count <= 0)
                {
                    btn_info.IdConfiguracion = subsetId;
                    btn_info.ProgramName = "Minetra";
                    btn_info.ProgramSectionName = "Subconjunto";
                    btn_info.Prompt = "Visualizar Nómina";
                    btn_info.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.ReportPrinted;
                    btn_info.Description = "Mediante esta opción usted podrá visualizar la nómina del trabajador.";
                    btn_info.ExeFullPath = "";
                    btn_info.ExeParameters = "";
                    btn_info.OptionTypeId = idFormatPrint.ToString();
                    btn_info.Order = 1;
                    btn_info.ProcessType = CLS_ButtonInfo.eType.Procnasa;
                    // Passes &NUM_DOC as FILTER_RESP01, which differs from addButontoSubset, where
                    // &ID is passed.
                    btn_info.MinetraParameters = "FILTER_RESP01=&NUM_DOC";

                    btnIconPath = GetResourceIcon_Path("BtnVerRPT");
                    // If the icon file is missing, the button is neither saved nor uploaded. Setup
                    // then silently skips it.
                    if (!string.IsNullOrEmpty(btnIconPath) && File.Exists(btnIconPath))
                    {
                        btn_info.IconPath = btnIconPath;
                        btnId = btn_bal.Save(btn_info);

                        // The upload needs the Id returned by Save, so it must run after the save.
                        btn_bal.UploadIconImageFile(btnId, btnIconPath, LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales);
                    }
                }

                // A fresh object is used for the second button, so none of the first button's
                // settings carry over. OptionTypeId and MinetraParameters are left unset here.
                btn_info = new CLS_ButtonInfo()
                {
                    IdConfiguracion = subsetId,
                    ProgramName = "Minetra",
                    ProgramSectionName = "Subconjunto",
                    Prompt = "Visualizar XML Empleado"
                };

                btnCollection = btn_bal.FindBy(btn_info);
                if (btnCollection == null || btnCollection.Count <= 0)
                {
                    // This button launches AuditaNET.exe with the placeholders in ExeParameters
                    // rather than printing a report, and it is ordered second.
                    btn_info.ProcessType = CLS_ButtonInfo.eType.Minetra;
                    btn_info.MinetraOptionType = 0;
                    btn_info.Description = "Mediante esta opción usted podrá visualizar los XML de sus Empleados.";
                    btn_info.ExeFullPath = "AuditaNET.exe";
                    btn_info.ExeParameters = "&USR &PASS VERXMLPAGOS &NUM_DOC";
                    btn_info.Order = 2;

                    btnIconPath = GetResourceIcon_Path("BtnVerXML");
                    if (!string.IsNullOrEmpty(btnIconPath) && File.Exists(btnIconPath))
                    {
                        btn_info.IconPath = btnIconPath;
                        btnId = btn_bal.Save(btn_info);

                        btn_bal.UploadIconImageFile(btnId, btnIconPath, LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Adds a "Comprobantes Por Trabajador" button to the integrator when none matches. It
        /// always returns true, including when IntegradorId is not positive.
        /// </summary>
        public bool AddButtonEmployeeToIntegrador(int IntegradorId)
        {
            string btnIconPath = "";
            int btnId = 0;

            if (IntegradorId > 0)
            {
                CLS_Button btn_bal = new CLS_Button();
                CLS_ButtonInfo btn_info = new CLS_ButtonInfo()
                {
                    IdConfiguracion = IntegradorId,
                    ProgramName = "Integrador",
                    ProgramSectionName = "IntegradorPrincipal",
                    Prompt = "Comprobantes Por Trabajador"
                };

                var btnCollection = btn_bal.FindBy(btn_info);
                if (btnCollection == null || btnCollection.Count <= 0)
                {
                    btn_info.IdConfiguracion = IntegradorId;
                    btn_info.ProgramName = "Integrador";
                    btn_info.ProgramSectionName = "IntegradorPrincipal";
                    btn_info.Prompt = "Comprobantes Por Trabajador";
                    btn_info.ProcessType = CLS_ButtonInfo.eType.Minetra;
                    btn_info.Description = "Mediante esta opción usted podrá visualizar los comprobantes de nómina del trabajador.";
                    btn_info.ExeFullPath = "AuditaNET.exe";
                    // The ANBG argument and &RFC placeholder are handed to AuditaNET.exe when the
                    // button runs.
                    btn_info.ExeParameters = "&USR &PASS ANBG &RFC";
                    btn_info.Order = 1;

                    btnIconPath = GetResourceIcon_Path("BtnVerRPT");
                    if (!string.IsNullOrEmpty(btnIconPath) && File.Exists(btnIconPath))
                    {
                        btn_info.IconPath = btnIconPath;
                        btnId = btn_bal.Save(btn_info);

                        btn_bal.UploadIconImageFile(btnId, btnIconPath, LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales);
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Writes the image resource for the given button key to a new PNG under a "CXCTmp" folder
        /// beside the executable, creating the folder if needed. It returns the file path.
        /// </summary>
        private string GetResourceIcon_Path(string btn)
        {
            try
            {
                string tmpPath = Path.Combine(Application.StartupPath, "CXCTmp");
                // The name carries a seconds-resolution timestamp, e.g.
                // "BtnVerRPT_20240101093015.PNG". Two calls in the same second with the same key
                // produce the same path.
                string fileName = string.Format("{0}_{1}.PNG", btn, DateTime.Now.ToString("yyyyMMddHHmmss"));

                string imgPath = Path.Combine(tmpPath, fileName);

                if (!Directory.Exists(tmpPath))
                {
                    Directory.CreateDirectory(tmpPath);
                }

                // An unrecognized key writes no file but still returns a path. Callers then see
                // File.Exists as false and skip saving.
                switch (btn)
                {
                    case "BtnVerRPT":
                        Resources.Reports_icon.Save(imgPath);
                        break;
                    case "BtnVerXML":
                        Resources.XML_Data_2.Save(imgPath);
                        break;
                }

                return imgPath;
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// Returns the "GetNominasXTrabajador" subset. It creates one only when the lookup returns
        /// null, and a found subset is returned unchanged.
        /// </summary>
        public CLS_SubsetInfo GetOrCreateDefaultSubsetNominaXTrabajador()
        {
            CLS_SubSet Subset_BAL = new CLS_SubSet();

            CLS_SubsetInfo Subset_Info = Subset_BAL.GetSubSetConfiguration("GetNominasXTrabajador");

            if (Subset_Info == null)
            {
                Subset_Info = new CLS_SubsetInfo();

                Subset_Info.AllowDelete = false;
                Subset_Info.AllowEdit = false;
                Subset_Info.AllowNew = false;
                Subset_Info.Code = "GetNominasXTrabajador";
                Subset_Info.Title = "Nómina";
                Subset_Info.SourceType = CLS_SubsetInfo.eSubSetSourceType.Report;
                // Creating the subset also gets or creates its source report with no default RFC.
                // That may save the report as a side effect.
                Subset_Info.SourceId = GetOrCreateReportNominaXTrabajador("");
                Subset_Info.DisplayEmailButton = false;
                Subset_Info.DisplayExcelButton = true;
                Subset_Info.DisplayPreviewButton = false;

                // The Id from Save is stored on the returned object so callers can attach buttons
                // to it.
                Subset_Info.Id = Subset_BAL.Save(Subset_Info);
            }

            return Subset_Info;
        }

        /// <summary>
        /// Same flow as the first button of AddButtonNominaToSubset, but it passes &amp;ID instead
        /// of &amp;NUM_DOC. It adds only the "Visualizar Nómina" button and always returns true.
        /// </summary>
        public bool addButontoSubset(int subsetId)
        {
            string btnIconPath = "";
            int btnId = 0;

            CLS_ReciboSAT_BAL Recibo_BAL = new CLS_ReciboSAT_BAL();

            int idFormatPrint = Recibo_BAL.GetOrCreateDefaultFormatPrint();

            if (subsetId > 0)
            {
                CLS_Button btn_bal = new CLS_Button();
                CLS_ButtonInfo btn_info = new CLS_ButtonInfo()
                {
                    IdConfiguracion = subsetId,
                    ProgramName = "Minetra",
                    ProgramSectionName = "Subconjunto",
                    Prompt = "Visualizar Nómina"
                };

                var btnCollection = btn_bal.FindBy(btn_info);
                if (btnCollection == null || btnCollection.Count <= 0)
                {
                    btn_info.IdConfiguracion = subsetId;
                    btn_info.ProgramName = "Minetra";
                    btn_info.ProgramSectionName = "Subconjunto";
                    btn_info.Prompt = "Visualizar Nómina";
                    btn_info.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.ReportPrinted;
                    btn_info.Description = "Mediante esta opción usted podrá visualizar la nómina del trabajador.";
                    btn_info.ExeFullPath = "";
                    btn_info.ExeParameters = "";
                    btn_info.OptionTypeId = idFormatPrint.ToString();
                    btn_info.Order = 1;
                    btn_info.ProcessType = CLS_ButtonInfo.eType.Procnasa;
                    // The filter value here is &ID, the one setting that differs from
                    // AddButtonNominaToSubset.
                    btn_info.MinetraParameters = "FILTER_RESP01=&ID";

                    btnIconPath = GetResourceIcon_Path("BtnVerRPT");
                    if (!string.IsNullOrEmpty(btnIconPath) && File.Exists(btnIconPath))
                    {
                        btn_info.IconPath = btnIconPath;
                        btnId = btn_bal.Save(btn_info);

                        btn_bal.UploadIconImageFile(btnId, btnIconPath, LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales);
                    }
                }
            }

            return true;
        }


        /// <summary>
        /// Each of these data methods builds a new DAL per call and returns its result directly.
        /// </summary>
        public DataTable GetEmployees()
        {
            CLS_EmployeeSAT_DAL Empleado_DAL = new CLS_EmployeeSAT_DAL();

            return Empleado_DAL.GetEmployees();
        }

        public DataTable GetEmployeesAll()
        {
            CLS_EmployeeSAT_DAL Empleado_DAL = new CLS_EmployeeSAT_DAL();

            return Empleado_DAL.GetEmployeesAll();
        }

        public DataTable GetCountEmployees()
        {
            CLS_EmployeeSAT_DAL Empleado_DAL = new CLS_EmployeeSAT_DAL();

            return Empleado_DAL.GetCountEmployees();
        }

        public DataTable GetCatalogos()
        {
            CLS_EmployeeSAT_DAL Empleado_DAL = new CLS_EmployeeSAT_DAL();

            return Empleado_DAL.GetCatalogos();
        }

        public DataTable GetTopEmployeesAll(int Registros)
        {
            CLS_EmployeeSAT_DAL Empleado_DAL = new CLS_EmployeeSAT_DAL();

            return Empleado_DAL.GetTopEmployeesAll(Registros);
        }

        /// <summary>
        /// The DAL result is not used, and 0 is returned regardless of outcome.
        /// </summary>
        public int MarcaEmployeeEspirit(string CveTrabajador)
        {
            CLS_EmployeeSAT_DAL Empleado_DAL = new CLS_EmployeeSAT_DAL();

            Empleado_DAL.MarcaEmployeeEspirit(CveTrabajador);

            return 0;

        }
        public int ImportaClaveEmpresa(DataRow row)
        {
            CLS_EmployeeSAT_DAL Empleado_DAL = new CLS_EmployeeSAT_DAL();

            Empleado_DAL.ImportaClaveEmpresa(row);

            return 0;


        }
        public int ImportaClaveSucursal(DataRow row)
        {
            CLS_EmployeeSAT_DAL Empleado_DAL = new CLS_EmployeeSAT_DAL();

            Empleado_DAL.ImportaClaveSucursal(row);

            return 0;

        }
        public int ImportaClaveDeptoPuesto(DataRow row)
        {
            CLS_EmployeeSAT_DAL Empleado_DAL = new CLS_EmployeeSAT_DAL();

            Empleado_DAL.ImportaClaveDeptoPuesto(row);

            return 0;

        }

        /// <summary>
        /// The three flags are passed through unchanged to choose which books the DAL reads RFCs
        /// from.
        /// </summary>
        public DataTable GetRFCsFromBooks(bool GetClients, bool GetSuppliers, bool GetEmployees)
        {
            CLS_EmployeeSAT_DAL Empleado_DAL = new CLS_EmployeeSAT_DAL();

            return Empleado_DAL.GetRFCsFromBooks(GetClients, GetSuppliers, GetEmployees);
        }
    }

}
