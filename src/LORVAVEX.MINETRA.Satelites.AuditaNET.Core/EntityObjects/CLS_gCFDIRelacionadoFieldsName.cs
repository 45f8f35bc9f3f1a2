/*
 * Maps the related-CFDI entity's three field names to SAT columns. Each override returns its
 * constant from Fields, so callers using the base FieldNames type get Num_Doc, UUIDSAT and
 * OperacionIdSAT.
 */
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    public class CLS_gCFDIRelacionadoFieldsName : CLS_gCFDIRelacionadoInfo.FieldNames
    {
        public class Fields
        {
            public const string Id = "Num_Doc";
            public const string UUID = "UUIDSAT";
            public const string OperacionId = "OperacionIdSAT";
        }

        public override string Id
        {
            get { return Fields.Id; }
        }
        public override string UUID
        {
            get { return Fields.UUID; }
        }
        public override string OperacionId
        {
            get { return Fields.OperacionId; }
        }
    }
}
