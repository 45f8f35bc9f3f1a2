/*
 * Keeps one record per day and voucher type in the "SAT_CFDI_Diario" book, and compares those
 * daily counts with the vouchers already loaded in gMaestrasat to suggest a recovery step for each
 * day. Writes build field lists for Functions.InsertinBook or UpdateinBook. Reads run SQL against
 * the header table name resolved once in the constructor, and GetEntityObject(DataRow) maps each
 * row. For reconciliation, GetData or GetDataMultiEmp build one Diario per calendar day, fill in
 * the stored counts and flags and then the gMaestrasat counts, and generarRecomendaciones or
 * generarRecomendacionesWS turn that list into a two-table DataSet. Most methods catch any
 * exception and rethrow a new Exception whose text starts with a label for the call.
 */
using System;
using System.Data;
using System.Collections.Generic;

using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;

using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess;

using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.BackgroundTask;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATWSProcess
{
    /// <summary>
    /// Data access for the daily book plus the day-by-day comparison logic. All queries that use
    /// HeaderTableName depend on the constructor having resolved it, so an instance is ready only
    /// after construction.
    /// </summary>
    public class CLS_SatCfdiDiario_DAL
    {
        #region Constants
        /// <summary>
        /// Book key passed to every InsertinBook/UpdateinBook call and to the header table lookup,
        /// so it must match the book definition used by CLS_MAESTRA.
        /// </summary>
        public const string BookName = "SAT_CFDI_Diario";
        #endregion

        #region Properties

        /// <summary>
        /// Used by the CRUD and query methods of the daily book. GetData and GetDataMultiEmp read
        /// CONFIG.SystemConnectionString directly, so changing this property does not redirect
        /// their gMaestrasat queries.
        /// </summary>
        public string ConnectionString { get; set; }

        /// <summary>
        /// Kept public after construction; in the code shown, it is used only to resolve
        /// HeaderTableName.
        /// </summary>
        public CLS_MAESTRA MaestraDAL;
        /// <summary>
        /// Physical table behind the book. When it is null or empty, every query method throws "No
        /// encontré la tabla de encabezado..." instead of building SQL with no table.
        /// </summary>
        private string HeaderTableName;

        #endregion

        #region Constructor

        /// <summary>
        /// The lookup runs once per instance, so a book created or renamed after construction is
        /// not seen until a new instance is made.
        /// </summary>
        public CLS_SatCfdiDiario_DAL()
        {
            this.ConnectionString = CONFIG.SystemConnectionString;
            MaestraDAL = new CLS_MAESTRA();
            HeaderTableName = MaestraDAL.GetHeaderTableName(BookName);
        }
        #endregion

        #region CRUD Methods

        /// <summary>
        /// Creates a full daily record with all six fields and returns the result of InsertinBook.
        /// A null argument throws, and the catch rewraps that as "Insert: ...".
        /// </summary>
        public int Insert(CLS_SatCfdiDiarioInfo CFDIDiarioInfo)
        {
            try
            {
                if (CFDIDiarioInfo != null)
                {
                    List<CLS_FieldValues> ListHeaderFieldValues = new List<CLS_FieldValues>();
                    // Fecha is sent through DateTime.ToString() with the current culture and no
                    // explicit format, typed as Date so the book layer handles the conversion.
                    ListHeaderFieldValues.Add(new CLS_FieldValues("Fecha", CFDIDiarioInfo.Fecha.ToString(), ModEnums.FieldType.Date));
                    // Enums are stored as their integer value, which GetEntityObject(DataRow)
                    // later turns back with Enum.Parse on the numeric text.
                    ListHeaderFieldValues.Add(new CLS_FieldValues("TipoComprobante", ((int)CFDIDiarioInfo.TipoComprobante).ToString(), ModEnums.FieldType.Numeric));
                    ListHeaderFieldValues.Add(new CLS_FieldValues("Cantidad", CFDIDiarioInfo.Cantidad.ToString(), ModEnums.FieldType.Numeric));
                    // The boolean is stored as 1 or 0 in a numeric field.
                    ListHeaderFieldValues.Add(new CLS_FieldValues("MasQuinientos", (CFDIDiarioInfo.MasQuinientos ? 1 : 0).ToString(), ModEnums.FieldType.Numeric));
                    ListHeaderFieldValues.Add(new CLS_FieldValues("Estatus", ((int)CFDIDiarioInfo.Estatus).ToString(), ModEnums.FieldType.Numeric));
                    ListHeaderFieldValues.Add(new CLS_FieldValues("IdSolicitud", CFDIDiarioInfo.IdSolicitud.ToString(), ModEnums.FieldType.Numeric));

                    // No second field list is passed, so only header fields are written.
                    return Functions.InsertinBook(BookName, ListHeaderFieldValues, null, ConnectionString);
                }
                else
                    throw new Exception("No se recibio parametro para agregar.");
            }
            catch (Exception ERROR)
            {
                throw new Exception(string.Format("Insert: {0}", ERROR.Message));
            }
        }
        /// <summary>
        /// Rewrites Fecha, TipoComprobante, Cantidad and MasQuinientos on the row whose NUM_DOC
        /// equals CFDIDiarioInfo.Id. Estatus and IdSolicitud keep their stored values because they
        /// are not in the list.
        /// </summary>
        public int Update(CLS_SatCfdiDiarioInfo CFDIDiarioInfo)
        {
            try
            {
                if (CFDIDiarioInfo != null)
                {
                    List<CLS_FieldValues> ListHeaderFieldValues = new List<CLS_FieldValues>();
                    ListHeaderFieldValues.Add(new CLS_FieldValues("Fecha", CFDIDiarioInfo.Fecha.ToString(), ModEnums.FieldType.Date));
                    ListHeaderFieldValues.Add(new CLS_FieldValues("TipoComprobante", ((int)CFDIDiarioInfo.TipoComprobante).ToString(), ModEnums.FieldType.Numeric));
                    ListHeaderFieldValues.Add(new CLS_FieldValues("Cantidad", CFDIDiarioInfo.Cantidad.ToString(), ModEnums.FieldType.Numeric));
                    ListHeaderFieldValues.Add(new CLS_FieldValues("MasQuinientos", (CFDIDiarioInfo.MasQuinientos ? 1 : 0).ToString(), ModEnums.FieldType.Numeric));

                    // The Id must already be set, for example from GetIdCFDIDiario or
                    // GetEntityObject; the target row is chosen only by this value.
                    return Functions.UpdateinBook(BookName, ListHeaderFieldValues, null, CFDIDiarioInfo.Id, ConnectionString);
                }
                else
                    throw new Exception("No se recibio parametro para agregar.");
            }
            catch (Exception ERROR)
            {
                throw new Exception(string.Format("Update: {0}", ERROR.Message));
            }
        }
        /// <summary>
        /// Despite the name, the row is still located by CFDIDiarioInfo.Id, not by IdSolicitud.
        /// Only Estatus and IdSolicitud are overwritten, so counts and dates stay as they were.
        /// </summary>
        public int UpdateBySolicitud(CLS_SatCfdiDiarioInfo CFDIDiarioInfo)
        {
            try
            {
                if (CFDIDiarioInfo != null)
                {
                    List<CLS_FieldValues> ListHeaderFieldValues = new List<CLS_FieldValues>();
                    ListHeaderFieldValues.Add(new CLS_FieldValues("Estatus", ((int)CFDIDiarioInfo.Estatus).ToString(), ModEnums.FieldType.Numeric));
                    ListHeaderFieldValues.Add(new CLS_FieldValues("IdSolicitud", CFDIDiarioInfo.IdSolicitud.ToString(), ModEnums.FieldType.Numeric));

                    return Functions.UpdateinBook(BookName, ListHeaderFieldValues, null, CFDIDiarioInfo.Id, ConnectionString);
                }
                else
                    throw new Exception("No se recibio parametro para agregar.");
            }
            catch (Exception ERROR)
            {
                throw new Exception(string.Format("UpdateBySolicitud: {0}", ERROR.Message));
            }
        }
        /// <summary>
        /// Creates a daily record without Cantidad or MasQuinientos. Until Update fills Cantidad,
        /// GetEntityObjectByRank and GetEntityObjectByRankType skip this row because they require
        /// Cantidad to be non-null, while GetEntityObjectByRankStatus still returns it when Estatus
        /// is above zero.
        /// </summary>
        public int InsertBySolicitud(CLS_SatCfdiDiarioInfo CFDIDiarioInfo)
        {
            try
            {
                if (CFDIDiarioInfo != null)
                {
                    List<CLS_FieldValues> ListHeaderFieldValues = new List<CLS_FieldValues>();
                    ListHeaderFieldValues.Add(new CLS_FieldValues("Fecha", CFDIDiarioInfo.Fecha.ToString(), ModEnums.FieldType.Date));
                    ListHeaderFieldValues.Add(new CLS_FieldValues("TipoComprobante", ((int)CFDIDiarioInfo.TipoComprobante).ToString(), ModEnums.FieldType.Numeric));
                    ListHeaderFieldValues.Add(new CLS_FieldValues("Estatus", ((int)CFDIDiarioInfo.Estatus).ToString(), ModEnums.FieldType.Numeric));
                    ListHeaderFieldValues.Add(new CLS_FieldValues("IdSolicitud", CFDIDiarioInfo.IdSolicitud.ToString(), ModEnums.FieldType.Numeric));

                    return Functions.InsertinBook(BookName, ListHeaderFieldValues, null, ConnectionString);
                }
                else
                    throw new Exception("No se recibio parametro para agregar.");
            }
            catch (Exception ERROR)
            {
                throw new Exception(string.Format("InsertBySolicitud: {0}", ERROR.Message));
            }
        }
        
        /// <summary>
        /// Returns the NUM_DOC of the first live row (NUM_DOC&gt;0) with the same date and type, or
        /// 0 when none matches. Callers can therefore treat 0 as "no record yet for that day and
        /// type".
        /// </summary>
        public int GetIdCFDIDiario(CLS_SatCfdiDiarioInfo DiarioInfo)
        {
            try
            {
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // The date is formatted as yyyy-MM-dd, so only the calendar day is compared.
                    // For example, Fecha 2024-03-05 14:00 with type Emitidos matches a row stored
                    // for 2024-03-05 with the integer value of Emitidos.
                    string QUERY = string.Format("SELECT NUM_DOC FROM {0} WHERE {1}='{2}' AND {3}={4} AND NUM_DOC>0", HeaderTableName, "Fecha", DiarioInfo.Fecha.ToString("yyyy-MM-dd"),"TipoComprobante",(int)DiarioInfo.TipoComprobante);
                    DataTable dt = SqlHelper.ExecuteDatatable(QUERY, this.ConnectionString);
                    if (dt != null && dt.Rows.Count > 0)
                        return int.Parse(dt.Rows[0][0].ToString());
                    else
                        return 0;
                }
                else
                    throw new Exception(string.Format("No encontré la tabla de encabezado del book [{0}].", BookName));
            }
            catch (Exception ERROR)
            {
                throw new Exception(string.Format("GetIdCFDIDiario: {0}", ERROR.Message));
            }
        }
        /// <summary>
        /// Loads one record by NUM_DOC. Unlike GetIdCFDIDiario, a missing row is an error: it
        /// throws "Datatable vacio", rewrapped as "GetEntityObjects: Datatable vacio".
        /// </summary>
        public CLS_SatCfdiDiarioInfo GetEntityObject(long Id)
        {
            try
            {
                if (!string.IsNullOrEmpty(this.HeaderTableName))
                {
                    string QUERY = string.Format("SELECT * FROM {0} WHERE NUM_DOC={1}", this.HeaderTableName, Id);
                    DataTable Datos = SqlHelper.ExecuteDatatable(QUERY, this.ConnectionString);

                    if (Datos != null && Datos.Rows.Count > 0)
                    {
                        // Delegates column mapping to the DataRow overload so both lookups build
                        // the entity the same way.
                        return GetEntityObject(Datos.Rows[0]);
                    }
                    else
                        throw new Exception("Datatable vacio");
                }
                else
                    throw new Exception(string.Format("No encontré la tabla de encabezado del book [{0}].", BookName));
            }
            catch (Exception ERROR)
            {
                throw new Exception(string.Format("GetEntityObjects: {0}", ERROR.Message));
            }
        }

        /// <summary>
        /// Returns every live record whose date lies in the inclusive range [InitialDate,
        /// FinalDate], both sides compared as yyyy-MM-dd, and whose Cantidad is set. An empty
        /// result gives an empty list, not an exception.
        /// </summary>
        public List<CLS_SatCfdiDiarioInfo> GetEntityObjectByRank(DateTime InitialDate, DateTime FinalDate)
        {
            try
            {
                List<CLS_SatCfdiDiarioInfo> ListaCFDIDiarioInfo = new List<CLS_SatCfdiDiarioInfo>();
                if (!string.IsNullOrEmpty(this.HeaderTableName))
                {
                    // The same column placeholder {1} is used for both bounds. The "Cantidad is
                    // not null" filter drops rows made by InsertBySolicitud that have not yet
                    // received a count.
                    string QUERY = string.Format("SELECT * FROM {0} WHERE {1}>='{2}' AND {1}<='{3}' AND NUM_DOC>0 AND {4} is not null", this.HeaderTableName, "Fecha", InitialDate.ToString("yyyy-MM-dd"), FinalDate.ToString("yyyy-MM-dd"),"Cantidad");
                    DataTable Datos = SqlHelper.ExecuteDatatable(QUERY, this.ConnectionString);

                    if (Datos != null && Datos.Rows.Count > 0)
                    {
                        foreach (DataRow RENGLON in Datos.Rows)
                            ListaCFDIDiarioInfo.Add(GetEntityObject(RENGLON));
                    }
                    return ListaCFDIDiarioInfo;
                }
                else
                    throw new Exception(string.Format("No encontré la tabla de encabezado del book [{0}].", BookName));
            }
            catch (Exception ERROR)
            {
                throw new Exception(string.Format("GetEntityObjectByRank: {0}", ERROR.Message));
            }
        }
        /// <summary>
        /// Same date range as GetEntityObjectByRank, but limited to one voucher type with Estatus
        /// greater than zero. There is no Cantidad filter, so rows without a count can appear here.
        /// </summary>
        public List<CLS_SatCfdiDiarioInfo> GetEntityObjectByRankStatus(DateTime InitialDate, DateTime FinalDate, int Tipo)
        {
            try
            {
                List<CLS_SatCfdiDiarioInfo> ListaCFDIDiarioInfo = new List<CLS_SatCfdiDiarioInfo>();
                if (!string.IsNullOrEmpty(this.HeaderTableName))
                {
                    // Tipo is the integer value of the voucher type, compared to the stored enum
                    // integer.
                    string QUERY = string.Format("SELECT * FROM {0} WHERE {1}>='{2}' AND {1}<='{3}' AND {4}>0 AND {5}={6} AND NUM_DOC>0", this.HeaderTableName, "Fecha", InitialDate.ToString("yyyy-MM-dd"), FinalDate.ToString("yyyy-MM-dd"),"Estatus", "TipoComprobante", Tipo);
                    DataTable Datos = SqlHelper.ExecuteDatatable(QUERY, this.ConnectionString);

                    if (Datos != null && Datos.Rows.Count > 0)
                    {
                        foreach (DataRow RENGLON in Datos.Rows)
                            ListaCFDIDiarioInfo.Add(GetEntityObject(RENGLON));
                    }
                    return ListaCFDIDiarioInfo;
                }
                else
                    throw new Exception(string.Format("No encontré la tabla de encabezado del book [{0}].", BookName));
            }
            catch (Exception ERROR)
            {
                throw new Exception(string.Format("GetEntityObjectByRank: {0}", ERROR.Message));
            }
        }
        /// <summary>
        /// Same as GetEntityObjectByRank, limited to one voucher type passed as its integer value.
        /// </summary>
        public List<CLS_SatCfdiDiarioInfo> GetEntityObjectByRankType(DateTime InitialDate, DateTime FinalDate, int Tipo)
        {
            try
            {
                List<CLS_SatCfdiDiarioInfo> ListaCFDIDiarioInfo = new List<CLS_SatCfdiDiarioInfo>();
                if (!string.IsNullOrEmpty(this.HeaderTableName))
                {
                    string QUERY = string.Format("SELECT * FROM {0} WHERE {1}>='{2}' AND {1}<='{3}' AND {4}={5} AND NUM_DOC>0 AND {6} is not null", this.HeaderTableName, "Fecha", InitialDate.ToString("yyyy-MM-dd"), FinalDate.ToString("yyyy-MM-dd"), "TipoComprobante", Tipo,"Cantidad");
                    DataTable Datos = SqlHelper.ExecuteDatatable(QUERY, this.ConnectionString);

                    if (Datos != null && Datos.Rows.Count > 0)
                    {
                        foreach (DataRow RENGLON in Datos.Rows)
                            ListaCFDIDiarioInfo.Add(GetEntityObject(RENGLON));
                    }
                    return ListaCFDIDiarioInfo;
                }
                else
                    throw new Exception(string.Format("No encontré la tabla de encabezado del book [{0}].", BookName));
            }
            catch (Exception ERROR)
            {
                throw new Exception(string.Format("GetEntityObjectByRank: {0}", ERROR.Message));
            }
        }

        /// <summary>
        /// Maps one header row to an entity. Optional columns keep the entity's defaults when their
        /// text is empty. A null row throws.
        /// </summary>
        public CLS_SatCfdiDiarioInfo GetEntityObject(DataRow Row)
        {
            try
            {
                if (Row != null)
                {
                    CLS_SatCfdiDiarioInfo CFDIDiarioInfo = new CLS_SatCfdiDiarioInfo();

                    // NUM_DOC becomes Id, which Update and UpdateBySolicitud later use to target
                    // the row.
                    if (Row["NUM_DOC"] != null)
                        CFDIDiarioInfo.Id = int.Parse(Row["NUM_DOC"].ToString());
                    if (Row["Fecha"] != null)
                        CFDIDiarioInfo.Fecha = DateTime.Parse(Row["Fecha"].ToString());
                    if (Row["TipoComprobante"] != null)
                        CFDIDiarioInfo.TipoComprobante = (CLS_SatCfdiDiarioInfo.Tipo)Enum.Parse(typeof(CLS_SatCfdiDiarioInfo.Tipo), Row["TipoComprobante"].ToString());
                    // Cantidad and MasQuinientos are read only when their text is non-empty, so
                    // rows inserted by InsertBySolicitud keep the entity defaults for these two
                    // fields.
                    if (Row["Cantidad"].ToString() != "")
                        CFDIDiarioInfo.Cantidad = int.Parse(Row["Cantidad"].ToString());
                    if (Row["MasQuinientos"].ToString() != "")
                        CFDIDiarioInfo.MasQuinientos = Convert.ToBoolean(Row["MasQuinientos"].ToString());
                    if (Row["Estatus"] != null)
                        if (Row["Estatus"].ToString() != "")
                            CFDIDiarioInfo.Estatus = (CLS_SatCfdiDiarioInfo.TEstatus)Enum.Parse(typeof(CLS_SatCfdiDiarioInfo.TEstatus), Row["Estatus"].ToString());
                    if (Row["IdSolicitud"] != null)
                        if (Row["IdSolicitud"].ToString() != "")
                            CFDIDiarioInfo.IdSolicitud = int.Parse(Row["IdSolicitud"].ToString());
                    // Actualizado is derived, not stored: a non-blank FHA_CAMBIO (change timestamp
                    // column) marks the record as changed after creation. GetData uses this flag
                    // to fill Diario.Actualizado.
                    if (Row["FHA_CAMBIO"] != null && !string.IsNullOrEmpty(Row["FHA_CAMBIO"].ToString().Trim()))
                    {
                        CFDIDiarioInfo.Actualizado = true;
                    }
                    else
                        CFDIDiarioInfo.Actualizado = false;

                    return CFDIDiarioInfo;
                }
                else
                    throw new Exception("No se recibio renglon para iniciar objeto");
            }
            catch (Exception ERROR)
            {
                throw new Exception(string.Format("GetEntityObjects: {0}", ERROR.Message));
            }
        }
        #endregion

        /// <summary>
        /// Builds the day-by-day comparison for one month (mes 1–12) or a whole year (mes 0) and
        /// applies the standard recommendation rules.
        /// </summary>
        public DataSet GetRelacionCFDI(int mes, int anio,CLS_BackgroundCallBack CallBack)
        {
            try
            {
                List<Diario> _Datos;
                
            
                // GetData fires progress events on CallBack, so CallBack must be non-null.
                _Datos = GetData(mes, anio, CallBack);

                /*RECOMENDACIONES*/
                return generarRecomendaciones(_Datos);
            }
            catch (Exception ERROR)
            {
                throw new Exception(string.Format("GetRelacionCFDI: {0}", ERROR.Message));
            }
        }

        /// <summary>
        /// Same comparison across whole calendar years from anioinicio to aniofin inclusive, using
        /// the standard rules.
        /// </summary>
        public DataSet GetRelacionCFDIMultiEmp(int anioinicio, int aniofin, CLS_BackgroundCallBack CallBack)
        {
            try
            {
                List<Diario> _Datos;


                _Datos = GetDataMultiEmp(anioinicio, aniofin, CallBack);

                /*RECOMENDACIONES*/
                return generarRecomendaciones(_Datos);
            }
            catch (Exception ERROR)
            {
                throw new Exception(string.Format("GetRelacionCFDIMultiEmp: {0}", ERROR.Message));
            }
        }

        
        /// <summary>
        /// Same data as GetRelacionCFDI, judged with the web-service rule set in
        /// generarRecomendacionesWS. Its error label reads "GetRelacionCFDI", not the WS name.
        /// </summary>
        public DataSet GetRelacionCFDIWS(int mes, int anio, CLS_BackgroundCallBack CallBack)
        {
            try
            {
                List<Diario> _Datos;


                _Datos = GetData(mes, anio, CallBack);

                /*RECOMENDACIONES*/
                return generarRecomendacionesWS(_Datos);
            }
            catch (Exception ERROR)
            {
                throw new Exception(string.Format("GetRelacionCFDI: {0}", ERROR.Message));
            }
        }

        /// <summary>
        /// Builds the list of Diario entries for one month or, when mes is 0, for the whole year.
        /// It creates one entry per day first, so later lookups by date always find a slot for
        /// dates in range. It then copies stored daily records and adds gMaestrasat counts per day.
        /// </summary>
        public List<Diario> GetData(int mes, int anio, CLS_BackgroundCallBack CallBack)
        {
            List<Diario> _Datos;
            try
            {
                DateTime _fecha;
                CLS_SatCfdiDiario_BAL DiarioBAL;
                List<CLS_SatCfdiDiarioInfo> ListaDiarioInfo;
                CLS_CompaniaBAL CompBAL;
                CLS_CompaniaInfo CompInfo;
                string QUERY, QUERY2;
               
                DataTable dt;
                int cantidad;
                int cantidaddias;

                _Datos = new List<Diario>();

                // Example: mes 2, anio 2024 gives _fecha 2024-02-01 and 29 days. Mes 0 sums the
                // twelve month lengths, giving 366 days for 2024 starting on 2024-01-01.
                if (mes != 0)
                {
                    _fecha = new DateTime(anio, mes, 1);
                    cantidaddias = DateTime.DaysInMonth(anio, mes);
                }
                else
                {
                    cantidaddias = 0;
                    _fecha = new DateTime(anio, 1, 1);
                    for (int i=1;i<=12;i++)                    
                    cantidaddias += DateTime.DaysInMonth(anio,i);
                }
                // Every entry is at midnight because it is built from a date-only DateTime plus
                // whole days. The Find calls below match on exact DateTime equality, so the values
                // they search for must also be at midnight.
                for (int i = 0; i < cantidaddias; i++)
                {
                    _Datos.Add(new Diario(_fecha));
                    _fecha = _fecha.AddDays(1);
                }

                // The "SHOWSPLASH" step updates the caller's progress display before each of the
                // two data phases.
                CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWSPLASH", MssgGral = "CFDI SAT", MssgDet = "Consultando en base al cfdi diario." });
                DiarioBAL = new CLS_SatCfdiDiario_BAL();
                // The stored records are read through the business layer with the same date range
                // as the list. Only rows with Cantidad set come back.
                if (mes!=0)
                    ListaDiarioInfo = DiarioBAL.GetEntityObjectByRank(new DateTime(anio, mes, 1), new DateTime(anio, mes, DateTime.DaysInMonth(anio, mes)));
                else
                    ListaDiarioInfo = DiarioBAL.GetEntityObjectByRank(new DateTime(anio, 1, 1), new DateTime(anio, 12, 31));
                foreach (CLS_SatCfdiDiarioInfo item in ListaDiarioInfo)
                {
                    // Each stored record fills the count for its own side. The three flags are
                    // merged by side: if the day already holds the other side, the flag becomes
                    // Ambos, otherwise it becomes this side. Example: a Recibidos record then an
                    // Emitidos record for the same day turns AnalisisExecutado from Ninguno to
                    // Recibidos to Ambos.
                    if (item.TipoComprobante == CLS_SatCfdiDiarioInfo.Tipo.Emitidos)
                    {
                        _Datos.Find(x => x.Fecha == item.Fecha).CantidadEmitidosSAT = item.Cantidad;
                        if (item.MasQuinientos)
                        {
                            _Datos.Find(x => x.Fecha == item.Fecha).MasQuinientos = _Datos.Find(x => x.Fecha == item.Fecha).MasQuinientos == Diario.TiposComprobante.Recibidos ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Emitidos;
                        }
                        if (item.Actualizado)
                        {
                            _Datos.Find(x => x.Fecha == item.Fecha).Actualizado = _Datos.Find(x => x.Fecha == item.Fecha).Actualizado == Diario.TiposComprobante.Recibidos ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Emitidos;
                        }
                        // AnalisisExecutado is set for every stored record, whatever its count or
                        // flags, so it records which sides have a daily record at all.
                        _Datos.Find(x => x.Fecha == item.Fecha).AnalisisExecutado = _Datos.Find(x => x.Fecha == item.Fecha).AnalisisExecutado == Diario.TiposComprobante.Recibidos ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Emitidos;
                    }
                    else
                    {
                        _Datos.Find(x => x.Fecha == item.Fecha).CantidadRecibidoSAT = item.Cantidad;
                        if (item.MasQuinientos)
                        {
                            _Datos.Find(x => x.Fecha == item.Fecha).MasQuinientos = _Datos.Find(x => x.Fecha == item.Fecha).MasQuinientos == Diario.TiposComprobante.Emitidos ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Recibidos;
                        }
                        if (item.Actualizado)
                        {
                            _Datos.Find(x => x.Fecha == item.Fecha).Actualizado = _Datos.Find(x => x.Fecha == item.Fecha).Actualizado == Diario.TiposComprobante.Emitidos ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Recibidos;
                        }
                        _Datos.Find(x => x.Fecha == item.Fecha).AnalisisExecutado = _Datos.Find(x => x.Fecha == item.Fecha).AnalisisExecutado == Diario.TiposComprobante.Emitidos ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Recibidos;
                    }
                }

                // The company RFC from CLS_CompaniaBAL decides which gMaestrasat vouchers count as
                // emitted or received. Without company data the method stops here.
                CompBAL = new CLS_CompaniaBAL();
                CompInfo = CompBAL.GetCompaniaInfo();

                if (CompInfo == null)
                    throw new Exception("Falta configurar los datos de la empresa");

                CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWSPLASH", MssgGral = "CFDI en el sistema.", MssgDet = "Consultando los CFDI ya en el sistema." });

                
                // Both queries count distinct days of FechaFacturacionSAT for live rows with a
                // 36-character UUIDSAT. QUERY counts vouchers whose issuer is the company. QUERY2
                // counts those received by the company and issued by someone else, so a
                // self-issued voucher is counted only once, as emitted.
                if (mes!=0)
                {
                   // The month range ends on DaysInMonth, for example 29 for February 2024. Quotes
                   // in the RFC are doubled before being placed in the literal.
                   QUERY =string.Format("select Convert(date,FechaFacturacionSAT) as Fecha, "+
				    "count(num_doc) as cantidad "+
				    "from gMaestrasat "+
				    "where NUM_DOC>0 "+
				    "and (Convert(date,FechaFacturacionSAT)) "+
				    "between '{0}-{1}-01' and '{0}-{1}-{2}' "+
				    "and LEN(UUIDSAT) = 36 "+
				    "AND ltrim(rtrim(RFCEmisorSAT)) = '{3}' "+
				    "group by (Convert(date,FechaFacturacionSAT)) "+
				    "order by fecha", anio, mes, DateTime.DaysInMonth(anio, mes), CompInfo.Rfc.Trim().Replace("'", "''"));
                    QUERY2 = string.Format("select Convert(date,FechaFacturacionSAT) as Fecha, "+
				    "count(num_doc) as cantidad "+
				    "from gMaestrasat "+
				    "where NUM_DOC>0 "+
				    "and (Convert(date,FechaFacturacionSAT)) "+
				    "between '{0}-{1}-01' and '{0}-{1}-{2}' "+
				    "and LEN(UUIDSAT) = 36 "+
				    "AND ltrim(rtrim(RFCReceptorSAT)) = '{3}' "+
				    "and ltrim(rtrim(RFCEmisorSAT)) <> '{3}' "+
				    "group by (Convert(date,FechaFacturacionSAT)) "+
				    "order by fecha", anio, mes, DateTime.DaysInMonth(anio, mes), CompInfo.Rfc.Replace("'", "''"));
                }
                else
                {
                   QUERY =string.Format("select Convert(date,FechaFacturacionSAT) as Fecha, "+
				    "count(num_doc) as cantidad "+
				    "from gMaestrasat "+
				    "where NUM_DOC>0 "+
				    "and (Convert(date,FechaFacturacionSAT)) "+
				    "between '{0}-01-01' and '{0}-12-31' "+
				    "and LEN(UUIDSAT) = 36 "+
				    "AND ltrim(rtrim(RFCEmisorSAT)) = ltrim(rtrim('{1}')) "+
				    "group by (Convert(date,FechaFacturacionSAT)) "+
				    "order by fecha", anio, CompInfo.Rfc.Replace("'", "''"));
                    QUERY2 = string.Format("select Convert(date,FechaFacturacionSAT) as Fecha, "+
				    "count(num_doc) as cantidad "+
				    "from gMaestrasat "+
				    "where NUM_DOC>0 "+
				    "and (Convert(date,FechaFacturacionSAT)) "+
				    "between '{0}-01-01' and '{0}-12-31' "+
				    "and LEN(UUIDSAT) = 36 "+
				    "AND ltrim(rtrim(RFCReceptorSAT)) = '{1}' "+
				    "and ltrim(rtrim(RFCEmisorSAT)) <> '{1}' "+
				    "group by (Convert(date,FechaFacturacionSAT)) "+
				    "order by fecha", anio, CompInfo.Rfc.Trim().Replace("'", "''"));
                }
                // Each result row carries a date and a count. The date is matched to the prebuilt
                // day entry and its BD count is set. Days with no vouchers keep the 0 from the
                // Diario constructor.
                dt = SqlHelper.ExecuteDatatable(QUERY, CONFIG.SystemConnectionString);
                foreach (DataRow item in dt.Rows)
                {
                    _fecha = Convert.ToDateTime(item["Fecha"]);
                    cantidad = Convert.ToInt32(item["cantidad"]);

                    _Datos.Find(x => x.Fecha == _fecha).CantidadEmitidosBD = cantidad;
                }
                
                dt = SqlHelper.ExecuteDatatable(QUERY2, CONFIG.SystemConnectionString);
                foreach (DataRow item in dt.Rows)
                {
                    _fecha = Convert.ToDateTime(item["Fecha"]);
                    cantidad = Convert.ToInt32(item["cantidad"]);

                    _Datos.Find(x => x.Fecha == _fecha).CantidadRecibidosBD = cantidad;
                }

                
               
                
            }
            catch (Exception ERROR)
            {
                // The new exception's text is the inner exception's stack trace, prefixed with
                // "Consultar:".
                throw new Exception(string.Format("Consultar: {0}", ERROR.StackTrace));
            }
            return _Datos;
        }
        
        /// <summary>
        /// Multi-year version of GetData. It builds one Diario for each day from January 1 of
        /// anioinicio to December 31 of aniofin and fills it from the same two sources with the
        /// same merge rules.
        /// </summary>
        public List<Diario> GetDataMultiEmp(int anioinicio, int aniofin, CLS_BackgroundCallBack CallBack)
        {
            List<Diario> _Datos;
            try
            {
                DateTime _fecha;
                CLS_SatCfdiDiario_BAL DiarioBAL;
                List<CLS_SatCfdiDiarioInfo> ListaDiarioInfo;
                CLS_CompaniaBAL CompBAL;
                CLS_CompaniaInfo CompInfo;
                string QUERY, QUERY2;
                

                int anios;
                int cantidad;
                int cantidaddias;
                DataTable dt;
                _Datos = new List<Diario>();
                
                anios = 1;
                cantidaddias = 0;
                _fecha = new DateTime(anioinicio, 1, 1);

                // Years are counted inclusively. Example: 2022 to 2023 gives anios 2, and the loop
                // below adds 365 + 365 = 730 days. If aniofin is before anioinicio, anios is 0 or
                // less and no day entries are built.
                anios += aniofin - anioinicio;
               
                for (int j = 1; j <= anios; j++)                    
                    for (int i = 1; i <= 12; i++)
                        cantidaddias += DateTime.DaysInMonth(anioinicio + j - 1, i);
                
                for (int i = 0; i < cantidaddias; i++)
                {
                    _Datos.Add(new Diario(_fecha));
                    _fecha = _fecha.AddDays(1);
                }

                CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWSPLASH", MssgGral = "CFDI SAT", MssgDet = "Consultando en base al cfdi diario." });
                DiarioBAL = new CLS_SatCfdiDiario_BAL();

                // One range read covers all years, from January 1 of anioinicio to December 31 of
                // aniofin.
                ListaDiarioInfo = DiarioBAL.GetEntityObjectByRank(new DateTime(anioinicio, 1, 1), new DateTime(aniofin, 12, 31));
                foreach (CLS_SatCfdiDiarioInfo item in ListaDiarioInfo)
                {
                    // Same per-side merge as GetData: each record sets its side's SAT count, and
                    // the flags become Ambos once both sides are present for the day.
                    if (item.TipoComprobante == CLS_SatCfdiDiarioInfo.Tipo.Emitidos)
                    {
                        _Datos.Find(x => x.Fecha == item.Fecha).CantidadEmitidosSAT = item.Cantidad;
                        if (item.MasQuinientos)
                        {
                            _Datos.Find(x => x.Fecha == item.Fecha).MasQuinientos = _Datos.Find(x => x.Fecha == item.Fecha).MasQuinientos == Diario.TiposComprobante.Recibidos ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Emitidos;
                        }
                        if (item.Actualizado)
                        {
                            _Datos.Find(x => x.Fecha == item.Fecha).Actualizado = _Datos.Find(x => x.Fecha == item.Fecha).Actualizado == Diario.TiposComprobante.Recibidos ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Emitidos;
                        }
                        _Datos.Find(x => x.Fecha == item.Fecha).AnalisisExecutado = _Datos.Find(x => x.Fecha == item.Fecha).AnalisisExecutado == Diario.TiposComprobante.Recibidos ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Emitidos;
                    }
                    else
                    {
                        _Datos.Find(x => x.Fecha == item.Fecha).CantidadRecibidoSAT = item.Cantidad;
                        if (item.MasQuinientos)
                        {
                            _Datos.Find(x => x.Fecha == item.Fecha).MasQuinientos = _Datos.Find(x => x.Fecha == item.Fecha).MasQuinientos == Diario.TiposComprobante.Emitidos ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Recibidos;
                        }
                        if (item.Actualizado)
                        {
                            _Datos.Find(x => x.Fecha == item.Fecha).Actualizado = _Datos.Find(x => x.Fecha == item.Fecha).Actualizado == Diario.TiposComprobante.Emitidos ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Recibidos;
                        }
                        _Datos.Find(x => x.Fecha == item.Fecha).AnalisisExecutado = _Datos.Find(x => x.Fecha == item.Fecha).AnalisisExecutado == Diario.TiposComprobante.Emitidos ? Diario.TiposComprobante.Ambos : Diario.TiposComprobante.Recibidos;
                    }
                }

                CompBAL = new CLS_CompaniaBAL();
                CompInfo = CompBAL.GetCompaniaInfo();

                if (CompInfo == null)
                    throw new Exception("Falta configurar los datos de la empresa");

                CallBack.FireEvent(new CLS_BackgroundResponseInfo() { StepCustom = "SHOWSPLASH", MssgGral = "CFDI en el sistema.", MssgDet = "Consultando los CFDI ya en el sistema." });

                

                // Same emitted/received split as GetData, over whole years. The emitter query
                // trims the RFC inside SQL, while the receiver query trims it in C# before
                // formatting.
                QUERY = string.Format("select Convert(date,FechaFacturacionSAT) as Fecha, count(num_doc) as cantidad " +
                                            "from gMaestrasat " +
                                            "where NUM_DOC>0 " +
                                            "and (Convert(date,FechaFacturacionSAT)) between '{0}-01-01' and '{1}-12-31' " +
                                            "and LEN(UUIDSAT) = 36 " +
                                            "AND ltrim(rtrim(RFCEmisorSAT)) = ltrim(rtrim('{2}')) " +
                                            "group by (Convert(date,FechaFacturacionSAT)) " +
                                            "order by fecha",anioinicio,aniofin,CompInfo.Rfc.Replace("'", "''"));
                QUERY2 = string.Format("select Convert(date,FechaFacturacionSAT) as Fecha, count(num_doc) as cantidad " +
                                            "from gMaestrasat " +
                                            "where NUM_DOC>0 " +
                                            "and (Convert(date,FechaFacturacionSAT)) between '{0}-01-01' and '{1}-12-31' " +
                                            "and LEN(UUIDSAT) = 36 " +
                                            "AND ltrim(rtrim(RFCReceptorSAT)) = '{2}' " +
                                            "and ltrim(rtrim(RFCEmisorSAT)) <> '{2}' " +
                                            "group by (Convert(date,FechaFacturacionSAT)) " +
                                            "order by fecha",anioinicio,aniofin, CompInfo.Rfc.Trim().Replace("'", "''"));
                

                // Counts are placed by exact date match on the prebuilt entries.
                dt = SqlHelper.ExecuteDatatable(QUERY, CONFIG.SystemConnectionString);
                foreach (DataRow item in dt.Rows)
                {
                    _fecha = Convert.ToDateTime(item["Fecha"]);
                    cantidad = Convert.ToInt32(item["cantidad"]);

                    _Datos.Find(x => x.Fecha == _fecha).CantidadEmitidosBD = cantidad;
                }

                dt = SqlHelper.ExecuteDatatable(QUERY2, CONFIG.SystemConnectionString);
                foreach (DataRow item in dt.Rows)
                {
                    _fecha = Convert.ToDateTime(item["Fecha"]);
                    cantidad = Convert.ToInt32(item["cantidad"]);

                    _Datos.Find(x => x.Fecha == _fecha).CantidadRecibidosBD = cantidad;
                }
            }
            catch (Exception ERROR)
            {
                // As in GetData, the wrapped text carries the inner exception's stack trace.
                throw new Exception(string.Format("ConsultarMultiEmp: {0}", ERROR.StackTrace));
            }
            return _Datos;
        }

        /// <summary>
        /// Produces a DataSet with a summary table (one row per day with combined SAT and BD
        /// totals, month, message and status) and a detail table (per-side counts and the flag
        /// text), related by Fecha. Status is 1 only when the message is "OK".
        /// </summary>
        private DataSet generarRecomendaciones(List<Diario> _Datos)
        {
            try
            {
                DataTable dt,dtd;
                dt = new System.Data.DataTable();
                DataRow row, row1;
                dt.Columns.Add("Fecha", typeof(DateTime));
                dt.Columns.Add("SAT", typeof(int));
                dt.Columns.Add("BD", typeof(int));
                dt.Columns.Add("Status", typeof(int));
                dt.Columns.Add("Mes", typeof(string));
                dt.Columns.Add("Msj", typeof(string));
                dtd = new System.Data.DataTable();
                dtd.Columns.Add("Fecha", typeof(DateTime));
                dtd.Columns.Add("EmitidoSAT", typeof(int));
                dtd.Columns.Add("RecibidoSAT", typeof(int));
                dtd.Columns.Add("EmitidosBD", typeof(int));
                dtd.Columns.Add("RecibidosBD", typeof(int));
                // Msj5 has no explicit type, so it is created as a string column.
                dtd.Columns.Add("Msj5");
                dtd.Columns.Add("+500", typeof(short));
                foreach (Diario _Dato in _Datos)
                {
                    row = dt.NewRow();
                    row1 = dtd.NewRow();
                    row1["Fecha"] = _Dato.Fecha;
                    row1["EmitidoSAT"] = _Dato.CantidadEmitidosSAT;
                    row1["RecibidoSAT"] = _Dato.CantidadRecibidoSAT;
                    row1["EmitidosBD"] = _Dato.CantidadEmitidosBD;
                    row1["RecibidosBD"] = _Dato.CantidadRecibidosBD;
                    // The nested conditional picks one of four texts from MasQuinientos: empty for
                    // Ninguno, emitted-only, received-only, or both sides.
                    row1["Msj5"] = _Dato.MasQuinientos == Diario.TiposComprobante.Ninguno ? "" : _Dato.MasQuinientos == Diario.TiposComprobante.Emitidos ? "Análisis de Emitidos supero más de 500 comprobantes en un segundo." : _Dato.MasQuinientos == Diario.TiposComprobante.Recibidos ? "Análisis de Recibidos supero más de 500 comprobantes en un segundo." : "Análisis de Emitidos y Recibidos superaron más de 500 comprobantes en un segundo.";
                    // The enum value 0–3 is stored in a short column. Ambos (3) equals Emitidos
                    // (1) plus Recibidos (2).
                    row1["+500"] = (int)_Dato.MasQuinientos;
                    dtd.Rows.Add(row1);
                    int SAT, BD;
                    // SAT and BD are sums over both sides, so equal totals can hide opposite
                    // per-side differences. Only the first rule relies on equality, and it also
                    // requires both sides to have been analysed.
                    SAT = _Dato.CantidadEmitidosSAT + _Dato.CantidadRecibidoSAT;
                    BD = _Dato.CantidadEmitidosBD + _Dato.CantidadRecibidosBD;
                    row["Fecha"] = _Dato.Fecha;
                    row["SAT"] = SAT;
                    row["BD"] = BD;
                    row["Mes"] = _Dato.Fecha.ToString("MM");
                    // In C# && binds tighter than ||, so the next condition means: analysis is not
                    // Ambos, or (BD > SAT and no side over the 500 flag). Example: Analisis
                    // Emitidos with SAT 10 and BD 10 is not OK and goes to that branch.
                    if (SAT == BD && _Dato.AnalisisExecutado == Diario.TiposComprobante.Ambos)
                    {
                        row["Msj"] = "OK";
                    }
                    else if (_Dato.AnalisisExecutado != Diario.TiposComprobante.Ambos || BD > SAT && _Dato.MasQuinientos == Diario.TiposComprobante.Ninguno)
                    {
                        // Within that branch, a day with no daily record at all, or with BD above
                        // SAT on both sides, gets the general message. Otherwise the emitted side
                        // is checked, then the received side. When none of the three matches, Msj
                        // stays DBNull and Status becomes 0.
                        if (_Dato.AnalisisExecutado == Diario.TiposComprobante.Ninguno || _Dato.CantidadEmitidosSAT < _Dato.CantidadEmitidosBD && _Dato.CantidadRecibidoSAT < _Dato.CantidadRecibidosBD)
                        {
                            row["Msj"] = "Analizar por Metadatos";
                        }
                        else if(!(_Dato.AnalisisExecutado == Diario.TiposComprobante.Emitidos || _Dato.AnalisisExecutado == Diario.TiposComprobante.Ambos) || _Dato.Actualizado != Diario.TiposComprobante.Emitidos && _Dato.Actualizado != Diario.TiposComprobante.Ambos && _Dato.CantidadEmitidosSAT < _Dato.CantidadEmitidosBD)
                        {
                            row["Msj"] = "Analizar por Metadatos [E]";
                        }
                        else if (_Dato.AnalisisExecutado != Diario.TiposComprobante.Recibidos || _Dato.CantidadRecibidoSAT < _Dato.CantidadRecibidosBD)
                        {
                            row["Msj"] = "Analizar por Metadatos [R]";
                        }
                    }
                    else if (BD > SAT && _Dato.MasQuinientos != Diario.TiposComprobante.Ninguno)
                    {
                        if (_Dato.CantidadEmitidosSAT != _Dato.CantidadEmitidosBD && _Dato.MasQuinientos != Diario.TiposComprobante.Recibidos)
                        {
                            row["Msj"] = "Metadatos[WS] [E]";
                        }
                        else if (_Dato.MasQuinientos != Diario.TiposComprobante.Emitidos && _Dato.CantidadRecibidoSAT != _Dato.CantidadRecibidosBD)
                        {
                            row["Msj"] = "Metadatos[WS] [R]";
                        }
                    }
                    else if (BD < SAT)
                    {
                        if (_Dato.CantidadEmitidosSAT > _Dato.CantidadEmitidosBD && _Dato.CantidadRecibidoSAT > _Dato.CantidadRecibidosBD && (_Dato.CantidadEmitidosSAT + _Dato.CantidadRecibidoSAT) < 2000)
                        {
                            row["Msj"] = "Descarga +500";
                        }
                        else if (_Dato.CantidadEmitidosSAT > _Dato.CantidadEmitidosBD)
                        {
                            row["Msj"] = _Dato.CantidadEmitidosSAT > 2000 ? "Descarga por WS [E]" : "Descarga +500 [E]";
                        }
                        else if (_Dato.CantidadRecibidoSAT > _Dato.CantidadRecibidosBD)
                        {
                            row["Msj"] = _Dato.CantidadRecibidoSAT > 2000 ? "Descarga por WS [R]" : "Descarga +500 [R]";
                        }
                        // This rule then overrides the choice when both totals are non-zero and
                        // the gap is under 2000. In this branch BD is below SAT, so the result is
                        // "Descarga UUID". In the example, 1500 − 1300 = 200 gives "Descarga
                        // UUID".
                        if (SAT != 0 && BD != 0 && SAT - BD < 2000)
                            row["Msj"] = BD > SAT ? "Analizar por Metadatos" : "Descarga UUID";
                    }
                    // Any message other than "OK", including a missing one, gives Status 0.
                    row["Status"] = row["Msj"].ToString() == "OK" ? 1 : 0;
                    dt.Rows.Add(row);
                }
                DataSet ds = new DataSet();
                ds.Tables.Add(dt);
                ds.Tables.Add(dtd);
                // createConstraints is false, so the parent Fecha column is not forced to be
                // unique. This lets multi-year lists and any repeated dates load without a
                // constraint error.
                DataRelation dr = new DataRelation("Detalles", dt.Columns["Fecha"], dtd.Columns["Fecha"],false);
                ds.Relations.Add(dr);
                return ds;
            }
            catch (Exception ERROR)
            {
                throw new Exception(string.Format(ERROR.Message));
            }
        }
        /// <summary>
        /// Web-service variant. It builds the same two tables but fills the detail table only with
        /// counts, leaving Msj5 and +500 empty. Its rules are driven by zero counts and per-side
        /// gaps rather than by the 500 flag.
        /// </summary>
        private DataSet generarRecomendacionesWS(List<Diario> _Datos)
        {
            try
            {
                DataTable dt, dtd;
                dt = new System.Data.DataTable();
                DataRow row, row1;
                dt.Columns.Add("Fecha", typeof(DateTime));
                dt.Columns.Add("SAT", typeof(int));
                dt.Columns.Add("BD", typeof(int));
                dt.Columns.Add("Status", typeof(int));
                dt.Columns.Add("Mes", typeof(string));
                dt.Columns.Add("Msj", typeof(string));
                dtd = new System.Data.DataTable();
                dtd.Columns.Add("Fecha", typeof(DateTime));
                dtd.Columns.Add("EmitidoSAT", typeof(int));
                dtd.Columns.Add("RecibidoSAT", typeof(int));
                dtd.Columns.Add("EmitidosBD", typeof(int));
                dtd.Columns.Add("RecibidosBD", typeof(int));
                dtd.Columns.Add("Msj5");
                dtd.Columns.Add("+500", typeof(short));
                foreach (Diario _Dato in _Datos)
                {
                    row = dt.NewRow();
                    row1 = dtd.NewRow();
                    row1["Fecha"] = _Dato.Fecha;
                    row1["EmitidoSAT"] = _Dato.CantidadEmitidosSAT;
                    row1["RecibidoSAT"] = _Dato.CantidadRecibidoSAT;
                    row1["EmitidosBD"] = _Dato.CantidadEmitidosBD;
                    row1["RecibidosBD"] = _Dato.CantidadRecibidosBD;
                    dtd.Rows.Add(row1);
                    int SAT, BD;
                    SAT = _Dato.CantidadEmitidosSAT + _Dato.CantidadRecibidoSAT;
                    BD = _Dato.CantidadEmitidosBD + _Dato.CantidadRecibidosBD;
                    row["Fecha"] = _Dato.Fecha;
                    row["SAT"] = SAT;
                    row["BD"] = BD;
                    row["Mes"] = _Dato.Fecha.ToString("MM");
                    // OK only when totals match and both sides have a daily record, as in the
                    // standard rules.
                    if (SAT == BD && _Dato.AnalisisExecutado == Diario.TiposComprobante.Ambos)
                    {
                        row["Msj"] = "OK";
                    }
                    else if (!((int)_Dato.AnalisisExecutado != 0 && _Dato.CantidadEmitidosSAT != 0 && _Dato.CantidadRecibidoSAT != 0) || BD > SAT)
                    {                                                
                        // In that example, emitted SAT is 0 and Analisis is neither Emitidos nor
                        // Ambos, so the message is "Metadatos[WS] [E]". The second clause picks
                        // [E] when received SAT is non-zero and emitted SAT is below its BD count.
                        if (_Dato.CantidadEmitidosSAT == 0 && !(_Dato.AnalisisExecutado == Diario.TiposComprobante.Emitidos || _Dato.AnalisisExecutado == Diario.TiposComprobante.Ambos) || _Dato.CantidadRecibidoSAT != 0 && _Dato.CantidadEmitidosSAT < _Dato.CantidadEmitidosBD)
                        {
                            row["Msj"] = "Metadatos[WS] [E]";
                        }
                        else if (_Dato.CantidadRecibidoSAT == 0 || _Dato.CantidadEmitidosSAT != 0 && _Dato.CantidadRecibidoSAT < _Dato.CantidadRecibidosBD)
                        {
                            row["Msj"] = "Metadatos[WS] [R]";
                        }
                    }
                    else if (BD < SAT)
                    {
                        if (_Dato.CantidadEmitidosSAT > _Dato.CantidadEmitidosBD && _Dato.CantidadRecibidoSAT > _Dato.CantidadRecibidosBD && (_Dato.CantidadRecibidoSAT + _Dato.CantidadEmitidosSAT) < 2000)
                        {
                            row["Msj"] = "Descarga +500";
                        }
                        else if (_Dato.CantidadEmitidosSAT > _Dato.CantidadEmitidosBD)
                        {
                            row["Msj"] = _Dato.CantidadEmitidosSAT > 2000 ? "Descarga por WS [E]" : "Descarga +500 [E]";
                        }
                        else if (_Dato.CantidadRecibidoSAT > _Dato.CantidadRecibidosBD)
                        {
                            row["Msj"] = _Dato.CantidadRecibidoSAT > 2000 ? "Descarga por WS [R]" : "Descarga +500 [R]";
                        }
                        // When both totals are non-zero, a single side with a gap under 2000 is
                        // turned into a per-side UUID download. The emitted side is checked first.
                        // Example: emitted SAT 1200 vs BD 1000 gives "Descarga UUID [E]". If no
                        // side qualifies, the earlier message stays.
                        if (SAT != 0 && BD != 0)
                        {
                            if (_Dato.CantidadEmitidosSAT > _Dato.CantidadEmitidosBD && _Dato.CantidadEmitidosSAT - _Dato.CantidadEmitidosBD < 2000)
                                row["Msj"] = "Descarga UUID [E]";
                            else if(_Dato.CantidadRecibidoSAT > _Dato.CantidadRecibidosBD && _Dato.CantidadRecibidoSAT - _Dato.CantidadRecibidosBD < 2000)
                                row["Msj"] = "Descarga UUID [R]";
                        }
                    }
                    else
                    {
                        row["Msj"] = "OK";
                    }
                    row["Status"] = row["Msj"].ToString() == "OK" ? 1 : 0;
                    dt.Rows.Add(row);
                }
                DataSet ds = new DataSet();
                ds.Tables.Add(dt);
                ds.Tables.Add(dtd);
                // Same Fecha relation without constraints as in generarRecomendaciones.
                DataRelation dr = new DataRelation("Detalles", dt.Columns["Fecha"], dtd.Columns["Fecha"], false);
                ds.Relations.Add(dr);
                return ds;
            }
            catch (Exception ERROR)
            {
                throw new Exception(string.Format(ERROR.Message));
            }
        }


        /// <summary>
        /// Per-day accumulator shared by GetData, GetDataMultiEmp and both recommendation builders.
        /// It holds SAT and BD counts for each side, plus three side flags that are merged toward
        /// Ambos as records for each side arrive.
        /// </summary>
        public class Diario
        {
            /// <summary>
            /// Every count starts at 0 and every flag at Ninguno, so days with no data compare as 0
            /// against 0.
            /// </summary>
            public Diario(DateTime Fecha)
            {
                this.Fecha = Fecha;
                this.CantidadEmitidosSAT = 0;
                this.CantidadRecibidoSAT = 0;
                this.CantidadEmitidosBD = 0;
                this.CantidadRecibidosBD = 0;
                this.AnalisisExecutado = TiposComprobante.Ninguno;
                this.Actualizado = TiposComprobante.Ninguno;
                this.MasQuinientos = TiposComprobante.Ninguno;
            }
            /// <summary>
            /// Used as the lookup key in the Find calls and as the relation key in the DataSet, so
            /// it must be a date at midnight.
            /// </summary>
            public DateTime Fecha
            {
                get;
                set;
            }
            public int CantidadEmitidosSAT
            {
                get;
                set;
            }
            public int CantidadRecibidoSAT
            {
                get;
                set;
            }
            public int CantidadEmitidosBD
            {
                get;
                set;
            }
            public int CantidadRecibidosBD
            {
                get;
                set;
            }
            /// <summary>
            /// Which sides have a daily record for this day. Both recommendation builders require
            /// Ambos before a day can be OK through the first rule.
            /// </summary>
            public TiposComprobante AnalisisExecutado
            {
                get;
                set;
            }
            /// <summary>
            /// Which sides have a daily record whose FHA_CAMBIO is set. Only generarRecomendaciones
            /// reads it.
            /// </summary>
            public TiposComprobante Actualizado
            {
                get;
                set;
            }
            /// <summary>
            /// Which sides carry the 500 flag. It drives the Msj5 text, the +500 value and the WS
            /// metadata branch in generarRecomendaciones.
            /// </summary>
            public TiposComprobante MasQuinientos
            {
                get;
                set;
            }
            /// <summary>
            /// Ninguno 0, Emitidos 1, Recibidos 2, Ambos 3. The code merges sides with explicit
            /// comparisons, not bit operations, and the numeric value is written directly into the
            /// +500 column.
            /// </summary>
            public enum TiposComprobante
            {
                Ninguno = 0,
                Emitidos = 1,
                Recibidos = 2,
                Ambos = 3
            }
        }
    }
}
