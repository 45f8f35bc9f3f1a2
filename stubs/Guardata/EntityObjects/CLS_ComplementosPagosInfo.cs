// Stand-in for the maker's Guardata.Core assembly (not available):
// LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_ComplementosPagosInfo,
// the payment complement (Pagos) header, derived by AuditaNET's CLS_ComplementosPagos_SATInfo.
// Nested FieldNames: column names, derived and overridden by AuditaNET's CLS_ComplementosPagosSATFieldsName.
// Only the members AuditaNET's code uses.
namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>Guardata entity: payment complement (Pagos) header, derived by AuditaNET's CLS_ComplementosPagos_SATInfo.</summary>
    public class CLS_ComplementosPagosInfo
    {
        /// <summary>Column names of the book; each defaults to the member's own name.</summary>
        public class FieldNames
        {
            public virtual string Id { get { return "Id"; } }
            public virtual string OperacionBookId { get { return "OperacionBookId"; } }
            public virtual string OperacionGenericId { get { return "OperacionGenericId"; } }
            public virtual string OperacionId { get { return "OperacionId"; } }
            public virtual string Version { get { return "Version"; } }
        }
    }
}
