// Stand-in for the maker's Guardata.Core assembly (not available):
// LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos.CLS_Receptor,
// the receiver (cce11:Receptor) of a foreign-trade complement.
// Nested FieldNames: column names, derived and overridden by AuditaNET's CLS_ReceptorSATFieldNames.
// Only the members AuditaNET's code uses.
namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos
{
    /// <summary>Guardata entity: receiver (cce11:Receptor) of a foreign-trade complement.</summary>
    public class CLS_Receptor
    {
        public string Curp { get; set; }
        public string NumRegIdTrib { get; set; }
        public CLS_DomicilioReceptor Domicilio { get; set; } = new CLS_DomicilioReceptor();

        /// <summary>Column names of the book; each defaults to the member's own name.</summary>
        public class FieldNames
        {
            public virtual string Curp { get { return "Curp"; } }
            public virtual string NumRegIdTrib { get { return "NumRegIdTrib"; } }
        }
    }
}
