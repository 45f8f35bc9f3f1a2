// Replacement for the maker's CFDLib Nómina 1.2 entity (CFDLib.Entities.Complementos.Nomina12): written from the SAT's
// published Nómina 1.2 complement schema (nomina12.xsd, namespace http://www.sat.gob.mx/nomina12) and the callers in src/.
using System;
using System.Xml.Serialization;

namespace CFDLib.Entities.Complementos.Nomina12
{
    /// <summary>nomina12:Incapacidades/nomina12:Incapacidad (sick leave).</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/nomina12")]
    public class IncapacidadEntity
    {
        [XmlAttribute("DiasIncapacidad")] public int DiasIncapacidad { get; set; }
        [XmlAttribute("TipoIncapacidad")] public string TipoIncapacidad { get; set; }
        [XmlAttribute("ImporteMonetario")] public decimal ImporteMonetario { get; set; }
    }
}
