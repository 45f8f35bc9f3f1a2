/*
 * Links a user to a branch they are restricted to. The nested class maps Usuario to
 * AsignadoAUsuario, Sucursal to Sucursal, and Id to a lowercase num_doc.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Restricciones
{
    public class CLS_UserSucursalInfo
    {
        public int Id { get; set; }
        public string Usuario { get; set; }
        public string Sucursal { get; set; }
        public CLS_UserSucursalInfo()
        {
        }

        public class FieldName
        {                
            public const string Id = "num_doc";
            public const string Usuario = "AsignadoAUsuario";            
            public const string Sucursal = "Sucursal";            
            public FieldName()
            {
            }
        }
    }
}
