#region Directivas
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.ContabilidadElectronica;
#endregion
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.ContabilidadElectronica
{
    /// <summary>
    /// Reglas de negocio del catálogo de cuentas de la contabilidad electrónica (libro Aud_CatalogoCuenta).
    /// </summary>
    public class CLS_CatalogoCuenta_BAL
    {
        #region Atributos
        /// <summary>
        /// Data access for the account catalog; each business object creates and owns its own
        /// instance.
        /// </summary>
        private CLS_CatalagoCuenta_DAL CatalogoCuentaDAL;
        #endregion

        #region Constructores
        /// <summary>
        /// CLS_CatalogoCuenta_BAL
        /// </summary>
        public CLS_CatalogoCuenta_BAL()
        {
            CatalogoCuentaDAL = new CLS_CatalagoCuenta_DAL();
        }
        #endregion
    }
}
