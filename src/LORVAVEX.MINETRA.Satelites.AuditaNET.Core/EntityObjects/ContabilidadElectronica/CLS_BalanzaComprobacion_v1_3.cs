/*
 * Maps a Balanza XML document to objects for XmlSerializer. Balanza is the root; its attributes
 * carry Anio, Mes, TipoEnvio, RFC, Version and the certificate and Sello values, and it holds one
 * Ctas element per account with NumCta and four amounts. Every value stays a string, so amounts
 * and periods are neither parsed nor checked on load. The Id and XMLSAT properties and the
 * FieldName classes sit beside the XML mapping and pair each object with named fields.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ContabilidadElectronica 
{
    public class CLS_BalanzaComprobacion_v1_3
    {
        #region Propiedades -> Ctas
        /// <summary>
        /// XmlRoot takes effect only when Ctas is serialized on its own; inside Balanza, the
        /// XmlElement on the list sets its name and namespace.
        /// </summary>
        [System.Xml.Serialization.XmlRoot(ElementName = "Ctas", Namespace = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_3/BalanzaComprobacion")]
        public class Ctas
        {
            [XmlAttribute(AttributeName = "NumCta")]
            public string NumCta { get; set; }
            [XmlAttribute(AttributeName = "SaldoIni")]
            public string SaldoIni { get; set; }
            [XmlAttribute(AttributeName = "Debe")]
            public string Debe { get; set; }
            [XmlAttribute(AttributeName = "Haber")]
            public string Haber { get; set; }
            [XmlAttribute(AttributeName = "SaldoFin")]
            public string SaldoFin { get; set; }
            /// <summary>
            /// Id has no Xml attribute, so XmlSerializer reads and writes it as a child element
            /// named Id; a document without one leaves it at 0.
            /// </summary>
            public int Id { get; set; }

            public class FieldName
            {
                public const string Id = "NUM_DOC";
                public const string NumCta = "NumCta";
                public const string SaldoIni = "SaldoIni";
                public const string Debe = "Debe";
                public const string Haber = "Haber";
                public const string SaldoFin = "SaldoFin";
            }
        }
        #endregion

        #region Propiedades -> Balanza
        [System.Xml.Serialization.XmlRoot(ElementName = "Balanza", Namespace = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_3/BalanzaComprobacion")]
        public class Balanza
        {
            /// <summary>
            /// XmlElement on a List puts each account as a repeated Ctas element directly under
            /// Balanza with no wrapper; three Ctas elements load as a list of three in document
            /// order.
            /// </summary>
            [System.Xml.Serialization.XmlElement(ElementName = "Ctas", Namespace = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_3/BalanzaComprobacion")]
            public List<CLS_BalanzaComprobacion_v1_3.Ctas> Ctas { get; set; }
            [XmlAttribute(AttributeName = "Anio")]
            public string Anio { get; set; }
            [XmlAttribute(AttributeName = "Mes")]
            public string Mes { get; set; }
            [XmlAttribute(AttributeName = "TipoEnvio")]
            public string TipoEnvio { get; set; }
            [XmlAttribute(AttributeName = "RFC")]
            public string RFC { get; set; }
            [XmlAttribute(AttributeName = "Version")]
            public string Version { get; set; }
            [XmlAttribute(AttributeName = "schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; }
            [XmlAttribute(AttributeName = "xsi", Namespace = "http://www.w3.org/2000/xmlns/")]
            public string Xsi { get; set; }
            [XmlAttribute(AttributeName = "BCE", Namespace = "http://www.w3.org/2000/xmlns/")]
            public string BCE { get; set; }
            [XmlAttribute(AttributeName = "noCertificado")]
            public string NoCertificado { get; set; }
            [XmlAttribute(AttributeName = "Certificado")]
            public string Certificado { get; set; }
            [XmlAttribute(AttributeName = "Sello")]
            public string Sello { get; set; }
            /// <summary>
            /// XMLSAT has no Xml attribute, so XmlSerializer maps it to a child element named
            /// XMLSAT; FieldName pairs it with a field of the same name.
            /// </summary>
            public string XMLSAT { get; set; }
            public int Id { get; set; }

            public class FieldName
            {
                public const string Id = "NUM_DOC";
                /// <summary>
                /// The period constants are AnioSAT and MesSAT while the XML attributes are Anio
                /// and Mes, so lookups by field name use the SAT-suffixed strings.
                /// </summary>
                public const string AnioSAT = "AnioSAT";
                public const string MesSAT = "MesSAT";
                public const string TipoEnvio = "TipoEnvio";
                public const string RFC = "RFC";
                public const string Version = "Version";
                public const string noCertificado = "noCertificado";
                public const string Certificado = "Certificado";
                public const string Sello = "Sello";
                public const string XMLSAT = "XMLSAT";
            }
        }
        #endregion
    }
}
