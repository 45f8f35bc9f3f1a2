/*
 * Supplies SAT-suffixed names for the tax totals. The four overrides of CLS_Impuestos.FieldNames
 * each return the same-named constant in Fields, so a base-typed reference to this class reports
 * these strings.
 */
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Pagos
{
    public class CLS_ImpuestosSATFieldsName : CLS_Impuestos.FieldNames
    {
        ////Campos de SAT
        public override string ID
        {
            get
            {
                // ID keeps the unsuffixed "NUM_DOC", unlike TotalImpuestosRetenidos,
                // TotalImpuestosTrasladados and OperacionId, which all end in "SAT".
                return Fields.ID;
            }
        }
        public override string TotalImpuestosRetenidos
        {
            get
            {
                return Fields.TotalImpuestosRetenidos;
            }
        }
        public override string TotalImpuestosTrasladados
        {
            get
            {
                return Fields.TotalImpuestosTrasladados;
            }
        }
        public override string OperacionId
        {
            get
            {
                return Fields.OperacionId;
            }
        }
        public class Fields
        {
            //Campos de Pagos 1.0 Impuestos            
            public const string ID = "NUM_DOC";
            public const string TotalImpuestosRetenidos = "TotalImpuestosRetenidosSAT";
            public const string TotalImpuestosTrasladados = "TotalImpuestosTrasladadosSAT";
            public const string OperacionId = "OperacionIdSAT";
        }
    }
}
