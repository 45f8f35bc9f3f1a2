/*
 * Empty subclass of CLS_DomicilioEmisor; constructing it only runs the base parameterless
 * constructor, and every member is inherited.
 */
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.ComercioExterior
{
    public class CLS_DomicilioEmisorSATInfo : CLS_DomicilioEmisor
    {
        public CLS_DomicilioEmisorSATInfo()
        {
        }
    }
}
