/*
 * Stores and reads records for the "HistorialVerificacionArticulo69" book: one row per
 * verification run with counts, amounts, the article, a message and an action. Every method first
 * asks eBOOK.CLS_MAESTRA for the book's header table name and does nothing useful when that name
 * is null or empty. Reads go through SqlHelper with SQL built in code and become entity objects
 * through GetEntityObject(DataRow). Inserts and updates go through eBOOK.Functions instead.
 * Deletion negates NUM_DOC rather than removing the row, and every read here filters on num_doc >
 * 0, so deleted rows drop out of all results.
 */
using System;
using System.Data;
using System.Text;
using System.Collections.Generic;

using Entities = LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using Common = LORVAVEX.MINETRA.CoreFoundation.Common;
using eBOOK = LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Articulo69
{
    using DataAccess = LORVAVEX.PROCNASA.DataAccess;
    public class CLS_HistorialVerificacionArticulo69DAL
    {
        #region Constants & Variables
        /// <summary>
        /// Nombre del libro
        /// </summary>
        public const string BookName = "HistorialVerificacionArticulo69";
        /// <summary>
        /// Cadena de conexion
        /// </summary>
        public string ConnectionString { get; set; }
        /// <summary>
        /// Scratch holder for the header table name. Insert, Update, Delete, GetHistorialSucursales
        /// and GetLastHistorial each overwrite it on every call. No method relies on a value left
        /// by an earlier call.
        /// </summary>
        private string HeaderTableName = string.Empty;
        #endregion

        #region Constructors
        /// <summary>
        /// ConnectionString stays null unless the global system connection string is non-empty, so
        /// callers without that global must set the property before calling any method.
        /// </summary>
        public CLS_HistorialVerificacionArticulo69DAL()
        {
            if (!string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
            {
                this.ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
        }
        #endregion

        #region Methods
        /// <summary>
        /// Maps one result row onto a new entity. Every column named here must exist in the row's
        /// table, or the DataRow indexer throws. Only the USUARIO column of a
        /// GetHistorialSucursales row is not read here, so that table's rows do not fit this
        /// mapping.
        /// </summary>
        public Entities.Articulo69.CLS_HistorialVerificacionArticulo69Info GetEntityObject(DataRow row)
        {
            try
            {
                Entities.Articulo69.CLS_HistorialVerificacionArticulo69Info entityObject = new Entities.Articulo69.CLS_HistorialVerificacionArticulo69Info();

                // A DBNull column leaves the property at whatever value the new entity starts
                // with, so nulls are not told apart from that value.
                if (row["NUM_DOC"] != DBNull.Value) entityObject.Id = Convert.ToInt32(row["NUM_DOC"]);
                // A non-null but empty date text becomes DateTime.MinValue instead of failing in
                // Convert.ToDateTime. A DBNull date skips both branches.
                if (row["FechaVerificacion"] != DBNull.Value) if (!string.IsNullOrEmpty(row["FechaVerificacion"].ToString()))
                    { entityObject.FechaVerificacion = Convert.ToDateTime(row["FechaVerificacion"]); }
                    else { entityObject.FechaVerificacion = DateTime.MinValue; }
                if (row["TotalVericacion"] != DBNull.Value) entityObject.TotalVericacion = Convert.ToInt32(row["TotalVericacion"]);
                if (row["CantidadEncontrados"] != DBNull.Value) entityObject.CantidadEncontrados = Convert.ToInt32(row["CantidadEncontrados"]);
                if (row["CantidadRFCProveedores"] != DBNull.Value) entityObject.CantidadRFCProveedores = Convert.ToInt32(row["CantidadRFCProveedores"]);
                if (row["TotalComprobantesProveedores"] != DBNull.Value) entityObject.TotalComprobantesProveedores = Convert.ToInt32(row["TotalComprobantesProveedores"]);
                if (row["MontoTotalProveedores"] != DBNull.Value) entityObject.MontoTotalProveedores = Convert.ToDouble(row["MontoTotalProveedores"]);
                if (row["CantidadRFCClientes"] != DBNull.Value) entityObject.CantidadRFCClientes = Convert.ToInt32(row["CantidadRFCClientes"]);
                if (row["TotalComprobantesClientes"] != DBNull.Value) entityObject.TotalComprobantesClientes = Convert.ToInt32(row["TotalComprobantesClientes"]);
                if (row["MontoTotalClientes"] != DBNull.Value) entityObject.MontoTotalClientes = Convert.ToDouble(row["MontoTotalClientes"]);
                if (row["TotalComprobantes"] != DBNull.Value) entityObject.TotalComprobantes = Convert.ToInt32(row["TotalComprobantes"]);
                if (row["MontoTotalFacturas"] != DBNull.Value) entityObject.MontoTotalFacturas = Convert.ToDouble(row["MontoTotalFacturas"]);
                if (row["Articulo"] != DBNull.Value) entityObject.Articulo = row["Articulo"].ToString();
                if (row["Message"] != DBNull.Value) entityObject.Message = row["Message"].ToString();
                if (row["Accion"] != DBNull.Value) entityObject.Accion = row["Accion"].ToString();

                return entityObject;
            }
            catch (Exception ex)
            {
                // Any failure, such as a missing column or a bad conversion, is rethrown as a
                // plain Exception carrying only the message, so callers cannot catch by the
                // original type.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Loads one record by its document number. It returns null when the book has no table name
        /// or when no live row matches.
        /// </summary>
        public Entities.Articulo69.CLS_HistorialVerificacionArticulo69Info GetEntityObject(int id)
        {
            try
            {
                Entities.Articulo69.CLS_HistorialVerificacionArticulo69Info entityObject = new Entities.Articulo69.CLS_HistorialVerificacionArticulo69Info();

                eBOOK.CLS_MAESTRA obj = new eBOOK.CLS_MAESTRA { ConnectionString = this.ConnectionString };
                // Uses a local variable, unlike the other methods, so this lookup leaves
                // HeaderTableName untouched.
                string tableName = obj.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(tableName))
                {
                    // The id is an int, so it is formatted straight into the SQL. The num_doc > 0
                    // clause makes a soft-deleted row unreachable: after Delete(15) the row holds
                    // -15, and GetEntityObject(-15) finds nothing because -15 fails num_doc > 0.
                    string sqlStatement = string.Format("select * from {0} where (num_doc >0) and (num_doc ={1})", tableName, id);
                    DataTable tab = PROCNASA.DataAccess.SqlHelper.ExecuteDatatable(sqlStatement, this.ConnectionString);
                    if (tab != null && tab.Rows.Count > 0)
                    {
                        // Only the first row is mapped; any further rows with the same num_doc are
                        // ignored.
                        return this.GetEntityObject(tab.Rows[0]);
                    }
                    else
                        return null;
                }
                else
                    return null;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Builds the full column list from the entity and hands it to the book insert. It returns
        /// that call's result, or 0 when the entity is null or the book has no table name. Id is
        /// not part of the list.
        /// </summary>
        public int Insert(Entities.Articulo69.CLS_HistorialVerificacionArticulo69Info Historial69Info)
        {
            try
            {
                if (Historial69Info != null)
                {
                    List<Common.DataLayer.CLS_FieldValues> headerFieldValues = new List<Common.DataLayer.CLS_FieldValues>();
                    // Dates and numbers are passed as text produced by the current culture's
                    // ToString, tagged with a field type.
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues("FechaVerificacion", Historial69Info.FechaVerificacion.ToString(), eBOOK.ModEnums.FieldType.DATETIME));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues("TotalVericacion", Historial69Info.TotalVericacion.ToString(), eBOOK.ModEnums.FieldType.INTEGER));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues("CantidadEncontrados", Historial69Info.CantidadEncontrados.ToString(), eBOOK.ModEnums.FieldType.INTEGER));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues("CantidadRFCProveedores", Historial69Info.CantidadRFCProveedores.ToString(), eBOOK.ModEnums.FieldType.INTEGER));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues("TotalComprobantesProveedores", Historial69Info.TotalComprobantesProveedores.ToString(), eBOOK.ModEnums.FieldType.INTEGER));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues("MontoTotalProveedores", Historial69Info.MontoTotalProveedores.ToString(), eBOOK.ModEnums.FieldType.Double));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues("CantidadRFCClientes", Historial69Info.CantidadRFCClientes.ToString(), eBOOK.ModEnums.FieldType.INTEGER));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues("TotalComprobantesClientes", Historial69Info.TotalComprobantesClientes.ToString(), eBOOK.ModEnums.FieldType.INTEGER));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues("MontoTotalClientes", Historial69Info.MontoTotalClientes.ToString(), eBOOK.ModEnums.FieldType.Double));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues("TotalComprobantes", Historial69Info.TotalComprobantes.ToString(), eBOOK.ModEnums.FieldType.INTEGER));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues("MontoTotalFacturas", Historial69Info.MontoTotalFacturas.ToString(), eBOOK.ModEnums.FieldType.Double));
                    // Articulo, Message and Accion must not be null, because ToString is called on
                    // each. A null throws and surfaces through the catch as a plain Exception.
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues("Articulo", Historial69Info.Articulo.ToString(), eBOOK.ModEnums.FieldType.STRING));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues("Message", Historial69Info.Message.ToString(), eBOOK.ModEnums.FieldType.STRING));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues("Accion", Historial69Info.Accion.ToString(), eBOOK.ModEnums.FieldType.STRING));

                    eBOOK.CLS_MAESTRA obj = new eBOOK.CLS_MAESTRA { ConnectionString = this.ConnectionString };
                    // The field list is built before the table check, so a null string property
                    // throws even when the book has no table.
                    this.HeaderTableName = obj.GetHeaderTableName(BookName);
                    if (!string.IsNullOrEmpty(this.HeaderTableName))
                        return eBOOK.Functions.InsertinBook(BookName, headerFieldValues, null, this.ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Sends the same column list as Insert, keyed by Historial69Info.Id. It returns
        /// int.MinValue when the entity is null or no table name exists, unlike Insert, which
        /// returns 0 in those cases.
        /// </summary>
        public int Update(Entities.Articulo69.CLS_HistorialVerificacionArticulo69Info Historial69Info)
        {
            try
            {
                if (Historial69Info != null)
                {
                    List<Common.DataLayer.CLS_FieldValues> headerFieldValues = new List<Common.DataLayer.CLS_FieldValues>();
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues("FechaVerificacion", Historial69Info.FechaVerificacion.ToString(), eBOOK.ModEnums.FieldType.DATETIME));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues("TotalVericacion", Historial69Info.TotalVericacion.ToString(), eBOOK.ModEnums.FieldType.INTEGER));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues("CantidadEncontrados", Historial69Info.CantidadEncontrados.ToString(), eBOOK.ModEnums.FieldType.INTEGER));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues("CantidadRFCProveedores", Historial69Info.CantidadRFCProveedores.ToString(), eBOOK.ModEnums.FieldType.INTEGER));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues("TotalComprobantesProveedores", Historial69Info.TotalComprobantesProveedores.ToString(), eBOOK.ModEnums.FieldType.INTEGER));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues("MontoTotalProveedores", Historial69Info.MontoTotalProveedores.ToString(), eBOOK.ModEnums.FieldType.Double));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues("CantidadRFCClientes", Historial69Info.CantidadRFCClientes.ToString(), eBOOK.ModEnums.FieldType.INTEGER));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues("TotalComprobantesClientes", Historial69Info.TotalComprobantesClientes.ToString(), eBOOK.ModEnums.FieldType.INTEGER));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues("MontoTotalClientes", Historial69Info.MontoTotalClientes.ToString(), eBOOK.ModEnums.FieldType.Double));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues("TotalComprobantes", Historial69Info.TotalComprobantes.ToString(), eBOOK.ModEnums.FieldType.INTEGER));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues("MontoTotalFacturas", Historial69Info.MontoTotalFacturas.ToString(), eBOOK.ModEnums.FieldType.Double));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues("Articulo", Historial69Info.Articulo.ToString(), eBOOK.ModEnums.FieldType.STRING));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues("Message", Historial69Info.Message.ToString(), eBOOK.ModEnums.FieldType.STRING));
                    headerFieldValues.Add(new Common.DataLayer.CLS_FieldValues("Accion", Historial69Info.Accion.ToString(), eBOOK.ModEnums.FieldType.STRING));

                    eBOOK.CLS_MAESTRA obj = new eBOOK.CLS_MAESTRA { ConnectionString = this.ConnectionString };
                    this.HeaderTableName = obj.GetHeaderTableName(BookName);
                    if (!string.IsNullOrEmpty(this.HeaderTableName))
                    {
                        // The fourth argument selects the record to change, so Id must hold the
                        // document number as read by GetEntityObject.
                        return eBOOK.Functions.UpdateinBook(BookName, headerFieldValues, null, Historial69Info.Id, this.ConnectionString);
                    }
                }
                return int.MinValue;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Soft delete: the row stays in the table with its NUM_DOC sign flipped. It returns
        /// int.MinValue when the book has no table name.
        /// </summary>
        public int Delete(int id)
        {
            try
            {
                eBOOK.CLS_MAESTRA obj = new eBOOK.CLS_MAESTRA { ConnectionString = this.ConnectionString };
                this.HeaderTableName = obj.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(this.HeaderTableName))
                {
                    // Matches the exact id given, so calling Delete(15) twice first turns 15 into
                    // -15. The second call then matches nothing, because no row is left at 15.
                    string sqlStatement = string.Format("UPDATE {0} SET NUM_DOC = (NUM_DOC * -1) WHERE NUM_DOC = {1};", this.HeaderTableName, id);
                    // The scalar result of the UPDATE, converted to int, is what the caller
                    // receives.
                    return Convert.ToInt32(DataAccess.SqlHelper.ExecuteScalar(sqlStatement, this.ConnectionString));
                }
                else
                    return int.MinValue;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Metodo que recupera datos para las sucursales 
        /// </summary>
        public DataTable GetHistorialSucursales(string ConexionSucursales, string Empresa, string Division, string articulo)
        {
            // Returned unchanged, empty and without columns, when the book has no table name on
            // the branch connection.
            DataTable data = new DataTable();
            StringBuilder sb = new StringBuilder();

            try
            {
                // Both the table lookup and the query use the ConexionSucursales argument, not
                // this.ConnectionString, so the instance's own connection plays no part here.
                eBOOK.CLS_MAESTRA obj = new eBOOK.CLS_MAESTRA { ConnectionString = ConexionSucursales };
                this.HeaderTableName = obj.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(this.HeaderTableName))
                {
                    sb.AppendLine("select top 1 num_doc,USUARIO,FechaVerificacion,TotalVericacion,CantidadEncontrados,CantidadRFCProveedores,TotalComprobantesProveedores,MontoTotalProveedores,");
                    // Empresa and Division are echoed back as constant text columns, so every
                    // returned row carries the company and division it was read for.
                    sb.AppendLine(string.Format("CantidadRFCClientes,TotalComprobantesClientes,MontoTotalClientes,TotalComprobantes,MontoTotalFacturas,Message,Accion,'{0}' as Empresa,'{1}' as Division",EscapeSql(Empresa),EscapeSql(Division)));
                    sb.AppendLine(string.Format("from {0}", this.HeaderTableName));
                    // Top 1 with descending FHA_ALTA yields only the newest live record for the
                    // article, or an empty table when there is none.
                    sb.AppendLine(string.Format("where num_doc > 0 and Articulo='{0}' order by FHA_ALTA desc",EscapeSql(articulo)));

                    // Returns SqlHelper's DataTable directly, rather than an entity, because of
                    // the extra USUARIO, Empresa and Division columns.
                    return data = DataAccess.SqlHelper.ExecuteDatatable(sb.ToString(), ConexionSucursales);
                }
                else return data;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Doubles each single quote so a value can sit inside a quoted SQL literal: O'Brien
        /// becomes O''Brien. A null stays null, and string.Format then writes it as empty text, so
        /// the literal becomes ''.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        #endregion

        #region Consultas Personalizadas
        /// <summary>
        /// Obtiene el ultimo historial de verificacion del articulo
        /// </summary>
        /// <param name="ArticleType">Articulo verificado</param>
        public Entities.Articulo69.CLS_HistorialVerificacionArticulo69Info GetLastHistorial(string ArticleType)
        {
            // Returns null in three cases: an empty article, a missing table name, or no live row
            // for the article. Otherwise it maps the newest row by FHA_ALTA.
            try
            {
                DataTable data = new DataTable();
                StringBuilder sb = new StringBuilder();
                // This check runs before any database access, so an empty argument costs no query.
                if (string.IsNullOrEmpty(ArticleType)) return null;
                eBOOK.CLS_MAESTRA obj = new eBOOK.CLS_MAESTRA { ConnectionString = ConnectionString };
                this.HeaderTableName = obj.GetHeaderTableName(BookName);

                if (string.IsNullOrEmpty(this.HeaderTableName)) return null;
                
                // Uses the instance connection, unlike GetHistorialSucursales, and selects every
                // column so the row fits GetEntityObject(DataRow).
                sb.AppendLine(string.Format("select top 1 * from {0} where num_doc > 0  and Articulo = '{1}' order by FHA_ALTA desc", this.HeaderTableName, EscapeSql(ArticleType)));
                data = DataAccess.SqlHelper.ExecuteDatatable(sb.ToString(), this.ConnectionString);

                if (data != null && data.Rows.Count > 0)
                    return this.GetEntityObject(data.Rows[0]);

                return null;
            }
            catch (Exception ex)
            {
                // Prefixes the method name to the message, but like the other methods it drops the
                // original exception type.
                throw new Exception(string.Format("GetLastHistorial: {0}", ex.Message));
            }
        }
        #endregion
    }
}
