/*
 * Specializes the inherited related-CFDI business layer for AuditaNET. It fixes the book name and
 * supplies its own field-name set. It also reports the module as this assembly's program name, and
 * it sets the inherited DAL field in the constructor.
 */
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    public class CLS_gCFDIRelacionadoSATBAL : CLS_gCFDIRelacionadoBAL
    {
        private CLS_gCFDIRelacionadoFieldsName fieldNames = new CLS_gCFDIRelacionadoFieldsName();

        public CLS_gCFDIRelacionadoSATBAL()
        {
            // Assigns the inherited DAL field so base-class operations have a data layer to use.
            _gCFDIRelacionadoDAL = new CLS_gCFDIRelacionadoDAL();
        }

        public override string BookName
        {
            get { return "gCFDIRelacionadoSAT"; }
        }

        public override Guardata.Core.EntityObjects.CLS_gCFDIRelacionadoInfo.FieldNames FieldName
        {
            get { return fieldNames; }
        }

        public override string Modulo
        {
            get { return Resources.ProgramName; }
        }
    }
}
