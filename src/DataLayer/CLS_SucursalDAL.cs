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

        public const string m_BookName = "Aud_Sucursales";
        /// <summary>
        /// ConnectionString
        /// </summary>
        public string ConnectionString { get; set; }

        #endregion

        public CLS_SucursalDAL()
        {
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
                if (string.IsNullOrEmpty(strTable))
                    return ListSucursales;

                string sqlQuery = string.Format("select * from {0} where ({1} > 0) order by {2}", strTable, CLS_SucursalInfo.DataBaseFieldName.Id, CLS_SucursalInfo.DataBaseFieldName.m_Nombre);
                DataTable TablaDatos = SqlHelper.ExecuteDatatable(sqlQuery, this.ConnectionString);
                if (TablaDatos != null && TablaDatos.Rows.Count > 0)
                {
                    foreach (DataRow Row in TablaDatos.Rows)
                        ListSucursales.Add(GetSucursalInfo(Row));
                }
                return ListSucursales;
            }
            catch (Exception ex)
            {
                throw new Exception("GetSucursales: " + ex.Message);
            }
        }

        /// <summary>
        /// Crea la entity de la sucursal a partir de un DataRow
        /// </summary>
        private CLS_SucursalInfo GetSucursalInfo(DataRow Row)
        {
            CLS_SucursalInfo SucursalInfo = new CLS_SucursalInfo();
            SucursalInfo.Id = Row[CLS_SucursalInfo.DataBaseFieldName.Id] != DBNull.Value ? Convert.ToInt32(Row[CLS_SucursalInfo.DataBaseFieldName.Id]) : 0;
            SucursalInfo.Nombre = GetTexto(Row, CLS_SucursalInfo.DataBaseFieldName.m_Nombre);
            SucursalInfo.RFC = GetTexto(Row, CLS_SucursalInfo.DataBaseFieldName.m_RFC);
            SucursalInfo.Calle = GetTexto(Row, CLS_SucursalInfo.DataBaseFieldName.m_Calle);
            SucursalInfo.NoExterior = GetTexto(Row, CLS_SucursalInfo.DataBaseFieldName.m_NoExterior);
            SucursalInfo.NoInterior = GetTexto(Row, CLS_SucursalInfo.DataBaseFieldName.m_NoInterior);
            SucursalInfo.Referencia = GetTexto(Row, CLS_SucursalInfo.DataBaseFieldName.m_Referencia);
            SucursalInfo.Colonia = GetTexto(Row, CLS_SucursalInfo.DataBaseFieldName.m_Colonia);
            SucursalInfo.Localidad = GetTexto(Row, CLS_SucursalInfo.DataBaseFieldName.m_Localidad);
            SucursalInfo.Municipio = GetTexto(Row, CLS_SucursalInfo.DataBaseFieldName.m_Municipio);
            SucursalInfo.Estado = GetTexto(Row, CLS_SucursalInfo.DataBaseFieldName.m_Estado);
            SucursalInfo.Pais = GetTexto(Row, CLS_SucursalInfo.DataBaseFieldName.m_Pais);
            SucursalInfo.CodigoPostal = GetTexto(Row, CLS_SucursalInfo.DataBaseFieldName.m_CodigoPostal);
            SucursalInfo.Telefono = GetTexto(Row, CLS_SucursalInfo.DataBaseFieldName.m_Telefono);
            SucursalInfo.LugarExpedicion = GetTexto(Row, CLS_SucursalInfo.DataBaseFieldName.m_LugarExpedicion);
            return SucursalInfo;
        }

        private static string GetTexto(DataRow Row, string Campo)
        {
            if (!Row.Table.Columns.Contains(Campo) || Row[Campo] == DBNull.Value)
                return string.Empty;
            return Row[Campo].ToString().Trim();
        }
    }
}
