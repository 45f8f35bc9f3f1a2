// Replacement for the maker's CFDLib Nómina 1.1 entity (CFDLib.Entities): written from the SAT's published
// Nómina 1.1 complement schema (nomina11.xsd, namespace http://www.sat.gob.mx/nomina) and the callers in src/.
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;

namespace CFDLib.Entities
{
    /// <summary>The nomina:Nomina complement 1.1 of a payroll CFDI 3.2. Property names are the entity's; the XML names
    /// are the SAT's (CURP, CLABE, SalarioBaseCotApor, Percepciones, Deducciones). Codes are kept as text.</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/nomina")]
    [XmlRoot("Nomina", Namespace = "http://www.sat.gob.mx/nomina", IsNullable = false)]
    public class NominaEntity
    {
        public const string XmlNamespace = "http://www.sat.gob.mx/nomina";

        /// <summary>nomina:Percepciones, null when the complement has none.</summary>
        [XmlElement("Percepciones")] public PercepcionesEntity PercepcionesEntity { get; set; }
        /// <summary>nomina:Deducciones, null when the complement has none.</summary>
        [XmlElement("Deducciones")] public DeduccionesEntity DeduccionesEntity { get; set; }

        [XmlAttribute("Version")] public string Version { get; set; }
        [XmlAttribute("RegistroPatronal")] public string RegistroPatronal { get; set; }
        [XmlAttribute("NumEmpleado")] public string NumEmpleado { get; set; }
        [XmlAttribute("CURP")] public string Curp { get; set; }
        [XmlAttribute("TipoRegimen")] public string TipoRegimen { get; set; }
        [XmlAttribute("NumSeguridadSocial")] public string NumSeguridadSocial { get; set; }
        [XmlAttribute("FechaPago", DataType = "date")] public DateTime FechaPago { get; set; }
        [XmlAttribute("FechaInicialPago", DataType = "date")] public DateTime FechaInicialPago { get; set; }
        [XmlAttribute("FechaFinalPago", DataType = "date")] public DateTime FechaFinalPago { get; set; }
        [XmlAttribute("NumDiasPagados")] public decimal NumDiasPagados { get; set; }
        [XmlAttribute("Departamento")] public string Departamento { get; set; }
        [XmlAttribute("CLABE")] public string Clabe { get; set; }
        [XmlAttribute("Banco")] public string Banco { get; set; }
        [XmlAttribute("FechaInicioRelLaboral", DataType = "date")] public DateTime FechaInicioRelLaboral { get; set; }
        [XmlAttribute("Antiguedad")] public string Antiguedad { get; set; }
        [XmlAttribute("Puesto")] public string Puesto { get; set; }
        [XmlAttribute("TipoContrato")] public string TipoContrato { get; set; }
        [XmlAttribute("TipoJornada")] public string TipoJornada { get; set; }
        [XmlAttribute("PeriodicidadPago")] public string PeriodicidadPago { get; set; }
        /// <summary>The attribute SalarioBaseCotApor (the entity's property name is spelt so by its callers).</summary>
        [XmlAttribute("SalarioBaseCotApor")] public decimal SalarioBaseCotApoor { get; set; }
        [XmlAttribute("RiesgoPuesto")] public string RiesgoPuesto { get; set; }
        [XmlAttribute("SalarioDiarioIntegrado")] public decimal SalarioDiarioIntegrado { get; set; }

        /// <summary>Reads a nomina:Nomina 1.1 element (e.g. an item of Comprobante.Complemento.Any).</summary>
        public static NominaEntity Load(XmlNode node)
        {
            return CLS_XmlSat.FromNode<NominaEntity>(node);
        }

        /// <summary>The first nomina:Nomina 1.1 element among the complements (Comprobante.Complemento.Any), or null.</summary>
        public static NominaEntity FromComplemento(IEnumerable<XmlElement> complementos)
        {
            if (complementos == null) return null;
            foreach (XmlElement element in complementos)
                if (element != null && element.LocalName == "Nomina" && element.NamespaceURI == XmlNamespace)
                    return Load(element);
            return null;
        }
    }
}
