using System;
using System.Collections.Generic;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper
{
    /// <summary>
    /// Acceso a datos del book OutBoxIPaper (historial de correos enviados por IPaper).
    /// </summary>
    public class CLS_OutBoxPaper_DAL
    {
        #region Atributos

        /// <summary>
        /// Book name passed to CLS_MAESTRA.GetHeaderTableName to find the physical table.
        /// </summary>
        public const string BookName = "OutBoxIPaper";
        public string ConnectionString { get; set; }
        /// <summary>
        /// Overwritten by each method's lookup. Holds no meaning between calls.
        /// </summary>
        private string HeaderTableName = string.Empty;

        #endregion

        #region Constructor

        public CLS_OutBoxPaper_DAL()
        {
            // quiere decir que existe configurada una conexión
            if (!string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
            {
                ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
        }

        #endregion

        #region Metodos de Obtencion

        /// <summary>
        /// Llena un entity object desde un row de la bandeja
        /// </summary>
        public CLS_OutBoxPaper_Info GetEntityObject(DataRow row)
        {
            // Every column read here must exist in the row, or the indexer throws. Id stays 0 when
            // NUM_DOC is DBNull. Text columns map DBNull to "".
            try
            {
                CLS_OutBoxPaper_Info objOutBox = new CLS_OutBoxPaper_Info();
                if (row[CLS_OutBoxPaper_Info.FielNames.Id] != DBNull.Value) objOutBox.Id = Convert.ToInt32(row[CLS_OutBoxPaper_Info.FielNames.Id]);
                objOutBox.RFCProveedorPaper = row[CLS_OutBoxPaper_Info.FielNames.RFCProveedorPaper] != DBNull.Value ? row[CLS_OutBoxPaper_Info.FielNames.RFCProveedorPaper].ToString() : string.Empty;
                objOutBox.ProveedorPaper = row[CLS_OutBoxPaper_Info.FielNames.ProveedorPaper] != DBNull.Value ? row[CLS_OutBoxPaper_Info.FielNames.ProveedorPaper].ToString() : string.Empty;
                objOutBox.Remitente = row[CLS_OutBoxPaper_Info.FielNames.Remitente] != DBNull.Value ? row[CLS_OutBoxPaper_Info.FielNames.Remitente].ToString() : string.Empty;
                objOutBox.Destinatario = row[CLS_OutBoxPaper_Info.FielNames.Destinatario] != DBNull.Value ? row[CLS_OutBoxPaper_Info.FielNames.Destinatario].ToString() : string.Empty;
                objOutBox.DestinatarioCC = row[CLS_OutBoxPaper_Info.FielNames.DestinatarioCC] != DBNull.Value ? row[CLS_OutBoxPaper_Info.FielNames.DestinatarioCC].ToString() : string.Empty;
                objOutBox.Asunto = row[CLS_OutBoxPaper_Info.FielNames.Asunto] != DBNull.Value ? row[CLS_OutBoxPaper_Info.FielNames.Asunto].ToString() : string.Empty;
                objOutBox.ContenidoMensaje = row[CLS_OutBoxPaper_Info.FielNames.ContenidoMensaje] != DBNull.Value ? row[CLS_OutBoxPaper_Info.FielNames.ContenidoMensaje].ToString() : string.Empty;
                if (row[CLS_OutBoxPaper_Info.FielNames.FechaEnvio] != DBNull.Value) objOutBox.FechaEnvio = Convert.ToDateTime(row[CLS_OutBoxPaper_Info.FielNames.FechaEnvio]);
                if (row[CLS_OutBoxPaper_Info.FielNames.EstatusEnvio] != DBNull.Value) objOutBox.EstatusEnvio = Convert.ToBoolean(row[CLS_OutBoxPaper_Info.FielNames.EstatusEnvio]);
                objOutBox.ErrorEnvio = row[CLS_OutBoxPaper_Info.FielNames.ErrorEnvio] != DBNull.Value ? row[CLS_OutBoxPaper_Info.FielNames.ErrorEnvio].ToString() : string.Empty;
                objOutBox.DoctoPago39 = row[CLS_OutBoxPaper_Info.FielNames.DoctoPago39] != DBNull.Value ? row[CLS_OutBoxPaper_Info.FielNames.DoctoPago39].ToString() : string.Empty;
                return objOutBox;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Busca un correo de la bandeja por su Id
        /// </summary>
        public CLS_OutBoxPaper_Info GetEntityObject(int id)
        {
            try
            {
                CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                objMaestra.ConnectionString = ConnectionString;
                HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // NUM_DOC > 0 hides logically deleted mail, so a zero or negative id always
                    // yields null.
                    string strSql = string.Format("SELECT * FROM {0} WHERE (NUM_DOC > 0) AND (NUM_DOC = {1})", HeaderTableName, id);
                    DataTable dt = SqlHelper.ExecuteDatatable(strSql, ConnectionString);
                    if ((dt != null) && (dt.Rows.Count > 0))
                        return GetEntityObject(dt.Rows[0]);
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Obtiene los correos de la bandeja de salida, el más reciente primero
        /// </summary>
        public DataTable CargarBandeja()
        {
            try
            {
                CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                objMaestra.ConnectionString = ConnectionString;
                HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // NUM_DOC DESC breaks ties between mails with the same FechaEnvio. Returns
                    // null, not an empty table, when the book has no header table.
                    string strSql = string.Format("SELECT * FROM {0} WHERE NUM_DOC > 0 ORDER BY FechaEnvio DESC, NUM_DOC DESC", HeaderTableName);
                    return SqlHelper.ExecuteDatatable(strSql, ConnectionString);
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region Metodos de Actualizacion

        public int Insert(CLS_OutBoxPaper_Info OutBoxInfo)
        {
            try
            {
                if (OutBoxInfo != null)
                {
                    List<CLS_FieldValues> lstFields = GetFieldValues(OutBoxInfo);

                    CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                    objMaestra.ConnectionString = ConnectionString;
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

        /// <summary>
        /// The row's Id is not among the fields sent, so inserting a loaded row adds a new entry
        /// rather than reusing its NUM_DOC.
        /// </summary>
        public int Insert(DataRow nRow)
        {
            try
            {
                if (nRow != null)
                    return Insert(GetEntityObject(nRow));
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Targets the row identified by OutBoxInfo.Id. All eleven fields from GetFieldValues are
        /// always sent.
        /// </summary>
        public int Update(CLS_OutBoxPaper_Info OutBoxInfo)
        {
            try
            {
                if (OutBoxInfo != null)
                {
                    List<CLS_FieldValues> lstFields = GetFieldValues(OutBoxInfo);

                    CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                    objMaestra.ConnectionString = ConnectionString;
                    HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                    if (!string.IsNullOrEmpty(HeaderTableName))
                        return Functions.UpdateinBook(BookName, lstFields, null, OutBoxInfo.Id, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Marca como eliminado (NUM_DOC negativo) un correo de la bandeja; regresa los registros afectados
        /// </summary>
        public int Delete(int Id)
        {
            try
            {
                CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                objMaestra.ConnectionString = ConnectionString;
                HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    //Borrado lógico
                    string strSql = string.Format("UPDATE {0} SET NUM_DOC = (NUM_DOC * -1) WHERE NUM_DOC = {1}", HeaderTableName, Id);
                    // Returns the affected row count. The count is 0 when no row has NUM_DOC equal
                    // to Id.
                    return SqlHelper.ExecuteNonQuery(strSql, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Actualiza el campo del cuerpo de los correos (ContenidoMensaje) para que admita el mensaje HTML completo:
        /// si la tabla de la bandeja tiene el campo con longitud limitada lo cambia a NVARCHAR(MAX).
        /// </summary>
        public void ActualizarBodyBandeja()
        {
            try
            {
                CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                objMaestra.ConnectionString = ConnectionString;
                HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    System.Text.StringBuilder sb = new System.Text.StringBuilder();
                    // CHARACTER_MAXIMUM_LENGTH is -1 for NVARCHAR(MAX), so running this again is a
                    // no-op. A missing column also makes the IF false. The match is by table name
                    // only, with no schema.
                    sb.AppendLine(string.Format("IF EXISTS (SELECT 1 FROM INFORMATION_SCHEMA.COLUMNS WHERE TABLE_NAME = '{0}' AND COLUMN_NAME = '{1}' AND CHARACTER_MAXIMUM_LENGTH <> -1)",
                        HeaderTableName.Replace("'", "''"), CLS_OutBoxPaper_Info.FielNames.ContenidoMensaje));
                    // The IF guards only this single statement. Doubling ] keeps a name inside the
                    // bracketed identifier, just as doubling ' does for the string literal above.
                    sb.AppendLine(string.Format("ALTER TABLE [dbo].[{0}] ALTER COLUMN [{1}] NVARCHAR(MAX) NULL", HeaderTableName.Replace("]", "]]"), CLS_OutBoxPaper_Info.FielNames.ContenidoMensaje));
                    SqlHelper.ExecuteNonQuery(sb.ToString(), ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region Funciones Locales

        /// <summary>
        /// NUM_DOC is not included. EstatusEnvio is sent as "1"/"0", and FechaEnvio goes through
        /// GetFechaSQL.
        /// </summary>
        private List<CLS_FieldValues> GetFieldValues(CLS_OutBoxPaper_Info OutBoxInfo)
        {
            List<CLS_FieldValues> lstFields = new List<CLS_FieldValues>();
            lstFields.Add(new CLS_FieldValues(CLS_OutBoxPaper_Info.FielNames.Remitente, OutBoxInfo.Remitente, ModEnums.FieldType.NVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_OutBoxPaper_Info.FielNames.Destinatario, OutBoxInfo.Destinatario, ModEnums.FieldType.NVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_OutBoxPaper_Info.FielNames.DestinatarioCC, OutBoxInfo.DestinatarioCC, ModEnums.FieldType.NVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_OutBoxPaper_Info.FielNames.Asunto, OutBoxInfo.Asunto, ModEnums.FieldType.NVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_OutBoxPaper_Info.FielNames.ContenidoMensaje, OutBoxInfo.ContenidoMensaje, ModEnums.FieldType.NVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_OutBoxPaper_Info.FielNames.FechaEnvio, GetFechaSQL(OutBoxInfo.FechaEnvio), ModEnums.FieldType.DateTime));
            lstFields.Add(new CLS_FieldValues(CLS_OutBoxPaper_Info.FielNames.EstatusEnvio, (OutBoxInfo.EstatusEnvio ? 1 : 0).ToString(), ModEnums.FieldType.Int_Field));
            lstFields.Add(new CLS_FieldValues(CLS_OutBoxPaper_Info.FielNames.ErrorEnvio, OutBoxInfo.ErrorEnvio, ModEnums.FieldType.NVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_OutBoxPaper_Info.FielNames.RFCProveedorPaper, OutBoxInfo.RFCProveedorPaper, ModEnums.FieldType.NVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_OutBoxPaper_Info.FielNames.ProveedorPaper, OutBoxInfo.ProveedorPaper, ModEnums.FieldType.NVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_OutBoxPaper_Info.FielNames.DoctoPago39, OutBoxInfo.DoctoPago39, ModEnums.FieldType.NVarChar));
            return lstFields;
        }

        /// <summary>Fecha en formato ISO 8601 para SQL; vacía (NULL) cuando no tiene valor.</summary>
        private static string GetFechaSQL(DateTime Fecha)
        {
            // DateTime.MinValue is treated as "no date" and becomes "". Any other value keeps
            // whole seconds only, so 10:15:30.750 is written as 10:15:30.
            return Fecha == DateTime.MinValue ? string.Empty : Fecha.ToString("yyyy-MM-ddTHH:mm:ss");
        }

        #endregion
    }
}
