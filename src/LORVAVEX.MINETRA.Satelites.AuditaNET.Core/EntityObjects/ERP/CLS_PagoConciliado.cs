/*
 * Holds one payment record: its ERP fields, SAT-suffixed counterparts, boolean flags, message text
 * and a list of per-invoice records of the same pattern. The nested FieldNames class has a string
 * key for every payment property except Facturas, and FieldNames.Details does the same for every
 * property of the invoice class. Most keys equal the property name. The exceptions are Id, which
 * maps to NUM_DOC at both levels, and NoDocumentopago, which maps to NoDocumentoPago, so lookups
 * must use the constants rather than nameof. No member computes anything; every value holds
 * whatever the caller assigns.
 */
using System;
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP
{
    public class CLS_PagoConciliado_Info
    {
        /// <summary>
        /// Its key is NUM_DOC, not Id.
        /// </summary>
        public int Id { get; set; }

        /// <summary>
        /// The property name has a lower-case p, but its key NoDocumentoPago has an upper-case P,
        /// so a case-sensitive match on the property name will not find it.
        /// </summary>
        public string NoDocumentopago { get; set; }

        public string RFCEmpresa { get; set; }

        public string Clave { get; set; }

        public string RFC { get; set; }

        public string RazonSocial { get; set; }

        /// <summary>
        /// This is a non-nullable DateTime, so a missing date cannot be null; an unset value reads
        /// as DateTime.MinValue.
        /// </summary>
        public DateTime FechaPago { get; set; }

        public string FormaPago { get; set; }

        public string Moneda { get; set; }

        public string TipoComprobante { get; set; }

        public string OrigenComprobante { get; set; }

        /// <summary>
        /// Decimal, unlike the double TipoCambio in CLS_PagosERPInfo. Copying from there needs an
        /// explicit cast, which throws OverflowException for NaN, infinity or out-of-range values.
        /// </summary>
        public decimal TipoCambio { get; set; }

        public decimal MontoPago { get; set; }

        public string SeriePago { get; set; }

        public string FolioPago { get; set; }

        public string UUIDPago { get; set; }

        /// <summary>
        /// From here to MontoPagoSAT come SAT-suffixed fields. Five have an unsuffixed twin above
        /// (UUIDPago, FechaPago, Moneda, TipoCambio and MontoPago); RFCReceptorSAT, RFCEmisorSAT,
        /// NombreEmisorSAT, FechaFacturacionSAT and FechaTimbradoSAT have none.
        /// </summary>
        public string RFCReceptorSAT { get; set; }

        public string RFCEmisorSAT { get; set; }

        public string NombreEmisorSAT { get; set; }

        public string UUIDPagoSAT { get; set; }

        /// <summary>
        /// Like FechaPago, this is non-nullable, so an unset value holds DateTime.MinValue rather
        /// than null.
        /// </summary>
        public DateTime FechaPagoSAT { get; set; }

        public DateTime FechaFacturacionSAT { get; set; }

        public DateTime FechaTimbradoSAT { get; set; }

        public string MonedaSAT { get; set; }

        public decimal TipoCambioSAT { get; set; }

        public decimal MontoPagoSAT { get; set; }

        /// <summary>
        /// This and the other bool flags default to false, so a freshly created instance reads as
        /// ExisteSAT false, DatosCorrectos false and so on until a caller sets them.
        /// </summary>
        public bool ExisteSAT { get; set; }

        public bool DatosCorrectos { get; set; }

        public bool ExisteEmpresa { get; set; }

        public bool Notificar { get; set; }

        public string CorreoProveedor { get; set; }

        /// <summary>
        /// This is a string here, while CLS_ConfigERPInfo.Plantillas is a list of
        /// CLS_ConfigPlantillaInfo; the same name carries a different type.
        /// </summary>
        public string Plantillas { get; set; }

        public string Mensajes { get; set; }

        public bool Obligatorio { get; set; }

        public bool EstatusPagoSAT { get; set; }

        /// <summary>
        /// The lower-case p in EstatuspagoERPEnSAT is kept in its key as well, so any name-based
        /// lookup must match that spelling exactly.
        /// </summary>
        public bool EstatuspagoERPEnSAT { get; set; }

        public bool SustitucionPago { get; set; }

        public bool CambioEstatus { get; set; }

        /// <summary>
        /// This list is null until assigned, and FieldNames has no key for it. Its elements are the
        /// nested CLS_FacturaConcliada_Info class below.
        /// </summary>
        public List<CLS_FacturaConcliada_Info> Facturas { get; set; }

        /// <summary>
        /// The keys are string constants. Because they cannot be overridden, a changed key must be
        /// changed here directly.
        /// </summary>
        public class FieldNames
        {
            public const String Id = "NUM_DOC";
            public const String NoDocumentopago = "NoDocumentoPago";
            public const String RFCEmpresa = "RFCEmpresa";
            public const String Clave = "Clave";
            public const String RFC = "RFC";
            public const String RazonSocial = "RazonSocial";
            public const String FechaPago = "FechaPago";
            public const String FormaPago = "FormaPago";
            public const String Moneda = "Moneda";
            public const String TipoComprobante = "TipoComprobante";
            public const String OrigenComprobante = "OrigenComprobante";
            public const String TipoCambio = "TipoCambio";
            public const String MontoPago = "MontoPago";
            public const String SeriePago = "SeriePago";
            public const String FolioPago = "FolioPago";
            public const String UUIDPago = "UUIDPago";
            public const String RFCReceptorSAT = "RFCReceptorSAT";
            public const String RFCEmisorSAT = "RFCEmisorSAT";
            public const String NombreEmisorSAT = "NombreEmisorSAT";
            public const String UUIDPagoSAT = "UUIDPagoSAT";
            public const String FechaPagoSAT = "FechaPagoSAT";
            public const String FechaFacturacionSAT = "FechaFacturacionSAT";
            public const String FechaTimbradoSAT = "FechaTimbradoSAT";
            public const String MonedaSAT = "MonedaSAT";
            public const String TipoCambioSAT = "TipoCambioSAT";
            public const String MontoPagoSAT = "MontoPagoSAT";
            public const String ExisteSAT = "ExisteSAT";
            public const String DatosCorrectos = "DatosCorrectos";
            public const String ExisteEmpresa = "ExisteEmpresa";
            public const String Notificar = "Notificar";
            public const String CorreoProveedor = "CorreoProveedor";
            public const String Plantillas = "Plantillas";
            public const String Mensajes = "Mensajes";
            public const String Obligatorio = "Obligatorio";
            public const String EstatusPagoSAT = "EstatusPagoSAT";
            public const String EstatuspagoERPEnSAT = "EstatuspagoERPEnSAT";
            public const String SustitucionPago = "SustitucionPago";
            public const String CambioEstatus = "CambioEstatus";
            /// <summary>
            /// These are keys for CLS_FacturaConcliada_Info, one per property, in declaration
            /// order. ExisteSAT, DatosCorrectos, ExisteEmpresa, Mensajes and Obligatorio use the
            /// same strings as the payment-level keys, so a key alone does not tell which level it
            /// belongs to.
            /// </summary>
            public class Details
            {
                /// <summary>
                /// This is the same NUM_DOC string as the payment-level Id key.
                /// </summary>
                public const String Id = "NUM_DOC";
                public const String IdPagoERP = "IdPagoERP";
                public const String SerieFactura = "SerieFactura";
                public const String FolioFactura = "FolioFactura";
                public const String UUIDFactura = "UUIDFactura";
                public const String MonedaDR = "MonedaDR";
                public const String TipoCambioDR = "TipoCambioDR";
                public const String MetodoPago = "MetodoPago";
                public const String Parcialidad = "Parcialidad";
                public const String Departamento = "Departamento";
                public const String ReferenciaERP = "ReferenciaERP";
                public const String FechaRegistro = "FechaRegistro";
                public const String FechaFacturacion = "FechaFacturacion";
                public const String ImporteFactura = "ImporteFactura";
                public const String ImportePagado = "ImportePagado";
                public const String SaldoFactura = "SaldoFactura";
                public const String Comentarios = "Comentarios";
                public const String UUIDFacturaSAT = "UUIDFacturaSAT";
                public const String MetodoPagoSAT = "MetodoPagoSAT";
                public const String MonedaDRSAT = "MonedaDRSAT";
                public const String TipoCambioDRSAT = "TipoCambioDRSAT";
                public const String ImportePagadoSAT = "ImportePagadoSAT";
                public const String ImporteFacturaSAT = "ImporteFacturaSAT";
                public const String DiferenciaFactura = "DiferenciaFactura";
                public const String DiferenciaPago = "DiferenciaPago";
                public const String ExisteSAT = "ExisteSAT";
                public const String DatosCorrectos = "DatosCorrectos";
                public const String ExisteEmpresa = "ExisteEmpresa";
                public const String Mensajes = "Mensajes";
                public const String Errores = "Errores";
                public const String Obligatorio = "Obligatorio";
                public const String EstatusFacturaSAT = "EstatusFacturaSAT";
                public const String EstatusFacturaERPEnSAT = "EstatusFacturaERPEnSAT";
                public const String SustitucionFactura = "SustitucionFactura";
            }
        }
        /// <summary>
        /// The explicit values fix Clientes at 0 and Proveedores at 1, so reordering or inserting
        /// members does not change existing numbers. No property in this file is typed Origen;
        /// OrigenComprobante is a string.
        /// </summary>
        public enum Origen
        {
            Clientes = 0,
            Proveedores = 1
        }

        /// <summary>
        /// This class is nested, so outside this type its full name is
        /// CLS_PagoConciliado_Info.CLS_FacturaConcliada_Info. Its dates default to
        /// DateTime.MinValue, its decimals to 0, its bools to false and its strings to null.
        /// </summary>
        public class CLS_FacturaConcliada_Info
        {
            public int Id { get; set; }

            public int IdPagoERP { get; set; }

            public string SerieFactura { get; set; }

            public string FolioFactura { get; set; }

            public string UUIDFactura { get; set; }

            public string MonedaDR { get; set; }

            /// <summary>
            /// Decimal here, while TipoCambioDR in CLS_PagosERPInfo is a double, so copying it
            /// needs an explicit conversion.
            /// </summary>
            public decimal TipoCambioDR { get; set; }

            public string MetodoPago { get; set; }

            public string Parcialidad { get; set; }

            public string Departamento { get; set; }

            public string ReferenciaERP { get; set; }

            /// <summary>
            /// Non-nullable, unlike the DateTime? FechaRegistro in CLS_PagosERPInfo. Copying a null
            /// from there through .Value throws InvalidOperationException.
            /// </summary>
            public DateTime FechaRegistro { get; set; }

            public DateTime FechaFacturacion { get; set; }

            /// <summary>
            /// ImporteFactura, ImportePagado and SaldoFactura are decimals here but doubles in
            /// CLS_PagosERPInfo. A (decimal) cast of NaN or infinity throws OverflowException.
            /// </summary>
            public decimal ImporteFactura { get; set; }

            public decimal ImportePagado { get; set; }

            public decimal SaldoFactura { get; set; }

            public string Comentarios { get; set; }

            /// <summary>
            /// UUIDFacturaSAT, MetodoPagoSAT, MonedaDRSAT, TipoCambioDRSAT, ImportePagadoSAT and
            /// ImporteFacturaSAT each mirror an unsuffixed field above.
            /// </summary>
            public string UUIDFacturaSAT { get; set; }

            public string MetodoPagoSAT { get; set; }

            public string MonedaDRSAT { get; set; }

            public decimal TipoCambioDRSAT { get; set; }

            public decimal ImportePagadoSAT { get; set; }

            public decimal ImporteFacturaSAT { get; set; }

            /// <summary>
            /// DiferenciaFactura and DiferenciaPago are plain auto-properties. They are not derived
            /// from the import fields, so they hold only what a caller assigns, and 0 if nothing is
            /// assigned.
            /// </summary>
            public decimal DiferenciaFactura { get; set; }

            public decimal DiferenciaPago { get; set; }

            public bool ExisteSAT { get; set; }

            public bool DatosCorrectos { get; set; }

            public bool ExisteEmpresa { get; set; }

            public string Mensajes { get; set; }

            /// <summary>
            /// Only the invoice level has an Errores field; the payment level keeps only Mensajes.
            /// </summary>
            public string Errores { get; set; }

            public bool Obligatorio { get; set; }

            public bool EstatusFacturaSAT { get; set; }

            public bool EstatusFacturaERPEnSAT { get; set; }

            public bool SustitucionFactura { get; set; }
        }
    }
}
