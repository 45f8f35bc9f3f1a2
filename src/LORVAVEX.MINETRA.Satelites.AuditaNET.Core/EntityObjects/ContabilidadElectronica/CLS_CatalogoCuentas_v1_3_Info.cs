/*
 * Maps a Catalogo XML document for XmlSerializer. The Catalogo root holds Anio, Mes, RFC, Version
 * and the certificate and Sello attributes, plus one Ctas element per account carrying CodAgrup,
 * Desc, Natur, Nivel, NumCta and SubCtaDe. All values are kept as the raw attribute text. Id,
 * XMLSAT and the FieldName classes sit beside the XML mapping and pair each object with named
 * fields, with Id paired to NUM_DOC.
 */
using System;
using System.Xml.Serialization;
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ContabilidadElectronica 
{
    public class CLS_CatalogoCuentas_v1_3_Info
    {
        #region Propiedades -> Ctas
        /// <summary>
        /// XmlRoot applies only when Ctas is the root being serialized; inside Catalogo, the
        /// XmlElement on the Ctas list sets the element name and namespace.
        /// </summary>
        [System.Xml.Serialization.XmlRoot(ElementName = "Ctas", Namespace = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_3/CatalogoCuentas")]
        public class Ctas
        {
            [XmlAttribute(AttributeName = "CodAgrup")]
            public string CodAgrup { get; set; }
            [XmlAttribute(AttributeName = "Desc")]
            public string Desc { get; set; }
            [XmlAttribute(AttributeName = "Natur")]
            public string Natur { get; set; }
            /// <summary>
            /// Nivel is a string, so compared as text, "10" sorts before "2" in ordinal order; a
            /// numeric order needs the value parsed first.
            /// </summary>
            [XmlAttribute(AttributeName = "Nivel")]
            public string Nivel { get; set; }
            [XmlAttribute(AttributeName = "NumCta")]
            public string NumCta { get; set; }
            [XmlAttribute(AttributeName = "SubCtaDe")]
            public string SubCtaDe { get; set; }

            /// <summary>
            /// With no Xml attribute, Id is handled by XmlSerializer as a child element named Id
            /// and stays 0 when the document lacks it.
            /// </summary>
            public int Id { get; set; }

            public class FieldName
            {
                public const string Id = "NUM_DOC";
                public const string CodAgrup = "CodAgrup";
                public const string Desc = "Desc";
                public const string Natur = "Natur";
                public const string Nivel = "Nivel";
                public const string NumCta = "NumCta";
                public const string SubCtaDe = "SubCtaDe";
            }
        }
        #endregion

        #region Propiedades -> Catalogo
        [System.Xml.Serialization.XmlRoot(ElementName = "Catalogo", Namespace = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_3/CatalogoCuentas")]
        public class Catalogo
        {
            /// <summary>
            /// Each account is a repeated Ctas element directly under Catalogo, with no wrapper
            /// element, loaded in document order.
            /// </summary>
            [System.Xml.Serialization.XmlElement(ElementName = "Ctas", Namespace = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_3/CatalogoCuentas")]
            public List<CLS_CatalogoCuentas_v1_3_Info.Ctas> Ctas { get; set; }
            [XmlAttribute(AttributeName = "Anio")]
            public string Anio { get; set; }
            [XmlAttribute(AttributeName = "Mes")]
            public string Mes { get; set; }
            [XmlAttribute(AttributeName = "RFC")]
            public string RFC { get; set; }
            [XmlAttribute(AttributeName = "Version")]
            public string Version { get; set; }
            [XmlAttribute(AttributeName = "schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
            public string SchemaLocation { get; set; }
            [XmlAttribute(AttributeName = "xsi", Namespace = "http://www.w3.org/2000/xmlns/")]
            public string Xsi { get; set; }
            [XmlAttribute(AttributeName = "catalogocuentas", Namespace = "http://www.w3.org/2000/xmlns/")]
            public string Catalogocuentas { get; set; }
            [XmlAttribute(AttributeName = "noCertificado")]
            public string NoCertificado { get; set; }
            [XmlAttribute(AttributeName = "Certificado")]
            public string Certificado { get; set; }
            [XmlAttribute(AttributeName = "Sello")]
            public string Sello { get; set; }
            /// <summary>
            /// XMLSAT is mapped by XmlSerializer as a child element of the same name, not as an
            /// attribute.
            /// </summary>
            public string XMLSAT { get; set; }

            public int Id { get; set; }

            public class FieldName
            {
                public const string Id = "NUM_DOC";
                /// <summary>
                /// Field names for the period are AnioSAT and MesSAT, not the XML attribute names
                /// Anio and Mes.
                /// </summary>
                public const string AnioSAT = "AnioSAT";
                public const string MesSAT = "MesSAT";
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
