/*
 * Gets or creates the dashboard record named by EmpresaVsSATAnual. A stored record found by name
 * is reused, otherwise a new one is started. Its general info is overwritten from constants and an
 * embedded XML resource, and three mandatory filters are attached. It is saved only when its
 * update flag allows, and the method returns its Id.
 */
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    public class CLS_DashboardDefaultBAL
    {
        /// <summary>
        /// Lookup key for the dashboard. Changing it means the stored record is no longer found and
        /// a new one is built.
        /// </summary>
        public const string EmpresaVsSATAnual = "eDash_EmpresaVsSATAnual";

        public int GetOrCreateEmpresaVsSATAnual()
        {
            int Id = 0;

            CLS_MAESTRA uProcnasa_Dal = new CLS_MAESTRA();
            CLS_DashboardBAL Dashboard_BAL = new CLS_DashboardBAL();

            #region 1 - General Info

            string DashboardName = EmpresaVsSATAnual;

            CLS_DashboardInfo Dashboard_Info = Dashboard_BAL.GetEntityObject(Dashboard_BAL.GetId(DashboardName));

            // A null result and a non-positive Id both mean nothing is stored, so a fresh object
            // is used.
            if (Dashboard_Info == null || Dashboard_Info.Id <= 0)
                Dashboard_Info = new CLS_DashboardInfo();

            // These fields are rewritten on every call, so a save pushes the current embedded XML
            // over whatever was stored.
            Dashboard_Info.Name = DashboardName;
            Dashboard_Info.Description = "Dashboard Empresa vs SAT Anual";
            Dashboard_Info.XMLName = "Dash_EmpresaVsSATAnual.xml";
            Dashboard_Info.XMLContent = Properties.Resources.Dash_EmpresaVsSATAnual;
            Dashboard_Info.DashboardType = CLS_DashboardInfo.eDashboardType.XML;

            #endregion 1 - General Info

            #region 2 - Create Fiter

            // Each filter is mandatory and compares with "=".
            List<CLS_DashboardQuestionInfo> Filter_collection = new List<CLS_DashboardQuestionInfo>();

            CLS_DashboardQuestionInfo Anio_Info = new CLS_DashboardQuestionInfo();
            Anio_Info.FilterName = "@ANIO";
            Anio_Info.FilterPrompt = "Año";
            Anio_Info.FieldType = "NUMERO";
            Anio_Info.CompareOperator = "=";
            Anio_Info.Obligatorio = true;
            Filter_collection.Add(Anio_Info);

            CLS_DashboardQuestionInfo Origen_Info = new CLS_DashboardQuestionInfo();
            Origen_Info.FilterName = "@ORIGEN";
            Origen_Info.FilterPrompt = "Origen";
            Origen_Info.FieldType = "TEXTO";
            Origen_Info.CompareOperator = "=";
            Origen_Info.Obligatorio = true;
            Filter_collection.Add(Origen_Info);

            CLS_DashboardQuestionInfo Iniciales_Info = new CLS_DashboardQuestionInfo();
            Iniciales_Info.FilterName = "@INICIALES";
            Iniciales_Info.FilterPrompt = "Iniciales";
            Iniciales_Info.FieldType = "CLAVE";
            Iniciales_Info.CompareOperator = "=";
            Iniciales_Info.Obligatorio = true;
            Filter_collection.Add(Iniciales_Info);

            #endregion 2 - Create Fiter

            // Nothing is written unless UpdateByChk is set. In that case Id stays 0 unless the
            // record already has one.
            if (Dashboard_Info.UpdateByChk)
                Id = Dashboard_BAL.Save(Dashboard_Info, Filter_collection);

            // An existing positive Id wins over Save's return value. For example, a stored
            // dashboard with Id 7 yields 7 whether or not it was saved.
            if (Dashboard_Info.Id > 0)
                Id = Dashboard_Info.Id;

            return Id;
        }
    }
}
