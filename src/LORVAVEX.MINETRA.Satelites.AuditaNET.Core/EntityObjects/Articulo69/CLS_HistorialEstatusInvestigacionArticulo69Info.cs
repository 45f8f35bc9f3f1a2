/*
 * Carries one status entry for an RFC: Estatus, Comentarios, Tipo, the time of the status change
 * and the origin, keyed by Id. FielNames pairs each property with a field name, with Id paired to
 * NUM_DOC. An unset FechaModificacionEstatus holds DateTime.MinValue.
 */
using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69
{
    public class CLS_HistorialEstatusInvestigacionArticulo69Info
    {
        public int Id { get; set; }
        public string RFC { get; set; }
        public string Estatus { get; set; }
        public string Comentarios { get; set; }
        public string Tipo { get; set; }
        public DateTime FechaModificacionEstatus { get; set; }
        public string Origen  { get; set; }
        #region Constructores

        #endregion Construcctores

        #region Fields
        public class FielNames
        {
            public const string Id = "NUM_DOC";
            public const string RFC = "RFC";
            public const string Estatus = "Estatus";
            public const string Comentarios = "Comentarios";
            public const string Tipo = "Tipo";
            public const string FechaModificacionEstatus = "FechaModificacionEstatus";
            public const string Origen = "Origen";
        }
        #endregion
    }
}
