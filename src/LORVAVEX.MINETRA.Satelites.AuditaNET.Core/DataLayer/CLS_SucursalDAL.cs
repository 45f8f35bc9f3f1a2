using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using System;
using System.Collections.Generic;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// Acceso a datos del book Aud_Sucursales (sucursales de la compañía).
    /// </summary>
    public class CLS_SucursalDAL
    {
        #region Properties

        /// <summary>
        /// Book name that CLS_MAESTRA resolves to the physical header table. The table name itself
        /// is not fixed here.
        /// </summary>
        public const string m_BookName = "Aud_Sucursales";
        /// <summary>
        /// ConnectionString
        /// </summary>
        public string ConnectionString { get; set; }

        #endregion

        public CLS_SucursalDAL()
        {
            // When the system connection string is empty, ConnectionString stays null until a
            // caller sets it.
            if (!string.IsNullOrEmpty(CONFIG.SystemConnectionString))
            {
                this.ConnectionString = CONFIG.SystemConnectionString;
            }
        }

        /// <summary>
        /// Obtener las sucursales registradas
        /// </summary>
        public List<CLS_SucursalInfo> GetSucursales()
        {
            try
            {
                List<CLS_SucursalInfo> ListSucursales = new List<CLS_SucursalInfo>();

                CLS_MAESTRA dbMaestra = new CLS_MAESTRA() { ConnectionString = this.ConnectionString };
                string strTable = dbMaestra.GetHeaderTableName(CLS_SucursalDAL.m_BookName);
                // A book without a header table gives an empty list and runs no query.
                if (string.IsNullOrEmpty(strTable))
                    return ListSucursales;

                // Rows with Id <= 0 are left out. Sorting on the name column in SQL means callers
                // get branches in the database collation's order by name.
                string sqlQuery = string.Format("select * from {0} where ({1} > 0) order by {2}", strTable, CLS_SucursalInfo.DataBaseFieldName.Id, CLS_SucursalInfo.DataBaseFieldName.m_Nombre);
                DataTable TablaDatos = SqlHelper.ExecuteDatatable(sqlQuery, this.ConnectionString);
                // A null or empty result still returns the empty list created above.
                if (TablaDatos != null && TablaDatos.Rows.Count > 0)
                {
                    foreach (DataRow Row in TablaDatos.Rows)
                        ListSucursales.Add(GetSucursalInfo(Row));
                }
                return ListSucursales;
            }
            catch (Exception ex)
            {
                // Only the message is kept, prefixed with the method name. The original exception
                // is not attached as InnerException.
                throw new Exception("GetSucursales: " + ex.Message);
            }
        }

        /// <summary>
        /// Crea la entity de la sucursal a partir de un DataRow
        /// </summary>
        private CLS_SucursalInfo GetSucursalInfo(DataRow Row)
        {
            // Every listed column must exist in the row, or the indexer throws. A NULL Id maps to
            // 0, NULL text maps to an empty string, and all text is trimmed.
            CLS_SucursalInfo SucursalInfo = new CLS_SucursalInfo();
            SucursalInfo.Id = Row[CLS_SucursalInfo.DataBaseFieldName.Id] != DBNull.Value ? Convert.ToInt32(Row[CLS_SucursalInfo.DataBaseFieldName.Id]) : 0;
            SucursalInfo.Nombre = Row[CLS_SucursalInfo.DataBaseFieldName.m_Nombre] != DBNull.Value ? Row[CLS_SucursalInfo.DataBaseFieldName.m_Nombre].ToString().Trim() : string.Empty;
            SucursalInfo.RFC = Row[CLS_SucursalInfo.DataBaseFieldName.m_RFC] != DBNull.Value ? Row[CLS_SucursalInfo.DataBaseFieldName.m_RFC].ToString().Trim() : string.Empty;
            SucursalInfo.Calle = Row[CLS_SucursalInfo.DataBaseFieldName.m_Calle] != DBNull.Value ? Row[CLS_SucursalInfo.DataBaseFieldName.m_Calle].ToString().Trim() : string.Empty;
            SucursalInfo.NoExterior = Row[CLS_SucursalInfo.DataBaseFieldName.m_NoExterior] != DBNull.Value ? Row[CLS_SucursalInfo.DataBaseFieldName.m_NoExterior].ToString().Trim() : string.Empty;
            SucursalInfo.NoInterior = Row[CLS_SucursalInfo.DataBaseFieldName.m_NoInterior] != DBNull.Value ? Row[CLS_SucursalInfo.DataBaseFieldName.m_NoInterior].ToString().Trim() : string.Empty;
            SucursalInfo.Referencia = Row[CLS_SucursalInfo.DataBaseFieldName.m_Referencia] != DBNull.Value ? Row[CLS_SucursalInfo.DataBaseFieldName.m_Referencia].ToString().Trim() : string.Empty;
            SucursalInfo.Colonia = Row[CLS_SucursalInfo.DataBaseFieldName.m_Colonia] != DBNull.Value ? Row[CLS_SucursalInfo.DataBaseFieldName.m_Colonia].ToString().Trim() : string.Empty;
            SucursalInfo.Localidad = Row[CLS_SucursalInfo.DataBaseFieldName.m_Localidad] != DBNull.Value ? Row[CLS_SucursalInfo.DataBaseFieldName.m_Localidad].ToString().Trim() : string.Empty;
            SucursalInfo.Municipio = Row[CLS_SucursalInfo.DataBaseFieldName.m_Municipio] != DBNull.Value ? Row[CLS_SucursalInfo.DataBaseFieldName.m_Municipio].ToString().Trim() : string.Empty;
            SucursalInfo.Estado = Row[CLS_SucursalInfo.DataBaseFieldName.m_Estado] != DBNull.Value ? Row[CLS_SucursalInfo.DataBaseFieldName.m_Estado].ToString().Trim() : string.Empty;
            SucursalInfo.Pais = Row[CLS_SucursalInfo.DataBaseFieldName.m_Pais] != DBNull.Value ? Row[CLS_SucursalInfo.DataBaseFieldName.m_Pais].ToString().Trim() : string.Empty;
            SucursalInfo.CodigoPostal = Row[CLS_SucursalInfo.DataBaseFieldName.m_CodigoPostal] != DBNull.Value ? Row[CLS_SucursalInfo.DataBaseFieldName.m_CodigoPostal].ToString().Trim() : string.Empty;
            SucursalInfo.Telefono = Row[CLS_SucursalInfo.DataBaseFieldName.m_Telefono] != DBNull.Value ? Row[CLS_SucursalInfo.DataBaseFieldName.m_Telefono].ToString().Trim() : string.Empty;
            SucursalInfo.LugarExpedicion = Row[CLS_SucursalInfo.DataBaseFieldName.m_LugarExpedicion] != DBNull.Value ? Row[CLS_SucursalInfo.DataBaseFieldName.m_LugarExpedicion].ToString().Trim() : string.Empty;
            return SucursalInfo;
        }
    }
}
