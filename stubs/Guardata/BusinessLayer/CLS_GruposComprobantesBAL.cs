// Replacement for the maker's Guardata.Core LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_GruposComprobantesBAL: the
// business layer of the book of voucher groups (gGruposComprobantes). A satellite's (AuditaNET's CLS_GruposComprobantesSAT_BAL)
// can derive from it and set gGruposComprobantesDAL to its own DAL.
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    public class CLS_GruposComprobantesBAL
    {
        public CLS_GruposComprobantesBAL()
        {
            gGruposComprobantesDAL = new CLS_GruposComprobantesDAL();
        }

        public CLS_GruposComprobantesDAL gGruposComprobantesDAL { get; set; }

        public virtual CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_GuardataBooks.Structure(AssemblyName, gGruposComprobantesDAL.BookName, "Grupos de comprobantes", "1.0.0.0",
                CLS_GuardataBooks.Fields(null, 'E', gGruposComprobantesDAL.FieldName, typeof(CLS_GruposComprobantesInfo)));
        }
    }
}
