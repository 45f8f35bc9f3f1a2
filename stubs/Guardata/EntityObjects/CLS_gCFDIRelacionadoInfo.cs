// Stand-in for the maker's Guardata.Core assembly (not available):
// LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_gCFDIRelacionadoInfo,
// the related CFDI (CfdiRelacionado) of a voucher, derived by AuditaNET's CLS_gCFDIRelacionado_SATInfo.
// Nested FieldNames: column names, derived and overridden by AuditaNET's CLS_gCFDIRelacionadoFieldsName.
// Only the members AuditaNET's code uses.
namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>Guardata entity: related CFDI (CfdiRelacionado) of a voucher, derived by AuditaNET's CLS_gCFDIRelacionado_SATInfo.</summary>
    public class CLS_gCFDIRelacionadoInfo
    {
        /// <summary>Column names of the book; each defaults to the member's own name.</summary>
        public class FieldNames
        {
            public virtual string Id { get { return "Id"; } }
            public virtual string OperacionId { get { return "OperacionId"; } }
            public virtual string UUID { get { return "UUID"; } }
        }
    }
}
