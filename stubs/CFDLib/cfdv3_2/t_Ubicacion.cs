// Replacement for the maker's Guardata CFDI 3.2 model (LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_2):
// written from the SAT's published CFDI 3.2 schema (cfdv32.xsd, namespace http://www.sat.gob.mx/cfd/3) and the callers in src/.
using System;
using System.Xml.Serialization;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_2
{
    /// <summary>The schema type t_Ubicacion (an address: Receptor/Domicilio, ExpedidoEn).</summary>
    [Serializable]
    [XmlType(Namespace = "http://www.sat.gob.mx/cfd/3")]
    public class t_Ubicacion
    {
        [XmlAttribute("calle")] public string calle { get; set; }
        [XmlAttribute("noExterior")] public string noExterior { get; set; }
        [XmlAttribute("noInterior")] public string noInterior { get; set; }
        [XmlAttribute("colonia")] public string colonia { get; set; }
        [XmlAttribute("localidad")] public string localidad { get; set; }
        [XmlAttribute("referencia")] public string referencia { get; set; }
        [XmlAttribute("municipio")] public string municipio { get; set; }
        [XmlAttribute("estado")] public string estado { get; set; }
        [XmlAttribute("pais")] public string pais { get; set; }
        [XmlAttribute("codigoPostal")] public string codigoPostal { get; set; }
    }
}
