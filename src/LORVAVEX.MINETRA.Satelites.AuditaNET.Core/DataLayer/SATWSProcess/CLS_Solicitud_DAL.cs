using LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATWSProcess
{
    /// <summary>
    /// Acceso a datos del libro de las solicitudes de descarga masiva hechas al servicio web del SAT.
    /// </summary>
    public class CLS_Solicitud_DAL
    {
        #region Constants
        /// <summary>
        /// Book name for the bulk download requests of the SAT web service.
        /// </summary>
        public const string BookName = "SATWSSolicitud";
        #endregion

        #region Properties

        public string ConnectionString { get; set; }

        #endregion

        #region Constructor

        public CLS_Solicitud_DAL()
        {
            // Each instance starts on the system connection string; it is settable, so callers may
            // point it elsewhere after construction.
            this.ConnectionString = CONFIG.SystemConnectionString;
        }
        #endregion
    }
}
