// Replacement for the maker's CFDLib Nómina 1.1 entity (CFDLib.Entities): written from the SAT's published
// Nómina 1.1 complement schema (nomina11.xsd, namespace http://www.sat.gob.mx/nomina) and the callers in src/.
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CFDLib.Entities
{
    /// <summary>nomina:Percepciones of the Nómina 1.1 complement.</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/nomina")]
    public class PercepcionesEntity
    {
        public PercepcionesEntity()
        {
            Percepcion = new List<PercepcionEntity>();
        }

        [XmlElement("Percepcion")] public List<PercepcionEntity> Percepcion { get; set; }
        [XmlAttribute("TotalGravado")] public decimal TotalGravado { get; set; }
        [XmlAttribute("TotalExento")] public decimal TotalExento { get; set; }

        /// <summary>nomina:Percepcion.</summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/nomina")]
        public class PercepcionEntity
        {
            [XmlAttribute("TipoPercepcion")] public string TipoPercepcion { get; set; }
            [XmlAttribute("Clave")] public string Clave { get; set; }
            [XmlAttribute("Concepto")] public string Concepto { get; set; }
            [XmlAttribute("ImporteGravado")] public decimal ImporteGravado { get; set; }
            [XmlAttribute("ImporteExento")] public decimal ImporteExento { get; set; }
        }
    }
}
