using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess
{
    /// <summary>
    /// Same fields as CLS_SolicitudInfo, plus three display fields at the end. Any change to the
    /// shared fields or to the enum has to be made in both classes.
    /// </summary>
    public class CLS_SolicitudInfo02
    {
        /// <summary>
        /// Copy of CLS_SolicitudInfo.Estatus with the same numbers. A cast between the two enums
        /// maps by number; for example, Importada is 11 in both and has to stay 11.
        /// </summary>
        public enum Estatus
        {
            Nueva = 0,
            Aceptada = 1,
            EnProceso = 2,
            Terminada = 3,
            Error = 4,
            Rechazada = 5,
            Vencida = 6,
            Descargando = 7,
            Extrayendo = 8,
            Importando = 9,
            EsperaDescarga = 10,
            Importada = 11,
            DescargaFallida = 12,
            ExtraccionFallida = 13,
            ImportacionFallida = 14,
            Recuperacion = 15,
            Recuperando = 16,
            EsperaRecuperacion = 17,
            RecuperacionFallida = 18,
            Recuperada = 19,
            Descargada = 20,
            NoRespondida = 21
        }

        // Primary Key
        public int Id { get; set; }
        public DateTime FechaSolicitud { get; set; }
        // Parámetros necesarios para hacer la descarga masiva
        // Rango de fechas a consultar
        public DateTime FechaInicial { get; set; }
        public DateTime FechaFinal { get; set; }
        // Emisor del CFDi (Quien lo emitió)
        public string RFCSolicitante { get; set; }
        // RFC del emisor
        public string RFCEmisor { get; set; }
        // RFC del receptor
        public string RFCReceptor { get; set; }
        // Tipo de solicitud a realizar: -> CFDI (Xmls)	Metadata (Txt)
        public string TipoSolicitud { get; set; }
        // IdSolicitud que devuelve WebServices del SAT
        public string IdSolicitud { get; set; }
        // Estado de la solicitud: -> 1000 Recibidas con éxito	1001 Procesando	
        // 1002 Terminada y lista para descargar	5000 Solicitud de descarga recibida correctamente.
        // 5002 Se han agotado las solicitudes de por vida
        // 5003 Tope máximo - El tope máximo se refiere a que como máximo se pueden solicitar 200 cfdi’s 
        // en una solicitud de tipo CFDI o 500 en una solicitud de tipo metadata por día, es decir,
        // si en un día se hicieron 2 solicitudes de 150 CFDI’s cada una ya en ese mismo día no se pueden
        // hacer más solicitudes ya que el límite máximo por día (200) fue superado (Es por eso que el mensaje dice Tope máximo).
        // 501 error al recibir la solicitud
        public string CodEstatus { get; set; }
        public string Mensaje { get; set; }
        // Número de verificaciones que se han hecho a la solicitud
        public int NumVerificaciones { get; set; }
        // Estatus de la descarga
        public Estatus EstatusAuditaNET { get; set; }
        /// <summary>
        /// Description text that is independent of EstatusAuditaNET. Nothing in this class keeps
        /// the two in step.
        /// </summary>
        public string DescEstatusAuditaNET { get; set; }

        // ********************************
        // Datos tecnicos del proceso
        // ********************************
        // Indica si se debe sobrescribir la importacion
        public bool Overwrite { get; set; }
        // Indica si se deben importar los clientes
        public bool ImportClients { get; set; }
        // Indica si se deben importar los proveedores
        public bool ImportSuppliers { get; set; }
        // Indica si se deben importar los productos
        public bool ImportProducts { get; set; }
        // Indica si se deben importar los empleados
        public bool ImportEmployes { get; set; }
        // Indica si se deben importar los pyp de los proveedores
        public bool ImportSuplierProduct { get; set; }
        // Indica si se deben importar los pyp de los empleados
        public bool ImportEmployesProduct { get; set; }
        // Indica si se deben manteneners los archivos descargados
        public bool KeepFiles { get; set; }

        // Datos agregados por interfaz grafica
        public int NumeroCFDIs { get; set; }

        // *****************************************
        // Datos para las colas
        // *****************************************
        public int PrioridadEnCola { get; set; }

        // Indica si se debe visualizar el reporte
        public bool VerReporte { get; set; }

        // Id del proeyecto
        public int ProjectId { get; set; }

        // ***********************************************
        // Datos para visualizar en la interfaz del usuario
        // ***********************************************
        public string EstatusGeneral { get; set; }
        /// <summary>
        /// TipoComprobanteSolicitud, like EstatusGeneral and ColorStatus, is a free string for
        /// display. Each has a FieldNames constant, so it maps to a column like the rest.
        /// </summary>
        public string TipoComprobanteSolicitud { get; set; }
        /// <summary>
        /// No colour format is enforced here; any string is accepted.
        /// </summary>
        public string ColorStatus { get; set; }

        public class FieldNames
        {
            /// <summary>
            /// NUM_DOC maps to the integer Id. IdSolicitud stays a separate string column.
            /// </summary>
            public const string Id = "NUM_DOC";
            public const string FechaSolicitud = "FechaSolicitud";
            public const string FechaInicial = "FechaInicial";
            public const string FechaFinal = "FechaFinal";
            public const string RFCSolicitante = "RFCSolicitante";
            public const string RFCEmisor = "RFCEmisor";
            public const string RFCReceptor = "RFCReceptor";
            public const string TipoSolicitud = "TipoSolicitud";
            public const string IdSolicitud = "IdSolicitud";
            public const string CodEstatus = "CodEstatus";
            public const string Mensaje = "Mensaje";
            public const string EstatusAuditaNET = "EstatusAuditaNET";
            public const string NumVerificaciones = "NumVerificaciones";
            public const string ImportClients = "ImportClients";
            public const string ImportSuppliers = "ImportSuppliers";
            public const string ImportProducts = "ImportProducts";
            public const string ImportEmployes = "ImportEmployes";
            public const string ImportSuplierProduct = "ImportSuplierProduct";
            public const string ImportEmployesProduct = "ImportEmployesProduct";
            public const string Overwrite = "Overwrite";
            public const string KeepFiles = "KeepFiles";
            public const string NumeroCFDIs = "NumeroCFDIs";
            public const string PrioridadEnCola = "PrioridadEnCola";
            public const string VerReporte = "VerReporte";
            public const string EstatusGeneral = "EstatusGeneral";
            public const string TipoComprobanteSolicitud = "TipoComprobanteSolicitud";
            public const string ColorStatus = "ColorStatus";
            public FieldNames()
            {
            }
        }
    }
}
