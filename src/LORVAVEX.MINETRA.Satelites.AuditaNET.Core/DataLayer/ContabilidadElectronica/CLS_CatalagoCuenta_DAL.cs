/*
 * Stores and deletes account catalogs in the "Aud_CatalogoCuenta" book. A catalog is a header
 * holding the period, RFC, certificate and seal, plus one detail row per account. The constructor
 * resolves the connection string from CONFIG and resolves the header and detail table names
 * through CLS_MAESTRA. Insert and Update flatten a Catalogo into a header field list and a list of
 * detail rows and pass them to Functions. Delete skips Functions and runs two SQL deletes directly
 * against the resolved tables for one year and month.
 */
#region Directivas
using System;
using System.Collections.Generic;

using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ContabilidadElectronica;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.PROCNASA.DataAccess;
using FieldType = LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.ModEnums.FieldType;
#endregion
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.ContabilidadElectronica
{
    internal class CLS_CatalagoCuenta_DAL
    {
        #region Atributos
        /// <summary>
        /// It can be set after construction, but the table names are resolved only in the
        /// constructor. A connection string assigned later is therefore used by the calls without
        /// the table names being resolved again.
        /// </summary>
        public string ConnectionString { get; set; }
        public const string BookName = "Aud_CatalogoCuenta";
        public CLS_MAESTRA MaestraDAL;
        private string HeaderTableName;
        private string DetailTableName;
        #endregion

        #region Constructores
        /// <summary>
        /// CLS_CatalagoCuenta_DAL
        /// </summary>
        public CLS_CatalagoCuenta_DAL()
        {
            #region ConnectionString
            // The property has no initializer, so it is always empty here, and the configured
            // system connection string is taken whenever one exists.
            if (string.IsNullOrEmpty(ConnectionString) && !string.IsNullOrEmpty(CONFIG.SystemConnectionString)) {
                ConnectionString = CONFIG.SystemConnectionString;
            }
            #endregion

            #region Carga DAL General
            // With no connection string, MaestraDAL and both table names stay null. Insert and
            // Update then pass a null connection string on, and Delete does nothing because it
            // checks the table names.
            if (!string.IsNullOrEmpty(ConnectionString)) {
                MaestraDAL = new CLS_MAESTRA();
                HeaderTableName = MaestraDAL.GetHeaderTableName(BookName);
                DetailTableName = MaestraDAL.GetDetailTableName(BookName);
            }
            #endregion
        }
        #endregion

        #region Metodos  
        /// <summary>
        /// Returns the integer from Functions.InsertinBook. A null catalog returns 0 without
        /// touching the store.
        /// </summary>
        public int Insert(CLS_CatalogoCuentas_v1_3_Info.Catalogo CatalogoCuentaInfo)
        {
            try
            {
                if (CatalogoCuentaInfo != null) {
                    // Stays null when the catalog has no accounts, so only the header fields are
                    // sent.
                    List<List<CLS_FieldValues>> dcValues = null;
                    List<CLS_FieldValues> dfValues = null;
                    List<CLS_FieldValues> fValues = new List<CLS_FieldValues>();
                    fValues.Add(new CLS_FieldValues("AnioSAT", CatalogoCuentaInfo.Anio, FieldType.Int));
                    fValues.Add(new CLS_FieldValues("MesSAT", CatalogoCuentaInfo.Mes, FieldType.String));
                    fValues.Add(new CLS_FieldValues("RFC", CatalogoCuentaInfo.RFC, FieldType.Nchar));
                    fValues.Add(new CLS_FieldValues("Certificado", CatalogoCuentaInfo.Certificado, FieldType.String));
                    fValues.Add(new CLS_FieldValues("noCertificado", CatalogoCuentaInfo.NoCertificado, FieldType.String));
                    fValues.Add(new CLS_FieldValues("Sello", CatalogoCuentaInfo.Sello, FieldType.String));
                    fValues.Add(new CLS_FieldValues("Version", CatalogoCuentaInfo.Version, FieldType.String));

                    #region Agrego el detalle  
                    // Each account becomes its own list of six fields. For example, three accounts
                    // give dcValues three inner lists in the same order as Ctas.
                    if (CatalogoCuentaInfo.Ctas != null && CatalogoCuentaInfo.Ctas.Count > 0) {
                        dcValues = new List<List<CLS_FieldValues>>();
                        foreach (CLS_CatalogoCuentas_v1_3_Info.Ctas Cuenta in CatalogoCuentaInfo.Ctas) {
                            dfValues = new List<CLS_FieldValues>();     
                            dfValues.Add(new CLS_FieldValues("NumCta", Cuenta.NumCta, FieldType.String));
                            dfValues.Add(new CLS_FieldValues("Natur", Cuenta.Natur, FieldType.String));
                            dfValues.Add(new CLS_FieldValues("Desc", Cuenta.Desc, FieldType.String));
                            dfValues.Add(new CLS_FieldValues("CodAgrup", Cuenta.CodAgrup, FieldType.Int));
                            dfValues.Add(new CLS_FieldValues("Nivel", Cuenta.Nivel, FieldType.Int));
                            dfValues.Add(new CLS_FieldValues("SubCtaDe", Cuenta.SubCtaDe, FieldType.String));
                            
                            dcValues.Add(dfValues);
                        }
                    }
                    #endregion

                    // Field names go to InsertinBook exactly as written above, and the types
                    // decide how each value is treated: year as Int, month as String, RFC as
                    // Nchar.
                    return Functions.InsertinBook(BookName, fValues, dcValues, ConnectionString);
                }

                return 0;
            }
            catch (Exception ex)
            {
                // The new exception carries only the prefixed message. The original exception's
                // type and stack trace are not kept as an inner exception.
                throw new Exception(string.Format("Insert: {0}", ex.Message));
            }
        }
        /// <summary>
        /// Builds the same header and detail lists as Insert, then passes the catalog's Id so
        /// UpdateinBook gets the record to change. A null catalog returns 0.
        /// </summary>
        public int Update(CLS_CatalogoCuentas_v1_3_Info.Catalogo CatalogoCuentaInfo)
        {
            try
            {
                if (CatalogoCuentaInfo != null) {
                    List<List<CLS_FieldValues>> dcValues = null;
                    List<CLS_FieldValues> dfValues = null;
                    List<CLS_FieldValues> fValues = new List<CLS_FieldValues>();
                    fValues.Add(new CLS_FieldValues("AnioSAT", CatalogoCuentaInfo.Anio, FieldType.Int));
                    fValues.Add(new CLS_FieldValues("MesSAT", CatalogoCuentaInfo.Mes, FieldType.String));
                    fValues.Add(new CLS_FieldValues("RFC", CatalogoCuentaInfo.RFC, FieldType.Nchar));
                    fValues.Add(new CLS_FieldValues("Certificado", CatalogoCuentaInfo.Certificado, FieldType.String));
                    fValues.Add(new CLS_FieldValues("noCertificado", CatalogoCuentaInfo.NoCertificado, FieldType.String));
                    fValues.Add(new CLS_FieldValues("Sello", CatalogoCuentaInfo.Sello, FieldType.String));
                    fValues.Add(new CLS_FieldValues("Version", CatalogoCuentaInfo.Version, FieldType.String));

                    #region Agrego el detalle  
                    if (CatalogoCuentaInfo.Ctas != null && CatalogoCuentaInfo.Ctas.Count > 0) {
                        dcValues = new List<List<CLS_FieldValues>>();
                        foreach (CLS_CatalogoCuentas_v1_3_Info.Ctas Cuenta in CatalogoCuentaInfo.Ctas) {
                            dfValues = new List<CLS_FieldValues>();     
                            dfValues.Add(new CLS_FieldValues("NumCta", Cuenta.NumCta, FieldType.String));
                            dfValues.Add(new CLS_FieldValues("Natur", Cuenta.Natur, FieldType.String));
                            dfValues.Add(new CLS_FieldValues("Desc", Cuenta.Desc, FieldType.String));
                            dfValues.Add(new CLS_FieldValues("CodAgrup", Cuenta.CodAgrup, FieldType.Int));
                            dfValues.Add(new CLS_FieldValues("Nivel", Cuenta.Nivel, FieldType.Int));
                            dfValues.Add(new CLS_FieldValues("SubCtaDe", Cuenta.SubCtaDe, FieldType.String));
                            
                            dcValues.Add(dfValues);
                        }
                    }
                    #endregion

                    return Functions.UpdateinBook(BookName, fValues, dcValues, CatalogoCuentaInfo.Id, ConnectionString);
                }

                return 0;
            }
            catch (Exception ex)
            {
                // Errors are rethrown as a new exception holding only the message text.
                throw new Exception(string.Format("Insert: {0}", ex.Message));
            }
        }
        /// <summary>
        /// Removes every catalog for one year and month, detail rows first and then headers.
        /// Invalid input returns without error or deletion.
        /// </summary>
        public void Delete(int Anio, string Mes)
        {
            try
            {
                if (Anio > 0 && !string.IsNullOrEmpty(Mes))
                {
                    int MesNumero;
                    // Mes must parse as an integer: "03" becomes 3, while a value such as "Mar"
                    // ends the method with nothing deleted. The table-name checks stop Delete when
                    // the constructor found no connection string.
                    if (int.TryParse(Mes, out MesNumero) && !string.IsNullOrEmpty(HeaderTableName) && !string.IsNullOrEmpty(DetailTableName))
                    {
                        string sql;
                        // Placeholders are not in argument order. {2} and {4} pair MesSAT with the
                        // unquoted month number, and {3} and {5} pair AnioSAT with the year in
                        // quotes, giving WHERE ENC.MesSAT = 3 AND ENC.AnioSAT = '<year>'.
                        sql = string.Format(
                            "DELETE DET " +
                            "FROM {0} DET " +
                            "INNER JOIN {1} ENC ON ENC.NUM_DOC = DET.NUM_DOC " +
                            "WHERE ENC.{2} = {4} AND ENC.{3} = '{5}';",
                            DetailTableName,
                            HeaderTableName,
                            "MesSAT",
                            "AnioSAT",
                            MesNumero,
                            Anio);
                        // Details must be deleted first because this query finds them only by
                        // joining on NUM_DOC to a matching header. Removing the headers first
                        // would leave those detail rows out of its reach.
                        SqlHelper.ExecuteScalar(sql, ConnectionString, 0);

                        // Uses the same month and year mapping as the detail delete, without the
                        // join, to remove the headers themselves.
                        sql = string.Format(
                            "DELETE FROM {0} WHERE {1} = {3} AND {2} = '{4}';",
                            HeaderTableName,
                            "MesSAT",
                            "AnioSAT",
                            MesNumero,
                            Anio);
                        SqlHelper.ExecuteScalar(sql, ConnectionString, 0);
                    }
                }
            }
            catch (Exception ex)
            {
                // Any failure in either delete is rethrown with a "Delete: " prefix and the
                // message only. A failed header delete can follow a detail delete that already
                // succeeded.
                throw new Exception(string.Format("Delete: {0}", ex.Message));
            }
        }
        #endregion
    }
}
