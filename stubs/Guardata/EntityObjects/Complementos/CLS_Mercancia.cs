// Stand-in for the maker's Guardata.Core assembly (not available):
// LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos.CLS_Mercancia,
// the goods line (cce11:Mercancia) of a foreign-trade complement.
// Nested FieldNames: column names, derived and overridden by AuditaNET's CLS_MercanciaSATFieldNames.
// Only the members AuditaNET's code uses.
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos
{
    /// <summary>Guardata entity: goods line (cce11:Mercancia) of a foreign-trade complement.</summary>
    public class CLS_Mercancia
    {
        public string NoIdentificacion { get; set; }
        public string FraccionArancelaria { get; set; }
        public decimal CantidadAduana { get; set; }
        public string UnidadAduana { get; set; }
        public decimal ValorUnitarioAduana { get; set; }
        public decimal ValorDolares { get; set; }
        public List<CLS_DescripcionEspecifica> DescripcionesEspecificas { get; set; } = new List<CLS_DescripcionEspecifica>();

        /// <summary>Column names of the book; each defaults to the member's own name.</summary>
        public class FieldNames
        {
            public virtual string CantidadAduana { get { return "CantidadAduana"; } }
            public virtual string FraccionArancelaria { get { return "FraccionArancelaria"; } }
            public virtual string NoIdentificacion { get { return "NoIdentificacion"; } }
            public virtual string OperacionId { get { return "OperacionId"; } }
            public virtual string UnidadAduana { get { return "UnidadAduana"; } }
            public virtual string ValorDolares { get { return "ValorDolares"; } }
            public virtual string ValorUnitarioAduana { get { return "ValorUnitarioAduana"; } }
        }
    }
}
