namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.MonitorSAT
{

    /// <summary>
    /// Solicitud de descarga masiva que espera turno para descargarse.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class MonitorSATEnEsperaDeDescarga
    {
    }
}
