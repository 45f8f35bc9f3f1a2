/*
 * Overrides the five name properties of the base CLS_GruposNombresInfo.FieldNames so that each
 * returns a SAT-suffixed column name from the nested DataBaseFieldName constants; code that reads
 * names through the base type gets these values.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    public class CLS_GruposNombresSATFieldNames : Guardata.Core.EntityObjects.CLS_GruposNombresInfo.FieldNames
    {
        new public class DataBaseFieldName
        {
            /// <summary>
            /// Id stays NUM_DOC without the suffix, as in the other SAT mappings here.
            /// </summary>
            public const string Id = "NUM_DOC";
            public const string Nombre = "NombreSAT";
            public const string Descripcion = "DescripcionSAT";
            public const string MesGrupo = "MesGrupoSAT";
            public const string AnioGrupo = "AnioGrupoSAT";
        }

        public override string Descripcion { get { return DataBaseFieldName.Descripcion; } }
        public override string Id { get { return DataBaseFieldName.Id; } }
        public override string Nombre { get { return DataBaseFieldName.Nombre; } }
        public override string MesGrupo { get { return DataBaseFieldName.MesGrupo; } }
        public override string AnioGrupo { get { return DataBaseFieldName.AnioGrupo; } }
    }
}
