// Stand-in for the maker's Guardata.Core assembly (not available):
// LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_gComprobanteDetalleInfo,
// the concept (detail line) of a CFDI voucher with its transferred and withheld tax.
// Nested FieldNames: column names, derived and overridden by AuditaNET's CLS_gComprobanteDetalleSATFieldNames.
// Only the members AuditaNET's code uses.
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>Guardata entity: concept (detail line) of a CFDI voucher with its transferred and withheld tax.</summary>
    public class CLS_gComprobanteDetalleInfo
    {
        public int Id { get; set; }
        public string Clave { get; set; }
        public string ClaveProdServ { get; set; }
        public string NoIdentificacion { get; set; }
        public string Descripcion { get; set; }
        public decimal Cantidad { get; set; }
        public string Unidad { get; set; }
        public string ClaveUnidad { get; set; }
        public decimal valorUnitario { get; set; }
        public decimal Importe { get; set; }
        public decimal DescuentoC { get; set; }
        public decimal Tras_Base { get; set; }
        public string Tras_Impuesto { get; set; }
        public string Tras_TipoFactor { get; set; }
        public decimal Tras_TasaoCuota { get; set; }
        public decimal Tras_Importe { get; set; }
        public decimal Tras_Iva { get; set; }
        public decimal Tras_IEPS { get; set; }
        public decimal Ret_Base { get; set; }
        public string Ret_Impuesto { get; set; }
        public string Ret_TipoFactor { get; set; }
        public decimal Ret_TasaoCuota { get; set; }
        public decimal Ret_Importe { get; set; }
        /// <summary>Taxes of the concept, one item per tax.</summary>
        public List<CLS_ImpuestoProducto_Info> Impuesto { get; set; } = new List<CLS_ImpuestoProducto_Info>();

        /// <summary>Column names of the book; each defaults to the member's own name.</summary>
        public class FieldNames
        {
            public virtual string Cantidad { get { return "Cantidad"; } }
            public virtual string Clave { get { return "Clave"; } }
            public virtual string ClaveProdServ { get { return "ClaveProdServ"; } }
            public virtual string ClaveUnidad { get { return "ClaveUnidad"; } }
            public virtual string ComprobanteId { get { return "ComprobanteId"; } }
            public virtual string Descripcion { get { return "Descripcion"; } }
            public virtual string DescuentoC { get { return "DescuentoC"; } }
            public virtual string Id { get { return "Id"; } }
            public virtual string Importe { get { return "Importe"; } }
            public virtual string NoIdentificacion { get { return "NoIdentificacion"; } }
            public virtual string Ret_Base { get { return "Ret_Base"; } }
            public virtual string Ret_Importe { get { return "Ret_Importe"; } }
            public virtual string Ret_Impuesto { get { return "Ret_Impuesto"; } }
            public virtual string Ret_TasaoCuota { get { return "Ret_TasaoCuota"; } }
            public virtual string Ret_TipoFactor { get { return "Ret_TipoFactor"; } }
            public virtual string Tras_Base { get { return "Tras_Base"; } }
            public virtual string Tras_IEPS { get { return "Tras_IEPS"; } }
            public virtual string Tras_Importe { get { return "Tras_Importe"; } }
            public virtual string Tras_Impuesto { get { return "Tras_Impuesto"; } }
            public virtual string Tras_Iva { get { return "Tras_Iva"; } }
            public virtual string Tras_TasaoCuota { get { return "Tras_TasaoCuota"; } }
            public virtual string Tras_TipoFactor { get { return "Tras_TipoFactor"; } }
            public virtual string Unidad { get { return "Unidad"; } }
            public virtual string ValorUnitario { get { return "ValorUnitario"; } }
        }
    }
}
