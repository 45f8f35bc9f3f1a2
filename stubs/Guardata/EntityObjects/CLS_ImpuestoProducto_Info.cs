// Replacement for Guardata.Core's CLS_ImpuestoProducto_Info: one tax (traslado or retención) of a concept of a CFDI, as
// CLS_IoXMLBAL fills CLS_gComprobanteDetalleInfo.Impuesto and AuditaNET's CLS_ImpuestoProductoInfo extends it.
namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>
    /// Impuesto (traslado o retención) de un concepto de comprobante, renglón del libro Aud_ImpuestoProducto.
    /// Base de CLS_ImpuestoProductoInfo (EntityObjects/CLS_ImpuestoProducto_Info.cs).
    /// </summary>
    public class CLS_ImpuestoProducto_Info
    {
        public class FieldNames
        {
            public const string IdDetalle = "IdDetalle";
            public const string Tipo = "Tipo";
            public const string Impuesto = "Impuesto";
            public const string TipoFactor = "TipoFactor";
            public const string TasaOCuota = "TasaOCuota";
            public const string Base = "Base";
            public const string Importe = "Importe";
        }

        /// <summary>Id del detalle (concepto) del comprobante.</summary>
        public int IdDetalle { get; set; }
        /// <summary>"Traslado" o "Retencion".</summary>
        public string Tipo { get; set; }
        public string Impuesto { get; set; }
        public string TipoFactor { get; set; }
        public string TasaOCuota { get; set; }
        public string Base { get; set; }
        public string Importe { get; set; }
    }
}
