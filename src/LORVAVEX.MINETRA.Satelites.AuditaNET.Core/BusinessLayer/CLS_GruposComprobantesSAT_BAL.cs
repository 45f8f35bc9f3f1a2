using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Reglas de negocio de los grupos de comprobantes SAT: las de Guardata sobre el libro y los campos de
    /// <see cref="CLS_GruposComprobantesSAT_DAL"/>.
    /// </summary>
    public class CLS_GruposComprobantesSAT_BAL : CLS_GruposComprobantesBAL
    {
        public CLS_GruposComprobantesSAT_BAL()
        {
            // The SAT data layer replaces the Guardata one here, so every inherited rule reads and
            // writes the SAT book and fields.
            this.gGruposComprobantesDAL = new CLS_GruposComprobantesSAT_DAL();
        }
    }
}
