/*
 * Defines a catalog entry with four fields, Id, Clave, Descripcion and Motivo, each with a name
 * constant in FieldNames; Id's constant is "NUM_DOC".
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper.Catalogos
{
    public class CLS_Errores_Paper_Info
    {
        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string Clave = "Clave";
            public const string Descripcion = "Descripcion";
            public const string Motivo = "Motivo";
        }
        public int Id { get; set; }
        public string Clave { get; set; }
        public string Descripcion { get; set; }
        public string Motivo { get; set; }
    }
}
