using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Reglas de negocio de los nombres de los grupos de comprobantes SAT (libro gGruposNombreSAT): las de Guardata sobre
    /// el libro y los campos de <see cref="CLS_GruposNombresSAT_DAL"/>.
    /// </summary>
    public class CLS_GruposNombresSAT_BAL : CLS_GruposNombresBAL
    {
        public CLS_GruposNombresSAT_BAL()
        {
            // The SAT data layer replaces the Guardata one here, so every inherited rule works on
            // the gGruposNombreSAT book and fields.
            this.gGruposNombresDAL = new CLS_GruposNombresSAT_DAL();
        }
    }
}
