namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.mx.com.dalvatix.www
{
    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    public delegate void CertificateIsValidCompletedEventHandler(object sender, CertificateIsValidCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    public delegate void ExistRequestCompletedEventHandler(object sender, ExistRequestCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    public delegate void FoliosIsValidCompletedEventHandler(object sender, FoliosIsValidCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    public delegate void GetCFDIsXFechasCompletedEventHandler(object sender, GetCFDIsXFechasCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    public delegate void GetComprobantePDFCompletedEventHandler(object sender, GetComprobantePDFCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    public delegate void GetFull69BCompletedEventHandler(object sender, GetFull69BCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    public delegate void GetFull69CompletedEventHandler(object sender, GetFull69CompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    public delegate void GetHistorialArticulo69BExCompletedEventHandler(object sender, GetHistorialArticulo69BExCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    public delegate void GetHistorialArticulo69ExCompletedEventHandler(object sender, GetHistorialArticulo69ExCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    public delegate void GetReportInfoCompletedEventHandler(object sender, GetReportInfoCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    public delegate void GetStatusForRequestCompletedEventHandler(object sender, GetStatusForRequestCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    public delegate void HelloWorldCompletedEventHandler(object sender, HelloWorldCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    public delegate void ImportXMLCompletedEventHandler(object sender, ImportXMLCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    public delegate void UploadRPTFileCompletedEventHandler(object sender, UploadRPTFileCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    public delegate void ValidateArticulo69BByListExCompletedEventHandler(object sender, ValidateArticulo69BByListExCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    public delegate void ValidateArticulo69BCompletedEventHandler(object sender, ValidateArticulo69BCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    public delegate void ValidateArticulo69BExCompletedEventHandler(object sender, ValidateArticulo69BExCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    public delegate void ValidateArticulo69ByDTCompletedEventHandler(object sender, ValidateArticulo69ByDTCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    public delegate void ValidateArticulo69ByListExCompletedEventHandler(object sender, ValidateArticulo69ByListExCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    public delegate void ValidateArticulo69CompletedEventHandler(object sender, ValidateArticulo69CompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    public delegate void ValidateArticulo69ExCompletedEventHandler(object sender, ValidateArticulo69ExCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    public delegate void ValidateSATRequirementsDetalladoCompletedEventHandler(object sender, ValidateSATRequirementsDetalladoCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    public delegate void ValidateSATRequirementsWebServiceCompletedEventHandler(object sender, ValidateSATRequirementsWebServiceCompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    public delegate void ValidateStringXMLSATRequirementsWebServiceB64CompletedEventHandler(object sender, ValidateStringXMLSATRequirementsWebServiceB64CompletedEventArgs e);

    [System.CodeDom.Compiler.GeneratedCode("System.Web.Services", "4.7.3062.0")]
    public delegate void ValidateStringXMLSATRequirementsWebServiceCompletedEventHandler(object sender, ValidateStringXMLSATRequirementsWebServiceCompletedEventArgs e);

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.7.3062.0")]
    [System.Xml.Serialization.XmlType(Namespace = "http://tempuri.org/")]
    public enum eCFDDirection
    {
        FacturasEmitidas,
        FacturasRecibidas,
        RecibosEmitidos,
    }

    [System.Serializable]
    [System.CodeDom.Compiler.GeneratedCode("System.Xml", "4.7.3062.0")]
    [System.Xml.Serialization.XmlType(Namespace = "http://tempuri.org/")]
    public enum eImportStatusCFD
    {
        Pendientes,
        ConError,
    }
}
