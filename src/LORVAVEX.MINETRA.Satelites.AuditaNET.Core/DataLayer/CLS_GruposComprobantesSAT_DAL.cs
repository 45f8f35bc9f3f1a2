/*
 * Makes CLS_GruposComprobantesDAL work on a SAT book by overriding the book name and returning the
 * SAT field-name set, so every inherited data access member uses them.
 */
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    public class CLS_GruposComprobantesSAT_DAL : CLS_GruposComprobantesDAL
    {
        private EntityObjects.CLS_GruposComprobantesSATFieldNames m_field = new EntityObjects.CLS_GruposComprobantesSATFieldNames();

        public override string BookName
        {
            get
            {
                // Appends _SAT to the inherited book name, so a base name X becomes X_SAT.
                return string.Format("{0}_SAT",base.BookName);
            }
        }
        public override CLS_GruposComprobantesInfo.FieldNames FieldName
        {
            get
            {
                return this.m_field;
            }
        }
    }
}
