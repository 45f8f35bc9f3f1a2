// Replacement for the maker's CFDLib Nómina 1.1 entity (CFDLib.Entities): written from the SAT's published
// Nómina 1.1 complement schema (nomina11.xsd, namespace http://www.sat.gob.mx/nomina) and the callers in src/.
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CFDLib.Entities
{
    /// <summary>nomina:Deducciones of the Nómina 1.1 complement.</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/nomina")]
    public class DeduccionesEntity
    {
        public DeduccionesEntity()
        {
            Deduccion = new List<DeduccionEntity>();
        }

        [XmlElement("Deduccion")] public List<DeduccionEntity> Deduccion { get; set; }
        [XmlAttribute("TotalGravado")] public decimal TotalGravado { get; set; }
        [XmlAttribute("TotalExento")] public decimal TotalExento { get; set; }

        /// <summary>nomina:Deduccion.</summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/nomina")]
        public class DeduccionEntity
        {
            [XmlAttribute("TipoDeduccion")] public string TipoDeduccion { get; set; }
            [XmlAttribute("Clave")] public string Clave { get; set; }
            [XmlAttribute("Concepto")] public string Concepto { get; set; }
            [XmlAttribute("ImporteGravado")] public decimal ImporteGravado { get; set; }
            [XmlAttribute("ImporteExento")] public decimal ImporteExento { get; set; }
        }
    }
}
