/*
 * Maps the gMaestra column names of the base CLS_gMaestraInfo.FieldNames to SAT-side columns. The
 * nested DataBaseFieldName class declares 51 constants, and the class overrides 51 name
 * properties, each returning one of them. Code that reads through a base-typed reference gets
 * these values by virtual dispatch. Most values are the constant name plus SAT, but several differ
 * from the name, so a value must be read rather than derived.
 */
using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    /// <summary>
    /// Every property below uses override, so each must be virtual or abstract in the base
    /// FieldNames; one with no matching base member will not compile.
    /// </summary>
    public class CLS_gMaestraSATFieldNames : Guardata.Core.EntityObjects.CLS_gMaestraInfo.FieldNames
    {
        /// <summary>
        /// Declared with new, so it hides any inherited member of the same name; callers reach
        /// these constants as CLS_gMaestraSATFieldNames.DataBaseFieldName.
        /// </summary>
        new public class DataBaseFieldName
        {
            /// <summary>
            /// ID is the only value without the SAT suffix and is spelled Num_doc here, while
            /// CLS_RecbioSATFieldNames and the Grupos mappings use NUM_DOC.
            /// </summary>
            public const string ID = "Num_doc";
            public const string IdPDF = "IdPDFSAT";
            public const string AgrupacionId = "AgrupacionIdSAT";
            /// <summary>
            /// Año maps to AnioSAT, spelled without ñ, whereas CLS_GruposComprobantesSATFieldNames
            /// maps its Año to AñoSAT.
            /// </summary>
            public const string Año = "AnioSAT";
            public const string Mes = "MesSAT";
            public const string Cancelado = "CanceladoSAT";
            public const string FechaTimbrado = "FechaTimbradoSAT";
            public const string FechaFacturacion = "FechaFacturacionSAT";
            public const string Origen = "OrigenSAT";
            /// <summary>
            /// The lowercase uuid name follows the base member it overrides; its value is UUIDSAT
            /// in capitals.
            /// </summary>
            public const string uuid = "UUIDSAT";
            public const string Serie = "SerieSAT";
            public const string Folio = "FolioSAT";
            public const string RFCEmisor = "RFCEmisorSAT";
            public const string RFCReceptor = "RFCReceptorSAT";
            public const string RazonSocialEmisor = "RazonSocialEmisorSAT";
            public const string RazonSocialReceptor = "RazonSocialReceptorSAT";
            public const string Subtotal = "SubtotalSAT";
            public const string Iva = "IvaSAT";
            public const string Total = "TotalSAT";
            public const string XML = "XmlSAT";
            public const string TipoComprobante = "TipoComprobanteSAT";
            public const string Moneda = "MonedaSAT";
            /// <summary>
            /// TipoDeCambio maps to TipoCambioSAT, dropping the De, while CLS_RecbioSATFieldNames
            /// maps TipodeCambio to TipodeCambioSAT.
            /// </summary>
            public const string TipoDeCambio = "TipoCambioSAT";
            public const string Informacion = "InformacionSAT";
            public const string IsValid = "IsValidSAT";
            public const string ClaveNomina = "ClaveNominaSAT";
            public const string TipoNomina = "TipoNominaSAT";
            public const string PeriodicidadPago = "PeriodicidadPagoSAT";
            public const string FechaPago = "FechaPagoSAT";
            public const string PolizaGenerada = "PolizaGeneradaSAT";
            public const string FechaGeneracionPoliza = "FechaGeneracionPolizaSAT";
            public const string CanceladoContabilizado = "CanceladoContabilizadoSAT";
            public const string AcuseCancelado = "AcuseCanceladoSAT";
            public const string Descuento = "DescuentoSAT";
            public const string ISHPorcentaje = "ISHPorcentajeSAT";
            public const string ISHImporte = "ISHImporteSAT";
            /// <summary>
            /// No property named Version is overridden here; this constant is returned by the
            /// VersionCFDI override.
            /// </summary>
            public const string Version = "VersionSAT";
            public const string FormaDePago = "FormaDePagoSAT";
            public const string MetodoDePago = "MetodoDePagoSAT";
            /// <summary>
            /// EstatusSAT and FechaIniSAT already end in SAT and their values equal their names, so
            /// no second suffix is added.
            /// </summary>
            public const string EstatusSAT = "EstatusSAT";
            public const string FechaIniSAT = "FechaIniSAT";
            /// <summary>
            /// FechaUltSAT holds FechaActualizacionSAT, a value that cannot be derived from the
            /// constant name.
            /// </summary>
            public const string FechaUltSAT = "FechaActualizacionSAT";
            public const string MontoPago = "MontoPagoSAT";
            public const string FechaCancelacion = "FechaCancelacionSAT";
            public const string FechaCambioEstatus = "FechaCambioEstatusSAT";
            public const string LugarExpedicion = "LugarExpedicionSAT";
            /// <summary>
            /// In the five Observaciones values the digit follows SAT: Observaciones3 gives
            /// ObservacionesSAT3.
            /// </summary>
            public const string Observaciones1 = "ObservacionesSAT1";
            public const string Observaciones2 = "ObservacionesSAT2";
            public const string Observaciones3 = "ObservacionesSAT3";
            public const string Observaciones4 = "ObservacionesSAT4";
            public const string Observaciones5 = "ObservacionesSAT5";
        }  
        
        /// <summary>
        /// The overrides are not in the constants' order; each returns the constant of its own
        /// name, apart from VersionCFDI.
        /// </summary>
        public override string AgrupacionId { get { return DataBaseFieldName.AgrupacionId; } }
        public override string Cancelado { get { return DataBaseFieldName.Cancelado;  } }
        public override string ClaveNomina { get { return DataBaseFieldName.ClaveNomina; } }
        public override string Año { get { return DataBaseFieldName.Año; } }
        public override string CanceladoContabilizado { get { return DataBaseFieldName.CanceladoContabilizado; } }
        public override string FechaFacturacion { get { return DataBaseFieldName.FechaFacturacion; } }
        public override string FechaGeneracionPoliza { get { return DataBaseFieldName.FechaGeneracionPoliza; } }
        public override string FechaPago { get { return DataBaseFieldName.FechaPago; } }
        public override string FechaTimbrado { get { return DataBaseFieldName.FechaTimbrado; } }
        public override string Folio { get { return DataBaseFieldName.Folio; } }
        /// <summary>
        /// ID is upper case here, unlike the Id members of the other FieldNames classes, and
        /// returns Num_doc.
        /// </summary>
        public override string ID { get { return DataBaseFieldName.ID; } }
        public override string IdPDF { get { return DataBaseFieldName.IdPDF; } }
        public override string Informacion { get { return DataBaseFieldName.Informacion; } }
        public override string IsValid { get { return DataBaseFieldName.IsValid; } }
        public override string Iva { get { return DataBaseFieldName.Iva; } }
        public override string Mes { get { return DataBaseFieldName.Mes; } }
        public override string Moneda { get { return DataBaseFieldName.Moneda; } }
        public override string Origen { get { return DataBaseFieldName.Origen; } }
        public override string PeriodicidadPago { get { return DataBaseFieldName.PeriodicidadPago; } }
        public override string PolizaGenerada { get { return DataBaseFieldName.PolizaGenerada; } }
        public override string RazonSocialEmisor { get { return DataBaseFieldName.RazonSocialEmisor; } }
        public override string RazonSocialReceptor { get { return DataBaseFieldName.RazonSocialReceptor; } }
        public override string RFCEmisor { get { return DataBaseFieldName.RFCEmisor; } }
        public override string RFCReceptor { get { return DataBaseFieldName.RFCReceptor; } }
        public override string Subtotal { get { return DataBaseFieldName.Subtotal; } }
        public override string Serie { get { return DataBaseFieldName.Serie; } }
        public override string TipoComprobante { get { return DataBaseFieldName.TipoComprobante; } }
        public override string TipoDeCambio { get { return DataBaseFieldName.TipoDeCambio; } }
        public override string TipoNomina { get { return DataBaseFieldName.TipoNomina; } }
        public override string Total { get { return DataBaseFieldName.Total; } }
        public override string uuid { get { return DataBaseFieldName.uuid; } }
        public override string XML { get { return DataBaseFieldName.XML; } }
        public override string AcuseCancelado { get { return DataBaseFieldName.AcuseCancelado; } }
        public override string Descuento { get { return DataBaseFieldName.Descuento; } }
        public override string ISHPorcentaje { get { return DataBaseFieldName.ISHPorcentaje; } }
        public override string ISHImporte { get { return DataBaseFieldName.ISHImporte; } }
        /// <summary>
        /// The only override whose name differs from its constant: VersionCFDI returns
        /// DataBaseFieldName.Version, which is VersionSAT.
        /// </summary>
        public override string VersionCFDI { get { return DataBaseFieldName.Version; } }
        public override string FormaDePago { get { return DataBaseFieldName.FormaDePago; } }
        public override string MetodoDePago { get { return DataBaseFieldName.MetodoDePago; } }
        /// <summary>
        /// Property, constant and column all share the name EstatusSAT.
        /// </summary>
        public override string EstatusSAT { get { return DataBaseFieldName.EstatusSAT; } }
        public override string FechaIniSAT { get { return DataBaseFieldName.FechaIniSAT; } }
        /// <summary>
        /// Returns FechaActualizacionSAT, so a lookup by the FechaUltSAT name finds this column
        /// under a different spelling.
        /// </summary>
        public override string FechaUltSAT { get { return DataBaseFieldName.FechaUltSAT; } }
        public override string MontoPago { get { return DataBaseFieldName.MontoPago; } }
        public override string FechaCancelacion { get { return DataBaseFieldName.FechaCancelacion; } }
        public override string FechaCambioEstatus { get { return DataBaseFieldName.FechaCambioEstatus; } }
        public override string LugarExpedicion { get { return DataBaseFieldName.LugarExpedicion; } }
        /// <summary>
        /// Each of the five Observaciones overrides returns its own numbered constant; adding a
        /// sixth needs a base member, a constant and an override.
        /// </summary>
        public override string Observaciones1 { get { return DataBaseFieldName.Observaciones1; } }
        public override string Observaciones2 { get { return DataBaseFieldName.Observaciones2; } }
        public override string Observaciones3 { get { return DataBaseFieldName.Observaciones3; } }
        public override string Observaciones4 { get { return DataBaseFieldName.Observaciones4; } }
        public override string Observaciones5 { get { return DataBaseFieldName.Observaciones5; } }
    } 
}
