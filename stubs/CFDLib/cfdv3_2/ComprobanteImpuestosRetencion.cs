// Replacement for the maker's Guardata CFDI 3.2 model (LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_2):
// written from the SAT's published CFDI 3.2 schema (cfdv32.xsd, namespace http://www.sat.gob.mx/cfd/3) and the callers in src/.
using System;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_2
{
    /// <summary>cfdi:Impuestos/cfdi:Retenciones/cfdi:Retencion of a CFDI 3.2.</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    public class ComprobanteImpuestosRetencion
    {
        [XmlAttribute("impuesto")] public ComprobanteImpuestosRetencionImpuesto impuesto { get; set; }
        [XmlAttribute("importe")] public decimal importe { get; set; }
    }
}
