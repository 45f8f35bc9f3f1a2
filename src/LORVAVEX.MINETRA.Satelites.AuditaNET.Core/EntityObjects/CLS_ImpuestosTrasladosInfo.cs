/*
 * Holds one row tied to a comprobante through IdComprobante, with a tax name, rate, amount and
 * factor type; FieldNames gives the column names, mapping Id to NUM_DOC and every other property
 * to a column of its own name.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    public class CLS_ImpuestosTrasladosInfo
    {
        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string IdComprobante = "IdComprobante";
            public const string impuesto = "impuesto";
            public const string tasa = "tasa";
            public const string importe = "importe";
            public const string tipoFactor = "tipoFactor";
        }

        public int Id { get; set; }
        public int IdComprobante { get; set; }
        public string impuesto { get; set; }
        public float tasa { get; set; }
        public float importe { get; set; }
        public string tipoFactor { get; set; }
    }
}
