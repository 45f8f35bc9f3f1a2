// Replacement for the maker's CFDLib Nómina 1.2 entity (CFDLib.Entities.Complementos.Nomina12): written from the SAT's
// published Nómina 1.2 complement schema (nomina12.xsd, namespace http://www.sat.gob.mx/nomina12) and the callers in src/.
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CFDLib.Entities.Complementos.Nomina12
{
    /// <summary>nomina12:Deducciones.</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/nomina12")]
    public class DeduccionesEntity
    {
        public DeduccionesEntity()
        {
            Deduccion = new List<DeduccionEntity>();
        }

        [XmlElement("Deduccion")] public List<DeduccionEntity> Deduccion { get; set; }
        [XmlAttribute("TotalOtrasDeducciones")] public decimal TotalOtrasDeducciones { get; set; }
        [XmlAttribute("TotalImpuestosRetenidos")] public decimal TotalImpuestosRetenidos { get; set; }

        /// <summary>nomina12:Deduccion.</summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/nomina12")]
        public class DeduccionEntity
        {
            [XmlAttribute("TipoDeduccion")] public string TipoDeduccion { get; set; }
            [XmlAttribute("Clave")] public string Clave { get; set; }
            [XmlAttribute("Concepto")] public string Concepto { get; set; }
            [XmlAttribute("Importe")] public decimal Importe { get; set; }
        }
    }
}
