// Stand-in for the maker's Guardata.Core assembly (not available):
// LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_gComprobanteInfo,
// the CFDI voucher (gComprobante book): issuer and receiver data, stamp data and concepts.
// Nested FieldNames: column names, derived and overridden by AuditaNET's CLS_gComprobanteSATFieldNames.
// Only the members AuditaNET's code uses.
using System;
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>Guardata entity: CFDI voucher (gComprobante book): issuer and receiver data, stamp data and concepts.</summary>
    public class CLS_gComprobanteInfo
    {
        public int Id { get; set; }
        /// <summary>Id of the gMaestra record the voucher belongs to.</summary>
        public int IdgMaestra { get; set; }
        public string UUID { get; set; }
        public string Serie { get; set; }
        public string Folio { get; set; }
        public DateTime FechaTimbrado { get; set; }
        public DateTime InvoiceDate { get; set; }
        public string FormaDePago { get; set; }
        public string CondicionesDePago { get; set; }
        public string CantidadConLetra { get; set; }
        public string Confirmacion { get; set; }
        public decimal Subtotal { get; set; }
        public decimal Descuento { get; set; }
        public decimal Iva { get; set; }
        public decimal Total { get; set; }
        public string NoCertificadoSAT { get; set; }
        public string SelloCFD { get; set; }
        public string SelloSAT { get; set; }
        public string EmisorRFC { get; set; }
        public string EmisorRazonSocial { get; set; }
        public string EmisorCalle { get; set; }
        public string EmisorNoExterior { get; set; }
        public string EmisorColonia { get; set; }
        public string EmisorMunicipio { get; set; }
        public string EmisorEstado { get; set; }
        public string EmisorPais { get; set; }
        public string EmisorCodigoPostal { get; set; }
        public string ReceptorRFC { get; set; }
        public string ReceptorRazonSocial { get; set; }
        public string ReceptorCalle { get; set; }
        public string ReceptorNoExterior { get; set; }
        public string ReceptorColonia { get; set; }
        public string ReceptorMunicipio { get; set; }
        public string ReceptorEstado { get; set; }
        public string ReceptorPais { get; set; }
        public string ReceptorCodigoPostal { get; set; }
        public string ReceptorNumregidtrib { get; set; }
        public string ReceptorResidenciafiscal { get; set; }
        public string ReceptorUsoCFDI { get; set; }
        public string CfdiRelacionadoTipoRelacion { get; set; }
        public string CfdiRelacionadoUUID { get; set; }
        /// <summary>Concepts of the voucher.</summary>
        public List<CLS_gComprobanteDetalleInfo> Detalle { get; set; } = new List<CLS_gComprobanteDetalleInfo>();

        /// <summary>Column names of the book; each defaults to the member's own name.</summary>
        public class FieldNames
        {
            public virtual string CantidadConLetra { get { return "CantidadConLetra"; } }
            public virtual string CfdiRelacionadoTipoRelacion { get { return "CfdiRelacionadoTipoRelacion"; } }
            public virtual string CfdiRelacionadoUUID { get { return "CfdiRelacionadoUUID"; } }
            public virtual string CondicionesDePago { get { return "CondicionesDePago"; } }
            public virtual string Confirmacion { get { return "Confirmacion"; } }
            public virtual string Descuento { get { return "Descuento"; } }
            public virtual string EmisorCalle { get { return "EmisorCalle"; } }
            public virtual string EmisorCodigoPostal { get { return "EmisorCodigoPostal"; } }
            public virtual string EmisorColonia { get { return "EmisorColonia"; } }
            public virtual string EmisorEstado { get { return "EmisorEstado"; } }
            public virtual string EmisorMunicipio { get { return "EmisorMunicipio"; } }
            public virtual string EmisorNoExterior { get { return "EmisorNoExterior"; } }
            public virtual string EmisorPais { get { return "EmisorPais"; } }
            public virtual string EmisorRazonSocial { get { return "EmisorRazonSocial"; } }
            public virtual string EmisorRFC { get { return "EmisorRFC"; } }
            public virtual string FechaTimbrado { get { return "FechaTimbrado"; } }
            public virtual string Folio { get { return "Folio"; } }
            public virtual string FormaDePago { get { return "FormaDePago"; } }
            public virtual string Id { get { return "Id"; } }
            public virtual string IdgMaestra { get { return "IdgMaestra"; } }
            public virtual string Iva { get { return "Iva"; } }
            public virtual string NoCertificadoSAT { get { return "NoCertificadoSAT"; } }
            public virtual string ReceptorCalle { get { return "ReceptorCalle"; } }
            public virtual string ReceptorCodigoPostal { get { return "ReceptorCodigoPostal"; } }
            public virtual string ReceptorColonia { get { return "ReceptorColonia"; } }
            public virtual string ReceptorEstado { get { return "ReceptorEstado"; } }
            public virtual string ReceptorMunicipio { get { return "ReceptorMunicipio"; } }
            public virtual string ReceptorNoExterior { get { return "ReceptorNoExterior"; } }
            public virtual string ReceptorNumRegIdTrib { get { return "ReceptorNumRegIdTrib"; } }
            public virtual string ReceptorPais { get { return "ReceptorPais"; } }
            public virtual string ReceptorRazonSocial { get { return "ReceptorRazonSocial"; } }
            public virtual string ReceptorResidenciafiscal { get { return "ReceptorResidenciafiscal"; } }
            public virtual string ReceptorRFC { get { return "ReceptorRFC"; } }
            public virtual string ReceptorUsoCFDI { get { return "ReceptorUsoCFDI"; } }
            public virtual string SelloCFD { get { return "SelloCFD"; } }
            public virtual string SelloSAT { get { return "SelloSAT"; } }
            public virtual string Serie { get { return "Serie"; } }
            public virtual string Subtotal { get { return "Subtotal"; } }
            public virtual string Total { get { return "Total"; } }
            public virtual string UUID { get { return "UUID"; } }

            /// <summary>Column of the invoice date (not overridden by AuditaNET).</summary>
            public string InvoiceDate { get { return "InvoiceDate"; } }
        }
    }
}
