// Stand-in for the maker's Guardata.Core assembly (not available):
// LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos.CLS_Destinatario,
// the addressee (cce11:Destinatario) of a foreign-trade complement.
// Nested FieldNames: column names, derived and overridden by AuditaNET's CLS_DestinatarioSATFieldNames.
// Only the members AuditaNET's code uses.
namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos
{
    /// <summary>Guardata entity: addressee (cce11:Destinatario) of a foreign-trade complement.</summary>
    public class CLS_Destinatario
    {
        public string NumRegIdTrib { get; set; }
        public string Rfc { get; set; }
        public string Curp { get; set; }
        public string Nombre { get; set; }
        public CLS_DomicilioDestinatario Domicilio { get; set; } = new CLS_DomicilioDestinatario();

        /// <summary>Column names of the book; each defaults to the member's own name.</summary>
        public class FieldNames
        {
            public virtual string Curp { get { return "Curp"; } }
            public virtual string Nombre { get { return "Nombre"; } }
            public virtual string NumRegIdTrib { get { return "NumRegIdTrib"; } }
            public virtual string Rfc { get { return "Rfc"; } }
        }
    }
}
