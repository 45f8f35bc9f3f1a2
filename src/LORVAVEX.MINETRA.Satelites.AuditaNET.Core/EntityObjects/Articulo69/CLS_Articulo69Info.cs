/*
 * Carries one RFC record as plain settable properties: identity (Id, RFC, RazonSocial), the
 * IsArticulo69 flag with Tipo and Message, five dates, an investigation status and an origin. The
 * nested FielNames constants pair each property with a field name, so code that fills or reads the
 * object by name draws those names from one place.
 */
using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69
{
    public class CLS_Articulo69Info
    {
        /// <summary>
        /// Named values start at 1, so default(TypeOrigen) is 0 and matches no member.
        /// </summary>
        public enum TypeOrigen
        {
            AuditaNet = 1,
            Guardata = 2
        }

        public int Id { get; set; }
        public string RFC { get; set; }
        public string RazonSocial { get; set; }
        public bool IsArticulo69 { get; set; }
        public string Tipo { get; set; }
        public string Message { get; set; }
        public string Persona { get; set; }
        public DateTime FechaInicial { get; set; }
        public DateTime FechaPublicacion { get; set; }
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
            /// Id pairs with NUM_DOC, while every other constant equals its property name. These
            /// are const, so each value is compiled into calling code, which needs a rebuild after
            /// any change here.
            /// </summary>
            public const string Id = "NUM_DOC";
            public const string RFC = "RFC";
            public const string RazonSocial = "RazonSocial";
            public const string IsArticulo69 = "IsArticulo69";
            public const string Tipo = "Tipo";
            public const string Message = "Message";
            public const string Persona = "Persona";
            public const string FechaInicial = "FechaInicial";
            public const string FechaPublicacion = "FechaPublicacion";
            public const string FechaListaSAT = "FechaListaSAT";
            public const string FechaActualizacionLista = "FechaActualizacionLista";
            public const string FechaValidacionRFC = "FechaValidacionRFC";
            public const string EstatusInvestigacion = "EstatusInvestigacion";
            public const string Origen = "Origen";
    }
        #endregion
    }
}
