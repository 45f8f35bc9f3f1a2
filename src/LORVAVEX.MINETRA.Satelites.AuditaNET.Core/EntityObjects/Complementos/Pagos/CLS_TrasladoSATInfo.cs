/*
 * Declares a SAT-side type that adds nothing to CLS_Traslado and relies on the implicit default
 * constructor.
 */
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Pagos
{
    public class CLS_TrasladoSATInfo : CLS_Traslado
    {
    }
}
