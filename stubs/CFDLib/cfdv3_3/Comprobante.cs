// Replacement for the maker's Guardata CFDI 3.3 model (LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3):
// written from the SAT's published CFDI 3.3 schema (cfdv33.xsd, namespace http://www.sat.gob.mx/cfd/3) and the callers in src/.
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using CFDLib;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3
{
    /// <summary>A CFDI 3.3 (cfdi:Comprobante). SAT catalogue values (c_Impuesto, c_TipoDeComprobante ...) are kept as
    /// the text of the file ("002", "I").</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    [XmlRoot("Comprobante", Namespace = "http://www.sat.gob.mx/cfd/3", IsNullable = false)]
    public class Comprobante
    {
        /// <summary>An empty comprobante with its nodes created (as the generated model does). TipoCambio starts at 1,
        /// the SAT's value for MXN when the attribute is left out.</summary>
        public Comprobante()
        {
            Emisor = new ComprobanteEmisor();
            Receptor = new ComprobanteReceptor();
            Conceptos = new List<ComprobanteConcepto>();
            Impuestos = new ComprobanteImpuestos();
            Complemento = new ComprobanteComplemento();
            TipoCambio = 1m;
        }

        [XmlElement("CfdiRelacionados")] public ComprobanteCfdiRelacionados CfdiRelacionados { get; set; }
        [XmlElement("Emisor")] public ComprobanteEmisor Emisor { get; set; }
        [XmlElement("Receptor")] public ComprobanteReceptor Receptor { get; set; }
        [XmlArray("Conceptos"), XmlArrayItem("Concepto", IsNullable = false)] public List<ComprobanteConcepto> Conceptos { get; set; }
        [XmlElement("Impuestos")] public ComprobanteImpuestos Impuestos { get; set; }
        [XmlElement("Complemento")] public ComprobanteComplemento Complemento { get; set; }

        [XmlAttribute("Version")] public string Version { get; set; }
        [XmlAttribute("Serie")] public string Serie { get; set; }
        [XmlAttribute("Folio")] public string Folio { get; set; }
        [XmlAttribute("Fecha")] public DateTime Fecha { get; set; }
        [XmlAttribute("Sello")] public string Sello { get; set; }
        [XmlAttribute("FormaPago")] public string FormaPago { get; set; }
        [XmlAttribute("NoCertificado")] public string NoCertificado { get; set; }
        [XmlAttribute("Certificado")] public string Certificado { get; set; }
        [XmlAttribute("CondicionesDePago")] public string CondicionesDePago { get; set; }
        [XmlAttribute("SubTotal")] public decimal SubTotal { get; set; }
        [XmlAttribute("Descuento")] public decimal Descuento { get; set; }
        [XmlAttribute("Moneda")] public string Moneda { get; set; }
        [XmlAttribute("TipoCambio")] public decimal TipoCambio { get; set; }
        [XmlAttribute("Total")] public decimal Total { get; set; }
        [XmlAttribute("TipoDeComprobante")] public string TipoDeComprobante { get; set; }
        [XmlAttribute("MetodoPago")] public string MetodoPago { get; set; }
        [XmlAttribute("LugarExpedicion")] public string LugarExpedicion { get; set; }
        [XmlAttribute("Confirmacion")] public string Confirmacion { get; set; }

        /// <summary>Reads a CFDI 3.3 file (XmlSerializer; throws when the file is not well-formed XML).</summary>
        public static Comprobante LoadFromFile(string fileName)
        {
            return CLS_XmlSat.FromFile<Comprobante>(fileName);
        }

        /// <summary>Reads a CFDI 3.3 from its XML text (e.g. the XmlSAT column).</summary>
        public static Comprobante Deserialize(string xml)
        {
            return CLS_XmlSat.FromString<Comprobante>(xml);
        }
    }
}
