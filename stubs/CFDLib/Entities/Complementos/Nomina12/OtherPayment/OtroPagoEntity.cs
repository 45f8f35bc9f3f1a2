// Replacement for the maker's CFDLib Nómina 1.2 entity (CFDLib.Entities.Complementos.Nomina12): written from the SAT's
// published Nómina 1.2 complement schema (nomina12.xsd, namespace http://www.sat.gob.mx/nomina12) and the callers in src/.
using System;
using System.Xml.Serialization;

namespace CFDLib.Entities.Complementos.Nomina12.OtherPayment
{
    /// <summary>nomina12:OtrosPagos/nomina12:OtroPago (other payments: employment subsidy, balance compensation ...).</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/nomina12")]
    public class OtroPagoEntity
    {
        /// <summary>nomina12:SubsidioAlEmpleo, null when the payment has none.</summary>
        [XmlElement("SubsidioAlEmpleo")] public SubsidioAlEmpleoEntity SubsidioAlEmpleo { get; set; }
        /// <summary>nomina12:CompensacionSaldosAFavor, null when the payment has none.</summary>
        [XmlElement("CompensacionSaldosAFavor")] public CompensacionSaldosAFavorEntity CompensacionSaldosAFavor { get; set; }
        [XmlAttribute("TipoOtroPago")] public string TipoOtroPago { get; set; }
        [XmlAttribute("Clave")] public string Clave { get; set; }
        [XmlAttribute("Concepto")] public string Concepto { get; set; }
        [XmlAttribute("Importe")] public decimal Importe { get; set; }

        /// <summary>nomina12:SubsidioAlEmpleo.</summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/nomina12")]
        public class SubsidioAlEmpleoEntity
        {
            [XmlAttribute("SubsidioCausado")] public decimal SubsidioCausado { get; set; }
        }

        /// <summary>nomina12:CompensacionSaldosAFavor.</summary>
        [Serializable]
        [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/nomina12")]
        public class CompensacionSaldosAFavorEntity
        {
            [XmlAttribute("SaldoAFavor")] public decimal SaldoAFavor { get; set; }
            [XmlAttribute("Año")] public short Año { get; set; }
            [XmlAttribute("RemanenteSalFav")] public decimal RemanenteSalFav { get; set; }
        }
    }
}
