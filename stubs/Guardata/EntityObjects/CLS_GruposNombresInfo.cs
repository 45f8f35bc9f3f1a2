// Stand-in for the maker's Guardata.Core assembly (not available):
// LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_GruposNombresInfo,
// the named group of CFDIs; AuditaNET only uses its column names.
// Nested FieldNames: column names, derived and overridden by AuditaNET's CLS_GruposNombresSATFieldNames.
// Only the members AuditaNET's code uses.
namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects
{
    /// <summary>Guardata entity: named group of CFDIs; AuditaNET only uses its column names.</summary>
    public class CLS_GruposNombresInfo
    {
        /// <summary>Column names of the book; each defaults to the member's own name.</summary>
        public class FieldNames
        {
            public virtual string AnioGrupo { get { return "AnioGrupo"; } }
            public virtual string Descripcion { get { return "Descripcion"; } }
            public virtual string Id { get { return "Id"; } }
            public virtual string MesGrupo { get { return "MesGrupo"; } }
            public virtual string Nombre { get { return "Nombre"; } }
        }
    }
}
