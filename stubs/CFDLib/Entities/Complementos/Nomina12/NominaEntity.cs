// Replacement for the maker's CFDLib Nómina 1.2 entity (CFDLib.Entities.Complementos.Nomina12): written from the SAT's
// published Nómina 1.2 complement schema (nomina12.xsd, namespace http://www.sat.gob.mx/nomina12) and the callers in src/.
using System;
using System.Collections.Generic;
using System.Xml;
using System.Xml.Serialization;
using CFDLib.Entities.Complementos.Nomina12.OtherPayment;

namespace CFDLib.Entities.Complementos.Nomina12
{
    /// <summary>The nomina12:Nomina complement 1.2 of a payroll CFDI (3.3 or 3.2). Names are the SAT's.</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/nomina12")]
    [XmlRoot("Nomina", Namespace = "http://www.sat.gob.mx/nomina12", IsNullable = false)]
    public class NominaEntity
    {
        public const string XmlNamespace = "http://www.sat.gob.mx/nomina12";

        public NominaEntity()
        {
            OtrosPagos = new List<OtroPagoEntity>();
            Incapacidades = new List<IncapacidadEntity>();
        }

        /// <summary>nomina12:Emisor, null when the complement has none.</summary>
        [XmlElement("Emisor")] public EmisorEntity Emisor { get; set; }
        [XmlElement("Receptor")] public ReceptorEntity Receptor { get; set; }
        /// <summary>nomina12:Percepciones, null when the complement has none.</summary>
        [XmlElement("Percepciones")] public PercepcionesEntity Percepciones { get; set; }
        /// <summary>nomina12:Deducciones, null when the complement has none.</summary>
        [XmlElement("Deducciones")] public DeduccionesEntity Deducciones { get; set; }
        [XmlArray("OtrosPagos"), XmlArrayItem("OtroPago", IsNullable = false)] public List<OtroPagoEntity> OtrosPagos { get; set; }
        [XmlArray("Incapacidades"), XmlArrayItem("Incapacidad", IsNullable = false)] public List<IncapacidadEntity> Incapacidades { get; set; }

        [XmlAttribute("Version")] public string Version { get; set; }
        [XmlAttribute("TipoNomina")] public string TipoNomina { get; set; }
        [XmlAttribute("FechaPago", DataType = "date")] public DateTime FechaPago { get; set; }
        [XmlAttribute("FechaInicialPago", DataType = "date")] public DateTime FechaInicialPago { get; set; }
        [XmlAttribute("FechaFinalPago", DataType = "date")] public DateTime FechaFinalPago { get; set; }
        [XmlAttribute("NumDiasPagados")] public decimal NumDiasPagados { get; set; }
        [XmlAttribute("TotalPercepciones")] public decimal TotalPercepciones { get; set; }
        [XmlAttribute("TotalDeducciones")] public decimal TotalDeducciones { get; set; }
        [XmlAttribute("TotalOtrosPagos")] public decimal TotalOtrosPagos { get; set; }

        /// <summary>Reads a nomina12:Nomina element (e.g. an item of Comprobante.Complemento.Any).</summary>
        public static NominaEntity Load(XmlNode node)
        {
            return CLS_XmlSat.FromNode<NominaEntity>(node);
        }

        /// <summary>Every nomina12:Nomina element among the complements (Comprobante.Complemento.Any), in file order;
        /// an empty list when there is none.</summary>
        public static List<NominaEntity> FromComplemento(IEnumerable<XmlElement> complementos)
        {
            List<NominaEntity> nominas = new List<NominaEntity>();
            if (complementos == null) return nominas;
            foreach (XmlElement element in complementos)
                if (element != null && element.LocalName == "Nomina" && element.NamespaceURI == XmlNamespace)
                    nominas.Add(Load(element));
            return nominas;
        }
    }
}
