// Stand-in for the maker's Guardata.Core assembly (not available):
// LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_DoctoRelacionado,
// the related document (pago10:DoctoRelacionado) of a payment; values as written in the XML.
// Nested FieldNames: column names, derived and overridden by AuditaNET's CLS_DoctoRelacionadoSATFieldsName.
// Only the members AuditaNET's code uses.
namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>Guardata entity: related document (pago10:DoctoRelacionado) of a payment; values as written in the XML.</summary>
    public class CLS_DoctoRelacionado
    {
        public string IdDocumento { get; set; }
        public string Serie { get; set; }
        public string Folio { get; set; }
        public string MonedaDR { get; set; }
        public string TipoCambioDR { get; set; }
        public string MetodoDePagoDR { get; set; }
        public string NumParcialidad { get; set; }
        public string ImpSaldoAnt { get; set; }
        public string ImpPagado { get; set; }
        public string ImpSaldoInsoluto { get; set; }

        /// <summary>Column names of the book; each defaults to the member's own name.</summary>
        public class FieldNames
        {
            public virtual string Folio { get { return "Folio"; } }
            public virtual string ID { get { return "ID"; } }
            public virtual string IdDocumento { get { return "IdDocumento"; } }
            public virtual string ImpPagado { get { return "ImpPagado"; } }
            public virtual string ImpSaldoAnt { get { return "ImpSaldoAnt"; } }
            public virtual string ImpSaldoInsoluto { get { return "ImpSaldoInsoluto"; } }
            public virtual string MetodoDePagoDR { get { return "MetodoDePagoDR"; } }
            public virtual string MonedaDR { get { return "MonedaDR"; } }
            public virtual string NumParcialidad { get { return "NumParcialidad"; } }
            public virtual string OperacionId { get { return "OperacionId"; } }
            public virtual string Serie { get { return "Serie"; } }
            public virtual string TipoCambioDR { get { return "TipoCambioDR"; } }
        }
    }
}
