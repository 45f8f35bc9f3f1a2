/*
 * Turns one invoice record, its detail lines, its tax summaries and optional payment data into new
 * rows appended to caller-owned DataTables; nothing is written to a database here. The caller
 * passes a fixed key for the master row and one for the header row, plus counters by reference for
 * every other table. Each counter is advanced once per row added, so after the call it holds the
 * next unused key. Child rows point back to their parents through these keys, so rows are built in
 * a set order: payment, then its documents, then its tax groups with their retentions and
 * transfers.
 */
using System;
using System.Data;
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    public partial class CLS_gMaestraSAT_DAL : Guardata.Core.DataLayer.CLS_gMaestraDAL    {
		/// <summary>
		/// MaestraInfo, ComprobanteInfo, both tax lists and MaestraInfo.XML must be non-null,
		/// because each is dereferenced or iterated without a check. Every DataTable must already
		/// have the columns named below, or the row indexer throws. If an exception escapes, rows
		/// added before it stay in the tables and the ref counters keep their advanced values.
		/// </summary>
		public String Save3(LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_gMaestraInfo MaestraInfo, LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_gComprobanteInfo ComprobanteInfo,List<EntityObjects.CLS_ImpuestosTrasladosInfo> ImpuestosTrasladados, List<EntityObjects.CLS_ImpuestosRetencionesInfo> ImpuestosRetenidos, ref DataTable dtGmaestrasat, ref DataTable dtComprobantesH, ref DataTable dtComprobantesD, ref DataTable dtImpuestosTras, ref DataTable dtImpuestosRet,  ref DataTable dtPagos, ref DataTable dtPagosDocs, ref DataTable dtPagosImpuestos, ref DataTable dtPagosTraslados, ref DataTable dtPagosRetenciones, int idmaestra, int idcomprob, ref int idimptras, ref int idimpret, ref int idpago, ref int idpagodoc, ref int idpagoimp, ref int idpagoimpret, ref int idpagoimptras, List<LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Pagos.CLS_PagoSATInfo> Pagos = null) {
			// Null text fields become empty strings so the column writes below get a string, and
			// so the Replace calls on the two business names and on AcuseCancelado cannot throw;
			// fields not listed here are passed on as they are.
			MaestraInfo.RazonSocialEmisor = MaestraInfo.RazonSocialEmisor != null ? MaestraInfo.RazonSocialEmisor : "";
			MaestraInfo.RazonSocialReceptor = MaestraInfo.RazonSocialReceptor != null ? MaestraInfo.RazonSocialReceptor : "";
			MaestraInfo.Serie = MaestraInfo.Serie != null ? MaestraInfo.Serie : "";
			MaestraInfo.Folio = MaestraInfo.Folio != null ? MaestraInfo.Folio : "";
			MaestraInfo.Informacion = MaestraInfo.Informacion != null ? MaestraInfo.Informacion : "";
			// IsNullOrEmpty gives the same result as the null checks around it: an empty string is
			// kept as an empty string.
			MaestraInfo.AcuseCancelado = !String.IsNullOrEmpty(MaestraInfo.AcuseCancelado) ? MaestraInfo.AcuseCancelado : "";
			MaestraInfo.ClaveNomina = MaestraInfo.ClaveNomina != null ? MaestraInfo.ClaveNomina : "";
			MaestraInfo.TipoNomina = MaestraInfo.TipoNomina != null ? MaestraInfo.TipoNomina : "";
			MaestraInfo.PeriodicidadPago = MaestraInfo.PeriodicidadPago != null ? MaestraInfo.PeriodicidadPago : "";




			// The pattern uses H, an unpadded 24-hour hour, so seven in the morning gives 7:05:00
			// rather than 07:05:00; the same pattern is used for the FHA_ALTA and most date
			// columns, while the header's FechaTimbradoSAT gets the raw value instead.
			String FechaPago = MaestraInfo.FechaPago.ToString("yyyy-MM-dd H:mm:ss");
			// Year 1 means FechaPago was left at its default DateTime value, and in that case the
			// fixed literal is stored instead of the formatted value.
			FechaPago = MaestraInfo.FechaPago.Year == 1 ? "1953-01-01 00:00:00.000" : FechaPago;

			// Master row: its NUM_DOC is the caller's idmaestra, the key that the header, tax and
			// payment rows below use to refer back to it.
			DataRow row = dtGmaestrasat.NewRow();
			row["NUM_DOC"] = idmaestra;
			row["CVE_BLOQ"] = 0;
			// DateTime.Now is read again for each row, so rows from one call can carry slightly
			// different FHA_ALTA values.
			row["FHA_ALTA"] =  DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
			// The user's initials come from global state shared with the rest of the program, not
			// from the arguments.
			row["USUARIO"] = PROCNASA.GLOBAL.gUsuario.Iniciales;
			row["NUMDOCPADRE"] = 0;
			row["BLQPADRE"] = 0;
			row["CONT_ENC"] = 1;

			row["FechaTimbradoSAT"] = MaestraInfo.FechaTimbrado.ToString("yyyy-MM-dd H:mm:ss");
			row["FolioSAT"] = Truncate(MaestraInfo.Folio, 100);
			row["OrigenSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(MaestraInfo.Origen), 100);
			row["IdPDFSAT"] = MaestraInfo.IdPDF;
			row["RazonSocialEmisorSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(MaestraInfo.RazonSocialEmisor.Replace("'", "''")), 500);
			row["RazonSocialReceptorSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(MaestraInfo.RazonSocialReceptor.Replace("'", "''")), 500);
			row["RFCEmisorSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(MaestraInfo.RFCEmisor), 300);
			row["RFCReceptorSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(MaestraInfo.RFCReceptor), 300);
			row["SerieSAT"] = Truncate(MaestraInfo.Serie, 100);
			row["SubtotalSAT"] = MaestraInfo.Subtotal;
			row["TotalSAT"] = MaestraInfo.Total;
			row["TipoComprobanteSAT"] = PROCNASA.Funciones.sqlEscape(MaestraInfo.TipoComprobante);
			row["AgrupacionIdSAT"] = MaestraInfo.AgrupacionId;
			row["AnioSAT"] = MaestraInfo.Año;
			row["MesSAT"] = MaestraInfo.Mes;
			// Booleans are stored as the strings 1 and 0, not as bool values; the same holds for
			// IsValidSAT and CanceladoContabilizadoSAT.
			row["CanceladoSAT"] = MaestraInfo.Cancelado ? "1" : "0";
			row["MonedaSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(MaestraInfo.Moneda), 500);
			row["TipoCambioSAT"] = MaestraInfo.TipoDeCambio;
			row["InformacionSAT"] = PROCNASA.Funciones.sqlEscape(MaestraInfo.Informacion);
			row["IsValidSAT"] = MaestraInfo.IsValid ? "1" : "0";
			row["ClaveNominaSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(Convert.ToString(MaestraInfo.ClaveNomina)), 300);
			row["TipoNominaSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(Convert.ToString(MaestraInfo.TipoNomina)), 300);
			row["PeriodicidadPagoSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(Convert.ToString(MaestraInfo.PeriodicidadPago)), 300);
			row["FechaPagoSAT"] = FechaPago;
			row["FechaFacturacionSAT"] = MaestraInfo.FechaFacturacion.ToString("yyyy-MM-dd H:mm:ss");
			row["CanceladoContabilizadoSAT"] = MaestraInfo.CanceladoContabilizado ? "1" : "0";
			row["AcuseCanceladoSAT"] = PROCNASA.Funciones.sqlEscape(MaestraInfo.AcuseCancelado.Replace("'","''"));
			row["IvaSAT"] = MaestraInfo.Iva;
			row["UUIDSAT"] = MaestraInfo.uuid;
			row["DescuentoSAT"] = MaestraInfo.Descuento;
			row["ISHPorcentajeSAT"] = MaestraInfo.ISHPorcentaje;
			row["ISHImporteSAT"] = MaestraInfo.ISHImporte;
			row["VersionSAT"] = MaestraInfo.VersionCFDI;
			row["FormaDePagoSAT"] = MaestraInfo.FormaDePago;
			row["MetodoDePagoSAT"] = MaestraInfo.MetodoDePago;
			row["LugarExpedicionSAT"] = MaestraInfo.LugarExpedicion;
			// The XML text has its single quotes doubled before sqlEscape, as do the business
			// names and AcuseCancelado; other text fields go through sqlEscape alone. The XML is
			// not passed through Truncate.
			row["XMLSAT"] = PROCNASA.Funciones.sqlEscape(MaestraInfo.XML.Replace("'","''"));

			// The row joins the table only here, after all columns are set; an exception in an
			// assignment above leaves the table without it.
			dtGmaestrasat.Rows.Add(row);

			//Cabecero
			DataRow rowh = dtComprobantesH.NewRow();
			// The header row takes idcomprob as its own key and stores idmaestra in IdgMaestraSAT
			// to link to the master row.
			rowh["NUM_DOC"] = idcomprob;
			rowh["CVE_BLOQ"] = 0;
			rowh["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
			rowh["USUARIO"] = PROCNASA.GLOBAL.gUsuario.Iniciales;
			rowh["NUMDOCPADRE"] = 0;
			rowh["BLQPADRE"] = 0;
			rowh["CONT_ENC"] = 1;
			rowh["CantidadConLetraSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(ComprobanteInfo.CantidadConLetra), 500) ;
			rowh["CondicionesDePagoSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(ComprobanteInfo.CondicionesDePago), 255);
			rowh["DescuentoSAT"] = ComprobanteInfo.Descuento;
			rowh["EmisorCalleSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(ComprobanteInfo.EmisorCalle), 500);
			rowh["EmisorCodigoPostalSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(ComprobanteInfo.EmisorCodigoPostal), 300);
			rowh["EmisorColoniaSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(ComprobanteInfo.EmisorColonia), 500);
			rowh["EmisorEstadoSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(ComprobanteInfo.EmisorEstado), 500);
			rowh["EmisorMunicipioSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(ComprobanteInfo.EmisorMunicipio), 500);
			rowh["EmisorNoExteriorSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(ComprobanteInfo.EmisorNoExterior), 500);
			rowh["EmisorPaisSAT"] = Truncate(PROCNASA.Funciones.sqlEscape( ComprobanteInfo.EmisorPais), 500);
			rowh["EmisorRazonSocialSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(ComprobanteInfo.EmisorRazonSocial), 500);
			rowh["EmisorRFCSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(ComprobanteInfo.EmisorRFC), 500);
			rowh["FechaTimbradoSAT"] = ComprobanteInfo.FechaTimbrado;
			rowh["FolioSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(ComprobanteInfo.Folio), 255);
			rowh["FormaDePagoSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(ComprobanteInfo.FormaDePago), 500);
			rowh["IdgMaestraSAT"] = idmaestra;
			rowh["IvaSAT"] = ComprobanteInfo.Iva;
			rowh["SATNoCertificadoSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(ComprobanteInfo.NoCertificadoSAT), 500);
			rowh["ReceptorCalleSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(ComprobanteInfo.ReceptorCalle), 500);
			rowh["ReceptorCodigoPostalSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(ComprobanteInfo.ReceptorCodigoPostal),500);
			rowh["ReceptorColoniaSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(ComprobanteInfo.ReceptorColonia), 500);
			rowh["ReceptorEstadoSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(ComprobanteInfo.ReceptorEstado),500);
			rowh["ReceptorMunicipioSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(ComprobanteInfo.ReceptorMunicipio),500);
			rowh["ReceptorNoExteriorSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(ComprobanteInfo.ReceptorNoExterior), 500);
			rowh["ReceptorPaisSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(ComprobanteInfo.ReceptorPais),500);
			rowh["ReceptorRazonSocialSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(ComprobanteInfo.ReceptorRazonSocial), 500);
			rowh["ReceptorRFCSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(ComprobanteInfo.ReceptorRFC), 500);
			rowh["SelloCFDSAT"] = PROCNASA.Funciones.sqlEscape(ComprobanteInfo.SelloCFD);
			rowh["SATSelloSAT"] = PROCNASA.Funciones.sqlEscape(ComprobanteInfo.SelloSAT);
			rowh["SerieSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(ComprobanteInfo.Serie), 255);
			rowh["SubtotalSAT"] = ComprobanteInfo.Subtotal;
			rowh["TotalSAT"] = ComprobanteInfo.Total;
			rowh["UUIDSAT"] = PROCNASA.Funciones.sqlEscape( ComprobanteInfo.UUID);
			rowh["ConfirmacionSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(ComprobanteInfo.Confirmacion), 255);
			rowh["TipoRelacionSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(ComprobanteInfo.CfdiRelacionadoTipoRelacion), 255);
			rowh["CfdiRelacionadoUUIDSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(ComprobanteInfo.CfdiRelacionadoUUID), 255);
			rowh["ReceptorResidenciafiscalSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(ComprobanteInfo.ReceptorResidenciafiscal), 255);
			rowh["ReceptorNumRegIdTribSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(ComprobanteInfo.ReceptorNumregidtrib), 255);
			rowh["ReceptorUsoCFDISAT"] = Truncate(PROCNASA.Funciones.sqlEscape(ComprobanteInfo.ReceptorUsoCFDI), 255);

			dtComprobantesH.Rows.Add(rowh);


			//Detalle 
			if (ComprobanteInfo.Detalle != null && ComprobanteInfo.Detalle.Count > 0)
			{
				// Detail lines are written only when the list exists and has items. All of them
				// share idcomprob as NUM_DOC with CONT_DET 1, so the header key, not a per-line
				// counter, groups them: three lines give three rows with the same NUM_DOC.
				foreach (Guardata.Core.EntityObjects.CLS_gComprobanteDetalleInfo item in ComprobanteInfo.Detalle)
				{

					DataRow rowd = dtComprobantesD.NewRow();
					rowd["NUM_DOC"] = idcomprob;
					rowd["CVE_BLOQ"] = 0;
					rowd["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
					rowd["USUARIO"] = PROCNASA.GLOBAL.gUsuario.Iniciales;
					rowd["CONT_DET"] = 1;

					rowd["Cantidad"] = item.Cantidad;
					rowd["Descripcion"] = Truncate(PROCNASA.Funciones.sqlEscape( item.Descripcion), 500);
					rowd["Importe"] = item.Importe;
					rowd["NoIdentificacion"] = Truncate(PROCNASA.Funciones.sqlEscape(item.NoIdentificacion), 500);
					rowd["Unidad"] = Truncate(PROCNASA.Funciones.sqlEscape(item.Unidad), 500);
					rowd["ValorUnitario"] = item.valorUnitario;
					rowd["ClaveProducto"] = Truncate(PROCNASA.Funciones.sqlEscape(item.Clave ), 500);
					rowd["ClaveProdServ"] = Truncate(PROCNASA.Funciones.sqlEscape(item.ClaveProdServ), 500);
					rowd["ClaveUnidad"] = Truncate(PROCNASA.Funciones.sqlEscape(item.ClaveUnidad), 500);
					rowd["DescuentoConcepto"] = item.DescuentoC;
					rowd["TrasladoBase"] = item.Tras_Base;
					rowd["TrasladoImpuesto"] = Truncate(PROCNASA.Funciones.sqlEscape(item.Tras_Impuesto), 500);
					rowd["TrasladoTipoFactor"] = Truncate(PROCNASA.Funciones.sqlEscape(item.Tras_TipoFactor),500);
					rowd["TrasladoTasaoCuota"] = item.Tras_TasaoCuota;
					rowd["TrasladoImporte"] = item.Tras_Importe;
					rowd["RetencionBase"] = item.Ret_Base;
					rowd["RetencionImpuesto"] = Truncate(PROCNASA.Funciones.sqlEscape(item.Ret_Impuesto), 500);
					rowd["RetencionTipoFactor"] = Truncate(PROCNASA.Funciones.sqlEscape(item.Ret_TipoFactor), 500);
					rowd["RetencionTasaoCuota"] = item.Ret_TasaoCuota;
					rowd["RetencionImporte"] = item.Ret_Importe;


					dtComprobantesD.Rows.Add(rowd);

				} // Cada concepto
			} // Existen Conceptos

			//TRASLADOS
			foreach (Satelites.AuditaNET.Core.EntityObjects.CLS_ImpuestosTrasladosInfo item in ImpuestosTrasladados)
			{
				DataRow rowit = dtImpuestosTras.NewRow();

				// Each transferred tax takes the current idimptras as key and then increments it,
				// so with idimptras at 40 and two items the rows get 40 and 41 and the caller gets
				// back 42.
				rowit["NUM_DOC"] = idimptras;
				rowit["CVE_BLOQ"] = 0;
				rowit["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
				rowit["USUARIO"] = PROCNASA.GLOBAL.gUsuario.Iniciales;
				rowit["NUMDOCPADRE"] = 0;
				rowit["BLQPADRE"] = 0;
				rowit["CONT_ENC"] = 1;

				// IdComprobante holds idmaestra, the master row key, not idcomprob.
				rowit["IdComprobante"] = idmaestra;
				rowit["impuesto"] = Truncate(PROCNASA.Funciones.sqlEscape(item.impuesto), 250);
				rowit["tasa"] = item.tasa;
				rowit["importe"] = item.importe;

				dtImpuestosTras.Rows.Add(rowit);
				idimptras++;
			}

			//RETENCIONES
			foreach (Satelites.AuditaNET.Core.EntityObjects.CLS_ImpuestosRetencionesInfo item in ImpuestosRetenidos)
			{
				DataRow rowir = dtImpuestosRet.NewRow();

				// Retentions follow the same counter pattern with idimpret and also link through
				// idmaestra; unlike transfers they carry no rate column.
				rowir["NUM_DOC"] = idimpret;
				rowir["CVE_BLOQ"] = 0;
				rowir["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
				rowir["USUARIO"] = PROCNASA.GLOBAL.gUsuario.Iniciales;
				rowir["NUMDOCPADRE"] = 0;
				rowir["BLQPADRE"] = 0;
				rowir["CONT_ENC"] = 1;

				rowir["IdComprobante"] = idmaestra;
				rowir["impuesto"] = Truncate(PROCNASA.Funciones.sqlEscape(item.impuesto), 250);
				rowir["importe"] = item.importe;

				dtImpuestosRet.Rows.Add(rowir);
				idimpret++;
			}

			// Payments are optional: a null or empty list adds nothing to the five payment tables
			// and leaves their counters unchanged.
			if (Pagos != null && Pagos.Count > 0) {
				foreach (var pago in Pagos) {
					DataRow rowpag = dtPagos.NewRow();

					// Each payment takes idpago as key; its fields, including the amount and
					// exchange rate, are stored as escaped strings.
					rowpag["NUM_DOC"] = idpago;
					rowpag["CVE_BLOQ"] = 0;
					rowpag["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
					rowpag["USUARIO"] = PROCNASA.GLOBAL.gUsuario.Iniciales;
					rowpag["NUMDOCPADRE"] = 0;
					rowpag["BLQPADRE"] = 0;
					rowpag["CONT_ENC"] = 1;

					rowpag["CadPagoSAT"] = PROCNASA.Funciones.sqlEscape(pago.CadPago);
					rowpag["CertPagoSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(pago.CertPago),500);
					rowpag["CtaBeneficiarioSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(pago.CtaBeneficiario),50);
					rowpag["CtaOrdenanteSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(pago.CtaOrdenante), 50);
					rowpag["FechaPagoSAT"] = PROCNASA.Funciones.sqlEscape(pago.FechaPago);
					rowpag["FormaDePagoPSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(pago.FormaDePagoP), 50);
					rowpag["MonedaPSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(pago.MonedaP), 50);
					rowpag["MontoSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(pago.Monto), 50);
					rowpag["NomBancoOrdExtSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(pago.NomBancoOrdExt), 300);
					rowpag["NumOperacionSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(pago.NumOperacion), 100);
					// OperacionIdSAT on a payment points to the master row, while the same column
					// on the child rows below points to a payment or payment-tax row.
					rowpag["OperacionIdSAT"] = idmaestra;
					rowpag["RFCSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(pago.RFC), 50);
					rowpag["RfcEmisorCtaBenSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(pago.RfcEmisorCtaBen),50);
					rowpag["RfcEmisorCtaOrdSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(pago.RfcEmisorCtaOrd), 50);
					rowpag["SelloPagoSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(pago.SelloPago), 500);
					rowpag["TipoCadPagoSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(pago.TipoCadPago), 50);
					rowpag["TipoCambioPSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(pago.TipoCambioP), 50);

					dtPagos.Rows.Add(rowpag);

					// idpago is advanced before the documents are written, so idpago - 1 in the
					// child rows is this payment's key; moving this increment below the loops
					// would link them to the wrong payment. With idpago at 5, the payment row gets
					// 5, idpago becomes 6, and each document stores 5.
					idpago++;
					// Documentos is iterated outside the try block, so a null list throws out of
					// the method after the payment row has been added.
					foreach (var doc in pago.Documentos) {
						DataRow rowpago = dtPagosDocs.NewRow();

						rowpago["NUM_DOC"] = idpagodoc;
						rowpago["CVE_BLOQ"] = 0;
						rowpago["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
						rowpago["USUARIO"] = PROCNASA.GLOBAL.gUsuario.Iniciales;
						rowpago["NUMDOCPADRE"] = 0;
						rowpago["BLQPADRE"] = 0;
						rowpago["CONT_ENC"] = 1;

						rowpago["FolioSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(doc.Folio), 50);
						rowpago["IdDocumentoSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(doc.IdDocumento), 50);
						rowpago["ImpPagadoSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(doc.ImpPagado), 50);
						rowpago["ImpSaldoAntSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(doc.ImpSaldoAnt), 50);
						rowpago["ImpSaldoInsolutoSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(doc.ImpSaldoInsoluto), 50);
						rowpago["MetodoDePagoDRSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(doc.MetodoDePagoDR), 50);
						rowpago["MonedaDRSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(doc.MonedaDR), 50);
						rowpago["NumParcialidadSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(doc.NumParcialidad), 50);
						rowpago["OperacionIdSAT"] = idpago -1;
						rowpago["SerieSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(doc.Serie), 50);
						rowpago["TipoCambioDRSAT"] = Truncate(PROCNASA.Funciones.sqlEscape(doc.TipoCambioDR), 50);

						dtPagosDocs.Rows.Add(rowpago);
						idpagodoc++;
					}

					// The catch is empty: an exception while writing the tax groups, such as a
					// null Impuestos, Retenciones or Traslados list, ends tax processing for this
					// payment only. Rows and counter increments made before it remain, and the
					// loop moves on to the next payment.
					try
					{
						foreach (var imp in pago.Impuestos) {
							DataRow rowpagoi = dtPagosImpuestos.NewRow();
							rowpagoi["NUM_DOC"] = idpagoimp;
							rowpagoi["CVE_BLOQ"] = 0;
							rowpagoi["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
							rowpagoi["USUARIO"] = PROCNASA.GLOBAL.gUsuario.Iniciales;
							rowpagoi["NUMDOCPADRE"] = 0;
							rowpagoi["BLQPADRE"] = 0;
							rowpagoi["CONT_ENC"] = 1;
							// Links this payment-tax group to the payment just added through
							// idpago - 1.
							rowpagoi["OperacionIdSAT"] = idpago - 1;
							rowpagoi["TotalImpuestosRetenidosSAT"] = PROCNASA.Funciones.sqlEscape(imp.TotalImpuestosRetenidos);
							rowpagoi["TotalImpuestosTrasladadosSAT"] = PROCNASA.Funciones.sqlEscape(imp.TotalImpuestosTrasladados);
							dtPagosImpuestos.Rows.Add(rowpagoi);
							// idpagoimp is advanced right after the group row is added, so
							// idpagoimp - 1 in the retention and transfer rows is this group's
							// key.
							idpagoimp++;

							foreach (var ret in imp.Retenciones) {
								DataRow rowret = dtPagosRetenciones.NewRow();
								rowret["NUM_DOC"] = idpagoimpret;
								rowret["CVE_BLOQ"] = 0;
								rowret["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
								rowret["USUARIO"] = PROCNASA.GLOBAL.gUsuario.Iniciales;
								rowret["NUMDOCPADRE"] = 0;
								rowret["BLQPADRE"] = 0;
								rowret["CONT_ENC"] = 1;
								// With idpagoimp at 3 when the group was written, it is now 4, and
								// every retention and transfer of the group stores 3.
								rowret["OperacionIdSAT"] = idpagoimp - 1;
								rowret["ImporteSAT"] = PROCNASA.Funciones.sqlEscape(ret.Importe);
								rowret["ImpuestoSAT"] = PROCNASA.Funciones.sqlEscape(ret.Impuesto);
								dtPagosRetenciones.Rows.Add(rowret);
								idpagoimpret++;
							}

							// Transfers use their own counter, idpagoimptras, and also carry the
							// rate and factor type; retentions are written first, so a failure in
							// a transfer leaves this group's retentions in place.
							foreach (var tra in imp.Traslados) {
								DataRow rowtra = dtPagosTraslados.NewRow();
								rowtra["NUM_DOC"] = idpagoimptras;
								rowtra["CVE_BLOQ"] = 0;
								rowtra["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
								rowtra["USUARIO"] = PROCNASA.GLOBAL.gUsuario.Iniciales;
								rowtra["NUMDOCPADRE"] = 0;
								rowtra["BLQPADRE"] = 0;
								rowtra["CONT_ENC"] = 1;
								rowtra["OperacionIdSAT"] = idpagoimp - 1;
								rowtra["ImporteSAT"] = PROCNASA.Funciones.sqlEscape(tra.Importe);
								rowtra["ImpuestoSAT"] = PROCNASA.Funciones.sqlEscape(tra.Impuesto);
								rowtra["TasaOCuotaSAT"] = PROCNASA.Funciones.sqlEscape(tra.TasaOCuota);
								rowtra["TipoFactorSAT"] = PROCNASA.Funciones.sqlEscape(tra.TipoFactor);
								dtPagosTraslados.Rows.Add(rowtra);
								idpagoimptras++;
							}
						}
					}
					catch (Exception) { }
				}
			}

			// The only return is an empty string; results reach the caller through the filled
			// tables and the advanced ref counters.
			return "";
		}
	}
}
