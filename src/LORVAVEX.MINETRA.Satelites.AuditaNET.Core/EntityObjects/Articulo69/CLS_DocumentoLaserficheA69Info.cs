/*
 * Carries one Articulo69B record for an RFC: identity, the IsArticulo69 flag and Tipo, four Info
 * texts for the Presunto, Desvirtuaron and Definitivo stages, a FechaSAT and FechaDOF date per
 * stage, list and validation dates, a status and an origin. Nested FielNames holds the field name
 * for each property, and the underscore constants at class level repeat those names so callers can
 * write CLS_Articulo69BInfo._RFC without going through the nested class.
 */
using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69
{
    public class CLS_Articulo69BInfo
    {
        public int Id { get; set; }
        public string RFC { get; set; }
        public string RazonSocial { get; set; }
        /// <summary>
        /// IsArticulo69 is a plain bool, so false covers both a record marked false and one where
        /// the flag was never set.
        /// </summary>
        public bool IsArticulo69 { get; set; }
        public string Tipo { get; set; }
        public string InfoSATPresunto { get; set; }
        public string InfoDOFPresunto { get; set; }
        public string InfoDesvirtuaron { get; set; }
        public string InfoDefinitivo { get; set; }
        /// <summary>
        /// Each stage has a SAT date and a DOF date; DateTime can't be null, so a stage date that
        /// was never assigned holds DateTime.MinValue and has to be compared against that value.
        /// </summary>
        public DateTime FechaSATPresunto { get; set; }
        public DateTime FechaDOFPresunto { get; set; }
        public DateTime FechaSATDesvirtuaron { get; set; }
        public DateTime FechaDOFDesvirtuaron { get; set; }
        public DateTime FechaSATDefinitivo { get; set; }
        public DateTime FechaDOFDefinitivo { get; set; }
        public DateTime FechaListaSAT { get; set; }
        public DateTime FechaActualizacionLista { get; set; }
        public DateTime FechaValidacionRFC { get; set; }
        public string EstatusInvestigacion { get; set; }
        public string Origen { get; set; }

        #region Constructores

        #endregion Construcctores

        #region Fields
        public class FielNames
        {
            /// <summary>
            /// Id pairs with NUM_DOC; every other entry's value equals its property name.
            /// </summary>
            public const string Id = "NUM_DOC";
            public const string RFC = "RFC";
            public const string RazonSocial = "RazonSocial";
            public const string IsArticulo69 = "IsArticulo69";
            public const string Tipo = "Tipo";
            public const string InfoSATPresunto = "InfoSATPresunto";
            public const string InfoDOFPresunto = "InfoDOFPresunto";
            public const string InfoDesvirtuaron = "InfoDesvirtuaron";
            public const string InfoDefinitivo = "InfoDefinitivo";
            public const string FechaSATPresunto = "FechaSATPresunto";
            public const string FechaDOFPresunto = "FechaDOFPresunto";
            public const string FechaSATDesvirtuaron = "FechaSATDesvirtuaron";
            public const string FechaDOFDesvirtuaron = "FechaDOFDesvirtuaron";
            public const string FechaSATDefinitivo = "FechaSATDefinitivo";
            public const string FechaDOFDefinitivo = "FechaDOFDefinitivo";
            public const string FechaListaSAT = "FechaListaSAT";
            public const string FechaActualizacionLista = "FechaActualizacionLista";
            public const string FechaValidacionRFC = "FechaValidacionRFC";
            public const string EstatusInvestigacion = "EstatusInvestigacion";
            public const string Origen = "Origen";
        }
        // Column names as CLS_Articulo69BDAL reads them
        public const string _NUM_DOC = FielNames.Id;
        /// <summary>
        /// Each alias is a const bound to a FielNames const, so the compiler folds in the same
        /// literal: _RFC is "RFC" and _NUM_DOC is "NUM_DOC". Editing a FielNames value moves its
        /// alias with it, but assemblies that use either constant keep the old literal until they
        /// are rebuilt.
        /// </summary>
        public const string _RFC = FielNames.RFC;
        public const string _RazonSocial = FielNames.RazonSocial;
        public const string _IsArticulo69 = FielNames.IsArticulo69;
        public const string _Tipo = FielNames.Tipo;
        public const string _InfoSATPresunto = FielNames.InfoSATPresunto;
        public const string _InfoDOFPresunto = FielNames.InfoDOFPresunto;
        public const string _InfoDesvirtuaron = FielNames.InfoDesvirtuaron;
        public const string _InfoDefinitivo = FielNames.InfoDefinitivo;
        public const string _FechaSATPresunto = FielNames.FechaSATPresunto;
        public const string _FechaDOFPresunto = FielNames.FechaDOFPresunto;
        public const string _FechaSATDesvirtuaron = FielNames.FechaSATDesvirtuaron;
        public const string _FechaDOFDesvirtuaron = FielNames.FechaDOFDesvirtuaron;
        public const string _FechaSATDefinitivo = FielNames.FechaSATDefinitivo;
        public const string _FechaDOFDefinitivo = FielNames.FechaDOFDefinitivo;
        public const string _FechaListaSAT = FielNames.FechaListaSAT;
        public const string _FechaActualizacionLista = FielNames.FechaActualizacionLista;
        public const string _FechaValidacionRFC = FielNames.FechaValidacionRFC;
        public const string _EstatusInvestigacion = FielNames.EstatusInvestigacion;
        public const string _Origen = FielNames.Origen;
        #endregion
    }
}
