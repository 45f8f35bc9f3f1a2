// Proxy of the dalvatix web service (the part of the web reference that Reference.cs lacks), in the shape
// wsdl.exe generates. Its Url comes from the setting AuditaNETCore_mx_com_dalvatix_www_DalvatixService.
// Service namespace: http://tempuri.org/ (the one Reference.cs gives its enums eCFDDirection and eImportStatusCFD).
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.mx.com.dalvatix.www
{
    using System;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Web.Services;
    using System.Web.Services.Protocols;
    using System.Xml.Serialization;

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [WebServiceBinding(Name = "DalvatixServiceSoap", Namespace = "http://tempuri.org/")]
    public partial class DalvatixService : SoapHttpClientProtocol
    {
        /// <remarks/>
        public DalvatixService()
        {
            this.Url = global::LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Settings.Default.AuditaNETCore_mx_com_dalvatix_www_DalvatixService;
        }

        /// <summary>Tells whether an RFC is on the SAT list of article 69 of the CFF.</summary>
        [SoapDocumentMethod("http://tempuri.org/ValidateArticulo69Ex", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public Articulo69response ValidateArticulo69Ex(string RFC)
        {
            object[] results = this.Invoke("ValidateArticulo69Ex", new object[] { RFC });
            return ((Articulo69response)(results[0]));
        }

        /// <summary>Tells whether an RFC is on the SAT list of article 69-B of the CFF.</summary>
        [SoapDocumentMethod("http://tempuri.org/ValidateArticulo69BEx", RequestNamespace = "http://tempuri.org/", ResponseNamespace = "http://tempuri.org/", Use = System.Web.Services.Description.SoapBindingUse.Literal, ParameterStyle = SoapParameterStyle.Wrapped)]
        public Articulo69Bresponse ValidateArticulo69BEx(string RFC)
        {
            object[] results = this.Invoke("ValidateArticulo69BEx", new object[] { RFC });
            return ((Articulo69Bresponse)(results[0]));
        }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class Articulo69response
    {
        private string rFCField;
        private string razonSocialField;
        private string tipoField;
        private string personaField;
        private DateTime fechaInicialField;
        private DateTime fechaPublicacionField;
        private bool isArticulo69Field;
        private string messageField;

        /// <remarks/>
        public string RFC { get { return this.rFCField; } set { this.rFCField = value; } }

        /// <remarks/>
        public string RazonSocial { get { return this.razonSocialField; } set { this.razonSocialField = value; } }

        /// <remarks/>
        public string Tipo { get { return this.tipoField; } set { this.tipoField = value; } }

        /// <remarks/>
        public string Persona { get { return this.personaField; } set { this.personaField = value; } }

        /// <remarks/>
        public DateTime FechaInicial { get { return this.fechaInicialField; } set { this.fechaInicialField = value; } }

        /// <remarks/>
        public DateTime FechaPublicacion { get { return this.fechaPublicacionField; } set { this.fechaPublicacionField = value; } }

        /// <remarks/>
        public bool IsArticulo69 { get { return this.isArticulo69Field; } set { this.isArticulo69Field = value; } }

        /// <remarks/>
        public string Message { get { return this.messageField; } set { this.messageField = value; } }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.7.3062.0")]
    [Serializable]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    [XmlType(Namespace = "http://tempuri.org/")]
    public partial class Articulo69Bresponse
    {
        private bool isArticulo69Field;

        /// <remarks/>
        public bool IsArticulo69 { get { return this.isArticulo69Field; } set { this.isArticulo69Field = value; } }
    }

    #region *CompletedEventArgs (named by the delegates of Reference.cs)

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class ValidateArticulo69ExCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal ValidateArticulo69ExCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class ValidateArticulo69BExCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal ValidateArticulo69BExCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class HelloWorldCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal HelloWorldCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class CertificateIsValidCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal CertificateIsValidCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class ExistRequestCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal ExistRequestCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class FoliosIsValidCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal FoliosIsValidCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class GetCFDIsXFechasCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal GetCFDIsXFechasCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class GetComprobantePDFCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal GetComprobantePDFCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class GetFull69BCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal GetFull69BCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class GetFull69CompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal GetFull69CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class GetHistorialArticulo69BExCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal GetHistorialArticulo69BExCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class GetHistorialArticulo69ExCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal GetHistorialArticulo69ExCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class GetReportInfoCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal GetReportInfoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class GetStatusForRequestCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal GetStatusForRequestCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class ImportXMLCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal ImportXMLCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class UploadRPTFileCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal UploadRPTFileCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class ValidateArticulo69BByListExCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal ValidateArticulo69BByListExCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class ValidateArticulo69BCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal ValidateArticulo69BCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class ValidateArticulo69ByDTCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal ValidateArticulo69ByDTCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class ValidateArticulo69ByListExCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal ValidateArticulo69ByListExCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class ValidateArticulo69CompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal ValidateArticulo69CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class ValidateSATRequirementsDetalladoCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal ValidateSATRequirementsDetalladoCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class ValidateSATRequirementsWebServiceCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal ValidateSATRequirementsWebServiceCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class ValidateStringXMLSATRequirementsWebServiceB64CompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal ValidateStringXMLSATRequirementsWebServiceB64CompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }

    /// <remarks/>
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    [DebuggerStepThrough]
    [DesignerCategory("code")]
    public partial class ValidateStringXMLSATRequirementsWebServiceCompletedEventArgs : AsyncCompletedEventArgs
    {
        private object[] results;
        internal ValidateStringXMLSATRequirementsWebServiceCompletedEventArgs(object[] results, Exception exception, bool cancelled, object userState) : base(exception, cancelled, userState) { this.results = results; }
    }

    #endregion
}
