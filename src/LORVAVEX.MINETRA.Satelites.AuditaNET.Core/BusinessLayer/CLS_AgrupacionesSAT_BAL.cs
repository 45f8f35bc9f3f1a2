using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Reglas de negocio de las agrupaciones de comprobantes SAT (libro gAgrupacionesSAT): las de las agrupaciones de
    /// Guardata sobre el libro y los campos de <see cref="CLS_AgrupacionesSAT_DAL"/>.
    /// </summary>
    public class CLS_AgrupacionesSAT_BAL : LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_AgrupacionesBAL
    {
        #region Constructores
        public CLS_AgrupacionesSAT_BAL()
        {
            // Replaces the inherited data layer so the base agrupaciones rules work on the SAT
            // book and its fields.
            gAgrupacionesDAL = new CLS_AgrupacionesSAT_DAL();
        }
        #endregion
    }
}
