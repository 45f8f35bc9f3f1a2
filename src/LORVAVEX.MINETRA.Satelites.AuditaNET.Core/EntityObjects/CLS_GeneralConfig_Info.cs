/*
 * Holds the general configuration record. It covers folder paths for received and issued
 * documents, import folders, automatic-import switches, display flags, download, import, monitor
 * and backup modes, and cleanup settings. The nested FieldNames class lists a column name for most
 * properties. Nothing here links a constant to its property, so code that loads or saves the
 * record must pair them itself. The four enums fix the integer value of each mode.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    public class CLS_GeneralConfig_Info
    {
        /// <summary>
        /// Constant names don't always match property names. For example, the constants
        /// AutoImportClient and AutoImportProducts sit beside the properties AutoImmportClient and
        /// AutoImmportProduct, and ImportXMLPath's column is dirImport. Any pairing done by
        /// comparing member names would miss these.
        /// </summary>
        public class FieldNames
        {
            /// <summary>
            /// Id is spelled NUM_DOC here, in capitals, while CLS_FielTemporalInfo writes Num_Doc.
            /// </summary>
            public const string Id = "NUM_DOC";
            public const string FolderFacturasRecibidas = "dirfacRecibidas";
            public const string FolderFacturasEmitidas = "dirfacEmitidas";
            public const string FolderRetencionesRecibidas = "dirRetRecibidas";
            public const string FolderRetencionesEmitidas = "dirRetEmitidas";
            public const string TipoFecha = "TipoFecha";
            public const string ImportXMLPath = "dirImport";
            public const string ImportErrorPath = "dirError";
            public const string ImportProcessedPath = "dirProcessed";
            public const string AutoImportClient = "importClient";
            public const string AutoImportSupplier = "importSupplier";
            public const string AutoImportTrabajador = "importTrabajador";
            public const string AutoImportProducts = "importProduct";
            public const string AutoImportSupplierProducts = "importSupplierProduct";
            public const string AutoImportTrabajadorProducts = "importTrabajadorProduct";
            public const string MostrarImpuestosSum = "MostrarImpuestosSum";
            public const string MostrarImpuestosDet = "MostrarImpuestosDet";
            public const string MostrarImpuestos = "MostrarImpuestos";
            public const string ImportarEspirit = "ImportarEspirit";
            public const string IDProyEspirit = "IDProyEspirit";
            public const string ContrasenaSAT = "ContrasenaSAT";
            public const string FormatOutputName = "FormatOutputName";
            public const string IntervalDays = "IntervalDays";
            public const string TryMonth = "TryMonth";
            public const string PartDay1 = "PartDay1";
            public const string PartDay2 = "PartDay2";
            public const string frecuenciaDescarga = "frecuenciaDescarga";
            public const string descargaAutomatica = "descargaAutomatica";
            public const string ImportacionAutomatica = "ImportacionAutomatica";
            public const string MonitorAutomatico = "MonitorAutomatico";
            public const string VisualizarInmediatamente = "VisualizarInmediatamente";
            public const string DownloadZipPath = "DownloadZipPath";
            public const string TypeBackupZip = "TypeBackupZip";
            public const string ForceAnalysis = "ForceAnalysis";
            public const string LimpiarBitacora = "LimpiarBitacora";
            public const string DiasAntiguedad = "DiasAntiguedad";
            public const string OutputPath = "OutputPath";
            public const string VisualizarResumen = "VisualizarResumen";
        }

        public int Id { get; set; }
        public string TipoFecha { get; set; }
        public string FolderFacturasEmitidas { get; set; }
        public string FolderFacturasRecibidas { get; set; }
        public string FolderRetencionesEmitidas { get; set; }
        public string FolderRetencionesRecibidas { get; set; }

        public string ImportXMLPath { get; set; }
        public string ImportErrorPath { get; set; }
        public string ImportProcessedPath { get; set; }
        /// <summary>
        /// Every bool property starts as false, every string as null and every int as 0 until
        /// assigned. A new object therefore has all automatic imports and display flags switched
        /// off.
        /// </summary>
        public bool AutoImmportClient { get; set; }
        public bool AutoImmportSupplier { get; set; }
        public bool AutoImmportTrabajador { get; set; }
        public bool AutoImmportProduct { get; set; }
        public bool AutoImportSupplierProduct { get; set; }
        public bool AutoImportTrabajadorProduct { get; set; }
        public bool MostrarImpuestos { get; set; }
        public bool MostrarImpuestosSum { get; set; }
        public bool MostrarImpuestosDet { get; set; }
        public bool ImportarEspirit { get; set; }
        public string IDProyEspirit { get; set; }
        public string ContrasenaSAT { get; set; }
        public string FormatOutputName { get; set; }
        public int IntervalDays { get; set; }
        public bool TryMonth { get; set; }
        public int PartDay1 { get; set; }
        public int PartDay2 { get; set; }

        public int frecuenciaDescarga {get; set;}
        /// <summary>
        /// An enum property starts at the member whose value is 0. A fresh object therefore has
        /// descargaAutomatica = Preguntar, ImportacionAutomatica = Automatica, MonitorAutomatico =
        /// Automatico and TypeBackupZip = Ninguna.
        /// </summary>
        public CLS_GeneralConfig_Info.TipoDescarga descargaAutomatica {  get; set; }
        public CLS_GeneralConfig_Info.TipoImportacion ImportacionAutomatica { get; set; }
        public CLS_GeneralConfig_Info.TipoMonitor MonitorAutomatico { get; set; }
        public bool VisualizarInmediatamente { get; set; }
        public string DownloadZipPath { get; set; }
        public CLS_GeneralConfig_Info.TipoRespaldo TypeBackupZip { get; set; }
        public bool ForceAnalysis { get; set; }
        public bool LimpiarBitacora { get; set; }
        public int DiasAntiguedad { get; set; }
        public string OutputPath { get; set; }
        public bool VisualizarResumen { get; set; }

        /// <summary>
        /// TipoMigracion has no entry in FieldNames.
        /// </summary>
        public int TipoMigracion { get; set; }
        /// <summary>
        /// The explicit values fix each member's integer. Casting the int 2 gives Manual, while 5
        /// casts without error to an unnamed TipoDescarga value, so check outside numbers with
        /// Enum.IsDefined before relying on them.
        /// </summary>
        public enum TipoDescarga
        {
            Preguntar = 0,
            Automatica = 1,
            Manual = 2
        }

        /// <summary>
        /// Here Automatica is 0, whereas in TipoDescarga Automatica is 1. Values with the same
        /// member name do not line up across these enums, so never cast one enum directly to
        /// another.
        /// </summary>
        public enum TipoImportacion
        {
            Automatica = 0,
            Manual = 1
        }
        public enum TipoMonitor
        {
            Automatico = 0,
            Manual = 1
        }
        /// <summary>
        /// Ambas is 3, which equals Local | Centralizada (1 | 2) numerically. The enum has no Flags
        /// attribute, so that match is arithmetic only.
        /// </summary>
        public enum TipoRespaldo
        {
            Ninguna = 0,
            Local = 1,
            Centralizada = 2,
            Ambas = 3
        }
    }
}
