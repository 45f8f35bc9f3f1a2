using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.ERP
{
    /// <summary>
    /// Acceso a datos del book ConfigERP (configuración de los pagos de ERP; el detalle son los rangos de días de las
    /// plantillas de correo).
    /// </summary>
    public class CLS_ConfigERP_DAL
    {
        #region Static Class Fields
        /// <summary>
        /// Key under which CLS_MAESTRA resolves both the header and the detail table names.
        /// </summary>
        public const string BookName = "ConfigERP";
        #endregion

        #region Class Properties
        public string ConnectionString { get; set; }
        private string HeaderTableName = string.Empty;
        #endregion

        #region Constructors
        public CLS_ConfigERP_DAL()
        {
            // When the global connection string is empty, ConnectionString stays null and callers
            // must set it before any read or write.
            if (!string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
            {
                ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
        }
        #endregion

        #region Read Methods

        public CLS_ConfigERPInfo GetEntityObject(Int64 Id)
        {
            try
            {
                CLS_MAESTRA MaestraDAL = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                // The table name is looked up on every call. An empty name means the book is not
                // registered, and the result is null.
                HeaderTableName = MaestraDAL.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // The extra "> 0" condition makes Id zero or negative match nothing, so those
                    // ids return null.
                    string Query = string.Format("SELECT * FROM {0} WHERE ({1} > 0) AND ({1} = {2})", HeaderTableName, CLS_ConfigERPInfo.FieldNames.Id, Id);
                    DataTable Table = SqlHelper.ExecuteDatatable(Query, ConnectionString);
                    if (Table != null && Table.Rows.Count > 0)
                        return GetEntityObject(Table.Rows[0]);
                }
                return null;
            }
            catch (Exception ex)
            {
                // Only the message survives, prefixed with the method name. The original exception
                // type and stack trace are not carried along.
                throw new Exception(String.Format("GetEntityObject: {0}", ex.Message));
            }
        }

        /// <summary>
        /// La configuración vigente (el último registro); null cuando no hay.
        /// </summary>
        public CLS_ConfigERPInfo GetEntityObjectTopOne()
        {
            try
            {
                CLS_MAESTRA MaestraDAL = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                HeaderTableName = MaestraDAL.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // The current configuration is the one with the highest Id, not the one with
                    // the latest FechaEntradaVigor.
                    string Query = string.Format("SELECT TOP 1 * FROM {0} WHERE {1} > 0 ORDER BY {1} DESC", HeaderTableName, CLS_ConfigERPInfo.FieldNames.Id);
                    DataTable Table = SqlHelper.ExecuteDatatable(Query, ConnectionString);
                    if (Table != null && Table.Rows.Count > 0)
                        return GetEntityObject(Table.Rows[0]);
                }
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("GetEntityObjectTopOne: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Llena el entity object desde un row del encabezado, con sus plantillas (detalle del book).
        /// </summary>
        public CLS_ConfigERPInfo GetEntityObject(DataRow Row)
        {
            try
            {
                CLS_ConfigERPInfo ConfigERPInfo = new CLS_ConfigERPInfo();
                // The Int64 key is narrowed to Int32 here. A value above int.MaxValue makes
                // Convert throw OverflowException, which the catch below rewraps.
                if (Row[CLS_ConfigERPInfo.FieldNames.Id] != DBNull.Value) ConfigERPInfo.Id = Convert.ToInt32(Row[CLS_ConfigERPInfo.FieldNames.Id]);
                // Text paths fall back to an empty string, so readers never see null here.
                ConfigERPInfo.TxtPath = Row[CLS_ConfigERPInfo.FieldNames.TxtPath] != DBNull.Value ? Row[CLS_ConfigERPInfo.FieldNames.TxtPath].ToString() : string.Empty;
                ConfigERPInfo.ErroresPath = Row[CLS_ConfigERPInfo.FieldNames.ErroresPath] != DBNull.Value ? Row[CLS_ConfigERPInfo.FieldNames.ErroresPath].ToString() : string.Empty;
                ConfigERPInfo.ExitososPath = Row[CLS_ConfigERPInfo.FieldNames.ExitososPath] != DBNull.Value ? Row[CLS_ConfigERPInfo.FieldNames.ExitososPath].ToString() : string.Empty;
                if (Row[CLS_ConfigERPInfo.FieldNames.DiferenciaCantidades] != DBNull.Value) ConfigERPInfo.DiferenciaCantidades = Convert.ToDecimal(Row[CLS_ConfigERPInfo.FieldNames.DiferenciaCantidades]);
                if (Row[CLS_ConfigERPInfo.FieldNames.FechaEntradaVigor] != DBNull.Value) ConfigERPInfo.FechaEntradaVigor = Convert.ToDateTime(Row[CLS_ConfigERPInfo.FieldNames.FechaEntradaVigor]);
                if (Row[CLS_ConfigERPInfo.FieldNames.ToleranciaEntregaPendiente] != DBNull.Value) ConfigERPInfo.ToleranciaEntregaPendiente = Convert.ToDecimal(Row[CLS_ConfigERPInfo.FieldNames.ToleranciaEntregaPendiente]);
                if (Row[CLS_ConfigERPInfo.FieldNames.FechaInicioValidacion] != DBNull.Value) ConfigERPInfo.FechaInicioValidacion = Convert.ToDateTime(Row[CLS_ConfigERPInfo.FieldNames.FechaInicioValidacion]);
                // Every header row loaded costs one more query for its plantillas. A row whose Id
                // was DBNull keeps the constructor's Id, and a non-positive Id loads none.
                ConfigERPInfo.Plantillas = GetPlantillas(ConfigERPInfo.Id);
                return ConfigERPInfo;
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("GetEntityObject: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Plantillas (detalle) de la configuración indicada.
        /// </summary>
        private List<CLS_ConfigPlantillaInfo> GetPlantillas(int Id)
        {
            List<CLS_ConfigPlantillaInfo> Plantillas = new List<CLS_ConfigPlantillaInfo>();
            CLS_MAESTRA MaestraDAL = new CLS_MAESTRA() { ConnectionString = ConnectionString };
            string DetailTableName = MaestraDAL.GetDetailTableName(BookName);
            // Returns an empty list rather than null, so Plantillas is never null after a read.
            if (Id <= 0 || string.IsNullOrEmpty(DetailTableName))
                return Plantillas;

            // Detail rows are matched through the same Id column name as the header.
            string Query = string.Format("SELECT * FROM {0} WHERE {1} = {2}", DetailTableName, CLS_ConfigERPInfo.FieldNames.Id, Id);
            DataTable Table = SqlHelper.ExecuteDatatable(Query, ConnectionString);
            if (Table != null)
            {
                foreach (DataRow Row in Table.Rows)
                {
                    CLS_ConfigPlantillaInfo Plantilla = new CLS_ConfigPlantillaInfo();
                    if (Row[CLS_ConfigPlantillaInfo.FieldNames.IdPlantilla] != DBNull.Value) Plantilla.IdPlantilla = Convert.ToInt32(Row[CLS_ConfigPlantillaInfo.FieldNames.IdPlantilla]);
                    if (Row[CLS_ConfigPlantillaInfo.FieldNames.DiasMinimo] != DBNull.Value) Plantilla.DiasMinimo = Convert.ToInt32(Row[CLS_ConfigPlantillaInfo.FieldNames.DiasMinimo]);
                    if (Row[CLS_ConfigPlantillaInfo.FieldNames.DiasMaximo] != DBNull.Value) Plantilla.DiasMaximo = Convert.ToInt32(Row[CLS_ConfigPlantillaInfo.FieldNames.DiasMaximo]);
                    Plantillas.Add(Plantilla);
                }
            }
            return Plantillas;
        }

        #endregion

        #region Write Methods

        public int Insert(CLS_ConfigERPInfo ConfigERPInfo)
        {
            try
            {
                if (ConfigERPInfo != null)
                {
                    CLS_MAESTRA MaestraDAL = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                    HeaderTableName = MaestraDAL.GetHeaderTableName(BookName);
                    if (!string.IsNullOrEmpty(HeaderTableName))
                        return Functions.InsertinBook(BookName, GetFieldValues(ConfigERPInfo), GetDetailValues(ConfigERPInfo), ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("Insert: {0}", ex.Message));
            }
            // 0 means nothing was written: the info was null or the book has no header table.
            return 0;
        }

        public int Update(CLS_ConfigERPInfo ConfigERPInfo)
        {
            try
            {
                if (ConfigERPInfo != null)
                {
                    CLS_MAESTRA MaestraDAL = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                    HeaderTableName = MaestraDAL.GetHeaderTableName(BookName);
                    if (!string.IsNullOrEmpty(HeaderTableName))
                        return Functions.UpdateinBook(BookName, GetFieldValues(ConfigERPInfo), GetDetailValues(ConfigERPInfo), ConfigERPInfo.Id, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("Update: {0}", ex.Message));
            }
            return 0;
        }

        #endregion

        #region Private Methods

        private List<CLS_FieldValues> GetFieldValues(CLS_ConfigERPInfo Info)
        {
            List<CLS_FieldValues> Fields = new List<CLS_FieldValues>();
            Fields.Add(new CLS_FieldValues(CLS_ConfigERPInfo.FieldNames.TxtPath, Info.TxtPath, ModEnums.FieldType.String));
            Fields.Add(new CLS_FieldValues(CLS_ConfigERPInfo.FieldNames.ErroresPath, Info.ErroresPath, ModEnums.FieldType.String));
            Fields.Add(new CLS_FieldValues(CLS_ConfigERPInfo.FieldNames.ExitososPath, Info.ExitososPath, ModEnums.FieldType.String));
            // InvariantCulture keeps the dot as decimal separator whatever the thread culture;
            // under a comma culture, 0.05 would otherwise be sent as "0,05".
            Fields.Add(new CLS_FieldValues(CLS_ConfigERPInfo.FieldNames.DiferenciaCantidades, Info.DiferenciaCantidades.ToString(CultureInfo.InvariantCulture), ModEnums.FieldType.Decimal));
            Fields.Add(new CLS_FieldValues(CLS_ConfigERPInfo.FieldNames.FechaEntradaVigor, GetFechaSQL(Info.FechaEntradaVigor), ModEnums.FieldType.DateTime));
            Fields.Add(new CLS_FieldValues(CLS_ConfigERPInfo.FieldNames.ToleranciaEntregaPendiente, Info.ToleranciaEntregaPendiente.ToString(CultureInfo.InvariantCulture), ModEnums.FieldType.Decimal));
            Fields.Add(new CLS_FieldValues(CLS_ConfigERPInfo.FieldNames.FechaInicioValidacion, GetFechaSQL(Info.FechaInicioValidacion), ModEnums.FieldType.DateTime));
            return Fields;
        }

        /// <summary>Renglones del detalle (plantillas); null cuando la configuración no trae plantillas.</summary>
        private List<List<CLS_FieldValues>> GetDetailValues(CLS_ConfigERPInfo Info)
        {
            // Only a null Plantillas yields null. An empty list yields an empty, non-null detail
            // list.
            if (Info.Plantillas == null)
                return null;

            List<List<CLS_FieldValues>> Details = new List<List<CLS_FieldValues>>();
            foreach (CLS_ConfigPlantillaInfo Plantilla in Info.Plantillas)
            {
                List<CLS_FieldValues> Detail = new List<CLS_FieldValues>();
                // Int values go out with plain ToString(). Unlike the decimals they have no
                // separator, so no culture is passed.
                Detail.Add(new CLS_FieldValues(CLS_ConfigPlantillaInfo.FieldNames.IdPlantilla, Plantilla.IdPlantilla.ToString(), ModEnums.FieldType.Int));
                Detail.Add(new CLS_FieldValues(CLS_ConfigPlantillaInfo.FieldNames.DiasMinimo, Plantilla.DiasMinimo.ToString(), ModEnums.FieldType.Int));
                Detail.Add(new CLS_FieldValues(CLS_ConfigPlantillaInfo.FieldNames.DiasMaximo, Plantilla.DiasMaximo.ToString(), ModEnums.FieldType.Int));
                Details.Add(Detail);
            }
            return Details;
        }

        /// <summary>Fecha en formato ISO 8601 para SQL; vacía (NULL) cuando no tiene valor.</summary>
        private static string GetFechaSQL(DateTime Fecha)
        {
            // DateTime.MinValue stands for "no date" and becomes an empty string, so an unset date
            // is written empty rather than as year 1. Any other value keeps its seconds but drops
            // milliseconds.
            return Fecha == DateTime.MinValue ? string.Empty : Fecha.ToString("yyyy-MM-ddTHH:mm:ss");
        }

        #endregion
    }
}
