/*
 * Overrides two CLS_Propietario names with SAT strings. ResidenciaFiscal gains a Propietario
 * prefix its property name lacks and becomes PropietarioResidenciaFiscalSAT, while
 * PropietarioNumRegIdTrib only gains the suffix.
 */
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.ComercioExterior
{
    public class CLS_PropietarioSATFieldNames : CLS_Propietario.FieldNames
    {
        public override string PropietarioNumRegIdTrib => "PropietarioNumRegIdTribSAT";
        public override string ResidenciaFiscal => "PropietarioResidenciaFiscalSAT";

        public class Fields
        {
            public const string PropietarioNumRegIdTrib = "PropietarioNumRegIdTribSAT";
            public const string ResidenciaFiscal = "PropietarioResidenciaFiscalSAT";
        }
    }
}
