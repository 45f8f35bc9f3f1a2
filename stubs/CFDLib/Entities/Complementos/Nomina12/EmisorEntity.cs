// Replacement for the maker's CFDLib Nómina 1.2 entity (CFDLib.Entities.Complementos.Nomina12): written from the SAT's
// published Nómina 1.2 complement schema (nomina12.xsd, namespace http://www.sat.gob.mx/nomina12) and the callers in src/.
using System;
using System.Xml.Serialization;

namespace CFDLib.Entities.Complementos.Nomina12
{
    /// <summary>nomina12:Emisor.</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/nomina12")]
    public class EmisorEntity
    {
        /// <summary>nomina12:EntidadSNCF, null when the complement has none.</summary>
        [XmlElement("EntidadSNCF")] public EntidadSNCFEntity EntidadSNCF { get; set; }
        [XmlAttribute("Curp")] public string Curp { get; set; }
        [XmlAttribute("RegistroPatronal")] public string RegistroPatronal { get; set; }
        [XmlAttribute("RfcPatronOrigen")] public string RfcPatronOrigen { get; set; }

        /// <summary>nomina12:EntidadSNCF (entities of the federal coordination system).</summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/nomina12")]
        public class EntidadSNCFEntity
        {
            [XmlAttribute("OrigenRecurso")] public string OrigenRecurso { get; set; }
            [XmlAttribute("MontoRecursoPropio")] public decimal MontoRecursoPropio { get; set; }
        }
    }
}
