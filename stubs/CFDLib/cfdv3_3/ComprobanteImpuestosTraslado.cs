// Replacement for the maker's Guardata CFDI 3.3 model (LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3):
// written from the SAT's published CFDI 3.3 schema (cfdv33.xsd, namespace http://www.sat.gob.mx/cfd/3) and the callers in src/.
using System;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3
{
    /// <summary>cfdi:Impuestos/cfdi:Traslados/cfdi:Traslado of a CFDI 3.3 (Impuesto "001" ISR, "002" IVA, "003" IEPS).</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    public class ComprobanteImpuestosTraslado
    {
        [XmlAttribute("Impuesto")] public string Impuesto { get; set; }
        [XmlAttribute("TipoFactor")] public string TipoFactor { get; set; }
        [XmlAttribute("TasaOCuota")] public decimal TasaOCuota { get; set; }
        [XmlAttribute("Importe")] public decimal Importe { get; set; }
    }
}
