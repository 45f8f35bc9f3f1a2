namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.MonitorSAT
{

    /// <summary>
    /// Solicitud descargada cuyos comprobantes se están importando.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class MonitorSATImportando
    {
    }
}
