/*
 * Adapts the Guardata comprobante data access class to SAT records by pointing it at the
 * gComprobanteSATENC header and gComprobanteSATDET detail books, with SAT field-name sets. On top
 * of that it builds a dynamic T-SQL script that joins detail, header and gMaestraSAT rows. It also
 * writes a reduced metadata subset of a comprobante through Functions, looks up a row number by
 * UUIDSAT, and applies schema changes. Every method beyond the overrides first resolves physical
 * table names through a CLS_MAESTRA bound to this instance's ConnectionString. When that lookup
 * yields no name, the method does nothing and returns 0 or an empty string.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
    using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
    using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
    using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.Complementos;
    using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
    using LORVAVEX.MINETRA.CoreFoundation.eBOOK;
    using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
    using System.Xml.XPath;

    public class CLS_gComprobanteSAT_DAL : Guardata.Core.DataLayer.CLS_gComprobanteDAL
    {
        /// <summary>
        /// These name sets are what the FieldName and DetalleFieldName overrides hand out, so the
        /// script builder and the metadata methods below read SAT column names.
        /// </summary>
        private CLS_gComprobanteSATFieldNames _FieldNames = new CLS_gComprobanteSATFieldNames();
        private CLS_gComprobanteDetalleSATFieldNames _detalleFIeldNames = new CLS_gComprobanteDetalleSATFieldNames();

        public override object BookDetailName
        {
            get { return "gComprobanteSATDET"; }
        }

        /// <summary>
        /// The base class types this as object, so every use below calls ToString before passing it
        /// to CLS_MAESTRA or Functions.
        /// </summary>
        public override object BookName
        {
            get { return "gComprobanteSATENC"; }
        }

        public override CLS_gComprobanteInfo.FieldNames FieldName
        {
            get { return _FieldNames; }
        }

        public override CLS_gComprobanteDetalleInfo.FieldNames DetalleFieldName
        {
            get { return _detalleFIeldNames; }
        }

        public override string GetStoredProcedureScript()
        {
            CLS_MAESTRA maestra = new CLS_MAESTRA();
            maestra.ConnectionString = this.ConnectionString;
            string TableName = maestra.GetHeaderTableName(this.BookName.ToString());
            // The detail table is looked up from the header book name, not from BookDetailName.
            string bookDetailName = maestra.GetDetailTableName(this.BookName.ToString());

            if (!string.IsNullOrEmpty(bookDetailName) && !string.IsNullOrEmpty(TableName))
            {
                // Only its BookName is used: it qualifies the four SAT master columns and names
                // the joined table.
                CLS_gMaestraSAT_DAL gMaestraSAT = new CLS_gMaestraSAT_DAL();

                StringBuilder script = new StringBuilder();
                script.AppendLine("Declare @nQuery nvarchar(max)");
                // The SELECT sits inside an N'...' literal, so every fragment up to the WHERE
                // clause is plain text. Each fragment ends in a comma except the last detail
                // column, which closes the list before FROM.
                script.Append(string.Format("SET @nQuery = N'SELECT {0}.{1}, {0}.{2}, {0}.{3}, ", TableName.ToUpper(), FieldName.IdgMaestra.ToUpper(), FieldName.Total.ToUpper(), FieldName.Subtotal.ToUpper()));                                                                              
                script.Append(string.Format("{0}.{1}, {0}.{2}, {0}.{3}, ", TableName.ToUpper(), FieldName.Iva.ToUpper(), FieldName.FechaTimbrado.ToUpper(), FieldName.UUID.ToUpper()));
                script.AppendLine(string.Format("{0}.{1}, {0}.{2}, {0}.{3}, ", TableName.ToUpper(), FieldName.Serie.ToUpper(), FieldName.SelloSAT.ToUpper(), FieldName.SelloCFD.ToUpper()));
                script.Append(string.Format("{0}.{1}, {0}.{2}, {0}.{3}, ", TableName.ToUpper(), FieldName.ReceptorRFC.ToUpper(), FieldName.ReceptorRazonSocial.ToUpper(), FieldName.ReceptorPais.ToUpper()));
                script.AppendLine(string.Format("{0}.{1}, {0}.{2}, {0}.{3}, ", TableName.ToUpper(), FieldName.ReceptorNoExterior.ToUpper(), FieldName.ReceptorMunicipio.ToUpper(), FieldName.ReceptorEstado.ToUpper()));
                script.AppendLine(string.Format("{0}.{1}, {0}.{2}, {0}.{3}, ", TableName.ToUpper(), FieldName.ReceptorColonia.ToUpper(), FieldName.ReceptorCodigoPostal.ToUpper(), FieldName.ReceptorCalle.ToUpper()));
                script.Append(string.Format("{0}.{1}, {0}.{2}, {0}.{3}, ", TableName.ToUpper(), FieldName.NoCertificadoSAT.ToUpper(), FieldName.FormaDePago.ToUpper(), FieldName.Folio.ToUpper()));
                script.AppendLine(string.Format("{0}.{1}, {0}.{2}, {0}.{3}, ", TableName.ToUpper(), FieldName.EmisorRFC.ToUpper(), FieldName.EmisorRazonSocial.ToUpper(), FieldName.EmisorPais.ToUpper()));
                script.Append(string.Format("{0}.{1}, {0}.{2}, {0}.{3}, ", TableName.ToUpper(), FieldName.EmisorNoExterior.ToUpper(), FieldName.EmisorMunicipio.ToUpper(), FieldName.EmisorEstado.ToUpper()));
                script.AppendLine(string.Format("{0}.{1}, {0}.{2}, {0}.{3},{0}.{4}, {0}.{5}, {0}.{6}, ", TableName.ToUpper(), FieldName.EmisorColonia.ToUpper(), FieldName.EmisorCodigoPostal.ToUpper(), FieldName.EmisorCalle.ToUpper(), FieldName.ReceptorUsoCFDI, FieldName.CfdiRelacionadoTipoRelacion, FieldName.CfdiRelacionadoUUID));
                // These columns are qualified by gMaestraSAT.BookName rather than by a table name
                // resolved through CLS_MAESTRA.
                script.AppendLine(string.Format("{0}.{1}, {0}.{2}, {0}.{3}, {0}.{4},  ", gMaestraSAT.BookName.ToUpper(), "FechaFacturacionSAT".ToUpper() , "VersionSAT", "MonedaSAT", "LugarExpedicionSAT"));
                script.AppendLine(string.Format("{0}.{1}, {0}.{2}, ", TableName.ToUpper(), FieldName.Descuento.ToUpper(), FieldName.CondicionesDePago.ToUpper()));
                script.Append(string.Format("{0}.{1}, {0}.{2}, {0}.{3}, ", bookDetailName.ToUpper(), DetalleFieldName.ValorUnitario.ToUpper(), DetalleFieldName.Importe.ToUpper(), DetalleFieldName.Cantidad.ToUpper()));
                script.AppendLine(string.Format("{0}.{1}, {0}.{2}, {0}.{3}, {0}.{4}, {0}.{5} ", bookDetailName.ToUpper(), DetalleFieldName.Unidad.ToUpper(), DetalleFieldName.NoIdentificacion.ToUpper(), DetalleFieldName.Descripcion.ToUpper(), DetalleFieldName.ClaveProdServ, DetalleFieldName.ClaveUnidad));
                
                // Each output row is one detail line carrying its header's columns, matched on
                // NUM_DOC.
                script.AppendLine(string.Format("FROM {0} LEFT OUTER JOIN {1} ON {0}.NUM_DOC = {1}.NUM_DOC", bookDetailName.ToUpper(), TableName.ToUpper()));
                // Links each header row to its master record through the IdgMaestra column.
                script.AppendLine(string.Format("JOIN {0} ON {0}.NUM_DOC = {1}.{2}", gMaestraSAT.BookName.ToUpper(), TableName.ToUpper(), FieldName.IdgMaestra.ToUpper()));
                // Closes the literal around @gMaestraIds, which the batch does not declare, so
                // that variable must exist where the script runs. Its text is spliced in as is;
                // for example, '12,15' yields IN (12,15).
                script.AppendLine(string.Format(" WHERE  {0}.{1} IN ('+@gMaestraIds+')'",TableName.ToUpper(), FieldName.IdgMaestra.ToUpper()));
                // exec runs the assembled string as its own batch.
                script.AppendLine("exec (@nQuery)");
              
                return script.ToString();
            }
            else
                return "";
        }

        /// <summary>
        /// forzar a modificar el tamaño de este campo por un error en la captura del uuid
        /// </summary>
        public void AltergComprobanteENC()
        {
            // Any failure, including a missing table or column, is swallowed, so callers get no
            // error.
            try
            {
                CLS_MAESTRA maestra = new CLS_MAESTRA();
                maestra.ConnectionString = this.ConnectionString;
                string TableName = maestra.GetHeaderTableName(this.BookName.ToString());
                if (!string.IsNullOrEmpty(TableName))
                {
                    // Changes CfdiRelacionadoUUIDSAT on the header table to a nullable
                    // Nvarchar(4000).
                    string query = string.Format("ALTER TABLE {0} ALTER COLUMN [{1}] Nvarchar(4000) null;", TableName, "CfdiRelacionadoUUIDSAT");
                    PROCNASA.DataAccess.SqlHelper.ExecuteNonQuery(query, this.ConnectionString, 99);
                }
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Writes only eight header fields, keyed by gComprobanteSAT.Id. Returns the Functions
        /// result, or 0 when the entity is null or the table name is blank.
        /// </summary>
        public int UpdateMetadata(CLS_gComprobanteInfo gComprobanteSAT)
        {
            try
            {
                if (gComprobanteSAT != null)
                {
                    List<CLS_FieldValues> FieldVals = new List<CLS_FieldValues>();
                    FieldVals.Add(new CLS_FieldValues(FieldName.UUID, gComprobanteSAT.UUID, ModEnums.FieldType.Text));
                    FieldVals.Add(new CLS_FieldValues(FieldName.EmisorRFC, gComprobanteSAT.EmisorRFC, ModEnums.FieldType.Text));
                    FieldVals.Add(new CLS_FieldValues(FieldName.EmisorRazonSocial, gComprobanteSAT.EmisorRazonSocial, ModEnums.FieldType.Text));
                    FieldVals.Add(new CLS_FieldValues(FieldName.ReceptorRFC, gComprobanteSAT.ReceptorRFC, ModEnums.FieldType.Text));
                    FieldVals.Add(new CLS_FieldValues(FieldName.ReceptorRazonSocial, gComprobanteSAT.ReceptorRazonSocial, ModEnums.FieldType.Text));
                    // Dates and numbers are passed as ToString text with a DateTime or Decimal
                    // tag, so their format follows the current culture.
                    FieldVals.Add(new CLS_FieldValues(FieldName.FechaTimbrado, gComprobanteSAT.FechaTimbrado.ToString(), ModEnums.FieldType.DateTime));
                    FieldVals.Add(new CLS_FieldValues(FieldName.Total, gComprobanteSAT.Total.ToString(), ModEnums.FieldType.Decimal));
                    FieldVals.Add(new CLS_FieldValues(FieldName.IdgMaestra, gComprobanteSAT.IdgMaestra.ToString(), ModEnums.FieldType.Decimal));

                    CLS_MAESTRA maestra = new CLS_MAESTRA();
                    maestra.ConnectionString = this.ConnectionString;
                    // IsNullOrWhiteSpace also treats a name made only of spaces as missing and
                    // skips the write.
                    string TableName = maestra.GetHeaderTableName(this.BookName.ToString());
                    if (!string.IsNullOrWhiteSpace(TableName))
                        return Functions.UpdateinBook(this.BookName.ToString(), FieldVals,null, gComprobanteSAT.Id, ConnectionString);
                }
                return 0;
            }
            catch (Exception ex)
            {
                // Failures come back as a plain Exception whose message is prefixed with the
                // method name.
                throw new Exception(string.Format("UpdateMetadata: {0}", ex.Message));
            }

        }

        /// <summary>
        /// Uses the same field list as UpdateMetadata plus InvoiceDate, which the update leaves
        /// untouched. Returns the Functions result, or 0 for a null entity or a blank table name.
        /// </summary>
        public int InsertMetadata(CLS_gComprobanteInfo gComprobanteSAT)
        {
            try
            {                
                if (gComprobanteSAT != null)
                {                    
                    List<CLS_FieldValues> FieldVals = new List<CLS_FieldValues>();
                    FieldVals.Add(new CLS_FieldValues(FieldName.UUID, gComprobanteSAT.UUID, ModEnums.FieldType.Text));
                    FieldVals.Add(new CLS_FieldValues(FieldName.EmisorRFC, gComprobanteSAT.EmisorRFC, ModEnums.FieldType.Text));
                    FieldVals.Add(new CLS_FieldValues(FieldName.EmisorRazonSocial, gComprobanteSAT.EmisorRazonSocial, ModEnums.FieldType.Text));
                    FieldVals.Add(new CLS_FieldValues(FieldName.ReceptorRFC, gComprobanteSAT.ReceptorRFC, ModEnums.FieldType.Text));
                    FieldVals.Add(new CLS_FieldValues(FieldName.ReceptorRazonSocial, gComprobanteSAT.ReceptorRazonSocial, ModEnums.FieldType.Text));
                    FieldVals.Add(new CLS_FieldValues(FieldName.FechaTimbrado, gComprobanteSAT.FechaTimbrado.ToString(), ModEnums.FieldType.DateTime));
                    FieldVals.Add(new CLS_FieldValues(FieldName.Total, gComprobanteSAT.Total.ToString(), ModEnums.FieldType.Decimal));
                    FieldVals.Add(new CLS_FieldValues(FieldName.InvoiceDate, gComprobanteSAT.InvoiceDate.ToString(), ModEnums.FieldType.DateTime));
                    FieldVals.Add(new CLS_FieldValues(FieldName.IdgMaestra, gComprobanteSAT.IdgMaestra.ToString(), ModEnums.FieldType.Decimal));

                    CLS_MAESTRA maestra = new CLS_MAESTRA();
                    maestra.ConnectionString = this.ConnectionString;
                    string TableName = maestra.GetHeaderTableName(this.BookName.ToString());
                    if (!string.IsNullOrWhiteSpace(TableName))
                        return Functions.InsertinBook(this.BookName.ToString(), FieldVals, null, this.ConnectionString);
                }
                return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("InsertMetadata: {0}", ex.Message));
            }

        }

        /// <summary>
        /// Returns the first Num_Doc whose UUIDSAT equals the given text. Returns 0 when nothing
        /// matches or the table name is empty. Rows with Num_Doc 0 or below are excluded.
        /// </summary>
        public int GetIDByUUID(string UUID)
        {
            try
            {
                CLS_MAESTRA maestra = new CLS_MAESTRA();
                maestra.ConnectionString = this.ConnectionString;
                string TableName = maestra.GetHeaderTableName(this.BookName.ToString());
                
                if (!string.IsNullOrEmpty(TableName))
                {
                    // Single quotes are doubled so the value stays inside the literal; for
                    // example, AB'C becomes 'AB''C'. A null UUID becomes an empty string.
                    string query = string.Format("SELECT {0} FROM {1} WHERE ({2} = '{3}') AND (NUM_DOC > 0)",
                            "Num_Doc", TableName,
                            "UUIDSAT", (UUID ?? string.Empty).Replace("'", "''"));
                       
                    DataTable dt = PROCNASA.DataAccess.SqlHelper.ExecuteDatatable(query, this.ConnectionString, 0);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // int.Parse works on the text form, so a non-numeric or oversized Num_Doc
                        // surfaces as an exception. With duplicate UUIDs, no ORDER BY fixes which
                        // row comes first.
                        return int.Parse(dt.Rows[0]["Num_Doc"].ToString());
                    }
                }
                return 0;
            }
            catch (Exception ex)
            {
                // The error is wrapped with a fixed prefix, as in the metadata methods.
                throw new Exception(string.Format("GetEntityObjectsByUUID: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Adds a Float column IvaTraslado to the detail table when it is absent. The
        /// INFORMATION_SCHEMA check makes repeated calls do nothing.
        /// </summary>
        public void AlterTableFieldIva()
        {
            try
            {
                CLS_MAESTRA maestra = new CLS_MAESTRA();
                maestra.ConnectionString = this.ConnectionString;
                // The detail table is resolved from the header book name, as in
                // GetStoredProcedureScript.
                string TableName = maestra.GetDetailTableName(this.BookName.ToString());
                if (!string.IsNullOrEmpty(TableName))
                {
                    string query = string.Format(
                        "IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE (TABLE_NAME='{0}') AND (COLUMN_NAME='{1}')) ALTER TABLE {0} ADD [{1}] Float; ",
                        TableName, "IvaTraslado");
                    PROCNASA.DataAccess.SqlHelper.ExecuteNonQuery(query, this.ConnectionString, 99);
                }
            }
            catch (Exception ex)
            {
                // Errors reach the caller, unlike in AltergComprobanteENC.
                throw ex;
            }
        }

        /// <summary>
        /// Follows the same pattern as AlterTableFieldIva for the IEPSTraslado column: added once,
        /// skipped when it already exists, and errors passed to the caller.
        /// </summary>
        public void AlterTableFieldIEPS()
        {
            try
            {
                CLS_MAESTRA maestra = new CLS_MAESTRA();
                maestra.ConnectionString = this.ConnectionString;
                string TableName = maestra.GetDetailTableName(this.BookName.ToString());
                if (!string.IsNullOrEmpty(TableName))
                {
                    string query = string.Format(
                        "IF NOT EXISTS (SELECT * FROM INFORMATION_SCHEMA.COLUMNS WHERE (TABLE_NAME='{0}') AND (COLUMN_NAME='{1}') ) ALTER TABLE {0} ADD [{1}] Float; ",
                        TableName, "IEPSTraslado");
                    PROCNASA.DataAccess.SqlHelper.ExecuteNonQuery(query, this.ConnectionString, 99);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
