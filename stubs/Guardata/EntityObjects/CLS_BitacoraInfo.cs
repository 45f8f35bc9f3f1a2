// Stand-in for the maker's Guardata.Core assembly (not available):
// LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_BitacoraInfo,
// the entry of the import log (bitácora).
// Nested FieldNames: column names, derived and overridden by AuditaNET's CLS_BitacoraSATFieldNames.
// Only the members AuditaNET's code uses.
using System;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>Guardata entity: entry of the import log (bitácora).</summary>
    public class CLS_BitacoraInfo
    {
        public int Id { get; set; }
        public string FileName { get; set; }
        public string FullFileName { get; set; }
        public string XML { get; set; }
        public string Message { get; set; }
        public string Origen { get; set; }
        public string Usuario { get; set; }
        public string Evento { get; set; }
        public DateTime FechaImportacion { get; set; }
        public DateTime FechaDeEvento { get; set; }

        /// <summary>Column names of the book; each defaults to the member's own name.</summary>
        public class FieldNames
        {
            public virtual string Evento { get { return "Evento"; } }
            public virtual string FechaDeEvento { get { return "FechaDeEvento"; } }
            public virtual string FechaImportacion { get { return "FechaImportacion"; } }
            public virtual string FileName { get { return "FileName"; } }
            public virtual string FullFileName { get { return "FullFileName"; } }
            public virtual string Id { get { return "Id"; } }
            public virtual string IdgMaestra { get { return "IdgMaestra"; } }
            public virtual string Message { get { return "Message"; } }
            public virtual string Origen { get { return "Origen"; } }
            public virtual string SolicitudId { get { return "SolicitudId"; } }
            public virtual string Usuario { get { return "Usuario"; } }
            public virtual string XML { get { return "XML"; } }

            /// <summary>Column of the event date in the SAT log book (read as CLS_BitacoraSATFieldNames.FechaDeEventoSAT).</summary>
            public const string FechaDeEventoSAT = "FechaDeEventoSAT";
        }
    }
}
