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
    /// Acceso a datos del book MaestraB2B (tabla temporal de la importación de XML B2B de Paper).
    /// </summary>
    public class CLS_PaperB2B_DAL
    {
        /// <summary>
        /// Logical book name, resolved to a physical table through CLS_MAESTRA.GetHeaderTableName.
        /// Every method resolves it again before touching SQL, and an empty result means the book
        /// has no table.
        /// </summary>
        public const string BookName = "MaestraB2B";
        public string ConnectionString { get; set; }
        /// <summary>
        /// Overwritten by each method right before use. No method relies on a value left behind by
        /// an earlier call.
        /// </summary>
        private string HeaderTableName = string.Empty;

        /// <summary>
        /// If the global connection string is empty, ConnectionString stays null, and the caller
        /// must set it before calling any method.
        /// </summary>
        public CLS_PaperB2B_DAL()
        {
            // quiere decir que existe configurada una conexión
            if (!string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
            {
                ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a '...' literal, e.g. O'Brien becomes
        /// O''Brien. Null becomes an empty string.
        /// </summary>
        private static string EscapeSql(string value)
        {
            return value == null ? string.Empty : value.Replace("'", "''");
        }

        #region Metodos de Obtencion

        /// <summary>
        /// Llena un entity object desde un row
        /// </summary>
        public CLS_PaperB2B_Info GetEntityObject(DataRow row)
        {
            // Only the Id column may be absent from the row's table. Every other column must
            // exist, or the indexer throws. DBNull text becomes "", and DBNull numbers and dates
            // leave the property at its initial value.
            try
            {
                CLS_PaperB2B_Info objB2B = new CLS_PaperB2B_Info();
                // A row without NUM_DOC, such as one built from an import, still converts and gets
                // Id 0.
                objB2B.Id = row.Table.Columns.Contains(CLS_PaperB2B_Info.FielNames.Id) && row[CLS_PaperB2B_Info.FielNames.Id] != DBNull.Value ? Convert.ToInt32(row[CLS_PaperB2B_Info.FielNames.Id]) : 0;
                objB2B.DocumentCode = row[CLS_PaperB2B_Info.FielNames.DocumentCode] != DBNull.Value ? row[CLS_PaperB2B_Info.FielNames.DocumentCode].ToString() : string.Empty;
                if (row[CLS_PaperB2B_Info.FielNames.ReceptionDate] != DBNull.Value) objB2B.ReceptionDate = Convert.ToDateTime(row[CLS_PaperB2B_Info.FielNames.ReceptionDate]);
                if (row[CLS_PaperB2B_Info.FielNames.BatchNumber] != DBNull.Value) objB2B.BatchNumber = Convert.ToInt32(row[CLS_PaperB2B_Info.FielNames.BatchNumber]);
                objB2B.CompanyCode = row[CLS_PaperB2B_Info.FielNames.CompanyCode] != DBNull.Value ? row[CLS_PaperB2B_Info.FielNames.CompanyCode].ToString() : string.Empty;
                objB2B.CompanyName = row[CLS_PaperB2B_Info.FielNames.CompanyName] != DBNull.Value ? row[CLS_PaperB2B_Info.FielNames.CompanyName].ToString() : string.Empty;
                objB2B.CompanyRFC = row[CLS_PaperB2B_Info.FielNames.CompanyRFC] != DBNull.Value ? row[CLS_PaperB2B_Info.FielNames.CompanyRFC].ToString() : string.Empty;
                objB2B.CustomerNumber = row[CLS_PaperB2B_Info.FielNames.CustomerNumber] != DBNull.Value ? row[CLS_PaperB2B_Info.FielNames.CustomerNumber].ToString() : string.Empty;
                objB2B.CustomerName = row[CLS_PaperB2B_Info.FielNames.CustomerName] != DBNull.Value ? row[CLS_PaperB2B_Info.FielNames.CustomerName].ToString() : string.Empty;
                objB2B.CustomerRFC = row[CLS_PaperB2B_Info.FielNames.CustomerRFC] != DBNull.Value ? row[CLS_PaperB2B_Info.FielNames.CustomerRFC].ToString() : string.Empty;
                objB2B.VendorNumber = row[CLS_PaperB2B_Info.FielNames.VendorNumber] != DBNull.Value ? row[CLS_PaperB2B_Info.FielNames.VendorNumber].ToString() : string.Empty;
                objB2B.VendorName = row[CLS_PaperB2B_Info.FielNames.VendorName] != DBNull.Value ? row[CLS_PaperB2B_Info.FielNames.VendorName].ToString() : string.Empty;
                objB2B.VendorRFC = row[CLS_PaperB2B_Info.FielNames.VendorRFC] != DBNull.Value ? row[CLS_PaperB2B_Info.FielNames.VendorRFC].ToString() : string.Empty;
                objB2B.CfdiDocumentType = row[CLS_PaperB2B_Info.FielNames.CfdiDocumentType] != DBNull.Value ? row[CLS_PaperB2B_Info.FielNames.CfdiDocumentType].ToString() : string.Empty;
                objB2B.CfdiUUID = row[CLS_PaperB2B_Info.FielNames.CfdiUUID] != DBNull.Value ? row[CLS_PaperB2B_Info.FielNames.CfdiUUID].ToString() : string.Empty;
                if (row[CLS_PaperB2B_Info.FielNames.CfdiMontoTotal] != DBNull.Value) objB2B.CfdiMontoTotal = Convert.ToDecimal(row[CLS_PaperB2B_Info.FielNames.CfdiMontoTotal]);
                objB2B.CfdiMoneda = row[CLS_PaperB2B_Info.FielNames.CfdiMoneda] != DBNull.Value ? row[CLS_PaperB2B_Info.FielNames.CfdiMoneda].ToString() : string.Empty;
                if (row[CLS_PaperB2B_Info.FielNames.CfdiTipodeCambio] != DBNull.Value) objB2B.CfdiTipodeCambio = Convert.ToDecimal(row[CLS_PaperB2B_Info.FielNames.CfdiTipodeCambio]);
                if (row[CLS_PaperB2B_Info.FielNames.CfdiTaxCode] != DBNull.Value) objB2B.CfdiTaxCode = Convert.ToInt32(row[CLS_PaperB2B_Info.FielNames.CfdiTaxCode]);
                objB2B.CfdiPaymentTerms = row[CLS_PaperB2B_Info.FielNames.CfdiPaymentTerms] != DBNull.Value ? row[CLS_PaperB2B_Info.FielNames.CfdiPaymentTerms].ToString() : string.Empty;
                objB2B.CfdiNumRegistroSAP = row[CLS_PaperB2B_Info.FielNames.CfdiNumRegistroSAP] != DBNull.Value ? row[CLS_PaperB2B_Info.FielNames.CfdiNumRegistroSAP].ToString() : string.Empty;
                if (row[CLS_PaperB2B_Info.FielNames.CfdiFechaRegistroSAP] != DBNull.Value) objB2B.CfdiFechaRegistroSAP = Convert.ToDateTime(row[CLS_PaperB2B_Info.FielNames.CfdiFechaRegistroSAP]);
                objB2B.PaymentBanckName = row[CLS_PaperB2B_Info.FielNames.PaymentBanckName] != DBNull.Value ? row[CLS_PaperB2B_Info.FielNames.PaymentBanckName].ToString() : string.Empty;
                objB2B.PaymentUUID = row[CLS_PaperB2B_Info.FielNames.PaymentUUID] != DBNull.Value ? row[CLS_PaperB2B_Info.FielNames.PaymentUUID].ToString() : string.Empty;
                if (row[CLS_PaperB2B_Info.FielNames.PaymentMontoTotal] != DBNull.Value) objB2B.PaymentMontoTotal = Convert.ToDecimal(row[CLS_PaperB2B_Info.FielNames.PaymentMontoTotal]);
                objB2B.PaymentMoneda = row[CLS_PaperB2B_Info.FielNames.PaymentMoneda] != DBNull.Value ? row[CLS_PaperB2B_Info.FielNames.PaymentMoneda].ToString() : string.Empty;
                if (row[CLS_PaperB2B_Info.FielNames.PaymentTipodeCambio] != DBNull.Value) objB2B.PaymentTipodeCambio = Convert.ToDecimal(row[CLS_PaperB2B_Info.FielNames.PaymentTipodeCambio]);
                objB2B.PaymentNumRegistroSAP = row[CLS_PaperB2B_Info.FielNames.PaymentNumRegistroSAP] != DBNull.Value ? row[CLS_PaperB2B_Info.FielNames.PaymentNumRegistroSAP].ToString() : string.Empty;
                if (row[CLS_PaperB2B_Info.FielNames.PaymentFechaRegistroSAP] != DBNull.Value) objB2B.PaymentFechaRegistroSAP = Convert.ToDateTime(row[CLS_PaperB2B_Info.FielNames.PaymentFechaRegistroSAP]);
                objB2B.Factura = row[CLS_PaperB2B_Info.FielNames.Factura] != DBNull.Value ? row[CLS_PaperB2B_Info.FielNames.Factura].ToString() : string.Empty;
                return objB2B;
            }
            catch (Exception ex)
            {
                // Callers only ever receive a plain Exception that carries the original message.
                // The original type and stack trace are not kept.
                throw new Exception(ex.Message);
            }
        }

        /*Busca un registro en base a un id determinado*/
        public CLS_PaperB2B_Info GetEntityObject(int id)
        {
            try
            {
                CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                objMaestra.ConnectionString = ConnectionString;
                HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // id is formatted as an integer, so it needs no quoting. The num_doc > 0
                    // condition hides rows whose NUM_DOC was negated, and an id of 0 or less never
                    // matches.
                    string strSql = string.Format("select * from {0} where (num_doc >0) and (num_doc ={1})", HeaderTableName, id);
                    DataTable dt = SqlHelper.ExecuteDatatable(strSql, ConnectionString);
                    if ((dt != null) && (dt.Rows.Count > 0))
                        return GetEntityObject(dt.Rows[0]);
                }
                // null means either that the book has no table or that no active row has this id.
                return null;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Regresa el NUM_DOC del registro B2B con los UUID de factura y de pago indicados; 0 cuando no existe.
        /// </summary>
        public int VerificarUUID(string CFDIUUID, string PAYMENTUUID)
        {
            try
            {
                CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                objMaestra.ConnectionString = ConnectionString;
                HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // isnull makes a NULL column compare as ''. A null or empty argument therefore
                    // matches rows where that UUID is NULL or empty. Example: ("X", null) matches
                    // CfdiUUID 'X' with PaymentUUID NULL.
                    string strSql = string.Format("SELECT NUM_DOC FROM {0} WHERE isnull(CfdiUUID,'')='{1}' AND isnull(PaymentUUID,'')='{2}' and num_doc>0",
                        HeaderTableName, EscapeSql(CFDIUUID), EscapeSql(PAYMENTUUID));
                    DataTable dt = SqlHelper.ExecuteDatatable(strSql, ConnectionString);
                    if (dt != null && dt.Rows.Count > 0)
                        return Convert.ToInt32(dt.Rows[0]["NUM_DOC"]);
                    // Returns 0 for no match. Only the first row's NUM_DOC is returned when
                    // several rows share both UUIDs.
                    return 0;
                }
                // int.MinValue marks a book without a table, which keeps it apart from the 0
                // returned for no match.
                return int.MinValue;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        #endregion

        #region Metodos de Actualizacion

        /// <summary>
        /// Returns the InsertinBook result. Returns 0 when PaperInfo is null or the book has no
        /// table.
        /// </summary>
        public int Insert(CLS_PaperB2B_Info PaperInfo)
        {
            try
            {
                if (PaperInfo != null)
                {
                    // InsertinBook receives the book name, not the table name. The table lookup
                    // below only decides whether the insert runs.
                    List<CLS_FieldValues> lstFields = GetFieldValues(PaperInfo);
                    /*Obtuve mi tabla*/
                    CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                    objMaestra.ConnectionString = ConnectionString;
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
        /// Goes through GetEntityObject, so DBNull handling and the date format match the entity
        /// path. The row must carry every column except NUM_DOC.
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
        /// Update is keyed by PaperInfo.Id, which is 0 for entities built from rows without
        /// NUM_DOC.
        /// </summary>
        public int Update(CLS_PaperB2B_Info PaperInfo)
        {
            try
            {
                if (PaperInfo != null)
                {
                    List<CLS_FieldValues> lstFields = GetFieldValues(PaperInfo);
                    /*Obtuve mi tabla*/
                    CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                    objMaestra.ConnectionString = ConnectionString;
                    HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                    if (!string.IsNullOrEmpty(HeaderTableName))
                        return Functions.UpdateinBook(BookName, lstFields, null, PaperInfo.Id, ConnectionString);
                }
                // int.MinValue covers both a null PaperInfo and a book without a table.
                return int.MinValue;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Vacía la tabla temporal B2B; regresa los registros borrados.
        /// </summary>
        public int VaciarTemp()
        {
            try
            {
                CLS_MAESTRA objMaestra = new CLS_MAESTRA();
                objMaestra.ConnectionString = ConnectionString;
                HeaderTableName = objMaestra.GetHeaderTableName(BookName);
                if (!string.IsNullOrEmpty(HeaderTableName))
                {
                    // There is no WHERE clause, so rows with negative NUM_DOC are deleted too. The
                    // return value is the affected-row count from ExecuteNonQuery.
                    string strSql = string.Format("DELETE FROM {0};", HeaderTableName);
                    return SqlHelper.ExecuteNonQuery(strSql, ConnectionString);
                }
                return int.MinValue;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Crea (si no existen) los índices de la tabla B2B sobre los campos de búsqueda.
        /// </summary>
        public int CreateMaestraB2BIndex()
        {
            // This method has no try/catch, so errors reach the caller with their original type.
            CLS_MAESTRA objMaestra = new CLS_MAESTRA();
            objMaestra.ConnectionString = ConnectionString;
            HeaderTableName = objMaestra.GetHeaderTableName(BookName);
            if (!string.IsNullOrEmpty(HeaderTableName))
            {
                System.Text.StringBuilder sb = new System.Text.StringBuilder();
                string[] campos = new string[]
                {
                    CLS_PaperB2B_Info.FielNames.CfdiUUID, CLS_PaperB2B_Info.FielNames.PaymentUUID,
                    CLS_PaperB2B_Info.FielNames.CfdiNumRegistroSAP, CLS_PaperB2B_Info.FielNames.PaymentNumRegistroSAP
                };
                // Index names follow idx_<table>_<column>. For table T and column CfdiUUID, that
                // gives idx_T_CfdiUUID.
                foreach (string campo in campos)
                {
                    // The T-SQL IF covers only the single statement that follows it, so each
                    // existence check guards exactly its own create. The check is by index name
                    // alone, in sysindexes.
                    sb.AppendLine(string.Format("IF NOT EXISTS (SELECT name FROM sysindexes WHERE name = 'idx_{0}_{1}')", HeaderTableName, campo));
                    sb.AppendLine(string.Format("create index [idx_{0}_{1}] ON [dbo].[{0}] ([{1}])", HeaderTableName, campo));
                }
                // All four checked creates run as one batch. A second run creates nothing new.
                return SqlHelper.ExecuteNonQuery(sb.ToString(), ConnectionString);
            }
            else
            {
                throw new Exception(string.Format("No fue posible encontrar la tabla del book [{0}].", BookName));
            }
        }

        #endregion

        #region Funciones Locales

        /// <summary>
        /// Id is not part of the list. Update passes it separately, and Insert lets the book assign
        /// it.
        /// </summary>
        private List<CLS_FieldValues> GetFieldValues(CLS_PaperB2B_Info PaperInfo)
        {
            List<CLS_FieldValues> lstFields = new List<CLS_FieldValues>();
            lstFields.Add(new CLS_FieldValues(CLS_PaperB2B_Info.FielNames.DocumentCode, PaperInfo.DocumentCode, ModEnums.FieldType.clsVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PaperB2B_Info.FielNames.ReceptionDate, GetFechaSQL(PaperInfo.ReceptionDate), ModEnums.FieldType.clsDatetime));
            // Integer values use ToString() because they contain no decimal separator.
            lstFields.Add(new CLS_FieldValues(CLS_PaperB2B_Info.FielNames.BatchNumber, PaperInfo.BatchNumber.ToString(), ModEnums.FieldType.clsNumeric));
            lstFields.Add(new CLS_FieldValues(CLS_PaperB2B_Info.FielNames.CompanyCode, PaperInfo.CompanyCode, ModEnums.FieldType.clsVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PaperB2B_Info.FielNames.CompanyName, PaperInfo.CompanyName, ModEnums.FieldType.clsVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PaperB2B_Info.FielNames.CompanyRFC, PaperInfo.CompanyRFC, ModEnums.FieldType.clsVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PaperB2B_Info.FielNames.CustomerNumber, PaperInfo.CustomerNumber, ModEnums.FieldType.clsVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PaperB2B_Info.FielNames.CustomerName, PaperInfo.CustomerName, ModEnums.FieldType.clsVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PaperB2B_Info.FielNames.CustomerRFC, PaperInfo.CustomerRFC, ModEnums.FieldType.clsVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PaperB2B_Info.FielNames.VendorNumber, PaperInfo.VendorNumber, ModEnums.FieldType.clsVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PaperB2B_Info.FielNames.VendorName, PaperInfo.VendorName, ModEnums.FieldType.clsVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PaperB2B_Info.FielNames.VendorRFC, PaperInfo.VendorRFC, ModEnums.FieldType.clsVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PaperB2B_Info.FielNames.CfdiDocumentType, PaperInfo.CfdiDocumentType, ModEnums.FieldType.clsVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PaperB2B_Info.FielNames.CfdiUUID, PaperInfo.CfdiUUID, ModEnums.FieldType.clsVarChar));
            // Decimals are written with InvariantCulture, so the separator is always '.'. Example:
            // 1234.5 becomes "1234.5" even where the current culture would write "1234,5".
            lstFields.Add(new CLS_FieldValues(CLS_PaperB2B_Info.FielNames.CfdiMontoTotal, PaperInfo.CfdiMontoTotal.ToString(CultureInfo.InvariantCulture), ModEnums.FieldType.clsNumeric));
            lstFields.Add(new CLS_FieldValues(CLS_PaperB2B_Info.FielNames.CfdiMoneda, PaperInfo.CfdiMoneda, ModEnums.FieldType.clsVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PaperB2B_Info.FielNames.CfdiTipodeCambio, PaperInfo.CfdiTipodeCambio.ToString(CultureInfo.InvariantCulture), ModEnums.FieldType.clsNumeric));
            lstFields.Add(new CLS_FieldValues(CLS_PaperB2B_Info.FielNames.CfdiTaxCode, PaperInfo.CfdiTaxCode.ToString(), ModEnums.FieldType.clsNumeric));
            lstFields.Add(new CLS_FieldValues(CLS_PaperB2B_Info.FielNames.CfdiPaymentTerms, PaperInfo.CfdiPaymentTerms, ModEnums.FieldType.clsVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PaperB2B_Info.FielNames.CfdiNumRegistroSAP, PaperInfo.CfdiNumRegistroSAP, ModEnums.FieldType.clsVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PaperB2B_Info.FielNames.CfdiFechaRegistroSAP, GetFechaSQL(PaperInfo.CfdiFechaRegistroSAP), ModEnums.FieldType.clsDatetime));
            lstFields.Add(new CLS_FieldValues(CLS_PaperB2B_Info.FielNames.PaymentBanckName, PaperInfo.PaymentBanckName, ModEnums.FieldType.clsVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PaperB2B_Info.FielNames.PaymentUUID, PaperInfo.PaymentUUID, ModEnums.FieldType.clsVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PaperB2B_Info.FielNames.PaymentMontoTotal, PaperInfo.PaymentMontoTotal.ToString(CultureInfo.InvariantCulture), ModEnums.FieldType.clsNumeric));
            lstFields.Add(new CLS_FieldValues(CLS_PaperB2B_Info.FielNames.PaymentMoneda, PaperInfo.PaymentMoneda, ModEnums.FieldType.clsVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PaperB2B_Info.FielNames.PaymentTipodeCambio, PaperInfo.PaymentTipodeCambio.ToString(CultureInfo.InvariantCulture), ModEnums.FieldType.clsNumeric));
            lstFields.Add(new CLS_FieldValues(CLS_PaperB2B_Info.FielNames.PaymentNumRegistroSAP, PaperInfo.PaymentNumRegistroSAP, ModEnums.FieldType.clsVarChar));
            lstFields.Add(new CLS_FieldValues(CLS_PaperB2B_Info.FielNames.PaymentFechaRegistroSAP, GetFechaSQL(PaperInfo.PaymentFechaRegistroSAP), ModEnums.FieldType.clsDatetime));
            lstFields.Add(new CLS_FieldValues(CLS_PaperB2B_Info.FielNames.Factura, PaperInfo.Factura, ModEnums.FieldType.clsVarChar));
            return lstFields;
        }

        /// <summary>Fecha en formato ISO 8601 para SQL; vacía (NULL) cuando no tiene valor.</summary>
        private static string GetFechaSQL(DateTime Fecha)
        {
            // DateTime.MinValue, the initial value of an unset date, becomes "" so it is stored as
            // no date. Other dates use a 24-hour time with no fractional seconds, e.g. a time of
            // 13:05:09.750 is written as T13:05:09.
            return Fecha == DateTime.MinValue ? string.Empty : Fecha.ToString("yyyy-MM-ddTHH:mm:ss");
        }

        #endregion
    }
}
