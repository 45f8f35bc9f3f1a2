// Replacement for the maker's Guardata CFDI 3.3 model (LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3):
// written from the SAT's published CFDI 3.3 schema (cfdv33.xsd, namespace http://www.sat.gob.mx/cfd/3) and the callers in src/.
using System;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3
{
    /// <summary>cfdi:Concepto/cfdi:Impuestos/.../cfdi:Traslado of a CFDI 3.3. The values are kept as the text of the file
    /// (the callers compare and store them as text: TasaOCuota "0.160000", Impuesto "002", TipoFactor "Tasa").</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    public class ComprobanteConceptoImpuestosTraslado
    {
        [XmlAttribute("Base")] public string Base { get; set; }
        [XmlAttribute("Impuesto")] public string Impuesto { get; set; }
        [XmlAttribute("TipoFactor")] public string TipoFactor { get; set; }
        [XmlAttribute("TasaOCuota")] public string TasaOCuota { get; set; }
        [XmlAttribute("Importe")] public string Importe { get; set; }
    }
}
