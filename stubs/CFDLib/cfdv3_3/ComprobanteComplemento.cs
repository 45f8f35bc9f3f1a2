// Replacement for the maker's Guardata CFDI 3.3 model (LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3):
// written from the SAT's published CFDI 3.3 schema (cfdv33.xsd, namespace http://www.sat.gob.mx/cfd/3) and the callers in src/.
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3
{
    /// <summary>cfdi:Complemento of a CFDI 3.3: its child elements (tfd:TimbreFiscalDigital, nomina12:Nomina, pago10:Pagos ...) as read.</summary>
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
