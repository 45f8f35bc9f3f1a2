using System;
using System.Collections.Generic;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper.Catalogos;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper.Catalogos
{
    /// <summary>
    /// Acceso a datos del book Errores_Paper (catálogo de errores del comparativo de complementos de pago).
    /// </summary>
    public class CLS_Errores_Paper_DAL
    {
        #region Constantes
        public const string BookName = "Errores_Paper";
        #endregion

        #region Propiedades
        public string ConnectionString { get; set; }
        private string HeaderTableName = string.Empty;
        #endregion

        #region Constructor
        /// <summary>
        /// ConnectionString takes the global system connection only when that value is non-empty.
        /// Otherwise it stays null until a caller sets it.
        /// </summary>
        public CLS_Errores_Paper_DAL()
        {
            if (!string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
            {
                ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
        }
        #endregion

        #region Metodos de Obtencion

        /// <summary>
        /// Busca el error del catálogo con la clave indicada; null cuando no existe.
        /// </summary>
        public CLS_Errores_Paper_Info GetEntityObject(string Clave)
        {
            try
            {
                CLS_MAESTRA objMaestra = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // Single quotes in the key are doubled so they stay inside the literal, and a
                    // null key is searched as an empty string. Only rows with NUM_DOC above 0 are
                    // considered.
                    string strSql = string.Format("SELECT * FROM {0} WHERE NUM_DOC > 0 AND {1} = '{2}'", HeaderTableName,
                        CLS_Errores_Paper_Info.FieldNames.Clave, (Clave ?? string.Empty).Replace("'", "''"));
                    DataTable dt = SqlHelper.ExecuteDatatable(strSql, ConnectionString);
                    // With duplicate keys only the first returned row is used, and with no ORDER
                    // BY which row comes first is not fixed.
                    if (dt != null && dt.Rows.Count > 0)
                        return GetEntityObject(dt.Rows[0]);
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        private CLS_Errores_Paper_Info GetEntityObject(DataRow row)
        {
            if (row != null)
            {
                CLS_Errores_Paper_Info objError = new CLS_Errores_Paper_Info();
                // Id goes through Convert.ToInt32, so a NULL Id throws. NULL text columns come
                // back as empty strings through ToString().
                objError.Id = Convert.ToInt32(row[CLS_Errores_Paper_Info.FieldNames.Id]);
                objError.Clave = row[CLS_Errores_Paper_Info.FieldNames.Clave].ToString();
                objError.Descripcion = row[CLS_Errores_Paper_Info.FieldNames.Descripcion].ToString();
                objError.Motivo = row[CLS_Errores_Paper_Info.FieldNames.Motivo].ToString();
                return objError;
            }
            else
            {
                throw new ArgumentNullException("El Valor del registro especificado está vacio.");
            }
        }

        #endregion

        #region Metodos de Actualizacion

        /// <summary>
        /// Only Clave, Descripcion and Motivo are written; Id is not sent. Returns 0 for a null
        /// entity or when the book has no table.
        /// </summary>
        public int Insert(CLS_Errores_Paper_Info ErrorInfo)
        {
            try
            {
                if (ErrorInfo != null)
                {
                    List<CLS_FieldValues> lstFields = new List<CLS_FieldValues>();
                    lstFields.Add(new CLS_FieldValues(CLS_Errores_Paper_Info.FieldNames.Clave, ErrorInfo.Clave, ModEnums.FieldType.NVarChar));
                    lstFields.Add(new CLS_FieldValues(CLS_Errores_Paper_Info.FieldNames.Descripcion, ErrorInfo.Descripcion, ModEnums.FieldType.NVarChar));
                    lstFields.Add(new CLS_FieldValues(CLS_Errores_Paper_Info.FieldNames.Motivo, ErrorInfo.Motivo, ModEnums.FieldType.NVarChar));

                    CLS_MAESTRA objMaestra = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                    HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                    if (!string.IsNullOrEmpty(HeaderTableName))
                        return Functions.InsertinBook(BookName, lstFields, null, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }

        #endregion
    }
}
