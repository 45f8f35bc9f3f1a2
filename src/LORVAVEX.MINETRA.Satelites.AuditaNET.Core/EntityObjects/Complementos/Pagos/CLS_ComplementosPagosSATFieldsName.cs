/*
 * Supplies SAT-suffixed name strings for the payment complement header. Each of the five overrides
 * of the CLS_ComplementosPagosInfo.FieldNames properties returns the constant of the same name
 * from the nested Fields class, so code that reads names through a base-typed reference to this
 * instance gets these strings.
 */
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Pagos
{
    public class CLS_ComplementosPagosSATFieldsName : CLS_ComplementosPagosInfo.FieldNames
    {
        ////Campos de SAT
        public override string Id
        {
            get
            {
                return Fields.Id;
            }
        }
        public override string Version
        {
            get
            {
                return Fields.Version;
            }
        }
        public override string OperacionId
        {
            get
            {
                return Fields.OperacionId;
            }
        }
        public override string OperacionBookId
        {
            get
            {
                return Fields.OperacionBookId;
            }
        }
        public override string OperacionGenericId
        {
            get
            {
                return Fields.OperacionGenericId;
            }
        }
        /// <summary>
        /// These are public const strings, so callers can use them without an instance, but
        /// referencing assemblies copy the values in and must be rebuilt after a change.
        /// </summary>
        public class Fields
        {
            /// <summary>
            /// Id maps to "Num_Doc". Every other entry is its constant name followed by "SAT", e.g.
            /// Version gives "VersionSAT".
            /// </summary>
            public const string Id = "Num_Doc";
            public const string Version = "VersionSAT";
            public const string OperacionId = "OperacionIdSAT";
            public const string OperacionBookId = "OperacionBookIdSAT";
            public const string OperacionGenericId = "OperacionGenericIdSAT";
        }
    }
}
