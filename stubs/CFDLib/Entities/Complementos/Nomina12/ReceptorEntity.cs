// Replacement for the maker's CFDLib Nómina 1.2 entity (CFDLib.Entities.Complementos.Nomina12): written from the SAT's
// published Nómina 1.2 complement schema (nomina12.xsd, namespace http://www.sat.gob.mx/nomina12) and the callers in src/.
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace CFDLib.Entities.Complementos.Nomina12
{
    /// <summary>nomina12:Receptor (the employee). Codes are kept as the text of the file.</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/nomina12")]
    public class ReceptorEntity
    {
        public ReceptorEntity()
        {
            SubContratacion = new List<SubContratacionEntity>();
        }

        [XmlElement("SubContratacion")] public List<SubContratacionEntity> SubContratacion { get; set; }
        [XmlAttribute("Curp")] public string Curp { get; set; }
        [XmlAttribute("NumSeguridadSocial")] public string NumSeguridadSocial { get; set; }
        [XmlAttribute("FechaInicioRelLaboral", DataType = "date")] public DateTime FechaInicioRelLaboral { get; set; }
        /// <summary>Seniority as an ISO 8601 duration ("P52W", "P1Y2M3D").</summary>
        [XmlAttribute("Antigüedad")] public string Antigüedad { get; set; }
        [XmlAttribute("TipoContrato")] public string TipoContrato { get; set; }
        [XmlAttribute("Sindicalizado")] public string Sindicalizado { get; set; }
        [XmlAttribute("TipoJornada")] public string TipoJornada { get; set; }
        [XmlAttribute("TipoRegimen")] public string TipoRegimen { get; set; }
        [XmlAttribute("NumEmpleado")] public string NumEmpleado { get; set; }
        [XmlAttribute("Departamento")] public string Departamento { get; set; }
        [XmlAttribute("Puesto")] public string Puesto { get; set; }
        [XmlAttribute("RiesgoPuesto")] public string RiesgoPuesto { get; set; }
        [XmlAttribute("PeriodicidadPago")] public string PeriodicidadPago { get; set; }
        [XmlAttribute("Banco")] public string Banco { get; set; }
        [XmlAttribute("CuentaBancaria")] public string CuentaBancaria { get; set; }
        [XmlAttribute("SalarioBaseCotApor")] public decimal SalarioBaseCotApor { get; set; }
        [XmlAttribute("SalarioDiarioIntegrado")] public decimal SalarioDiarioIntegrado { get; set; }
        [XmlAttribute("ClaveEntFed")] public string ClaveEntFed { get; set; }

        /// <summary>nomina12:SubContratacion.</summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/nomina12")]
        public class SubContratacionEntity
        {
            [XmlAttribute("RfcLabora")] public string RfcLabora { get; set; }
            [XmlAttribute("PorcentajeTiempo")] public decimal PorcentajeTiempo { get; set; }
        }
    }
}
