/*
 * Holds one flat ERP row that combines a payment's fields with the fields of a single invoice,
 * plus a HasError flag. Because one instance carries one invoice's fields, several invoices under
 * one payment would repeat the payment fields across instances. Numbers are doubles and dates are
 * nullable, unlike the decimal and non-nullable types in CLS_PagoConciliado_Info, so moving values
 * between them needs explicit conversions and null handling. The nested FieldNames keys equal
 * their property names, except Id, which maps to NUM_DOC.
 */
using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP
{
    public class CLS_PagosERPInfo
    {
        public int MyProperty { get; set; }

        /// <summary>
        /// Its key is NUM_DOC, shared with the other classes' Id keys.
        /// </summary>
        public int Id { get; set; }

        public string Version { get; set; }

        public string RFCEmisor { get; set; }

        public string OrigenComprobante { get; set; }

        public string TipoComprobante { get; set; }

        public string NoDocumentoPago { get; set; }

        public string SeriePago { get; set; }

        public string FolioPago { get; set; }

        public string UUIDPago { get; set; }

        public string ClaveProveedor { get; set; }

        public string RFCProveedor { get; set; }

        public string RazonSocialProveedor { get; set; }

        /// <summary>
        /// This is nullable and defaults to null, so callers must check HasValue before reading
        /// .Value, which throws InvalidOperationException when the value is null.
        /// </summary>
        public DateTime? FechaPago { get; set; }

        public string FormaPago { get; set; }

        public string Moneda { get; set; }

        /// <summary>
        /// Double arithmetic is binary, so a value such as 0.1 is not held exactly. Converting it
        /// to decimal needs an explicit cast, which throws OverflowException for NaN or infinity.
        /// </summary>
        public double TipoCambio { get; set; }

        public double MontoPago { get; set; }

        public DateTime? FechaRegistro { get; set; }

        /// <summary>
        /// From SerieFactura on, the fields describe one invoice. Each instance holds exactly one
        /// set of them.
        /// </summary>
        public string SerieFactura { get; set; }

        public string FolioFactura { get; set; }

        public string UUIDFactura { get; set; }

        public DateTime? FechaFacturacion { get; set; }

        public string MonedaDR { get; set; }

        public double TipoCambioDR { get; set; }

        public string Parcialidad { get; set; }

        public double ImporteFactura { get; set; }

        public double ImportePagado { get; set; }

        public double SaldoFactura { get; set; }

        public string Departamento { get; set; }

        public string ReferenciaERP { get; set; }

        /// <summary>
        /// A plain bool that defaults to false and is set only by callers; nothing here derives it
        /// from the other fields.
        /// </summary>
        public bool HasError { get; set; }

        public string MetodoPago { get; set; }

        public string Comentarios { get; set; }

        public class FieldNames
        {
            /// <summary>
            /// NUM_DOC is the only key that differs from its property name; every other key repeats
            /// the property name exactly.
            /// </summary>
            public const string Id = "NUM_DOC";
            public const string Version = "Version";
            public const string RFCEmisor = "RFCEmisor";
            public const string OrigenComprobante = "OrigenComprobante";
            public const string TipoComprobante = "TipoComprobante";
            public const string NoDocumentoPago = "NoDocumentoPago";
            public const string SeriePago = "SeriePago";
            public const string FolioPago = "FolioPago";
            public const string UUIDPago = "UUIDPago";
            public const string ClaveProveedor = "ClaveProveedor";
            public const string RFCProveedor = "RFCProveedor";
            public const string RazonSocialProveedor = "RazonSocialProveedor";
            public const string FechaPago = "FechaPago";
            public const string FormaPago = "FormaPago";
            public const string Moneda = "Moneda";
            public const string TipoCambio = "TipoCambio";
            public const string MontoPago = "MontoPago";
            public const string FechaRegistro = "FechaRegistro";
            public const string SerieFactura = "SerieFactura";
            public const string FolioFactura = "FolioFactura";
            public const string UUIDFactura = "UUIDFactura";
            public const string FechaFacturacion = "FechaFacturacion";
            public const string MonedaDR = "MonedaDR";
            public const string TipoCambioDR = "TipoCambioDR";
            public const string Parcialidad = "Parcialidad";
            public const string ImporteFactura = "ImporteFactura";
            public const string ImportePagado = "ImportePagado";
            public const string SaldoFactura = "SaldoFactura";
            public const string Departamento = "Departamento";
            public const string ReferenciaERP = "ReferenciaERP";
            public const string HasError = "HasError";
            public const string MetodoPago = "MetodoPago";
            public const string Comentarios = "Comentarios";
        }
    }
}
