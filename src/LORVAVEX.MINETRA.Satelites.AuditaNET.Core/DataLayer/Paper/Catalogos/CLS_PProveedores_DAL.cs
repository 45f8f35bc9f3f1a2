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
    /// Acceso a datos del book PProveedor (catálogo de proveedores de Paper importado de SAP).
    /// </summary>
    public class CLS_PProveedores_DAL
    {
        #region Constantes
        public const string BookName = "PProveedor";
        #endregion

        #region Propiedades
        public string ConnectionString { get; set; }
        /// <summary>
        /// Set by GetTabla() and read by Consultar(). Every query method calls GetTabla() while
        /// building its SQL text, so the name is refreshed in the same call before Consultar checks
        /// it.
        /// </summary>
        private string HeaderTableName = string.Empty;
        #endregion

        #region Constructor
        /// <summary>
        /// ConnectionString takes the global system connection only when that value is non-empty.
        /// Otherwise it stays null until a caller sets it.
        /// </summary>
        public CLS_PProveedores_DAL()
        {
            if (!string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
            {
                ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
        }
        #endregion

        #region Metodos de Obtencion

        /// <summary>
        /// Llena un entity object desde un row
        /// </summary>
        public CLS_PProveedores_Info GetEntityObject(DataRow row)
        {
            try
            {
                CLS_PProveedores_Info objProveedor = new CLS_PProveedores_Info();
                // Id is optional: a row without the Id column, or with NULL there, gives 0. Every
                // other column must exist in the row or the indexer throws, and NULL text becomes
                // an empty string.
                objProveedor.Id = row.Table.Columns.Contains(CLS_PProveedores_Info.FielNames.Id) && row[CLS_PProveedores_Info.FielNames.Id] != DBNull.Value ? Convert.ToInt32(row[CLS_PProveedores_Info.FielNames.Id]) : 0;
                objProveedor.Vendor = row[CLS_PProveedores_Info.FielNames.Vendor] != DBNull.Value ? row[CLS_PProveedores_Info.FielNames.Vendor].ToString() : string.Empty;
                objProveedor.Country = row[CLS_PProveedores_Info.FielNames.Country] != DBNull.Value ? row[CLS_PProveedores_Info.FielNames.Country].ToString() : string.Empty;
                objProveedor.Name = row[CLS_PProveedores_Info.FielNames.Name] != DBNull.Value ? row[CLS_PProveedores_Info.FielNames.Name].ToString() : string.Empty;
                objProveedor.Name2 = row[CLS_PProveedores_Info.FielNames.Name2] != DBNull.Value ? row[CLS_PProveedores_Info.FielNames.Name2].ToString() : string.Empty;
                objProveedor.City = row[CLS_PProveedores_Info.FielNames.City] != DBNull.Value ? row[CLS_PProveedores_Info.FielNames.City].ToString() : string.Empty;
                objProveedor.PostalCode = row[CLS_PProveedores_Info.FielNames.PostalCode] != DBNull.Value ? row[CLS_PProveedores_Info.FielNames.PostalCode].ToString() : string.Empty;
                objProveedor.Street = row[CLS_PProveedores_Info.FielNames.Street] != DBNull.Value ? row[CLS_PProveedores_Info.FielNames.Street].ToString() : string.Empty;
                objProveedor.TaxNumber1 = row[CLS_PProveedores_Info.FielNames.TaxNumber1] != DBNull.Value ? row[CLS_PProveedores_Info.FielNames.TaxNumber1].ToString() : string.Empty;
                objProveedor.TaxNumber2 = row[CLS_PProveedores_Info.FielNames.TaxNumber2] != DBNull.Value ? row[CLS_PProveedores_Info.FielNames.TaxNumber2].ToString() : string.Empty;
                objProveedor.Telephone1 = row[CLS_PProveedores_Info.FielNames.Telephone1] != DBNull.Value ? row[CLS_PProveedores_Info.FielNames.Telephone1].ToString() : string.Empty;
                objProveedor.VATRegNo = row[CLS_PProveedores_Info.FielNames.VATRegNo] != DBNull.Value ? row[CLS_PProveedores_Info.FielNames.VATRegNo].ToString() : string.Empty;
                objProveedor.Email = row[CLS_PProveedores_Info.FielNames.Email] != DBNull.Value ? row[CLS_PProveedores_Info.FielNames.Email].ToString() : string.Empty;
                objProveedor.TipoRFC = row[CLS_PProveedores_Info.FielNames.TipoRFC] != DBNull.Value ? row[CLS_PProveedores_Info.FielNames.TipoRFC].ToString() : string.Empty;
                return objProveedor;
            }
            catch (Exception ex)
            {
                // Any failure reaches the caller as a plain Exception carrying only the original
                // message.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Retorna el proveedor correspondiente al Id
        /// </summary>
        public CLS_PProveedores_Info GetEntityObject(int id)
        {
            try
            {
                // GetTabla() runs as an argument of string.Format, before Consultar is entered.
                // Because of NUM_DOC > 0, an id of 0 or below never matches and gives null.
                DataTable dt = Consultar(string.Format("SELECT * FROM {0} WHERE (NUM_DOC > 0) AND (NUM_DOC = {1})", GetTabla(), id));
                if ((dt != null) && (dt.Rows.Count > 0))
                    return GetEntityObject(dt.Rows[0]);
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Regresa el NUM_DOC del proveedor con el número, RFC y nombre indicados; 0 cuando no existe.
        /// </summary>
        public int ValidarProveedor(string RFC, string NombreProveedor, string NumeroProveedor)
        {
            try
            {
                // Vendor must match exactly, while TaxNumber1 and Name go through ISNULL so that a
                // NULL column matches an empty argument. Null arguments are sent as empty strings:
                // RFC = null finds rows whose TaxNumber1 is NULL or ''.
                DataTable dt = Consultar(string.Format("SELECT NUM_DOC FROM {0} WHERE NUM_DOC > 0 AND {1} = '{2}' AND ISNULL({3},'') = '{4}' AND ISNULL({5},'') = '{6}'",
                    GetTabla(), CLS_PProveedores_Info.FielNames.Vendor, EscapeSql(NumeroProveedor),
                    CLS_PProveedores_Info.FielNames.TaxNumber1, EscapeSql(RFC),
                    CLS_PProveedores_Info.FielNames.Name, EscapeSql(NombreProveedor)));
                // With several matches only the first NUM_DOC returned is used. The return is 0
                // when nothing matches or the book has no table.
                if (dt != null && dt.Rows.Count > 0)
                    return Convert.ToInt32(dt.Rows[0]["NUM_DOC"]);
                return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Listado de proveedores: el del número indicado, o todos cuando no se indica número.
        /// </summary>
        public DataTable ListaProveedores(string NumeroProveedor)
        {
            // A null or empty NumeroProveedor drops the filter and returns every proveedor with
            // NUM_DOC above 0, ordered by Name.
            string filtro = string.IsNullOrEmpty(NumeroProveedor) ? string.Empty
                : string.Format(" AND {0} = '{1}'", CLS_PProveedores_Info.FielNames.Vendor, EscapeSql(NumeroProveedor));
            return Consultar(string.Format("SELECT * FROM {0} WHERE NUM_DOC > 0{1} ORDER BY {2}", GetTabla(), filtro, CLS_PProveedores_Info.FielNames.Name));
        }

        /// <summary>
        /// Datos para la ayuda (búsqueda) de proveedores: número, nombre y RFC.
        /// </summary>
        public DataTable AyudaProveedores()
        {
            // Callers receive the column names Numero, Nombre and RFC through these aliases, not
            // the book's own field names.
            return Consultar(string.Format("SELECT {1} AS Numero, {2} AS Nombre, {3} AS RFC FROM {0} WHERE NUM_DOC > 0 ORDER BY {2}",
                GetTabla(), CLS_PProveedores_Info.FielNames.Vendor, CLS_PProveedores_Info.FielNames.Name, CLS_PProveedores_Info.FielNames.TaxNumber1));
        }

        /// <summary>
        /// Proveedores nacionales (TipoRFC distinto de E).
        /// </summary>
        public DataTable GetProveedores()
        {
            // ISNULL makes rows with a NULL TipoRFC count as nacionales here. GetProveedoresE uses
            // plain equality, which NULL never satisfies, so the two lists together hold each row
            // exactly once.
            return Consultar(string.Format("SELECT * FROM {0} WHERE NUM_DOC > 0 AND ISNULL({1},'') <> '{2}' ORDER BY {3}",
                GetTabla(), CLS_PProveedores_Info.FielNames.TipoRFC, CLS_PProveedores_Info.TiposRFCP.E, CLS_PProveedores_Info.FielNames.Name));
        }

        /// <summary>
        /// Proveedores extranjeros (TipoRFC = E).
        /// </summary>
        public DataTable GetProveedoresE()
        {
            return Consultar(string.Format("SELECT * FROM {0} WHERE NUM_DOC > 0 AND {1} = '{2}' ORDER BY {3}",
                GetTabla(), CLS_PProveedores_Info.FielNames.TipoRFC, CLS_PProveedores_Info.TiposRFCP.E, CLS_PProveedores_Info.FielNames.Name));
        }

        #endregion

        #region Metodos de Actualizacion

        /// <summary>
        /// Id is not among the written fields. Returns 0 for a null entity or when the book has no
        /// table.
        /// </summary>
        public int Insert(CLS_PProveedores_Info ProveedorInfo)
        {
            try
            {
                if (ProveedorInfo != null)
                {
                    List<CLS_FieldValues> lstFields = GetFieldValues(ProveedorInfo);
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

        /// <summary>
        /// The row is mapped through GetEntityObject(DataRow), so it needs every column except Id.
        /// A null row returns 0.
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
        /// ProveedorInfo.Id is passed to UpdateinBook as the record to update. Every field from
        /// GetFieldValues is written, including empty strings.
        /// </summary>
        public int Update(CLS_PProveedores_Info ProveedorInfo)
        {
            try
            {
                if (ProveedorInfo != null)
                {
                    List<CLS_FieldValues> lstFields = GetFieldValues(ProveedorInfo);
                    CLS_MAESTRA objMaestra = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                    HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                    if (!string.IsNullOrEmpty(HeaderTableName))
                        return Functions.UpdateinBook(BookName, lstFields, null, ProveedorInfo.Id, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Trunca la tabla del book (antes de una nueva importación del catálogo).
        /// </summary>
        public void TruncateBook()
        {
            // TRUNCATE removes every row of the book table. Errors are prefixed with TruncateBook
            // so the failing step shows in the message.
            try
            {
                CLS_MAESTRA objMaestra = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                    SqlHelper.ExecuteNonQuery(string.Format("TRUNCATE TABLE {0}", HeaderTableName), ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception("TruncateBook: " + ex.Message);
            }
        }

        #endregion

        #region Funciones Locales

        /// <summary>Nombre de la tabla del book.</summary>
        private string GetTabla()
        {
            CLS_MAESTRA objMaestra = new CLS_MAESTRA() { ConnectionString = ConnectionString };
            HeaderTableName = objMaestra.GetHeaderTableName(BookName);
            return HeaderTableName;
        }

        /// <summary>Ejecuta la consulta cuando existe la tabla del book.</summary>
        private DataTable Consultar(string Consulta)
        {
            try
            {
                // When the table name is empty no SQL is run, so the list methods return null to
                // their callers rather than an empty table.
                if (string.IsNullOrEmpty(HeaderTableName))
                    return null;
                return SqlHelper.ExecuteDatatable(Consulta, ConnectionString);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Shared by Insert and Update, this list must stay in step with the columns read in
        /// GetEntityObject(DataRow). Id is not included.
        /// </summary>
        private List<CLS_FieldValues> GetFieldValues(CLS_PProveedores_Info Info)
        {
            List<CLS_FieldValues> lstFields = new List<CLS_FieldValues>();
            lstFields.Add(new CLS_FieldValues(CLS_PProveedores_Info.FielNames.Vendor, Info.Vendor, ModEnums.FieldType.NVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PProveedores_Info.FielNames.Country, Info.Country, ModEnums.FieldType.NVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PProveedores_Info.FielNames.Name, Info.Name, ModEnums.FieldType.NVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PProveedores_Info.FielNames.Name2, Info.Name2, ModEnums.FieldType.NVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PProveedores_Info.FielNames.City, Info.City, ModEnums.FieldType.NVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PProveedores_Info.FielNames.PostalCode, Info.PostalCode, ModEnums.FieldType.NVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PProveedores_Info.FielNames.Street, Info.Street, ModEnums.FieldType.NVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PProveedores_Info.FielNames.TaxNumber1, Info.TaxNumber1, ModEnums.FieldType.NVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PProveedores_Info.FielNames.TaxNumber2, Info.TaxNumber2, ModEnums.FieldType.NVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PProveedores_Info.FielNames.Telephone1, Info.Telephone1, ModEnums.FieldType.NVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PProveedores_Info.FielNames.VATRegNo, Info.VATRegNo, ModEnums.FieldType.NVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PProveedores_Info.FielNames.Email, Info.Email, ModEnums.FieldType.NVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PProveedores_Info.FielNames.TipoRFC, Info.TipoRFC, ModEnums.FieldType.NVarChar));
            return lstFields;
        }

        /// <summary>
        /// Doubles single quotes so the value stays inside a '...' literal; for example a'b becomes
        /// a''b. Null becomes an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        #endregion
    }
}
