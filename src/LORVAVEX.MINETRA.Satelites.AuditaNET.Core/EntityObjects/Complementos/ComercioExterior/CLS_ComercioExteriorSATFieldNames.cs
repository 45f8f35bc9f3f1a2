/*
 * Supplies SAT-suffixed name strings for the ComercioExterior fields in two forms. The instance
 * overrides replace the base FieldNames members. Code that reads names through a base-typed
 * FieldNames reference and is handed this subclass gets, for example, IncotermSAT. The nested
 * constants repeat the same strings where a compile-time value is needed, plus an ID entry.
 */
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;
using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.ComercioExterior
{
    public class CLS_ComercioExteriorSATFieldNames : CLS_ComercioExteriorInfo.FieldNames
    {
        /// <summary>
        /// Each override returns its own property name with SAT appended, so Incoterm gives
        /// IncotermSAT and TotalUSD gives TotalUSDSAT.
        /// </summary>
        public override string CertificadoOrigen => "CertificadoOrigenSAT";
        public override string ClaveDePedimento => "ClaveDePedimentoSAT";
        public override string Incoterm => "IncotermSAT";
        public override string MotivoTraslado => "MotivoTrasladoSAT";
        public override string NumCertificadoOrigen => "NumCertificadoOrigenSAT";
        public override string NumeroExportadorConfiable => "NumeroExportadorConfiableSAT";
        public override string Observaciones => "ObservacionesSAT";
        public override string OperacionBookId => "OperacionBookIdSAT";
        public override string OperacionGenericId => "OperacionGenericIdSAT";
        public override string OperacionId => "OperacionIdSAT";
        public override string Subdivision => "SubdivisionSAT";
        public override string TipoCambioUSD => "TipoCambioUSDSAT";
        public override string TipoOperacion => "TipoOperacionSAT";
        public override string TotalUSD => "TotalUSDSAT";
        public override string Version => "VersionSAT";

        /// <summary>
        /// Constants cannot override the instance properties above, so these repeat the override
        /// strings one for one. Editing a value in one list but not the other makes the two name
        /// sources disagree.
        /// </summary>
        public class DataBaseFieldName
        {
            /// <summary>
            /// ID has no override counterpart above and is the only entry here without the SAT
            /// suffix.
            /// </summary>
            public const string ID = "NUM_DOC";
            public const string CertificadoOrigen = "CertificadoOrigenSAT";
            public const string ClaveDePedimento = "ClaveDePedimentoSAT";
            public const string Incoterm = "IncotermSAT";
            public const string MotivoTraslado = "MotivoTrasladoSAT";
            public const string NumCertificadoOrigen = "NumCertificadoOrigenSAT";
            public const string NumeroExportadorConfiable = "NumeroExportadorConfiableSAT";
            public const string Observaciones = "ObservacionesSAT";
            public const string OperacionBookId = "OperacionBookIdSAT";
            public const string OperacionGenericId = "OperacionGenericIdSAT";
            public const string OperacionId = "OperacionIdSAT";
            public const string Subdivision = "SubdivisionSAT";
            public const string TipoCambioUSD = "TipoCambioUSDSAT";
            public const string TipoOperacion = "TipoOperacionSAT";
            public const string TotalUSD = "TotalUSDSAT";
            public const string Version = "VersionSAT";
        }

    }
}
