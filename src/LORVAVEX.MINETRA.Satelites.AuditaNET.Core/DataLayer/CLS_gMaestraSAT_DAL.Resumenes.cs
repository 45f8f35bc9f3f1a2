/*
 * Saves one master record, holding invoice and payroll fields, to a book table, and fetches
 * summary reports from stored procedures. Update turns a CLS_gMaestraInfo into a list of typed
 * field values. It then looks up the header table name for BookName, stores it in the inherited
 * HeaderTableName, and writes by ID only when that name is not blank. Each report method fills a
 * Hashtable with named parameters, including the current user's Iniciales, and returns the
 * DataTable that SqlHelper builds from the stored procedure on the system connection string.
 */
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    public partial class CLS_gMaestraSAT_DAL : LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_gMaestraDAL
    {
        #region Métodos
        /// <summary>
        /// Returns the result of Functions.UpdateinBook. It returns 0 with no write when
        /// gMaestraInfo is null or when no header table name is found for BookName.
        /// </summary>
        public override int Update(CLS_gMaestraInfo gMaestraInfo, CLS_gMaestraInfo.FieldNames FieldName)
        {
            if (gMaestraInfo != null)
            {
                // Each value is passed as a string with a type tag. Booleans and several numeric
                // fields, such as IdPDF and AgrupacionId, are tagged MONETARY and not given a type
                // of their own.
                List<CLS_FieldValues> CamposLibro = new List<CLS_FieldValues>();
                CamposLibro.Add(new CLS_FieldValues(FieldName.FechaTimbrado, gMaestraInfo.FechaTimbrado.ToString(), ModEnums.FieldType.DATETIME));
                CamposLibro.Add(new CLS_FieldValues(FieldName.Folio, gMaestraInfo.Folio, ModEnums.FieldType.STRING));
                CamposLibro.Add(new CLS_FieldValues(FieldName.Iva, gMaestraInfo.Iva.ToString(), ModEnums.FieldType.MONETARY));
                CamposLibro.Add(new CLS_FieldValues(FieldName.Origen, gMaestraInfo.Origen, ModEnums.FieldType.STRING));
                CamposLibro.Add(new CLS_FieldValues(FieldName.IdPDF, gMaestraInfo.IdPDF.ToString(), ModEnums.FieldType.MONETARY));
                CamposLibro.Add(new CLS_FieldValues(FieldName.RazonSocialEmisor, gMaestraInfo.RazonSocialEmisor, ModEnums.FieldType.STRING));
                CamposLibro.Add(new CLS_FieldValues(FieldName.RazonSocialReceptor, gMaestraInfo.RazonSocialReceptor, ModEnums.FieldType.STRING));
                CamposLibro.Add(new CLS_FieldValues(FieldName.RFCEmisor, gMaestraInfo.RFCEmisor, ModEnums.FieldType.STRING));
                CamposLibro.Add(new CLS_FieldValues(FieldName.RFCReceptor, gMaestraInfo.RFCReceptor, ModEnums.FieldType.STRING));
                CamposLibro.Add(new CLS_FieldValues(FieldName.Serie, gMaestraInfo.Serie, ModEnums.FieldType.STRING));
                CamposLibro.Add(new CLS_FieldValues(FieldName.Subtotal, gMaestraInfo.Subtotal.ToString(), ModEnums.FieldType.MONETARY));
                CamposLibro.Add(new CLS_FieldValues(FieldName.Total, gMaestraInfo.Total.ToString(), ModEnums.FieldType.MONETARY));
                CamposLibro.Add(new CLS_FieldValues(FieldName.XML, gMaestraInfo.XML, ModEnums.FieldType.STRING));
                // ID is written as a field here and is also passed on its own to UpdateinBook
                // below as the row to update.
                CamposLibro.Add(new CLS_FieldValues(FieldName.ID, gMaestraInfo.ID.ToString(), ModEnums.FieldType.LONGFIELD));
                CamposLibro.Add(new CLS_FieldValues(FieldName.TipoComprobante, gMaestraInfo.TipoComprobante, ModEnums.FieldType.STRING));
                CamposLibro.Add(new CLS_FieldValues(FieldName.AgrupacionId, gMaestraInfo.AgrupacionId.ToString(), ModEnums.FieldType.MONETARY));
                CamposLibro.Add(new CLS_FieldValues(FieldName.Año, gMaestraInfo.Año.ToString(), ModEnums.FieldType.MONETARY));
                CamposLibro.Add(new CLS_FieldValues(FieldName.Mes, gMaestraInfo.Mes, ModEnums.FieldType.STRING));
                // Booleans become "1" or "0". For example, Cancelado = true sends "1"; the same
                // mapping is used for IsValid and CanceladoContabilizado.
                CamposLibro.Add(new CLS_FieldValues(FieldName.Cancelado, (gMaestraInfo.Cancelado ? 1 : 0).ToString(), ModEnums.FieldType.MONETARY));
                CamposLibro.Add(new CLS_FieldValues(FieldName.Moneda, gMaestraInfo.Moneda, ModEnums.FieldType.STRING));
                CamposLibro.Add(new CLS_FieldValues(FieldName.TipoDeCambio, gMaestraInfo.TipoDeCambio.ToString(), ModEnums.FieldType.MONETARY));
                CamposLibro.Add(new CLS_FieldValues(FieldName.Informacion, gMaestraInfo.Informacion, ModEnums.FieldType.STRING));
                CamposLibro.Add(new CLS_FieldValues(FieldName.IsValid, (gMaestraInfo.IsValid ? 1 : 0).ToString(), ModEnums.FieldType.MONETARY));
                CamposLibro.Add(new CLS_FieldValues(FieldName.ClaveNomina, gMaestraInfo.ClaveNomina, ModEnums.FieldType.STRING));
                CamposLibro.Add(new CLS_FieldValues(FieldName.TipoNomina, gMaestraInfo.TipoNomina, ModEnums.FieldType.STRING));
                CamposLibro.Add(new CLS_FieldValues(FieldName.PeriodicidadPago, gMaestraInfo.PeriodicidadPago, ModEnums.FieldType.STRING));
                // A date whose year is 1900 or earlier, such as the DateTime default of year 1, is
                // left out of the field list, so no value is sent for that column. Without this
                // check, an unset date would be written.
                if(gMaestraInfo.FechaPago.Year>1900) CamposLibro.Add(new CLS_FieldValues(FieldName.FechaPago, gMaestraInfo.FechaPago.ToString(), ModEnums.FieldType.DATETIME));
                if (gMaestraInfo.FechaFacturacion.Year > 1900) CamposLibro.Add(new CLS_FieldValues(FieldName.FechaFacturacion, gMaestraInfo.FechaFacturacion.ToString(), ModEnums.FieldType.DATETIME));
                CamposLibro.Add(new CLS_FieldValues(FieldName.CanceladoContabilizado, (gMaestraInfo.CanceladoContabilizado ? 1 : 0).ToString(), ModEnums.FieldType.MONETARY));
                CamposLibro.Add(new CLS_FieldValues(FieldName.Descuento, gMaestraInfo.Descuento.ToString(), ModEnums.FieldType.MONETARY));
                CamposLibro.Add(new CLS_FieldValues(FieldName.ISHPorcentaje, gMaestraInfo.ISHPorcentaje.ToString(), ModEnums.FieldType.MONETARY));
                CamposLibro.Add(new CLS_FieldValues(FieldName.ISHImporte, gMaestraInfo.ISHImporte.ToString(), ModEnums.FieldType.MONETARY));
                // A null LugarExpedicion is sent as an empty string, so no null reaches the field
                // list.
                CamposLibro.Add(new CLS_FieldValues(FieldName.LugarExpedicion, gMaestraInfo.LugarExpedicion != null ? gMaestraInfo.LugarExpedicion.ToString() : string.Empty, ModEnums.FieldType.STRING));

                // The helper gets this DAL's connection string so that the header lookup reads the
                // same database that the update writes to.
                CLS_MAESTRA Maestra = new CLS_MAESTRA() { ConnectionString = ConnectionString };
                // This reassigns the inherited HeaderTableName on every call, so the instance
                // keeps whatever table name the last Update found.
                this.HeaderTableName = Maestra.GetHeaderTableName(this.BookName);
                if (!string.IsNullOrWhiteSpace(this.HeaderTableName)) return Functions.UpdateinBook(this.BookName, CamposLibro, null, gMaestraInfo.ID, ConnectionString);
            }
            return 0;
        }

        /// <summary>
        /// Sends the year, the origin and the user's initials to the annual summary procedure.
        /// </summary>
        public DataTable GetResumenAnual(int Anio, string Origen)
        {
            Hashtable argumentos = new Hashtable();
            argumentos.Add("@Anio", Anio);
            argumentos.Add("@Origen", Origen);
            // The initials are read from gUsuario at call time rather than taken as a parameter.
            // Every report in this class sends them.
            argumentos.Add("@Iniciales", gUsuario.Iniciales);

            // The annual reports pass 900 as the last argument, the monthly report passes 999, and
            // the cancelled report passes none.
            return SqlHelper.GetTableFromStoredProcedure("usp_RPT_AuditaNet_ResumenAnual", argumentos, CONFIG.SystemConnectionString, 900);
        }

        /// <summary>
        /// Sends the same parameters as GetResumenAnual, plus FechaPago as a string that is passed
        /// through unchanged.
        /// </summary>
        public DataTable GetResumenAnualPagos(int Anio, string Origen, string FechaPago)
        {
            Hashtable argumentos = new Hashtable();
            argumentos.Add("@Anio", Anio);
            argumentos.Add("@Origen", Origen);
            argumentos.Add("@Iniciales", gUsuario.Iniciales);
            argumentos.Add("@FechaPago", FechaPago);

            return SqlHelper.GetTableFromStoredProcedure("usp_RPT_AuditaNet_ResumenAnualPagos", argumentos, CONFIG.SystemConnectionString, 900);
        }

        /// <summary>
        /// Sends exactly the same parameters as GetResumenAnualPagos; only the procedure name
        /// differs.
        /// </summary>
        public DataTable GetResumenAnualPagos2(int Anio, string Origen, string FechaPago)
        {
            Hashtable argumentos = new Hashtable();
            argumentos.Add("@Anio", Anio);
            argumentos.Add("@Origen", Origen);
            argumentos.Add("@Iniciales", gUsuario.Iniciales);
            argumentos.Add("@FechaPago", FechaPago);

            return SqlHelper.GetTableFromStoredProcedure("usp_RPT_AuditaNet_ResumenAnualPagos2", argumentos, CONFIG.SystemConnectionString, 900);
        }

        public DataTable GetResumenMensual(int Anio, int Mes, bool MostrarCancelados, string Origen)
        {
            Hashtable argumentos = new Hashtable();
            argumentos.Add("@Anio", Anio);
            argumentos.Add("@Mes", Mes);
            argumentos.Add("@Cancelados", MostrarCancelados ? 1 : 0);
            argumentos.Add("@Origen", Origen);
            argumentos.Add("@Iniciales", gUsuario.Iniciales);

            return SqlHelper.GetTableFromStoredProcedure("usp_RPT_AuditaNet_ResumenMensual", argumentos, CONFIG.SystemConnectionString, 999);
        }

        public DataTable GetResumenMensualCancelados(int Anio, int Mes, string Origen, string NombreReporte)
        {
            Hashtable argumentos = new Hashtable();
            argumentos.Add("@Anio", Anio);
            argumentos.Add("@Mes", Mes);
            argumentos.Add("@Origen", Origen);
            argumentos.Add("@Iniciales", gUsuario.Iniciales);

            // The procedure name is built by prefixing NombreReporte, so "X" calls "USP_RPT_X".
            // The name is inserted as it is, with no check.
            return SqlHelper.GetTableFromStoredProcedure(string.Format("USP_RPT_{0}", NombreReporte), argumentos, CONFIG.SystemConnectionString);
        }
        #endregion
    }
}
