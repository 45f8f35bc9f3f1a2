/*
 * Maps an import log, kept as a header book with a detail book, between database tables and
 * CLS_BitacoraPaper_Info / CLS_BitacoraPaperDet_Info objects. Each operation first resolves the
 * physical table name for the named book through CLS_MAESTRA, using this instance's
 * ConnectionString. It then either runs SQL text through SqlHelper or passes field/value lists to
 * Functions.InsertinBook or UpdateinBook. Reading a header row also loads its detail rows by the
 * shared NUM_DOC key. Deletion is logical: NUM_DOC is negated, and the lookup by Id matches only
 * positive NUM_DOC values.
 */
using System;
using System.Collections.Generic;
using System.Data;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper
{
    public class CLS_BitacoraPaper_DAL
    {
        #region Atributos

        /// <summary>
        /// Logical book names, not table names; every method turns them into a physical table name
        /// through CLS_MAESTRA on each call.
        /// </summary>
        public const string BookName = "BitacoraPaper";
        public const string BookDetailName = "BitacoraPaperDET";
        /// <summary>
        /// Must hold a usable connection before any method runs, because each method passes it both
        /// to CLS_MAESTRA and to the SQL calls.
        /// </summary>
        public string ConnectionString { get; set; }
        /// <summary>
        /// Scratch state shared by all methods and overwritten on each call. GetDetalle stores the
        /// detail book's table in it, so after GetEntityObject(row) it holds the detail table's
        /// name, not the header's.
        /// </summary>
        private string HeaderTableName = string.Empty;
       
        /// <summary>
        /// Column-name holders used for both reading rows and building insert/update field lists,
        /// so a column rename here changes both directions.
        /// </summary>
        public CLS_BitacoraPaper_Info.FielNames m_FielBitacoraPaper = new CLS_BitacoraPaper_Info.FielNames();
        public CLS_BitacoraPaperDet_Info.FielNames m_FielBitacoraPaperDET = new CLS_BitacoraPaperDet_Info.FielNames();

        
        #endregion
        
        #region Constructor

        /// <summary>
        /// Takes the system connection string only when it is non-empty; otherwise ConnectionString
        /// stays null until the caller assigns it.
        /// </summary>
        public CLS_BitacoraPaper_DAL()
        {
            if (!string.IsNullOrEmpty(CONFIG.SystemConnectionString))
            {
                ConnectionString = CONFIG.SystemConnectionString;
            }
        }
        #endregion

        #region Metodos

        #region Funciones
        /// <summary>
        /// Obtiene las propiedades del objeto desde la tabla BitacoraPaper
        /// </summary>
        /// <param name="row"></param>
        /// <returns></returns>
        public CLS_BitacoraPaper_Info GetEntityObject(DataRow row)
        {
            // A column that is DBNull leaves the matching property at the default set by
            // CLS_BitacoraPaper_Info.
            CLS_BitacoraPaper_Info temp = new CLS_BitacoraPaper_Info();
            try
            {
                if (row[m_FielBitacoraPaper.NUM_DOC] != DBNull.Value) temp.Id = Convert.ToInt32(row[m_FielBitacoraPaper.NUM_DOC]);
                if (row[m_FielBitacoraPaper.FileName] != DBNull.Value) temp.FileName = row[m_FielBitacoraPaper.FileName].ToString();
                // Three outcomes for the date: DBNull leaves the default, text that is empty
                // becomes DateTime.MinValue, and anything else goes through Convert.ToDateTime.
                if (row[m_FielBitacoraPaper.FechaImportacion] != DBNull.Value)
                {
                    if (!string.IsNullOrEmpty(row[m_FielBitacoraPaper.FechaImportacion].ToString()))
                    {
                        temp.FechaImportacion = Convert.ToDateTime(row[m_FielBitacoraPaper.FechaImportacion]);
                    }
                    else
                    {
                        temp.FechaImportacion = DateTime.MinValue;
                    }
                }
                if (row[m_FielBitacoraPaper.UsuarioPaper] != DBNull.Value) temp.UsuarioPaper = row[m_FielBitacoraPaper.UsuarioPaper].ToString();
                // The value is turned into text before Convert.ToBoolean, which parses
                // "True"/"False" text, so a bit column read as a Boolean converts cleanly.
                if (row[m_FielBitacoraPaper.Procesado] != DBNull.Value) temp.Procesado = Convert.ToBoolean(row[m_FielBitacoraPaper.Procesado].ToString());
                if (row[m_FielBitacoraPaper.ErrorImportacion] != DBNull.Value) temp.ErrorImportacion = row[m_FielBitacoraPaper.ErrorImportacion].ToString();
                // Details are fetched only when the row has a key. GetDetalle returns null when
                // there are no detail rows, so Detalles can be null rather than empty.
                if (row[m_FielBitacoraPaper.NUM_DOC] != DBNull.Value)
                {
                    temp.Detalles = GetDetalle(temp.Id);
                }
              
                return temp;
            }
            catch (Exception e)
            {
                // Callers receive a plain Exception that carries only the original message.
                throw new Exception(e.Message);
            }
        }

        /// <summary>
        /// Returns null in every failure case: the table name does not resolve, no row matches, or
        /// any exception occurs, because the catch block swallows it.
        /// </summary>
        public CLS_BitacoraPaper_Info GetEntityObject(int Id)
        {
            try
            {
                CLS_BitacoraPaper_Info temp = new CLS_BitacoraPaper_Info();

                CLS_MAESTRA objFunctions = new CLS_MAESTRA();
                objFunctions.ConnectionString = ConnectionString;
                HeaderTableName = objFunctions.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // NUM_DOC > 0 hides rows that Delete marked. For example, after Delete(15) the
                    // stored key is -15, so GetEntityObject(15) finds nothing.
                    string sqlString = string.Format("SELECT * FROM {0} WHERE (NUM_DOC > 0) AND (NUM_DOC = {1})", HeaderTableName, Id);
                    DataTable tabla = SqlHelper.ExecuteDatatable(sqlString, ConnectionString);
                    if (tabla != null)
                        if (tabla.Rows.Count > 0)
                        {
                            return GetEntityObject(tabla.Rows[0]);
                        }
                }
            }
            catch
            {

            }
            return null;
        }

        /// <summary>
        /// Returns the result of Functions.InsertinBook, or 0 when EntityObject is null or the
        /// header table name does not resolve. Id is not sent, so the key is not taken from the
        /// object.
        /// </summary>
        public int Insert(CLS_BitacoraPaper_Info EntityObject)
        {
            try
            {
                if (EntityObject != null)
                {
                    List<CLS_FieldValues> valores = new List<CLS_FieldValues>();

                    valores.Add(new CLS_FieldValues(m_FielBitacoraPaper.FileName, EntityObject.FileName, ModEnums.FieldType.String_Field));
                    valores.Add(new CLS_FieldValues(m_FielBitacoraPaper.FechaImportacion, EntityObject.FechaImportacion.ToString(), ModEnums.FieldType.DateTime_Field));
                    valores.Add(new CLS_FieldValues(m_FielBitacoraPaper.UsuarioPaper, EntityObject.UsuarioPaper, ModEnums.FieldType.String_Field));
                    // Booleans are stored as 1/0 integers. The same encoding is used for Importado
                    // on the detail rows.
                    valores.Add(new CLS_FieldValues(m_FielBitacoraPaper.Procesado, (EntityObject.Procesado == true ? 1 : 0).ToString(), ModEnums.FieldType.Int_Field));
                    valores.Add(new CLS_FieldValues(m_FielBitacoraPaper.ErrorImportacion, EntityObject.ErrorImportacion, ModEnums.FieldType.String_Field));

                    ////////////////INSERT VALORES DETALLES/////////////////////////////////////

                    List<List<CLS_FieldValues>> valoresdet;
                    // Each detail becomes its own field list, in the same order as Detalles. A
                    // null Detalles is passed on as null instead of an empty list.
                    if (EntityObject.Detalles != null)
                    {
                        valoresdet = new List<List<CLS_FieldValues>>();
                        foreach (CLS_BitacoraPaperDet_Info item in EntityObject.Detalles)
                        {
                            List<CLS_FieldValues> valoresDet;
                            valoresDet = new List<CLS_FieldValues>();

                            valoresDet.Add(new CLS_FieldValues(m_FielBitacoraPaperDET.Linea, item.Linea.ToString(), ModEnums.FieldType.Int_Field));
                            valoresDet.Add(new CLS_FieldValues(m_FielBitacoraPaperDET.Origen, item.Origen, ModEnums.FieldType.String_Field));
                            valoresDet.Add(new CLS_FieldValues(m_FielBitacoraPaperDET.CfdiUUID, item.CfdiUUID, ModEnums.FieldType.String_Field));
                            valoresDet.Add(new CLS_FieldValues(m_FielBitacoraPaperDET.Importado, (item.Importado == true ? 1 : 0).ToString(), ModEnums.FieldType.Int_Field));
                            valoresDet.Add(new CLS_FieldValues(m_FielBitacoraPaperDET.ErrorPaper, item.ErrorPaper, ModEnums.FieldType.String_Field));
                            valoresDet.Add(new CLS_FieldValues(m_FielBitacoraPaperDET.PaymentNumRegistroSAP, item.PaymentNumRegistroSAP, ModEnums.FieldType.String_Field));
                            valoresDet.Add(new CLS_FieldValues(m_FielBitacoraPaperDET.CFDINumRegistroSAP, item.CFDINumRegistroSAP, ModEnums.FieldType.String_Field));
                               
                            valoresdet.Add(valoresDet);
                        }
                    }
                    else
                    {
                        valoresdet = null;
                    }

                    CLS_MAESTRA objFunctions = new CLS_MAESTRA();
                    objFunctions.ConnectionString = ConnectionString;
                    HeaderTableName = objFunctions.GetHeaderTableName(BookName);
                    // The resolved name is only used as a check here; InsertinBook receives the
                    // book name and resolves the table itself.
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        return Functions.InsertinBook(BookName, valores, valoresdet, ConnectionString);
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            return 0;
        }

        /// <summary>
        /// Actualiza un registro en la tabla de BitacoraPaper
        /// </summary>
        /// <param name="EntityObject">Objeto que contiene los datos a actualizar</param>
        /// <returns></returns>
        public int Update(CLS_BitacoraPaper_Info EntityObject)
        {
            try
            {
                if (EntityObject != null)
                {
                    List<CLS_FieldValues> valores = new List<CLS_FieldValues>();

                    valores.Add(new CLS_FieldValues(m_FielBitacoraPaper.FileName, EntityObject.FileName, ModEnums.FieldType.String_Field));
                    valores.Add(new CLS_FieldValues(m_FielBitacoraPaper.FechaImportacion, EntityObject.FechaImportacion.ToString(), ModEnums.FieldType.DateTime_Field));
                    valores.Add(new CLS_FieldValues(m_FielBitacoraPaper.UsuarioPaper, EntityObject.UsuarioPaper, ModEnums.FieldType.String_Field));
                    valores.Add(new CLS_FieldValues(m_FielBitacoraPaper.Procesado, (EntityObject.Procesado == true ? 1 : 0).ToString(), ModEnums.FieldType.Int_Field));
                    valores.Add(new CLS_FieldValues(m_FielBitacoraPaper.ErrorImportacion, EntityObject.ErrorImportacion, ModEnums.FieldType.String_Field));

                    ////////////////UPDATE VALORES DETALLES/////////////////////////////////////

                    List<List<CLS_FieldValues>> valoresdet;

                    // Null Detalles is passed to UpdateinBook as null; what UpdateinBook does with
                    // existing detail rows in that case is decided there.
                    if (EntityObject.Detalles != null)
                    {
                        valoresdet = new List<List<CLS_FieldValues>>();
                        foreach (CLS_BitacoraPaperDet_Info item in EntityObject.Detalles)
                        {
                            List<CLS_FieldValues> valoresDet;
                            valoresDet = new List<CLS_FieldValues>();

                            valoresDet.Add(new CLS_FieldValues(m_FielBitacoraPaperDET.Linea, item.Linea.ToString(), ModEnums.FieldType.Int_Field));
                            valoresDet.Add(new CLS_FieldValues(m_FielBitacoraPaperDET.Origen, item.Origen, ModEnums.FieldType.String_Field));
                            valoresDet.Add(new CLS_FieldValues(m_FielBitacoraPaperDET.CfdiUUID, item.CfdiUUID, ModEnums.FieldType.String_Field));
                            valoresDet.Add(new CLS_FieldValues(m_FielBitacoraPaperDET.Importado, (item.Importado == true ? 1 : 0).ToString(), ModEnums.FieldType.Int_Field));
                            valoresDet.Add(new CLS_FieldValues(m_FielBitacoraPaperDET.ErrorPaper, item.ErrorPaper, ModEnums.FieldType.String_Field));
                            valoresDet.Add(new CLS_FieldValues(m_FielBitacoraPaperDET.PaymentNumRegistroSAP, item.PaymentNumRegistroSAP, ModEnums.FieldType.String_Field));
                            valoresDet.Add(new CLS_FieldValues(m_FielBitacoraPaperDET.CFDINumRegistroSAP, item.CFDINumRegistroSAP, ModEnums.FieldType.String_Field));

                            valoresdet.Add(valoresDet);
                        }
                    }
                    else
                    {
                        valoresdet = null;
                    }

                    CLS_MAESTRA objFunctions = new CLS_MAESTRA();
                    objFunctions.ConnectionString = ConnectionString;
                    HeaderTableName = objFunctions.GetHeaderTableName(BookName);
                    if (!string.IsNullOrEmpty(HeaderTableName))
                    {
                        return Functions.UpdateinBook(BookName, valores,valoresdet, EntityObject.Id, ConnectionString);
                    }
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }
            return 0;
        }

        /// <summary>
        /// Elimina un registro de la tabla BitacoraPaper
        /// </summary>
        /// <param name="Id">Identificador del registro a eliminar</param>
        /// <returns></returns>
        public int Delete(int Id)
        {
            try
            {
                CLS_MAESTRA objFunctions = new CLS_MAESTRA();
                objFunctions.ConnectionString = ConnectionString;
                HeaderTableName = objFunctions.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    //Borrado lógico
                    string sqlString = string.Format("UPDATE {0} SET NUM_DOC = (NUM_DOC * -1) WHERE NUM_DOC = {1}; SELECT @@RowCount ", HeaderTableName, Id);
                    return Convert.ToInt32(SqlHelper.ExecuteScalar(sqlString, ConnectionString));
                }
            }
            catch
            {

            }
            return 0;
        }

        /// <summary>
        /// Looks for a header row with this file name that is marked Procesado=1. Returns the first
        /// column of the first row as an int, or 0 when no row matches, because Convert.ToInt32
        /// turns a null scalar into 0, or on any error.
        /// </summary>
        public int ValidarArchivo(string FileName)
        {
            try
            {
                CLS_MAESTRA objFunctions = new CLS_MAESTRA();
                objFunctions.ConnectionString = ConnectionString;
                HeaderTableName = objFunctions.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // A null name becomes empty text, and single quotes are doubled so that a name
                    // such as O'Hara stays inside the SQL literal.
                    string sqlString = string.Format("SELECT * FROM {0} WHERE FileName='{1}' and Procesado=1", HeaderTableName, (FileName ?? string.Empty).Replace("'", "''"));
                    return Convert.ToInt32(SqlHelper.ExecuteScalar(sqlString, ConnectionString));
                }
            }
            catch { }
            return 0;
        }

        //traer info del libro
        public DataTable CargarBitacora(string FileName)
        {
            try
            {
                string DetailTableName = string.Empty;
                DataTable tabla;


               int bookId = 0;
                CLS_MAESTRA objFunctions = new CLS_MAESTRA();
                objFunctions.ConnectionString = ConnectionString;
                HeaderTableName = objFunctions.GetHeaderTableName(BookName);
                // The detail table is found through the header book's id, not through
                // BookDetailName, so both methods must resolve to the same detail table for the
                // join to be meaningful.
                bookId = objFunctions.GetBookIdbyTableName(BookName);
                DetailTableName = objFunctions.GetDetailTableName(bookId);

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    var columnstobring = new List<string> 
                    { 
                        "Linea", "Origen as DocumentCode", "CFDIUUID as UUID", "Importado", "ErrorPaper as Error", "PaymentNumRegistroSAP", "CfdiNumRegistroSAP"
                    
                    };

                    // The join puts the prefix in front of every column, giving
                    // "BD.Linea,BD.Origen as DocumentCode,...". The left join keeps a processed
                    // header with no details as one row whose BD columns are all null.
                    string sqlsting = string.Format("select BD.{0} from {1} BP left outer join {2} BD on BP.NUM_DOC=BD.NUM_DOC where filename='{3}' and procesado=1",
                        string.Join(",BD.", columnstobring), HeaderTableName, DetailTableName, (FileName ?? string.Empty).Replace("'", "''"));
                    return  tabla = SqlHelper.ExecuteDatatable(sqlsting, ConnectionString);
                }
            }
            catch {}
            return null;
        }

        /// <summary>
        /// Returns every header row unfiltered, including logically deleted ones with negative
        /// NUM_DOC, or null on error or when the table does not resolve.
        /// </summary>
        public DataTable CargarBitacora()
        {
            try
            {

                DataTable tabla;


             
                CLS_MAESTRA objFunctions = new CLS_MAESTRA();
                objFunctions.ConnectionString = ConnectionString;
                HeaderTableName = objFunctions.GetHeaderTableName(BookName);
               
               

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    string sqlString = string.Format("select * from {0}", HeaderTableName);
                    return tabla = SqlHelper.ExecuteDatatable(sqlString, ConnectionString);
                }
            }
            catch { }
            return null;
        }

        //Funciones para tabla detalle
        public List<CLS_BitacoraPaperDet_Info> GetDetalle(int Id)
        {
            DataTable dt;
            string sql = String.Empty;
            try
            {
                CLS_MAESTRA objFunctions = new CLS_MAESTRA();
                objFunctions.ConnectionString = ConnectionString;
                HeaderTableName = objFunctions.GetHeaderTableName(BookDetailName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // The key is compared exactly, so this expects the positive header Id. After
                    // Delete, the detail rows keep the old positive key.
                    sql = string.Format("SELECT * FROM {0} WHERE NUM_DOC={1}", HeaderTableName, Id);
                }
                dt = SqlHelper.ExecuteDatatable(sql, ConnectionString);
                if (dt != null && dt.Rows.Count > 0)
                {
                    List<CLS_BitacoraPaperDet_Info> entityObject = new List<CLS_BitacoraPaperDet_Info>();
                    foreach (DataRow row in dt.Rows)
                    {
                        // GetDetalEntityObject returns null for a row it cannot convert, so the
                        // list can contain null entries.
                        entityObject.Add(GetDetalEntityObject(row));
                    }
                    return entityObject;
                }
            }
            catch
            {
                return null;
            }
            return null;
        }
        /// <summary>
        /// Item.Id is taken from the detail row's NUM_DOC, which is the owning header's key and not
        /// a per-line id. Linea tells lines apart.
        /// </summary>
        public CLS_BitacoraPaperDet_Info GetDetalEntityObject(DataRow Row)
        {
            try
            {
                CLS_BitacoraPaperDet_Info Item = new CLS_BitacoraPaperDet_Info();
                if (Row[m_FielBitacoraPaperDET.NUM_DOC] != DBNull.Value) Item.Id = Convert.ToInt32(Row[m_FielBitacoraPaperDET.NUM_DOC]);
                if (Row[m_FielBitacoraPaperDET.Linea] != DBNull.Value) Item.Linea = Convert.ToInt32(Row[m_FielBitacoraPaperDET.Linea]);
                if (Row[m_FielBitacoraPaperDET.Origen] != DBNull.Value) Item.Origen = Row[m_FielBitacoraPaperDET.Origen].ToString();
                if (Row[m_FielBitacoraPaperDET.CfdiUUID] != DBNull.Value) Item.CfdiUUID = Row[m_FielBitacoraPaperDET.CfdiUUID].ToString();
                // Same text-then-Convert.ToBoolean reading as Procesado, for the 1/0 value written
                // by Insert and Update.
                if (Row[m_FielBitacoraPaperDET.Importado] != DBNull.Value) Item.Importado = Convert.ToBoolean(Row[m_FielBitacoraPaperDET.Importado].ToString());
                if (Row[m_FielBitacoraPaperDET.ErrorPaper] != DBNull.Value) Item.ErrorPaper = Row[m_FielBitacoraPaperDET.ErrorPaper].ToString();
                if (Row[m_FielBitacoraPaperDET.CFDINumRegistroSAP] != DBNull.Value) Item.CFDINumRegistroSAP = Row[m_FielBitacoraPaperDET.CFDINumRegistroSAP].ToString();
                if (Row[m_FielBitacoraPaperDET.PaymentNumRegistroSAP] != DBNull.Value) Item.PaymentNumRegistroSAP = Row[m_FielBitacoraPaperDET.PaymentNumRegistroSAP].ToString();
               
                
                return Item;
            }
            catch
            {
                // Any conversion failure on one column drops the whole row to null instead of
                // returning a partly filled item.
                return null;
            }
        }

        /// <summary>
        /// Returns the detail columns for one header key without aliases, unlike
        /// CargarBitacora(FileName), or null on error or when the header name does not resolve.
        /// </summary>
        public DataTable CargarDetallesBitacora(int id)
        {
            try
            {
                string DetailTableName = string.Empty;
                DataTable tabla = new DataTable();


                int bookId = 0;
                CLS_MAESTRA objFunctions = new CLS_MAESTRA();
                objFunctions.ConnectionString = ConnectionString;
                HeaderTableName = objFunctions.GetHeaderTableName(BookName);
                bookId = objFunctions.GetBookIdbyTableName(BookName);
                // Only the header table name is checked below. The detail name obtained here is
                // used in the query without a separate emptiness check.
                DetailTableName = objFunctions.GetDetailTableName(bookId);


                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // No positive-key filter is applied, so this returns the details of any header
                    // key passed in.
                    string sqlString = string.Format("select BD.Linea,BD.Origen,BD.CFDIUUID,BD.Importado,BD.ErrorPaper,BD.PaymentNumRegistroSAP" + 
                        ",BD.CFDINumRegistroSAP from {0} BD where BD.NUM_DOC={1}", DetailTableName, id);
                    return tabla = SqlHelper.ExecuteDatatable(sqlString, ConnectionString);
                }
            }
            catch 
            {
                return null;
            }
            return null;
        }
        #endregion


        #endregion
    }
}
