// Stand-in for the maker's Guardata.Core assembly (not available):
// LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_gMaestraInfo,
// the header of a CFDI in the master book (gMaestra): one row per invoice/receipt with its totals and state.
// Nested FieldNames: column names, derived and overridden by AuditaNET's CLS_gMaestraSATFieldNames.
// Only the members AuditaNET's code uses.
using System;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>Guardata entity: header of a CFDI in the master book (gMaestra): one row per invoice/receipt with its totals and state.</summary>
    public class CLS_gMaestraInfo
    {
        /// <summary>Record id (NUM_DOC) in the book; 0 while not saved.</summary>
        public int ID { get; set; }
        /// <summary>Id of the attached PDF (file attach), 0 when none.</summary>
        public int IdPDF { get; set; }
        /// <summary>Folio fiscal (UUID) of the CFDI.</summary>
        public string uuid { get; set; }
        public string VersionCFDI { get; set; }
        public string TipoComprobante { get; set; }
        public string Serie { get; set; }
        public string Folio { get; set; }
        public DateTime FechaTimbrado { get; set; }
        public DateTime FechaFacturacion { get; set; }
        public DateTime FechaPago { get; set; }
        /// <summary>Cancellation date; DateTime.MinValue (Year 1) while not cancelled.</summary>
        public DateTime FechaCancelacion { get; set; }
        public int Año { get; set; }
        public string Mes { get; set; }
        public string RFCEmisor { get; set; }
        public string RazonSocialEmisor { get; set; }
        public string RFCReceptor { get; set; }
        public string RazonSocialReceptor { get; set; }
        public double Subtotal { get; set; }
        public double Descuento { get; set; }
        public double Iva { get; set; }
        public double Total { get; set; }
        public double ISHPorcentaje { get; set; }
        public double ISHImporte { get; set; }
        public string Moneda { get; set; }
        public double TipoDeCambio { get; set; }
        public string FormaDePago { get; set; }
        public string MetodoDePago { get; set; }
        public string LugarExpedicion { get; set; }
        /// <summary>Amount of the first payment of a payment complement.</summary>
        public decimal MontoPago { get; set; }
        /// <summary>Origin of the CFDI (emitted, received, payroll ...).</summary>
        public string Origen { get; set; }
        public string AgrupacionId { get; set; }
        public bool Cancelado { get; set; }
        public bool CanceladoContabilizado { get; set; }
        public string AcuseCancelado { get; set; }
        public bool IsValid { get; set; }
        public string Informacion { get; set; }
        public string Observaciones1 { get; set; }
        public string PeriodicidadPago { get; set; }
        public string ClaveNomina { get; set; }
        public string TipoNomina { get; set; }
        /// <summary>Text of the CFDI XML.</summary>
        public string XML { get; set; }

        /// <summary>Column names of the book; each defaults to the member's own name.</summary>
        public class FieldNames
        {
            public virtual string AcuseCancelado { get { return "AcuseCancelado"; } }
            public virtual string AgrupacionId { get { return "AgrupacionId"; } }
            public virtual string Año { get { return "Año"; } }
            public virtual string Cancelado { get { return "Cancelado"; } }
            public virtual string CanceladoContabilizado { get { return "CanceladoContabilizado"; } }
            public virtual string ClaveNomina { get { return "ClaveNomina"; } }
            public virtual string Descuento { get { return "Descuento"; } }
            public virtual string EstatusSAT { get { return "EstatusSAT"; } }
            public virtual string FechaCambioEstatus { get { return "FechaCambioEstatus"; } }
            public virtual string FechaCancelacion { get { return "FechaCancelacion"; } }
            public virtual string FechaFacturacion { get { return "FechaFacturacion"; } }
            public virtual string FechaGeneracionPoliza { get { return "FechaGeneracionPoliza"; } }
            public virtual string FechaIniSAT { get { return "FechaIniSAT"; } }
            public virtual string FechaPago { get { return "FechaPago"; } }
            public virtual string FechaTimbrado { get { return "FechaTimbrado"; } }
            public virtual string FechaUltSAT { get { return "FechaUltSAT"; } }
            public virtual string Folio { get { return "Folio"; } }
            public virtual string FormaDePago { get { return "FormaDePago"; } }
            public virtual string ID { get { return "ID"; } }
            public virtual string IdPDF { get { return "IdPDF"; } }
            public virtual string Informacion { get { return "Informacion"; } }
            public virtual string ISHImporte { get { return "ISHImporte"; } }
            public virtual string ISHPorcentaje { get { return "ISHPorcentaje"; } }
            public virtual string IsValid { get { return "IsValid"; } }
            public virtual string Iva { get { return "Iva"; } }
            public virtual string LugarExpedicion { get { return "LugarExpedicion"; } }
            public virtual string Mes { get { return "Mes"; } }
            public virtual string MetodoDePago { get { return "MetodoDePago"; } }
            public virtual string Moneda { get { return "Moneda"; } }
            public virtual string MontoPago { get { return "MontoPago"; } }
            public virtual string Observaciones1 { get { return "Observaciones1"; } }
            public virtual string Observaciones2 { get { return "Observaciones2"; } }
            public virtual string Observaciones3 { get { return "Observaciones3"; } }
            public virtual string Observaciones4 { get { return "Observaciones4"; } }
            public virtual string Observaciones5 { get { return "Observaciones5"; } }
            public virtual string Origen { get { return "Origen"; } }
            public virtual string PeriodicidadPago { get { return "PeriodicidadPago"; } }
            public virtual string PolizaGenerada { get { return "PolizaGenerada"; } }
            public virtual string RazonSocialEmisor { get { return "RazonSocialEmisor"; } }
            public virtual string RazonSocialReceptor { get { return "RazonSocialReceptor"; } }
            public virtual string RFCEmisor { get { return "RFCEmisor"; } }
            public virtual string RFCReceptor { get { return "RFCReceptor"; } }
            public virtual string Serie { get { return "Serie"; } }
            public virtual string Subtotal { get { return "Subtotal"; } }
            public virtual string TipoComprobante { get { return "TipoComprobante"; } }
            public virtual string TipoDeCambio { get { return "TipoDeCambio"; } }
            public virtual string TipoNomina { get { return "TipoNomina"; } }
            public virtual string Total { get { return "Total"; } }
            public virtual string uuid { get { return "uuid"; } }
            public virtual string VersionCFDI { get { return "VersionCFDI"; } }
            public virtual string XML { get { return "XML"; } }
        }
    }
}
