namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.MonitorSAT
{

    /// <summary>
    /// Proyecto (empresa) que vigila el monitor de descargas del SAT.
    /// </summary>
    [System.CodeDom.Compiler.GeneratedCodeAttribute("xsd", "4.6.1055.0")]
    [System.SerializableAttribute()]
    [System.Diagnostics.DebuggerStepThroughAttribute()]
    [System.ComponentModel.DesignerCategoryAttribute("code")]
    [System.Xml.Serialization.XmlTypeAttribute(AnonymousType = true)]
    public class MonitorSATProyecto
    {

        private int idField;

        private string nombreField;

        private string rFCField;

        private bool activoField;

        private System.DateTime ultimaRevisionField;

        /// <summary>Id del proyecto (ProjectId de las solicitudes).</summary>
        public int Id
        {
            get
            {
                return idField;
            }
            set
            {
                idField = value;
            }
        }

        /// <summary>Nombre del proyecto.</summary>
        public string Nombre
        {
            get
            {
                return nombreField;
            }
            set
            {
                nombreField = value;
            }
        }

        /// <summary>RFC de la empresa del proyecto.</summary>
        public string RFC
        {
            get
            {
                return rFCField;
            }
            set
            {
                rFCField = value;
            }
        }

        /// <summary>Indica si el monitor atiende el proyecto.</summary>
        public bool Activo
        {
            get
            {
                return activoField;
            }
            set
            {
                activoField = value;
            }
        }

        /// <summary>Última vez que el monitor revisó las solicitudes del proyecto.</summary>
        public System.DateTime UltimaRevision
        {
            get
            {
                return ultimaRevisionField;
            }
            set
            {
                ultimaRevisionField = value;
            }
        }
    }
}
