/*
 * Holds ERP settings: three path strings, two decimal values, two dates and a list of per-template
 * minimum and maximum day counts. Each class pairs its properties with a nested FieldNames class
 * of string keys.
 */
using System;
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP
{
    public class CLS_ConfigPlantillaInfo
    {
        public int IdPlantilla { get; set; }
        public int DiasMinimo { get; set; }
        public int DiasMaximo { get; set; }

        public class FieldNames
        {
            public const string IdPlantilla = "IdPlantilla";
            /// <summary>
            /// DiasMinimo and DiasMaximo map to DMinimo and DMaximo, not to their property names,
            /// so lookups must go through these constants rather than nameof.
            /// </summary>
            public const string DiasMinimo = "DMinimo";
            public const string DiasMaximo = "DMaximo";
        }
    }

    public class CLS_ConfigERPInfo
    {
        public int Id { get; set; }
        public string TxtPath { get; set; }
        public string ErroresPath { get; set; }
        public string ExitososPath { get; set; }
        public decimal DiferenciaCantidades { get; set; }
        public DateTime FechaEntradaVigor { get; set; }
        public decimal ToleranciaEntregaPendiente { get; set; }
        public DateTime FechaInicioValidacion { get; set; }

        /// <summary>
        /// There is no initializer, so Plantillas is null, not empty, until assigned. FieldNames
        /// has no key for it.
        /// </summary>
        public List<CLS_ConfigPlantillaInfo> Plantillas { get; set; }

        public class FieldNames
        {
            /// <summary>
            /// Id maps to NUM_DOC, the same key the other classes in this document use for their
            /// Id.
            /// </summary>
            public const string Id = "NUM_DOC";
            public const string TxtPath = "TxtPath";
            public const string ErroresPath = "ErroresPath";
            public const string ExitososPath = "ExitososPath";
            public const string DiferenciaCantidades = "DiferenciaCantidades";
            public const string FechaEntradaVigor = "FechaEntradaVigor";
            public const string ToleranciaEntregaPendiente = "ToleranciaEntregaPendiente";
            public const string FechaInicioValidacion = "FechaInicioValidacion";

        }
    }
}
