// Stand-in for the maker's Guardata.Core assembly (not available):
// LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_Impuestos,
// the taxes (pago10:Impuestos) of a payment.
// Nested FieldNames: column names, derived and overridden by AuditaNET's CLS_ImpuestosSATFieldsName.
// Only the members AuditaNET's code uses.
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>Guardata entity: taxes (pago10:Impuestos) of a payment.</summary>
    public class CLS_Impuestos
    {
        public string TotalImpuestosRetenidos { get; set; }
        public string TotalImpuestosTrasladados { get; set; }
        public List<CLS_Retencion> Retenciones { get; set; } = new List<CLS_Retencion>();
        public List<CLS_Traslado> Traslados { get; set; } = new List<CLS_Traslado>();

        /// <summary>Column names of the book; each defaults to the member's own name.</summary>
        public class FieldNames
        {
            public virtual string ID { get { return "ID"; } }
            public virtual string OperacionId { get { return "OperacionId"; } }
            public virtual string TotalImpuestosRetenidos { get { return "TotalImpuestosRetenidos"; } }
            public virtual string TotalImpuestosTrasladados { get { return "TotalImpuestosTrasladados"; } }
        }
    }
}
