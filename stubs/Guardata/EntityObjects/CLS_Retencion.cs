// Stand-in for the maker's Guardata.Core assembly (not available):
// LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_Retencion,
// the withheld tax (pago10:Retencion) of a payment.
// Nested FieldNames: column names, derived and overridden by AuditaNET's CLS_RetencionSATFieldsName.
// Only the members AuditaNET's code uses.
namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>Guardata entity: withheld tax (pago10:Retencion) of a payment.</summary>
    public class CLS_Retencion
    {
        public string Impuesto { get; set; }
        public string Importe { get; set; }

        /// <summary>Column names of the book; each defaults to the member's own name.</summary>
        public class FieldNames
        {
            public virtual string ID { get { return "ID"; } }
            public virtual string Importe { get { return "Importe"; } }
            public virtual string Impuesto { get { return "Impuesto"; } }
            public virtual string OperacionId { get { return "OperacionId"; } }
        }
    }
}
