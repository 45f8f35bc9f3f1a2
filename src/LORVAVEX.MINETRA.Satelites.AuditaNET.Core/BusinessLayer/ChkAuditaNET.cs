/*
 * Registers the AuditaNET module with the host framework and, when asked to verify its structures,
 * brings a company database and the client configuration to the state the module expects.
 * ChkAuditaNET overrides CLS_AssemblyStructure. GetDefaultBookStruct lists the module's book
 * definitions. ExecuteAssemblyBookStructure opens connections and transactions, runs the base
 * verification and then a fixed chain of create-or-verify steps for default rows, reports,
 * subsets, integrators, stored procedures, indexes, menus, ribbon, permissions and mail templates;
 * it commits once at the end and rolls back on any exception. The steps share two things: the
 * CLS_CHKConnections object published on SqlHelper, and a DevExpress wait form that several steps
 * show, update and close. Menu entries are deduplicated by caption against one menu list read up
 * front, and the initial task list is linked into the client configuration only after the menu
 * option that points to it exists.
 */
using System;
using System.Windows.Forms;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using System.Data;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.PROCNASA.DataAccess;
using System.Linq;
using System.Collections.Generic;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using DevExpress.XtraSplashScreen;
using System.Security.Cryptography;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Restricciones;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Pagos;
using System.Drawing.Imaging;
using System.IO;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Complementos.ComercioExterior;
using System.Drawing;
using System.Security.AccessControl;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;
using Ionic.Zip;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69.Digitalizador;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.ERP;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.ContabilidadElectronica;
using Microsoft.Win32;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Module descriptor for AuditaNET. The host asks it for a name, description, icon and book
    /// list, and calls it to verify and repair the module's database objects and client setup.
    /// </summary>
    public class ChkAuditaNET : CLS_AssemblyStructure
    {
        #region Constants

        /// <summary>
        /// Public, and also used as the ProgramCode on every book structure, menu entry and ribbon
        /// element this class creates. The menu lookup template in verifyAuditaNETMenu is built
        /// with it, so a new value changes which existing entries that lookup starts from.
        /// </summary>
        public const string m_AssemblyName = "AuditaNET";
        private const string m_AssemblyDescription = "";
        /// <summary>
        /// This is the executable launched by most EXE menu options and by the fixed task item in
        /// CreateOrUpdateInitialTaskList. The registry value name in FixIEBrowserEmulator and the
        /// file name in RepairMenu's SQL are not built from this constant.
        /// </summary>
        private const string m_DefaultGuardataExe = "AuditaNET.exe";
        private const string m_DefaultIntegradorCode = "eIntegradorTrabajadores";

        #endregion

        #region Constructor

        /// <summary>
        /// Adds no state of its own; every method creates the business objects it needs locally on
        /// each call.
        /// </summary>
        public ChkAuditaNET()
            : base()
        {
        }

        #endregion

        #region public void

        /// <summary>
        /// Name, description and icon all come from the assembly's embedded resources.
        /// GetAssemblyName also supplies the registry value name that FixIEBrowserEmulator writes.
        /// </summary>
        public override string GetAssemblyName()
        {
            return LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.ProgramName;
        }

        public override string GetAssemblyDescription()
        {
            return LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.ProgramDescription;
        }

        public override System.Drawing.Image GetAssemblyIcon()
        {
            return LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.auditanetICON;
        }

        /// <summary>
        /// Returns a fixed literal rather than a configured value.
        /// </summary>
        public override string GetAssemblyUrl()
        {
            return "www.producto.example";
        }

        /// <summary>
        /// Collects one CLS_BookStructure per table definition, each requested with m_AssemblyName
        /// so every book carries this module's name. A new list and new business objects are
        /// created on every call, and entries appear in the order written. The module's own SAT
        /// classes sit next to their fully qualified Guardata counterparts: comprobante, bitácora,
        /// maestra, recibo, agrupaciones and group classes come in pairs.
        /// </summary>
        public override List<CLS_BookStructure> GetDefaultBookStruct()
        {
            List<CLS_BookStructure> lstBook = new List<CLS_BookStructure>();

            // SAT voucher book first, then the Guardata voucher book of the same kind just below.
            CLS_gComproanteSAT_BAL objComprobanteBAL = new CLS_gComproanteSAT_BAL();
            lstBook.Add(objComprobanteBAL.GetBookStructure(m_AssemblyName));

            LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gComprobanteBAL objGuardataComprobanteBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gComprobanteBAL();
            lstBook.Add(objGuardataComprobanteBAL.GetBookStructure(m_AssemblyName));

            // The SAT bitácora and the Guardata bitácora are separate books. Later, each gets its
            // own subset, created in a different mode in verifyDefaultSubsets.
            CLS_Bitacora_BAL objBitacoraSATBAL = new CLS_Bitacora_BAL();
            lstBook.Add(objBitacoraSATBAL.GetBookStructure(m_AssemblyName));

            LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_BitacoraBAL objBitacoraBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_BitacoraBAL();
            lstBook.Add(objBitacoraBAL.GetBookStructure(m_AssemblyName));

            CLS_gMaestraSAT_BAL objgMaestraSATBAL = new CLS_gMaestraSAT_BAL();
            lstBook.Add(objgMaestraSATBAL.GetBookStructure(m_AssemblyName));

            LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gMaestraBAL objGuardataMaestraBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gMaestraBAL();
            lstBook.Add(objGuardataMaestraBAL.GetBookStructure(m_AssemblyName));

            // Company, client, employee, branch and series books come from getters with their own
            // names rather than GetBookStructure, but they take the same module name.
            CLS_CompaniaBAL objCompanyBAL = new CLS_CompaniaBAL();
            lstBook.Add(objCompanyBAL.GetCompanyInfoBookStructure(m_AssemblyName));

            CLS_ReciboSAT_BAL objRecibobalSAT = new CLS_ReciboSAT_BAL();
            lstBook.Add(objRecibobalSAT.GetBookStructure(m_AssemblyName));

            LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_ReciboBAL objRecibobal = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_ReciboBAL();
            lstBook.Add(objRecibobal.GetBookStructure(m_AssemblyName));

            // Voucher type and origin books; fillDefaultDataSource later seeds default rows for
            // both classes.
            LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gTipoComprobante objTipoComprobanteBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gTipoComprobante();
            lstBook.Add(objTipoComprobanteBAL.GetBookStructure(m_AssemblyName));

            LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gOrigen objOrigenBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gOrigen();
            lstBook.Add(objOrigenBAL.GetBookStructure(m_AssemblyName));

            // Configuration and grouping books; fillDefaultDataSource also fills their tables with
            // defaults before the reports are built.
            CLS_GeneralConfig_BAL objConfigBAL = new CLS_GeneralConfig_BAL();
            lstBook.Add(objConfigBAL.GetBookStructure(m_AssemblyName));

            CLS_AgrupacionesSAT_BAL objAgrupacionesSATBAL = new CLS_AgrupacionesSAT_BAL();
            lstBook.Add(objAgrupacionesSATBAL.GetBookStructure(m_AssemblyName));

            LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_AgrupacionesBAL objAgrupacionesBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_AgrupacionesBAL();
            lstBook.Add(objAgrupacionesBAL.GetBookStructure(m_AssemblyName));

            CLS_GruposComprobantesSAT_BAL objGruposComprobantesSATBAL = new CLS_GruposComprobantesSAT_BAL();
            lstBook.Add(objGruposComprobantesSATBAL.GetBookStructure(m_AssemblyName));

            LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_GruposComprobantesBAL objGruposComprobantesBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_GruposComprobantesBAL();
            lstBook.Add(objGruposComprobantesBAL.GetBookStructure(m_AssemblyName));

            CLS_GruposNombresSAT_BAL objGruposNombresSATBAL = new CLS_GruposNombresSAT_BAL();
            lstBook.Add(objGruposNombresSATBAL.GetBookStructure(m_AssemblyName));

            LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_GruposNombresBAL objGruposBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_GruposNombresBAL();
            lstBook.Add(objGruposBAL.GetBookStructure(m_AssemblyName));

            // Client here is a type from an imported namespace. Its book comes from
            // GetClientsBookStructure.
            Client objClientBAL = new Client();
            lstBook.Add(objClientBAL.GetClientsBookStructure(m_AssemblyName));

            CLS_ProductBAL objProductBAL = new CLS_ProductBAL();
            lstBook.Add(objProductBAL.GetBookStructure(m_AssemblyName));

            CLS_SupplierBAL objSupplierBAL = new CLS_SupplierBAL();
            lstBook.Add(objSupplierBAL.GetBookStructure(m_AssemblyName));

            CLS_ProductSupplier objProductSuppplierBAL = new CLS_ProductSupplier();
            lstBook.Add(objProductSuppplierBAL.GetBookStructure(m_AssemblyName));

            CLS_EmployeeBAL objEmployee = new CLS_EmployeeBAL();
            lstBook.Add(objEmployee.GetEmployeeBookStructure(m_AssemblyName));

            CLS_ProductTrabajadorBAL objProductTrabajador = new CLS_ProductTrabajadorBAL();
            lstBook.Add(objProductTrabajador.GetBookStructure(m_AssemblyName));

            // Registry of downloaded vouchers, followed by the transferred-tax and withheld-tax
            // books.
            CLS_RegistroComprobantesDescargados_BAL objRegistroComprobantesBAL = new CLS_RegistroComprobantesDescargados_BAL();
            lstBook.Add(objRegistroComprobantesBAL.GetBookStructure(m_AssemblyName));

            CLS_ImpuestosTrasladosBAL objImpuestosTrasladosBAL = new CLS_ImpuestosTrasladosBAL();
            lstBook.Add(objImpuestosTrasladosBAL.GetBookStructure(m_AssemblyName));

            CLS_ImpuestosRetencionesBAL objImpuestosRetencionesBAL = new CLS_ImpuestosRetencionesBAL();
            lstBook.Add(objImpuestosRetencionesBAL.GetBookStructure(m_AssemblyName));

            CLS_SucursalBAL objSucursalBAl = new CLS_SucursalBAL();
            lstBook.Add(objSucursalBAl.GetSucursalesBookStructure(m_AssemblyName));

            CLS_SerieBAL objSerieBAl = new CLS_SerieBAL();
            lstBook.Add(objSerieBAl.GetSeriesBookStructure(m_AssemblyName));

            /*Restricciones*/
            CLS_UserSerieBAL objUserSerieBAL = new CLS_UserSerieBAL();
            // User-to-series and user-to-branch books come right after the series and branch books
            // they relate to.
            lstBook.Add(objUserSerieBAL.GetBookStructure(m_AssemblyName));

            CLS_UserSucursalBAL objUserSucursalBAL = new CLS_UserSucursalBAL();
            lstBook.Add(objUserSucursalBAL.GetBookStructure(m_AssemblyName));

            CLS_FielTemporal_BAL objFielTemporal_BAL = new CLS_FielTemporal_BAL();
            lstBook.Add(objFielTemporal_BAL.GetBookStructure(m_AssemblyName));

            // One business object yields six separate payment-complement books, from
            // GetBookStructure through GetBookStructure6. The list grows by six here, in that
            // order.
            CLS_ComplementosPagosSATBAL objConceptosPagosSATBAL = new CLS_ComplementosPagosSATBAL();
            lstBook.Add(objConceptosPagosSATBAL.GetBookStructure(m_AssemblyName));
            lstBook.Add(objConceptosPagosSATBAL.GetBookStructure2(m_AssemblyName));
            lstBook.Add(objConceptosPagosSATBAL.GetBookStructure3(m_AssemblyName));
            lstBook.Add(objConceptosPagosSATBAL.GetBookStructure4(m_AssemblyName));
            lstBook.Add(objConceptosPagosSATBAL.GetBookStructure5(m_AssemblyName));
            lstBook.Add(objConceptosPagosSATBAL.GetBookStructure6(m_AssemblyName));

            /*Resultado de proceso SAT*/
            CLS_ResultSATProcess_BAL objResultSATProcess_BAL = new CLS_ResultSATProcess_BAL();
            // Book for SAT process results. The SAT process tables themselves are created later by
            // CreateTablesSATProcess during ExecuteAssemblyBookStructure.
            lstBook.Add(objResultSATProcess_BAL.GetBookStructure(m_AssemblyName));

            /*eQRCode*/
            LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_QRCodeBAL objQRCodeBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_QRCodeBAL();
            // QR code book from the Guardata class. ExecuteAssemblyBookStructure alters its QR
            // field through a static call right after the base verification.
            lstBook.Add(objQRCodeBAL.GetBookStructure(m_AssemblyName));

            /*Complementos de Comercio Exterior-mercancia, mercancia, dueño de la mercancía*/
            CLS_ComercioExteriorSAT_BAL objComercioExteriorSAT = new CLS_ComercioExteriorSAT_BAL();
            // The foreign-trade complement contributes three books from one business object, added
            // as structures 1, 2 and 3.
            lstBook.Add(objComercioExteriorSAT.GetBookStructure(m_AssemblyName));
            lstBook.Add(objComercioExteriorSAT.GetBookStructure2(m_AssemblyName));
            lstBook.Add(objComercioExteriorSAT.GetBookStructure3(m_AssemblyName));

            /*Articulo 69*/
            CLS_Articulo69BAL objArticle69BAL = new CLS_Articulo69BAL();
            // Five article-69 books: the two article lists, the investigation status, and the
            // verification and status histories.
            lstBook.Add(objArticle69BAL.GetBookStructure(m_AssemblyName));
            CLS_Articulo69B_BAL objArticle69B_BAL = new CLS_Articulo69B_BAL();
            lstBook.Add(objArticle69B_BAL.GetBookStructure(m_AssemblyName));
            CLS_EstatusInvestigacionBAL objEstatusInvestigacionBAL = new CLS_EstatusInvestigacionBAL();
            lstBook.Add(objEstatusInvestigacionBAL.GetBookStructure(m_AssemblyName));
            CLS_HistorialVerificacionArticulo69BAL objHistotialesVerificacion = new CLS_HistorialVerificacionArticulo69BAL();
            lstBook.Add(objHistotialesVerificacion.GetBookStructure(m_AssemblyName));
            CLS_HistorialEstatusInvestigacionArticulo69BAL objHistotialesEstatus = new CLS_HistorialEstatusInvestigacionArticulo69BAL();
            lstBook.Add(objHistotialesEstatus.GetBookStructure(m_AssemblyName));

            // Request, verification, download and daily CFDI books for the web-service download
            // flow.
            CLS_Solicitud_BAL objSolicitud = new CLS_Solicitud_BAL();
            lstBook.Add(objSolicitud.GetBookStructure(m_AssemblyName));

            CLS_Verificacion_BAL objVerificacion = new CLS_Verificacion_BAL();
            lstBook.Add(objVerificacion.GetBookStructure(m_AssemblyName));

            CLS_Descarga_BAL objDescarga = new CLS_Descarga_BAL();
            lstBook.Add(objDescarga.GetBookStructure(m_AssemblyName));

            CLS_SatCfdiDiario_BAL objDiario = new CLS_SatCfdiDiario_BAL();
            lstBook.Add(objDiario.GetBookStructure(m_AssemblyName));
            
            // ERP configuration, ERP payments and ERP supplier books. fillDefaultDataSource seeds
            // the ERP configuration table.
            CLS_ConfigERP_BAL objConfigERPBAL = new CLS_ConfigERP_BAL();
            lstBook.Add(objConfigERPBAL.GetBookStructure(m_AssemblyName));
            
            CLS_PagosERP_BAL objPagosERPBAL = new CLS_PagosERP_BAL();
            lstBook.Add(objPagosERPBAL.GetBookStructure(m_AssemblyName));
            
            CLS_SupplierERP_BAL objSupplierERPBAL = new CLS_SupplierERP_BAL();
            lstBook.Add(objSupplierERPBAL.GetBookStructure(m_AssemblyName));

            /* Digitalizador */
            CLS_Digitalizador_BAL objDigitalizadorBAL = new CLS_Digitalizador_BAL();
            // Digitalizer, observations and import-configuration books.
            lstBook.Add(objDigitalizadorBAL.GetBookStructure(m_AssemblyName));

            CLS_gMaestraObservaciones_BAL objObservacionesBAL = new CLS_gMaestraObservaciones_BAL();
            lstBook.Add(objObservacionesBAL.GetBookStructure(m_AssemblyName));

            CLS_Conf_Import_SPBAL objConfImpSPBAL = new CLS_Conf_Import_SPBAL();
            lstBook.Add(objConfImpSPBAL.GetBookStructure(m_AssemblyName));

            /*Impuestos Productos (Integradores)*/
            CLS_ImpuestoProductoBAL objImpProdBal = new CLS_ImpuestoProductoBAL();
            lstBook.Add(objImpProdBal.GetBookStructure(m_AssemblyName));

            /* Pagos Conciliados */
            CLS_PagoConciliado_BAL objPagoConciliado_BAL = new CLS_PagoConciliado_BAL();
            // Reconciled payments book; its stored procedure is checked in
            // verifyDefaultStoredProcedures.
            lstBook.Add(objPagoConciliado_BAL.GetBookStructure(m_AssemblyName));

            /* Balanza de Comprobación */
            CLS_BalanzaComprobacion_BAL objBalanzaComprobacionBAL = new CLS_BalanzaComprobacion_BAL();

            /* Catalogo de Cuentas */
            CLS_CatalogoCuenta_BAL objCatalogoCuentaBAL = new CLS_CatalogoCuenta_BAL();

            // Returned without caching; each call rebuilds every entry.
            return lstBook;
        }

        /// <summary>
        /// Runs the whole verification inside one set of connections and transactions. Nothing is
        /// committed until CloseWithCommit after the last step. Any exception from any step is
        /// caught, triggers CloseWithRollBack and is rethrown with the method name as prefix.
        /// Returns the base class's result, or 0 when no connection came up; in that case no step
        /// runs and nothing is thrown.
        /// </summary>
        public override int ExecuteAssemblyBookStructure()
        {
            CLS_CHKConnections CHKConnections = new CLS_CHKConnections();
            // Stays 0 unless the verification block runs, so a 0 return may mean no connection was
            // available.
            int Success = 0;
            try
            {
                // Must run before the check below, which inspects the properties this call fills.
                CHKConnections.StartConnectionsAndTransactions();

                // Reflection over every public property of CHKConnections: Verified is true when
                // at least one property holds a non-null value. Example: if all properties are
                // still null after the start call, All(...) returns true, Verified becomes false,
                // and the method skips every step and returns 0.
                Boolean Verified = !CHKConnections.GetType().GetProperties().All(p => p.GetValue(CHKConnections) == null);

                if (Verified)
                {
                    // Assigned to the static SqlHelper field before any step runs. The catch block
                    // tests this same static field before rolling back.
                    SqlHelper.CHKConnections = CHKConnections;
                    // Opens the DevExpress wait form whose text later steps change with
                    // SetWaitFormDescription. CreaIndicesATablas opens it again and closes it in
                    // its finally block, which is why the messages after that step test
                    // IsSplashFormVisible first.
                    SplashScreenManager.ShowForm(new Form(), typeof(WaitForm1), true, true, false);
                    SplashScreenManager.Default.SetWaitFormDescription("Verificando estructuras...");

                    // The base verification runs before any fill, alter or index step, and its
                    // return value becomes this method's result.
                    Success = base.ExecuteAssemblyBookStructure();
                    // Static call that alters the QR code field; it comes directly after the base
                    // verification and before any default data is written.
                    LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_QRCodeBAL.AlterTableFieldQRCode();
                    // Default rows go in first, then print formats and reports, subsets,
                    // integrators, stored procedures and functions, all in this fixed order.
                    fillDefaultDataSource();
                    verifyDefaultReport();
                    // Subsets come before integrators; verifyDefaultIntegrador attaches buttons to
                    // subsets and integrators it resolves itself.
                    verifyDefaultSubsets();
                    verifyDefaultIntegrador();
                    verifyDefaultStoredProcedures();
                    verifyDefaultFunctions();

                    // SAT process tables are created after the stored procedures and functions
                    // have been verified.
                    CLS_SATProcess_BAL objSatProcessBAL = new CLS_SATProcess_BAL();
                    objSatProcessBAL.CreateTablesSATProcess();

                    /* Alterar gMaestraSAT con campos extras (Column fields) */
                    CLS_gMaestraSAT_BAL objSATBAL = new CLS_gMaestraSAT_BAL();
                    // Extra columns are added to both the SAT and the Guardata maestra, then to
                    // both bitácoras, each through its own business object.
                    objSATBAL.AltergMaestra();
                    LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gMaestraBAL objGBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gMaestraBAL();
                    objGBAL.AltergMaestra();

                    CLS_Bitacora_BAL objSATBitacoraBAL = new CLS_Bitacora_BAL();
                    objSATBitacoraBAL.AltergBitacora();

                    LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_BitacoraBAL objBitacoraBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_BitacoraBAL();
                    objBitacoraBAL.AltergBitacora();

                    // Reopens the wait form if an earlier step closed it, so the description set
                    // on the next line can be seen.
                    if (SplashScreenManager.Default.IsSplashFormVisible == false) SplashScreenManager.Default.ShowWaitForm();
                    if (SplashScreenManager.Default.IsSplashFormVisible == true) SplashScreenManager.Default.SetWaitFormDescription("Alterando gComprobanteENC...");
                    /* Alterar gComprobanteENC con campos extras (Column fields) */
                    CLS_gComproanteSAT_BAL objSATcomprobanteBAL = new CLS_gComproanteSAT_BAL();
                    // Extra columns for gComprobanteENC are added before CreaIndicesATablas runs.
                    objSATcomprobanteBAL.AltergComprobanteENC();

                    /* Crear Índices en Tablas */
                    CreaIndicesATablas();

                    CLS_EstatusInvestigacionBAL objEstatusInvestigacionBAL = new CLS_EstatusInvestigacionBAL();
                    // Default values are installed for the investigation status and then for its
                    // history, after indexing.
                    objEstatusInvestigacionBAL.InstallDefaultValues();

                    CLS_HistorialEstatusInvestigacionArticulo69BAL objHistorialEstatusInvestigacion = new CLS_HistorialEstatusInvestigacionArticulo69BAL();
                    objHistorialEstatusInvestigacion.InstallDefaultValues();

                    // Set only if a form is still visible. Once CreaIndicesATablas has closed the
                    // wait form, this message is skipped.
                    if (SplashScreenManager.Default.IsSplashFormVisible == true) SplashScreenManager.Default.SetWaitFormDescription("Verificando el menú...");

                    // The menu is built before the ribbon and before SetMenuOptionInClientConfig.
                    // The ribbon lists strings that match captions created here, and
                    // SetMenuOptionInClientConfig looks for the Procesos Iniciales option that
                    // this step creates.
                    verifyAuditaNETMenu();

                    verifyAuditaNETRibbon();

                    /* Install background image on client computer */
                    InstallBackgroundImage();

                    LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_PermissionBAL objPermissionBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_PermissionBAL();
                    // Permissions are verified after menu and ribbon exist. Next,
                    // FixIEBrowserEmulator writes a value in the current user's registry.
                    objPermissionBAL.VerifyAuditaNetPermissions();
                    FixIEBrowserEmulator();

                    CLS_Verificacion_BAL objDescargas = new CLS_Verificacion_BAL();
                    // Field alterations for the download verification tables run before the wait
                    // form is closed.
                    objDescargas.AlterFieldsBySQL();
 
                    // Closes the wait form before the final steps; SetMenuOptionInClientConfig and
                    // the mail template steps run with no progress message.
                    if (SplashScreenManager.Default != null && SplashScreenManager.Default.IsSplashFormVisible == true) SplashScreenManager.CloseForm();

                    // Must follow verifyAuditaNETMenu, which creates the LISTA option this call
                    // searches for. If that option is not found, the client configuration is left
                    // as it is.
                    SetMenuOptionInClientConfig();

                    CLS_GeneralConfig_BAL obj = new CLS_GeneralConfig_BAL();
                    // Passes true on every verification run, not only on first installation.
                    obj.UpdateFieldVisualizarResumen(true);

                    CLS_Articulo69BAL objArticle69 = new CLS_Articulo69BAL();
                    // Mail templates are verified for both article-69 classes. The same two
                    // objects then create the investigation templates.
                    objArticle69.VerifyMailTemplate();

                    CLS_Articulo69B_BAL objArticle69B = new CLS_Articulo69B_BAL();
                    objArticle69B.VerifyMailTemplate();

                    //Investigations
                    objArticle69.GetOrCreateTemplateArticulo69();
                    objArticle69B.GetOrCreateTemplateArticulo69B();

                    // The only commit point, reached only when every step above has returned
                    // without throwing.
                    CHKConnections.CloseWithCommit();
                }
            }
            catch (Exception ex)
            {
                // The rollback depends on the static SqlHelper.CHKConnections being set. When the
                // exception comes from StartConnectionsAndTransactions or the reflection check,
                // this call has not yet assigned that field.
                if (SqlHelper.CHKConnections != null)
                    CHKConnections.CloseWithRollBack();

                // The new exception carries the message text prefixed with this method's name.
                // Example: a failure in CreateOrUpdateInitialTaskList reached through
                // verifyAuditaNETMenu surfaces as 'ExecuteAssemblyBookStructure:
                // CreateOrUpdateInitialTaskList: <message>', because verifyAuditaNETMenu passes
                // the message on without adding its own prefix.
                throw new Exception(String.Format("ExecuteAssemblyBookStructure: {0}", ex.Message));
            }
            return Success;
        }

        /// <summary>
        /// Creates or fetches the default subsets, each through its own business object. Steps that
        /// attach buttons use the Id returned by the creating call in the same statement or right
        /// after it.
        /// </summary>
        private void verifyDefaultSubsets() 
        {
            CLS_Bitacora_BAL objBitacoraSATBAL = new CLS_Bitacora_BAL();
            // The mode is cast to int. The SAT bitácora gets the Satelite mode, and the Guardata
            // bitácora below gets the Empresa mode.
            objBitacoraSATBAL.GetOrCreateBitacoraSubset((int)Knowledge.eBitacoraMode.Satelite);

            LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_BitacoraBAL objBitacoraBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_BitacoraBAL();
            objBitacoraBAL.GetOrCreateBitacoraSubset((int)Knowledge.eBitacoraMode.Empresa);

            LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_AdditionalComponentsBAL.eProductSupplier integradorProductSupplierBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_AdditionalComponentsBAL.eProductSupplier();
            // Default subsets for the product-supplier, product, product-worker and worker
            // integrators, each from its own nested component class.
            integradorProductSupplierBAL.GetOrCreateDefaultSubset();

            LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_AdditionalComponentsBAL.eProduct integradorProductBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_AdditionalComponentsBAL.eProduct();
            integradorProductBAL.GetOrCreateDefaultSubset();

            LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_AdditionalComponentsBAL.eProductTrabajador integradorProductTrabajadorBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_AdditionalComponentsBAL.eProductTrabajador();
            integradorProductTrabajadorBAL.GetOrCreateDefaultSubset();

            LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_AdditionalComponentsBAL.eTrabajador integradorTrabajadorBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_AdditionalComponentsBAL.eTrabajador();
            integradorTrabajadorBAL.GetOrCreateDefaultSubset();


            CLS_EmployeeBAL eEmployeeBAL = new CLS_EmployeeBAL();
            // Default employee subset. verifyDefaultIntegrador later reads a subset by the code
            // eSubconjuntoEmployee and uses its Id directly.
            eEmployeeBAL.GetOrCreateDefaultSubset();

            CLS_RecepcionPagosBAL objRecepPagosBAL = new CLS_RecepcionPagosBAL();
            // The same method is called twice, with the literal 'Proveedores' and then 'Clientes',
            // to get two separate subsets. Both results are kept because their Ids receive buttons
            // below.
            CLS_SubsetInfo SubPagosProv = objRecepPagosBAL.GetOrCreateSubsetGenericPagosProveedoresClientes((Int32)LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eSubsetMode.Subset, "Proveedores");
            CLS_SubsetInfo SubPagosCli = objRecepPagosBAL.GetOrCreateSubsetGenericPagosProveedoresClientes((Int32)LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eSubsetMode.Subset, "Clientes");

            // Buttons are attached only after both subsets exist, each by its returned Id and with
            // the same Subset mode used to create it.
            objRecepPagosBAL.AddBotonesVisualesToSubsetPagosProveedoresClientes(SubPagosProv.Id, (Int32)LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eSubsetMode.Subset);
            objRecepPagosBAL.AddBotonesVisualesToSubsetPagosProveedoresClientes(SubPagosCli.Id, (Int32)LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eSubsetMode.Subset);

            CLS_EmployeeSAT_BAL gTrabBAL = new CLS_EmployeeSAT_BAL();
            // The payroll-by-worker subset is resolved and its Id passed straight to
            // addButontoSubset in one statement.
            gTrabBAL.addButontoSubset(gTrabBAL.GetOrCreateDefaultSubsetNominaXTrabajador().Id);

            CLS_ResultSATProcess_BAL objresultSATBAL = new CLS_ResultSATProcess_BAL();
            // SAT process result subset, created last.
            objresultSATBAL.GetOrCreateDefaultSubset();
        }

        /// <summary>
        /// Sets up the supplier and client views and subsets with their buttons, then the
        /// integrator buttons, the employee integrator, and finally the product-client and
        /// product-supplier subsets. Each button call invokes GetOrCreateDefaultIntegrador again to
        /// get the integrator Id instead of keeping it in a variable, so the supplier and client
        /// integrators are resolved four times each.
        /// </summary>
        private void verifyDefaultIntegrador() 
        {
            /*Crear Proveedores*/
            CLS_Proveedores_BAL providerBAL = new CLS_Proveedores_BAL();
            providerBAL.getOrCreateDefaultView();
            // The result of createDefaultSubset is used only for its Id, which receives the
            // button.
            providerBAL.addButontoSubset(providerBAL.createDefaultSubset().Id);

            /*Crear Clientes*/
            CLS_Clientes_BAL clientBAL = new CLS_Clientes_BAL();
            clientBAL.getOrCreateDefaultView();
            clientBAL.addButontoSubset(clientBAL.createDefaultSubset().Id);


            LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_AdditionalComponentsBAL.eSupplier Supplier = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_AdditionalComponentsBAL.eSupplier();
            // Four button calls, each given the supplier integrator's Id; the client integrator
            // below follows the same pattern.
            providerBAL.addButon2Integrador(Supplier.GetOrCreateDefaultIntegrador().Id);
            providerBAL.addButon2IntegradorDetalle(Supplier.GetOrCreateDefaultIntegrador().Id);

            providerBAL.addProductsSupplierButon2Integrador(Supplier.GetOrCreateDefaultIntegrador().Id);
            providerBAL.addProductsSupplierButon2IntegradorDetalle(Supplier.GetOrCreateDefaultIntegrador().Id);

            LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_AdditionalComponentsBAL.eClient Client = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_AdditionalComponentsBAL.eClient();
            clientBAL.addButon2Integrador(Client.GetOrCreateDefaultIntegrador().Id);
            clientBAL.addButon2IntegradorDetalle(Client.GetOrCreateDefaultIntegrador().Id);

            clientBAL.addProductsClientButon2Integrador(Client.GetOrCreateDefaultIntegrador().Id);
            clientBAL.addProductsClientButon2IntegradorDetalle(Client.GetOrCreateDefaultIntegrador().Id);

            CLS_EmployeeSAT_BAL gTrabBAL = new CLS_EmployeeSAT_BAL();
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks.CLS_IntegradorConfigInfo integrador = gTrabBAL.GetOrCreateDefaultIntegrador();
            // Employee buttons are added only when an integrator came back. The subset is looked
            // up by the code eSubconjuntoEmployee and its Id is read at once, so that subset has
            // to exist at this point.
            if (integrador != null)
            {
                gTrabBAL.AddButtonNominaToSubset(new CLS_SubSet().GetSubSetConfiguration("eSubconjuntoEmployee").Id);
                gTrabBAL.AddButtonEmployeeToIntegrador(integrador.Id);
            }

            // Product subsets for clients and suppliers are requested last, after all integrator
            // buttons.
            clientBAL.getOrCreateProductClientSubset();
            providerBAL.getOrCreateProductSupplierSubset();
        }

        /// <summary>
        /// Seeds default rows for origin, voucher type, SAT and Guardata groupings, general
        /// configuration, printed-paper configuration and ERP configuration. It runs right after
        /// the base verification and the QR field change, before verifyDefaultReport.
        /// </summary>
        private void fillDefaultDataSource()
        {
            /* Llenar tabla gOrigen con defaults */
            LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gOrigen objOrigenBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gOrigen();
            objOrigenBAL.FillDefaulDataBase();
            
            /* Llenar tabla gTipoComprobante con defaults */
            LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gTipoComprobante objTipoComprobanteBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gTipoComprobante();
            objTipoComprobanteBAL.FillDefaulDataBase();

            /* Llenar tabla AgrupacionesSAT con defaults */
            CLS_AgrupacionesSAT_BAL objAgrupacionesSATBAL = new CLS_AgrupacionesSAT_BAL();
            // The SAT groupings are filled before the Guardata groupings, each by its own business
            // object.
            objAgrupacionesSATBAL.FillDefaulDataBase();

            /* Llenar tabla Agrupaciones con defaults */
            LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_AgrupacionesBAL objAgrupacionesBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_AgrupacionesBAL();
            objAgrupacionesBAL.FillDefaulDataBase();

            /* Llenar tabla Configuración con defaults */
            CLS_GeneralConfig_BAL objConfigBAL = new CLS_GeneralConfig_BAL();
            objConfigBAL.FillDefaultDAtabase();

            /* Llenar tabla configuracion de la hoja impresa */
            CLS_ConfPaper_BAL objConfPaperBAL = new CLS_ConfPaper_BAL();
            // Defaults for the printed-page configuration and then for the ERP integration
            // configuration.
            objConfPaperBAL.FillDefaultDAtabase();
            
            /* Llenar tabla configuracion de la integracion con el ERP */
            CLS_ConfigERP_BAL objConfigERPBAL = new CLS_ConfigERP_BAL();
            objConfigERPBAL.FillDefaultDatabase();
        }

        /// <summary>
        /// Builds the module's menu tree under a root item captioned with m_AssemblyName.
        /// Configuración holds Inicializa Sistema and Configuración Básica; Operación holds Diaria
        /// with its Descarga Masiva WS branch; Reportes holds Pagos and Nómina; Procesos is the
        /// last branch. Every node goes through the local CreateMenuItem or CreateMenuOption
        /// wrappers, which return the Id of an existing entry with the same caption instead of
        /// creating one. The returned Ids become the parents of the next level. The method ends
        /// with RepairMenu, and any exception is rethrown carrying only its message.
        /// </summary>
        private void verifyAuditaNETMenu()
        {
            try
            {
                /* Create or Update in MENU database */
                CLS_MenuInfo Menu = new CLS_MenuInfo();
                // Template for the single lookup done up front, with ParentId 0 and this module's
                // ProgramCode. The list it returns is never refreshed, so an entry created during
                // this run is invisible to later duplicate checks in the same run.
                Menu.ParentId = 0;
                Menu.ProgramCode = m_AssemblyName;

                CLS_MENU objMenu = new CLS_MENU();
                List<CLS_MenuInfo> menus = objMenu.FindBy(Menu);
                CLS_Book objBook = new CLS_Book();
                CLS_SubSet objSubSet = new CLS_SubSet();
                CLS_IntegradorConfigBAL objIntConfigBAL = new CLS_IntegradorConfigBAL();
                // Looked up by the code eIntegradorEmployee. Its Id is read without a check when
                // the Trabajadores option is built, so a null result ends the method with an
                // exception.
                CLS_IntegradorConfigInfo integradorEmployee = objIntConfigBAL.GetEntityObject("eIntegradorEmployee");

                int AuditaMenu;
                int ConfigurationMenu;
                int GetIdAuditaMenu;
                int GetIdConfigMenu;

                #region Configuración
                {

                    // Root item with parent 0. Its Id, new or found, is the parent of
                    // Configuración, Operación, Reportes and Procesos.
                    AuditaMenu = CreateMenuItem(objMenu, menus, 0, m_AssemblyName, "", m_AssemblyName);
                    ConfigurationMenu = CreateMenuItem(objMenu, menus, AuditaMenu, "Configuración", "", m_AssemblyName);

                    // Duplicate checks match captions across the whole list, whatever the parent.
                    // Example: on a run where the list already holds 'Datos de la Empresa', the
                    // option here and the one under Configuración Básica both resolve to that
                    // existing Id, and neither is created again.
                    GetIdAuditaMenu = CreateMenuItem(objMenu, menus, ConfigurationMenu, "Inicializa Sistema", "", m_AssemblyName);
                    // EXE options store the executable name and a parameter string as written. The
                    // icon is the embedded resource converted to PNG bytes, and this conversion
                    // runs before the duplicate check, for every option on every run.
                    GetIdConfigMenu = CreateMenuOption(objMenu, menus, GetIdAuditaMenu, "Configuración General", "", "EXE", String.Format("{0}", m_DefaultGuardataExe), "&USR &PASS ANAD", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Configuration_Wizard, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, GetIdAuditaMenu, "Datos de la Empresa", "", "EXE", String.Format("{0}", m_DefaultGuardataExe), "&USR &PASS ANAC", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Company_icon2, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, GetIdAuditaMenu, "Catalogo de Clasificaciones SAT", "", "EXE", String.Format("{0}", m_DefaultGuardataExe), "&USR &PASS ANCH", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.content_tree_icon, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);

                    int GetIdConfigMenu2 = CreateMenuItem(objMenu, menus, ConfigurationMenu, "Configuración Básica", "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, GetIdConfigMenu2, "Datos de la Empresa", "", "EXE", String.Format("{0}", m_DefaultGuardataExe), "&USR &PASS ANAC", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Company_icon2, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, GetIdConfigMenu2, "Clientes", "", "EXE", String.Format("{0}", m_DefaultGuardataExe), "&USR &PASS ANAM", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Group, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, GetIdConfigMenu2, "Proveedores", "", "EXE", String.Format("{0}", m_DefaultGuardataExe), "&USR &PASS ANAK", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Group, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, GetIdConfigMenu2, "Productos", "", "EXE", String.Format("{0}", m_DefaultGuardataExe), "&USR &PASS ANAN", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Order, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, GetIdConfigMenu2, "Prod-Proveedores", "", "EXE", String.Format("{0}", m_DefaultGuardataExe), "&USR &PASS ANAÑ", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Order, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    // INTEGRADOR option: the target is the integrator code, and the parameter
                    // string ends with the integrator's numeric Id instead of a letter code.
                    // Example: an integrator Id of 12 gives '&USR &PASS 12'.
                    CreateMenuOption(objMenu, menus, GetIdConfigMenu2, "Trabajadores", "", "INTEGRADOR", "eIntegradorEmployee", String.Format("&USR &PASS {0}", integradorEmployee.Id.ToString()), CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Group, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, GetIdConfigMenu2, "Per-Ded-Trabajador", "", "EXE", String.Format("{0}", m_DefaultGuardataExe), "&USR &PASS ANAO", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Order, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, GetIdConfigMenu2, "Configuración FIEL", "", "EXE", String.Format("{0}", m_DefaultGuardataExe), "&USR &PASS ANBF", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Company_icon2, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                }
                #endregion

                #region Operación
                {
                    int OperationMenu = CreateMenuItem(objMenu, menus, AuditaMenu, "Operación", "", m_AssemblyName);
                    #region Opciones de Operación
                    int DailyMenu = CreateMenuItem(objMenu, menus, OperationMenu, "Diaria", "", m_AssemblyName);
                    // Operación > Diaria options. All of them run m_DefaultGuardataExe except
                    // Importación de Comprobantes Empresa, which runs Guardata.exe.
                    CreateMenuOption(objMenu, menus, DailyMenu, "Importación de xml SAT", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANAA", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.browser, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, DailyMenu, "Importación <2000 SAT", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANBL", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Globe_Download_icon, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, DailyMenu, "Importación de Comprobantes Empresa", "", "EXE", "Guardata.exe", "&USR &PASS GAB", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Globe_Download_icon, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, DailyMenu, "Comprobantes Importados SAT", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANAB", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Cloud, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    // The trailing numeric tokens in some parameter strings are stored as written.
                    // RepairMenu rewrites rows that carry a different string to this option's
                    // string.
                    CreateMenuOption(objMenu, menus, DailyMenu, "Nóminas Importadas SAT", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANFD 1", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Cloud, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, DailyMenu, "Comprobantes con pagos SAT", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANBR 1", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Cloud, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, DailyMenu, "Auditar", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANAI", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.pic_balance, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, DailyMenu, "Auditar Nómina", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANEJ", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.pic_balance, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, DailyMenu, "Bitácora", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANAF", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Bitacora, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, DailyMenu, "Bitácora Empresa", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANAJ", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Bitacora, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, DailyMenu, "Resumen de descargas", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANCA", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Bitacora, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, DailyMenu, "Complementos de Pagos Emitidos SAT", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANBY", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.stamp_up, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, DailyMenu, "Complementos de Pagos Recibidos SAT", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANBX", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.stamp_up, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, DailyMenu, "Comprobantes Cancelados SAT", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANCG 1", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Cancelled, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, DailyMenu, "Importación de Metadatos SAT", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANCS", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Globe_Download_icon, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, DailyMenu, "Verificación Cancelados SAT", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANBQ", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Cancelled, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    // Sub-branch of Diaria; the options below take the Id returned here as their
                    // parent.
                    int MassDownloadMenu = CreateMenuItem(objMenu, menus, DailyMenu, "Descarga Masiva WS", "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, MassDownloadMenu, "Envio de Solicitud", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANCM", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.if_application_get_35652, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, MassDownloadMenu, "Monitor de Solicitudes", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANCN 1 0", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.monitorSat, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, MassDownloadMenu, "Descarga e Importación", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANCO 1 0", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.ImportacionDescarga, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, MassDownloadMenu, "Descarga Solicitudes", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANDA 1 0 1 0", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.DownloadSmall, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    // Parameters are written only when an option is first created. For an existing
                    // caption the wrapper returns early, so editing this string, including its
                    // trailing space, changes nothing in databases where the option already
                    // exists.
                    CreateMenuOption(objMenu, menus, MassDownloadMenu, "Importación Solicitudes", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANDB 1 0 1 0 ", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Globe_Download_icon, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, MassDownloadMenu, "Análisis de Metadatos", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANCT", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.browser, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, MassDownloadMenu, "Fechas Analizadas", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANCU", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Tablita, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, MassDownloadMenu, "Historial de Solicitudes", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANCQ", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.HistoricalDownload, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, MassDownloadMenu, "Paquetes Descargados", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANCV", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Globe_Download_icon, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, MassDownloadMenu, "Monitor Multiempresa", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANCZ 1 0", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Multiempresa3, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, MassDownloadMenu, "Analisis Metadatos vs Descargados", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANDJ", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.DownloadSmall, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);

                    // Reportes hangs from the root, not from Operación, although it sits inside
                    // the Operación block. Pagos and Nómina are created as sub-items of Reportes.
                    var ReportsMenu = CreateMenuItem(objMenu, menus, AuditaMenu, "Reportes", "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, ReportsMenu, "Resumen Anual SAT", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANAG", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Chart, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, ReportsMenu, "Reporte Anual Cliente/Proveedor SAT", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANAR", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Reports_icon, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, ReportsMenu, "Reporte Clientes 80-20", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANAS", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Reports_icon, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, ReportsMenu, "Reporte Proveedores 80-20", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANAT", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Reports_icon, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, ReportsMenu, "Reporte Ventas Anual", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANAU", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Reports_icon, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, ReportsMenu, "Reporte Compras Anual", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANAV", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Reports_icon, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, ReportsMenu, "Reporte Ingresos vs. Egresos", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANAW", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Reports_icon, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, ReportsMenu, "Reporte Ventas por Producto 80-20", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANAX", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Reports_icon, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, ReportsMenu, "Reporte Compras por Producto 80-20", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANAY", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Reports_icon, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, ReportsMenu, "Reporte Anual de Productos SAT", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANBB", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Reports_icon, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    var PagosMenu = CreateMenuItem(objMenu, menus, ReportsMenu, "Pagos", "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, PagosMenu, "Resumen Anual de Pagos SAT", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANBS 1", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Chart, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    var NominasMenu = CreateMenuItem(objMenu, menus, ReportsMenu, "Nómina", "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, NominasMenu, "Recibos de Nóminas Duplicados SAT", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANBV", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Reports_icon, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, NominasMenu, "Recibos de Nóminas Excel SAT", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANBW", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Reports_icon, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    // Runs Guardata.exe rather than this module's executable, like the company
                    // import option under Diaria.
                    CreateMenuOption(objMenu, menus, ReportsMenu, "Reporte Comprobantes SAT", "", "EXE", "Guardata.exe", "&USR &PASS GBE 1", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Reports_icon, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);
                    CreateMenuOption(objMenu, menus, ReportsMenu, "Reporte Empresa vs SAT Anual", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANCX", CLS_Image.ConvertImageToByteArray(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources.Reports_icon, System.Drawing.Imaging.ImageFormat.Png), "", m_AssemblyName);


                    var ProcesosMenu = CreateMenuItem(objMenu, menus, AuditaMenu, "Procesos", "", m_AssemblyName);
                    // Created with a null icon.
                    CreateMenuOption(objMenu, menus, ProcesosMenu, "Verificación de tablas", "", "EXE", m_DefaultGuardataExe, "&USR &PASS ANAE", null, "", m_AssemblyName);
                    /*Crear o actualizar un sincronismo de tareas*/
                    int GetAllMenu = CreateMenuOption(objMenu, menus, ProcesosMenu, "Procesos Iniciales", "", "LISTA", CreateOrUpdateInitialTaskList(), null, "", m_AssemblyName);
                    #endregion
                }
                #endregion

                /* Reparar el Menú del Cliente */
                RepairMenu();

            }
            catch (Exception ex)
            {
                // Only the message is carried on, so ExecuteAssemblyBookStructure's prefix sits
                // directly on the failing step's own text.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Rewrites menu-file rows of this module whose parameter string is '&amp;USR &amp;PASS GAW
        /// 1', pointing them at AuditaNET.exe with '&amp;USR &amp;PASS ANFD 1', the string the
        /// Nóminas Importadas SAT option uses. Once a row is rewritten it no longer matches the
        /// WHERE clause, so repeated runs update no further rows.
        /// </summary>
        private void RepairMenu()
        {
            try
            {
                System.Text.StringBuilder strSQL = new System.Text.StringBuilder();
                strSQL.AppendLine("update dbDBFILE01 set PARAM01='&USR &PASS ANFD 1', ARCHIVO01='AuditaNET.exe' where PARAM01='&USR &PASS GAW 1' and ProgramCode='Auditanet'");
                // Runs against the Estuder connection string, not the book connection the index
                // steps use.
                SqlHelper.ExecuteNonQuery(strSQL.ToString(), CONFIG.EstuderConnectionString);
            }
            catch (Exception e)
            {
                throw new Exception(String.Format("RepairMenu: {0}", e.Message));
            }
        }

        /// <summary>
        /// Does nothing under the demo license serial. Otherwise it adds or finds the module page,
        /// fixes the program code of its groups and removes the groups named Básico and
        /// Configuración. It then fills six groups, at positions 0 to 5, passing the same list of
        /// names to RibbonAddItems and to RibbonRemoveMissingItems. Empty groups are removed last,
        /// after every group has been handled.
        /// </summary>
        private void verifyAuditaNETRibbon()
        {
            CLS_RibbonConfiguration objRibbon = new CLS_RibbonConfiguration();
            try
            {
                // Compared against a fixed demo serial; under that serial no ribbon page is
                // created or changed.
                if (LORVAVEX.PROCNASA.GLOBAL.CONFIG.LicenseSerial != "DEMO-0000-0000-0000")
                {
                    /* Agregar Página del Ribbon */
                    Int32 Page = objRibbon.RibbonAddPage(m_AssemblyName, m_AssemblyName);
                    // Group program codes are fixed before any obsolete group is cleaned or any
                    // new group is added.
                    objRibbon.RibbonFixGroupProgramCode(Page, m_AssemblyName);

                    objRibbon.RibbonCleanObsoleteGroup(Page, "Básico", m_AssemblyName);
                    objRibbon.RibbonCleanObsoleteGroup(Page, "Configuración", m_AssemblyName);

                    /* Importación */
                    Int32 groupImportaciones = objRibbon.RibbonAddGroup(Page, 0, "Importación", m_AssemblyName);
                    List<String> optionsImportaciones = new List<String>();
                    // These strings match captions created in verifyAuditaNETMenu, for example
                    // Envio de Solicitud from Descarga Masiva WS.
                    optionsImportaciones.Add("Importación <2000 SAT");
                    optionsImportaciones.Add("Envio de Solicitud");
                    optionsImportaciones.Add("Analisis Metadatos vs Descargados");
                    objRibbon.RibbonAddItems(groupImportaciones, optionsImportaciones, m_AssemblyName);
                    objRibbon.RibbonRemoveMissingItems(groupImportaciones, optionsImportaciones);

                    /* Consultas */
                    Int32 groupConsulta = objRibbon.RibbonAddGroup(Page, 1, "Consultas", m_AssemblyName);
                    List<String> optionsConsulta = new List<String>();
                    optionsConsulta.Add("Comprobantes Importados SAT");
                    optionsConsulta.Add("Historial de Solicitudes");
                    optionsConsulta.Add("Auditar");
                    objRibbon.RibbonAddItems(groupConsulta, optionsConsulta, m_AssemblyName);
                    objRibbon.RibbonRemoveMissingItems(groupConsulta, optionsConsulta);

                    /* Reportes */
                    Int32 groupReportes = objRibbon.RibbonAddGroup(Page, 2, "Reportes", m_AssemblyName);
                    List<String> optionsReportes = new List<String>();
                    optionsReportes.Add("Resumen Anual SAT");
                    objRibbon.RibbonAddItems(groupReportes, optionsReportes, m_AssemblyName);
                    objRibbon.RibbonRemoveMissingItems(groupReportes, optionsReportes);

                    /* Pagos */
                    Int32 groupPagos = objRibbon.RibbonAddGroup(Page, 3, "Pagos", m_AssemblyName);
                    List<String> optionsPagos = new List<String>();
                    optionsPagos.Add("Comprobantes con pagos SAT");
                    optionsPagos.Add("Resumen Anual de Pagos SAT");
                    objRibbon.RibbonAddItems(groupPagos, optionsPagos, m_AssemblyName);
                    objRibbon.RibbonRemoveMissingItems(groupPagos, optionsPagos);

                    /* Nómina */
                    Int32 groupNominas = objRibbon.RibbonAddGroup(Page, 4, "Nómina", m_AssemblyName);
                    List<String> optionsNominas = new List<String>();
                    optionsNominas.Add("Nóminas Importadas SAT");
                    objRibbon.RibbonAddItems(groupNominas, optionsNominas, m_AssemblyName);
                    objRibbon.RibbonRemoveMissingItems(groupNominas, optionsNominas);

                    /* Catalogos */
                    Int32 groupCatalogos = objRibbon.RibbonAddGroup(Page, 5, "Catálogos", m_AssemblyName);
                    List<String> optionsCatalogos = new List<String>();
                    optionsCatalogos.Add("Clientes");
                    optionsCatalogos.Add("Proveedores");
                    optionsCatalogos.Add("Trabajadores");
                    objRibbon.RibbonAddItems(groupCatalogos, optionsCatalogos, m_AssemblyName);
                    objRibbon.RibbonRemoveMissingItems(groupCatalogos, optionsCatalogos);

                    /*Remove Empty Groups*/
                    objRibbon.RibbonRemoveEmptyGroups(Page);
                }
            }
            catch (Exception e)
            {
                // Rethrown with the message only, so the caller's prefix applies directly.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Writes the embedded background PNG as auditanetBackground.png in the current working
        /// directory if no file exists there, then gives the path to the client configuration. An
        /// existing file is never overwritten, so whatever image is already at that path is the one
        /// installed. The return value is always true, and ExecuteAssemblyBookStructure ignores it.
        /// </summary>
        private bool InstallBackgroundImage()
        {
            string filePath = @"auditanetBackground.png";
            // Environment.CurrentDirectory is the process's working directory, which can differ
            // from the executable's folder depending on how the process was started.
            string currentPath = System.IO.Path.Combine(Environment.CurrentDirectory, filePath);

            if (System.IO.File.Exists(currentPath) == false)
            {
                Byte[] Picture = CLS_Image.ConvertImageToByteArray(Properties.Resources.auditanetBackground, System.Drawing.Imaging.ImageFormat.Png);

                CLS_FileAccess.WriteFile(currentPath, Picture);
            }

            // Checked again, so the path is registered only if a file is actually there after the
            // write attempt.
            if (System.IO.File.Exists(currentPath) == true)
            {
                CLS_ClientConfiguration clientConfiguration = new CLS_ClientConfiguration();
                clientConfiguration.InstallBackgroundImage(currentPath);
            }

            /* Return */
            return true;
        }

        /// <summary>
        /// Creates or verifies the print formats for SAT and Guardata vouchers and receipts, then
        /// the report definitions of CLS_Reports_BAL and the generic reports of the Guardata
        /// maestra class. One instance of each field-name class is created and passed to every
        /// generic report that takes it. The generic builders receive the Report mode cast to int.
        /// </summary>
        private void verifyDefaultReport()
        {
            CLS_gComproanteSAT_BAL objgComprobanteSATBAL = new CLS_gComproanteSAT_BAL();
            objgComprobanteSATBAL.GetOrCreateDefaultFormatPrint();

            LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gComprobanteBAL objgComprobanteBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gComprobanteBAL();
            objgComprobanteBAL.GetOrCreateDefaultFormatPrint();

            CLS_ReciboSAT_BAL objgReciboBALSAT = new CLS_ReciboSAT_BAL();
            objgReciboBALSAT.GetOrCreateDefaultFormatPrint();

            LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_ReciboBAL objgReciboBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_ReciboBAL();
            objgReciboBAL.GetOrCreateDefaultFormatPrint();

            CLS_Reports_BAL objgReportesBAL = new CLS_Reports_BAL();

            objgReportesBAL.getOrCreateReportProducts();
            // The products report is requested before the products cube.
            objgReportesBAL.CreateProductsCube();

            objgReportesBAL.GetOrCreateResumenMensual();
            objgReportesBAL.GetOrCreateResumenAnual();
            objgReportesBAL.GetOrCreateResumenAnualPagos();
            objgReportesBAL.GetOrCreateResumenAnualPagos2();
            objgReportesBAL.GetOrCreateReporteAuditoria();
            objgReportesBAL.getOrCreateReportComparativoClient();
            objgReportesBAL.getOrCreateReportComparativoSupplier();
            objgReportesBAL.GetOrCreateUpdatePaymentId();
            objgReportesBAL.GetOrCreateReporteAuditoria2();
            objgReportesBAL.GetOrCreateResumenMensualCancelados();

            LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gMaestraBAL objgMaestraReportsBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gMaestraBAL();
            objgMaestraReportsBAL.GetOrCreateGetGenericPayments((Int32)LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eReportMode.Report);
            // Field-name objects shared by all the generic report calls below; each call takes
            // only the ones it needs.
            LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.CLS_gMaestraSATFieldNames gmaestraSATFields = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.CLS_gMaestraSATFieldNames();
            LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.CLS_gComprobanteSATFieldNames gcomprobanteSATFields = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.CLS_gComprobanteSATFieldNames();
            LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.CLS_gComprobanteDetalleSATFieldNames gcomprobantedetalleSATFields = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.CLS_gComprobanteDetalleSATFieldNames();
            LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.CLS_RecbioSATFieldNames gReciboSATFields = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.CLS_RecbioSATFieldNames();
            LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Pagos.CLS_PagoSATFieldsName gPagoSATFields = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Pagos.CLS_PagoSATFieldsName();
            LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Pagos.CLS_DoctoRelacionadoSATFieldsName gDoctoRelacionadoSATFields = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Pagos.CLS_DoctoRelacionadoSATFieldsName();
            objgMaestraReportsBAL.GetOrCreateGetGenericRecibosDuplicados((Int32)LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eReportMode.Report, gmaestraSATFields, gcomprobanteSATFields, gReciboSATFields);
            objgMaestraReportsBAL.GetOrCreateGetGenericGetNominaExcel((Int32)LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eReportMode.Report, gmaestraSATFields, gcomprobanteSATFields, gReciboSATFields);
            // The same builder is called with 'Proveedores' and then 'Clientes' to produce two
            // reports. The FacturasPagos builder further down repeats this pattern.
            objgMaestraReportsBAL.GetOrCreateGenericPagosProveedoresClientes((Int32)LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eReportMode.Report, "Proveedores", gmaestraSATFields, gPagoSATFields, gDoctoRelacionadoSATFields);
            objgMaestraReportsBAL.GetOrCreateGenericPagosProveedoresClientes((Int32)LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eReportMode.Report, "Clientes", gmaestraSATFields, gPagoSATFields, gDoctoRelacionadoSATFields);
            objgMaestraReportsBAL.GerCreateGenericComprobantes((Int32)LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eReportMode.Report, gmaestraSATFields, gcomprobanteSATFields);

            // This auditing report from CLS_Reports_BAL is placed among the generic maestra
            // reports, after the payment and voucher builders.
            objgReportesBAL.GetOrCreateReporteAuditoria3();
            objgMaestraReportsBAL.GetOrCreateGetReporteFacturasDetallado((Int32)LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eReportMode.Report, gmaestraSATFields, gcomprobanteSATFields, gcomprobantedetalleSATFields);
            objgMaestraReportsBAL.GetOrCreateGetReporteFacturasResumen((Int32)LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eReportMode.Report, gmaestraSATFields, gcomprobanteSATFields);
            objgMaestraReportsBAL.GetOrCreateGetReporteGetVentasCliente_100((Int32)LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eReportMode.Report, gmaestraSATFields, gcomprobanteSATFields);
            objgMaestraReportsBAL.GetOrCreateGetReporteGetComprasProveedor_100((Int32)LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eReportMode.Report, gmaestraSATFields, gcomprobanteSATFields);
            objgMaestraReportsBAL.GetOrCreateGetReporteGetComprasProducto_100((Int32)LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eReportMode.Report, gmaestraSATFields, gcomprobanteSATFields, gcomprobantedetalleSATFields);
            objgMaestraReportsBAL.GetOrCreateGetReporteGetVentasProducto_100((Int32)LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eReportMode.Report, gmaestraSATFields);
            objgMaestraReportsBAL.GetOrCreateGetReporteGetFacturasDuplicadas((Int32)LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eReportMode.Report, gmaestraSATFields);

            objgMaestraReportsBAL.GetOrCreateGetReporteVentasAnualGeneric((Int32)LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eReportMode.Report, gmaestraSATFields, gcomprobanteSATFields);
            objgMaestraReportsBAL.GetOrCreateGetReporteComprasAnualGeneric((Int32)LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eReportMode.Report, gmaestraSATFields, gcomprobanteSATFields);
            objgMaestraReportsBAL.GetOrCreateReportVentasCliente8020Generic((Int32)LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eReportMode.Report, gmaestraSATFields);
            objgMaestraReportsBAL.GetOrCreateReportComprasProveedores8020Generic((Int32)LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eReportMode.Report, gmaestraSATFields, gcomprobanteSATFields);
            objgMaestraReportsBAL.GetOrCreateReportComprasProductos8020Generic((Int32)LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eReportMode.Report, gmaestraSATFields, gcomprobanteSATFields, gcomprobantedetalleSATFields);
            objgMaestraReportsBAL.GetOrCreateReportIngresosVsEgresosGeneric((Int32)LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eReportMode.Report);
            objgMaestraReportsBAL.GetOrCreateReportVentasProducto8020Generic((Int32)LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eReportMode.Report, gmaestraSATFields, gcomprobantedetalleSATFields);
            objgMaestraReportsBAL.GetOrCreateReportProductsAnual2Generic((Int32)LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eReportMode.Report, gmaestraSATFields, gcomprobanteSATFields, gcomprobantedetalleSATFields);
            objgMaestraReportsBAL.GetCreateClientSupplierCube((Int32)LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eReportMode.Report, gmaestraSATFields);
            objgMaestraReportsBAL.GetOrCreateReportDashBoardEmpresasVsSATAnual();
            objgMaestraReportsBAL.GetOrCreateGenericFacturasPagosProveedoresClientes((Int32)LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eReportMode.Report, "Proveedores", gmaestraSATFields, gPagoSATFields, gDoctoRelacionadoSATFields);
            objgMaestraReportsBAL.GetOrCreateGenericFacturasPagosProveedoresClientes((Int32)LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eReportMode.Report, "Clientes", gmaestraSATFields, gPagoSATFields, gDoctoRelacionadoSATFields);

            // Four more auditing and detailed reports from CLS_Reports_BAL close the sequence.
            objgReportesBAL.GetOrCreateReporteAuditoriaFenreVik();
            objgReportesBAL.GetOrCreateReporteComprobantesDetalladoSAT();
            objgReportesBAL.GetOrCreateReporteAuditoriaNomina();
            objgReportesBAL.GetOrCreateReporteAuditoriaConImpuestos();
        }

        private void verifyDashboards()
        {
            CLS_DashboardDefaultBAL objDashBAL = new CLS_DashboardDefaultBAL();
        }

        /// <summary>
        /// Verifies stored procedures for SAT and Guardata receipts, the report procedures, six ERP
        /// payment procedures and the reconciled-payments procedure. It runs after
        /// verifyDefaultIntegrador and before verifyDefaultFunctions.
        /// </summary>
        private void verifyDefaultStoredProcedures()
        {
            CLS_ReciboSAT_BAL objRecibobalSAT = new CLS_ReciboSAT_BAL();
            objRecibobalSAT.VerifyDefaultStored();

            LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_ReciboBAL objRecibobal = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_ReciboBAL();
            objRecibobal.VerifyDefaultStored();

            CLS_Reports_BAL objgReportesBAL = new CLS_Reports_BAL();
            objgReportesBAL.VerifyDefaultProcedures();

            CLS_PagosERP_BAL objgPagosERPBAL = new CLS_PagosERP_BAL();
            objgPagosERPBAL.VerifyDefaultStored();
            objgPagosERPBAL.VerifyStoredProcedureComparativa();
            objgPagosERPBAL.VerifyStoredProcedurePagosSAT();
            objgPagosERPBAL.VerifyStoredProcedurePagosERPNoEmitidos();
            objgPagosERPBAL.VerifyStoredProcedureResumidoAnualPagos();
            objgPagosERPBAL.VerifyStoredProcedureERPPagosEjecutivo();

            CLS_PagoConciliado_BAL objgPagosConciliadosBAL = new CLS_PagoConciliado_BAL();
            objgPagosConciliadosBAL.VerifyStoredProcedureConciliacionPagosSAT();
        }

        /// <summary>
        /// Verifies default SQL functions of the Guardata receipt and maestra classes; it is the
        /// last step before the SAT process tables are created.
        /// </summary>
        private void verifyDefaultFunctions()
        {
            LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_ReciboBAL objRecibobal = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_ReciboBAL();
            objRecibobal.VerifyDefaultFunctions();

            LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gMaestraBAL objGMaestraBAL = new LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gMaestraBAL();
            objGMaestraBAL.VerifyDefaultFunctions();
        }

        private void AltergMaestraSATNUM_DOCs()
        {
            try
            {
                SqlHelper.ExecuteDatatable(Properties.Resources.script_gMaestraSAT_NUM_DOCs, CONFIG.CONN_STRING_BOOK, 3600);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Under the current user's Internet Explorer FEATURE_BROWSER_EMULATION key, which sets the
        /// WebBrowser control's emulation mode per executable name, writes a DWORD value of 9000
        /// named after GetAssemblyName() plus '.exe'. Writing under HKEY_CURRENT_USER affects only
        /// the user running the verification. The result is always true and is ignored by the
        /// caller.
        /// </summary>
        private bool FixIEBrowserEmulator()
        {
            RegistryKey registryKey = Registry.CurrentUser;
            string programsSubKey = "SOFTWARE\\Microsoft\\Internet Explorer\\Main\\FeatureControl\\FEATURE_BROWSER_EMULATION";
            // The key is opened writable. When it is missing, CreateSubKey creates it along with
            // any missing parent keys.
            RegistryKey rk = registryKey.OpenSubKey(programsSubKey, true);

            if (rk == null) //Make sure the key exist
            {
                rk = registryKey.CreateSubKey(programsSubKey);
            }

            // The value name comes from the resource program name, not from m_DefaultGuardataExe,
            // and it has to equal the running executable's file name to take effect. An existing
            // value is overwritten with the same data on every run.
            rk.SetValue(string.Format("{0}.exe", this.GetAssemblyName()), 9000, RegistryValueKind.DWord);
            rk.Close();

            return true;
        }

        /// <summary>
        /// Creates indexes on the voucher, receipt, maestra and product tables, updating the wait
        /// form text before individual steps. It opens the wait form itself, so it also works when
        /// none is showing. Its finally block closes the wait form whether indexing succeeds or
        /// fails, which is why ExecuteAssemblyBookStructure checks visibility before later
        /// messages.
        /// </summary>
        private void CreaIndicesATablas()
        {
            try
            {
                /* Mostrar forma de splash */
                SplashScreenManager.ShowForm(new Form(), typeof(WaitForm1), true, true, false);

                /* Poner mensaje de espera */
                if (SplashScreenManager.Default != null)
                {
                    // Shows the wait form when it is not yet visible, so the description set next
                    // can be seen.
                    if (SplashScreenManager.Default.IsSplashFormVisible == false)
                        SplashScreenManager.Default.ShowWaitForm();


                    SplashScreenManager.Default.SetWaitFormDescription("Creando los índices para las tablas...");
                }
                /*Indice en la tabla gComprobantes*/
                CLS_gComproanteSAT_BAL objIndicesBAL = new CLS_gComproanteSAT_BAL();
                // Voucher indexes first: the maestra id index, then the related-CFDI index.
                objIndicesBAL.CreateIdgMaestraIndex();
                if (SplashScreenManager.Default != null && SplashScreenManager.Default.IsSplashFormVisible == true) SplashScreenManager.Default.SetWaitFormDescription("Creando indice relacion NC...");
                objIndicesBAL.CreateIndexComprobanteCFDIRelacionado();

                /*Índice en la tabla gRecibo para las relaciones de la parte derecha*/
                CLS_ReciboSAT_BAL objIndicesNominasBal = new CLS_ReciboSAT_BAL();
                // Receipt indexes on the voucher id and on the payroll key.
                objIndicesNominasBal.CreateIdComprobanteIndex();
                objIndicesNominasBal.CreateClaveNominaIndex();

                /*Índice para Resumen Anual*/
                CLS_gMaestraSAT_BAL objIndicesgMaestraBALSAT = new CLS_gMaestraSAT_BAL();

                // The year-month-origin index is created before the annual summary, imported
                // vouchers and vouchers-with-payment indexes.
                objIndicesgMaestraBALSAT.CreateAnioMesOrigenIndex();

                if (SplashScreenManager.Default != null && SplashScreenManager.Default.IsSplashFormVisible == true) SplashScreenManager.Default.SetWaitFormDescription("Creando el índice para Resumen Anual...");
                objIndicesgMaestraBALSAT.CreateResumenAnualIndex();

                if (SplashScreenManager.Default != null && SplashScreenManager.Default.IsSplashFormVisible == true) SplashScreenManager.Default.SetWaitFormDescription("Creando el índice para Comprobantes Importados...");
                objIndicesgMaestraBALSAT.CreateComprobantesImportadosIndex();

                if (SplashScreenManager.Default != null && SplashScreenManager.Default.IsSplashFormVisible == true) SplashScreenManager.Default.SetWaitFormDescription("Creando el índice para Comprobantes Con Pago...");
                objIndicesgMaestraBALSAT.CreateComprobantesConPagoIndex();

                /*Índice para productos*/
                CLS_ProductBAL objProductoBAL = new CLS_ProductBAL();
                if (SplashScreenManager.Default != null && SplashScreenManager.Default.IsSplashFormVisible == true) SplashScreenManager.Default.SetWaitFormDescription("Creando el índice para Productos...");
                // Unlike the other index calls, this one is given the book connection string
                // explicitly.
                objProductoBAL.CreateIndexProductosNUM_DOCAndClave(CONFIG.CONN_STRING_BOOK);
            }
            catch (Exception e)
            {
                // Rethrows to ExecuteAssemblyBookStructure, whose catch rolls back the
                // transaction.
                throw e;
            }
            finally
            {
                // Runs on success and failure alike, and closes the wait form only when it is
                // visible.
                if (SplashScreenManager.Default != null && SplashScreenManager.Default.IsSplashFormVisible == true) SplashScreenManager.Default.CloseWaitForm();
            }
        }

        /* Crear o actualizar un sincronismo de tareas */
        private Int32 CreateOrUpdateInitialTaskList()
        {
            // Loads the task list with code InitialProcesses, or starts a new one, and resets its
            // name, description and silent mode. It can add two items: one mirroring the menu
            // option the client configuration points to, and one that launches
            // m_DefaultGuardataExe with fixed parameters. Returns the saved Id, or the existing Id
            // when nothing changed. Any failure is rethrown with the method name as prefix.
            try
            {
                CLS_TaskList objTaskList = new CLS_TaskList();
                CLS_TaskListInfo TaskListInfo = new CLS_TaskListInfo() { Code = "InitialProcesses" };
                // The lookup is by code only. The first match is reloaded through the Id
                // constructor and becomes the list that is updated.
                List<CLS_TaskListInfo> lstTaskList = objTaskList.FindBy(TaskListInfo);

                if (lstTaskList != null && lstTaskList.Count > 0)
                    objTaskList = new CLS_TaskList(lstTaskList[0].Id);

                // A list with no details gets an empty one, so the Find and Add calls below never
                // work on null.
                if (objTaskList.ListDetail == null)
                    objTaskList.ListDetail = new List<CLS_TaskItemInfo>();

                // Name, description and silent mode are overwritten on every run, but they do not
                // set SaveNeeded. An existing list whose items are unchanged therefore keeps its
                // stored text.
                objTaskList.Code = TaskListInfo.Code;
                objTaskList.Name = "Procesos Iniciales";
                objTaskList.Description = "Lista de procesos que serán ejecutados al inicializar Minetra.";
                objTaskList.IsSilenceMode = true;

                Boolean SaveNeeded = false;

                CLS_ClientConfiguration objClientConfiguration = new CLS_ClientConfiguration();
                // Id of the menu option the client configuration currently points to; 0 or less
                // means none is set, and the first item is skipped.
                Int32 OptionTypeInEstuderId = objClientConfiguration.GetOptionType();

                CLS_OptionType objOptionType = new CLS_OptionType();
                Int32 ProgramTypeInEstuderId = objOptionType.GetId("EXE");

                if (OptionTypeInEstuderId > 0)
                {
                    CLS_TaskItemInfo TaskItemInfo = new CLS_TaskItemInfo();

                    CLS_MENU_FILE objMenu = new CLS_MENU_FILE();
                    CLS_MenuOptionInfo EstuderConfigMenu = objMenu.GetMenuOption(OptionTypeInEstuderId);

                    TaskItemInfo = new CLS_TaskItemInfo();
                    TaskItemInfo.ItemTypeId = EstuderConfigMenu.ItemType;
                    // For EXE options the item takes the option's Parameters and FileFullPath; for
                    // any other type it takes LongDescription and ShortDescription. Example: if
                    // the configuration points at the Auditar option, ItemParam becomes '&USR
                    // &PASS ANAI' and ItemDescription becomes that option's file path.
                    TaskItemInfo.ItemParam = TaskItemInfo.ItemTypeId == ProgramTypeInEstuderId ? EstuderConfigMenu.Parameters : EstuderConfigMenu.LongDescription;
                    TaskItemInfo.ItemDescription = TaskItemInfo.ItemTypeId == ProgramTypeInEstuderId ? EstuderConfigMenu.FileFullPath : EstuderConfigMenu.ShortDescription;

                    Int32 TaskListTypeId = objOptionType.GetId("LISTA");
                    // Keeps the list from containing itself. The item is added only when its
                    // description differs from the list name, its parameter differs from the list
                    // Id and its type is not LISTA. Example: once SetMenuOptionInClientConfig has
                    // pointed the configuration at the Procesos Iniciales LISTA option, that
                    // option's ShortDescription equals the list name and its type is LISTA, so
                    // nothing is added.
                    if (TaskItemInfo.ItemDescription.Trim() != objTaskList.Name.Trim() && TaskItemInfo.ItemParam.Trim() != objTaskList.Id.ToString() && TaskItemInfo.ItemTypeId != TaskListTypeId)
                    {
                        // The duplicate test compares type, parameter and description together. A
                        // change in any one of them adds a new item and leaves the old one in
                        // place.
                        CLS_TaskItemInfo TaskItemFound = objTaskList.ListDetail.Find(x => x.ItemTypeId == TaskItemInfo.ItemTypeId && x.ItemParam == TaskItemInfo.ItemParam && x.ItemDescription == TaskItemInfo.ItemDescription);
                        if (TaskItemFound == null)
                        {
                            objTaskList.ListDetail.Add(TaskItemInfo);
                            SaveNeeded = true;
                        }
                    }
                }

                // Fixed second item; it is added only if no item with the same type, parameter and
                // executable already exists.
                CLS_TaskItemInfo ReparaMenu = new CLS_TaskItemInfo() { ItemTypeId = ProgramTypeInEstuderId, ItemParam = "&USR &PASS ANDE 1", ItemDescription = m_DefaultGuardataExe };
                CLS_TaskItemInfo TaskItemFound2 = objTaskList.ListDetail.Find(x => x.ItemTypeId == ReparaMenu.ItemTypeId && x.ItemParam == ReparaMenu.ItemParam && x.ItemDescription == ReparaMenu.ItemDescription);
                if (TaskItemFound2 == null)
                {
                    objTaskList.ListDetail.Add(ReparaMenu);
                    SaveNeeded = true;
                }

                // Saves when the list is new (Id 0 or less) or an item was added; otherwise it
                // returns the existing Id without writing. Example: on a second run with nothing
                // changed, SaveNeeded stays false and the stored Id comes back.
                return (objTaskList.Id <= 0 || SaveNeeded == true) ? objTaskList.SaveTaskList() : objTaskList.Id;
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("CreateOrUpdateInitialTaskList: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Points the client configuration at the Procesos Iniciales LISTA menu option. It searches
        /// by type, caption and the task list Id as text. When the first match's MenuId differs
        /// from the configured OptionTypeId, it saves the new value; with no match, or with that Id
        /// already set, nothing is written. CreateOrUpdateInitialTaskList runs again here to get
        /// the list Id for the search.
        /// </summary>
        private void SetMenuOptionInClientConfig()
        {
            try
            {
                CLS_OptionType objOptionType = new CLS_OptionType();
                Int32 TaskListId = objOptionType.GetId("LISTA");

                CLS_MENU_FILE objMenu = new CLS_MENU_FILE();
                // The list Id is matched as text through LongDescription. That is the field
                // CreateOrUpdateInitialTaskList reads as the parameter of non-EXE options and
                // compares with its own Id.
                CLS_MenuOptionInfo EstuderConfigMenu = new CLS_MenuOptionInfo() { ItemType = TaskListId, ShortDescription = "Procesos Iniciales", LongDescription = CreateOrUpdateInitialTaskList().ToString() };
                List<CLS_MenuOptionInfo> FoundMenus = new List<CLS_MenuOptionInfo>();
                FoundMenus = objMenu.FindBy(EstuderConfigMenu, false);

                CLS_ClientConfiguration objEstuderConfig = new CLS_ClientConfiguration();
                CLS_EstuderConfigurationInfo EstuderConfig = objEstuderConfig.GetConfig();
                if (FoundMenus != null && FoundMenus.Count > 0)
                {
                    // Only the first match is used, and the save happens only when its MenuId
                    // differs, so repeated runs leave the configuration untouched.
                    if (EstuderConfig.OptionTypeId != FoundMenus[0].MenuId)
                    {
                        EstuderConfig.OptionTypeId = FoundMenus[0].MenuId;

                        objEstuderConfig.Save(EstuderConfig);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("SetMenuOptionInClientConfig: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Uses the same caption-based deduplication as the other wrappers, keyed on
        /// MenuConfig.OptionName. With a null list, it always asks the database to create the
        /// entry.
        /// </summary>
        public Int32 CreateMenuItem(CLS_MENU MenuBAL, List<CLS_MenuInfo> Menus, CLS_MenuInfo MenuConfig, CLS_MenuOptionInfo OptionConfig)
        {
            /* Evita Duplicados */
            if (Menus != null)
            {
                CLS_MenuInfo FoundMenu = Menus.Find(x => x.OptionName == MenuConfig.OptionName);
                if (FoundMenu != null)
                    return FoundMenu.Id;
            }

            /* Request DataBase To Create Menu */
            return MenuBAL.CreateMenuItem(MenuConfig, OptionConfig);
        }

        /// <summary>
        /// Returns the Id of the first listed entry whose OptionName equals Caption exactly; the
        /// comparison is case-sensitive and ignores the parent. Otherwise the database creates the
        /// item under ParentId and its Id is returned. Example: if Menus holds 'Reportes' with Id
        /// 40, any call with Caption 'Reportes' returns 40, whatever ParentId is passed.
        /// </summary>
        public Int32 CreateMenuItem(CLS_MENU MenuBAL, List<CLS_MenuInfo> Menus, Int32 ParentId, String Caption, String Description, String ProgramCode)
        {
            /* Evita Duplicados */
            if (Menus != null)
            {
                CLS_MenuInfo FoundMenu = Menus.Find(x => x.OptionName == Caption);
                if (FoundMenu != null)
                    return FoundMenu.Id;
            }

            /* Request DataBase To Create Menu */
            return MenuBAL.CreateMenuItem(ParentId, Caption, Description, ProgramCode);
        }

        /// <summary>
        /// Option variant that links a stored object by numeric OptionId, as the LISTA option does
        /// with the task list Id. Deduplication is the same caption match, so an existing option
        /// keeps its old OptionId.
        /// </summary>
        public Int32 CreateMenuOption(CLS_MENU MenuBAL, List<CLS_MenuInfo> Menus, Int32 ParentId, String Caption, String Description, String OptionType, Int32 OptionId, Byte[] Icon, String UrlDocumentation, String ProgramCode)
        {
            /* Evita Duplicados */
            if (Menus != null)
            {
                CLS_MenuInfo FoundMenu = Menus.Find(x => x.OptionName == Caption);
                if (FoundMenu != null)
                    return FoundMenu.Id;
            }

            /* Request DataBase To Create Menu */
            return MenuBAL.CreateMenuOption(ParentId, Caption, Description, OptionType, OptionId, Icon, UrlDocumentation, ProgramCode);
        }

        /// <summary>
        /// Option variant for executables and integrators: AssemblyPath names the file or the
        /// integrator code, and Parameters is stored as given. When the caption already exists,
        /// none of the other arguments is compared or written.
        /// </summary>
        public Int32 CreateMenuOption(CLS_MENU MenuBAL, List<CLS_MenuInfo> Menus, Int32 ParentId, String Caption, String Description, String OptionType, String AssemblyPath, String Parameters, Byte[] Icon, String UrlDocumentacion, String ProgramCode)
        {
            /* Evita Duplicados */
            if (Menus != null)
            {
                CLS_MenuInfo FoundMenu = Menus.Find(x => x.OptionName == Caption);
                if (FoundMenu != null)
                    return FoundMenu.Id;
            }

            /* Request DataBase To Create Menu */
            return MenuBAL.CreateMenuOption(ParentId, Caption, Description, OptionType, AssemblyPath, Parameters, Icon, UrlDocumentacion, ProgramCode);
        }

        #endregion
    }
}
