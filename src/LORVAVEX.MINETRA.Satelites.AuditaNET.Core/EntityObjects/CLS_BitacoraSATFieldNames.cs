/*
 * Maps the log entity's field names onto the columns of its SAT table. Each override of an
 * inherited FieldNames member returns the matching DataBaseFieldName constant, so code that asks
 * the base FieldNames type for a column name gets the SAT column. The overrides are not in the
 * same order as the constants. Each of the twelve constants still has exactly one override.
 */
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    public class CLS_BitacoraSATFieldNames : CLS_BitacoraInfo.FieldNames
    {
        public class DataBaseFieldName
        {
            /// <summary>
            /// Id is the only column here without the SAT suffix. It is Num_Doc, the same name
            /// CLS_AgrupacionesSATFieldNames uses for Id.
            /// </summary>
            public const string Id = "Num_Doc";
            public const string FechaImportacion = "FechaImportacionSAT";
            public const string FileName = "FileNameSAT";
            public const string FullFileName = "FullFileNameSAT";
            public const string XML = "XMLSAT";
            public const string Message = "MessageSAT";
            public const string IdgMaestra = "IdgMaestraSAT";
            public const string Origen = "OrigenSAT";
            /// <summary>
            /// This column does not follow the member-name-plus-SAT pattern: it starts with a
            /// lower-case g, giving gUsuarioSAT rather than UsuarioSAT. Code that builds column
            /// names by rule instead of reading this constant would miss it.
            /// </summary>
            public const string Usuario = "gUsuarioSAT";
            public const string Evento = "EventoSAT";
            public const string FechaDeEvento = "FechaDeEventoSAT";
            public const string SolicitudId = "SolicitudIdSAT";
        } 

        /// <summary>
        /// Each getter only returns its constant, so changing a column name means editing only the
        /// DataBaseFieldName entry. A member added to the base type needs both a new constant and a
        /// new override here, or it keeps whatever name the base gives it.
        /// </summary>
        public override string Evento
        {
            get { return DataBaseFieldName.Evento; }
        }
        public override string FechaDeEvento
        {
            get { return DataBaseFieldName.FechaDeEvento; }
        }
        public override string FechaImportacion
        {
            get { return DataBaseFieldName.FechaImportacion; }
        }
        public override string FileName
        {
            get { return DataBaseFieldName.FileName; }
        }
        public override string FullFileName
        {
            get { return DataBaseFieldName.FullFileName; }
        }
        public override string Id
        {
            get { return DataBaseFieldName.Id; }
        }
        public override string IdgMaestra
        {
            get { return DataBaseFieldName.IdgMaestra; }
        }
        public override string Message
        {
            get { return DataBaseFieldName.Message; }
        }
        public override string Origen
        {
            get { return DataBaseFieldName.Origen; }
        }
        public override string Usuario
        {
            get { return DataBaseFieldName.Usuario; }
        }
        public override string XML
        {
            get { return DataBaseFieldName.XML; }
        }
        public override string SolicitudId 
        {
            get { return DataBaseFieldName.SolicitudId; }
        }
    }
}
