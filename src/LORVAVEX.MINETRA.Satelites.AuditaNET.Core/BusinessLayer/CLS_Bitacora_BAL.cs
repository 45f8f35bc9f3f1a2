using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Reglas de negocio de la bitácora de importación SAT (libro gBitacoraSAT): las de la bitácora de Guardata sobre
    /// el libro y los campos de <see cref="CLS_Bitacora_DAL"/>.
    /// </summary>
    public class CLS_Bitacora_BAL : LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_BitacoraBAL
    {
        #region Constructores
        public CLS_Bitacora_BAL()
        {
            // Replaces the inherited data layer so the base bitácora rules work on the SAT book
            // and its fields.
            gBitacoraDAL = new CLS_Bitacora_DAL();
        }
        #endregion
    }
}
