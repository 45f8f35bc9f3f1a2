using LORVAVEX.PROCNASA.DataAccess;
using System;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// Validaciones de la base de datos de Espirit (nómina) a la que se exportan los trabajadores.
    /// </summary>
    public class CLS_ExportarEspirit_DAL
    {
        #region Validacion

        /// <summary>
        /// Indica si se puede consultar la base de datos de Espirit con la cadena de conexión indicada.
        /// </summary>
        public bool VerificaConexionEspirit(string StringConexionEspirit)
        {
            // An empty connection string is reported as no connection without trying to open one.
            if (string.IsNullOrEmpty(StringConexionEspirit))
                return false;
            try
            {
                object Resultado = SqlHelper.ExecuteScalar("SELECT 1", StringConexionEspirit);
                // Any failure, such as a wrong server, a bad login or a timeout, yields false
                // instead of an exception.
                return Resultado != null && Resultado != DBNull.Value && Convert.ToInt32(Resultado) == 1;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Indica si la base de datos de Espirit está vacía: ninguna de sus tablas de usuario tiene registros.
        /// </summary>
        public bool CompruebaBaseVaciaEspirit(string StringConexionEspirit)
        {
            try
            {
                // Counts only heap (index_id 0) or clustered-index (1) partitions, so each row is
                // counted once and nonclustered indexes are left out. is_ms_shipped = 0 excludes
                // system-shipped tables. A null sum is turned into 0 by ISNULL.
                string Query = "SELECT ISNULL(SUM(p.rows), 0) FROM sys.partitions p INNER JOIN sys.tables t ON t.object_id = p.object_id " +
                               "WHERE t.is_ms_shipped = 0 AND p.index_id IN (0, 1)";
                object Resultado = SqlHelper.ExecuteScalar(Query, StringConexionEspirit);
                return Resultado == null || Resultado == DBNull.Value || Convert.ToInt64(Resultado) == 0;
            }
            catch (Exception ex)
            {
                throw new Exception("CompruebaBaseVaciaEspirit: " + ex.Message);
            }
        }

        #endregion
    }
}
