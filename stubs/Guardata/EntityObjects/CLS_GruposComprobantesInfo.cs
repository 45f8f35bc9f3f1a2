// Stand-in for the maker's Guardata.Core assembly (not available):
// LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_GruposComprobantesInfo,
// the membership of a CFDI in a named group; AuditaNET only uses its column names.
// Nested FieldNames: column names, derived and overridden by AuditaNET's CLS_GruposComprobantesSATFieldNames.
// Only the members AuditaNET's code uses.
namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>Guardata entity: membership of a CFDI in a named group; AuditaNET only uses its column names.</summary>
    public class CLS_GruposComprobantesInfo
    {
        /// <summary>Column names of the book; each defaults to the member's own name.</summary>
        public class FieldNames
        {
            public virtual string Año { get { return "Año"; } }
            public virtual string gMaestraId { get { return "gMaestraId"; } }
            public virtual string GruposNombreId { get { return "GruposNombreId"; } }
            public virtual string Id { get { return "Id"; } }
            public virtual string Mes { get { return "Mes"; } }
            public virtual string Monto { get { return "Monto"; } }
            public virtual string RFC { get { return "RFC"; } }
            public virtual string UUID { get { return "UUID"; } }
        }
    }
}
