/*
 * Reads and prunes the SAT log book. Each method asks a new CLS_MAESTRA for the header table
 * behind BookName ("gBitacoraSAT"), puts that table name into a SQL string, and runs the string
 * through SqlHelper with this DAL's ConnectionString. GetBitResults and GetMas500 return rows for
 * one month, or null when no header table is found. SpaceUsed reports the table's storage.
 * CountOldRegisters and CleanOldFromDate count or delete the rows whose event day falls on or
 * before a cutoff date. Every failure is rethrown as a base Exception that carries only the
 * original message.
 */
using System;
using System.Data;
using System.Linq;
using System.Data.SqlClient;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// Overrides BookName and FieldName so that this DAL resolves the SAT log book and the SAT
    /// field-name set, not the ones of its base class.
    /// </summary>
    public class CLS_Bitacora_DAL : LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_BitacoraDAL
    {
        /// <summary>
        /// One instance, created with the DAL and returned by FieldName on every read.
        /// </summary>
        private CLS_BitacoraSATFieldNames fielNames = new CLS_BitacoraSATFieldNames();

        /// <summary>
        /// Obtiene el nombre del libro para la bitácora.
        /// </summary>
        public override string BookName
        {
            get { return "gBitacoraSAT"; }
        }
        /// <summary>
        /// Obtiene los campos de tipo <see cref="CLS_Bitacora_DAL"/>.
        /// </summary>
        public override LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_BitacoraInfo.FieldNames FieldName
        {
            get { return fielNames; }
        }

        /// <summary>
        /// Duplica las comillas simples de un texto para usarlo dentro de una literal SQL.
        /// </summary>
        /// <param name="value">texto a escapar</param>
        /// <returns>texto escapado</returns>
        private static string EscapeSqlText(string value)
        {
            // A null value stays null. Otherwise each quote is doubled so the text stays inside
            // one SQL string literal: O'Hara becomes O''Hara.
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Obtiene los resultados encontrados en la bitacora.
        /// </summary>
        /// <param name="anio">año a consultar</param>
        /// <param name="mes">mes a consultar</param>
        /// <returns>datatable con resultados</returns>
        public DataTable GetBitResults(string anio, string mes)
        {
            try
            {
                // The header table is looked up on each call. A null or empty name skips the
                // query, and the method returns null at its end.
                CLS_MAESTRA dal = new CLS_MAESTRA();
                dal.ConnectionString = ConnectionString;
                string strTableBit = dal.GetHeaderTableName(BookName);
                if (string.IsNullOrEmpty(strTableBit) == false)
                {
                    // int.Parse turns mes and anio into numbers, so non-numeric input throws and
                    // the catch rethrows it. With mes "3" and anio "2024", @tab keeps the maximum
                    // MessageSat for each eventosat and origin whose eventosat matches
                    // '%/3/2024%'. Its day comes from the first 10 characters read in dd/mm/yyyy
                    // form (style 103). The calendar subquery adds spt_values numbers of type 'P'
                    // to the first day of the month while the result is still before the next
                    // month, which gives 31 rows for March. The left joins fill the EncontradosE
                    // and EncontradosR totals, or 0 when none match. The subqueries count
                    // gmaestrasat rows for that day: Clientes plus Recibos de Nómina are Emitidos,
                    // and Proveedores are Recibidos.
                    string sqlQuery = @"declare @month int, @year int
                                    declare @tab table (total numeric(10,0), fecha date, origensat varchar(50))
                                    set @month = " + int.Parse(mes) + @" 
                                    set @year = " + int.Parse(anio) + @" 

                                    insert into @tab
                                    SELECT MAX(MessageSat) as total
		                                    ,convert(date,left(eventosat,10),103) as fecha
		                                    ,origensat
                                    FROM " + strTableBit + @" 
                                    where eventosat like '%/' + cast(@month as varchar(10)) + '/' + cast(@year as varchar(10)) + '%'
                                    group by eventosat, origensat

                                    select A.fecha
		                                    ,isnull(B.total,0) as 'EncontradosE'
		                                    ,isnull(C.total,0) as 'EncontradosR'
		                                    ,(select count(*) from gmaestrasat where cast(fechafacturacionsat as date) = A.fecha and (origensat = 'Clientes' or origensat = 'Recibos de Nómina')) as Emitidos
		                                    ,(select count(*) from gmaestrasat where cast(fechafacturacionsat as date) = A.fecha and origensat = 'Proveedores') as Recibidos
                                    from
                                    (
                                    SELECT CAST(CAST(CAST(@year AS VARCHAR) + '-' + CAST(@Month AS VARCHAR) + '-01' AS DATETIME) + Number as date) as fecha
                                    FROM master..spt_values
                                    WHERE type = 'P' 
                                    AND (CAST(CAST(@year AS VARCHAR) + '-' + CAST(@Month AS VARCHAR) + '-01' AS DATETIME) + Number ) < DATEADD(mm,1,CAST(CAST(@year AS VARCHAR) + '-' + CAST(@Month AS VARCHAR) + '-01' AS DATETIME))
                                    ) A
                                    left join @tab B on B.fecha = A.fecha and B.origensat = 'EncontradosE'
                                    left join @tab C on C.fecha = A.fecha and C.origensat = 'EncontradosR'";

                    DataTable dt = SqlHelper.ExecuteDatatable(sqlQuery, ConnectionString, 0);

                    return dt;                    
                }
            }
            catch (Exception ex)
            {
                // Only the message is kept; the original exception type and stack trace are not
                // passed on.
                throw new Exception(ex.Message);
            }
            return null;
        }

        /// <summary>
        /// Lists the log rows of origin 'Mas500' for one month. Both rango and fecha come from
        /// messagesat, and fecha is its first 10 characters read as dd/mm/yyyy. Unlike
        /// GetBitResults, mes and anio are not parsed here. They are put in as text with quotes
        /// doubled, so "03" builds '%/03/2024%' and "3" builds '%/3/2024%'.
        /// </summary>
        public DataTable GetMas500(string anio, string mes)
        {
            try
            {
                CLS_MAESTRA dal = new CLS_MAESTRA();
                dal.ConnectionString = ConnectionString;
                string strTableBit = dal.GetHeaderTableName(BookName);
                if (string.IsNullOrEmpty(strTableBit) == false)
                {
                    string sqlQuery = @"select messagesat as rango
                                        ,convert(date,left(messagesat,10),103) as fecha
                                    from " + strTableBit + @" 
                                    where origensat = 'Mas500'
                                    and left(messagesat,10) like '%/" + EscapeSqlText(mes) + "/" + EscapeSqlText(anio) + "%' " + @"
                                    order by fecha";

                    DataTable dt = SqlHelper.ExecuteDatatable(sqlQuery, ConnectionString, 0);

                    return dt;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            // Reached only when the header table name is null or empty.
            return null;
        }

        /// <summary>
        /// Runs SQL Server's sp_spaceused on the header table. The result row reports that table's
        /// row count and its reserved, data, index and unused space. Unlike the month queries, this
        /// method does not check the looked-up name first.
        /// </summary>
        public DataTable SpaceUsed()
        {
            try
            {
                var dalMinetra = new CLS_MAESTRA();
                dalMinetra.ConnectionString = ConnectionString;
                var headerName = dalMinetra.GetHeaderTableName(BookName);

                var sql = string.Format("exec sp_spaceused N'{0}'", headerName);
                return SqlHelper.ExecuteDatatable(sql, ConnectionString, 3600);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("SpaceUsed: {0}", ex.Message));
            }
        }

        public int CountOldRegisters(DateTime date)
        {
            try
            {
                var dalMinetra = new CLS_MAESTRA();
                dalMinetra.ConnectionString = ConnectionString;
                var headerName = dalMinetra.GetHeaderTableName(BookName);

                // dateadd(DD, datediff(DD, 0, column), 0) cuts the event timestamp down to
                // midnight, so the <= test works by calendar day. For date 2024-01-31, events at
                // any hour of that day are counted.
                var sql = string.Format("select count(*) from {0} where dateadd(DD,datediff(DD,0,{1}),0) <= '{2}'",
                    headerName,
                    CLS_BitacoraSATFieldNames.FechaDeEventoSAT,
                    date.ToString("yyyy-MM-dd"));
                return (int)SqlHelper.ExecuteScalar(sql, ConnectionString, 3600);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CountOldRegisters: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Uses the same filter as CountOldRegisters. Calling that method first with the same date
        /// gives the number of rows this one deletes.
        /// </summary>
        public void CleanOldFromDate(DateTime date)
        {
            try
            {
                var dalMinetra = new CLS_MAESTRA();
                dalMinetra.ConnectionString = ConnectionString;
                var headerName = dalMinetra.GetHeaderTableName(BookName);

                var sql = string.Format("delete from {0} where dateadd(DD,datediff(DD,0,{1}),0) <= '{2}'",
                    headerName,
                    CLS_BitacoraSATFieldNames.FechaDeEventoSAT,
                    date.ToString("yyyy-MM-dd"));
                SqlHelper.ExecuteNonQuery(sql, ConnectionString, 3600);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CleanOldFromDate: {0}", ex.Message));
            }
        }
    }
}
