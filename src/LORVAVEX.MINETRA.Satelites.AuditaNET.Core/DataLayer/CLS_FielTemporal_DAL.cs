/*
 * Reads and writes the temporary FIEL record kept in the Aud_FielTemporal book: certificate path,
 * key path, ClavePrivada and RFC. GetFIEL picks the row with the highest positive Num_Doc and maps
 * it through GetFIELInfo. That method stores Num_Doc as Id, which Update later uses as the row
 * key. Insert and Update build the same four field values, check that the book has a header table
 * through CLS_MAESTRA, and hand the write to Functions.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
    using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
    using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;

    public class CLS_FielTemporal_DAL
    {
        /// <summary>
        /// Assigned only by Insert and Update. When GetHeaderTableName returns an empty value, the
        /// method skips the write and returns 0.
        /// </summary>
        private string TableName = string.Empty;

        public const string BookName = "Aud_FielTemporal";
        public string ConnectionString { get; set; }

        /// <summary>
        /// When the global system connection string is empty, ConnectionString stays null until a
        /// caller assigns it.
        /// </summary>
        public CLS_FielTemporal_DAL()
        {
            if (!string.IsNullOrEmpty(PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
            {
                this.ConnectionString = PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
            }
        }
        
        public CLS_FielTemporalInfo GetFIEL()
        {
            // Builds "select top 1 * from Aud_FielTemporal where Num_Doc > 0 order by Num_Doc
            // desc", so the row with the highest number wins. Rows with Num_Doc 0 or below are
            // never returned.
            var query = string.Format("select top 1 * from {1} where {0} > 0 order by {0} desc;", "Num_Doc", BookName);
            // Uses the global connection string directly, not the ConnectionString property, and
            // queries the book name as the table.
            var dt = PROCNASA.DataAccess.SqlHelper.ExecuteDatatable(query, PROCNASA.GLOBAL.CONFIG.SystemConnectionString);

            // Returns null when the query yields no rows.
            if (dt != null && dt.Rows.Count > 0) return GetFIELInfo(dt.Rows[0]);
            else return null;
        }

        /// <summary>
        /// Crea nueva entity de FIEL a partir de una DataRow
        /// </summary>
        private CLS_FielTemporalInfo GetFIELInfo(DataRow row)
        {
            if (row != null)
            {
                var entity = new CLS_FielTemporalInfo();
                // Id carries Num_Doc, so the entity can go back to Update as the row key.
                entity.Id = Convert.ToInt32(row["Num_Doc"]);
                // A DBNull in any of these text columns becomes an empty string through ToString.
                entity.RutaCertificado = row["RutaCertificado"].ToString();
                entity.RutaKey = row["RutaKey"].ToString();
                entity.ClavePrivada = row["ClavePrivada"].ToString();
                entity.RFC = row["RFC"].ToString();

                return entity;
            }
            else
            {
                throw new System.ArgumentNullException("El Valor del registro especificado está vacio.");
            }
        }

        public int Insert(CLS_FielTemporalInfo FielInfo)
        {
            try
            {
                if (FielInfo != null)
                {
                    List<CLS_FieldValues> FieldVals = new List<CLS_FieldValues>();
                    FieldVals.Add(new CLS_FieldValues("RutaCertificado", FielInfo.RutaCertificado, ModEnums.FieldType.Text));
                    FieldVals.Add(new CLS_FieldValues("RutaKey", FielInfo.RutaKey, ModEnums.FieldType.Text));
                    FieldVals.Add(new CLS_FieldValues("RFC", FielInfo.RFC, ModEnums.FieldType.Text));
                    // ClavePrivada is the only field tagged Password; the other three go as Text.
                    FieldVals.Add(new CLS_FieldValues("ClavePrivada", FielInfo.ClavePrivada, ModEnums.FieldType.Password));

                    CLS_MAESTRA maestra = new CLS_MAESTRA();
                    maestra.ConnectionString = ConnectionString;
                    // The header table lookup only acts as an existence check; the write itself is
                    // addressed by the book name.
                    TableName = maestra.GetHeaderTableName(BookName);

                    if (!string.IsNullOrEmpty(TableName))
                        return Functions.InsertinBook(BookName, FieldVals, null, ConnectionString);
                }
            }
            catch(Exception ex)
            {
                // Callers receive a plain Exception that carries only the original message.
                throw new Exception(ex.Message);
            }
            // Reached when FielInfo is null or the book has no header table, so 0 means nothing
            // was written.
            return 0;
        }

        public int Update(CLS_FielTemporalInfo FielInfo)
        {
            try
            {
                if (FielInfo != null)
                {
                    List<CLS_FieldValues> FieldVals = new List<CLS_FieldValues>();
                    FieldVals.Add(new CLS_FieldValues("RutaCertificado", FielInfo.RutaCertificado, ModEnums.FieldType.Text));
                    FieldVals.Add(new CLS_FieldValues("RutaKey", FielInfo.RutaKey, ModEnums.FieldType.Text));
                    FieldVals.Add(new CLS_FieldValues("RFC", FielInfo.RFC, ModEnums.FieldType.Text));
                    FieldVals.Add(new CLS_FieldValues("ClavePrivada", FielInfo.ClavePrivada, ModEnums.FieldType.Password));

                    CLS_MAESTRA maestra = new CLS_MAESTRA();
                    maestra.ConnectionString = ConnectionString;
                    TableName = maestra.GetHeaderTableName(BookName);

                    // Uses the same field list and guard as Insert, but the row is chosen by
                    // FielInfo.Id, which GetFIELInfo fills from Num_Doc.
                    if (!string.IsNullOrEmpty(TableName))
                        return Functions.UpdateinBook(BookName, FieldVals, null, FielInfo.Id, ConnectionString);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }
    }
}
