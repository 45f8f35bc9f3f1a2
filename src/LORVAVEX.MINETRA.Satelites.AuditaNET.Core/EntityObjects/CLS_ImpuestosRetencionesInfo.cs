/*
 * Holds one row tied to a comprobante through IdComprobante, with a tax name and an amount;
 * FieldNames gives the column names, mapping Id to NUM_DOC and the rest to their own names.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    public class CLS_ImpuestosRetencionesInfo
    {
        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string IdComprobante = "IdComprobante";
            public const string impuesto = "impuesto";
            public const string importe = "importe";
        }

        public int Id { get; set; }
        public int IdComprobante { get; set; }
        public string impuesto { get; set; }
        public float importe { get; set; }
    }
}
