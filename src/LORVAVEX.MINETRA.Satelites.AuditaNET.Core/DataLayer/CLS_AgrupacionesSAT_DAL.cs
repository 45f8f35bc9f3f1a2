using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// Data access for groupings in the "gAgrupacionesSAT" book. Only the book name and the
    /// field-name set differ from the base class.
    /// </summary>
    public class CLS_AgrupacionesSAT_DAL : LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_AgrupacionesDAL
    {
        #region Miembros
        private CLS_AgrupacionesSATFieldNames fieldNames = new CLS_AgrupacionesSATFieldNames();
        #endregion Miembros

        #region Métodos
        /// <summary>
        /// Obtiene el nombre del libro para agrupaciones.
        /// </summary>
        public override string BookName
        {
            get { return "gAgrupacionesSAT"; }
        }
        /// <summary>
        /// Obtiene los nombres de todos los campos de tipo <see cref="CLS_AgrupacionesSAT_DAL"/>.
        /// </summary>
        public override Guardata.Core.EntityObjects.CLS_AgrupacionesInfo.FieldNames FieldName
        {
            // Returns the same SAT field-name instance on every call. It is created once per DAL
            // object.
            get { return fieldNames; }
        }
        #endregion Métodos
    }
}
