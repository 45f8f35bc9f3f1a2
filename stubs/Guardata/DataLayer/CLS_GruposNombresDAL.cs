// Replacement for the maker's Guardata.Core LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_GruposNombresDAL:
// the data layer of the group names book (book gGruposNombre). AuditaNET's CLS_GruposNombresSAT_DAL derives from it and names its own book and columns.
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    public class CLS_GruposNombresDAL
    {
        private readonly CLS_GruposNombresInfo.FieldNames fieldNames = new CLS_GruposNombresInfo.FieldNames();

        public CLS_GruposNombresDAL()
        {
            ConnectionString = CLS_GuardataSql.DefaultConnection;
        }

        public virtual string BookName
        {
            get { return "gGruposNombre"; }
        }

        public virtual CLS_GruposNombresInfo.FieldNames FieldName
        {
            get { return fieldNames; }
        }

        public string ConnectionString { get; set; }
    }
}
