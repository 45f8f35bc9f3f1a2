#region Directivas
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.GLOBAL;
#endregion
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.ContabilidadElectronica
{
    internal class CLS_BalanzaComprobacion_DAL
    {
        #region Atributos
        public string ConnectionString { get; set; }
        public const string BookName = "Aud_BalanzaComprobacion";
        public CLS_MAESTRA MaestraDAL;
        private string HeaderTableName;
        private string DetailTableName;
        #endregion

        #region Constructores
        /// <summary>
        /// CLS_BalanzaComprobacion_DAL
        /// </summary>
        public CLS_BalanzaComprobacion_DAL()
        {
            #region ConnectionString
            if (string.IsNullOrEmpty(ConnectionString) && !string.IsNullOrEmpty(CONFIG.SystemConnectionString)) {
                ConnectionString = CONFIG.SystemConnectionString;
            }
            #endregion

            #region Carga DAL General
            if (!string.IsNullOrEmpty(ConnectionString)) {
                MaestraDAL = new CLS_MAESTRA();
                HeaderTableName = MaestraDAL.GetHeaderTableName(BookName);
                DetailTableName = MaestraDAL.GetDetailTableName(BookName);
            }
            #endregion
        }
        #endregion
    }
}
