/*
 * Makes CLS_GruposNombresDAL work on the fixed book gGruposNombreSAT with the SAT field-name set,
 * so inherited members read and write there.
 */
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    public class CLS_GruposNombresSAT_DAL : CLS_GruposNombresDAL
    {
        private EntityObjects.CLS_GruposNombresSATFieldNames fields = new EntityObjects.CLS_GruposNombresSATFieldNames();
        public override string BookName
        {
            get
            {
                return "gGruposNombreSAT";
            }
        }
        /// <summary>
        /// Returns the SAT field names, so inherited queries use the SAT columns.
        /// </summary>
        public override CLS_GruposNombresInfo.FieldNames FieldName
        {
            get
            {
                return this.fields;
            }
        }
    }
}
