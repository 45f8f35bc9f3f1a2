/*
 * Builds one T-SQL batch that saves a CFDI and its related data, then runs that batch in a single
 * transaction. The batch updates or inserts the master row in gMaestraSat and the comprobante
 * header, matching on the UUID. It then deletes and rewrites the concept lines, the per-line taxes
 * and the document-level transferred and withheld taxes. When their inputs are present, it also
 * rewrites the payment complement and appends the payroll and foreign-trade fragments. SQL
 * variables such as @IdMaestra, @IdComprobante, @cve_enc and @IdPago carry keys from one section
 * to the next, so the order of the sections matters. The method returns the batch's error text and
 * hands back the master id.
 */
using System;
using System.Collections.Generic;
using LORVAVEX.PROCNASA;
using GLOBAL = LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using gMaestraInfo = LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_gMaestraInfo;
using System.Text;
using System.Data;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Pagos;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.ComercioExterior;
using System.Linq;
using CFDLib.Entities.Complementos.Nomina12;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    public partial class CLS_gMaestraSAT_DAL : CLS_gMaestraDAL
    {
        #region Public Methods

        /// <summary>
        /// Saves one document through a single call to the database. Callers name every target
        /// table, so the same code can write to different header, detail and tax tables. The return
        /// value is the ErrorMessage column of the batch's final SELECT, which is an empty string
        /// when the transaction commits. IdMaestra receives the master NUM_DOC reported by that
        /// same SELECT.
        /// </summary>
        public string Save2(gMaestraInfo MaestraInfo,
                                    CLS_gComprobanteInfo ComprobanteInfo,
                                    List<CLS_ImpuestosTrasladosInfo> ImpuestosTrasladados,
                                    List<CLS_ImpuestosRetencionesInfo> ImpuestosRetenidos,
                                    string ImpuestosTrasladadosTableName,
                                    string ImpuestosRetenidosTableName,
                                    string ComprobanteHeaderTableName,
                                    string ComprobanteDetailTableName,
                                    string ImpuestosProductoTableName,
                                    string PagosHeaderTableName,
                                    string DoctosPagosHeaderTableName,
                                    string ImpuestosPagosHeaderTableName,
                                    string RetencionesPagosHeaderTableName,
                                    string TrasladosPagosHeaderTableName,
                                    ref int IdMaestra,
                                    List<CLS_PagoSATInfo> Pagos = null,
                                    List<NominaEntity> Nomina12 = null,
                                    string gReciboSATTablename = "",
                                    LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_2.Comprobante ComprobanteNomina = null,
                                    CFDLib.Entities.NominaEntity Nomina11 = null,
                                    List<CLS_ComercioExteriorSATInfo> ComplementoComercioExteriorList = null,
                                    string htnComercioExt = "",
                                    string htnComercioExtMercancia = "", string htnMercanciaDescEspecificas = "")
        {
            // Collects the whole script. Nothing reaches the database until the single
            // ExecuteDatatable call at the end, so every section only appends text here.
            StringBuilder sb = new StringBuilder();
            // Holds the most recent payroll 1.2 fragment. It is overwritten once for each payroll
            // element in the NOMINA region.
            var strNomina12 = string.Empty;

            // Nulos a cadena vacia en MaestraInfo
            MaestraInfo.RazonSocialEmisor = MaestraInfo.RazonSocialEmisor != null ? MaestraInfo.RazonSocialEmisor : "";
            // Each of these text fields is later passed through sqlEscape and placed between
            // quotes. Turning null into an empty string means the master row stores '' instead of
            // reaching those calls with null.
            MaestraInfo.RazonSocialReceptor = MaestraInfo.RazonSocialReceptor != null ? MaestraInfo.RazonSocialReceptor : "";
            MaestraInfo.Serie = MaestraInfo.Serie != null ? MaestraInfo.Serie : "";
            MaestraInfo.Folio = MaestraInfo.Folio != null ? MaestraInfo.Folio : "";
            MaestraInfo.Informacion = MaestraInfo.Informacion != null ? MaestraInfo.Informacion : "";
            // Unlike its neighbours, this line tests IsNullOrEmpty. For this field, null and ""
            // both end up as "".
            MaestraInfo.AcuseCancelado = !string.IsNullOrEmpty(MaestraInfo.AcuseCancelado) ? MaestraInfo.AcuseCancelado : "";
            MaestraInfo.ClaveNomina = MaestraInfo.ClaveNomina != null ? MaestraInfo.ClaveNomina : "";
            MaestraInfo.TipoNomina = MaestraInfo.TipoNomina != null ? MaestraInfo.TipoNomina : "";
            MaestraInfo.PeriodicidadPago = MaestraInfo.PeriodicidadPago != null ? MaestraInfo.PeriodicidadPago : "";

            // Payroll 1.2 is checked before 1.1, and only the first list element decides the
            // branch. The key is built from the receiver RFC, the employee number, the start and
            // end dates as yyyyMMdd, the UUID without hyphens and TipoNomina without spaces. For
            // example, a TipoNomina of "Pago de nomina" contributes "Pagodenomina", and a
            // 36-character UUID contributes 32 characters.
            if (Nomina12 != null && Nomina12.Count >= 1 && Nomina12[0].Version == "1.2")
            {
                MaestraInfo.FechaPago = Nomina12[0].FechaPago;
                MaestraInfo.PeriodicidadPago = Nomina12[0].Receptor.PeriodicidadPago;
                // TipoNomina is taken from the first concept's description. Both payroll branches
                // therefore need ComprobanteInfo.Detalle to hold at least one element.
                MaestraInfo.TipoNomina = ComprobanteInfo.Detalle[0].Descripcion;
                MaestraInfo.ClaveNomina = string.Format("{0}{1}{2}{3}{4}{5}"
                                                        , MaestraInfo.RFCReceptor
                                                        , Nomina12[0].Receptor.NumEmpleado
                                                        , Nomina12[0].FechaInicialPago.ToString("yyyyMMdd")
                                                        , Nomina12[0].FechaFinalPago.ToString("yyyyMMdd")
                                                        , MaestraInfo.uuid.Replace("-", "")
                                                        , MaestraInfo.TipoNomina.Replace(" ", ""));
            }
            else if (Nomina11 != null && Nomina11.Version == "1.1")
            {
                // Payroll 1.1 builds the key in the same layout as the 1.2 branch. The difference
                // is that the employee number, the period dates and the periodicity come straight
                // from Nomina11 rather than from a receptor object.
                MaestraInfo.FechaPago = Nomina11.FechaPago;
                MaestraInfo.PeriodicidadPago = Nomina11.PeriodicidadPago;
                MaestraInfo.TipoNomina = ComprobanteInfo.Detalle[0].Descripcion;
                MaestraInfo.ClaveNomina = string.Format("{0}{1}{2}{3}{4}{5}"
                                                        , MaestraInfo.RFCReceptor
                                                        , Nomina11.NumEmpleado
                                                        , Nomina11.FechaInicialPago.ToString("yyyyMMdd")
                                                        , Nomina11.FechaFinalPago.ToString("yyyyMMdd")
                                                        , MaestraInfo.uuid.Replace("-", "")
                                                        , MaestraInfo.TipoNomina.Replace(" ", ""));
            }

            // A payment complement runs after the payroll branches, so its first payment's date
            // and amount replace any FechaPago set above. Only Pagos[0] is read here.
            // Convert.ToDateTime returns DateTime.MinValue for a null string, which the next step
            // turns into SQL NULL. An empty Monto stores 0.
            if (Pagos != null && Pagos.Count > 0)
            {
                MaestraInfo.FechaPago = Convert.ToDateTime(Pagos[0].FechaPago);
                MaestraInfo.MontoPago = !string.IsNullOrEmpty(Pagos[0].Monto) ? Convert.ToDecimal(Pagos[0].Monto) : 0m;
            }

            // A DateTime whose year is 1 is the default value, meaning no payment date was found.
            // In that case the column gets the bare keyword NULL. Any other date is wrapped in
            // quotes, giving for example '2 14:05:09' appended to the yyyy-MM-dd part, since the H
            // format omits a leading zero.
            string FechaPago = MaestraInfo.FechaPago.ToString("yyyy-MM-dd H:mm:ss");
            FechaPago = MaestraInfo.FechaPago.Year == 1 ? "NULL" : string.Format("'{0}'", FechaPago);

            // Supplies the gMaestraSat column names used in both the UPDATE and the INSERT. The
            // two statements therefore always name the same columns.
            CLS_gMaestraSATFieldNames fns = new CLS_gMaestraSATFieldNames();

            // T-SQL variables are scoped to the batch, so every shared key is declared once here.
            // @BookId and @Id are reused and overwritten by many later sections. Each section
            // reassigns them immediately before using them.
            sb.AppendLine("declare @BookId_gRecibo numeric(9,0)");
            sb.AppendLine("declare @IdgRecibo numeric(9,0)");
            sb.AppendLine("declare @IdMaestra numeric(9,0); declare @Id numeric(9,0); declare @BookId numeric(9,0); declare @IdComprobante numeric(9,0); declare @cve_enc numeric(9,0); declare @IdDetalle numeric(9,0); declare @IdImpuestoDetalle numeric(9,0); ");
            // Every statement sits inside one transaction and one TRY block. A failure anywhere,
            // including inside the appended complement fragments, jumps to the CATCH at the end
            // and undoes the whole save.
            sb.AppendLine("begin tran");
            sb.AppendLine("begin try");
            // Finds an existing master row by UUID. When no row matches, @IdMaestra stays NULL,
            // and NULL > 0 is not true, so control falls to the INSERT branch below.
            sb.AppendLine(string.Format("select @IdMaestra = isnull(num_doc, 0) from gmaestraSAT where uuidSAT = '{0}' and num_doc > 0", MaestraInfo.uuid.sqlEscape()));
            sb.AppendLine("if (@IdMaestra > 0)");
            sb.AppendLine("begin");
            // The update branch rewrites every master column from MaestraInfo. It keeps the
            // existing NUM_DOC, so @IdMaestra still holds the number found by the lookup.
            sb.AppendLine(" UPDATE gMaestraSat SET ");
            sb.Append(fns.FechaTimbrado + " = '" + MaestraInfo.FechaTimbrado.ToString("yyyy-MM-dd H:mm:ss") + "',");
            sb.Append(fns.Folio + " = '" + MaestraInfo.Folio.sqlEscape() + "',");
            sb.Append(fns.Origen + " = '" + MaestraInfo.Origen.sqlEscape() + "',");
            sb.Append(fns.IdPDF + " = " + MaestraInfo.IdPDF + ",");
            sb.Append(fns.RazonSocialEmisor + " = '" + MaestraInfo.RazonSocialEmisor.sqlEscape() + "',");
            sb.Append(fns.RazonSocialReceptor + " = '" + MaestraInfo.RazonSocialReceptor.sqlEscape() + "',");
            sb.Append(fns.RFCEmisor + " = '" + MaestraInfo.RFCEmisor.sqlEscape() + "',");
            sb.Append(fns.RFCReceptor + " = '" + MaestraInfo.RFCReceptor.sqlEscape() + "',");
            sb.Append(fns.Serie + " = '" + MaestraInfo.Serie.sqlEscape() + "',");
            sb.Append(fns.Subtotal + " = " + MaestraInfo.Subtotal + ",");
            sb.Append(fns.Total + " = " + MaestraInfo.Total + ",");
            sb.Append(fns.TipoComprobante + " = '" + MaestraInfo.TipoComprobante.sqlEscape() + "',");
            sb.Append(fns.AgrupacionId + " = " + MaestraInfo.AgrupacionId + ",");
            sb.Append(fns.Año + " = " + MaestraInfo.Año + ",");
            sb.Append(fns.Mes + " = '" + MaestraInfo.Mes + "',");
            sb.Append(fns.Cancelado + " = " + (MaestraInfo.Cancelado ? "1" : "0") + ",");
            sb.Append(fns.Moneda + " = '" + MaestraInfo.Moneda.sqlEscape() + "',");
            sb.Append(fns.TipoDeCambio + " = " + MaestraInfo.TipoDeCambio + ",");
            sb.Append(fns.Informacion + " = '" + MaestraInfo.Informacion.sqlEscape() + "',");
            sb.Append(fns.IsValid + " = " + (MaestraInfo.IsValid ? "1" : "0") + ",");
            sb.Append(fns.ClaveNomina + " = '" + Convert.ToString(MaestraInfo.ClaveNomina).sqlEscape() + "',");
            sb.Append(fns.TipoNomina + " = '" + Convert.ToString(MaestraInfo.TipoNomina).sqlEscape() + "',");
            sb.Append(fns.PeriodicidadPago + " = '" + Convert.ToString(MaestraInfo.PeriodicidadPago).sqlEscape() + "',");
            sb.Append(fns.FechaPago + " = " + FechaPago + ",");
            sb.Append(fns.FechaFacturacion + " = '" + MaestraInfo.FechaFacturacion.ToString("yyyy-MM-dd H:mm:ss") + "',");
            sb.Append(fns.CanceladoContabilizado + " = " + (MaestraInfo.CanceladoContabilizado ? "1" : "0") + ",");
            sb.Append(fns.AcuseCancelado + " = '" + MaestraInfo.AcuseCancelado.sqlEscape() + "',");
            sb.Append(fns.Iva + " = " + MaestraInfo.Iva + ",");
            sb.Append(fns.uuid + " = '" + MaestraInfo.uuid.sqlEscape() + "',");
            sb.Append(fns.Descuento + " = " + MaestraInfo.Descuento + ",");
            sb.Append(fns.ISHPorcentaje + " = " + MaestraInfo.ISHPorcentaje + ",");
            sb.Append(fns.ISHImporte + " = " + MaestraInfo.ISHImporte + ",");
            sb.Append(fns.VersionCFDI + " = '" + MaestraInfo.VersionCFDI + "',");
            sb.Append(fns.FormaDePago + " = '" + MaestraInfo.FormaDePago.sqlEscape() + "',");
            sb.Append(fns.MetodoDePago + " = '" + MaestraInfo.MetodoDePago.sqlEscape() + "',");
            sb.Append(fns.MontoPago + " = " + MaestraInfo.MontoPago + ",");
            sb.Append(fns.LugarExpedicion + " = '" + MaestraInfo.LugarExpedicion.sqlEscape() + "',");
            // XML is written only when the UUID has 36 characters, the hyphenated UUID length. The
            // same test guards the column list and the VALUES list of the INSERT. All three checks
            // must stay identical so that columns and values stay aligned.
            if (MaestraInfo.uuid.Length == 36)
            {
                sb.Append(fns.XML + " = '" + MaestraInfo.XML.sqlEscape() + "',");
            }
            // Stamps the change date and the initials of the current user. This is the last SET
            // item, so it carries no trailing comma before the WHERE clause.
            sb.Append("FHA_CAMBIO='" + DateTime.Now.ToString("yyyy-MM-dd H:mm:ss") + "', ULTIMOUSR='" + GLOBAL.gUsuario.Iniciales + "'");
            sb.AppendLine("WHERE " + fns.uuid + "='" + MaestraInfo.uuid.sqlEscape() + "'");
            sb.AppendLine("end");
            sb.AppendLine("else");
            sb.AppendLine("begin");
            // A new master takes its NUM_DOC from the FOL_ACT counter of the active dbconf_bloq
            // row named by BookName. That value becomes @IdMaestra and is used by every later
            // section. The counter is incremented right after the insert. The same read, insert
            // and increment pattern repeats for every folio in this batch.
            sb.AppendLine(string.Format("select @BookId = cve_bloq, @IdMaestra = FOL_ACT from dbconf_bloq where des_bloq = '{0}' and estatus = 'A'", BookName));
            sb.AppendLine("INSERT INTO gMaestraSat ( ");
            // The column order here must match the value order appended from the VALUES line
            // onward. A column added in one place and not the other shifts every later value into
            // the wrong column.
            sb.Append(fns.FechaTimbrado + "," + fns.Folio + "," + fns.Origen + "," + fns.IdPDF + "," + fns.RazonSocialEmisor + ",");
            sb.Append(fns.RazonSocialReceptor + "," + fns.RFCEmisor + "," + fns.RFCReceptor + "," + fns.Serie + "," + fns.Subtotal + ",");
            sb.Append(fns.Total + "," + fns.uuid + ",");
            if (MaestraInfo.uuid.Length == 36)
            {
                sb.Append(fns.XML + ",");
            }
            sb.Append(fns.TipoComprobante + "," + fns.AgrupacionId + ",");
            sb.Append(fns.Año + "," + fns.Mes + "," + fns.Cancelado + "," + fns.Moneda + "," + fns.TipoDeCambio + ",");
            sb.Append(fns.Informacion + "," + fns.IsValid + "," + fns.ClaveNomina + "," + fns.TipoNomina + "," + fns.PeriodicidadPago + ",");
            sb.Append(fns.FechaPago + "," + fns.FechaFacturacion + "," + fns.CanceladoContabilizado + "," + fns.AcuseCancelado + "," + fns.Descuento + "," + fns.ISHPorcentaje + "," + fns.ISHImporte + "," + fns.Iva + "," + fns.VersionCFDI + "," + fns.FormaDePago + "," + fns.MetodoDePago + "," + fns.MontoPago + "," + fns.LugarExpedicion + ",");
            // The audit and key columns close the list. NUMDOCPADRE and BLQPADRE are filled with
            // 0, and NUM_DOC receives @IdMaestra.
            sb.Append("CVE_BLOQ,FHA_ALTA,USUARIO,NUMDOCPADRE,BLQPADRE,NUM_DOC");
            sb.AppendLine(")VALUES(");
            // Text values are escaped and quoted. Numeric fields such as IdPDF, Subtotal and Total
            // are inserted as their .NET string form without quotes.
            sb.Append("'" + MaestraInfo.FechaTimbrado.ToString("yyyy-MM-dd H:mm:ss") + "','" + MaestraInfo.Folio.sqlEscape() + "','" + MaestraInfo.Origen.sqlEscape() + "'," + MaestraInfo.IdPDF + ",'" + MaestraInfo.RazonSocialEmisor.sqlEscape() + "',");
            sb.Append("'" + MaestraInfo.RazonSocialReceptor.sqlEscape() + "','" + MaestraInfo.RFCEmisor.sqlEscape() + "','" + MaestraInfo.RFCReceptor.sqlEscape() + "','" + MaestraInfo.Serie.sqlEscape() + "'," + MaestraInfo.Subtotal + ",");
            sb.Append(MaestraInfo.Total + ",'" + MaestraInfo.uuid.sqlEscape() + "','");
            if (MaestraInfo.uuid.Length == 36)
            {
                sb.Append(MaestraInfo.XML.sqlEscape() + "','");
            }
            sb.Append(MaestraInfo.TipoComprobante.sqlEscape() + "'," + MaestraInfo.AgrupacionId + ",");
            sb.Append(MaestraInfo.Año + ",'" + MaestraInfo.Mes + "'," + (MaestraInfo.Cancelado ? "1" : "0") + ",'" + MaestraInfo.Moneda.sqlEscape() + "'," + MaestraInfo.TipoDeCambio + ",");
            sb.Append("'" + MaestraInfo.Informacion.sqlEscape() + "'," + (MaestraInfo.IsValid ? "1" : "0") + ",'" + Convert.ToString(MaestraInfo.ClaveNomina).sqlEscape() + "','" + Convert.ToString(MaestraInfo.TipoNomina).sqlEscape() + "','" + Convert.ToString(MaestraInfo.PeriodicidadPago).sqlEscape() + "',");
            sb.Append("" + FechaPago + ",'" + MaestraInfo.FechaFacturacion.ToString("yyyy-MM-dd H:mm:ss") + "'," + (MaestraInfo.CanceladoContabilizado ? "1" : "0") + ",'" + MaestraInfo.AcuseCancelado.sqlEscape() + "'," + MaestraInfo.Descuento + "," + MaestraInfo.ISHPorcentaje + "," + MaestraInfo.ISHImporte + "," + MaestraInfo.Iva + ",'" + Convert.ToString(MaestraInfo.VersionCFDI) + "','" + (Convert.ToString(MaestraInfo.FormaDePago) ?? "").sqlEscape() + "','" + (Convert.ToString(MaestraInfo.MetodoDePago) ?? "").sqlEscape() + "'," + MaestraInfo.MontoPago + ",'" + MaestraInfo.LugarExpedicion.sqlEscape() + "',");
            sb.Append("@BookId,'" + DateTime.Now.ToString("yyyy-MM-dd H:mm:ss") + "','" + GLOBAL.gUsuario.Iniciales + "',0,0,@IdMaestra");
            sb.AppendLine(")");
            // Advancing the counter after the insert means the next save reads the following
            // number. Because this runs inside the transaction, a rollback also undoes the
            // increment.
            sb.AppendLine("update dbconf_bloq set fol_act = fol_act + 1 where cve_bloq = @BookId");
            sb.AppendLine("end");

            // Looks up the comprobante header by UUID in the caller's header table. This fills
            // @IdComprobante for the detail delete. It fills @cve_enc with the header key that
            // detail rows reference. It also overwrites @BookId with the header's own block.
            @sb.AppendLine( $"select @IdComprobante = num_doc, @cve_enc = cve_enc, @BookId = cve_bloq from {ComprobanteHeaderTableName} where uuidSAT = '{MaestraInfo.uuid.sqlEscape()}' and num_doc > 0" );
            @sb.AppendLine( "if (@IdComprobante > 0)" );
            @sb.AppendLine( "begin" );
            // The update branch rewrites every header field and sets IdgMaestraSAT to @IdMaestra.
            // This relinks the header to the master resolved above, whether that master was found
            // or newly inserted.
            @sb.AppendLine( $"update {ComprobanteHeaderTableName} set fha_cambio = getdate(), ultimousr = '{GLOBAL.gUsuario.Iniciales}'," );
            @sb.Append( $"CantidadConLetraSAT = '{ComprobanteInfo.CantidadConLetra.sqlEscape()}', " );
            @sb.Append( $"CondicionesDePagoSAT = '{ComprobanteInfo.CondicionesDePago.sqlEscape()}', " );
            @sb.Append( $"DescuentoSAT = '{ComprobanteInfo.Descuento}', " );
            @sb.Append( $"EmisorCalleSAT = '{ComprobanteInfo.EmisorCalle.sqlEscape()}', " );
            @sb.Append( $"EmisorCodigoPostalSAT = '{ComprobanteInfo.EmisorCodigoPostal}', " );
            @sb.Append( $"EmisorColoniaSAT = '{ComprobanteInfo.EmisorColonia.sqlEscape()}', " );
            @sb.Append( $"EmisorEstadoSAT = '{ComprobanteInfo.EmisorEstado.sqlEscape()}', " );
            @sb.Append( $"EmisorMunicipioSAT = '{ComprobanteInfo.EmisorMunicipio.sqlEscape()}', " );
            @sb.Append( $"EmisorNoExteriorSAT = '{ComprobanteInfo.EmisorNoExterior.sqlEscape()}', " );
            @sb.Append( $"EmisorPaisSAT = '{ComprobanteInfo.EmisorPais.sqlEscape()}', " );
            @sb.Append( $"EmisorRazonSocialSAT = '{ComprobanteInfo.EmisorRazonSocial.sqlEscape()}', " );
            @sb.Append( $"EmisorRFCSAT = '{ComprobanteInfo.EmisorRFC.sqlEscape()}', " );
            // Header timestamps use the MM/dd/yyyy HH:mm:ss layout, while master timestamps use
            // yyyy-MM-dd H:mm:ss. Any change to one format should keep both the update and insert
            // statements of that table consistent.
            @sb.Append( $"FechaTimbradoSAT = '{ComprobanteInfo.FechaTimbrado.ToString( "MM/dd/yyyy HH:mm:ss" )}', " );
            @sb.Append( $"FolioSAT = '{ComprobanteInfo.Folio}', " );
            @sb.Append( $"FormaDePagoSAT = '{ComprobanteInfo.FormaDePago.sqlEscape()}', " );
            @sb.Append( "IdgMaestraSAT = @IdMaestra, " );
            @sb.Append( $"IvaSAT = {ComprobanteInfo.Iva}, " );
            @sb.Append( $"SATNoCertificadoSAT = '{ComprobanteInfo.NoCertificadoSAT.sqlEscape()}', " );
            @sb.Append( $"ReceptorCalleSAT = '{ComprobanteInfo.ReceptorCalle.sqlEscape()}', " );
            @sb.Append( $"ReceptorCodigoPostalSAT = '{ComprobanteInfo.ReceptorCodigoPostal}', " );
            @sb.Append( $"ReceptorColoniaSAT = '{ComprobanteInfo.ReceptorColonia.sqlEscape()}', " );
            @sb.Append( $"ReceptorEstadoSAT = '{ComprobanteInfo.ReceptorEstado.sqlEscape()}', " );
            @sb.Append( $"ReceptorMunicipioSAT = '{ComprobanteInfo.ReceptorMunicipio.sqlEscape()}', " );
            @sb.Append( $"ReceptorNoExteriorSAT = '{ComprobanteInfo.ReceptorNoExterior.sqlEscape()}', " );
            @sb.Append( $"ReceptorPaisSAT = '{ComprobanteInfo.ReceptorPais.sqlEscape()}', " );
            @sb.Append( $"ReceptorRazonSocialSAT = '{ComprobanteInfo.ReceptorRazonSocial.sqlEscape()}', " );
            @sb.Append( $"ReceptorRFCSAT = '{ComprobanteInfo.ReceptorRFC.sqlEscape()}', " );
            @sb.Append( $"SelloCFDSAT = '{ComprobanteInfo.SelloCFD.sqlEscape()}', " );
            @sb.Append( $"SATSelloSAT = '{ComprobanteInfo.SelloSAT.sqlEscape()}', " );
            @sb.Append( $"SerieSAT = '{ComprobanteInfo.Serie}', " );
            @sb.Append( $"SubtotalSAT = {ComprobanteInfo.Subtotal}, " );
            @sb.Append( $"TotalSAT = {ComprobanteInfo.Total}, " );
            @sb.Append( $"ConfirmacionSAT = '{ComprobanteInfo.Confirmacion}', " );
            @sb.Append( $"TipoRelacionSAT = '{ComprobanteInfo.CfdiRelacionadoTipoRelacion}', " );
            @sb.Append( $"CfdiRelacionadoUUIDSAT = '{ComprobanteInfo.CfdiRelacionadoUUID}', " );
            @sb.Append( $"ReceptorResidenciafiscalSAT = '{ComprobanteInfo.ReceptorResidenciafiscal}', " );
            @sb.Append( $"ReceptorNumRegIdTribSAT = '{ComprobanteInfo.ReceptorNumregidtrib}', " );
            @sb.Append( $"ReceptorUsoCFDISAT = '{ComprobanteInfo.ReceptorUsoCFDI}' " );
            @sb.AppendLine( "where Num_Doc = @IdComprobante; " );
            @sb.AppendLine( "end" );
            @sb.AppendLine( "else" );
            @sb.AppendLine( "begin" );
            // A new header takes its NUM_DOC from the gComprobanteSATENC counter. That overwrites
            // @BookId and @IdComprobante with the new block and folio.
            @sb.AppendLine( "select @BookId = cve_bloq, @IdComprobante = FOL_ACT from dbconf_bloq where des_bloq = 'gComprobanteSATENC' and estatus = 'A'" );
            // CONT_ENC is always 1. The 5 fixed columns are followed by the SAT fields, in the
            // same order as the values at the VALUES line.
            @sb.AppendLine( $"insert into {ComprobanteHeaderTableName} (CVE_BLOQ, NUM_DOC, FHA_ALTA, USUARIO, CONT_ENC," );
            @sb.Append( "CantidadConLetraSAT," +
                    "CondicionesDePagoSAT," +
                    "DescuentoSAT," );
            @sb.Append( "EmisorCalleSAT," +
                    "EmisorCodigoPostalSAT," +
                    "EmisorColoniaSAT," );
            @sb.Append( "EmisorEstadoSAT," +
                    "EmisorMunicipioSAT," +
                    "EmisorNoExteriorSAT," );
            @sb.Append( "EmisorPaisSAT," +
                    "EmisorRazonSocialSAT," +
                    "EmisorRFCSAT," );
            @sb.Append( "FechaTimbradoSAT," +
                    "FolioSAT," +
                    "FormaDePagoSAT," );
            @sb.Append( "IdgMaestraSAT," +
                    "IvaSAT," +
                    "SATNoCertificadoSAT," );
            @sb.Append( "ReceptorCalleSAT," +
                    "ReceptorCodigoPostalSAT," +
                    "ReceptorColoniaSAT," );
            @sb.Append( "ReceptorEstadoSAT," +
                    "ReceptorMunicipioSAT," +
                    "ReceptorNoExteriorSAT," );
            @sb.Append( "ReceptorPaisSAT," +
                    "ReceptorRazonSocialSAT," +
                    "ReceptorRFCSAT," );
            @sb.Append( "SelloCFDSAT," +
                    "SATSelloSAT," +
                    "SerieSAT," );
            @sb.Append( "SubtotalSAT," +
                    "TotalSAT," +
                    "UUIDSAT," );
            @sb.Append( "ConfirmacionSAT," +
                        "TipoRelacionSAT," +
                    "CfdiRelacionadoUUIDSAT," +
                    "ReceptorResidenciafiscalSAT," +
                    "ReceptorNumRegIdTribSAT," +
                    "ReceptorUsoCFDISAT)" );
            // This VALUES list starts with the block, the folio, the current server date, the user
            // and 1. The SAT values follow in the same order as the column list.
            @sb.AppendLine( $"values(@BookId,@IdComprobante,getdate(),'{GLOBAL.gUsuario.Iniciales}',1," );
            @sb.Append( $"'{ComprobanteInfo.CantidadConLetra.sqlEscape()}','{ComprobanteInfo.CondicionesDePago.sqlEscape()}',{ComprobanteInfo.Descuento}," );
            @sb.Append( $"'{ComprobanteInfo.EmisorCalle.sqlEscape()}','{ComprobanteInfo.EmisorCodigoPostal}','{ComprobanteInfo.EmisorColonia.sqlEscape()}'," );
            @sb.Append( $"'{ComprobanteInfo.EmisorEstado.sqlEscape()}','{ComprobanteInfo.EmisorMunicipio.sqlEscape()}','{ComprobanteInfo.EmisorNoExterior.sqlEscape()}'," );
            @sb.Append( $"'{ComprobanteInfo.EmisorPais.sqlEscape()}','{ComprobanteInfo.EmisorRazonSocial.sqlEscape()}','{ComprobanteInfo.EmisorRFC.sqlEscape()}'," );
            @sb.Append( $"'{ComprobanteInfo.FechaTimbrado.ToString( "MM/dd/yyyy HH:mm:ss" )}','{ComprobanteInfo.Folio}','{ComprobanteInfo.FormaDePago.sqlEscape()}'," );
            @sb.Append( $"@IdMaestra,{ComprobanteInfo.Iva},'{ComprobanteInfo.NoCertificadoSAT.sqlEscape()}'," );
            @sb.Append( $"'{ComprobanteInfo.ReceptorCalle.sqlEscape()}','{ComprobanteInfo.ReceptorCodigoPostal}','{ComprobanteInfo.ReceptorColonia.sqlEscape()}'," );
            @sb.Append( $"'{ComprobanteInfo.ReceptorEstado.sqlEscape()}','{ComprobanteInfo.ReceptorMunicipio.sqlEscape()}','{ComprobanteInfo.ReceptorNoExterior.sqlEscape()}'," );
            @sb.Append( $"'{ComprobanteInfo.ReceptorPais.sqlEscape()}','{ComprobanteInfo.ReceptorRazonSocial.sqlEscape()}','{ComprobanteInfo.ReceptorRFC.sqlEscape()}'," );
            @sb.Append( $"'{ComprobanteInfo.SelloCFD.sqlEscape()}','{ComprobanteInfo.SelloSAT.sqlEscape()}','{ComprobanteInfo.Serie}'," );
            // UUID falls back to an empty string when null. It is the only header value given this
            // fallback in this statement.
            @sb.Append( $"{ComprobanteInfo.Subtotal},{ComprobanteInfo.Total},'{(ComprobanteInfo.UUID ?? "").sqlEscape()}'," );
            @sb.Append( $"'{ComprobanteInfo.Confirmacion.sqlEscape()}','{ComprobanteInfo.CfdiRelacionadoTipoRelacion.sqlEscape()}','{ComprobanteInfo.CfdiRelacionadoUUID.sqlEscape()}'," );
            @sb.Append( $"'{ComprobanteInfo.ReceptorResidenciafiscal.sqlEscape()}','{ComprobanteInfo.ReceptorNumregidtrib.sqlEscape()}','{ComprobanteInfo.ReceptorUsoCFDI.sqlEscape()}');" );
            // SCOPE_IDENTITY returns the identity generated by the header insert just above.
            // Detail rows reference that value through @cve_enc. In the update branch, @cve_enc
            // keeps the value read by the lookup instead.
            @sb.AppendLine( "select @cve_enc = scope_identity();" );
            @sb.AppendLine( "update dbconf_bloq set fol_act = fol_act + 1 where cve_bloq = @BookId" );
            @sb.AppendLine( "end" );

            // Concept lines are replaced rather than merged: every detail of the header is
            // deleted, then the current list is inserted. For a brand-new header this delete
            // matches nothing.
            @sb.AppendLine( $"delete {ComprobanteDetailTableName} where Num_Doc = @IdComprobante" );

            // When Detalle is null or empty, the header ends up with no concept lines, because the
            // delete above has already run.
            if ( ComprobanteInfo.Detalle != null && ComprobanteInfo.Detalle.Count > 0 )
            {
                foreach ( CLS_gComprobanteDetalleInfo concepto in ComprobanteInfo.Detalle )
                {
                    // Detail rows reuse the header's folio @IdComprobante as NUM_DOC instead of
                    // drawing their own. That is why no counter is incremented for them. @BookId
                    // is reread on every pass because the per-line tax loop below overwrites it.
                    @sb.AppendLine( "select @BookId = cve_bloq from dbconf_bloq where des_bloq = 'gComprobanteSATENC' and estatus = 'A'" );
                    @sb.AppendLine( $"insert into {ComprobanteDetailTableName}(CVE_BLOQ,CVE_ENC,NUM_DOC,FHA_ALTA,USUARIO,CONT_DET," );
                    @sb.Append( "Cantidad,Descripcion," );
                    @sb.Append( "Importe,noIdentificacion,unidad," );
                    @sb.Append( "valorUnitario," );
                    @sb.Append( "ClaveProducto,ClaveProdServ,ClaveUnidad," );
                    @sb.Append( "DescuentoConcepto,TrasladoBase,TrasladoImpuesto," );
                    @sb.Append( "TrasladoTipoFactor,TrasladoTasaoCuota,TrasladoImporte," );
                    @sb.Append( "IvaTraslado,IEPSTraslado," );
                    @sb.Append( "RetencionBase,RetencionImpuesto,RetencionTipoFactor," );
                    @sb.Append( "RetencionTasaoCuota,RetencionImporte)" );
                    // Each detail row is tied to its header twice, once through @cve_enc and once
                    // through @IdComprobante. CONT_DET is always 1.
                    @sb.AppendLine( $"values(@BookId,@cve_enc,@IdComprobante,getdate(),'{GLOBAL.gUsuario.Iniciales}',1," );
                    @sb.Append( $"{concepto.Cantidad},'{concepto.Descripcion.sqlEscape()}'," );
                    // An empty NoIdentificacion is stored as 'Sin clasificar'. A null Unidad
                    // becomes an empty string.
                    @sb.Append( $"{concepto.Importe},'{(!string.IsNullOrEmpty( concepto.NoIdentificacion ) ? concepto.NoIdentificacion.sqlEscape() : "Sin clasificar")}','{(concepto.Unidad ?? "").sqlEscape()}'," );
                    @sb.Append( $"{concepto.valorUnitario}," );
                    @sb.Append( $"'{(concepto.Clave ?? "").sqlEscape()}','{(concepto.ClaveProdServ ?? "").sqlEscape()}','{(concepto.ClaveUnidad ?? "").sqlEscape()}'," );
                    @sb.Append( $"{concepto.DescuentoC},{concepto.Tras_Base},'{concepto.Tras_Impuesto}'," );
                    @sb.Append( $"'{concepto.Tras_TipoFactor}',{concepto.Tras_TasaoCuota},{concepto.Tras_Importe}," );
                    @sb.Append( $"{concepto.Tras_Iva},{concepto.Tras_IEPS}," );
                    @sb.Append( $"{concepto.Ret_Base},'{concepto.Ret_Impuesto}','{concepto.Ret_TipoFactor}'," );
                    @sb.Append( $"{concepto.Ret_TasaoCuota},{concepto.Ret_Importe});" );
                    // Captures the identity of the detail row just inserted, so the per-line taxes
                    // below attach to this line and not to an earlier one.
                    @sb.AppendLine( "select @IdDetalle = scope_identity();" );

                    // Se elimina el detalle de los impuestos 
                    @sb.AppendLine( $"DELETE FROM {ImpuestosProductoTableName} WHERE IdDetalle = @IdDetalle" );
                    // Se guarda el detalle de los impuestos nuevamente
                    if ( concepto.Impuesto != null && concepto.Impuesto.Count > 0 )
                    {
                        // The per-line tax list can hold entries for other lines. Only entries
                        // whose IdDetalle equals this concept's Id are written.
                        foreach ( CLS_ImpuestoProducto_Info traslado in concepto.Impuesto )
                        {
                            if ( traslado.IdDetalle == concepto.Id )
                            {

                                // Each per-line tax takes its NUM_DOC from the
                                // Aud_ImpuestoProducto counter. The tax is linked to the current
                                // line through @IdDetalle.
                                @sb.AppendLine( "select @BookId = cve_bloq, @IdImpuestoDetalle = FOL_ACT from dbconf_bloq where des_bloq = 'Aud_ImpuestoProducto' and estatus = 'A'" );
                                @sb.Append( $"insert into {ImpuestosProductoTableName} (CVE_BLOQ, NUM_DOC, FHA_ALTA, USUARIO, CONT_ENC," );
                                @sb.Append( "Base, Importe, Impuesto, TasaOCuota," );
                                @sb.Append( "Tipo, TipoFactor, IdDetalle)" );
                                @sb.Append( $"values(@BookId,@IdImpuestoDetalle,getdate(),'{GLOBAL.gUsuario.Iniciales}',1," );
                                @sb.Append( $"{traslado.Base}, {traslado.Importe}, '{traslado.Impuesto}', {traslado.TasaOCuota}, '{traslado.Tipo}','{traslado.TipoFactor}', @IdDetalle)" );
                                // Advances the Aud_ImpuestoProducto counter after each tax, so two
                                // taxes on one line get consecutive folios.
                                @sb.AppendLine( "update dbconf_bloq set fol_act = fol_act + 1 where cve_bloq = @BookId" );
                            }
                        }
                    }
                }
            }

            // Se eliminan los impuestos antes de insertarlos de nuevo
            @sb.AppendLine( "DELETE FROM " + ImpuestosTrasladadosTableName + " WHERE IDCOMPROBANTE=@IdMaestra" );
            // Document-level taxes hang off the master id @IdMaestra, not off the header. Both
            // tables are cleared for that master before the current lists are written back.
            @sb.AppendLine( "DELETE FROM " + ImpuestosRetenidosTableName + " WHERE IDCOMPROBANTE=@IdMaestra" );

            // The loop has no null check, so ImpuestosTrasladados must be a list. An empty list is
            // the way to write no transferred taxes. Each row takes an Aud_ImpuestosTraslados
            // folio into @Id, and the counter is then advanced.
            foreach ( CLS_ImpuestosTrasladosInfo traslado in ImpuestosTrasladados )
            {
                @sb.AppendLine( "select @BookId = cve_bloq, @Id = FOL_ACT from dbconf_bloq where des_bloq = 'Aud_ImpuestosTraslados' and estatus = 'A'" );
                @sb.AppendLine( "INSERT INTO " + ImpuestosTrasladadosTableName + "(" );
                @sb.Append( "IdComprobante," );
                @sb.Append( "impuesto," );
                @sb.Append( "tasa," );
                @sb.Append( "importe," );
                // NUMDOCPADRE and BLQPADRE are 0 and CONT_ENC is 1, which mirrors the master
                // insert.
                @sb.Append( "NUM_DOC,CVE_BLOQ,FHA_ALTA,USUARIO,NUMDOCPADRE,BLQPADRE,CONT_ENC" );
                @sb.AppendLine( ") VALUES (" );
                @sb.Append( "@IdMaestra,'" + traslado.impuesto + "'," + traslado.tasa + "," + traslado.importe + "," );
                @sb.Append( "@Id,@BookId,'" + DateTime.Now.ToString( "yyyy-MM-dd H:mm:ss" ) + "','" + GLOBAL.gUsuario.Iniciales + "',0,0,1" );
                @sb.Append( ")" );
                @sb.AppendLine( "update dbconf_bloq set fol_act = fol_act + 1 where cve_bloq = @BookId" );
            }

            // Withheld taxes follow the same delete-and-reinsert rule as transferred taxes but
            // have no rate column. ImpuestosRetenidos must also be a list, not null.
            foreach ( CLS_ImpuestosRetencionesInfo retencion in ImpuestosRetenidos )
            {
                @sb.AppendLine( "select @BookId = cve_bloq, @Id = FOL_ACT from dbconf_bloq where des_bloq = 'Aud_ImpuestosRetenciones' and estatus = 'A'" );
                @sb.AppendLine( "INSERT INTO " + ImpuestosRetenidosTableName + "(" );
                @sb.AppendLine( "IdComprobante," );
                @sb.AppendLine( "impuesto," );
                @sb.AppendLine( "importe," );
                @sb.AppendLine( "NUM_DOC,CVE_BLOQ,FHA_ALTA,USUARIO,NUMDOCPADRE,BLQPADRE,CONT_ENC" );
                @sb.AppendLine( ") VALUES (" );
                @sb.AppendLine( "@IdMaestra,'" + retencion.impuesto + "'," + retencion.importe + "," );
                @sb.AppendLine( "@Id,@BookId,'" + DateTime.Now.ToString( "yyyy-MM-dd H:mm:ss" ) + "','" + GLOBAL.gUsuario.Iniciales + "',0,0,1" );
                @sb.AppendLine( ")" );
                @sb.AppendLine( "update dbconf_bloq set fol_act = fol_act + 1 where cve_bloq = @BookId" );
            }
            #region PAGOS
            // This try only covers building the text; database errors are handled by the script's
            // own CATCH block. Any exception thrown while appending is replaced by a new Exception
            // whose message starts with "Pago: ". The original exception is not attached as an
            // inner exception.
            try
            {
                // The payment section is emitted only when payments are supplied. Without them,
                // payment rows already stored for this master are left as they are.
                if ( Pagos != null && Pagos.Count > 0 )
                {
                // These variables are declared once, outside every loop, because each payment,
                // document, tax, retention and transfer below reassigns them.
                @sb.AppendLine( "declare @IdPago numeric(9,0)" );
                @sb.AppendLine( "declare @BookId_pago numeric(9,0)" );
                @sb.AppendLine( "declare @IdDocto numeric(9,0)" );
                @sb.AppendLine( "declare @BookId_docto numeric(9,0)" );
                @sb.AppendLine( "declare @IdImpuestoPago numeric(9,0)" );
                @sb.AppendLine( "declare @BookId_impuesto numeric(9,0)" );
                @sb.AppendLine( "declare @BookId_retencion numeric(9,0)" );
                @sb.AppendLine( "declare @IdRetencionPago numeric(9,0)" );
                @sb.AppendLine( "declare @BookId_traslado numeric(9,0)" );
                @sb.AppendLine( "declare @IdTrasladoPago numeric(9,0)" );

                //CURSOR - PAGOS
                @sb.AppendLine( "DECLARE #CURSOR_PAGOS CURSOR LOCAL FOR " );
                // The outer cursor walks the payment rows already stored for this master. For each
                // one, the inner cursor walks its tax rows. Children are removed before parents:
                // first retentions and transfers, then related documents and tax rows, and finally
                // the payments themselves.
                @sb.AppendLine( $"select num_doc from {PagosHeaderTableName} where OperacionIdSAT= @IdMaestra and num_doc > 0" );
                @sb.AppendLine( "OPEN #CURSOR_PAGOS " );
                @sb.AppendLine( "FETCH NEXT FROM #CURSOR_PAGOS INTO @IdPago" );

                @sb.AppendLine( "WHILE @@FETCH_STATUS = 0 BEGIN" );

                //CURSOR - IMPUESTOS
                @sb.AppendLine( "     DECLARE #CURSOR_IMPUESTOS CURSOR LOCAL FOR " );
                // The inner cursor is declared inside the outer loop. Closing and deallocating it
                // at the end of each pass lets the same name be declared again for the next
                // payment.
                @sb.AppendLine( $"select num_doc from {ImpuestosPagosHeaderTableName} where OperacionIdSAT= @IdPago and num_doc > 0" );
                @sb.AppendLine( "     OPEN #CURSOR_IMPUESTOS " );
                @sb.AppendLine( "     FETCH NEXT FROM #CURSOR_IMPUESTOS INTO @IdImpuestoPago " );
                @sb.AppendLine( "     WHILE @@FETCH_STATUS = 0 BEGIN  " );

                //DELETE's
                @sb.AppendLine( $"delete from {RetencionesPagosHeaderTableName} where OperacionIdSAT=@IdImpuestoPago" );
                @sb.AppendLine( $"delete from {TrasladosPagosHeaderTableName} where OperacionIdSAT=@IdImpuestoPago" );

                @sb.AppendLine( "         FETCH NEXT FROM #CURSOR_IMPUESTOS INTO @IdImpuestoPago " );
                @sb.AppendLine( "     END" );
                @sb.AppendLine( "     CLOSE #CURSOR_IMPUESTOS " );
                @sb.AppendLine( "     DEALLOCATE #CURSOR_IMPUESTOS " );

                //DELETE's
                @sb.AppendLine( $"delete from {DoctosPagosHeaderTableName} where OperacionIdSAT=@IdPago" );
                @sb.AppendLine( $"delete from {ImpuestosPagosHeaderTableName} where OperacionIdSAT=@IdPago" );

                @sb.AppendLine( "     FETCH NEXT FROM #CURSOR_PAGOS INTO @IdPago" );
                @sb.AppendLine( "END" );
                @sb.AppendLine( "CLOSE #CURSOR_PAGOS " );
                @sb.AppendLine( "DEALLOCATE #CURSOR_PAGOS " );
                    // By this point the cursors have removed every child row, so the master's
                    // payments can be deleted before the new ones are inserted.
                    @sb.AppendLine( "DELETE FROM " + PagosHeaderTableName + " WHERE OperacionIdSAT=@IdMaestra" );

                    foreach ( var pago in Pagos )
                    {
                        // Each new payment takes a ComplementosPagosPagoSAT folio into @IdPago.
                        // That variable is the parent key for the documents and taxes emitted
                        // right after it. The next payment overwrites it, so children must stay
                        // inside their payment's loop.
                        @sb.AppendLine( "select @BookId_pago = cve_bloq, @IdPago = FOL_ACT from dbconf_bloq where des_bloq = 'ComplementosPagosPagoSAT' and estatus = 'A'" );
                        @sb.AppendLine( $"insert into {PagosHeaderTableName}(CVE_BLOQ, NUM_DOC, FHA_ALTA, USUARIO, CONT_ENC," );
                        @sb.Append( "CadPagoSAT," +
                        "CertPagoSAT," +
                        "CtaBeneficiarioSAT," );
                        @sb.Append( "CtaOrdenanteSAT," +
                        "FechaPagoSAT," +
                        "FormaDePagoPSAT," );
                        @sb.Append( "MonedaPSAT," +
                        "MontoSAT," +
                        "NomBancoOrdExtSAT," );
                        @sb.Append( "NumOperacionSAT," +
                        "OperacionIdSAT," +
                        "RFCSAT," );
                        @sb.Append( "RfcEmisorCtaBenSAT," +
                        "RfcEmisorCtaOrdSAT," +
                        "SelloPagoSAT," );
                        @sb.Append( "TipoCadPagoSAT," +
                        "TipoCambioPSAT)" );
                        @sb.AppendLine( $"values(@BookId_pago,@IdPago,getdate(),'{GLOBAL.gUsuario.Iniciales}',1," );
                        // Empty payment fields are stored as empty strings, except Monto, which
                        // defaults to '0', and TipoCambioP, which defaults to '1'. Numeric fields
                        // are written as quoted text.
                        @sb.Append( $"'{(!string.IsNullOrEmpty( pago.CadPago ) ? pago.CadPago : "").sqlEscape()}','{(!string.IsNullOrEmpty( pago.CertPago ) ? pago.CertPago : "").sqlEscape()}','{ ( !string.IsNullOrEmpty( pago.CtaBeneficiario ) ? pago.CtaBeneficiario : "" ).sqlEscape() }'," );
                        @sb.Append( $"'{(!string.IsNullOrEmpty( pago.CtaOrdenante ) ? pago.CtaOrdenante : "").sqlEscape()}','{(!string.IsNullOrEmpty( pago.FechaPago ) ? pago.FechaPago : "").sqlEscape()}','{(!string.IsNullOrEmpty( pago.FormaDePagoP ) ? pago.FormaDePagoP : "").sqlEscape()}'," );
                        @sb.Append( $"'{(!string.IsNullOrEmpty( pago.MonedaP ) ? pago.MonedaP : "").sqlEscape()}','{(!string.IsNullOrEmpty( pago.Monto ) ? pago.Monto : "0").sqlEscape()}','{(!string.IsNullOrEmpty( pago.NomBancoOrdExt ) ? pago.NomBancoOrdExt : "").sqlEscape()}'," );
                        // OperacionIdSAT links this payment to the master through @IdMaestra. The
                        // cursor above relies on that link to find old payments.
                        @sb.Append( $"'{(!string.IsNullOrEmpty( pago.NumOperacion ) ? pago.NumOperacion : "").sqlEscape()}', " + "@IdMaestra" + " ,'" + ( !string.IsNullOrEmpty( pago.RFC ) ? pago.RFC : "" ).sqlEscape() + "'," );
                        @sb.Append( $"'{(!string.IsNullOrEmpty( pago.RfcEmisorCtaBen ) ? pago.RfcEmisorCtaBen : "").sqlEscape()}','{(!string.IsNullOrEmpty( pago.RfcEmisorCtaOrd ) ? pago.RfcEmisorCtaOrd : "").sqlEscape()}','{(!string.IsNullOrEmpty( pago.SelloPago ) ? pago.SelloPago : "").sqlEscape()}'," );
                        @sb.Append( $"'{(!string.IsNullOrEmpty( pago.TipoCadPago ) ? pago.TipoCadPago : "").sqlEscape()}','{(!string.IsNullOrEmpty( pago.TipoCambioP ) ? pago.TipoCambioP : "1").sqlEscape()}');" );
                        @sb.AppendLine( "update dbconf_bloq set fol_act = fol_act + 1 where cve_bloq = @BookId_pago" );

                        // Documentos, Impuestos, Retenciones and Traslados are iterated without
                        // null checks, so each payment and each tax group must supply these
                        // collections, even if they are empty.
                        foreach ( var docto in pago.Documentos )
                        {
                            @sb.AppendLine( "select @BookId_docto = cve_bloq, @IdDocto = FOL_ACT from dbconf_bloq where des_bloq = 'ComplementosPagosDoctoRelacionadoSAT' and estatus = 'A'" );
                            @sb.AppendLine( $"insert into {DoctosPagosHeaderTableName}(CVE_BLOQ, NUM_DOC, FHA_ALTA, USUARIO, CONT_ENC," );
                            @sb.Append( "FolioSAT," +
                        "IdDocumentoSAT," +
                        "ImpPagadoSAT," );
                            @sb.Append( "ImpSaldoAntSAT," +
                        "ImpSaldoInsolutoSAT," +
                        "MetodoDePagoDRSAT," );
                            @sb.Append( "MonedaDRSAT," +
                        "NumParcialidadSAT," +
                        "OperacionIdSAT," );
                            @sb.Append( "SerieSAT," +
                        "TipoCambioDRSAT)" );
                            @sb.AppendLine( $"values(@BookId_docto, @IdDocto,getdate(),'{GLOBAL.gUsuario.Iniciales}',1," );
                            // Empty amounts default to '0', an empty TipoCambioDR defaults to '1',
                            // and other empty fields default to an empty string.
                            @sb.Append( $"'{(!string.IsNullOrEmpty( docto.Folio ) ? docto.Folio : "").sqlEscape()}','{(!string.IsNullOrEmpty( docto.IdDocumento ) ? docto.IdDocumento : "").sqlEscape()}','{(!string.IsNullOrEmpty( docto.ImpPagado ) ? docto.ImpPagado : "0").sqlEscape()}'," );
                            @sb.Append( $"'{(!string.IsNullOrEmpty( docto.ImpSaldoAnt ) ? docto.ImpSaldoAnt : "0").sqlEscape()}','{(!string.IsNullOrEmpty( docto.ImpSaldoInsoluto ) ? docto.ImpSaldoInsoluto : "0").sqlEscape()}','{(!string.IsNullOrEmpty( docto.MetodoDePagoDR ) ? docto.MetodoDePagoDR : "").sqlEscape()}'," );
                            // OperacionIdSAT is @IdPago, which ties the related document to the
                            // payment inserted just before it.
                            @sb.Append( $"'{(!string.IsNullOrEmpty( docto.MonedaDR ) ? docto.MonedaDR : "").sqlEscape()}','{(!string.IsNullOrEmpty( docto.NumParcialidad ) ? docto.NumParcialidad : "").sqlEscape()}', " + "@IdPago" + " ," );
                            @sb.Append( $"'{(!string.IsNullOrEmpty( docto.Serie ) ? docto.Serie : "").sqlEscape()}','{(!string.IsNullOrEmpty( docto.TipoCambioDR ) ? docto.TipoCambioDR : "1").sqlEscape()}');" );
                            @sb.AppendLine( "update dbconf_bloq set fol_act = fol_act + 1 where cve_bloq = @BookId_docto" );
                        }
                        foreach ( var imp in pago.Impuestos )
                        {
                            // Each tax group is linked to its payment through @IdPago. Its own
                            // folio @IdImpuestoPago then becomes the parent key of the retentions
                            // and transfers that follow.
                            @sb.AppendLine( "select @BookId_impuesto = cve_bloq, @IdImpuestoPago = FOL_ACT from dbconf_bloq where des_bloq = 'ComplementosPagosImpuestosSAT' and estatus = 'A'" );
                            @sb.AppendLine( $"insert into {ImpuestosPagosHeaderTableName}(CVE_BLOQ,  NUM_DOC, FHA_ALTA, USUARIO, CONT_ENC," );
                            @sb.Append( "OperacionIdSAT," +
                        "TotalImpuestosRetenidosSAT," +
                        "TotalImpuestosTrasladadosSAT)" );
                            @sb.AppendLine( $"values(@BookId_impuesto, @IdImpuestoPago,getdate(),'{GLOBAL.gUsuario.Iniciales}',1," );
                            // The interpolation here only emits the literal text @IdPago. The
                            // value itself is resolved by SQL Server when the batch runs.
                            @sb.Append( $"{"@IdPago"}," +
                        $"'{(!string.IsNullOrEmpty( imp.TotalImpuestosRetenidos ) ? imp.TotalImpuestosRetenidos : "0").sqlEscape()}','{(!string.IsNullOrEmpty( imp.TotalImpuestosTrasladados ) ? imp.TotalImpuestosTrasladados : "0").sqlEscape()}');" );
                            @sb.AppendLine( "update dbconf_bloq set fol_act = fol_act + 1 where cve_bloq = @BookId_impuesto" );

                            foreach ( var ret in imp.Retenciones )
                            {
                                @sb.AppendLine( "select @BookId_retencion = cve_bloq, @IdRetencionPago = FOL_ACT from dbconf_bloq where des_bloq = 'ComplementosPagosRetencionSAT' and estatus = 'A'" );
                                @sb.AppendLine( $"insert into {RetencionesPagosHeaderTableName}(CVE_BLOQ,  NUM_DOC, FHA_ALTA, USUARIO, CONT_ENC," );
                                @sb.Append( "OperacionIdSAT," +
                                    "ImporteSAT," +
                                    "ImpuestoSAT)" );
                                @sb.AppendLine( $"values(@BookId_retencion, @IdRetencionPago,getdate(),'{GLOBAL.gUsuario.Iniciales}',1," );
                                // A retention is stored under its tax group through
                                // @IdImpuestoPago. An empty importe becomes '0' and an empty
                                // impuesto becomes ''.
                                @sb.Append( $"{"@IdImpuestoPago"}," +
                        $"'{(!string.IsNullOrEmpty( ret.Importe ) ? ret.Importe : "0").sqlEscape()}','{(!string.IsNullOrEmpty( ret.Impuesto ) ? ret.Impuesto : "").sqlEscape()}');" );
                                @sb.AppendLine( "update dbconf_bloq set fol_act = fol_act + 1 where cve_bloq = @BookId_retencion" );
                            }
                            foreach ( var tr in imp.Traslados )
                            {
                                @sb.AppendLine( "select @BookId_traslado = cve_bloq, @IdTrasladoPago = FOL_ACT from dbconf_bloq where des_bloq = 'ComplementosPagosTrasladoSAT' and estatus = 'A'" );
                                @sb.AppendLine( $"insert into {TrasladosPagosHeaderTableName}(CVE_BLOQ,  NUM_DOC, FHA_ALTA, USUARIO, CONT_ENC," );
                                @sb.Append( "OperacionIdSAT," +
                                    "ImporteSAT," +
                                    "ImpuestoSAT," );
                                @sb.Append( "TasaOCuotaSAT," +
                                    "TipoFactorSAT)" );
                                @sb.AppendLine( $"values(@BookId_traslado, @IdTrasladoPago,getdate(),'{GLOBAL.gUsuario.Iniciales}',1," );
                                @sb.Append( $" {"@IdImpuestoPago"} ," +
                        $"'{(!string.IsNullOrEmpty( tr.Importe ) ? tr.Importe : "0").sqlEscape()}','{(!string.IsNullOrEmpty( tr.Impuesto ) ? tr.Impuesto : "").sqlEscape()}'," );
                                // For transfers, an empty TasaOCuota and an empty TipoFactor are
                                // both stored as '0'.
                                @sb.Append( $"'{(!string.IsNullOrEmpty( tr.TasaOCuota ) ? tr.TasaOCuota : "0").sqlEscape()}','{(!string.IsNullOrEmpty( tr.TipoFactor ) ? tr.TipoFactor : "0").sqlEscape()}');" );
                                @sb.AppendLine( "update dbconf_bloq set fol_act = fol_act + 1 where cve_bloq = @BookId_traslado" );
                            }
                        }
                    }
                }
            }
            catch ( Exception exPago )
            {
                // Only the message of the original exception survives, with the section named in
                // front of it.
                throw new Exception( $"Pago: {exPago.Message}" );
            }

            #endregion
            #region NOMINA
            try
            {
                // Payroll 1.1 appends the single fragment returned by BuildNomina11String. Because
                // that fragment is placed before the final SELECT, it runs inside the same
                // transaction and TRY block.
                if ( Nomina11 != null && Nomina11.Version == "1.1" )
                {
                    string gReciboD_SAT_Query = BuildNomina11String( MaestraInfo, ComprobanteHeaderTableName, Nomina11, gReciboSATTablename, ComprobanteNomina );
                    sb.AppendLine( $"{gReciboD_SAT_Query}" );
                }

                // The version is checked on the first element only, but every element of Nomina12
                // then produces its own fragment.
                if ( Nomina12 != null && Nomina12.Count >= 1 && Nomina12[0].Version == "1.2" )
                {
                    foreach ( var itemNom in Nomina12 )
                    {
                        // ComprobanteNomina is rewritten for each payroll element before its
                        // fragment is built, so it must not be null in this case. For example,
                        // percepciones 10000, deducciones 1500 and otros pagos 200 give a total of
                        // 8700 and a subtotal of 10200.
                        ComprobanteNomina.total = itemNom.TotalPercepciones - itemNom.TotalDeducciones + itemNom.TotalOtrosPagos;
                        ComprobanteNomina.subTotal = itemNom.TotalPercepciones + itemNom.TotalOtrosPagos;
                        // Each fragment is appended as soon as it is built, so overwriting
                        // strNomina12 on the next pass loses nothing.
                        strNomina12 = BuildNomina12String( MaestraInfo, ComprobanteHeaderTableName, itemNom, gReciboSATTablename, ComprobanteNomina );
                        sb.AppendLine( $"{strNomina12}" );
                    }
                }
            }
            catch ( Exception exNomina )
            {
                // Payroll build errors are rethrown with a "Nómina:" prefix, keeping only the
                // original message.
                throw new Exception( $"Nómina:{exNomina.Message}" );
            }
            #endregion

            #region COMPLEMENTO COMERCIO EXTERIOR
            try
            {
                // The foreign-trade complement is built once for the whole list, using the three
                // table names supplied by the caller. It is appended only when the list has at
                // least one element.
                if ( ComplementoComercioExteriorList != null && ComplementoComercioExteriorList.Count > 0 )
                {
                    string complementoComeEx =
                        BuildComplementoComercioExterior
                        ( ComplementoComercioExteriorList,
                        htnComercioExt,
                        htnComercioExtMercancia,
                        htnMercanciaDescEspecificas );
                    sb.AppendLine( $"{complementoComeEx}" );
                }
            }
            catch ( Exception exCe )
            {
                throw new Exception( $"Comercio Exterior:{exCe.Message}" );
            }

            #endregion
            // This row is reached only when every statement succeeded. ERROR_MESSAGE() is NULL
            // outside a CATCH block, so ISNULL turns it into the empty string that callers treat
            // as success.
            sb.AppendLine("SELECT ISNULL(ERROR_MESSAGE(),'') AS ErrorMessage, ISNULL(@IdMaestra,0) AS IdMaestra");
            sb.AppendLine("commit tran");
            sb.AppendLine("end try");
            sb.AppendLine("begin catch");
            // Any failing statement lands here. The error row is selected before the rollback, and
            // the rollback discards every insert, update, delete and counter increment in the
            // batch.
            sb.AppendLine("SELECT ERROR_MESSAGE() AS ErrorMessage, ISNULL(@IdMaestra,0) AS IdMaestra");
            sb.AppendLine("rollback tran");
            sb.AppendLine("end catch ");

            // The whole script is sent in one call. Both the success path and the CATCH path
            // return a single row with the columns ErrorMessage and IdMaestra.
            DataTable result = SqlHelper.ExecuteDatatable(sb.ToString(), this.ConnectionString, 999);
            // On failure, @IdMaestra can still hold a folio or an existing number assigned before
            // the error, even though the work was rolled back. Callers should judge the outcome by
            // the returned message, not by this id.
            IdMaestra = Convert.ToInt32(result.Rows[0]["IdMaestra"].ToString());
            // An empty string means the transaction committed. Any other text is the SQL Server
            // error message reported by the CATCH block.
            return result.Rows[0]["ErrorMessage"].ToString();
        }
        #endregion
    }
}
