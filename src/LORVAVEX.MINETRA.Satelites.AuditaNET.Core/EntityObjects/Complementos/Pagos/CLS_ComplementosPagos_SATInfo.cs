/*
 * Adds nothing to CLS_ComplementosPagosInfo; it is a distinct type with identical members.
 */
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Pagos
{
    public class CLS_ComplementosPagos_SATInfo : CLS_ComplementosPagosInfo
    {
      
    }
}
