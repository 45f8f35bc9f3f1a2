/*
 * Maps a Polizas XML document for XmlSerializer as a tree: Polizas holds header attributes and
 * Poliza elements, each Poliza holds Transaccion elements, and each Transaccion holds account,
 * Concepto, Debe and Haber attributes plus repeated child lists for CompNal, CompNalOtr, CompExt,
 * Cheque, Transferencia and OtrMetodoPago. These types sit directly in the namespace rather than
 * nested in CLS_PolizaPeriodo_Info, which has no members. Every value is kept as a string, and
 * each type carries a FieldName class of field-name constants with ID paired to NUM_DOC.
 */
using System;
using System.Xml.Serialization;

using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ContabilidadElectronica
{
    /// <summary>
    /// Declared without an access modifier, so it is internal and reachable only inside this
    /// assembly; the public XML types below don't depend on it.
    /// </summary>
    class CLS_PolizaPeriodo_Info
    {
    }

    #region XmlVersion

    #region Propiedades -> CompNal
    /// <summary>
    /// XmlRoot applies only if CompNal is serialized as the root; inside Transaccion, the
    /// XmlElement on the CompNal list sets its element name and namespace.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "CompNal", Namespace = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_3/PolizasPeriodo")]
    public class CompNal
    {
        /// <summary>
        /// UUID_CFDI is stored as given, with no format or case check on load, so two spellings of
        /// the same UUID remain different strings.
        /// </summary>
        [XmlAttribute(AttributeName = "UUID_CFDI")]
        public string UUID_CFDI { get; set; }
        [XmlAttribute(AttributeName = "RFC")]
        public string RFC { get; set; }
        /// <summary>
        /// MontoTotal stays text such as "1500.50"; summing amounts needs a parse first, and a
        /// culture that uses a comma as its decimal separator reads that text differently from the
        /// invariant culture.
        /// </summary>
        [XmlAttribute(AttributeName = "MontoTotal")]
        public string MontoTotal { get; set; }

        /// <summary>
        /// These constants are compiled into calling code as literals, so changing one needs those
        /// callers rebuilt.
        /// </summary>
        public class FieldName
        {
            public const string ID = "NUM_DOC";
            public const string UUID_CFDI = "UUID_CFDI";
            public const string RFC = "RFC";
            public const string MontoTotal = "MontoTotal";
        }
    }
    #endregion

    #region Propiedades -> CompNalOtr
    [System.Xml.Serialization.XmlRoot(ElementName = "CompNalOtr", Namespace = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_3/PolizasPeriodo")]
    public class CompNalOtr
    {
        /// <summary>
        /// CFD_CBB_NumFol holds the folio as text, so a value such as "00123" keeps its leading
        /// zeros through a round trip.
        /// </summary>
        [XmlAttribute(AttributeName = "CFD_CBB_NumFol")]
        public string CFD_CBB_NumFol { get; set; }
        [XmlAttribute(AttributeName = "RFC")]
        public string RFC { get; set; }
        [XmlAttribute(AttributeName = "MontoTotal")]
        public string MontoTotal { get; set; }
        /// <summary>
        /// ID maps to NUM_DOC here as in every FieldName class in this file, so all of them share
        /// that key for their identifier.
        /// </summary>
        public class FieldName
        {
            public const string ID = "NUM_DOC";
            public const string CFD_CBB_NumFol = "CFD_CBB_NumFol";
            public const string RFC = "RFC";
            public const string MontoTotal = "MontoTotal";
        }
    }
    #endregion

    #region Propiedades -> CompExt
    [System.Xml.Serialization.XmlRoot(ElementName = "CompExt", Namespace = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_3/PolizasPeriodo")]
    public class CompExt
    {
        /// <summary>
        /// Only NumFactExt and MontoTotal are mapped; XmlSerializer skips any other attribute on a
        /// CompExt element when loading.
        /// </summary>
        [XmlAttribute(AttributeName = "NumFactExt")]
        public string NumFactExt { get; set; }
        [XmlAttribute(AttributeName = "MontoTotal")]
        public string MontoTotal { get; set; }
        public class FieldName
        {
            public const string ID = "NUM_DOC";
            public const string Num = "Num";
            public const string BanEmisNal = "BanEmisNal";
            public const string CtaOri = "CtaOri";
            public const string Fecha = "Fecha";
            public const string Benef = "Benef";
            public const string RFC = "RFC";
            public const string Monto = "Monto";
        }
    }
    #endregion

    #region Propiedades -> Cheque
    [System.Xml.Serialization.XmlRoot(ElementName = "Cheque", Namespace = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_3/PolizasPeriodo")]
    public class Cheque
    {
        /// <summary>
        /// Num and CtaOri are strings, so values such as "000417" keep their leading zeros.
        /// </summary>
        [XmlAttribute(AttributeName = "Num")]
        public string Num { get; set; }
        [XmlAttribute(AttributeName = "BanEmisNal")]
        public string BanEmisNal { get; set; }
        [XmlAttribute(AttributeName = "CtaOri")]
        public string CtaOri { get; set; }
        /// <summary>
        /// Fecha is text, not DateTime, so a malformed date loads without error; nothing in these
        /// classes parses it.
        /// </summary>
        [XmlAttribute(AttributeName = "Fecha")]
        public string Fecha { get; set; }
        [XmlAttribute(AttributeName = "Benef")]
        public string Benef { get; set; }
        [XmlAttribute(AttributeName = "RFC")]
        public string RFC { get; set; }
        /// <summary>
        /// Monto, like every amount in this file, is kept as the attribute text without numeric
        /// validation.
        /// </summary>
        [XmlAttribute(AttributeName = "Monto")]
        public string Monto { get; set; }

        public class FieldName
        {
            public const string ID = "NUM_DOC";
            public const string Num = "Num";
            public const string BanEmisNal = "BanEmisNal";
            public const string CtaOri = "CtaOri";
            public const string Fecha = "Fecha";
            public const string Benef = "Benef";
            public const string RFC = "RFC";
            public const string Monto = "Monto";
        }
    }
    #endregion

    #region Propiedades -> Transferencia
    [System.Xml.Serialization.XmlRoot(ElementName = "Transferencia", Namespace = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_3/PolizasPeriodo")]
    public class Transferencia
    {
        [XmlAttribute(AttributeName = "BancoOriNal")]
        public string BancoOriNal { get; set; }
        [XmlAttribute(AttributeName = "CtaDest")]
        public string CtaDest { get; set; }
        [XmlAttribute(AttributeName = "BancoDestNal")]
        public string BancoDestNal { get; set; }
        /// <summary>
        /// Fecha is held as the raw attribute string, the same as on Cheque and OtrMetodoPago.
        /// </summary>
        [XmlAttribute(AttributeName = "Fecha")]
        public string Fecha { get; set; }
        [XmlAttribute(AttributeName = "Benef")]
        public string Benef { get; set; }
        [XmlAttribute(AttributeName = "RFC")]
        public string RFC { get; set; }
        [XmlAttribute(AttributeName = "Monto")]
        public string Monto { get; set; }

        public class FieldName
        {
            public const string ID = "NUM_DOC";
            public const string BancoOriNal = "BancoOriNal";
            public const string CtaDest = "CtaDest";
            public const string BancoDestNal = "BancoDestNal";
            public const string Benef = "Benef";
            public const string RFC = "RFC";
            public const string Monto = "Monto";
        }
    }
    #endregion

    #region Propiedades -> OtrMetodoPago
    [System.Xml.Serialization.XmlRoot(ElementName = "OtrMetodoPago", Namespace = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_3/PolizasPeriodo")]
    public class OtrMetodoPago
    {
        /// <summary>
        /// MetPagoPol is kept as given; no list of allowed values is checked here.
        /// </summary>
        [XmlAttribute(AttributeName = "MetPagoPol")]
        public string MetPagoPol { get; set; }
        [XmlAttribute(AttributeName = "Fecha")]
        public string Fecha { get; set; }
        [XmlAttribute(AttributeName = "Benef")]
        public string Benef { get; set; }
        [XmlAttribute(AttributeName = "RFC")]
        public string RFC { get; set; }
        [XmlAttribute(AttributeName = "Monto")]
        public string Monto { get; set; }


        public class FieldName
        {
            public const string ID = "NUM_DOC";
            public const string MetPagoPol = "MetPagoPol";
            public const string Fecha = "Fecha";
            public const string Benef = "Benef";
            public const string RFC = "RFC";
            public const string Monto = "Monto";
        }
    }
    #endregion

    #region Propiedades -> Transaccion
    /// <summary>
    /// XmlRoot applies only when a Transaccion is serialized by itself; under Poliza, the
    /// XmlElement on the Transaccion list decides its name.
    /// </summary>
    [System.Xml.Serialization.XmlRoot(ElementName = "Transaccion", Namespace = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_3/PolizasPeriodo")]
    public class Transaccion
    {
        /// <summary>
        /// Each of the six XmlElement lists collects its child elements by name however they
        /// interleave; for example, Cheque, CompNal, Cheque loads as two Cheque items and one
        /// CompNal item.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "CompNal", Namespace = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_3/PolizasPeriodo")]
        public List<CompNal> CompNal { get; set; }
        [System.Xml.Serialization.XmlElement(ElementName = "CompNalOtr", Namespace = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_3/PolizasPeriodo")]
        public List<CompNalOtr> CompNalOtr { get; set; }
        [System.Xml.Serialization.XmlElement(ElementName = "CompExt", Namespace = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_3/PolizasPeriodo")]
        public List<CompExt> CompExt { get; set; }
        [System.Xml.Serialization.XmlElement(ElementName = "Cheque", Namespace = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_3/PolizasPeriodo")]
        public List<Cheque> Cheque { get; set; }
        [System.Xml.Serialization.XmlElement(ElementName = "Transferencia", Namespace = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_3/PolizasPeriodo")]
        public List<Transferencia> Transferencia { get; set; }
        [System.Xml.Serialization.XmlElement(ElementName = "OtrMetodoPago", Namespace = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_3/PolizasPeriodo")]
        public List<OtrMetodoPago> OtrMetodoPago { get; set; }

        [XmlAttribute(AttributeName = "NumCta")]
        public string NumCta { get; set; }
        [XmlAttribute(AttributeName = "DesCta")]
        public string DesCta { get; set; }
        [XmlAttribute(AttributeName = "Concepto")]
        public string Concepto { get; set; }
        /// <summary>
        /// Debe and Haber are separate strings with no check between them, so a Transaccion can
        /// load with both, either or neither set.
        /// </summary>
        [XmlAttribute(AttributeName = "Debe")]
        public string Debe { get; set; }
        [XmlAttribute(AttributeName = "Haber")]
        public string Haber { get; set; }

        public  class FieldName
        {
            public const string ID = "NUM_DOC";
            public const string NumCta = "NumCta";
            /// <summary>
            /// The constant is named FeDesCtacha and holds "DesCta", the name of the DesCta
            /// attribute; look it up as FieldName.FeDesCtacha.
            /// </summary>
            public const string FeDesCtacha = "DesCta";
            public const string Concepto = "Concepto";
            public const string Debe = "Debe";
            public const string Haber = "Haber";
        }
    }
    #endregion

    #region Propiedades -> Poliza
    [System.Xml.Serialization.XmlRoot(ElementName = "Poliza", Namespace = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_3/PolizasPeriodo")]
    public class Poliza
    {
        /// <summary>
        /// Transaccion elements sit directly under Poliza, one list item each, in document order.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "Transaccion", Namespace = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_3/PolizasPeriodo")]
        public List<Transaccion> Transaccion { get; set; }

        [XmlAttribute(AttributeName = "NumUnIdenPol")]
        public string NumUnIdenPol { get; set; }
        /// <summary>
        /// Fecha and Concepto stay as the raw attribute text.
        /// </summary>
        [XmlAttribute(AttributeName = "Fecha")]
        public string Fecha { get; set; }
        [XmlAttribute(AttributeName = "Concepto")]
        public string Concepto { get; set; }

        public class FieldName
        {
            public const string ID = "NUM_DOC";
            public const string NumUnIdenPol = "NumUnIdenPol";
            public const string Fecha = "Fecha";
            public const string Concepto = "Concepto";
        }
    }
    #endregion

    #region Propiedades -> Polizas
    [System.Xml.Serialization.XmlRoot(ElementName = "Polizas", Namespace = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_3/PolizasPeriodo")]
    public class Polizas
    {
        /// <summary>
        /// Poliza elements are unwrapped children of Polizas, loaded one list item per element in
        /// document order.
        /// </summary>
        [System.Xml.Serialization.XmlElement(ElementName = "Poliza", Namespace = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_3/PolizasPeriodo")]
        public List<Poliza> Poliza { get; set; }

        [XmlAttribute(AttributeName = "xmlns")]
        public string Xmlns { get; set; }
        [XmlAttribute(AttributeName = "PLZ", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string PLZ { get; set; }
        [XmlAttribute(AttributeName = "schemaLocation", Namespace = "http://www.w3.org/2001/XMLSchema-instance")]
        public string SchemaLocation { get; set; }
        [XmlAttribute(AttributeName = "Version")]
        public string Version { get; set; }
        [XmlAttribute(AttributeName = "RFC")]
        public string RFC { get; set; }
        [XmlAttribute(AttributeName = "Mes")]
        public string Mes { get; set; }
        [XmlAttribute(AttributeName = "Anio")]
        public string Anio { get; set; }
        /// <summary>
        /// TipoSolicitud, NumOrden and NumTramite are independent attributes; any one absent from
        /// the document loads as null.
        /// </summary>
        [XmlAttribute(AttributeName = "TipoSolicitud")]
        public string TipoSolicitud { get; set; }
        [XmlAttribute(AttributeName = "NumOrden")]
        public string NumOrden { get; set; }
        [XmlAttribute(AttributeName = "NumTramite")]
        public string NumTramite { get; set; }
        /// <summary>
        /// Sello, noCertificado and Certificado are carried as text only; nothing here checks Sello
        /// against Certificado.
        /// </summary>
        [XmlAttribute(AttributeName = "Sello")]
        public string Sello { get; set; }
        [XmlAttribute(AttributeName = "noCertificado")]
        public string NoCertificado { get; set; }
        [XmlAttribute(AttributeName = "Certificado")]
        public string Certificado { get; set; }
        [XmlAttribute(AttributeName = "xsi", Namespace = "http://www.w3.org/2000/xmlns/")]
        public string Xsi { get; set; }


        /// <summary>
        /// FieldName has constants for the data attributes only, none for Xmlns, PLZ,
        /// SchemaLocation or Xsi.
        /// </summary>
        public class FieldName
        {
            public const string ID = "NUM_DOC";
            public const string Version = "Version";
            public const string RFC = "RFC";
            public const string Mes = "Mes";
            public const string Anio = "Anio";
            public const string TipoSolicitud = "TipoSolicitud";
            public const string NumOrden = "NumOrden";
            public const string NumTramite = "NumTramite";
            public const string Sello = "Sello";
            public const string noCertificado = "noCertificado";
            public const string Certificado = "Certificado";
        }
    }
    #endregion

    #endregion
}
