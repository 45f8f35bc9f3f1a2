// Replacement for the maker's Guardata CFDI 3.2 model (LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_2):
// written from the SAT's published CFDI 3.2 schema (cfdv32.xsd, namespace http://www.sat.gob.mx/cfd/3) and the callers in src/.
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_2
{
    /// <summary>cfdi:Complemento of a CFDI 3.2: its child elements (tfd:TimbreFiscalDigital, nomina:Nomina ...) as read.</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    public class ComprobanteComplemento
    {
        public ComprobanteComplemento()
        {
            Any = new List<XmlElement>();
        }

        [XmlAnyElement] public List<XmlElement> Any { get; set; }
    }
}
