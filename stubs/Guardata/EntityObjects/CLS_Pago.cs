// Stand-in for the maker's Guardata.Core assembly (not available):
// LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_Pago,
// the payment (pago10:Pago) of a payment complement.
// Nested FieldNames: column names, derived and overridden by AuditaNET's CLS_PagoSATFieldsName.
// Only the members AuditaNET's code uses.
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>Guardata entity: payment (pago10:Pago) of a payment complement.</summary>
    public class CLS_Pago
    {
        public string FechaPago { get; set; }
        public string FormaDePagoP { get; set; }
        public string MonedaP { get; set; }
        public string TipoCambioP { get; set; }
        public string Monto { get; set; }
        public string NumOperacion { get; set; }
        public string RFC { get; set; }
        public string RfcEmisorCtaOrd { get; set; }
        public string NomBancoOrdExt { get; set; }
        public string CtaOrdenante { get; set; }
        public string RfcEmisorCtaBen { get; set; }
        public string CtaBeneficiario { get; set; }
        public string TipoCadPago { get; set; }
        public string CertPago { get; set; }
        public string CadPago { get; set; }
        public string SelloPago { get; set; }
        /// <summary>Related documents paid.</summary>
        public List<CLS_DoctoRelacionado> Documentos { get; set; } = new List<CLS_DoctoRelacionado>();
        /// <summary>Taxes of the payment.</summary>
        public List<CLS_Impuestos> Impuestos { get; set; } = new List<CLS_Impuestos>();

        /// <summary>Column names of the book; each defaults to the member's own name.</summary>
        public class FieldNames
        {
            public virtual string CadPago { get { return "CadPago"; } }
            public virtual string CertPago { get { return "CertPago"; } }
            public virtual string ComprobanteBookId { get { return "ComprobanteBookId"; } }
            public virtual string ComprobanteId { get { return "ComprobanteId"; } }
            public virtual string CtaBeneficiario { get { return "CtaBeneficiario"; } }
            public virtual string CtaOrdenante { get { return "CtaOrdenante"; } }
            public virtual string FechaPago { get { return "FechaPago"; } }
            public virtual string FormaDePagoP { get { return "FormaDePagoP"; } }
            public virtual string ID { get { return "ID"; } }
            public virtual string IsGenerated { get { return "IsGenerated"; } }
            public virtual string MonedaP { get { return "MonedaP"; } }
            public virtual string Monto { get { return "Monto"; } }
            public virtual string NomBancoOrdExt { get { return "NomBancoOrdExt"; } }
            public virtual string NumOperacion { get { return "NumOperacion"; } }
            public virtual string OperacionId { get { return "OperacionId"; } }
            public virtual string RFC { get { return "RFC"; } }
            public virtual string RfcEmisorCtaBen { get { return "RfcEmisorCtaBen"; } }
            public virtual string RfcEmisorCtaOrd { get { return "RfcEmisorCtaOrd"; } }
            public virtual string SelloPago { get { return "SelloPago"; } }
            public virtual string TipoCadPago { get { return "TipoCadPago"; } }
            public virtual string TipoCambioP { get { return "TipoCambioP"; } }
        }
    }
}
