// Replacement for the maker's Guardata CFDI 3.2 model (LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_2):
// written from the SAT's published CFDI 3.2 schema (cfdv32.xsd, namespace http://www.sat.gob.mx/cfd/3) and the callers in src/.
using System;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_2
{
    /// <summary>cfdi:Impuestos/cfdi:Traslados/cfdi:Traslado of a CFDI 3.2.</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    public class ComprobanteImpuestosTraslado
    {
        [XmlAttribute("impuesto")] public ComprobanteImpuestosTrasladoImpuesto impuesto { get; set; }
        [XmlAttribute("tasa")] public decimal tasa { get; set; }
        [XmlAttribute("importe")] public decimal importe { get; set; }
    }
}
