/*
 * Writes one invoice, keyed by its uuid, into gMaestraSat, its comprobante header and detail
 * tables, its tax tables and, when payments are given, a nested payment-complement tree. It builds
 * the whole T-SQL batch as text, runs it in one call and returns the master row's document number.
 * Each row that already exists is updated, and its children are deleted and inserted again. New
 * rows take their NUM_DOC from the FOL_ACT counter of a named dbconf_bloq block, which is then
 * incremented. SQL variables carry ids from earlier statements to later ones, so statement order
 * matters, and the batch's try/catch commits everything or rolls everything back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Data.SqlClient;
using LORVAVEX.PROCNASA;
using GLOBAL = LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Pagos;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    public partial class CLS_gMaestraSAT_DAL : CLS_gMaestraDAL
    {
        /// <summary>
        /// Doubles each single quote so the text fits inside a quoted SQL literal, for example
        /// O'Brien becomes O''Brien. A null value returns null, and string concatenation and
        /// string.Format both render null as empty, so a null field is written as ''.
        /// </summary>
        private static string EscaparTexto(object valor)
        {
            return valor == null ? null : valor.ToString().Replace("'", "''");
        }

        /// <summary>
        /// Returns the gMaestraSat num_doc of the saved document, taken from the batch's final
        /// select. ImpuestosTrasladados and ImpuestosRetenidos are looped over without a null
        /// check, so they must be lists, though they may be empty. When Pagos is null or empty, the
        /// whole payment section is skipped, including its deletes, so existing payment rows stay
        /// as they are. ComprobanteInfo.Detalle may be null. The method also changes several string
        /// properties on MaestraInfo, and the caller sees those changes.
        /// </summary>
        public int Save(CLS_gMaestraInfo MaestraInfo, CLS_gComprobanteInfo ComprobanteInfo, List<CLS_ImpuestosTrasladosInfo> ImpuestosTrasladados, List<CLS_ImpuestosRetencionesInfo> ImpuestosRetenidos, List<CLS_PagoSATInfo> Pagos = null)
        {
            // Collects the entire batch. Nothing reaches the database until ExecuteScalar on the
            // last line, so a failure in the C# code that builds the text leaves the database
            // untouched.
            System.Text.StringBuilder l_builder = new System.Text.StringBuilder();
            // Used only to turn table keys into the table names written into the SQL. The same key
            // strings are reused later as des_bloq values in the counter lookups.
            CLS_MAESTRA objBook = new CLS_MAESTRA();

            // The tax tables are resolved once here. Their names are used both for the deletes and
            // for the inserts of every tax row further down.
            string _stImpuestosTrasladados = objBook.GetHeaderTableName("Aud_ImpuestosTraslados");
            string _stImpuestosRetenidos = objBook.GetHeaderTableName("Aud_ImpuestosRetenciones");

            //Aqui se comienza a guardar el encabezado del documento
            MaestraInfo.RazonSocialEmisor = MaestraInfo.RazonSocialEmisor != null ? MaestraInfo.RazonSocialEmisor : "";
            // Null text properties are replaced by empty strings before any SQL is built, so every
            // later use gets a non-null string. AcuseCancelado is checked with IsNullOrEmpty,
            // which leads to the same result.
            MaestraInfo.RazonSocialReceptor = MaestraInfo.RazonSocialReceptor != null ? MaestraInfo.RazonSocialReceptor : "";
            MaestraInfo.Serie = MaestraInfo.Serie != null ? MaestraInfo.Serie : "";
            MaestraInfo.Folio = MaestraInfo.Folio != null ? MaestraInfo.Folio : "";
            MaestraInfo.Informacion = MaestraInfo.Informacion != null ? MaestraInfo.Informacion : "";
            MaestraInfo.AcuseCancelado = !string.IsNullOrEmpty(MaestraInfo.AcuseCancelado) ? MaestraInfo.AcuseCancelado : "";
            MaestraInfo.ClaveNomina = MaestraInfo.ClaveNomina != null ? MaestraInfo.ClaveNomina : "";
            MaestraInfo.TipoNomina = MaestraInfo.TipoNomina != null ? MaestraInfo.TipoNomina : "";
            MaestraInfo.PeriodicidadPago = MaestraInfo.PeriodicidadPago != null ? MaestraInfo.PeriodicidadPago : "";

            // H gives the hour without a leading zero, so 9:05:00 is written as 9:05:00, not
            // 09:05:00.
            string fha_pago = MaestraInfo.FechaPago.ToString("yyyy-MM-dd H:mm:ss");
            // A payment date that was never set is default(DateTime), whose Year is 1. In that
            // case a fixed literal is written instead of the year-1 date. Any other date keeps the
            // formatted value from the line above.
            fha_pago = MaestraInfo.FechaPago.Year == 1 ? "1953-01-01 00:00:000" : fha_pago;

            // Supplies the gMaestraSat column names. The UPDATE and the INSERT both take their
            // column names from it, so renaming a column here changes both statements.
            CLS_gMaestraSATFieldNames _fields = new CLS_gMaestraSATFieldNames();

            // @IdMaestra ends up holding the master num_doc and is what the batch returns. @Id
            // numbers the tax rows. @BookId is reused in turn by the master, comprobante and tax
            // sections.
            l_builder.AppendLine("declare @IdMaestra numeric(9,0);");
            l_builder.AppendLine("declare @Id numeric(9,0);");
            l_builder.AppendLine("declare @BookId numeric(9,0);");
            // The transaction begins before the try block, so the catch block can roll back every
            // statement that came before the failure.
            l_builder.AppendLine("begin tran");
            l_builder.AppendLine("begin try");

            // Finds an existing master row by uuid. If no row matches, a SELECT assignment leaves
            // @IdMaestra NULL, and NULL > 0 is not true, so the insert branch runs.
            l_builder.AppendLine(string.Format("select @IdMaestra = isnull(num_doc, 0) from gmaestraSAT where uuidSAT = '{0}' and num_doc > 0", EscaparTexto(MaestraInfo.uuid)));

            l_builder.AppendLine("if (@IdMaestra > 0)");
            l_builder.AppendLine("begin");
            #region UPDATE gMaestraSAT
            // Existing document: every stored column is overwritten with the values from
            // MaestraInfo. @IdMaestra keeps the num_doc found by the lookup, so the row's number
            // stays the same.
            l_builder.AppendLine(" UPDATE gMaestraSat SET ");
            l_builder.Append(_fields.FechaTimbrado + " = '" + MaestraInfo.FechaTimbrado.ToString("yyyy-MM-dd H:mm:ss") + "',");
            l_builder.Append(_fields.Folio + " = '" + EscaparTexto(MaestraInfo.Folio) + "',");
            l_builder.Append(_fields.Origen + " = '" + Funciones.sqlEscape(MaestraInfo.Origen) + "',");
            // Numeric fields are written without quotes and booleans as 1 or 0. Text fields go
            // through one of the two escape helpers.
            l_builder.Append(_fields.IdPDF + " = " + MaestraInfo.IdPDF + ",");
            l_builder.Append(_fields.RazonSocialEmisor + " = '" + Funciones.sqlEscape(MaestraInfo.RazonSocialEmisor) + "',");
            l_builder.Append(_fields.RazonSocialReceptor + " = '" + Funciones.sqlEscape(MaestraInfo.RazonSocialReceptor) + "',");
            l_builder.Append(_fields.RFCEmisor + " = '" + Funciones.sqlEscape(MaestraInfo.RFCEmisor) + "',");
            l_builder.Append(_fields.RFCReceptor + " = '" + Funciones.sqlEscape(MaestraInfo.RFCReceptor) + "',");
            l_builder.Append(_fields.Serie + " = '" + EscaparTexto(MaestraInfo.Serie) + "',");
            l_builder.Append(_fields.Subtotal + " = " + MaestraInfo.Subtotal + ",");
            l_builder.Append(_fields.Total + " = " + MaestraInfo.Total + ",");
            l_builder.Append(_fields.TipoComprobante + " = '" + Funciones.sqlEscape(MaestraInfo.TipoComprobante) + "',");
            l_builder.Append(_fields.AgrupacionId + " = " + MaestraInfo.AgrupacionId + ",");
            l_builder.Append(_fields.Año + " = " + MaestraInfo.Año + ",");
            l_builder.Append(_fields.Mes + " = '" + EscaparTexto(MaestraInfo.Mes) + "',");
            l_builder.Append(_fields.Cancelado + " = " + (MaestraInfo.Cancelado ? "1" : "0") + ",");
            l_builder.Append(_fields.Moneda + " = '" + Funciones.sqlEscape(MaestraInfo.Moneda) + "',");
            l_builder.Append(_fields.TipoDeCambio + " = " + MaestraInfo.TipoDeCambio + ",");
            l_builder.Append(_fields.Informacion + " = '" + Funciones.sqlEscape(MaestraInfo.Informacion) + "',");
            l_builder.Append(_fields.IsValid + " = " + (MaestraInfo.IsValid ? "1" : "0") + ",");
            l_builder.Append(_fields.ClaveNomina + " = '" + Funciones.sqlEscape(Convert.ToString(MaestraInfo.ClaveNomina)) + "',");
            l_builder.Append(_fields.TipoNomina + " = '" + Funciones.sqlEscape(Convert.ToString(MaestraInfo.TipoNomina)) + "',");
            l_builder.Append(_fields.PeriodicidadPago + " = '" + Funciones.sqlEscape(Convert.ToString(MaestraInfo.PeriodicidadPago)) + "',");
            l_builder.Append(_fields.FechaPago + " = '" + fha_pago + "',");
            l_builder.Append(_fields.FechaFacturacion + " = '" + MaestraInfo.FechaFacturacion.ToString("yyyy-MM-dd H:mm:ss") + "',");
            l_builder.Append(_fields.CanceladoContabilizado + " = " + (MaestraInfo.CanceladoContabilizado ? "1" : "0") + ",");
            l_builder.Append(_fields.AcuseCancelado + " = '" + Funciones.sqlEscape(MaestraInfo.AcuseCancelado) + "',");
            l_builder.Append(_fields.Iva + " = " + MaestraInfo.Iva + ",");
            l_builder.Append(_fields.uuid + " = '" + EscaparTexto(MaestraInfo.uuid) + "',");
            l_builder.Append(_fields.Descuento + " = " + MaestraInfo.Descuento + ",");
            l_builder.Append(_fields.ISHPorcentaje + " = " + MaestraInfo.ISHPorcentaje + ",");
            l_builder.Append(_fields.ISHImporte + " = " + MaestraInfo.ISHImporte + ",");
            l_builder.Append(_fields.VersionCFDI + " = '" + EscaparTexto(MaestraInfo.VersionCFDI) + "',");
            l_builder.Append(_fields.XML + " = '" + Funciones.sqlEscape(MaestraInfo.XML) + "',");
            // The audit columns take the client clock and the current user's initials from
            // GLOBAL.gUsuario. This is the last SET item, so it has no trailing comma.
            l_builder.Append("FHA_CAMBIO='" + System.DateTime.Now.ToString("yyyy-MM-dd H:mm:ss") + "', ULTIMOUSR='" + GLOBAL.gUsuario.Iniciales + "'");
            // The update is keyed by uuid, the same value the lookup used, not by @IdMaestra.
            l_builder.AppendLine("WHERE " + _fields.uuid + "='" + EscaparTexto(MaestraInfo.uuid) + "'");
            #endregion UPDATE gMaestraSAT
            l_builder.AppendLine("end");
            l_builder.AppendLine("else");
            l_builder.AppendLine("begin");
            // New document: the block named by BookName gives @BookId and the next number. For
            // example, if FOL_ACT is 500, the new row gets NUM_DOC 500 and the update below raises
            // the counter to 501. If no active block matches, both variables keep their previous
            // values.
            l_builder.AppendLine(string.Format("select @BookId = cve_bloq, @IdMaestra = FOL_ACT from dbconf_bloq where des_bloq = '{0}' and estatus = 'A'", BookName));
            l_builder.AppendLine("INSERT INTO gMaestraSat ( ");
            // The column list must stay in the same order as the VALUES written below. Adding a
            // column means adding it to this list, to the VALUES and to the UPDATE above.
            l_builder.Append(_fields.FechaTimbrado + "," + _fields.Folio + "," + _fields.Origen + "," + _fields.IdPDF + "," + _fields.RazonSocialEmisor + ",");
            l_builder.Append(_fields.RazonSocialReceptor + "," + _fields.RFCEmisor + "," + _fields.RFCReceptor + "," + _fields.Serie + "," + _fields.Subtotal + ",");
            l_builder.Append(_fields.Total + "," + _fields.uuid + "," + _fields.XML + "," + _fields.TipoComprobante + "," + _fields.AgrupacionId + ",");
            l_builder.Append(_fields.Año + "," + _fields.Mes + "," + _fields.Cancelado + "," + _fields.Moneda + "," + _fields.TipoDeCambio + ",");
            l_builder.Append(_fields.Informacion + "," + _fields.IsValid + "," + _fields.ClaveNomina + "," + _fields.TipoNomina + "," + _fields.PeriodicidadPago + ",");
            l_builder.Append(_fields.FechaPago + "," + _fields.FechaFacturacion + "," + _fields.CanceladoContabilizado + "," + _fields.AcuseCancelado + "," + _fields.Descuento + "," + _fields.ISHPorcentaje + "," + _fields.ISHImporte + "," + _fields.Iva + "," + _fields.VersionCFDI + ",");
            // These columns take @BookId, the current time, the user's initials, 0, 0 and the new
            // @IdMaestra, in that order.
            l_builder.Append("CVE_BLOQ,FHA_ALTA,USUARIO,NUMDOCPADRE,BLQPADRE,NUM_DOC");
            l_builder.AppendLine(")VALUES(");
            // The values follow the column order above, using the same escaping and formatting as
            // the UPDATE branch.
            l_builder.Append("'" + MaestraInfo.FechaTimbrado.ToString("yyyy-MM-dd H:mm:ss") + "','" + EscaparTexto(MaestraInfo.Folio) + "','" + Funciones.sqlEscape(MaestraInfo.Origen) + "'," + MaestraInfo.IdPDF + ",'" + Funciones.sqlEscape(MaestraInfo.RazonSocialEmisor) + "',");
            l_builder.Append("'" + Funciones.sqlEscape(MaestraInfo.RazonSocialReceptor) + "','" + Funciones.sqlEscape(MaestraInfo.RFCEmisor) + "','" + Funciones.sqlEscape(MaestraInfo.RFCReceptor) + "','" + EscaparTexto(MaestraInfo.Serie) + "'," + MaestraInfo.Subtotal + ",");
            l_builder.Append(MaestraInfo.Total + ",'" + EscaparTexto(MaestraInfo.uuid) + "','" + Funciones.sqlEscape(MaestraInfo.XML) + "','" + Funciones.sqlEscape(MaestraInfo.TipoComprobante) + "'," + MaestraInfo.AgrupacionId + ",");
            l_builder.Append(MaestraInfo.Año + ",'" + EscaparTexto(MaestraInfo.Mes) + "'," + (MaestraInfo.Cancelado ? "1" : "0") + ",'" + Funciones.sqlEscape(MaestraInfo.Moneda) + "'," + MaestraInfo.TipoDeCambio + ",");
            l_builder.Append("'" + Funciones.sqlEscape(MaestraInfo.Informacion) + "'," + (MaestraInfo.IsValid ? "1" : "0") + ",'" + Funciones.sqlEscape(Convert.ToString(MaestraInfo.ClaveNomina)) + "','" + Funciones.sqlEscape(Convert.ToString(MaestraInfo.TipoNomina)) + "','" + Funciones.sqlEscape(Convert.ToString(MaestraInfo.PeriodicidadPago)) + "',");
            l_builder.Append("'" + fha_pago + "','" + MaestraInfo.FechaFacturacion.ToString("yyyy-MM-dd H:mm:ss") + "'," + (MaestraInfo.CanceladoContabilizado ? "1" : "0") + ",'" + Funciones.sqlEscape(MaestraInfo.AcuseCancelado) + "'," + MaestraInfo.Descuento + "," + MaestraInfo.ISHPorcentaje + "," + MaestraInfo.ISHImporte + "," + MaestraInfo.Iva + ",'" + EscaparTexto(Convert.ToString(MaestraInfo.VersionCFDI)) + "',");
            l_builder.Append("@BookId,'" + System.DateTime.Now.ToString("yyyy-MM-dd H:mm:ss") + "','" + GLOBAL.gUsuario.Iniciales + "',0,0,@IdMaestra");
            l_builder.AppendLine(")");
            // Raises the counter only after the insert, inside the same transaction, so a rollback
            // also undoes the raised number.
            l_builder.AppendLine("update dbconf_bloq set fol_act = fol_act + 1 where cve_bloq = @BookId");
            l_builder.AppendLine("end");

            // The header and detail tables of the comprobante both come from the key
            // gComprobanteSATENC.
            string _stComprobanteHeader = objBook.GetHeaderTableName("gComprobanteSATENC");
            string _stComprobanteDetail = objBook.GetDetailTableName("gComprobanteSATENC");

            // @IdComprobante holds the header's num_doc. @cve_enc holds the value that detail rows
            // store in CVE_ENC.
            l_builder.AppendLine("declare @IdComprobante numeric(9,0)");
            l_builder.AppendLine("declare @cve_enc numeric(9,0)");

            // Finds the header by the master's uuid, not by ComprobanteInfo.UUID. A match also
            // replaces @BookId with that row's cve_bloq, which the detail inserts later use.
            l_builder.AppendLine(string.Format("select @IdComprobante = num_doc, @cve_enc = cve_enc, @BookId = cve_bloq from {0} where uuidSAT = '{1}' and num_doc > 0", _stComprobanteHeader, EscaparTexto(MaestraInfo.uuid)));
            l_builder.AppendLine("if (@IdComprobante > 0)");
            l_builder.AppendLine("begin");
            // Existing header: fha_cambio takes the server time from getdate(), while the master
            // row above took the client clock.
            l_builder.AppendLine(string.Format("update {0} set fha_cambio = getdate(), ultimousr = '{1}',", _stComprobanteHeader, GLOBAL.gUsuario.Iniciales));
            l_builder.Append(string.Format("{0} = '{1}', ", "CantidadConLetraSAT", Funciones.sqlEscape(ComprobanteInfo.CantidadConLetra)));
            l_builder.Append(string.Format("{0} = '{1}', ", "CondicionesDePagoSAT", Funciones.sqlEscape(ComprobanteInfo.CondicionesDePago)));
            l_builder.Append(string.Format("{0} = '{1}', ", "DescuentoSAT", ComprobanteInfo.Descuento));
            l_builder.Append(string.Format("{0} = '{1}', ", "EmisorCalleSAT", Funciones.sqlEscape(ComprobanteInfo.EmisorCalle)));
            l_builder.Append(string.Format("{0} = '{1}', ", "EmisorCodigoPostalSAT", EscaparTexto(ComprobanteInfo.EmisorCodigoPostal)));
            l_builder.Append(string.Format("{0} = '{1}', ", "EmisorColoniaSAT", Funciones.sqlEscape(ComprobanteInfo.EmisorColonia)));
            l_builder.Append(string.Format("{0} = '{1}', ", "EmisorEstadoSAT", Funciones.sqlEscape(ComprobanteInfo.EmisorEstado)));
            l_builder.Append(string.Format("{0} = '{1}', ", "EmisorMunicipioSAT", Funciones.sqlEscape(ComprobanteInfo.EmisorMunicipio)));
            l_builder.Append(string.Format("{0} = '{1}', ", "EmisorNoExteriorSAT", Funciones.sqlEscape(ComprobanteInfo.EmisorNoExterior)));
            l_builder.Append(string.Format("{0} = '{1}', ", "EmisorPaisSAT", Funciones.sqlEscape(ComprobanteInfo.EmisorPais)));
            l_builder.Append(string.Format("{0} = '{1}', ", "EmisorRazonSocialSAT", Funciones.sqlEscape(ComprobanteInfo.EmisorRazonSocial)));
            l_builder.Append(string.Format("{0} = '{1}', ", "EmisorRFCSAT", Funciones.sqlEscape(ComprobanteInfo.EmisorRFC)));
            // This table receives the stamp date as MM/dd/yyyy HH:mm:ss, a different format from
            // the one used for gMaestraSat.
            l_builder.Append(string.Format("{0} = '{1}', ", "FechaTimbradoSAT", ComprobanteInfo.FechaTimbrado.ToString("MM/dd/yyyy HH:mm:ss")));
            l_builder.Append(string.Format("{0} = '{1}', ", "FolioSAT", EscaparTexto(ComprobanteInfo.Folio)));
            l_builder.Append(string.Format("{0} = '{1}', ", "FormaDePagoSAT", Funciones.sqlEscape(ComprobanteInfo.FormaDePago)));
            // Links the header to the master through @IdMaestra, which by now holds the master
            // num_doc from either branch.
            l_builder.Append(string.Format("{0} = @IdMaestra, ", "IdgMaestraSAT"));
            l_builder.Append(string.Format("{0} = {1}, ", "IvaSAT", ComprobanteInfo.Iva));
            l_builder.Append(string.Format("{0} = '{1}', ", "SATNoCertificadoSAT", Funciones.sqlEscape(ComprobanteInfo.NoCertificadoSAT)));
            l_builder.Append(string.Format("{0} = '{1}', ", "ReceptorCalleSAT", Funciones.sqlEscape(ComprobanteInfo.ReceptorCalle)));
            l_builder.Append(string.Format("{0} = '{1}', ", "ReceptorCodigoPostalSAT", EscaparTexto(ComprobanteInfo.ReceptorCodigoPostal)));
            l_builder.Append(string.Format("{0} = '{1}', ", "ReceptorColoniaSAT", Funciones.sqlEscape(ComprobanteInfo.ReceptorColonia)));
            l_builder.Append(string.Format("{0} = '{1}', ", "ReceptorEstadoSAT", Funciones.sqlEscape(ComprobanteInfo.ReceptorEstado)));
            l_builder.Append(string.Format("{0} = '{1}', ", "ReceptorMunicipioSAT", Funciones.sqlEscape(ComprobanteInfo.ReceptorMunicipio)));
            l_builder.Append(string.Format("{0} = '{1}', ", "ReceptorNoExteriorSAT", Funciones.sqlEscape(ComprobanteInfo.ReceptorNoExterior)));
            l_builder.Append(string.Format("{0} = '{1}', ", "ReceptorPaisSAT", Funciones.sqlEscape(ComprobanteInfo.ReceptorPais)));
            l_builder.Append(string.Format("{0} = '{1}', ", "ReceptorRazonSocialSAT", Funciones.sqlEscape(ComprobanteInfo.ReceptorRazonSocial)));
            l_builder.Append(string.Format("{0} = '{1}', ", "ReceptorRFCSAT", Funciones.sqlEscape(ComprobanteInfo.ReceptorRFC)));
            l_builder.Append(string.Format("{0} = '{1}', ", "SelloCFDSAT", Funciones.sqlEscape(ComprobanteInfo.SelloCFD)));
            l_builder.Append(string.Format("{0} = '{1}', ", "SATSelloSAT", Funciones.sqlEscape(ComprobanteInfo.SelloSAT)));
            l_builder.Append(string.Format("{0} = '{1}', ", "SerieSAT", EscaparTexto(ComprobanteInfo.Serie)));
            l_builder.Append(string.Format("{0} = {1}, ", "SubtotalSAT", ComprobanteInfo.Subtotal));
            l_builder.Append(string.Format("{0} = {1}, ", "TotalSAT", ComprobanteInfo.Total));
            l_builder.Append(string.Format("{0} = '{1}', ", "ConfirmacionSAT", EscaparTexto(ComprobanteInfo.Confirmacion)));
            l_builder.Append(string.Format("{0} = '{1}', ", "TipoRelacionSAT", EscaparTexto(ComprobanteInfo.CfdiRelacionadoTipoRelacion)));
            l_builder.Append(string.Format("{0} = '{1}', ", "CfdiRelacionadoUUIDSAT", EscaparTexto(ComprobanteInfo.CfdiRelacionadoUUID)));
            l_builder.Append(string.Format("{0} = '{1}', ", "ReceptorResidenciafiscalSAT", EscaparTexto(ComprobanteInfo.ReceptorResidenciafiscal)));
            l_builder.Append(string.Format("{0} = '{1}', ", "ReceptorNumRegIdTribSAT", EscaparTexto(ComprobanteInfo.ReceptorNumregidtrib)));
            // This is the last SET item, so it has no trailing comma before the where clause.
            l_builder.Append(string.Format("{0} = '{1}' ", "ReceptorUsoCFDISAT", EscaparTexto(ComprobanteInfo.ReceptorUsoCFDI)));
            // The update is keyed by the num_doc found in the lookup. The lookup itself used the
            // uuid.
            l_builder.AppendLine(string.Format("where {0} = @IdComprobante; ", "Num_Doc"));
            l_builder.AppendLine("end");
            l_builder.AppendLine("else");
            l_builder.AppendLine("begin");
            // New header: the number comes from the gComprobanteSATENC block, in the same way as
            // for the master row.
            l_builder.AppendLine(string.Format("select @BookId = cve_bloq, @IdComprobante = FOL_ACT from dbconf_bloq where des_bloq = '{0}' and estatus = 'A'", "gComprobanteSATENC"));
            // CONT_ENC is always 1. The column list must stay aligned with the values written from
            // the values line onward.
            l_builder.AppendLine(string.Format("insert into {0} (CVE_BLOQ, NUM_DOC, FHA_ALTA, USUARIO, CONT_ENC,", _stComprobanteHeader));
            l_builder.Append(string.Format("{0},{1},{2},", "CantidadConLetraSAT", "CondicionesDePagoSAT", "DescuentoSAT"));
            l_builder.Append(string.Format("{0},{1},{2},", "EmisorCalleSAT", "EmisorCodigoPostalSAT", "EmisorColoniaSAT"));
            l_builder.Append(string.Format("{0},{1},{2},", "EmisorEstadoSAT", "EmisorMunicipioSAT", "EmisorNoExteriorSAT"));
            l_builder.Append(string.Format("{0},{1},{2},", "EmisorPaisSAT", "EmisorRazonSocialSAT", "EmisorRFCSAT"));
            l_builder.Append(string.Format("{0},{1},{2},", "FechaTimbradoSAT", "FolioSAT", "FormaDePagoSAT"));
            l_builder.Append(string.Format("{0},{1},{2},", "IdgMaestraSAT", "IvaSAT", "SATNoCertificadoSAT"));
            l_builder.Append(string.Format("{0},{1},{2},", "ReceptorCalleSAT", "ReceptorCodigoPostalSAT", "ReceptorColoniaSAT"));
            l_builder.Append(string.Format("{0},{1},{2},", "ReceptorEstadoSAT", "ReceptorMunicipioSAT", "ReceptorNoExteriorSAT"));
            l_builder.Append(string.Format("{0},{1},{2},", "ReceptorPaisSAT", "ReceptorRazonSocialSAT", "ReceptorRFCSAT"));
            l_builder.Append(string.Format("{0},{1},{2},", "SelloCFDSAT", "SATSelloSAT", "SerieSAT"));
            // UUIDSAT is filled from ComprobanteInfo.UUID. For a later Save to find this row and
            // update it, that value must equal MaestraInfo.uuid.
            l_builder.Append(string.Format("{0},{1},{2},", "SubtotalSAT", "TotalSAT", "UUIDSAT"));
            l_builder.Append(string.Format("{0},{1},{2},", "ConfirmacionSAT", "TipoRelacionSAT", "CfdiRelacionadoUUIDSAT"));
            l_builder.Append(string.Format("{0},{1},{2})", "ReceptorResidenciafiscalSAT", "ReceptorNumRegIdTribSAT", "ReceptorUsoCFDISAT"));
            // The first five values fill the fixed columns: block, number, current time, user and
            // 1.
            l_builder.AppendLine(string.Format("values(@BookId,@IdComprobante,getdate(),'{0}',1,", GLOBAL.gUsuario.Iniciales));
            l_builder.Append(string.Format("'{0}','{1}',{2},", Funciones.sqlEscape(ComprobanteInfo.CantidadConLetra), Funciones.sqlEscape(ComprobanteInfo.CondicionesDePago), ComprobanteInfo.Descuento));
            l_builder.Append(string.Format("'{0}','{1}','{2}',", Funciones.sqlEscape(ComprobanteInfo.EmisorCalle), EscaparTexto(ComprobanteInfo.EmisorCodigoPostal), Funciones.sqlEscape(ComprobanteInfo.EmisorColonia)));
            l_builder.Append(string.Format("'{0}','{1}','{2}',", Funciones.sqlEscape(ComprobanteInfo.EmisorEstado), Funciones.sqlEscape(ComprobanteInfo.EmisorMunicipio), Funciones.sqlEscape(ComprobanteInfo.EmisorNoExterior)));
            l_builder.Append(string.Format("'{0}','{1}','{2}',", Funciones.sqlEscape(ComprobanteInfo.EmisorPais), Funciones.sqlEscape(ComprobanteInfo.EmisorRazonSocial), Funciones.sqlEscape(ComprobanteInfo.EmisorRFC)));
            l_builder.Append(string.Format("'{0}','{1}','{2}',", ComprobanteInfo.FechaTimbrado.ToString("MM/dd/yyyy HH:mm:ss"), EscaparTexto(ComprobanteInfo.Folio), Funciones.sqlEscape(ComprobanteInfo.FormaDePago)));
            l_builder.Append(string.Format("@IdMaestra,{0},'{1}',", ComprobanteInfo.Iva, Funciones.sqlEscape(ComprobanteInfo.NoCertificadoSAT)));
            l_builder.Append(string.Format("'{0}','{1}','{2}',", Funciones.sqlEscape(ComprobanteInfo.ReceptorCalle), EscaparTexto(ComprobanteInfo.ReceptorCodigoPostal), Funciones.sqlEscape(ComprobanteInfo.ReceptorColonia)));
            l_builder.Append(string.Format("'{0}','{1}','{2}',", Funciones.sqlEscape(ComprobanteInfo.ReceptorEstado), Funciones.sqlEscape(ComprobanteInfo.ReceptorMunicipio), Funciones.sqlEscape(ComprobanteInfo.ReceptorNoExterior)));
            l_builder.Append(string.Format("'{0}','{1}','{2}',", Funciones.sqlEscape(ComprobanteInfo.ReceptorPais), Funciones.sqlEscape(ComprobanteInfo.ReceptorRazonSocial), Funciones.sqlEscape(ComprobanteInfo.ReceptorRFC)));
            l_builder.Append(string.Format("'{0}','{1}','{2}',", Funciones.sqlEscape(ComprobanteInfo.SelloCFD), Funciones.sqlEscape(ComprobanteInfo.SelloSAT), EscaparTexto(ComprobanteInfo.Serie)));
            l_builder.Append(string.Format("{0},{1},'{2}',", ComprobanteInfo.Subtotal, ComprobanteInfo.Total, EscaparTexto(ComprobanteInfo.UUID)));
            l_builder.Append(string.Format("'{0}','{1}','{2}',", Funciones.sqlEscape(ComprobanteInfo.Confirmacion), Funciones.sqlEscape(ComprobanteInfo.CfdiRelacionadoTipoRelacion), Funciones.sqlEscape(ComprobanteInfo.CfdiRelacionadoUUID)));
            l_builder.Append(string.Format("'{0}','{1}','{2}');", Funciones.sqlEscape(ComprobanteInfo.ReceptorResidenciafiscal), Funciones.sqlEscape(ComprobanteInfo.ReceptorNumregidtrib), Funciones.sqlEscape(ComprobanteInfo.ReceptorUsoCFDI)));
            // Stores the identity value that the header insert generated. Detail rows written
            // afterwards use it as CVE_ENC. On the update path, @cve_enc comes from the lookup
            // instead.
            l_builder.AppendLine(string.Format("select @cve_enc = scope_identity();"));
            l_builder.AppendLine("update dbconf_bloq set fol_act = fol_act + 1 where cve_bloq = @BookId");
            l_builder.AppendLine("end");
            //Aqui se comienzan a guardar los detalles del documento, por si el documento se esta actualizando primero se borran todas las partidas
            l_builder.AppendLine(string.Format("delete {0} where {1} = @IdComprobante", _stComprobanteDetail, "Num_Doc"));
            // The delete just before this line always removes every detail row of @IdComprobante.
            // Rows are inserted again only when Detalle has items, so a null or empty Detalle
            // leaves the comprobante with no detail rows.
            if (ComprobanteInfo.Detalle != null && ComprobanteInfo.Detalle.Count > 0)
            {
                // Each detail line becomes one insert that shares @BookId, @cve_enc and
                // @IdComprobante. Every row gets CONT_DET 1, and no counter is read or raised for
                // details.
                foreach (CLS_gComprobanteDetalleInfo l_item in ComprobanteInfo.Detalle)
                {
                    // The column order here must match the values appended from the values line
                    // onward.
                    l_builder.AppendLine(string.Format("insert into {0}(CVE_BLOQ,CVE_ENC,NUM_DOC,FHA_ALTA,USUARIO,CONT_DET,", _stComprobanteDetail));
                    l_builder.Append(string.Format("{0},{1},", "Cantidad", "Descripcion"));
                    l_builder.Append(string.Format("{0},{1},{2},", "Importe", "noIdentificacion", "unidad"));
                    l_builder.Append(string.Format("{0},", "valorUnitario"));
                    l_builder.Append(string.Format("{0},{1},{2},", "ClaveProducto", "ClaveProdServ", "ClaveUnidad"));
                    l_builder.Append(string.Format("{0},{1},{2},", "DescuentoConcepto", "TrasladoBase", "TrasladoImpuesto"));
                    l_builder.Append(string.Format("{0},{1},{2},", "TrasladoTipoFactor", "TrasladoTasaoCuota", "TrasladoImporte"));
                    l_builder.Append(string.Format("{0},{1},{2},", "RetencionBase", "RetencionImpuesto", "RetencionTipoFactor"));
                    l_builder.Append(string.Format("{0},{1})", "RetencionTasaoCuota", "RetencionImporte"));
                    l_builder.AppendLine(string.Format("values(@BookId,@cve_enc,@IdComprobante,getdate(),'{0}',1,", GLOBAL.gUsuario.Iniciales));
                    l_builder.Append(string.Format("{0},'{1}',", l_item.Cantidad, Funciones.sqlEscape(l_item.Descripcion)));
                    // A missing NoIdentificacion is written as Sin clasificar. Importe is written
                    // without quotes.
                    l_builder.Append(string.Format("{0},'{1}','{2}',", l_item.Importe, EscaparTexto(!string.IsNullOrEmpty(l_item.NoIdentificacion) ? l_item.NoIdentificacion : "Sin clasificar"), EscaparTexto(l_item.Unidad)));
                    l_builder.Append(string.Format("{0},", l_item.valorUnitario));
                    l_builder.Append(string.Format("'{0}','{1}','{2}',", EscaparTexto(l_item.Clave), EscaparTexto(l_item.ClaveProdServ), EscaparTexto(l_item.ClaveUnidad)));
                    // Numeric tax amounts are written without quotes. Tax names and factor types
                    // are quoted.
                    l_builder.Append(string.Format("{0},{1},'{2}',", l_item.DescuentoC, l_item.Tras_Base, EscaparTexto(l_item.Tras_Impuesto)));
                    l_builder.Append(string.Format("'{0}',{1},{2},", EscaparTexto(l_item.Tras_TipoFactor), l_item.Tras_TasaoCuota, l_item.Tras_Importe));
                    l_builder.Append(string.Format("{0},'{1}','{2}',", l_item.Ret_Base, EscaparTexto(l_item.Ret_Impuesto), EscaparTexto(l_item.Ret_TipoFactor)));
                    l_builder.Append(string.Format("{0},{1});", l_item.Ret_TasaoCuota, l_item.Ret_Importe));
                }
            }
            // The IdComprobante column of both tax tables holds the master's @IdMaestra, not the
            // comprobante's num_doc. The old rows are removed and then written again from the
            // lists.
            l_builder.AppendLine("DELETE FROM " + _stImpuestosTrasladados + " WHERE IDCOMPROBANTE=@IdMaestra");
            l_builder.AppendLine("DELETE FROM " + _stImpuestosRetenidos + " WHERE IDCOMPROBANTE=@IdMaestra");
            // Each transferred tax reads the counter of the Aud_ImpuestosTraslados block and then
            // raises it, so rows get consecutive numbers. For example, starting at FOL_ACT 10,
            // three rows get NUM_DOC 10, 11 and 12, and the counter ends at 13. This also
            // overwrites @BookId.
            foreach (CLS_ImpuestosTrasladosInfo Item in ImpuestosTrasladados)
            {
                l_builder.AppendLine(string.Format("select @BookId = cve_bloq, @Id = FOL_ACT from dbconf_bloq where des_bloq = '{0}' and estatus = 'A'", "Aud_ImpuestosTraslados"));
                l_builder.AppendLine("INSERT INTO " + _stImpuestosTrasladados + "(");
                l_builder.Append("IdComprobante,");
                l_builder.Append("impuesto,");
                l_builder.Append("tasa,");
                l_builder.Append("importe,");
                l_builder.Append("NUM_DOC,CVE_BLOQ,FHA_ALTA,USUARIO,NUMDOCPADRE,BLQPADRE,CONT_ENC");
                l_builder.AppendLine(") VALUES (");
                // tasa and importe are written without quotes. The last three fixed columns
                // receive 0, 0 and 1.
                l_builder.Append("@IdMaestra,'" + EscaparTexto(Item.impuesto) + "'," + Item.tasa + "," + Item.importe + ",");
                l_builder.Append("@Id,@BookId,'" + System.DateTime.Now.ToString("yyyy-MM-dd H:mm:ss") + "','" + GLOBAL.gUsuario.Iniciales + "',0,0,1");
                l_builder.Append(")");
                l_builder.AppendLine("update dbconf_bloq set fol_act = fol_act + 1 where cve_bloq = @BookId");
            }
            // Withheld taxes follow the same counter pattern as the transferred ones, but have no
            // tasa column. AppendLine here only adds line breaks to the SQL.
            foreach (CLS_ImpuestosRetencionesInfo Item in ImpuestosRetenidos)
            {

                // Reads the Aud_ImpuestosRetenciones block into @BookId and @Id for this row.
                l_builder.AppendLine(string.Format("select @BookId = cve_bloq, @Id = FOL_ACT from dbconf_bloq where des_bloq = '{0}' and estatus = 'A'", "Aud_ImpuestosRetenciones"));
                l_builder.AppendLine("INSERT INTO " + _stImpuestosRetenidos + "(");
                l_builder.AppendLine("IdComprobante,");
                l_builder.AppendLine("impuesto,");
                l_builder.AppendLine("importe,");
                l_builder.AppendLine("NUM_DOC,CVE_BLOQ,FHA_ALTA,USUARIO,NUMDOCPADRE,BLQPADRE,CONT_ENC");
                l_builder.AppendLine(") VALUES (");
                l_builder.AppendLine("@IdMaestra,'" + EscaparTexto(Item.impuesto) + "'," + Item.importe + ",");
                l_builder.AppendLine("@Id,@BookId,'" + System.DateTime.Now.ToString("yyyy-MM-dd H:mm:ss") + "','" + GLOBAL.gUsuario.Iniciales + "',0,0,1");
                l_builder.AppendLine(")");
                l_builder.AppendLine("update dbconf_bloq set fol_act = fol_act + 1 where cve_bloq = @BookId");
            }
            // The payment tree is rebuilt only when payments are supplied. The existing rows of
            // this master are deleted first, from the deepest level upward, and then the supplied
            // data is inserted.
            if (Pagos != null && Pagos.Count > 0)
            {
                // Each level of the payment complement has its own table: payment, related
                // document, tax, withholding and transfer.
                string _stPagostHeader = objBook.GetHeaderTableName("ComplementosPagosPagoSAT");
                string _stDocRelHeader = objBook.GetHeaderTableName("ComplementosPagosDoctoRelacionadoSAT");
                string _stImpuestosHeader = objBook.GetHeaderTableName("ComplementosPagosImpuestosSAT");
                string _stRetencionHeader = objBook.GetHeaderTableName("ComplementosPagosRetencionSAT");
                string _stTrasladosHeader = objBook.GetHeaderTableName("ComplementosPagosTrasladoSAT");

                // Each level has its own block and id variables, so inserting a child never
                // overwrites the parent id that other children still need. @IdPago and
                // @IdImpuestoPago first serve as cursor targets and later hold the numbers of
                // newly inserted rows.
                l_builder.AppendLine("declare @IdPago numeric(9,0)");
                l_builder.AppendLine("declare @BookId_pago numeric(9,0)");
                l_builder.AppendLine("declare @IdDocto numeric(9,0)");
                l_builder.AppendLine("declare @BookId_docto numeric(9,0)");
                l_builder.AppendLine("declare @IdImpuestoPago numeric(9,0)");
                l_builder.AppendLine("declare @BookId_impuesto numeric(9,0)");
                l_builder.AppendLine("declare @BookId_retencion numeric(9,0)");
                l_builder.AppendLine("declare @IdRetencionPago numeric(9,0)");
                l_builder.AppendLine("declare @BookId_traslado numeric(9,0)");
                l_builder.AppendLine("declare @IdTrasladoPago numeric(9,0)");

                // Walks the existing payment rows linked to this master. LOCAL limits the cursor
                // to this batch.
                l_builder.AppendLine("DECLARE #CURSOR_PAGOS CURSOR LOCAL FOR ");
                l_builder.AppendLine(string.Format("select num_doc from {0} where OperacionIdSAT= @IdMaestra and num_doc > 0", _stPagostHeader));
                l_builder.AppendLine("OPEN #CURSOR_PAGOS ");
                l_builder.AppendLine("FETCH NEXT FROM #CURSOR_PAGOS INTO @IdPago");
                l_builder.AppendLine("WHILE @@FETCH_STATUS = 0 BEGIN");

                // The inner cursor is declared again on every pass. It is closed and deallocated
                // at the end of each pass, which is what lets the same name be declared again on
                // the next one.
                l_builder.AppendLine("     DECLARE #CURSOR_IMPUESTOS CURSOR LOCAL FOR ");
                l_builder.AppendLine(string.Format("select num_doc from {0} where OperacionIdSAT= @IdPago and num_doc > 0", _stImpuestosHeader));
                l_builder.AppendLine("     OPEN #CURSOR_IMPUESTOS ");
                l_builder.AppendLine("     FETCH NEXT FROM #CURSOR_IMPUESTOS INTO @IdImpuestoPago ");
                l_builder.AppendLine("     WHILE @@FETCH_STATUS = 0 BEGIN  ");

                // Withholding and transfer rows belong to a tax row, so they are deleted before
                // the tax rows that own them.
                l_builder.AppendLine(string.Format("delete from {0} where OperacionIdSAT=@IdImpuestoPago", _stRetencionHeader));
                l_builder.AppendLine(string.Format("delete from {0} where OperacionIdSAT=@IdImpuestoPago", _stTrasladosHeader));

                l_builder.AppendLine("         FETCH NEXT FROM #CURSOR_IMPUESTOS INTO @IdImpuestoPago ");
                l_builder.AppendLine("     END");
                l_builder.AppendLine("     CLOSE #CURSOR_IMPUESTOS ");
                l_builder.AppendLine("     DEALLOCATE #CURSOR_IMPUESTOS ");

                // Next, the payment's related documents and tax rows are removed. The payment row
                // itself is removed only after the loop ends.
                l_builder.AppendLine(string.Format("delete from {0} where OperacionIdSAT=@IdPago", _stDocRelHeader));
                l_builder.AppendLine(string.Format("delete from {0} where OperacionIdSAT=@IdPago", _stImpuestosHeader));

                // The status check at the top of the loop ends it once no payment rows are left.
                l_builder.AppendLine("     FETCH NEXT FROM #CURSOR_PAGOS INTO @IdPago");
                l_builder.AppendLine("END");
                l_builder.AppendLine("CLOSE #CURSOR_PAGOS ");
                l_builder.AppendLine("DEALLOCATE #CURSOR_PAGOS ");

                // With every child row gone, the payment rows of this master are deleted.
                l_builder.AppendLine("DELETE FROM " + _stPagostHeader + " WHERE OperacionIdSAT=@IdMaestra");
                // Each supplied payment gets a new number from the ComplementosPagosPagoSAT block
                // and is linked to the master through OperacionIdSAT = @IdMaestra.
                foreach (CLS_PagoSATInfo Item in Pagos)
                {
                    l_builder.AppendLine(string.Format("select @BookId_pago = cve_bloq, @IdPago = FOL_ACT from dbconf_bloq where des_bloq = '{0}' and estatus = 'A'", "ComplementosPagosPagoSAT"));
                    l_builder.AppendLine(string.Format("insert into {0}(CVE_BLOQ, NUM_DOC, FHA_ALTA, USUARIO, CONT_ENC,", _stPagostHeader));
                    l_builder.Append(string.Format("{0},{1},{2},", "CadPagoSAT", "CertPagoSAT", "CtaBeneficiarioSAT"));
                    l_builder.Append(string.Format("{0},{1},{2},", "CtaOrdenanteSAT", "FechaPagoSAT", "FormaDePagoPSAT"));
                    l_builder.Append(string.Format("{0},{1},{2},", "MonedaPSAT", "MontoSAT", "NomBancoOrdExtSAT"));
                    l_builder.Append(string.Format("{0},{1},{2},", "NumOperacionSAT", "OperacionIdSAT", "RFCSAT"));
                    l_builder.Append(string.Format("{0},{1},{2},", "RfcEmisorCtaBenSAT", "RfcEmisorCtaOrdSAT", "SelloPagoSAT"));
                    l_builder.Append(string.Format("{0},{1})", "TipoCadPagoSAT", "TipoCambioPSAT"));
                    l_builder.AppendLine(string.Format("values(@BookId_pago,@IdPago,getdate(),'{0}',1,", GLOBAL.gUsuario.Iniciales));
                    // Every value is quoted, including the amounts. Missing strings become '',
                    // Monto becomes 0 and TipoCambioP becomes 1.
                    l_builder.Append(string.Format("'{0}','{1}','{2}',", EscaparTexto(!string.IsNullOrEmpty(Item.CadPago) ? Item.CadPago : ""), EscaparTexto(!string.IsNullOrEmpty(Item.CertPago) ? Item.CertPago : ""), EscaparTexto(!string.IsNullOrEmpty(Item.CtaBeneficiario) ? Item.CtaBeneficiario : "")));
                    l_builder.Append(string.Format("'{0}','{1}','{2}',", EscaparTexto(!string.IsNullOrEmpty(Item.CtaOrdenante) ? Item.CtaOrdenante : ""), EscaparTexto(!string.IsNullOrEmpty(Item.FechaPago) ? Item.FechaPago : ""), EscaparTexto(!string.IsNullOrEmpty(Item.FormaDePagoP) ? Item.FormaDePagoP : "")));
                    l_builder.Append(string.Format("'{0}','{1}','{2}',", EscaparTexto(!string.IsNullOrEmpty(Item.MonedaP) ? Item.MonedaP : ""), EscaparTexto(!string.IsNullOrEmpty(Item.Monto) ? Item.Monto : "0"), EscaparTexto(!string.IsNullOrEmpty(Item.NomBancoOrdExt) ? Item.NomBancoOrdExt : "")));
                    l_builder.Append(string.Format("'{0}', {1} ,'{2}',", EscaparTexto(!string.IsNullOrEmpty(Item.NumOperacion) ? Item.NumOperacion : ""), "@IdMaestra", EscaparTexto(!string.IsNullOrEmpty(Item.RFC) ? Item.RFC : "")));
                    l_builder.Append(string.Format("'{0}','{1}','{2}',", EscaparTexto(!string.IsNullOrEmpty(Item.RfcEmisorCtaBen) ? Item.RfcEmisorCtaBen : ""), EscaparTexto(!string.IsNullOrEmpty(Item.RfcEmisorCtaOrd) ? Item.RfcEmisorCtaOrd : ""), EscaparTexto(!string.IsNullOrEmpty(Item.SelloPago) ? Item.SelloPago : "")));
                    l_builder.Append(string.Format("'{0}','{1}');", EscaparTexto(!string.IsNullOrEmpty(Item.TipoCadPago) ? Item.TipoCadPago : ""), EscaparTexto(!string.IsNullOrEmpty(Item.TipoCambioP) ? Item.TipoCambioP : "1")));
                    l_builder.AppendLine("update dbconf_bloq set fol_act = fol_act + 1 where cve_bloq = @BookId_pago");
                    // Documentos is looped over without a null check, so it must be a list. Each
                    // document links to @IdPago, which holds the number just given to this
                    // payment.
                    foreach (CLS_DoctoRelacionadoSATInfo DocRelItem in Item.Documentos)
                    {
                        l_builder.AppendLine(string.Format("select @BookId_docto = cve_bloq, @IdDocto = FOL_ACT from dbconf_bloq where des_bloq = '{0}' and estatus = 'A'", "ComplementosPagosDoctoRelacionadoSAT"));
                        l_builder.AppendLine(string.Format("insert into {0}(CVE_BLOQ, NUM_DOC, FHA_ALTA, USUARIO, CONT_ENC,", _stDocRelHeader));
                        l_builder.Append(string.Format("{0},{1},{2},", "FolioSAT", "IdDocumentoSAT", "ImpPagadoSAT"));
                        l_builder.Append(string.Format("{0},{1},{2},", "ImpSaldoAntSAT", "ImpSaldoInsolutoSAT", "MetodoDePagoDRSAT"));
                        l_builder.Append(string.Format("{0},{1},{2},", "MonedaDRSAT", "NumParcialidadSAT", "OperacionIdSAT"));
                        l_builder.Append(string.Format("{0},{1})", "SerieSAT", "TipoCambioDRSAT"));
                        l_builder.AppendLine(string.Format("values(@BookId_docto, @IdDocto,getdate(),'{0}',1,", GLOBAL.gUsuario.Iniciales));
                        // Missing amounts default to 0 and other missing fields to ''.
                        // TipoCambioDR defaults to 1.
                        l_builder.Append(string.Format("'{0}','{1}','{2}',", EscaparTexto(!string.IsNullOrEmpty(DocRelItem.Folio) ? DocRelItem.Folio : ""), EscaparTexto(!string.IsNullOrEmpty(DocRelItem.IdDocumento) ? DocRelItem.IdDocumento : ""), EscaparTexto(!string.IsNullOrEmpty(DocRelItem.ImpPagado) ? DocRelItem.ImpPagado : "0")));
                        l_builder.Append(string.Format("'{0}','{1}','{2}',", EscaparTexto(!string.IsNullOrEmpty(DocRelItem.ImpSaldoAnt) ? DocRelItem.ImpSaldoAnt : "0"), EscaparTexto(!string.IsNullOrEmpty(DocRelItem.ImpSaldoInsoluto) ? DocRelItem.ImpSaldoInsoluto : "0"), EscaparTexto(!string.IsNullOrEmpty(DocRelItem.MetodoDePagoDR) ? DocRelItem.MetodoDePagoDR : "")));
                        l_builder.Append(string.Format("'{0}','{1}', {2} ,", EscaparTexto(!string.IsNullOrEmpty(DocRelItem.MonedaDR) ? DocRelItem.MonedaDR : ""), EscaparTexto(!string.IsNullOrEmpty(DocRelItem.NumParcialidad) ? DocRelItem.NumParcialidad : ""), "@IdPago"));
                        l_builder.Append(string.Format("'{0}','{1}');", EscaparTexto(!string.IsNullOrEmpty(DocRelItem.Serie) ? DocRelItem.Serie : ""), EscaparTexto(!string.IsNullOrEmpty(DocRelItem.TipoCambioDR) ? DocRelItem.TipoCambioDR : "1")));
                        l_builder.AppendLine("update dbconf_bloq set fol_act = fol_act + 1 where cve_bloq = @BookId_docto");
                    }

                    // Impuestos must be a list, since it is looped over without a null check. Each
                    // tax row gets its own number and links to the current payment through
                    // @IdPago.
                    foreach (CLS_ImpuestosSATInfo ImpItem in Item.Impuestos)
                    {
                        l_builder.AppendLine(string.Format("select @BookId_impuesto = cve_bloq, @IdImpuestoPago = FOL_ACT from dbconf_bloq where des_bloq = '{0}' and estatus = 'A'", "ComplementosPagosImpuestosSAT"));
                        l_builder.AppendLine(string.Format("insert into {0}(CVE_BLOQ,  NUM_DOC, FHA_ALTA, USUARIO, CONT_ENC,", _stImpuestosHeader));
                        l_builder.Append(string.Format("{0},{1},{2})", "OperacionIdSAT", "TotalImpuestosRetenidosSAT", "TotalImpuestosTrasladadosSAT"));
                        l_builder.AppendLine(string.Format("values(@BookId_impuesto, @IdImpuestoPago,getdate(),'{0}',1,", GLOBAL.gUsuario.Iniciales));
                        // Missing totals are written as '0'.
                        l_builder.Append(string.Format("{0},'{1}','{2}');", "@IdPago", EscaparTexto(!string.IsNullOrEmpty(ImpItem.TotalImpuestosRetenidos) ? ImpItem.TotalImpuestosRetenidos : "0"), EscaparTexto(!string.IsNullOrEmpty(ImpItem.TotalImpuestosTrasladados) ? ImpItem.TotalImpuestosTrasladados : "0")));
                        l_builder.AppendLine("update dbconf_bloq set fol_act = fol_act + 1 where cve_bloq = @BookId_impuesto");

                        // Each withholding links to @IdImpuestoPago, the number given to the
                        // enclosing tax row just above.
                        foreach (CLS_RetencionSATInfo RetenItem in ImpItem.Retenciones)
                        {
                            l_builder.AppendLine(string.Format("select @BookId_retencion = cve_bloq, @IdRetencionPago = FOL_ACT from dbconf_bloq where des_bloq = '{0}' and estatus = 'A'", "ComplementosPagosRetencionSAT"));
                            l_builder.AppendLine(string.Format("insert into {0}(CVE_BLOQ,  NUM_DOC, FHA_ALTA, USUARIO, CONT_ENC,", _stRetencionHeader));
                            l_builder.Append(string.Format("{0},{1},{2})", "OperacionIdSAT", "ImporteSAT", "ImpuestoSAT"));
                            l_builder.AppendLine(string.Format("values(@BookId_retencion, @IdRetencionPago,getdate(),'{0}',1,", GLOBAL.gUsuario.Iniciales));
                            l_builder.Append(string.Format("{0},'{1}','{2}');", "@IdImpuestoPago", EscaparTexto(!string.IsNullOrEmpty(RetenItem.Importe) ? RetenItem.Importe : "0"), EscaparTexto(!string.IsNullOrEmpty(RetenItem.Impuesto) ? RetenItem.Impuesto : "")));
                            l_builder.AppendLine("update dbconf_bloq set fol_act = fol_act + 1 where cve_bloq = @BookId_retencion");
                        }

                        // Each transfer also links to the enclosing tax row. A missing TasaOCuota
                        // or TipoFactor is written as '0'.
                        foreach (CLS_TrasladoSATInfo TrasItem in ImpItem.Traslados)
                        {
                            l_builder.AppendLine(string.Format("select @BookId_traslado = cve_bloq, @IdTrasladoPago = FOL_ACT from dbconf_bloq where des_bloq = '{0}' and estatus = 'A'", "ComplementosPagosTrasladoSAT"));
                            l_builder.AppendLine(string.Format("insert into {0}(CVE_BLOQ,  NUM_DOC, FHA_ALTA, USUARIO, CONT_ENC,", _stTrasladosHeader));
                            l_builder.Append(string.Format("{0},{1},{2},", "OperacionIdSAT", "ImporteSAT", "ImpuestoSAT"));
                            l_builder.Append(string.Format("{0},{1})", "TasaOCuotaSAT", "TipoFactorSAT"));
                            l_builder.AppendLine(string.Format("values(@BookId_traslado, @IdTrasladoPago,getdate(),'{0}',1,", GLOBAL.gUsuario.Iniciales));
                            l_builder.Append(string.Format(" {0} ,'{1}','{2}',", "@IdImpuestoPago", EscaparTexto(!string.IsNullOrEmpty(TrasItem.Importe) ? TrasItem.Importe : "0"), EscaparTexto(!string.IsNullOrEmpty(TrasItem.Impuesto) ? TrasItem.Impuesto : "")));
                            l_builder.Append(string.Format("'{0}','{1}');", EscaparTexto(!string.IsNullOrEmpty(TrasItem.TasaOCuota) ? TrasItem.TasaOCuota : "0"), EscaparTexto(!string.IsNullOrEmpty(TrasItem.TipoFactor) ? TrasItem.TipoFactor : "0")));
                            l_builder.AppendLine("update dbconf_bloq set fol_act = fol_act + 1 where cve_bloq = @BookId_traslado");
                        }
                    }
                }
            }

            // The commit is reached only when every statement above succeeded.
            l_builder.AppendLine("commit tran");
            l_builder.AppendLine("end try");
            // Any error inside the try block lands here: the whole transaction is undone, so no
            // partial save remains.
            l_builder.AppendLine("begin catch");
            l_builder.AppendLine("rollback tran");
            l_builder.AppendLine("declare @ErrMsg nvarchar(4000);");
            l_builder.AppendLine("set @ErrMsg = ERROR_MESSAGE();");
            // Raises the original message again with severity 16, so the caller receives an error
            // instead of a result.
            l_builder.AppendLine("raiserror(@ErrMsg, 16, 1);");
            // Ends the batch, so the select of @IdMaestra below never runs after a failure.
            l_builder.AppendLine("return;");
            l_builder.AppendLine("end catch");
            // Returns the master num_doc, either the one found by uuid or the one just taken from
            // the counter.
            l_builder.AppendLine("select @IdMaestra;");

            // Runs the whole batch in a single call. numeric(9,0) holds at most 999999999, which
            // fits in an Int32.
            return Convert.ToInt32(SqlHelper.ExecuteScalar(l_builder.ToString(), base.ConnectionString, 999));
        }
    }
}
