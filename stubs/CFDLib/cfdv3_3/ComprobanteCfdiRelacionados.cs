// Replacement for the maker's Guardata CFDI 3.3 model (LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3):
// the CFDIs this one relates to (cfdi:CfdiRelacionados), written from the SAT's published CFDI 3.3 schema (cfdv33.xsd).
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3
{
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    public class ComprobanteCfdiRelacionados
    {
        public ComprobanteCfdiRelacionados()
        {
            CfdiRelacionado = new List<ComprobanteCfdiRelacionadosCfdiRelacionado>();
        }

        [XmlElement("CfdiRelacionado")] public List<ComprobanteCfdiRelacionadosCfdiRelacionado> CfdiRelacionado { get; set; }
        [XmlAttribute("TipoRelacion")] public string TipoRelacion { get; set; }
    }
}
