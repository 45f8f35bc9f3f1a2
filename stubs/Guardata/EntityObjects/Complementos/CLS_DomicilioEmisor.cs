// Stand-in for the maker's Guardata.Core assembly (not available):
// LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos.CLS_DomicilioEmisor,
// the address (cce11:Domicilio) of the issuer of a foreign-trade complement.
// Nested FieldNames: column names, derived and overridden by AuditaNET's CLS_DomicilioEmisorSATFieldNames.
// Only the members AuditaNET's code uses.
namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos
{
    /// <summary>Guardata entity: address (cce11:Domicilio) of the issuer of a foreign-trade complement.</summary>
    public class CLS_DomicilioEmisor
    {
        public string Calle { get; set; }
        public string NumeroExterior { get; set; }
        public string NumeroInterior { get; set; }
        public string Colonia { get; set; }
        public string Localidad { get; set; }
        public string Referencia { get; set; }
        public string Municipio { get; set; }
        public string Estado { get; set; }
        public string Pais { get; set; }
        public string CodigoPostal { get; set; }

        /// <summary>Column names of the book; each defaults to the member's own name.</summary>
        public class FieldNames
        {
            public virtual string Calle { get { return "Calle"; } }
            public virtual string CodigoPostal { get { return "CodigoPostal"; } }
            public virtual string Colonia { get { return "Colonia"; } }
            public virtual string Estado { get { return "Estado"; } }
            public virtual string Localidad { get { return "Localidad"; } }
            public virtual string Municipio { get { return "Municipio"; } }
            public virtual string NumeroExterior { get { return "NumeroExterior"; } }
            public virtual string NumeroInterior { get { return "NumeroInterior"; } }
            public virtual string Pais { get { return "Pais"; } }
            public virtual string Referencia { get { return "Referencia"; } }
        }
    }
}
