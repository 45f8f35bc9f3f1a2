// Stand-in for the maker's Guardata.Core assembly (not available):
// LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos.CLS_DescripcionEspecifica,
// the specific description (cce11:DescripcionesEspecificas) of a goods line.
// Nested FieldNames: column names, derived and overridden by AuditaNET's CLS_DescripcionEspecificaSATFieldNames.
// Only the members AuditaNET's code uses.
namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos
{
    /// <summary>Guardata entity: specific description (cce11:DescripcionesEspecificas) of a goods line.</summary>
    public class CLS_DescripcionEspecifica
    {
        public string Marca { get; set; }
        public string Modelo { get; set; }
        public string SubModelo { get; set; }
        public string NumeroSerie { get; set; }

        /// <summary>Column names of the book; each defaults to the member's own name.</summary>
        public class FieldNames
        {
            public virtual string Marca { get { return "Marca"; } }
            public virtual string Modelo { get { return "Modelo"; } }
            public virtual string NumeroSerie { get { return "NumeroSerie"; } }
            public virtual string OperacionId { get { return "OperacionId"; } }
            public virtual string SubModelo { get { return "SubModelo"; } }
        }
    }
}
