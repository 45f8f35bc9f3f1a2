/*
 * Overrides only the Emisor Curp name, to EmisorCurpSAT, and repeats it as a constant; other
 * Emisor names stay as the base defines them.
 */
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.ComercioExterior
{
    public class CLS_EmisorSATFieldNames : CLS_Emisor.FieldNames
    {
        public override string Curp => "EmisorCurpSAT";

        public class Fields
        {
            public const string Curp = "EmisorCurpSAT";
        }
    }
}
