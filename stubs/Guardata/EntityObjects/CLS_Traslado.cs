// Stand-in for the maker's Guardata.Core assembly (not available):
// LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_Traslado,
// the transferred tax (pago10:Traslado) of a payment.
// Nested FieldNames: column names, derived and overridden by AuditaNET's CLS_TrasladoSATFieldsName.
// Only the members AuditaNET's code uses.
namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>Guardata entity: transferred tax (pago10:Traslado) of a payment.</summary>
    public class CLS_Traslado
    {
        public string Impuesto { get; set; }
        public string TipoFactor { get; set; }
        public string TasaOCuota { get; set; }
        public string Importe { get; set; }

        /// <summary>Column names of the book; each defaults to the member's own name.</summary>
        public class FieldNames
        {
            public virtual string ID { get { return "ID"; } }
            public virtual string Importe { get { return "Importe"; } }
            public virtual string Impuesto { get { return "Impuesto"; } }
            public virtual string OperacionId { get { return "OperacionId"; } }
            public virtual string TasaOCuota { get { return "TasaOCuota"; } }
            public virtual string TipoFactor { get { return "TipoFactor"; } }
        }
    }
}
