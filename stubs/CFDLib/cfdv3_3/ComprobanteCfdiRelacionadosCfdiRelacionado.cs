// Replacement for the maker's Guardata CFDI 3.3 model (LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3):
// one related CFDI (cfdi:CfdiRelacionado, its UUID), written from the SAT's published CFDI 3.3 schema (cfdv33.xsd).
using System;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3
{
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    public class ComprobanteCfdiRelacionadosCfdiRelacionado
    {
        [XmlAttribute("UUID")] public string UUID { get; set; }
    }
}
