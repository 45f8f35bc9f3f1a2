// Replacement for the maker's Guardata CFDI 3.3 model (LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3):
// written from the SAT's published CFDI 3.3 schema (cfdv33.xsd, namespace http://www.sat.gob.mx/cfd/3) and the callers in src/.
using System;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3
{
    /// <summary>cfdi:Conceptos/cfdi:Concepto of a CFDI 3.3.</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    public class ComprobanteConcepto
    {
        public ComprobanteConcepto()
        {
            Impuestos = new ComprobanteConceptoImpuestos();
        }

        [XmlElement("Impuestos")] public ComprobanteConceptoImpuestos Impuestos { get; set; }
        [XmlAttribute("ClaveProdServ")] public string ClaveProdServ { get; set; }
        [XmlAttribute("NoIdentificacion")] public string NoIdentificacion { get; set; }
        [XmlAttribute("Cantidad")] public decimal Cantidad { get; set; }
        [XmlAttribute("ClaveUnidad")] public string ClaveUnidad { get; set; }
        [XmlAttribute("Unidad")] public string Unidad { get; set; }
        [XmlAttribute("Descripcion")] public string Descripcion { get; set; }
        [XmlAttribute("ValorUnitario")] public decimal ValorUnitario { get; set; }
        [XmlAttribute("Importe")] public decimal Importe { get; set; }
        [XmlAttribute("Descuento")] public decimal Descuento { get; set; }
    }
}
