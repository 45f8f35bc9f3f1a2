// Replacement for the maker's Guardata CFDI 3.3 model (LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3):
// written from the SAT's published CFDI 3.3 schema (cfdv33.xsd, namespace http://www.sat.gob.mx/cfd/3) and the callers in src/.
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3
{
    /// <summary>cfdi:Impuestos (totals) of a CFDI 3.3 (the lists are empty, not null, when the file has none).</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    public class ComprobanteImpuestos
    {
        public ComprobanteImpuestos()
        {
            Retenciones = new List<ComprobanteImpuestosRetencion>();
            Traslados = new List<ComprobanteImpuestosTraslado>();
        }

        [XmlArray("Retenciones"), XmlArrayItem("Retencion", IsNullable = false)] public List<ComprobanteImpuestosRetencion> Retenciones { get; set; }
        [XmlArray("Traslados"), XmlArrayItem("Traslado", IsNullable = false)] public List<ComprobanteImpuestosTraslado> Traslados { get; set; }
        [XmlAttribute("TotalImpuestosRetenidos")] public decimal TotalImpuestosRetenidos { get; set; }
        [XmlAttribute("TotalImpuestosTrasladados")] public decimal TotalImpuestosTrasladados { get; set; }
    }
}
