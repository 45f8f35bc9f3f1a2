// Stand-in for the maker's Guardata.Core assembly (not available):
// LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_AgrupacionesInfo,
// the grouping (agrupación) of CFDIs by origin and voucher type.
// Nested FieldNames: column names, derived and overridden by AuditaNET's CLS_AgrupacionesSATFieldNames.
// Only the members AuditaNET's code uses.
namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>Guardata entity: grouping (agrupación) of CFDIs by origin and voucher type.</summary>
    public class CLS_AgrupacionesInfo
    {
        public string Id { get; set; }
        public string Nombre { get; set; }
        public string Origen { get; set; }
        public string TipoComprobante { get; set; }

        /// <summary>Column names of the book; each defaults to the member's own name.</summary>
        public class FieldNames
        {
            public virtual string Descripcion { get { return "Descripcion"; } }
            public virtual string Id { get { return "Id"; } }
            public virtual string IsDefault { get { return "IsDefault"; } }
            public virtual string Nombre { get { return "Nombre"; } }
            public virtual string Origen { get { return "Origen"; } }
            public virtual string ParentId { get { return "ParentId"; } }
            public virtual string PrintFormaName { get { return "PrintFormaName"; } }
            public virtual string TipoComprobante { get { return "TipoComprobante"; } }
        }
    }
}
