using LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATWSProcess
{
    /// <summary>
    /// Acceso a datos del libro de las descargas de los paquetes de las solicitudes al servicio web del SAT.
    /// </summary>
    public class CLS_Descarga_DAL
    {
        #region Constants
        public const string BookName = "SATWSDescarga";
        #endregion

        #region Properties

        public string ConnectionString { get; set; }

        #endregion

        #region Constructor

        public CLS_Descarga_DAL()
        {
            // Read once here; an instance keeps this value even if CONFIG.SystemConnectionString
            // changes later, unless the property is reassigned.
            this.ConnectionString = CONFIG.SystemConnectionString;
        }
        #endregion
    }
}
