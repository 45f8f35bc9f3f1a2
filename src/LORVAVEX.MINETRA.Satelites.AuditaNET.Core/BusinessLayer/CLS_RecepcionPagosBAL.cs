using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Windows.Forms;

using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Complementos.Pagos;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Pagos;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;
using LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Reglas de negocio de la recepción de pagos (complemento de pagos SAT): subconjuntos de los pagos de proveedores
    /// y de clientes y sus botones.
    /// </summary>
    public class CLS_RecepcionPagosBAL
    {
        #region Variables

        /// <summary>
        /// Used here only for its connection string, which is handed to CLS_MAESTRA when the report
        /// query's table names are resolved.
        /// </summary>
        private CLS_RecepcionPagosDAO _RecepcionPagosDAO;

        #endregion

        #region Constructores

        public CLS_RecepcionPagosBAL()
        {
            _RecepcionPagosDAO = new CLS_RecepcionPagosDAO();
        }

        #endregion

        #region Subconjuntos

        /// <summary>
        /// Obtiene el subconjunto de pagos de proveedores o de clientes, lo crea si no existe.
        /// </summary>
        /// <param name="SubsetMode">Modo del subconjunto (eSubsetMode) con el que lo pide el host</param>
        /// <param name="Origen">"Proveedores" o "Clientes"</param>
        public CLS_SubsetInfo GetOrCreateSubsetGenericPagosProveedoresClientes(int SubsetMode, string Origen)
        {
            // Any failure is rethrown as a plain Exception with the method name before the
            // message; the original exception is not attached as InnerException.
            try
            {
                // The subset code is built from Origen, e.g. "Proveedores" gives
                // "Subset-PagosProveedores". Each origin gets its own subset, and a different
                // spelling of Origen creates a new subset instead of finding the existing one.
                string SubsetCode = string.Format("Subset-Pagos{0}", Origen);

                CLS_SubSet subSet = new CLS_SubSet();
                CLS_SubsetInfo subset = subSet.GetSubSetConfiguration(SubsetCode);
                // Only a stored subset with a positive Id counts as existing; a null result or Id
                // 0 falls through to creation.
                if (subset != null && subset.Id > 0)
                    return subset;

                subset = new CLS_SubsetInfo();
                subset.Code = SubsetCode;
                subset.SourceType = CLS_SubsetInfo.eSubSetSourceType.Report;
                // The report is resolved, or created, before the subset is saved, so a new subset
                // always points at a saved report Id.
                subset.SourceId = GetOrCreateReportGenericPagosProveedoresClientes(Origen);
                subset.Title = string.Format("Pagos {0}", Origen);
                // The listing is read-only and multi-select, offers Excel export only, and allows
                // no new or edited rows.
                subset.DisplayEmailButton = false;
                subset.DisplayExcelButton = true;
                subset.DisplayPreviewButton = false;
                subset.AllowNew = false;
                subset.AllowEdit = false;
                subset.ReadOnly = true;
                subset.MultiSelect = true;

                // Save returns the new Id, which is written back so the caller receives the subset
                // with its Id set.
                subset.Id = subSet.Save(subset);

                return subset;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateSubsetGenericPagosProveedoresClientes: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Agrega al subconjunto de pagos los botones para visualizar el XML y el comprobante del pago.
        /// </summary>
        /// <param name="SubsetId">Id del subconjunto</param>
        /// <param name="SubsetMode">Modo del subconjunto (eSubsetMode) con el que lo pide el host</param>
        public void AddBotonesVisualesToSubsetPagosProveedoresClientes(int SubsetId, int SubsetMode)
        {
            try
            {
                // A non-positive Id means there is no subset to attach buttons to.
                if (SubsetId <= 0)
                    return;

                CLS_Button cls_Button = new CLS_Button();

                /* Visualizar XML del pago */
                CLS_ButtonInfo cls_ButtonInfo = new CLS_ButtonInfo
                {
                    IdConfiguracion = SubsetId,
                    ProgramName = "Minetra",
                    ProgramSectionName = "Subconjunto",
                    Prompt = "Visualizar XML Pago"
                };

                // A button counts as existing when IdConfiguracion, program, section and Prompt
                // all match. Repeat calls therefore add nothing, but a changed Prompt creates a
                // second button.
                List<CLS_ButtonInfo> lstButtons = cls_Button.FindBy(cls_ButtonInfo);
                if (lstButtons == null || !(lstButtons.Count > 0))
                {
                    cls_ButtonInfo.ProcessType = CLS_ButtonInfo.eType.SoftwareExe;
                    cls_ButtonInfo.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.None;
                    cls_ButtonInfo.Description = "Mediante esta opción usted podrá visualizar el XML del comprobante de pago.";
                    cls_ButtonInfo.ExeFullPath = "AuditaNET.exe";
                    // The ampersand tokens are stored as written in the button configuration.
                    cls_ButtonInfo.ExeParameters = "&USR &PASS VERXMLPAGOS &ID";
                    cls_ButtonInfo.Order = 1;
                    SaveButton(cls_Button, cls_ButtonInfo, "BtnVerXML");
                }

                /* Visualizar el comprobante de pago con su formato de impresión */
                CLS_gComproanteSAT_BAL ComprobanteBAL = new CLS_gComproanteSAT_BAL();
                // The print format is fetched, and created if missing, even when the print button
                // already exists.
                int formatoId_RPT = ComprobanteBAL.GetOrCreateDefaultFormatPrint();

                // A fresh object keeps the second lookup to the four key fields and carries none
                // of the settings written into the first button.
                cls_ButtonInfo = new CLS_ButtonInfo
                {
                    IdConfiguracion = SubsetId,
                    ProgramName = "Minetra",
                    ProgramSectionName = "Subconjunto",
                    Prompt = "Visualizar Comprobante Pago"
                };

                lstButtons = cls_Button.FindBy(cls_ButtonInfo);
                if (lstButtons == null || !(lstButtons.Count > 0))
                {
                    cls_ButtonInfo.ProcessType = CLS_ButtonInfo.eType.Minetra;
                    cls_ButtonInfo.MinetraOptionType = CLS_OptionTypeInfo.eMinetraElement.Report;
                    cls_ButtonInfo.Description = "Mediante esta opción usted podrá visualizar el comprobante de pago.";
                    cls_ButtonInfo.ExeFullPath = "";
                    cls_ButtonInfo.ExeParameters = "";
                    cls_ButtonInfo.OptionTypeId = formatoId_RPT.ToString();
                    cls_ButtonInfo.MinetraParameters = "FILTER_RESP01=&ID";
                    // Order puts the XML button first and the printed receipt second.
                    cls_ButtonInfo.Order = 2;
                    // SaveButton stores nothing when no icon file was written, so in that case the
                    // button is not created.
                    SaveButton(cls_Button, cls_ButtonInfo, "BtnVerRPT");
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("AddBotonesVisualesToSubsetPagosProveedoresClientes: {0}", ex.Message));
            }
        }

        #endregion

        #region Reportes

        /// <summary>
        /// Obtiene el reporte de los pagos (complemento de pagos SAT) de proveedores o de clientes, lo crea si no existe.
        /// </summary>
        /// <param name="Origen">"Proveedores" o "Clientes"</param>
        /// <returns>Id del reporte</returns>
        private int GetOrCreateReportGenericPagosProveedoresClientes(string Origen)
        {
            CLS_ReportBAL obj_ReportBAL = new CLS_ReportBAL();
            string ReportName = string.Format("GenericPagos{0}", Origen);

            CLS_ReportInfo Report = obj_ReportBAL.GetReport(ReportName);
            // An existing report is returned unchanged, so edits to the query below reach only
            // databases where the report does not exist yet.
            if (Report != null && Report.Id > 0)
                return Report.Id;

            CLS_MAESTRA maestra = new CLS_MAESTRA() { ConnectionString = _RecepcionPagosDAO.ConnectionString };
            // Physical table names are resolved per book, so the SQL follows whatever header
            // tables the books map to.
            string TableMaestra = maestra.GetHeaderTableName(new CLS_gMaestraSAT_DAL().BookName);
            string TablePagos = maestra.GetHeaderTableName("ComplementosPagosPagoSAT");

            CLS_gMaestraSATFieldNames MaestraFields = new CLS_gMaestraSATFieldNames();
            CLS_PagoSATFieldsName PagoFields = new CLS_PagoSATFieldsName();

            StringBuilder Query = new StringBuilder();
            Query.AppendLine(string.Format("select MG.NUM_DOC as ID, MG.{0} as UUID, MG.{1} as Serie, MG.{2} as Folio, MG.{3} as RFCEmisor, MG.{4} as RazonSocialEmisor,",
                MaestraFields.uuid, MaestraFields.Serie, MaestraFields.Folio, MaestraFields.RFCEmisor, MaestraFields.RazonSocialEmisor));
            Query.AppendLine(string.Format("MG.{0} as RFCReceptor, MG.{1} as RazonSocialReceptor, MG.{2} as FechaEmision,",
                MaestraFields.RFCReceptor, MaestraFields.RazonSocialReceptor, MaestraFields.FechaFacturacion));
            Query.AppendLine(string.Format("PP.{0} as FechaPago, PP.{1} as FormaDePago, PP.{2} as Moneda, PP.{3} as TipoCambio, PP.{4} as Monto, PP.{5} as NumOperacion",
                PagoFields.FechaPago, PagoFields.FormaDePagoP, PagoFields.MonedaP, PagoFields.TipoCambioP, PagoFields.Monto, PagoFields.NumOperacion));
            Query.AppendLine(string.Format("from {0} MG", TableMaestra));
            // There is one row per payment, so a document with several payments appears several
            // times. Rows with NUM_DOC <= 0 are excluded on both sides.
            Query.AppendLine(string.Format("inner join {0} PP on PP.{1} = MG.NUM_DOC and PP.NUM_DOC > 0", TablePagos, PagoFields.OperacionId));
            // Origen is embedded as a literal with single quotes doubled, e.g. O'Neil becomes
            // 'O''Neil'. A null Origen becomes '' and matches only empty origins.
            Query.AppendLine(string.Format("where MG.NUM_DOC > 0 and MG.{0} = '{1}'", MaestraFields.Origen, (Origen ?? string.Empty).Replace("'", "''")));

            Report = new CLS_ReportInfo();
            Report.Name = ReportName;
            Report.Description = string.Format("Pagos recibidos SAT de {0}", Origen);
            Report.ReportType = CLS_ReportInfo.eReportType.Select;
            Report.SQLStatement = Query.ToString();

            // The empty question list means this report asks for no parameters.
            return obj_ReportBAL.Save(Report, new List<CLS_ReportQuestionInfo>());
        }

        #endregion

        #region Iconos

        /// <summary>
        /// Guarda el botón con su icono.
        /// </summary>
        private void SaveButton(CLS_Button cls_Button, CLS_ButtonInfo cls_ButtonInfo, string Icono)
        {
            string strFullPath = GetResourceIcon_Path(Icono);
            // A btn value with no case in GetResourceIcon_Path writes no file, so File.Exists
            // fails here and the button is skipped.
            if (!string.IsNullOrEmpty(strFullPath) && File.Exists(strFullPath))
            {
                cls_ButtonInfo.IconPath = strFullPath;
                int intBtnId = cls_Button.Save(cls_ButtonInfo);
                // The upload needs the Id that Save returned.
                cls_Button.UploadIconImageFile(intBtnId, strFullPath, gUsuario.Iniciales);
            }
        }

        private string GetResourceIcon_Path(string btn)
        {
            try
            {
                string tmpPath = Path.Combine(Application.StartupPath, "CXCTmp");
                // The 14-digit yyyyMMddHHmmss stamp separates files written in different seconds.
                string fileName = string.Format("{0}_{1}.PNG", btn, DateTime.Now.ToString("yyyyMMddHHmmss"));

                string imgPath = Path.Combine(tmpPath, fileName);

                if (!Directory.Exists(tmpPath))
                {
                    Directory.CreateDirectory(tmpPath);
                }

                // Only these two names have an embedded icon; any other name returns a path where
                // no file was written.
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

        #endregion
    }
}
