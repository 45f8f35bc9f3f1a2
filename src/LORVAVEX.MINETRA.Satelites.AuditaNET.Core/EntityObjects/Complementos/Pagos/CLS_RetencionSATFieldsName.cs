/*
 * Supplies SAT-suffixed names for the CLS_Retencion record. It overrides its four FieldNames
 * properties with constants from the nested Fields class.
 */
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Pagos
{
    public class CLS_RetencionSATFieldsName : CLS_Retencion.FieldNames
    {
        ////Campos de SAT
        public override string ID
        {
            get
            {
                return Fields.ID;
            }
        }
        public override string Impuesto
        {
            get
            {
                return Fields.Impuesto;
            }
        }
        public override string Importe
        {
            get
            {
                return Fields.Importe;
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
            //Campos de Pagos 1.0 retenciones
            public const string ID = "NUM_DOC";
            /// <summary>
            /// "ImpuestoSAT" and "ImporteSAT" are the same strings that CLS_TrasladoSATFieldsName
            /// returns for Impuesto and Importe, so the two name sets share them.
            /// </summary>
            public const string Impuesto = "ImpuestoSAT";
            public const string Importe = "ImporteSAT";
            public const string OperacionId = "OperacionIdSAT";
        }
    }
}
