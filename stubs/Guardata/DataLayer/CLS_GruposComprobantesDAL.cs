// Replacement for the maker's Guardata.Core LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_GruposComprobantesDAL:
// the data layer of the voucher groups book (CFDIs assigned to a named group) (book gGruposComprobantes). AuditaNET's CLS_GruposComprobantesSAT_DAL derives from it and names its own book and columns.
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    public class CLS_GruposComprobantesDAL
    {
        private readonly CLS_GruposComprobantesInfo.FieldNames fieldNames = new CLS_GruposComprobantesInfo.FieldNames();

        public CLS_GruposComprobantesDAL()
        {
            ConnectionString = CLS_GuardataSql.DefaultConnection;
        }

        public virtual string BookName
        {
            get { return "gGruposComprobantes"; }
        }

        public virtual CLS_GruposComprobantesInfo.FieldNames FieldName
        {
            get { return fieldNames; }
        }

        public string ConnectionString { get; set; }
    }
}
