using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper
{
    /// <summary>
    /// Acceso a datos del book Config_Paper (configuración general de IPaper, un solo registro).
    /// </summary>
    public class CLS_ConfPaper_DAL
    {
        #region Atributos

        public const string BookName = "Config_Paper";
        public string ConnectionString { get; set; }
        private string HeaderTableName = string.Empty;

        #endregion

        #region Constructor

        public CLS_ConfPaper_DAL()
        {
            if (!string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
            {
                ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
        }

        #endregion

        #region Metodos de Obtencion

        /// <summary>
        /// Obtiene la configuración general vigente (el último registro); null cuando no hay.
        /// </summary>
        public CLS_ConfPaper_Info GetGeneralConfigInfo()
        {
            try
            {
                CLS_MAESTRA objMaestra = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // The placeholders are swapped: {1} is the table and {0} is the Id field.
                    // "Current" means the highest positive Id. Logically deleted rows have a
                    // negative Id and are excluded by > 0.
                    string sql = string.Format("select top 1 * from {1} where {0} > 0 order by {0} desc;", CLS_ConfPaper_Info.FielNames.Id, HeaderTableName);
                    DataTable dtCFG = SqlHelper.ExecuteDatatable(sql, ConnectionString);
                    if (dtCFG != null && dtCFG.Rows.Count > 0)
                        return GetGeneralConfigInfo(dtCFG.Rows[0]);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Text columns map DBNull to "". Flags, hour, interval and margins keep the defaults of
        /// CLS_ConfPaper_Info when DBNull. A DBNull Id makes Convert.ToInt32 throw.
        /// </summary>
        private CLS_ConfPaper_Info GetGeneralConfigInfo(DataRow row)
        {
            if (row != null)
            {
                CLS_ConfPaper_Info info = new CLS_ConfPaper_Info();

                info.Id = Convert.ToInt32(row[CLS_ConfPaper_Info.FielNames.Id]);
                info.DirectorioSAP = row[CLS_ConfPaper_Info.FielNames.DirectorioSAP] != DBNull.Value ? row[CLS_ConfPaper_Info.FielNames.DirectorioSAP].ToString() : string.Empty;
                info.DirectorioB2B = row[CLS_ConfPaper_Info.FielNames.DirectorioB2B] != DBNull.Value ? row[CLS_ConfPaper_Info.FielNames.DirectorioB2B].ToString() : string.Empty;
                info.DirectorioProcesados = row[CLS_ConfPaper_Info.FielNames.DirectorioProcesados] != DBNull.Value ? row[CLS_ConfPaper_Info.FielNames.DirectorioProcesados].ToString() : string.Empty;
                info.DirectorioErrores = row[CLS_ConfPaper_Info.FielNames.DirectoarioErrores] != DBNull.Value ? row[CLS_ConfPaper_Info.FielNames.DirectoarioErrores].ToString() : string.Empty;
                if (row[CLS_ConfPaper_Info.FielNames.TodoslosDias] != DBNull.Value) info.TodoslosDias = Convert.ToBoolean(row[CLS_ConfPaper_Info.FielNames.TodoslosDias]);
                if (row[CLS_ConfPaper_Info.FielNames.Lunes] != DBNull.Value) info.Lunes = Convert.ToBoolean(row[CLS_ConfPaper_Info.FielNames.Lunes]);
                if (row[CLS_ConfPaper_Info.FielNames.Martes] != DBNull.Value) info.Martes = Convert.ToBoolean(row[CLS_ConfPaper_Info.FielNames.Martes]);
                if (row[CLS_ConfPaper_Info.FielNames.Miercoles] != DBNull.Value) info.Miercoles = Convert.ToBoolean(row[CLS_ConfPaper_Info.FielNames.Miercoles]);
                if (row[CLS_ConfPaper_Info.FielNames.Jueves] != DBNull.Value) info.Jueves = Convert.ToBoolean(row[CLS_ConfPaper_Info.FielNames.Jueves]);
                if (row[CLS_ConfPaper_Info.FielNames.Viernes] != DBNull.Value) info.Viernes = Convert.ToBoolean(row[CLS_ConfPaper_Info.FielNames.Viernes]);
                if (row[CLS_ConfPaper_Info.FielNames.Sabado] != DBNull.Value) info.Sabado = Convert.ToBoolean(row[CLS_ConfPaper_Info.FielNames.Sabado]);
                if (row[CLS_ConfPaper_Info.FielNames.Domingo] != DBNull.Value) info.Domingo = Convert.ToBoolean(row[CLS_ConfPaper_Info.FielNames.Domingo]);
                // Read back as a full DateTime. GetFieldValues writes it as yyyy-MM-ddTHH:mm:ss,
                // so any fractional seconds are not stored.
                if (row[CLS_ConfPaper_Info.FielNames.HoraProgramada] != DBNull.Value) info.HoraProgramada = Convert.ToDateTime(row[CLS_ConfPaper_Info.FielNames.HoraProgramada]);
                if (row[CLS_ConfPaper_Info.FielNames.IntervalTask] != DBNull.Value) info.IntervalTask = Convert.ToInt32(row[CLS_ConfPaper_Info.FielNames.IntervalTask]);
                info.DirectorioProcesadosB2B = row[CLS_ConfPaper_Info.FielNames.DirectorioProcesadosB2B] != DBNull.Value ? row[CLS_ConfPaper_Info.FielNames.DirectorioProcesadosB2B].ToString() : string.Empty;
                info.DirectorioErroresB2B = row[CLS_ConfPaper_Info.FielNames.DirectorioErroresB2B] != DBNull.Value ? row[CLS_ConfPaper_Info.FielNames.DirectorioErroresB2B].ToString() : string.Empty;
                if (row[CLS_ConfPaper_Info.FielNames.MargenError] != DBNull.Value) info.MargenError = Convert.ToDecimal(row[CLS_ConfPaper_Info.FielNames.MargenError]);
                if (row[CLS_ConfPaper_Info.FielNames.MargenErrorDocto] != DBNull.Value) info.MargenErrorDocto = Convert.ToDecimal(row[CLS_ConfPaper_Info.FielNames.MargenErrorDocto]);

                return info;
            }
            else
            {
                throw new ArgumentNullException("El Valor del registro especificado está vacio.");
            }
        }

        /// <summary>
        /// Indica si aún no existe ningún registro de configuración general.
        /// </summary>
        public bool IsGeneralConfigEmpty()
        {
            // Loads every positive row just to test whether any exists. Also returns true when the
            // book has no header table.
            try
            {
                CLS_MAESTRA objMaestra = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    string sql = string.Format("SELECT * FROM {0} WHERE {1} > 0", HeaderTableName, CLS_ConfPaper_Info.FielNames.Id);
                    DataTable dt = SqlHelper.ExecuteDatatable(sql, ConnectionString);
                    if (dt != null && dt.Rows.Count > 0)
                        return false;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            return true;
        }

        #endregion

        #region Metodos de Actualizacion

        /// <summary>
        /// Does not check IsGeneralConfigEmpty. Because reads take the highest Id, a second insert
        /// becomes the current configuration.
        /// </summary>
        public int Insert(CLS_ConfPaper_Info ConfPaperInfo)
        {
            try
            {
                if (ConfPaperInfo != null)
                {
                    List<CLS_FieldValues> fldVal = GetFieldValues(ConfPaperInfo);

                    CLS_MAESTRA objMaestra = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                    HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                    if (!string.IsNullOrEmpty(HeaderTableName))
                        return Functions.InsertinBook(BookName, fldVal, null, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Actualiza la configuración general; sin Id se actualiza el registro vigente.
        /// </summary>
        public int Update(CLS_ConfPaper_Info ConfPaperInfo)
        {
            try
            {
                if (ConfPaperInfo != null)
                {
                    List<CLS_FieldValues> fldVal = GetFieldValues(ConfPaperInfo);

                    int Id = ConfPaperInfo.Id;
                    // With no Id, the current record is targeted. If none exists, Id stays 0 and
                    // the method returns 0 without writing anything.
                    if (Id <= 0)
                    {
                        CLS_ConfPaper_Info actual = GetGeneralConfigInfo();
                        if (actual != null) Id = actual.Id;
                    }

                    CLS_MAESTRA objMaestra = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                    HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                    if (!string.IsNullOrEmpty(HeaderTableName) && Id > 0)
                        return Functions.UpdateinBook(BookName, fldVal, null, Id, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Borrado lógico (NUM_DOC negativo); regresa los registros afectados.
        /// </summary>
        public int Delete(int Id)
        {
            try
            {
                CLS_MAESTRA objMaestra = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // Negates the Id, so 7 becomes -7 and disappears from every > 0 read. Calling
                    // Delete(-7) on that row flips it back to 7.
                    string sql = string.Format("UPDATE {0} SET {1} = ({1} * -1) WHERE {1} = {2}", HeaderTableName, CLS_ConfPaper_Info.FielNames.Id, Id);
                    return SqlHelper.ExecuteNonQuery(sql, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }

        #endregion

        #region Funciones Locales

        /// <summary>
        /// Booleans are sent as "1"/"0". An unset HoraProgramada (DateTime.MinValue) is sent as an
        /// empty string. Decimals use the invariant culture, so 0.05 is always written with a
        /// period whatever the thread culture. Id is not sent.
        /// </summary>
        private List<CLS_FieldValues> GetFieldValues(CLS_ConfPaper_Info Info)
        {
            List<CLS_FieldValues> fldVal = new List<CLS_FieldValues>();
            fldVal.Add(new CLS_FieldValues(CLS_ConfPaper_Info.FielNames.DirectorioSAP, Info.DirectorioSAP, ModEnums.FieldType.FldTypeString));
            fldVal.Add(new CLS_FieldValues(CLS_ConfPaper_Info.FielNames.DirectorioB2B, Info.DirectorioB2B, ModEnums.FieldType.FldTypeString));
            fldVal.Add(new CLS_FieldValues(CLS_ConfPaper_Info.FielNames.DirectorioProcesados, Info.DirectorioProcesados, ModEnums.FieldType.FldTypeString));
            fldVal.Add(new CLS_FieldValues(CLS_ConfPaper_Info.FielNames.DirectoarioErrores, Info.DirectorioErrores, ModEnums.FieldType.FldTypeString));
            fldVal.Add(new CLS_FieldValues(CLS_ConfPaper_Info.FielNames.TodoslosDias, (Info.TodoslosDias ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
            fldVal.Add(new CLS_FieldValues(CLS_ConfPaper_Info.FielNames.Lunes, (Info.Lunes ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
            fldVal.Add(new CLS_FieldValues(CLS_ConfPaper_Info.FielNames.Martes, (Info.Martes ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
            fldVal.Add(new CLS_FieldValues(CLS_ConfPaper_Info.FielNames.Miercoles, (Info.Miercoles ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
            fldVal.Add(new CLS_FieldValues(CLS_ConfPaper_Info.FielNames.Jueves, (Info.Jueves ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
            fldVal.Add(new CLS_FieldValues(CLS_ConfPaper_Info.FielNames.Viernes, (Info.Viernes ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
            fldVal.Add(new CLS_FieldValues(CLS_ConfPaper_Info.FielNames.Sabado, (Info.Sabado ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
            fldVal.Add(new CLS_FieldValues(CLS_ConfPaper_Info.FielNames.Domingo, (Info.Domingo ? 1 : 0).ToString(), ModEnums.FieldType.FldTypeInt));
            fldVal.Add(new CLS_FieldValues(CLS_ConfPaper_Info.FielNames.HoraProgramada,
                Info.HoraProgramada == DateTime.MinValue ? string.Empty : Info.HoraProgramada.ToString("yyyy-MM-ddTHH:mm:ss"), ModEnums.FieldType.DateTime));
            fldVal.Add(new CLS_FieldValues(CLS_ConfPaper_Info.FielNames.IntervalTask, Info.IntervalTask.ToString(), ModEnums.FieldType.FldTypeInt));
            fldVal.Add(new CLS_FieldValues(CLS_ConfPaper_Info.FielNames.DirectorioProcesadosB2B, Info.DirectorioProcesadosB2B, ModEnums.FieldType.FldTypeString));
            fldVal.Add(new CLS_FieldValues(CLS_ConfPaper_Info.FielNames.DirectorioErroresB2B, Info.DirectorioErroresB2B, ModEnums.FieldType.FldTypeString));
            fldVal.Add(new CLS_FieldValues(CLS_ConfPaper_Info.FielNames.MargenError, Info.MargenError.ToString(CultureInfo.InvariantCulture), ModEnums.FieldType.Decimal));
            fldVal.Add(new CLS_FieldValues(CLS_ConfPaper_Info.FielNames.MargenErrorDocto, Info.MargenErrorDocto.ToString(CultureInfo.InvariantCulture), ModEnums.FieldType.Decimal));
            return fldVal;
        }

        #endregion
    }
}
