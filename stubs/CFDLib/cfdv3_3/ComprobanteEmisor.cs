// Replacement for the maker's Guardata CFDI 3.3 model (LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3):
// written from the SAT's published CFDI 3.3 schema (cfdv33.xsd, namespace http://www.sat.gob.mx/cfd/3) and the callers in src/.
using System;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3
{
    /// <summary>cfdi:Emisor of a CFDI 3.3.</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    public class ComprobanteEmisor
    {
        [XmlAttribute("Rfc")] public string Rfc { get; set; }
        [XmlAttribute("Nombre")] public string Nombre { get; set; }
        [XmlAttribute("RegimenFiscal")] public string RegimenFiscal { get; set; }
    }
}
