using System;

using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATWSProcess
{
    /// <summary>
    /// Acceso a datos del libro de las verificaciones de las solicitudes de descarga masiva al servicio web del SAT.
    /// </summary>
    public class CLS_Verificacion_DAL
    {
        #region Constants
        public const string BookName = "SATWSVerificacion";
        #endregion

        #region Properties

        public string ConnectionString { get; set; }

        public CLS_MAESTRA MaestraDAL;
        private string HeaderTableName;

        #endregion

        #region Constructor

        public CLS_Verificacion_DAL()
        {
            this.ConnectionString = CONFIG.SystemConnectionString;
            MaestraDAL = new CLS_MAESTRA();
            // The header table is looked up once, here. If the lookup gives null or empty,
            // AlterFieldsBySQL throws instead of running SQL.
            HeaderTableName = MaestraDAL.GetHeaderTableName(BookName);
        }
        #endregion

        #region Methods

        /// <summary>
        /// Amplía por SQL la columna de los Ids de paquete: una verificación puede devolver más paquetes de los que caben
        /// en un campo de texto del libro.
        /// </summary>
        public void AlterFieldsBySQL()
        {
            try
            {
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // The COL_LENGTH guard makes the ALTER do nothing when the column is absent.
                    // Since widening to Nvarchar(max) can be repeated, the method can run on every
                    // start.
                    string query = string.Format(
                        "IF COL_LENGTH(N'{0}', N'{1}') IS NOT NULL ALTER TABLE {0} ALTER COLUMN [{1}] Nvarchar(max) null;",
                        HeaderTableName, CLS_VerificacionInfo.FieldNames.IdsPaquete);
                    SqlHelper.ExecuteNonQuery(query, this.ConnectionString, 99);
                }
                else
                    throw new Exception(string.Format("No encontré la tabla de encabezado del book [{0}].", BookName));
            }
            catch (Exception ERROR)
            {
                // Any failure, including the missing header table, is rethrown with the method
                // name before its message; the original exception is not attached as inner.
                throw new Exception(string.Format("AlterFieldsBySQL: {0}", ERROR.Message));
            }
        }
        #endregion
    }
}
