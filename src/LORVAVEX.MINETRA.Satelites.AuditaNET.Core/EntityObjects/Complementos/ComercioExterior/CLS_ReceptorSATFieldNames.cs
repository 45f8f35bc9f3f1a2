/*
 * Overrides the Receptor Curp and NumRegIdTrib names with Receptor-prefixed SAT strings, such as
 * ReceptorCurpSAT, which stays distinct from EmisorCurpSAT. Fields repeats both as constants.
 */
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.ComercioExterior
{
    public class CLS_ReceptorSATFieldNames : CLS_Receptor.FieldNames
    {
        public override string Curp => "ReceptorCurpSAT";
        public override string NumRegIdTrib => "ReceptorNumRegIdTribSAT";

        public class Fields
        {
            public const string Curp = "ReceptorCurpSAT";
            public const string NumRegIdTrib = "ReceptorNumRegIdTribSAT";
        }
    }
}
