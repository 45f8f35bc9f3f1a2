/*
 * Redirects the inherited CLS_gCFDIRelacionadoDAL to the gCFDIRelacionadoSAT book and supplies its
 * field-name set, so the inherited operations run against that book.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
    using LORVAVEX.MINETRA.CoreFoundation.eBOOK;
    using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
    using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
    using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
    using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

    public class CLS_gCFDIRelacionadoSATDAL : Guardata.Core.DataLayer.CLS_gCFDIRelacionadoDAL
    {        
        public override string BookName { get { return "gCFDIRelacionadoSAT"; } }

        public override CLS_gCFDIRelacionadoInfo.FieldNames FieldName { get { return fieldNames; } }

        /// <summary>
        /// One instance per DAL, returned by FieldName.
        /// </summary>
        CLS_gCFDIRelacionadoFieldsName fieldNames = new CLS_gCFDIRelacionadoFieldsName();
    }
}
