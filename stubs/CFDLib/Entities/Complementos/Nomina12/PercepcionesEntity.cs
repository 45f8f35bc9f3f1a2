// Replacement for the maker's CFDLib Nómina 1.2 entity (CFDLib.Entities.Complementos.Nomina12): written from the SAT's
// published Nómina 1.2 complement schema (nomina12.xsd, namespace http://www.sat.gob.mx/nomina12) and the callers in src/.
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CFDLib.Entities.Complementos.Nomina12
{
    /// <summary>nomina12:Percepciones.</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/nomina12")]
    public class PercepcionesEntity
    {
        public PercepcionesEntity()
        {
            Percepcion = new List<PercepcionEntity>();
        }

        [XmlElement("Percepcion")] public List<PercepcionEntity> Percepcion { get; set; }
        [XmlAttribute("TotalSueldos")] public decimal TotalSueldos { get; set; }
        [XmlAttribute("TotalGravado")] public decimal TotalGravado { get; set; }
        [XmlAttribute("TotalExento")] public decimal TotalExento { get; set; }

        /// <summary>nomina12:Percepcion.</summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/nomina12")]
        public class PercepcionEntity
        {
            public PercepcionEntity()
            {
                HorasExtra = new List<HorasExtraEntity>();
            }

            [XmlElement("HorasExtra")] public List<HorasExtraEntity> HorasExtra { get; set; }
            [XmlAttribute("TipoPercepcion")] public string TipoPercepcion { get; set; }
            [XmlAttribute("Clave")] public string Clave { get; set; }
            [XmlAttribute("Concepto")] public string Concepto { get; set; }
            [XmlAttribute("ImporteGravado")] public decimal ImporteGravado { get; set; }
            [XmlAttribute("ImporteExento")] public decimal ImporteExento { get; set; }
        }

        /// <summary>nomina12:HorasExtra (overtime of a Percepcion).</summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/nomina12")]
        public class HorasExtraEntity
        {
            [XmlAttribute("Dias")] public int Dias { get; set; }
            [XmlAttribute("TipoHoras")] public string TipoHoras { get; set; }
            [XmlAttribute("HorasExtra")] public int HorasExtra { get; set; }
            [XmlAttribute("ImportePagado")] public decimal ImportePagado { get; set; }
        }
    }
}
