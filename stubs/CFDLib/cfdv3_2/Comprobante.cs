// Replacement for the maker's Guardata CFDI 3.2 model (LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_2):
// written from the SAT's published CFDI 3.2 schema (cfdv32.xsd, namespace http://www.sat.gob.mx/cfd/3) and the callers in src/.
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using CFDLib;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_2
{
    /// <summary>A CFDI 3.2 (cfdi:Comprobante). Attribute names are the SAT's (lower camel case in 3.2).</summary>
    [Serializable]
    [XmlType(AnonymousType = true, Namespace = "http://www.sat.gob.mx/cfd/3")]
    [XmlRoot("Comprobante", Namespace = "http://www.sat.gob.mx/cfd/3", IsNullable = false)]
    public class Comprobante
    {
        /// <summary>An empty comprobante with its nodes created (as the generated model does).</summary>
        public Comprobante()
        {
            Emisor = new ComprobanteEmisor();
            Receptor = new ComprobanteReceptor();
            Conceptos = new List<ComprobanteConcepto>();
            Impuestos = new ComprobanteImpuestos();
            Complemento = new ComprobanteComplemento();
        }

        [XmlElement("Emisor")] public ComprobanteEmisor Emisor { get; set; }
        [XmlElement("Receptor")] public ComprobanteReceptor Receptor { get; set; }
        [XmlArray("Conceptos"), XmlArrayItem("Concepto", IsNullable = false)] public List<ComprobanteConcepto> Conceptos { get; set; }
        [XmlElement("Impuestos")] public ComprobanteImpuestos Impuestos { get; set; }
        [XmlElement("Complemento")] public ComprobanteComplemento Complemento { get; set; }

        [XmlAttribute("version")] public string version { get; set; }
        [XmlAttribute("serie")] public string serie { get; set; }
        [XmlAttribute("folio")] public string folio { get; set; }
        [XmlAttribute("fecha")] public DateTime fecha { get; set; }
        [XmlAttribute("sello")] public string sello { get; set; }
        [XmlAttribute("formaDePago")] public string formaDePago { get; set; }
        [XmlAttribute("noCertificado")] public string noCertificado { get; set; }
        [XmlAttribute("certificado")] public string certificado { get; set; }
        [XmlAttribute("condicionesDePago")] public string condicionesDePago { get; set; }
        [XmlAttribute("subTotal")] public decimal subTotal { get; set; }
        [XmlAttribute("descuento")] public decimal descuento { get; set; }
        [XmlAttribute("TipoCambio")] public string TipoCambio { get; set; }
        [XmlAttribute("Moneda")] public string Moneda { get; set; }
        [XmlAttribute("total")] public decimal total { get; set; }
        [XmlAttribute("tipoDeComprobante")] public ComprobanteTipoDeComprobante tipoDeComprobante { get; set; }
        [XmlAttribute("metodoDePago")] public string metodoDePago { get; set; }
        [XmlAttribute("LugarExpedicion")] public string LugarExpedicion { get; set; }

        /// <summary>Reads a CFDI 3.2 file (XmlSerializer; throws when the file is not well-formed XML).</summary>
        public static Comprobante LoadFromFile(string fileName)
        {
            return CLS_XmlSat.FromFile<Comprobante>(fileName);
        }

        /// <summary>Reads a CFDI 3.2 from its XML text.</summary>
        public static Comprobante Deserialize(string xml)
        {
            return CLS_XmlSat.FromString<Comprobante>(xml);
        }
    }
}
