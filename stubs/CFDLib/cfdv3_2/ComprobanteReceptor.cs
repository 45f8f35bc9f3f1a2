// Replacement for the maker's Guardata CFDI 3.2 model (LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_2):
// written from the SAT's published CFDI 3.2 schema (cfdv32.xsd, namespace http://www.sat.gob.mx/cfd/3) and the callers in src/.
using System;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_2
{
    /// <summary>cfdi:Receptor of a CFDI 3.2.</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    public class ComprobanteReceptor
    {
        /// <summary>A receptor with an empty Domicilio (the node is optional in 3.2).</summary>
        public ComprobanteReceptor()
        {
            Domicilio = new t_Ubicacion();
        }

        [XmlElement("Domicilio")] public t_Ubicacion Domicilio { get; set; }
        [XmlAttribute("rfc")] public string rfc { get; set; }
        [XmlAttribute("nombre")] public string nombre { get; set; }
    }
}
