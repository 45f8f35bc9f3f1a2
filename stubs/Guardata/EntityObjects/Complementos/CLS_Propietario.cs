// Stand-in for the maker's Guardata.Core assembly (not available):
// LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos.CLS_Propietario,
// the owner (cce11:Propietario) of the goods of a foreign-trade complement.
// Nested FieldNames: column names, derived and overridden by AuditaNET's CLS_PropietarioSATFieldNames.
// Only the members AuditaNET's code uses.
namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos
{
    /// <summary>Guardata entity: owner (cce11:Propietario) of the goods of a foreign-trade complement.</summary>
    public class CLS_Propietario
    {
        public string NumRegIdTrib { get; set; }
        public string ResidenciaFiscal { get; set; }

        /// <summary>Column names of the book; each defaults to the member's own name.</summary>
        public class FieldNames
        {
            public virtual string PropietarioNumRegIdTrib { get { return "PropietarioNumRegIdTrib"; } }
            public virtual string ResidenciaFiscal { get { return "ResidenciaFiscal"; } }
        }
    }
}
