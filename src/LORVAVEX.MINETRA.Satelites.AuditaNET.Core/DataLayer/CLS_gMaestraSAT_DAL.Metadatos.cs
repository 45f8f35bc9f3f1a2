/*
 * Stores and reads records in a header table that CLS_MAESTRA resolves from a book name, and
 * builds SQL reports over gMaestraSAT and the gMaestra header table. Insert and update turn a
 * CLS_gMaestraInfo into an ordered list of CLS_FieldValues, each tagged String, Number or
 * DateTime. They hand that list to Functions.InsertinBook or UpdateinBook with BookName and
 * ConnectionString. Most methods first ask a CLS_MAESTRA built on this instance's ConnectionString
 * for the header table name, and skip their work when it is blank. Four methods also store that
 * name in the HeaderTableName member, so it holds whatever the last call resolved.
 */
#region  Librerias

using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;

#endregion

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    ///     Methods for handling logic for CLS_gMaestraSAT_DAL
    /// </summary>
    public partial class CLS_gMaestraSAT_DAL : CLS_gMaestraDAL
    {
        #region  Region Called methods MAESTRA

        /// <summary>
        /// Builds the same 14 field values as InsertMetadata and updates the row keyed by
        /// gMaestraInfo.ID. Returns whatever UpdateinBook returns, or 0 when the info is null or no
        /// header table name is found.
        /// </summary>
        public int UpdataMetadata(CLS_gMaestraInfo gMaestraInfo)
        {
            try
            {
                if (gMaestraInfo != null)
                {
                    //Generate List
                    var resul = new List<CLS_FieldValues>();

                    resul.Add(new CLS_FieldValues(FieldName.uuid, gMaestraInfo.uuid,
                        LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String));
                    resul.Add(new CLS_FieldValues(FieldName.RFCEmisor, gMaestraInfo.RFCEmisor,
                        LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String));
                    resul.Add(new CLS_FieldValues(FieldName.RazonSocialEmisor, gMaestraInfo.RazonSocialEmisor,
                        LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String));
                    resul.Add(new CLS_FieldValues(FieldName.RFCReceptor, gMaestraInfo.RFCReceptor,
                        LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String));
                    resul.Add(new CLS_FieldValues(FieldName.RazonSocialReceptor, gMaestraInfo.RazonSocialReceptor,
                        LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String));
                    // Año is sent as text but tagged Number, while Mes is passed through unchanged
                    // and tagged String; the book layer relies on these tags, so changing a tag
                    // changes how the value is written.
                    resul.Add(new CLS_FieldValues(FieldName.Año, gMaestraInfo.Año.ToString(),
                        LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Number));
                    resul.Add(new CLS_FieldValues(FieldName.Mes, gMaestraInfo.Mes,
                        LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String));
                    resul.Add(new CLS_FieldValues(FieldName.FechaTimbrado, gMaestraInfo.FechaTimbrado.ToString(),
                        LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.DateTime));
                    resul.Add(new CLS_FieldValues(FieldName.Total, gMaestraInfo.Total.ToString(),
                        LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Number));
                    resul.Add(new CLS_FieldValues(FieldName.AgrupacionId, gMaestraInfo.AgrupacionId.ToString(),
                        LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Number));
                    resul.Add(new CLS_FieldValues(FieldName.FechaFacturacion,
                        gMaestraInfo.FechaFacturacion.ToString(),
                        LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.DateTime));
                    resul.Add(new CLS_FieldValues(FieldName.TipoComprobante, gMaestraInfo.TipoComprobante.ToString(),
                        LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String));
                    resul.Add(new CLS_FieldValues(FieldName.Origen, gMaestraInfo.Origen.ToString(),
                        LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String));
                    // Anything other than true, including null if the property is nullable, is
                    // stored as "0".
                    resul.Add(new CLS_FieldValues(FieldName.Cancelado,
                        gMaestraInfo.Cancelado == true ? "1" : "0",
                        LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Number));

                    //Definimos el nombre de la tabla donde inserta
                    var cls_MAESTRA = new CLS_MAESTRA()
                    {
                        ConnectionString = ConnectionString
                    };
                    // The resolved name only gates the write; UpdateinBook receives BookName, not
                    // the table name itself.
                    HeaderTableName = cls_MAESTRA.GetHeaderTableName(BookName);

                    if (!string.IsNullOrWhiteSpace(HeaderTableName))
                        return Functions.UpdateinBook(BookName, resul, null, gMaestraInfo.ID, ConnectionString);
                }

                return 0;
            }
            catch (Exception ex)
            {
                // Callers get a plain Exception whose message is "UpdateMetadata: " followed by
                // the inner message; the inner exception object is not attached.
                throw new Exception(string.Format("UpdateMetadata: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Same mapping as UpdataMetadata, but it inserts a new row and passes no ID. Returns
        /// InsertinBook's result, or 0 when the info is null or the header table name is blank.
        /// </summary>
        public int InsertMetadata(CLS_gMaestraInfo gMaestraInfo)
        {
            try
            {
                if (gMaestraInfo != null)
                {
                    //Generate List
                    var resul = new List<CLS_FieldValues>();

                    resul.Add(new CLS_FieldValues(FieldName.uuid, gMaestraInfo.uuid,
                        LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String));
                    resul.Add(new CLS_FieldValues(FieldName.RFCEmisor, gMaestraInfo.RFCEmisor, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String));
                    resul.Add(new CLS_FieldValues(FieldName.RazonSocialEmisor, gMaestraInfo.RazonSocialEmisor,
                        LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String));
                    resul.Add(new CLS_FieldValues(FieldName.RFCReceptor, gMaestraInfo.RFCReceptor, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String));
                    resul.Add(new CLS_FieldValues(FieldName.RazonSocialReceptor, gMaestraInfo.RazonSocialReceptor,
                        LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String));
                    resul.Add(new CLS_FieldValues(FieldName.Año, gMaestraInfo.Año.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Number));
                    resul.Add(new CLS_FieldValues(FieldName.Mes, gMaestraInfo.Mes, LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String));
                    resul.Add(new CLS_FieldValues(FieldName.FechaTimbrado, gMaestraInfo.FechaTimbrado.ToString(),
                        LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.DateTime));
                    resul.Add(new CLS_FieldValues(FieldName.Total, gMaestraInfo.Total.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Number));
                    resul.Add(new CLS_FieldValues(FieldName.AgrupacionId, gMaestraInfo.AgrupacionId.ToString(),
                        LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Number));
                    resul.Add(new CLS_FieldValues(FieldName.FechaFacturacion,
                        gMaestraInfo.FechaFacturacion.ToString(),
                        LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.DateTime));
                    resul.Add(new CLS_FieldValues(FieldName.TipoComprobante, gMaestraInfo.TipoComprobante.ToString(),
                        LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String));
                    resul.Add(new CLS_FieldValues(FieldName.Origen, gMaestraInfo.Origen.ToString(), LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.String));
                    // Boolean flag kept as a 0/1 number, matching the update path so both write
                    // the same representation.
                    resul.Add(new CLS_FieldValues(FieldName.Cancelado, gMaestraInfo.Cancelado == true ? "1" : "0",
                        LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType.Number));

                    //Definimos el nombre de la tabla donde inserta
                    var cls_MAESTRA = new CLS_MAESTRA()
                    {
                        ConnectionString = ConnectionString
                    };
                    // Resolved fresh on each call and stored in the shared HeaderTableName member.
                    HeaderTableName = cls_MAESTRA.GetHeaderTableName(BookName);

                    // Whitespace-only names count as missing here; GetIDByUUID and GetEntityObject
                    // use IsNullOrEmpty instead.
                    if (!string.IsNullOrWhiteSpace(HeaderTableName))
                        return Functions.InsertinBook(BookName, resul, null, ConnectionString);
                }

                return 0;

            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("InsertMetadata: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Returns the Num_doc of the first row whose UUIDSAT equals UUID, or 0 when nothing
        /// matches or no header table exists. With no ORDER BY, the row chosen is not fixed when
        /// several match.
        /// </summary>
        public int GetIDByUUID(string UUID)
        {
            try
            {
                var cls_MAESTRA = new CLS_MAESTRA()
                {
                    ConnectionString = ConnectionString
                };
                // Uses a local variable, so unlike the other lookups this one leaves the
                // HeaderTableName member untouched.
                var HeaderTableName = cls_MAESTRA.GetHeaderTableName(BookName.ToString());

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // Single quotes in UUID are doubled, so AB'C is compared as 'AB''C'. A null
                    // UUID formats as an empty string, so the filter becomes UUIDSAT = ''.
                    var sql =
                        string.Format("SELECT {0} FROM {1} WHERE ({2} = '{3}') AND (NUM_DOC > 0)", "Num_doc",
                            HeaderTableName, "UUIDSAT", UUID?.Replace("'", "''"));
                    var dt = SqlHelper.ExecuteDatatable(sql, ConnectionString);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // The NUM_DOC > 0 filter keeps the value positive; int.Parse throws if the
                        // column text is not an integer, and that surfaces through the catch
                        // below.
                        return int.Parse(dt.Rows[0]["Num_Doc"].ToString());
                    }
                }

                return 0;
            }
            catch (Exception ex)
            {
                // Errors carry the prefix "GetEntityObjectsByUUID: ", which is the text to search
                // for in logs from this method.
                throw new Exception(string.Format("GetEntityObjectsByUUID: {0}", ex.Message));
            }
        }


        /// <summary>
        /// Delegates to the base lookup with a new CLS_gMaestraSATFieldNames and the caller's
        /// connection string, not this instance's ConnectionString. Returns the base result, null
        /// included.
        /// </summary>
        public CLS_gMaestraInfo GetEntityObjectsByUUID_Estatus(string UUID, string conn)
        {
            try
            {
                var info = base.GetEntityObjectsByUUID_Estatus(UUID, new CLS_gMaestraSATFieldNames(), conn);
                if (info != null)
                {
                    return info;
                }
                else
                {
                    return null;
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetEntityObjectsByUUID_Estatus: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Updates the status dates of the row whose num_doc is gMaestraInfo.ID. It does nothing
        /// when no header table name is found. gMaestraInfo is read only after that check, so a
        /// null argument fails only when a table exists, and the failure comes back as the wrapped
        /// exception.
        /// </summary>
        public void ActualizarFechaEstatusSAT(CLS_gMaestraInfo gMaestraInfo)
        {
            try
            {

                //Definimos el nombre de la tabla donde inserta
                var cls_MAESTRA = new CLS_MAESTRA()
                {
                    ConnectionString = ConnectionString
                };
                HeaderTableName = cls_MAESTRA.GetHeaderTableName(BookName);



                if (!string.IsNullOrWhiteSpace(HeaderTableName))
                {
                    // FechaCambioEstatusSAT is set to the server time only while it is null, so
                    // repeated calls keep the first change time. A FechaCancelacion in year 1, as
                    // a default date has, writes SQL null; other values are written quoted as
                    // yyyy-MM-dd H:mm:ss, with a 24-hour clock and no leading zero on the hour.
                    var query = string.Format("update {0} set {1} = case when {1} is null then {2} else {1} end, {3} = {4} where num_doc = {5}", HeaderTableName
                        , "FechaCambioEstatusSAT", "getDate()", "FechaCancelacionSAT",gMaestraInfo.FechaCancelacion.Year == 1 ? "null" : string.Format("'{0}'", gMaestraInfo.FechaCancelacion.ToString("yyyy-MM-dd H:mm:ss")), gMaestraInfo.ID);
                    SqlHelper.ExecuteNonQuery(query, ConnectionString);
                }




            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("ActualizarFechaEstatus: {0}", ex.Message));
            }
        }


        /// <summary>
        /// Returns every column of the header row with NUM_DOC = Id. The table may be empty, and an
        /// Id of 0 or less never matches because of the NUM_DOC &gt; 0 filter. Returns null when no
        /// header table name is found.
        /// </summary>
        public DataTable GetEntityObject(int Id)
        {
            try
            {
                CLS_MAESTRA maestroBd = new CLS_MAESTRA()
                {
                    ConnectionString = ConnectionString
                };
                HeaderTableName = maestroBd.GetHeaderTableName(BookName);

                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    var sql = string.Format("SELECT * FROM {0} WHERE (NUM_DOC > 0) AND (NUM_DOC = {1}) "
                    , HeaderTableName, Id);

                    DataTable dt = SqlHelper.ExecuteDatatable(sql, ConnectionString);

                    return dt;
                }
            }
            catch (Exception ex)
            {
                // Rethrows as a plain Exception with only the original message.
                throw new Exception(ex.Message);
            }

            return null;
        }


        /// <summary>
        /// Returns an empty DataTable that carries only the column structure of the chosen table.
        /// tipo "1" picks the book's header table, "2" its detail table, and any other value treats
        /// Book itself as the table name.
        /// </summary>
        public DataTable GetTableSchema(string Book, string tipo)
        {
            try
            {
                CLS_MAESTRA maestroBd = new CLS_MAESTRA()
                {
                    ConnectionString = ConnectionString
                };

                string tabla = "";


                switch (tipo)
                {
                    case "1":
                        tabla = maestroBd.GetHeaderTableName(Book);
                        break;
                    case "2":
                        tabla = maestroBd.GetDetailTableName(Book);
                        break;
                    case "3":
                        tabla = Book;
                        break;
                    default:
                        tabla = Book;
                        break;
                }


                // A blank name from the lookup skips the query, and the method returns null.
                if (!string.IsNullOrEmpty(tabla))
                {
                    // WHERE 1=0 matches no rows, so only the schema comes back.
                    var sql = string.Format("SELECT * FROM {0} WHERE 1=0 "
                    , tabla);

                    DataTable dt = SqlHelper.ExecuteDatatable(sql, ConnectionString);

                    return dt;
                }
            }
            catch (Exception)
            {
            }

            // Reached both when the table name is blank and when any exception is swallowed above,
            // so null does not tell the two apart.
            return null;
        }


        /// <summary>
        /// Returns the upper-cased UUIDSAT of every gMaestraSat row whose fechafacturacionsat
        /// starts with fecha. Style 126 renders dates as yyyy-mm-ddThh:mi:ss.mmm, so a year-month
        /// prefix selects a month and a full date selects a day. A null fecha gives the pattern
        /// '%', which matches every row with a non-null date.
        /// </summary>
        public List<string> getuuids(string fecha)
        {
            var sql = "SELECT UPPER(UUIDSAT) as UUIDSAT FROM gMaestraSat WHERE CONVERT(VARCHAR(40), fechafacturacionsat, 126) like '" + fecha?.Replace("'", "''") + "%'";

            var dt = SqlHelper.ExecuteDatatable(sql, ConnectionString);

            // Field<String> yields null for a NULL UUIDSAT, so the list can contain null entries.
            return dt.AsEnumerable().Select(x => x.Field<String>("UUIDSAT")).ToList();
        }


        /// <summary>
        /// Runs one T-SQL batch that lists gMaestra header rows for a month and year whose UUID is
        /// 36 characters long and whose TipoComprobante is none of INGRESO, EGRESO, PAGO or
        /// TRASLADO. Each row is tagged RECHAZADA, and its SAT status is taken from gMaestraSAT.
        /// </summary>
        public DataTable GetComprobantesRechazados(int ANIO, int MES, int FILTROFECHA, string ORIGEN)
        {
            var cadSql = new StringBuilder();
            DataTable dt;

            CLS_MAESTRA maestroBd = new CLS_MAESTRA()
            {
                ConnectionString = ConnectionString
            };
            // Resolved before the try, so a failure here reaches the caller unwrapped.
            var tabla = maestroBd.GetHeaderTableName("gMaestra");

            try
            {
                cadSql.AppendLine("DECLARE @QUERY NVARCHAR(MAX)");
                cadSql.AppendLine("DECLARE @ANIO float");
                cadSql.AppendLine("DECLARE @MES float");
                cadSql.AppendLine("DECLARE @PORFECHATIMBRADO float");
                cadSql.AppendLine("DECLARE @ORIGEN nvarchar(MAX)");
                cadSql.AppendLine(string.Format("SET @ANIO ={0}", ANIO));
                cadSql.AppendLine(string.Format("SET @MES ={0}", MES));
                cadSql.AppendLine(string.Format("SET @PORFECHATIMBRADO ={0}", FILTROFECHA));
                // @ORIGEN is pasted unquoted into IN (...) of the dynamic query. The caller must
                // therefore pass SQL literals with their quotes already doubled, for example
                // ''PROVEEDORES'',''CLIENTES'', which becomes IN ('PROVEEDORES','CLIENTES').
                cadSql.AppendLine(string.Format("SET @ORIGEN ='{0}'", ORIGEN));

                // UUID is NOT NULL UNIQUE, so a source row with a null UUID, or a UUID repeated
                // within the period, makes the INSERT…EXEC fail.
                cadSql.AppendLine("CREATE TABLE #RESULT(IDGMAESTRA INT, UUID NVARCHAR(50) NOT NULL UNIQUE, ORIGEN NVARCHAR(50), TIPOCOMPROBANTE NVARCHAR(50), SERIE NVARCHAR(50), FOLIO NVARCHAR(50), RFC NVARCHAR(30), RAZONSOCIAL NVARCHAR(300), FECHATIMBRADO DATETIME, FECHAFACTURACION DATETIME, SUBTOTAL FLOAT, IVA FLOAT, TOTAL FLOAT, MONEDA NVARCHAR(50), TIPOCAMBIO FLOAT, ESTATUSSAT NVARCHAR(50), ESTATUSEMPRESA NVARCHAR(50), ESTATUSINTERNO NVARCHAR(100))");
                cadSql.AppendLine("SET @QUERY = N'");
                // Columns map by position onto the INSERT list below: NUM_DOC fills IDGMAESTRA,
                // the two zeros fill SUBTOTAL and IVA, and the cancel CASE fills ESTATUSEMPRESA.
                // ESTATUSSAT is left null for the UPDATE.
                cadSql.AppendLine("SELECT NUM_DOC, UUID, ORIGEN, TIPOCOMPROBANTE, SERIE, FOLIO, ");
                // For PROVEEDORES rows the counterparty is the emisor, and for every other origin
                // it is the receptor.
                cadSql.AppendLine("CASE WHEN ORIGEN = ''PROVEEDORES'' THEN RFCEMISOR ELSE RFCRECEPTOR END, CASE WHEN ORIGEN = ''PROVEEDORES'' THEN RAZONSOCIALEMISOR ELSE RAZONSOCIALRECEPTOR END, FECHATIMBRADO, FECHAFACTURACION, 0,0,TOTAL,");
                cadSql.AppendLine("MONEDA, TIPOCAMBIO, CASE WHEN CANCELADO = 0 THEN ''VIGENTE'' ELSE ''CANCELADO'' END,''RECHAZADA''");
                cadSql.AppendLine(string.Format("FROM {0} '", tabla));
                cadSql.AppendLine("+ ");
                // A FILTROFECHA of 1 filters by the month and year of FECHATIMBRADO; any other
                // value filters by FECHAFACTURACION.
                cadSql.AppendLine("CASE WHEN @PORFECHATIMBRADO = 1 THEN ' WHERE MONTH(FECHATIMBRADO) = ' + CONVERT(NVARCHAR, @MES) + ' AND YEAR(FECHATIMBRADO) = ' + CONVERT(NVARCHAR, @ANIO) + ' AND NUM_DOC > 0 AND ORIGEN IN ('+@ORIGEN+')'  ");
                cadSql.AppendLine("ELSE ' WHERE MONTH(FECHAFACTURACION) = ' + CONVERT(NVARCHAR, @MES) + ' AND YEAR(FECHAFACTURACION) = ' + CONVERT(NVARCHAR, @ANIO) + ' AND NUM_DOC > 0 AND ORIGEN IN ('+@ORIGEN+')' END");
                // ISNULL turns a null TipoComprobante into '', which passes all four inequalities,
                // so rows with no type are included.
                cadSql.AppendLine("+ ' AND LEN(UUID)=36  AND (ISNULL(TIPOCOMPROBANTE,'''')<>''INGRESO'' and ISNULL(TIPOCOMPROBANTE,'''')<>''EGRESO'' and ISNULL(TIPOCOMPROBANTE,'''')<>''PAGO'' and ISNULL(TIPOCOMPROBANTE,'''')<>''TRASLADO'')'");
                cadSql.AppendLine("");
                cadSql.AppendLine("INSERT INTO #RESULT(IDGMAESTRA, UUID, ORIGEN, TIPOCOMPROBANTE, SERIE, FOLIO, RFC, RAZONSOCIAL, FECHATIMBRADO, FECHAFACTURACION, SUBTOTAL, IVA, TOTAL, MONEDA, TIPOCAMBIO, ESTATUSEMPRESA, ESTATUSINTERNO)");
                cadSql.AppendLine("EXEC SP_EXECUTESQL @QUERY");
                cadSql.AppendLine("");
                cadSql.AppendLine("UPDATE #RESULT");
                // Only rows found in gMaestraSAT get VIGENTE or CANCELADO, where a null
                // CanceladoSAT counts as 0. Rows with no match keep a null ESTATUSSAT.
                cadSql.AppendLine("SET #RESULT.ESTATUSSAT = CASE WHEN ISNULL(MAESTRA.CanceladoSAT,0) = 0 THEN 'VIGENTE' ELSE 'CANCELADO' END ");
                // COLLATE makes both sides of the UUID join compare under one case-insensitive
                // collation.
                cadSql.AppendLine("FROM gMaestraSAT  MAESTRA WHERE #RESULT.UUID = MAESTRA.UUIDSAT COLLATE MODERN_SPANISH_CI_AS");
                cadSql.AppendLine("");
                cadSql.AppendLine("SELECT * FROM #RESULT");
                cadSql.AppendLine("");
                cadSql.AppendLine("DROP TABLE #RESULT");
                cadSql.AppendLine("");
                dt = SqlHelper.ExecuteDatatable(cadSql.ToString(), ConnectionString);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Lists gMaestraSAT invoices whose chosen date falls between FHAINI and FHAFIN and whose
        /// OrigenSAT equals TipoComprobante. Both the configuration read and the query use
        /// ConexionExporacion, not this instance's ConnectionString.
        /// </summary>
        public DataTable GetFacturasCanceladasFenreVik(string FHAINI, string FHAFIN, bool Verificar, string TipoComprobante, string RFCEmpresa, string ConexionExporacion, int IdConf)
        {
            var cadSql = new StringBuilder();
            DataTable dt;
            string StrfiltroSQLVerificado = string.Empty;
            string TipoFecha = string.Empty;

            CLS_GeneralConfig_BAL cls_GeneralConfig_BAL = new CLS_GeneralConfig_BAL()
            {
                ConnectionString = ConexionExporacion
            };
            // Read outside the try, so failures here reach the caller unwrapped.
            var generalConfig = cls_GeneralConfig_BAL.GetGeneralConfigInfo();

            try
            {
                // Only the exact text "Fecha de Timbrado" selects FechaTimbradoSAT; every other
                // setting falls back to FechaFacturacionSAT.
                if (generalConfig.TipoFecha == "Fecha de Timbrado")
                    TipoFecha = "FechaTimbradoSAT";
                else
                    TipoFecha = "FechaFacturacionSAT";


                // DATEADD/DATEDIFF cuts each value to midnight, so BETWEEN includes both end days
                // in full. With Verificar set, every row in the range is returned. Otherwise only
                // rows with CanceladoSAT = 1 and a 36-character UUIDSAT are returned.
                if (Verificar)
                    StrfiltroSQLVerificado = string.Format("  WHERE DATEADD(dd, DATEDIFF(dd, 0, {0}), 0) BETWEEN DATEADD(dd, DATEDIFF(dd, 0, '{1}'), 0) and DATEADD(dd, DATEDIFF(dd, 0, '{2}'), 0) and OrigenSAT='{3}'", TipoFecha, FHAINI?.Replace("'", "''"), FHAFIN?.Replace("'", "''"), TipoComprobante?.Replace("'", "''"));
                else
                    StrfiltroSQLVerificado = string.Format("  WHERE CanceladoSAT =1 AND DATEADD(dd, DATEDIFF(dd, 0, {0}), 0) BETWEEN DATEADD(dd, DATEDIFF(dd, 0, '{1}'), 0) and DATEADD(dd, DATEDIFF(dd, 0, '{2}'), 0) and LEN(UUIDSAT)=36 and OrigenSAT='{3}'", TipoFecha, FHAINI?.Replace("'", "''"), FHAFIN?.Replace("'", "''"), TipoComprobante?.Replace("'", "''"));

                cadSql.AppendLine("SELECT UUIDSAT,TipoComprobanteSAT,OrigenSAT ,FolioSAT ,SerieSAT , RFCEmisorSAT  ,RazonSocialEmisorSAT, RFCReceptorSAT , RazonSocialReceptorSAT,ISNULL(IvaSAT,0) as IvaSAT ,ISNULL(SubtotalSAT,0) as SubtotalSAT,ISNULL(TotalSAT,0) as TotalSAT,FechaCancelacionSAT,");
                cadSql.AppendLine("case ");
                // A null FechaCancelacionSAT becomes '' and falls to the else branch.
                cadSql.AppendLine("when isnull(FechaCancelacionSAT,'')<>'' then ");
                // Builds FechaNum as yyyyMMdd. STR(month, 2) pads with a space that REPLACE turns
                // into '0', so month 7 and day 3 give the year followed by 0703. Rows without a
                // cancellation date get '00000000'.
                cadSql.AppendLine("CAST(YEAR (FechaCancelacionSAT) AS nvarchar(10)) + CAST(REPLACE(STR(MONTH (FechaCancelacionSAT), 2), SPACE(1), '0') AS nvarchar (5)) +CAST(REPLACE(STR(DAY (FechaCancelacionSAT), 2), SPACE(1), '0') AS nvarchar (5))");
                cadSql.AppendLine("	else ");
                cadSql.AppendLine("		'00000000'");
                // Exportado starts as an empty string, and every row repeats the RFCEmpresa given
                // by the caller.
                cadSql.AppendLine(string.Format("	end AS FechaNum,'' as Exportado,'{0}' as RFCEmpresa", RFCEmpresa?.Replace("'", "''")));
                cadSql.AppendLine(string.Format(",{0} as IdConf", IdConf));
                cadSql.AppendLine(string.Format("FROM gMaestraSAT"));
                cadSql.AppendLine(string.Format("{0}", StrfiltroSQLVerificado));

                dt = SqlHelper.ExecuteDatatable(cadSql.ToString(), ConexionExporacion);
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }



        #endregion
    }
}
