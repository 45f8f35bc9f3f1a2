/*
 * Empty subclass exposing CLS_gCFDIRelacionadoInfo under the name CLS_gCFDIRelacionado_SATInfo.
 */
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    public class CLS_gCFDIRelacionado_SATInfo : CLS_gCFDIRelacionadoInfo
    { }
}
