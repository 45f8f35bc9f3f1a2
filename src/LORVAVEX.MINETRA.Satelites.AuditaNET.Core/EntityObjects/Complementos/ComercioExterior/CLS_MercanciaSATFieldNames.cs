/*
 * Maps seven CLS_Mercancia properties to SAT-suffixed names, such as ValorDolares to
 * ValorDolaresSAT. The nested Fields class lists them again as constants, plus an Id entry.
 */
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.ComercioExterior
{
    public class CLS_MercanciaSATFieldNames : CLS_Mercancia.FieldNames
    {
        public override string NoIdentificacion => "NoIdentificacionSAT";
        public override string FraccionArancelaria => "FraccionArancelariaSAT";
        public override string CantidadAduana => "CantidadAduanaSAT";
        public override string UnidadAduana => "UnidadAduanaSAT";
        public override string ValorUnitarioAduana => "ValorUnitarioAduanaSAT";
        public override string ValorDolares => "ValorDolaresSAT";
        /// <summary>
        /// OperacionIdSAT is also returned by the ComercioExterior and DescripcionEspecifica name
        /// classes for their OperacionId.
        /// </summary>
        public override string OperacionId => "OperacionIdSAT";

        public class Fields
        {
            /// <summary>
            /// Id has no override above and is the only entry in Fields without the SAT suffix.
            /// </summary>
            public const string Id = "Num_Doc";
            public const string NoIdentificacion = "NoIdentificacionSAT";
            public const string FraccionArancelaria = "FraccionArancelariaSAT";
            public const string CantidadAduana = "CantidadAduanaSAT";
            public const string UnidadAduana = "UnidadAduanaSAT";
            public const string ValorUnitarioAduana = "ValorUnitarioAduanaSAT";
            public const string ValorDolares = "ValorDolaresSAT";
            public const string OperacionId = "OperacionIdSAT";
        }

    }
}
