/*
 * Adds no members to CLS_Propietario; its public constructor only chains to the base parameterless
 * constructor.
 */
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.ComercioExterior
{
    public class CLS_PropietarioSATInfo : CLS_Propietario
    {
        public CLS_PropietarioSATInfo()
        {
        }
    }
}
