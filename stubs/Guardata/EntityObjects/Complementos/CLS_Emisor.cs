// Stand-in for the maker's Guardata.Core assembly (not available):
// LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos.CLS_Emisor,
// the issuer (cce11:Emisor) of a foreign-trade complement.
// Nested FieldNames: column names, derived and overridden by AuditaNET's CLS_EmisorSATFieldNames.
// Only the members AuditaNET's code uses.
namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos
{
    /// <summary>Guardata entity: issuer (cce11:Emisor) of a foreign-trade complement.</summary>
    public class CLS_Emisor
    {
        public string Curp { get; set; }
        public CLS_DomicilioEmisor Domicilio { get; set; } = new CLS_DomicilioEmisor();

        /// <summary>Column names of the book; each defaults to the member's own name.</summary>
        public class FieldNames
        {
            public virtual string Curp { get { return "Curp"; } }
        }
    }
}
