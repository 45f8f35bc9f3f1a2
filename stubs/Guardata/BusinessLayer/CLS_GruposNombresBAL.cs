// Replacement for the maker's Guardata.Core LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_GruposNombresBAL: the
// business layer of the book of the names of the voucher groups (gGruposNombre). A satellite's (AuditaNET's CLS_GruposNombresSAT_BAL)
// can derive from it and set gGruposNombresDAL to its own DAL.
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    public class CLS_GruposNombresBAL
    {
        public CLS_GruposNombresBAL()
        {
            gGruposNombresDAL = new CLS_GruposNombresDAL();
        }

        public CLS_GruposNombresDAL gGruposNombresDAL { get; set; }

        public virtual CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_GuardataBooks.Structure(AssemblyName, gGruposNombresDAL.BookName, "Nombres de grupos de comprobantes", "1.0.0.0",
                CLS_GuardataBooks.Fields(null, 'E', gGruposNombresDAL.FieldName, typeof(CLS_GruposNombresInfo)));
        }
    }
}
