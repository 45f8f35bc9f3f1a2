/*
 * Saves CFDI payroll receipts (Nomina 1.2) to SQL Server. For each payroll item it builds one
 * T-SQL batch inside a transaction. The batch upserts a gMaestraSat row, upserts a comprobante
 * header, replaces its detail rows and its transferred and withheld tax rows, then appends the SQL
 * from BuildNomina12String. New rows take their document numbers from the FOL_ACT counters in
 * dbconf_bloq, and each counter is incremented right after use. MaestraInfo and ComprobanteInfo
 * are changed in place on every pass, so the caller sees the values from the last item processed.
 * The first error message a batch reports stops the loop and is returned; otherwise the result is
 * an empty string.
 */
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using System;
using System.Data;
using System.Text;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA;
using GLOBAL = LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA;
using System.Collections.Generic;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_2;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
	/// Data Layer for class CLS_gMaestra.
	/// </summary>
	public partial class CLS_gMaestraSAT_DAL : CLS_gMaestraDAL
    {
        /// <summary>
        /// Returns an empty string on success, or the text of the first SQL error reported by a
        /// batch. Every item in Nomina12 is written with the same MaestraInfo, ComprobanteInfo and
        /// tax lists; only the uuid suffix and the totals derived from the item differ between
        /// passes. When VersionNomina is anything other than "1.2" the loop is skipped and nothing
        /// is written.
        /// </summary>
        public String Save5(LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_gMaestraInfo MaestraInfo
            , LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_gComprobanteInfo ComprobanteInfo
            , List<LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.CLS_ImpuestosTrasladosInfo> ImpuestosTrasladados
            , List<LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.CLS_ImpuestosRetencionesInfo> ImpuestosRetenidos
            , String ImpuestosTrasladadosTableName
            , String ImpuestosRetenidosTableName
            , String ComprobanteHeaderTableName
            , String ComprobanteDetailTableName
            , List<CFDLib.Entities.Complementos.Nomina12.NominaEntity> Nomina12 = null
            , String gReciboSATTablename = ""
            , LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_2.Comprobante ComprobanteNomina = null
            , string VersionNomina = null)
        {
            // Counts the items already committed. It drives the uuid suffix, so the first item
            // keeps the uuid unchanged and later items get "-1", "-2" and so on.
            int i = 0;
            // Captures the base uuid once, before the loop changes MaestraInfo.uuid. Without this
            // copy the suffixes would pile up: "X" would become "X-1" and then "X-1-2" instead of
            // "X-2".
            String UUID = string.Empty;
            if (VersionNomina == "1.2")
            {
                UUID = MaestraInfo.uuid;
                // Each item gets its own batch and its own transaction. A failure rolls back only
                // that item; items already committed stay saved, and later items are never
                // attempted.
                foreach (var Nomina12Item in Nomina12)
                {
                    // The batch is built fresh for each item, so no statement from a previous item
                    // is run again.
                    StringBuilder sb = new StringBuilder();
                    // T-SQL variables live for the whole batch. Declaring them here makes them
                    // available to every statement appended below, including the text returned by
                    // BuildNomina12String.
                    sb.AppendLine("declare @BookId_gRecibo numeric(9,0)");
                    sb.AppendLine("declare @IdgRecibo numeric(9,0)");
                    sb.AppendLine("declare @BookComprobante numeric(9,0)");
                    // @IdMaestra carries the master document number. It is later written to the
                    // header's IdgMaestraSAT column and to the IDCOMPROBANTE column of the tax
                    // tables, so it links all the rows of one item.
                    sb.AppendLine("declare @IdMaestra numeric(9,0); declare @Id numeric(9,0); declare @BookId numeric(9,0); declare @IdComprobante numeric(9,0); declare @cve_enc numeric(9,0); ");
                    // Pairs with the commit/rollback and the end try/catch appended at the end of
                    // the batch. A failure in any statement therefore undoes every write made for
                    // this item.
                    sb.AppendLine("begin tran");
                    sb.AppendLine("begin try");
                    if (i > 0)
                    {
                        // Example: with a base uuid of "ABC" and i = 2, the value becomes "ABC-2".
                        // ComprobanteInfo.UUID is set to the same value, so the header lookup
                        // further down matches this suffixed uuid.
                        MaestraInfo.uuid = string.Format("{0}-{1}", UUID, i);

                        ComprobanteInfo.UUID = MaestraInfo.uuid;
                    }
                    // Makes the text fields non-null before they are passed to Funciones.sqlEscape
                    // and written between quotes. A missing value is stored as '' in the database.
                    MaestraInfo.RazonSocialEmisor = MaestraInfo.RazonSocialEmisor != null ? MaestraInfo.RazonSocialEmisor : "";
                    MaestraInfo.RazonSocialReceptor = MaestraInfo.RazonSocialReceptor != null ? MaestraInfo.RazonSocialReceptor : "";
                    MaestraInfo.Serie = MaestraInfo.Serie != null ? MaestraInfo.Serie : "";
                    MaestraInfo.Folio = MaestraInfo.Folio != null ? MaestraInfo.Folio : "";
                    MaestraInfo.Informacion = MaestraInfo.Informacion != null ? MaestraInfo.Informacion : "";
                    // Uses IsNullOrEmpty rather than a null check, but the result is the same: the
                    // field ends up non-null, and an empty value stays "".
                    MaestraInfo.AcuseCancelado = !string.IsNullOrEmpty(MaestraInfo.AcuseCancelado) ? MaestraInfo.AcuseCancelado : "";
                    MaestraInfo.ClaveNomina = MaestraInfo.ClaveNomina != null ? MaestraInfo.ClaveNomina : "";
                    MaestraInfo.TipoNomina = MaestraInfo.TipoNomina != null ? MaestraInfo.TipoNomina : "";
                    MaestraInfo.PeriodicidadPago = MaestraInfo.PeriodicidadPago != null ? MaestraInfo.PeriodicidadPago : "";
                    // Totals come from the payroll item, not from the receipt. Example:
                    // TotalPercepciones 1000, TotalOtrosPagos 200 and TotalDeducciones 150 give
                    // Subtotal 1200, Descuento 150 and Total 1050.
                    MaestraInfo.Subtotal = Convert.ToDouble(Nomina12Item.TotalPercepciones + Nomina12Item.TotalOtrosPagos);
                    MaestraInfo.Descuento = Convert.ToDouble(Nomina12Item.TotalDeducciones);
                    MaestraInfo.Total = Convert.ToDouble(Nomina12Item.TotalPercepciones + Nomina12Item.TotalOtrosPagos - Nomina12Item.TotalDeducciones);

                    // Only a 1.2 item with a Receptor replaces the pay date, frequency, type and
                    // key. Otherwise these fields keep whatever MaestraInfo already held,
                    // including values set by an earlier item.
                    if (Nomina12Item.Receptor != null && Nomina12Item.Version == "1.2")
                    {
                        MaestraInfo.FechaPago = Nomina12Item.FechaPago;
                        MaestraInfo.PeriodicidadPago = Nomina12Item.Receptor.PeriodicidadPago;
                        // Reads the first detail line, so ComprobanteInfo.Detalle must have at
                        // least one entry whenever this branch runs. It must be assigned before
                        // the next statement, because the key is built from TipoNomina with spaces
                        // removed.
                        MaestraInfo.TipoNomina = ComprobanteInfo.Detalle[0].Descripcion;
                        // The key joins six parts with no separators: receptor RFC, employee
                        // number, the start and end pay dates as yyyyMMdd, the uuid without
                        // hyphens (including any "-i" suffix), and the payroll type without
                        // spaces.
                        MaestraInfo.ClaveNomina = string.Format("{0}{1}{2}{3}{4}{5}", MaestraInfo.RFCReceptor, Nomina12Item.Receptor.NumEmpleado
                            , Nomina12Item.FechaInicialPago.ToString("yyyyMMdd"), Nomina12Item.FechaFinalPago.ToString("yyyyMMdd"), MaestraInfo.uuid.Replace("-", ""), MaestraInfo.TipoNomina.Replace(" ", ""));
                    }
                    string sFechaPago = MaestraInfo.FechaPago.ToString("yyyy-MM-dd H:mm:ss");
                    // Year 1 is the default DateTime value, which is treated as "no pay date" and
                    // stored as SQL NULL. Any other date is wrapped in quotes here, so the
                    // statements that use sFechaPago add no quotes of their own.
                    sFechaPago = MaestraInfo.FechaPago.Year == 1 ? "NULL" : string.Format("'{0}'", sFechaPago);

                    // Supplies the gMaestraSat column names used by the UPDATE and the INSERT, so
                    // both statements always name the same columns.
                    CLS_gMaestraSATFieldNames XMaestraSAT = new CLS_gMaestraSATFieldNames();

                    // A master row counts as already saved only if origin, voucher type and uuid
                    // all match and num_doc is positive. If no row matches, the SELECT leaves
                    // @IdMaestra NULL. "@IdMaestra > 0" is then not true, so control goes to the
                    // insert branch.
                    sb.AppendLine(string.Format("select @IdMaestra = isnull(num_doc, 0) from gmaestraSAT where OrigenSAT = '{0}' and TipoComprobanteSAT = '{1}' and uuidSAT = '{2}' and num_doc > 0"
                        , Funciones.sqlEscape(MaestraInfo.Origen), Funciones.sqlEscape(MaestraInfo.TipoComprobante), Funciones.sqlEscape(MaestraInfo.uuid)));
                    sb.AppendLine("if (@IdMaestra > 0)");
                    sb.AppendLine("begin");
                    // Update branch: @IdMaestra keeps the existing num_doc, and every column is
                    // overwritten with the current MaestraInfo values.
                    sb.AppendLine(" UPDATE gMaestraSat SET ");
                    sb.Append(XMaestraSAT.FechaTimbrado + " = '" + MaestraInfo.FechaTimbrado.ToString("yyyy-MM-dd H:mm:ss") + "',");
                    sb.Append(XMaestraSAT.Folio + " = '" + Funciones.sqlEscape(MaestraInfo.Folio) + "',");
                    sb.Append(XMaestraSAT.Origen + " = '" + Funciones.sqlEscape(MaestraInfo.Origen) + "',");
                    sb.Append(XMaestraSAT.IdPDF + " = " + MaestraInfo.IdPDF + ",");
                    sb.Append(XMaestraSAT.RazonSocialEmisor + " = '" + Funciones.sqlEscape(MaestraInfo.RazonSocialEmisor) + "',");
                    sb.Append(XMaestraSAT.RazonSocialReceptor + " = '" + Funciones.sqlEscape(MaestraInfo.RazonSocialReceptor) + "',");
                    sb.Append(XMaestraSAT.RFCEmisor + " = '" + Funciones.sqlEscape(MaestraInfo.RFCEmisor) + "',");
                    sb.Append(XMaestraSAT.RFCReceptor + " = '" + Funciones.sqlEscape(MaestraInfo.RFCReceptor) + "',");
                    sb.Append(XMaestraSAT.Serie + " = '" + Funciones.sqlEscape(MaestraInfo.Serie) + "',");
                    sb.Append(XMaestraSAT.Subtotal + " = " + MaestraInfo.Subtotal + ",");
                    sb.Append(XMaestraSAT.Total + " = " + MaestraInfo.Total + ",");
                    sb.Append(XMaestraSAT.TipoComprobante + " = '" + Funciones.sqlEscape(MaestraInfo.TipoComprobante) + "',");
                    sb.Append(XMaestraSAT.AgrupacionId + " = " + MaestraInfo.AgrupacionId + ",");
                    sb.Append(XMaestraSAT.Año + " = " + MaestraInfo.Año + ",");
                    sb.Append(XMaestraSAT.Mes + " = '" + MaestraInfo.Mes + "',");
                    sb.Append(XMaestraSAT.Cancelado + " = " + (MaestraInfo.Cancelado ? "1" : "0") + ",");
                    sb.Append(XMaestraSAT.Moneda + " = '" + Funciones.sqlEscape(MaestraInfo.Moneda) + "',");
                    sb.Append(XMaestraSAT.TipoDeCambio + " = " + MaestraInfo.TipoDeCambio + ",");
                    sb.Append(XMaestraSAT.Informacion + " = '" + Funciones.sqlEscape(MaestraInfo.Informacion) + "',");
                    sb.Append(XMaestraSAT.IsValid + " = " + (MaestraInfo.IsValid ? "1" : "0") + ",");
                    sb.Append(XMaestraSAT.ClaveNomina + " = '" + Funciones.sqlEscape(Convert.ToString(MaestraInfo.ClaveNomina)) + "',");
                    sb.Append(XMaestraSAT.TipoNomina + " = '" + Funciones.sqlEscape(Convert.ToString(MaestraInfo.TipoNomina)) + "',");
                    sb.Append(XMaestraSAT.PeriodicidadPago + " = '" + Funciones.sqlEscape(Convert.ToString(MaestraInfo.PeriodicidadPago)) + "',");
                    sb.Append(XMaestraSAT.FechaPago + " = " + sFechaPago + ",");
                    sb.Append(XMaestraSAT.FechaFacturacion + " = '" + MaestraInfo.FechaFacturacion.ToString("yyyy-MM-dd H:mm:ss") + "',");
                    sb.Append(XMaestraSAT.CanceladoContabilizado + " = " + (MaestraInfo.CanceladoContabilizado ? "1" : "0") + ",");
                    sb.Append(XMaestraSAT.AcuseCancelado + " = '" + Funciones.sqlEscape(MaestraInfo.AcuseCancelado) + "',");
                    sb.Append(XMaestraSAT.Iva + " = " + MaestraInfo.Iva + ",");
                    sb.Append(XMaestraSAT.uuid + " = '" + Funciones.sqlEscape(MaestraInfo.uuid) + "',");
                    sb.Append(XMaestraSAT.Descuento + " = " + MaestraInfo.Descuento + ",");
                    sb.Append(XMaestraSAT.ISHPorcentaje + " = " + MaestraInfo.ISHPorcentaje + ",");
                    sb.Append(XMaestraSAT.ISHImporte + " = " + MaestraInfo.ISHImporte + ",");
                    sb.Append(XMaestraSAT.VersionCFDI + " = '" + MaestraInfo.VersionCFDI + "',");
                    sb.Append(XMaestraSAT.FormaDePago + " = '" + MaestraInfo.FormaDePago + "',");
                    sb.Append(XMaestraSAT.MetodoDePago + " = '" + MaestraInfo.MetodoDePago + "',");
                    sb.Append(XMaestraSAT.LugarExpedicion + " = '" + MaestraInfo.LugarExpedicion + "',");
                    sb.Append(XMaestraSAT.XML + " = '" + Funciones.sqlEscape(MaestraInfo.XML) + "',");
                    // The change stamp uses the clock of the running process and the initials of
                    // GLOBAL.gUsuario, while the header statements below use the server's
                    // getdate().
                    sb.Append("FHA_CAMBIO='" + DateTime.Now.ToString("yyyy-MM-dd H:mm:ss") + "', ULTIMOUSR='"
                        + GLOBAL.gUsuario.Iniciales + "'");

                    // The update matches on uuid alone, whereas the existence check above also
                    // required origin, voucher type and a positive num_doc.
                    sb.AppendLine("WHERE " + XMaestraSAT.uuid + "='" + Funciones.sqlEscape(MaestraInfo.uuid) + "'");
                    sb.AppendLine("end");
                    sb.AppendLine("else");
                    sb.AppendLine("begin");
                    // Insert branch: reads the active numbering block whose description equals
                    // BookName. Its current FOL_ACT becomes this row's NUM_DOC, and the same value
                    // is kept in @IdMaestra for the statements that follow.
                    sb.AppendLine(string.Format("select @BookId = cve_bloq, @IdMaestra = FOL_ACT from dbconf_bloq where des_bloq = '{0}' and estatus = 'A'", BookName));
                    // The column list and the VALUES list below are matched by position. In this
                    // statement uuid and XML follow Total, unlike their order in the UPDATE, so
                    // any added or moved column must be changed in both lists.
                    sb.AppendLine("INSERT INTO gMaestraSat ( ");
                    sb.Append(XMaestraSAT.FechaTimbrado + ",");
                    sb.Append(XMaestraSAT.Folio + ",");
                    sb.Append(XMaestraSAT.Origen + ",");
                    sb.Append(XMaestraSAT.IdPDF + ",");
                    sb.Append(XMaestraSAT.RazonSocialEmisor + ",");
                    sb.Append(XMaestraSAT.RazonSocialReceptor + ",");
                    sb.Append(XMaestraSAT.RFCEmisor + ",");
                    sb.Append(XMaestraSAT.RFCReceptor + ",");
                    sb.Append(XMaestraSAT.Serie + ",");
                    sb.Append(XMaestraSAT.Subtotal + ",");
                    sb.Append(XMaestraSAT.Total + ",");
                    sb.Append(XMaestraSAT.uuid + ",");
                    sb.Append(XMaestraSAT.XML + ",");
                    sb.Append(XMaestraSAT.TipoComprobante + ",");
                    sb.Append(XMaestraSAT.AgrupacionId + ",");
                    sb.Append(XMaestraSAT.Año + ",");
                    sb.Append(XMaestraSAT.Mes + ",");
                    sb.Append(XMaestraSAT.Cancelado + ",");
                    sb.Append(XMaestraSAT.Moneda + ",");
                    sb.Append(XMaestraSAT.TipoDeCambio + ",");
                    sb.Append(XMaestraSAT.Informacion + ",");
                    sb.Append(XMaestraSAT.IsValid + ",");
                    sb.Append(XMaestraSAT.ClaveNomina + ",");
                    sb.Append(XMaestraSAT.TipoNomina + ",");
                    sb.Append(XMaestraSAT.PeriodicidadPago + ",");
                    sb.Append(XMaestraSAT.FechaPago + ",");
                    sb.Append(XMaestraSAT.FechaFacturacion + ",");
                    sb.Append(XMaestraSAT.CanceladoContabilizado + ",");
                    sb.Append(XMaestraSAT.AcuseCancelado + ",");
                    sb.Append(XMaestraSAT.Descuento + ",");
                    sb.Append(XMaestraSAT.ISHPorcentaje + ",");
                    sb.Append(XMaestraSAT.ISHImporte + ",");
                    sb.Append(XMaestraSAT.Iva + ",");
                    sb.Append(XMaestraSAT.VersionCFDI + ",");
                    sb.Append(XMaestraSAT.FormaDePago + ",");
                    sb.Append(XMaestraSAT.MetodoDePago + ",");
                    sb.Append(XMaestraSAT.LugarExpedicion + ",");
                    // NUMDOCPADRE and BLQPADRE are always written as 0 and NUM_DOC as @IdMaestra,
                    // as the matching entries at the end of the VALUES list show.
                    sb.Append("CVE_BLOQ,FHA_ALTA,USUARIO,NUMDOCPADRE,BLQPADRE,NUM_DOC");
                    sb.AppendLine(")VALUES(");
                    sb.Append("'" + MaestraInfo.FechaTimbrado.ToString("yyyy-MM-dd H:mm:ss") + "',");
                    sb.Append("'" + Funciones.sqlEscape(MaestraInfo.Folio) + "',");
                    sb.Append("'" + Funciones.sqlEscape(MaestraInfo.Origen) + "',");
                    sb.Append(MaestraInfo.IdPDF + ",");
                    sb.Append("'" + Funciones.sqlEscape(MaestraInfo.RazonSocialEmisor) + "',");
                    sb.Append("'" + Funciones.sqlEscape(MaestraInfo.RazonSocialReceptor) + "',");
                    sb.Append("'" + Funciones.sqlEscape(MaestraInfo.RFCEmisor) + "',");
                    sb.Append("'" + Funciones.sqlEscape(MaestraInfo.RFCReceptor) + "',");
                    sb.Append("'" + Funciones.sqlEscape(MaestraInfo.Serie) + "',");
                    sb.Append(MaestraInfo.Subtotal + ",");
                    sb.Append(MaestraInfo.Total + ",");
                    sb.Append("'" + Funciones.sqlEscape(MaestraInfo.uuid) + "',");
                    sb.Append("'" + Funciones.sqlEscape(MaestraInfo.XML) + "',");
                    sb.Append("'" + Funciones.sqlEscape(MaestraInfo.TipoComprobante) + "',");
                    sb.Append(MaestraInfo.AgrupacionId + ",");
                    sb.Append(MaestraInfo.Año + ",");
                    sb.Append("'" + MaestraInfo.Mes + "',");
                    sb.Append((MaestraInfo.Cancelado ? "1" : "0") + ",");
                    sb.Append("'" + Funciones.sqlEscape(MaestraInfo.Moneda) + "',");
                    sb.Append(MaestraInfo.TipoDeCambio + ",");
                    // Writes Informacion and IsValid in one append, covering two positions of the
                    // column list.
                    sb.Append("'" + Funciones.sqlEscape(MaestraInfo.Informacion) + "'," + (MaestraInfo.IsValid ? "1" : "0") + ",");
                    sb.Append("'" + Funciones.sqlEscape(Convert.ToString(MaestraInfo.ClaveNomina)) + "',");
                    sb.Append("'" + Funciones.sqlEscape(Convert.ToString(MaestraInfo.TipoNomina)) + "',");
                    sb.Append("'" + Funciones.sqlEscape(Convert.ToString(MaestraInfo.PeriodicidadPago)) + "',");
                    sb.Append(sFechaPago + ",");
                    sb.Append("'" + MaestraInfo.FechaFacturacion.ToString("yyyy-MM-dd H:mm:ss") + "',");
                    sb.Append((MaestraInfo.CanceladoContabilizado ? "1" : "0") + ",");
                    sb.Append("'" + Funciones.sqlEscape(MaestraInfo.AcuseCancelado) + "',");
                    sb.Append(MaestraInfo.Descuento + ",");
                    sb.Append(MaestraInfo.ISHPorcentaje + ",");
                    sb.Append(MaestraInfo.ISHImporte + ",");
                    sb.Append(MaestraInfo.Iva + ",");
                    sb.Append("'" + (MaestraInfo.VersionCFDI) + "',");
                    sb.Append("'" + (MaestraInfo.FormaDePago) + "',");
                    sb.Append("'" + (MaestraInfo.MetodoDePago) + "',");
                    sb.Append("'" + (MaestraInfo.LugarExpedicion) + "',");
                    // The last six values match CVE_BLOQ, FHA_ALTA, USUARIO, NUMDOCPADRE, BLQPADRE
                    // and NUM_DOC, in that order.
                    sb.Append("@BookId,'" + DateTime.Now.ToString("yyyy-MM-dd H:mm:ss")
                        + "','" + GLOBAL.gUsuario.Iniciales + "',0,0,@IdMaestra");
                    sb.AppendLine(")");
                    // Advances the counter only after the insert, so the next insert on this block
                    // gets the next number. Example: FOL_ACT 40 is used as NUM_DOC 40 and then
                    // becomes 41.
                    sb.AppendLine("update dbconf_bloq set fol_act = fol_act + 1 where cve_bloq = @BookId");
                    sb.AppendLine("end");

                    // Looks up the header by ComprobanteInfo.UUID. When found, this SELECT also
                    // sets @cve_enc and @BookId, and the detail inserts reuse both values. When
                    // nothing is found, @IdComprobante stays NULL and the insert branch runs.
                    sb.AppendLine(string.Format("select @IdComprobante = num_doc, @cve_enc = cve_enc, @BookId = cve_bloq from {0} where uuidSAT = '{1}' and num_doc > 0", ComprobanteHeaderTableName, ComprobanteInfo.UUID));
                    sb.AppendLine("if (@IdComprobante > 0)");
                    sb.AppendLine("begin");
                    // Rewrites every SAT column of the existing header, matched by its Num_Doc.
                    sb.AppendLine(string.Format("update {0} set fha_cambio = getdate(), ultimousr = '{1}',", ComprobanteHeaderTableName, GLOBAL.gUsuario.Iniciales));
                    sb.Append(string.Format("{0} = '{1}', ", "CantidadConLetraSAT", Funciones.sqlEscape(ComprobanteInfo.CantidadConLetra)));
                    sb.Append(string.Format("{0} = '{1}', ", "CondicionesDePagoSAT", Funciones.sqlEscape(ComprobanteInfo.CondicionesDePago)));
                    sb.Append(string.Format("{0} = '{1}', ", "DescuentoSAT", ComprobanteInfo.Descuento));
                    sb.Append(string.Format("{0} = '{1}', ", "EmisorCalleSAT", Funciones.sqlEscape(ComprobanteInfo.EmisorCalle)));
                    sb.Append(string.Format("{0} = '{1}', ", "EmisorCodigoPostalSAT", ComprobanteInfo.EmisorCodigoPostal));
                    sb.Append(string.Format("{0} = '{1}', ", "EmisorColoniaSAT", Funciones.sqlEscape(ComprobanteInfo.EmisorColonia)));
                    sb.Append(string.Format("{0} = '{1}', ", "EmisorEstadoSAT", Funciones.sqlEscape(ComprobanteInfo.EmisorEstado)));
                    sb.Append(string.Format("{0} = '{1}', ", "EmisorMunicipioSAT", Funciones.sqlEscape(ComprobanteInfo.EmisorMunicipio)));
                    sb.Append(string.Format("{0} = '{1}', ", "EmisorNoExteriorSAT", Funciones.sqlEscape(ComprobanteInfo.EmisorNoExterior)));
                    sb.Append(string.Format("{0} = '{1}', ", "EmisorPaisSAT", Funciones.sqlEscape(ComprobanteInfo.EmisorPais)));
                    sb.Append(string.Format("{0} = '{1}', ", "EmisorRazonSocialSAT", Funciones.sqlEscape(ComprobanteInfo.EmisorRazonSocial)));
                    sb.Append(string.Format("{0} = '{1}', ", "EmisorRFCSAT", Funciones.sqlEscape(ComprobanteInfo.EmisorRFC)));
                    // Header dates use the MM/dd/yyyy HH:mm:ss pattern, while gMaestraSat dates
                    // use yyyy-MM-dd H:mm:ss.
                    sb.Append(string.Format("{0} = '{1}', ", "FechaTimbradoSAT", ComprobanteInfo.FechaTimbrado.ToString("MM/dd/yyyy HH:mm:ss")));
                    sb.Append(string.Format("{0} = '{1}', ", "FolioSAT", ComprobanteInfo.Folio));
                    sb.Append(string.Format("{0} = '{1}', ", "FormaDePagoSAT", Funciones.sqlEscape(ComprobanteInfo.FormaDePago)));
                    // Points the header at the master row resolved above, whether that row was
                    // just updated or just inserted.
                    sb.Append(string.Format("{0} = @IdMaestra, ", "IdgMaestraSAT"));
                    sb.Append(string.Format("{0} = {1}, ", "IvaSAT", ComprobanteInfo.Iva));
                    sb.Append(string.Format("{0} = '{1}', ", "SATNoCertificadoSAT", Funciones.sqlEscape(ComprobanteInfo.NoCertificadoSAT)));
                    sb.Append(string.Format("{0} = '{1}', ", "ReceptorCalleSAT", Funciones.sqlEscape(ComprobanteInfo.ReceptorCalle)));
                    sb.Append(string.Format("{0} = '{1}', ", "ReceptorCodigoPostalSAT", ComprobanteInfo.ReceptorCodigoPostal));
                    sb.Append(string.Format("{0} = '{1}', ", "ReceptorColoniaSAT", Funciones.sqlEscape(ComprobanteInfo.ReceptorColonia)));
                    sb.Append(string.Format("{0} = '{1}', ", "ReceptorEstadoSAT", Funciones.sqlEscape(ComprobanteInfo.ReceptorEstado)));
                    sb.Append(string.Format("{0} = '{1}', ", "ReceptorMunicipioSAT", Funciones.sqlEscape(ComprobanteInfo.ReceptorMunicipio)));
                    sb.Append(string.Format("{0} = '{1}', ", "ReceptorNoExteriorSAT", Funciones.sqlEscape(ComprobanteInfo.ReceptorNoExterior)));
                    sb.Append(string.Format("{0} = '{1}', ", "ReceptorPaisSAT", Funciones.sqlEscape(ComprobanteInfo.ReceptorPais)));
                    sb.Append(string.Format("{0} = '{1}', ", "ReceptorRazonSocialSAT", Funciones.sqlEscape(ComprobanteInfo.ReceptorRazonSocial)));
                    sb.Append(string.Format("{0} = '{1}', ", "ReceptorRFCSAT", Funciones.sqlEscape(ComprobanteInfo.ReceptorRFC)));
                    sb.Append(string.Format("{0} = '{1}', ", "SelloCFDSAT", Funciones.sqlEscape(ComprobanteInfo.SelloCFD)));
                    sb.Append(string.Format("{0} = '{1}', ", "SATSelloSAT", Funciones.sqlEscape(ComprobanteInfo.SelloSAT)));
                    sb.Append(string.Format("{0} = '{1}', ", "SerieSAT", Funciones.sqlEscape(ComprobanteInfo.Serie)));
                    sb.Append(string.Format("{0} = {1}, ", "SubtotalSAT", ComprobanteInfo.Subtotal));
                    sb.Append(string.Format("{0} = {1}, ", "TotalSAT", ComprobanteInfo.Total));
                    sb.Append(string.Format("{0} = '{1}', ", "ConfirmacionSAT", Funciones.sqlEscape(ComprobanteInfo.Confirmacion)));
                    sb.Append(string.Format("{0} = '{1}', ", "TipoRelacionSAT", Funciones.sqlEscape(ComprobanteInfo.CfdiRelacionadoTipoRelacion)));
                    sb.Append(string.Format("{0} = '{1}', ", "CfdiRelacionadoUUIDSAT", Funciones.sqlEscape(ComprobanteInfo.CfdiRelacionadoUUID)));
                    sb.Append(string.Format("{0} = '{1}', ", "ReceptorResidenciafiscalSAT", Funciones.sqlEscape(ComprobanteInfo.ReceptorResidenciafiscal)));
                    sb.Append(string.Format("{0} = '{1}', ", "ReceptorNumRegIdTribSAT", Funciones.sqlEscape(ComprobanteInfo.ReceptorNumregidtrib)));
                    // This is the last assignment, so it has no trailing comma and the WHERE
                    // clause follows it directly.
                    sb.Append(string.Format("{0} = '{1}' ", "ReceptorUsoCFDISAT", Funciones.sqlEscape(ComprobanteInfo.ReceptorUsoCFDI)));
                    sb.AppendLine(string.Format("where {0} = @IdComprobante; ", "Num_Doc"));
                    sb.AppendLine("end");
                    sb.AppendLine("else");
                    sb.AppendLine("begin");
                    // New headers are numbered from the "gComprobanteSATENC" block, whatever table
                    // ComprobanteHeaderTableName names. The block's FOL_ACT becomes the header's
                    // NUM_DOC.
                    sb.AppendLine(string.Format("select @BookId = cve_bloq, @IdComprobante = FOL_ACT from dbconf_bloq where des_bloq = '{0}' and estatus = 'A'", "gComprobanteSATENC"));
                    // CONT_ENC is written as the constant 1. The column groups below must stay in
                    // the same order as the value groups starting at the values(...) line.
                    sb.AppendLine(string.Format("insert into {0} (CVE_BLOQ, NUM_DOC, FHA_ALTA, USUARIO, CONT_ENC,", ComprobanteHeaderTableName));
                    sb.Append(string.Format("{0},{1},{2},", "CantidadConLetraSAT", "CondicionesDePagoSAT", "DescuentoSAT"));
                    sb.Append(string.Format("{0},{1},{2},", "EmisorCalleSAT", "EmisorCodigoPostalSAT", "EmisorColoniaSAT"));
                    sb.Append(string.Format("{0},{1},{2},", "EmisorEstadoSAT", "EmisorMunicipioSAT", "EmisorNoExteriorSAT"));
                    sb.Append(string.Format("{0},{1},{2},", "EmisorPaisSAT", "EmisorRazonSocialSAT", "EmisorRFCSAT"));
                    sb.Append(string.Format("{0},{1},{2},", "FechaTimbradoSAT", "FolioSAT", "FormaDePagoSAT"));
                    sb.Append(string.Format("{0},{1},{2},", "IdgMaestraSAT", "IvaSAT", "SATNoCertificadoSAT"));
                    sb.Append(string.Format("{0},{1},{2},", "ReceptorCalleSAT", "ReceptorCodigoPostalSAT", "ReceptorColoniaSAT"));
                    sb.Append(string.Format("{0},{1},{2},", "ReceptorEstadoSAT", "ReceptorMunicipioSAT", "ReceptorNoExteriorSAT"));
                    sb.Append(string.Format("{0},{1},{2},", "ReceptorPaisSAT", "ReceptorRazonSocialSAT", "ReceptorRFCSAT"));
                    sb.Append(string.Format("{0},{1},{2},", "SelloCFDSAT", "SATSelloSAT", "SerieSAT"));
                    sb.Append(string.Format("{0},{1},{2},", "SubtotalSAT", "TotalSAT", "UUIDSAT"));
                    sb.Append(string.Format("{0},{1},{2},", "ConfirmacionSAT", "TipoRelacionSAT", "CfdiRelacionadoUUIDSAT"));
                    sb.Append(string.Format("{0},{1},{2})", "ReceptorResidenciafiscalSAT", "ReceptorNumRegIdTribSAT", "ReceptorUsoCFDISAT"));
                    // The first five values fill CVE_BLOQ, NUM_DOC, FHA_ALTA, USUARIO and
                    // CONT_ENC, using the block and number just read.
                    sb.AppendLine(string.Format("values(@BookId,@IdComprobante,getdate(),'{0}',1,", GLOBAL.gUsuario.Iniciales));
                    sb.Append(string.Format("'{0}','{1}',{2},", Funciones.sqlEscape(ComprobanteInfo.CantidadConLetra), Funciones.sqlEscape(ComprobanteInfo.CondicionesDePago), ComprobanteInfo.Descuento));
                    sb.Append(string.Format("'{0}','{1}','{2}',", Funciones.sqlEscape(ComprobanteInfo.EmisorCalle), ComprobanteInfo.EmisorCodigoPostal, Funciones.sqlEscape(ComprobanteInfo.EmisorColonia)));
                    sb.Append(string.Format("'{0}','{1}','{2}',", Funciones.sqlEscape(ComprobanteInfo.EmisorEstado), Funciones.sqlEscape(ComprobanteInfo.EmisorMunicipio), Funciones.sqlEscape(ComprobanteInfo.EmisorNoExterior)));
                    sb.Append(string.Format("'{0}','{1}','{2}',", Funciones.sqlEscape(ComprobanteInfo.EmisorPais), Funciones.sqlEscape(ComprobanteInfo.EmisorRazonSocial), Funciones.sqlEscape(ComprobanteInfo.EmisorRFC)));
                    sb.Append(string.Format("'{0}','{1}','{2}',", ComprobanteInfo.FechaTimbrado.ToString("MM/dd/yyyy HH:mm:ss"), ComprobanteInfo.Folio, Funciones.sqlEscape(ComprobanteInfo.FormaDePago)));
                    sb.Append(string.Format("@IdMaestra,{0},'{1}',", ComprobanteInfo.Iva, Funciones.sqlEscape(ComprobanteInfo.NoCertificadoSAT)));
                    sb.Append(string.Format("'{0}','{1}','{2}',", Funciones.sqlEscape(ComprobanteInfo.ReceptorCalle), ComprobanteInfo.ReceptorCodigoPostal, Funciones.sqlEscape(ComprobanteInfo.ReceptorColonia)));
                    sb.Append(string.Format("'{0}','{1}','{2}',", Funciones.sqlEscape(ComprobanteInfo.ReceptorEstado), Funciones.sqlEscape(ComprobanteInfo.ReceptorMunicipio), Funciones.sqlEscape(ComprobanteInfo.ReceptorNoExterior)));
                    sb.Append(string.Format("'{0}','{1}','{2}',", Funciones.sqlEscape(ComprobanteInfo.ReceptorPais), Funciones.sqlEscape(ComprobanteInfo.ReceptorRazonSocial), Funciones.sqlEscape(ComprobanteInfo.ReceptorRFC)));
                    sb.Append(string.Format("'{0}','{1}','{2}',", Funciones.sqlEscape(ComprobanteInfo.SelloCFD), Funciones.sqlEscape(ComprobanteInfo.SelloSAT), ComprobanteInfo.Serie));
                    sb.Append(string.Format("{0},{1},'{2}',", ComprobanteInfo.Subtotal, ComprobanteInfo.Total, ComprobanteInfo.UUID));
                    sb.Append(string.Format("'{0}','{1}','{2}',", Funciones.sqlEscape(ComprobanteInfo.Confirmacion), Funciones.sqlEscape(ComprobanteInfo.CfdiRelacionadoTipoRelacion), Funciones.sqlEscape(ComprobanteInfo.CfdiRelacionadoUUID)));
                    sb.Append(string.Format("'{0}','{1}','{2}');", Funciones.sqlEscape(ComprobanteInfo.ReceptorResidenciafiscal), Funciones.sqlEscape(ComprobanteInfo.ReceptorNumregidtrib), Funciones.sqlEscape(ComprobanteInfo.ReceptorUsoCFDI)));
                    // Takes the identity value generated by the header insert in this scope.
                    // Detail rows use it as CVE_ENC, matching the cve_enc the update branch reads
                    // from an existing header.
                    sb.AppendLine("select @cve_enc = scope_identity();");
                    // Advances the header counter, just as the master insert does for its own
                    // block.
                    sb.AppendLine("update dbconf_bloq set fol_act = fol_act + 1 where cve_bloq = @BookId");
                    sb.AppendLine("end");

                    // Details are replaced, not merged: all existing lines of the header are
                    // deleted, then every current line is inserted. A receipt with no details ends
                    // up with no detail rows.
                    sb.AppendLine(string.Format("delete {0} where {1} = @IdComprobante", ComprobanteDetailTableName, "Num_Doc"));
                    if (ComprobanteInfo.Detalle != null && ComprobanteInfo.Detalle.Count > 0)
                    {
                        foreach (CLS_gComprobanteDetalleInfo detail in ComprobanteInfo.Detalle)
                        {
                            // Each detail row gets the header's block, cve_enc and number.
                            // CONT_DET is always 1.
                            sb.AppendLine(string.Format("insert into {0}(CVE_BLOQ,CVE_ENC,NUM_DOC,FHA_ALTA,USUARIO,CONT_DET,", ComprobanteDetailTableName));
                            sb.Append(string.Format("{0},{1},", "Cantidad", "Descripcion"));
                            sb.Append(string.Format("{0},{1},{2},", "Importe", "noIdentificacion", "unidad"));
                            sb.Append(string.Format("{0},", "valorUnitario"));
                            sb.Append(string.Format("{0},{1},{2},", "ClaveProducto", "ClaveProdServ", "ClaveUnidad"));
                            sb.Append(string.Format("{0},{1},{2},", "DescuentoConcepto", "TrasladoBase", "TrasladoImpuesto"));
                            sb.Append(string.Format("{0},{1},{2},", "TrasladoTipoFactor", "TrasladoTasaoCuota", "TrasladoImporte"));
                            sb.Append(string.Format("{0},{1},{2},", "RetencionBase", "RetencionImpuesto", "RetencionTipoFactor"));
                            sb.Append(string.Format("{0},{1})", "RetencionTasaoCuota", "RetencionImporte"));
                            sb.AppendLine(string.Format("values(@BookId,@cve_enc,@IdComprobante,getdate(),'{0}',1,", GLOBAL.gUsuario.Iniciales));
                            sb.Append(string.Format("{0},'{1}',", detail.Cantidad, Funciones.sqlEscape(detail.Descripcion)));
                            // A missing or empty NoIdentificacion is stored as "Sin clasificar"
                            // instead of ''.
                            sb.Append(string.Format("{0},'{1}','{2}',", detail.Importe, string.IsNullOrEmpty(detail.NoIdentificacion) ? "Sin clasificar" : Funciones.sqlEscape(detail.NoIdentificacion), Funciones.sqlEscape(detail.Unidad)));
                            sb.Append(string.Format("{0},", detail.valorUnitario));
                            sb.Append(string.Format("'{0}','{1}','{2}',", Funciones.sqlEscape(detail.Clave), Funciones.sqlEscape(detail.ClaveProdServ), Funciones.sqlEscape(detail.ClaveUnidad)));
                            // Numeric tax fields are written unquoted and text fields quoted.
                            // These groups must stay in the same order as the column groups above.
                            sb.Append(string.Format("{0},{1},'{2}',", detail.DescuentoC, detail.Tras_Base, Funciones.sqlEscape(detail.Tras_Impuesto)));
                            sb.Append(string.Format("'{0}',{1},{2},", Funciones.sqlEscape(detail.Tras_TipoFactor), detail.Tras_TasaoCuota, detail.Tras_Importe));
                            sb.Append(string.Format("{0},'{1}','{2}',", detail.Ret_Base, Funciones.sqlEscape(detail.Ret_Impuesto), Funciones.sqlEscape(detail.Ret_TipoFactor)));
                            sb.Append(string.Format("{0},{1});", detail.Ret_TasaoCuota, detail.Ret_Importe));
                        }
                    }

                    // Tax rows for this master are deleted first and then rebuilt from the lists
                    // passed in. The same lists are written again for every payroll item, each
                    // time under that item's @IdMaestra.
                    sb.AppendLine("DELETE FROM " + ImpuestosTrasladadosTableName + " WHERE IDCOMPROBANTE=@IdMaestra");
                    sb.AppendLine("DELETE FROM " + ImpuestosRetenidosTableName + " WHERE IDCOMPROBANTE=@IdMaestra");

                    foreach (var impTrasItem in ImpuestosTrasladados)
                    {
                        // Reads the folio for each tax row separately. Because the counter is
                        // incremented at the end of each pass, rows get consecutive numbers:
                        // FOL_ACT 7 gives 7 for the first row and 8 for the second.
                        sb.AppendLine(string.Format("select @BookId = cve_bloq, @Id = FOL_ACT from dbconf_bloq where des_bloq = '{0}' and estatus = 'A'", "Aud_ImpuestosTraslados"));
                        sb.AppendLine("INSERT INTO " + ImpuestosTrasladadosTableName + "(");
                        sb.Append("IdComprobante,");
                        sb.Append("impuesto,");
                        sb.Append("tasa,");
                        sb.Append("importe,");
                        // NUMDOCPADRE and BLQPADRE are always 0 and CONT_ENC is always 1. NUM_DOC
                        // and CVE_BLOQ come from @Id and @BookId, which were just read.
                        sb.Append("NUM_DOC,CVE_BLOQ,FHA_ALTA,USUARIO,NUMDOCPADRE,BLQPADRE,CONT_ENC");
                        sb.AppendLine(") VALUES (");
                        sb.Append("@IdMaestra,'" + (impTrasItem.impuesto) + "'," + (impTrasItem.tasa) + "," + (impTrasItem.importe) + ",");
                        sb.Append("@Id,@BookId,'" + DateTime.Now.ToString("yyyy-MM-dd H:mm:ss") + "','"
                            + GLOBAL.gUsuario.Iniciales + "',0,0,1");
                        sb.Append(")");

                        sb.AppendLine("update dbconf_bloq set fol_act = fol_act + 1 where cve_bloq = @BookId");
                    }

                    foreach (var impRetItem in ImpuestosRetenidos)
                    {
                        // Withheld taxes use their own numbering block and have no rate column,
                        // unlike transferred taxes.
                        sb.AppendLine(string.Format("select @BookId = cve_bloq, @Id = FOL_ACT from dbconf_bloq where des_bloq = '{0}' and estatus = 'A'", "Aud_ImpuestosRetenciones"));
                        sb.AppendLine("INSERT INTO " + ImpuestosRetenidosTableName + "(");
                        // AppendLine puts each column on its own line. T-SQL treats these line
                        // breaks as whitespace, so the statement is the same as a single-line
                        // version.
                        sb.AppendLine("IdComprobante,");
                        sb.AppendLine("impuesto,");
                        sb.AppendLine("importe,");
                        sb.AppendLine("NUM_DOC,CVE_BLOQ,FHA_ALTA,USUARIO,NUMDOCPADRE,BLQPADRE,CONT_ENC");
                        sb.AppendLine(") VALUES (");
                        sb.AppendLine("@IdMaestra,'" + (impRetItem.impuesto) + "'," + (impRetItem.importe) + ",");
                        sb.AppendLine("@Id,@BookId,'" + DateTime.Now.ToString("yyyy-MM-dd H:mm:ss") + "','"
                            + GLOBAL.gUsuario.Iniciales + "',0,0,1");
                        sb.AppendLine(")");

                        sb.AppendLine("update dbconf_bloq set fol_act = fol_act + 1 where cve_bloq = @BookId");
                    }

                    try
                    {
                        // Same test as the one that set the payroll fields on MaestraInfo. The
                        // payroll SQL is appended only for items whose fields were filled from the
                        // item.
                        if (Nomina12Item.Receptor != null && Nomina12Item.Version == "1.2")
                        {
                            // Copies the item's totals onto ComprobanteNomina before building the
                            // payroll SQL, so ComprobanteNomina must be non-null whenever this
                            // branch runs. These are the same sums used for MaestraInfo.Total and
                            // Subtotal.
                            ComprobanteNomina.total = Nomina12Item.TotalPercepciones - Nomina12Item.TotalDeducciones + Nomina12Item.TotalOtrosPagos;
                            ComprobanteNomina.subTotal = Nomina12Item.TotalPercepciones + Nomina12Item.TotalOtrosPagos;
                            // The returned SQL becomes part of this batch, so it runs inside the
                            // same transaction and can use the variables declared at the top.
                            string TempSQL12 = BuildNomina12String(MaestraInfo, ComprobanteHeaderTableName, Nomina12Item, gReciboSATTablename, ComprobanteNomina);
                            sb.AppendLine(TempSQL12);
                        }
                    }
                    catch (Exception ex)
                    {
                        // Failures while building the payroll SQL happen before anything runs.
                        // They surface as an exception whose message starts with "Nómina:", not as
                        // a returned string. Items committed earlier in the loop stay saved.
                        throw new Exception("Nómina:" + ex.Message);
                    }

                    // Runs only if every earlier statement succeeded. ERROR_MESSAGE() is NULL
                    // outside a CATCH block, so this row carries an empty string, which the code
                    // below reads as success.
                    sb.AppendLine("SELECT ISNULL(ERROR_MESSAGE(),'') AS ErrorMessage");
                    sb.AppendLine("commit tran");
                    sb.AppendLine("end try");
                    sb.AppendLine("begin catch");
                    // On failure this row carries the SQL error text. The rollback then undoes
                    // every write made for this item.
                    sb.AppendLine("SELECT ERROR_MESSAGE() AS ErrorMessage");
                    sb.AppendLine("rollback tran");
                    sb.AppendLine("end catch ");

                    // Runs the whole batch in one call, which returns a DataTable. The code reads
                    // only its first row.
                    DataTable dt = SqlHelper.ExecuteDatatable(sb.ToString(), this.ConnectionString, 999);

                    // A non-empty message ends the method right away. Items after this one are not
                    // attempted, and i is not advanced.
                    if (dt.Rows[0]["ErrorMessage"].ToString() != "")
                    {
                        return dt.Rows[0]["ErrorMessage"].ToString();
                    }

                    // Counted only after a successful commit, so the next item gets the next uuid
                    // suffix.
                    i++;

                }
            }
            // Reached when every item was saved, or when VersionNomina is not "1.2" and nothing
            // was written.
            return String.Empty;
        }
	}
}
