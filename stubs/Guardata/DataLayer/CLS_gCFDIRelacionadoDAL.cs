// Replacement for the maker's Guardata.Core LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_gCFDIRelacionadoDAL:
// the data layer of the related-CFDI book (CfdiRelacionados of a voucher) (book gCFDIRelacionado). AuditaNET's CLS_gCFDIRelacionadoSATDAL derives from it and names its own book and columns.
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    public class CLS_gCFDIRelacionadoDAL
    {
        private readonly CLS_gCFDIRelacionadoInfo.FieldNames fieldNames = new CLS_gCFDIRelacionadoInfo.FieldNames();

        public CLS_gCFDIRelacionadoDAL()
        {
            ConnectionString = CLS_GuardataSql.DefaultConnection;
        }

        public virtual string BookName
        {
            get { return "gCFDIRelacionado"; }
        }

        public virtual CLS_gCFDIRelacionadoInfo.FieldNames FieldName
        {
            get { return fieldNames; }
        }

        public string ConnectionString { get; set; }
    }
}
