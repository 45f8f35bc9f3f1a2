/*
 * Links a user to a document series they are restricted to. The nested class maps Usuario to the
 * AsignadoAUsuario column and Id to a lowercase num_doc.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Restricciones
{
    public class CLS_UserSerieInfo
    {
        public int Id { get; set; }
        public string Usuario { get; set; }
        public string Serie { get; set; }
        public CLS_UserSerieInfo()
        {
        }
        public class FieldName
        {
            public const string Id = "num_doc";
            public const string Usuario = "AsignadoAUsuario";            
            public const string Serie = "Serie";
            public FieldName()
            {
            }
        }
    }
}
