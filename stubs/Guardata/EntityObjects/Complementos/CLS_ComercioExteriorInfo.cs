// Stand-in for the maker's Guardata.Core assembly (not available):
// LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos.CLS_ComercioExteriorInfo,
// the foreign-trade complement (cce11:ComercioExterior) of a CFDI.
// Nested FieldNames: column names, derived and overridden by AuditaNET's CLS_ComercioExteriorSATFieldNames.
// Only the members AuditaNET's code uses.
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos
{
    /// <summary>Guardata entity: foreign-trade complement (cce11:ComercioExterior) of a CFDI.</summary>
    public class CLS_ComercioExteriorInfo
    {
        public string Version { get; set; }
        public string MotivoTraslado { get; set; }
        public string TipoOperacion { get; set; }
        public string ClaveDePedimento { get; set; }
        public int? CertificadoOrigen { get; set; }
        public string NumCertificadoOrigen { get; set; }
        public string NumeroExportadorConfiable { get; set; }
        public string Incoterm { get; set; }
        public int? Subdivision { get; set; }
        public string Observaciones { get; set; }
        public decimal TipoCambioUSD { get; set; }
        public decimal TotalUSD { get; set; }
        public CLS_Emisor Emisor { get; set; } = new CLS_Emisor();
        public CLS_Propietario Propietario { get; set; } = new CLS_Propietario();
        public CLS_Receptor Receptor { get; set; } = new CLS_Receptor();
        public CLS_Destinatario Destinatario { get; set; } = new CLS_Destinatario();
        public List<CLS_Mercancia> Mercancias { get; set; } = new List<CLS_Mercancia>();

        /// <summary>Column names of the book; each defaults to the member's own name.</summary>
        public class FieldNames
        {
            public virtual string CertificadoOrigen { get { return "CertificadoOrigen"; } }
            public virtual string ClaveDePedimento { get { return "ClaveDePedimento"; } }
            public virtual string Incoterm { get { return "Incoterm"; } }
            public virtual string MotivoTraslado { get { return "MotivoTraslado"; } }
            public virtual string NumCertificadoOrigen { get { return "NumCertificadoOrigen"; } }
            public virtual string NumeroExportadorConfiable { get { return "NumeroExportadorConfiable"; } }
            public virtual string Observaciones { get { return "Observaciones"; } }
            public virtual string OperacionBookId { get { return "OperacionBookId"; } }
            public virtual string OperacionGenericId { get { return "OperacionGenericId"; } }
            public virtual string OperacionId { get { return "OperacionId"; } }
            public virtual string Subdivision { get { return "Subdivision"; } }
            public virtual string TipoCambioUSD { get { return "TipoCambioUSD"; } }
            public virtual string TipoOperacion { get { return "TipoOperacion"; } }
            public virtual string TotalUSD { get { return "TotalUSD"; } }
            public virtual string Version { get { return "Version"; } }
        }
    }
}
