// Replacement for the maker's Guardata.Core LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gCFDIRelacionadoBAL:
// the business layer of the related-CFDI book (gCFDIRelacionado). AuditaNET's CLS_gCFDIRelacionadoSATBAL derives from
// it (its callers import Guardata.Core.BusinessLayer), names its own book and columns and sets _gCFDIRelacionadoDAL.
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    public class CLS_gCFDIRelacionadoBAL
    {
        public CLS_gCFDIRelacionadoBAL()
        {
            _gCFDIRelacionadoDAL = new CLS_gCFDIRelacionadoDAL();
        }

        public CLS_gCFDIRelacionadoDAL _gCFDIRelacionadoDAL { get; set; }

        public virtual string BookName { get { return _gCFDIRelacionadoDAL.BookName; } }

        public virtual CLS_gCFDIRelacionadoInfo.FieldNames FieldName { get { return _gCFDIRelacionadoDAL.FieldName; } }

        public virtual string Modulo { get { return CLS_GuardataBooks.Modulo; } }
    }
}
