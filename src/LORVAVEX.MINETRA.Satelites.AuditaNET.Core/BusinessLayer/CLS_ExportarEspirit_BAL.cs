using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;



namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    public class CLS_ExportarEspirit_BAL
    {
        #region Validacion

        /// <summary>
        /// Each check creates its own DAL instance and returns the DAL result unchanged.
        /// </summary>
        public bool VerificaConexionEspirit(string StringConexionEspirit)
        {
            CLS_ExportarEspirit_DAL Espirit = new CLS_ExportarEspirit_DAL();
            return Espirit.VerificaConexionEspirit(StringConexionEspirit);
        }

        public bool CompruebaBaseVaciaEspirit(string StringConexionEspirit)
        {
            CLS_ExportarEspirit_DAL Espirit = new CLS_ExportarEspirit_DAL();
            return Espirit.CompruebaBaseVaciaEspirit(StringConexionEspirit);
        }

        #endregion

    }
}
