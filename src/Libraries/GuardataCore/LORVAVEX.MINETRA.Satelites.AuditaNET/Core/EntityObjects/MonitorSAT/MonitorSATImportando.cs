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

        private int proyectoIdField;

        private int solicitudIdField;

        private string idSolicitudField;

        private string rFCSolicitanteField;

        private string rutaZipField;

        private System.DateTime fechaInicioField;

        /// <summary>Id del proyecto al que pertenece la solicitud.</summary>
        public int ProyectoId
        {
            get
            {
                return proyectoIdField;
            }
            set
            {
                proyectoIdField = value;
            }
        }

        /// <summary>Id (NUM_DOC) de la solicitud en el proyecto.</summary>
        public int SolicitudId
        {
            get
            {
                return solicitudIdField;
            }
            set
            {
                solicitudIdField = value;
            }
        }

        /// <summary>IdSolicitud que devolvió el web service del SAT.</summary>
        public string IdSolicitud
        {
            get
            {
                return idSolicitudField;
            }
            set
            {
                idSolicitudField = value;
            }
        }

        /// <summary>RFC que hizo la solicitud.</summary>
        public string RFCSolicitante
        {
            get
            {
                return rFCSolicitanteField;
            }
            set
            {
                rFCSolicitanteField = value;
            }
        }

        /// <summary>Ruta de los paquetes descargados.</summary>
        public string RutaZip
        {
            get
            {
                return rutaZipField;
            }
            set
            {
                rutaZipField = value;
            }
        }

        /// <summary>Fecha en que empezó la importación.</summary>
        public System.DateTime FechaInicio
        {
            get
            {
                return fechaInicioField;
            }
            set
            {
                fechaInicioField = value;
            }
        }
    }
}
