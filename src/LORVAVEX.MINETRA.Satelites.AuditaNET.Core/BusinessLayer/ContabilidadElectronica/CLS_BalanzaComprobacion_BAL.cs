#region Directivas
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.ContabilidadElectronica;
#endregion
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.ContabilidadElectronica
{
    /// <summary>
    /// Reglas de negocio de la balanza de comprobación de la contabilidad electrónica (libro Aud_BalanzaComprobacion).
    /// </summary>
    public class CLS_BalanzaComprobacion_BAL
    {
        #region Atributos
        /// <summary>
        /// Data access for the balance; each business object creates and owns its own instance.
        /// </summary>
        private CLS_BalanzaComprobacion_DAL BalanzaComprobacionDAL;
        #endregion

        #region Constructores
        /// <summary>
        /// CLS_BalanzaComprobacion_BAL
        /// </summary>
        public CLS_BalanzaComprobacion_BAL()
        {
            BalanzaComprobacionDAL = new CLS_BalanzaComprobacion_DAL();
        }
        #endregion
    }
}
