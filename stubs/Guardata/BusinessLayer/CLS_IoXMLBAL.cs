// Replacement for the maker's Guardata.Core LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_IoXMLBAL: reading of
// CFDI XML files (3.2 / 3.3) for the import: validation of a stamped CFDI (its content kept as a DataSet, one table per
// element name with the element's attributes as columns), the CFDI's origin for the company (issued to clients, received
// from suppliers, payroll), the voucher (CLS_gComprobanteInfo header, related CFDIs and concepts) built from the CFDI, and
// the local hotel tax (ISH). AuditaNET's CLS_IoXML_BAL derives from it.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.PROCNASA.GLOBAL;
using cfdv3_2 = LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_2;
using cfdv3_3 = LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    public class CLS_IoXMLBAL
    {
        public const string OrigenClientes = "Clientes";
        public const string OrigenProveedores = "Proveedores";
        public const string OrigenNomina = "Recibos de Nómina";
        public const string OrigenDesconocido = "Desconocido";

        private static readonly string[] Meses = { "Enero", "Febrero", "Marzo", "Abril", "Mayo", "Junio", "Julio", "Agosto", "Septiembre", "Octubre", "Noviembre", "Diciembre" };

        public CLS_IoXMLBAL()
        {
            ConnectionString = CONFIG.SystemConnectionString;
        }

        public string ConnectionString { get; set; }

        /// <summary>The content of the last file accepted by IsValid: a table per element name (Comprobante,
        /// TimbreFiscalDigital, Nomina ...), a row per element, its attributes as columns.</summary>
        public DataSet ActualDataSet { get; protected set; }

        /// <summary>The company whose CFDIs are imported (its RFC decides the origin); read from the host when not set.</summary>
        public CLS_CompaniaInfo DalvatixInfo { get; set; }

        /// <summary>True when the import runs from the web (no user at the desk).</summary>
        public bool IsWebImporting { get; set; }

        #region Files

        /// <summary>True when the file is a CFDI XML with its SAT stamp (TimbreFiscalDigital with a UUID); its content is
        /// then kept in ActualDataSet.</summary>
        public bool IsValid(string FileName)
        {
            ActualDataSet = null;
            try
            {
                if (string.IsNullOrEmpty(FileName) || !File.Exists(FileName)) return false;
                var document = new XmlDocument();
                document.Load(FileName);
                if (document.DocumentElement == null || document.DocumentElement.LocalName != "Comprobante") return false;
                DataSet data = ToDataSet(document);
                DataTable timbre = data.Tables["TimbreFiscalDigital"];
                if (timbre == null || timbre.Rows.Count == 0 || !timbre.Columns.Contains("UUID") || string.IsNullOrEmpty(Convert.ToString(timbre.Rows[0]["UUID"])))
                    return false;
                ActualDataSet = data;
                return true;
            }
            catch (Exception e) when (e is XmlException || e is IOException || e is UnauthorizedAccessException)
            {
                return false;
            }
        }

        private static DataSet ToDataSet(XmlDocument Document)
        {
            var data = new DataSet("CFDI");
            foreach (XmlElement element in Document.GetElementsByTagName("*"))
            {
                DataTable table = data.Tables[element.LocalName] ?? data.Tables.Add(element.LocalName);
                foreach (XmlAttribute attribute in element.Attributes)
                    if (attribute.Prefix != "xmlns" && attribute.LocalName != "xmlns" && !table.Columns.Contains(attribute.LocalName))
                        table.Columns.Add(attribute.LocalName, typeof(string));
                DataRow row = table.NewRow();
                foreach (XmlAttribute attribute in element.Attributes)
                    if (table.Columns.Contains(attribute.LocalName)) row[attribute.LocalName] = attribute.Value;
                table.Rows.Add(row);
            }
            return data;
        }

        /// <summary>The text of a file, in the given Encoding (System.Text.Encoding) or else as the file says.</summary>
        public string ReadTextFile(string FileName, object Encoding)
        {
            Encoding encoding = Encoding as Encoding;
            return encoding == null ? File.ReadAllText(FileName) : File.ReadAllText(FileName, encoding);
        }

        public string GetMonthName(DateTime Fecha)
        {
            return Meses[Fecha.Month - 1];
        }

        #endregion

        #region Origin and taxes

        public string GetComprobanteOrigen(cfdv3_2.Comprobante Comprobante)
        {
            if (Comprobante == null) return OrigenDesconocido;
            return Origen(HasNomina(Comprobante.Complemento == null ? null : Comprobante.Complemento.Any),
                Comprobante.Emisor == null ? null : Comprobante.Emisor.rfc, Comprobante.Receptor == null ? null : Comprobante.Receptor.rfc);
        }

        public string GetComprobanteOrigen3_3(cfdv3_3.Comprobante Comprobante)
        {
            if (Comprobante == null) return OrigenDesconocido;
            return Origen(string.Equals(Comprobante.TipoDeComprobante, "N", StringComparison.OrdinalIgnoreCase) || HasNomina(Comprobante.Complemento == null ? null : Comprobante.Complemento.Any),
                Comprobante.Emisor == null ? null : Comprobante.Emisor.Rfc, Comprobante.Receptor == null ? null : Comprobante.Receptor.Rfc);
        }

        /// <summary>Payroll CFDIs are payroll; otherwise issued by the company: to clients; received by it: from suppliers.</summary>
        private string Origen(bool Nomina, string RfcEmisor, string RfcReceptor)
        {
            if (Nomina) return OrigenNomina;
            CLS_CompaniaInfo company = DalvatixInfo ?? new CLS_CompaniaBAL().GetCompaniaInfo();
            string rfc = company == null ? null : company.Rfc;
            if (string.IsNullOrEmpty(rfc)) return OrigenDesconocido;
            if (string.Equals(rfc.Trim(), (RfcEmisor ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase)) return OrigenClientes;
            if (string.Equals(rfc.Trim(), (RfcReceptor ?? string.Empty).Trim(), StringComparison.OrdinalIgnoreCase)) return OrigenProveedores;
            return OrigenDesconocido;
        }

        private static bool HasNomina(IEnumerable<XmlElement> Complementos)
        {
            return Complementos != null && Complementos.Any(e => e != null && e.LocalName == "Nomina");
        }

        /// <summary>The hotel tax (ISH) of the local taxes complement (implocal:TrasladosLocales): rate and amount.</summary>
        public void SetImpuestoISH(ref CLS_gMaestraInfo gMaestraInfo, cfdv3_2.Comprobante Comprobante)
        {
            if (gMaestraInfo == null || Comprobante == null || Comprobante.Complemento == null || Comprobante.Complemento.Any == null) return;
            foreach (XmlElement locales in Comprobante.Complemento.Any.Where(e => e != null && e.LocalName == "ImpuestosLocales"))
                foreach (XmlElement traslado in locales.GetElementsByTagName("*").OfType<XmlElement>().Where(e => e.LocalName == "TrasladosLocales"))
                {
                    if (!string.Equals(Attribute(traslado, "ImpLocTrasladado"), "ISH", StringComparison.OrdinalIgnoreCase)) continue;
                    gMaestraInfo.ISHPorcentaje = (double)Number(Attribute(traslado, "TasadeTraslado"));
                    gMaestraInfo.ISHImporte += (double)Number(Attribute(traslado, "Importe"));
                }
        }

        #endregion

        #region Voucher (gComprobante) of a CFDI

        /// <summary>The voucher of a master record: from its XML when it has one, else from its header values.</summary>
        public static CLS_gComprobanteInfo CreategComprobanteObject(CLS_gComprobanteInfo gComprobanteInfo, CLS_gMaestraInfo gMaestraInfo, int IdgMaestra)
        {
            CLS_gComprobanteInfo info = gComprobanteInfo ?? new CLS_gComprobanteInfo();
            if (gMaestraInfo == null) return info;
            string xml = gMaestraInfo.XML;
            bool read = false;
            if (!string.IsNullOrWhiteSpace(xml))
            {
                try
                {
                    if (xml.IndexOf("Version=\"3.3\"", StringComparison.Ordinal) >= 0 || xml.IndexOf("Version=\"4.0\"", StringComparison.Ordinal) >= 0)
                        CreategComprobanteObject(info, cfdv3_3.Comprobante.Deserialize(xml), null);
                    else
                        CreategComprobanteObject(info, cfdv3_2.Comprobante.Deserialize(xml), null);
                    read = true;
                }
                catch (InvalidOperationException)
                {
                }
            }
            if (!read)
            {
                info.UUID = gMaestraInfo.uuid; info.Serie = gMaestraInfo.Serie; info.Folio = gMaestraInfo.Folio;
                info.FechaTimbrado = gMaestraInfo.FechaTimbrado; info.InvoiceDate = gMaestraInfo.FechaFacturacion;
                info.FormaDePago = gMaestraInfo.FormaDePago; info.Subtotal = (decimal)gMaestraInfo.Subtotal; info.Descuento = (decimal)gMaestraInfo.Descuento;
                info.Iva = (decimal)gMaestraInfo.Iva; info.Total = (decimal)gMaestraInfo.Total; info.EmisorRFC = gMaestraInfo.RFCEmisor;
                info.EmisorRazonSocial = gMaestraInfo.RazonSocialEmisor; info.ReceptorRFC = gMaestraInfo.RFCReceptor;
                info.ReceptorRazonSocial = gMaestraInfo.RazonSocialReceptor; info.CantidadConLetra = CantidadConLetra(info.Total, gMaestraInfo.Moneda);
            }
            info.IdgMaestra = IdgMaestra > 0 ? IdgMaestra : gMaestraInfo.ID;
            return info;
        }

        /// <summary>Fills the voucher (header and concepts) from a CFDI 3.2 (read from the file when not given).</summary>
        public static CLS_gComprobanteInfo CreategComprobanteObject(CLS_gComprobanteInfo gComprobanteInfo, cfdv3_2.Comprobante Comprobante, string FileName)
        {
            CLS_gComprobanteInfo info = gComprobanteInfo ?? new CLS_gComprobanteInfo();
            Comprobante = Comprobante ?? (File.Exists(FileName ?? string.Empty) ? cfdv3_2.Comprobante.LoadFromFile(FileName) : null);
            if (Comprobante == null) return info;
            info.Serie = Comprobante.serie; info.Folio = Comprobante.folio; info.InvoiceDate = Comprobante.fecha;
            info.FormaDePago = Comprobante.formaDePago; info.CondicionesDePago = Comprobante.condicionesDePago;
            info.Subtotal = Comprobante.subTotal; info.Descuento = Comprobante.descuento; info.Total = Comprobante.total;
            info.SelloCFD = Comprobante.sello;
            info.Iva = Comprobante.Impuestos == null ? 0 : Comprobante.Impuestos.Traslados.Where(t => t.impuesto == cfdv3_2.ComprobanteImpuestosTrasladoImpuesto.IVA).Sum(t => t.importe);
            info.CantidadConLetra = CantidadConLetra(info.Total, Comprobante.Moneda);
            if (Comprobante.Emisor != null) { info.EmisorRFC = Comprobante.Emisor.rfc; info.EmisorRazonSocial = Comprobante.Emisor.nombre; }
            if (Comprobante.Receptor != null)
            {
                info.ReceptorRFC = Comprobante.Receptor.rfc; info.ReceptorRazonSocial = Comprobante.Receptor.nombre;
                cfdv3_2.t_Ubicacion d = Comprobante.Receptor.Domicilio;
                if (d != null)
                {
                    info.ReceptorCalle = d.calle; info.ReceptorNoExterior = d.noExterior; info.ReceptorColonia = d.colonia; info.ReceptorMunicipio = d.municipio;
                    info.ReceptorEstado = d.estado; info.ReceptorPais = d.pais; info.ReceptorCodigoPostal = d.codigoPostal;
                }
            }
            Timbre(info, Comprobante.Complemento == null ? null : Comprobante.Complemento.Any);
            info.Detalle = (Comprobante.Conceptos ?? new List<cfdv3_2.ComprobanteConcepto>()).Select(c => new CLS_gComprobanteDetalleInfo
            {
                Cantidad = c.cantidad, Unidad = c.unidad, NoIdentificacion = c.noIdentificacion, Clave = c.noIdentificacion,
                Descripcion = c.descripcion, valorUnitario = c.valorUnitario, Importe = c.importe
            }).ToList();
            return info;
        }

        /// <summary>Fills the voucher (header and concepts with their taxes) from a CFDI 3.3 (read from the file when not given).</summary>
        public static CLS_gComprobanteInfo CreategComprobanteObject(CLS_gComprobanteInfo gComprobanteInfo, cfdv3_3.Comprobante Comprobante, string FileName)
        {
            CLS_gComprobanteInfo info = gComprobanteInfo ?? new CLS_gComprobanteInfo();
            Comprobante = Comprobante ?? (File.Exists(FileName ?? string.Empty) ? cfdv3_3.Comprobante.LoadFromFile(FileName) : null);
            if (Comprobante == null) return info;
            info.Serie = Comprobante.Serie; info.Folio = Comprobante.Folio; info.InvoiceDate = Comprobante.Fecha;
            info.FormaDePago = Comprobante.FormaPago; info.CondicionesDePago = Comprobante.CondicionesDePago;
            info.Subtotal = Comprobante.SubTotal; info.Descuento = Comprobante.Descuento; info.Total = Comprobante.Total;
            info.SelloCFD = Comprobante.Sello; info.Confirmacion = Comprobante.Confirmacion;
            info.Iva = Comprobante.Impuestos == null ? 0 : Comprobante.Impuestos.Traslados.Where(t => t.Impuesto == "002").Sum(t => t.Importe);
            info.CantidadConLetra = CantidadConLetra(info.Total, Comprobante.Moneda);
            if (Comprobante.Emisor != null) { info.EmisorRFC = Comprobante.Emisor.Rfc; info.EmisorRazonSocial = Comprobante.Emisor.Nombre; }
            if (Comprobante.Receptor != null)
            {
                info.ReceptorRFC = Comprobante.Receptor.Rfc; info.ReceptorRazonSocial = Comprobante.Receptor.Nombre;
                info.ReceptorResidenciafiscal = Comprobante.Receptor.ResidenciaFiscal; info.ReceptorNumregidtrib = Comprobante.Receptor.NumRegIdTrib;
                info.ReceptorUsoCFDI = Comprobante.Receptor.UsoCFDI;
            }
            if (Comprobante.CfdiRelacionados != null)
            {
                info.CfdiRelacionadoTipoRelacion = Comprobante.CfdiRelacionados.TipoRelacion;
                info.CfdiRelacionadoUUID = string.Join(",", Comprobante.CfdiRelacionados.CfdiRelacionado.Select(r => r.UUID));
            }
            Timbre(info, Comprobante.Complemento == null ? null : Comprobante.Complemento.Any);
            info.Detalle = (Comprobante.Conceptos ?? new List<cfdv3_3.ComprobanteConcepto>()).Select(Concepto).ToList();
            return info;
        }

        public CLS_gComprobanteInfo CreategComprobanteObject3_3(CLS_gComprobanteInfo gComprobanteInfo, cfdv3_3.Comprobante Comprobante, string FileName)
        {
            return CreategComprobanteObject(gComprobanteInfo, Comprobante, FileName);
        }

        private static CLS_gComprobanteDetalleInfo Concepto(cfdv3_3.ComprobanteConcepto c)
        {
            var detalle = new CLS_gComprobanteDetalleInfo
            {
                Cantidad = c.Cantidad, Unidad = c.Unidad, ClaveUnidad = c.ClaveUnidad, ClaveProdServ = c.ClaveProdServ, NoIdentificacion = c.NoIdentificacion,
                Clave = c.NoIdentificacion, Descripcion = c.Descripcion, valorUnitario = c.ValorUnitario, Importe = c.Importe, DescuentoC = c.Descuento
            };
            if (c.Impuestos == null) return detalle;
            var traslados = c.Impuestos.Traslados ?? new List<cfdv3_3.ComprobanteConceptoImpuestosTraslado>();
            var traslado = traslados.FirstOrDefault();
            if (traslado != null)
            {
                detalle.Tras_Base = Number(traslado.Base); detalle.Tras_Impuesto = traslado.Impuesto; detalle.Tras_TipoFactor = traslado.TipoFactor;
                detalle.Tras_TasaoCuota = Number(traslado.TasaOCuota); detalle.Tras_Importe = Number(traslado.Importe);
            }
            detalle.Tras_Iva = traslados.Where(t => t.Impuesto == "002").Sum(t => Number(t.Importe));
            detalle.Tras_IEPS = traslados.Where(t => t.Impuesto == "003").Sum(t => Number(t.Importe));
            var retencion = c.Impuestos.Retenciones == null ? null : c.Impuestos.Retenciones.FirstOrDefault();
            if (retencion != null)
            {
                detalle.Ret_Base = Number(retencion.Base); detalle.Ret_Impuesto = retencion.Impuesto; detalle.Ret_TipoFactor = retencion.TipoFactor;
                detalle.Ret_TasaoCuota = Number(retencion.TasaOCuota); detalle.Ret_Importe = Number(retencion.Importe);
            }
            // Every tax of the concept, one item each (the concept's taxes by product).
            foreach (var t in traslados)
                detalle.Impuesto.Add(new CLS_ImpuestoProducto_Info { Tipo = "Traslado", Impuesto = t.Impuesto, TipoFactor = t.TipoFactor, TasaOCuota = t.TasaOCuota, Base = t.Base, Importe = t.Importe });
            foreach (var r in c.Impuestos.Retenciones ?? new List<cfdv3_3.ComprobanteConceptoImpuestosRetencion>())
                detalle.Impuesto.Add(new CLS_ImpuestoProducto_Info { Tipo = "Retencion", Impuesto = r.Impuesto, TipoFactor = r.TipoFactor, TasaOCuota = r.TasaOCuota, Base = r.Base, Importe = r.Importe });
            return detalle;
        }

        /// <summary>The SAT stamp (TimbreFiscalDigital 1.0 / 1.1) of the complement: UUID, date, SAT certificate and seals.</summary>
        private static void Timbre(CLS_gComprobanteInfo Info, IEnumerable<XmlElement> Complementos)
        {
            XmlElement timbre = Complementos == null ? null : Complementos.FirstOrDefault(e => e != null && e.LocalName == "TimbreFiscalDigital");
            if (timbre == null) return;
            Info.UUID = Attribute(timbre, "UUID");
            DateTime fecha;
            if (DateTime.TryParse(Attribute(timbre, "FechaTimbrado"), CultureInfo.InvariantCulture, DateTimeStyles.None, out fecha)) Info.FechaTimbrado = fecha;
            Info.NoCertificadoSAT = Attribute(timbre, "NoCertificadoSAT");
            Info.SelloSAT = Attribute(timbre, "SelloSAT");
            Info.SelloCFD = Attribute(timbre, "SelloCFD") ?? Info.SelloCFD;
        }

        /// <summary>An attribute's value by its name in any letter case (TimbreFiscalDigital 1.0 writes noCertificadoSAT, 1.1 NoCertificadoSAT).</summary>
        private static string Attribute(XmlElement Element, string Name)
        {
            XmlAttribute attribute = Element.Attributes.Cast<XmlAttribute>().FirstOrDefault(a => string.Equals(a.LocalName, Name, StringComparison.OrdinalIgnoreCase));
            return attribute == null ? null : attribute.Value;
        }

        private static decimal Number(string Text)
        {
            decimal value;
            return decimal.TryParse(Text, NumberStyles.Number, CultureInfo.InvariantCulture, out value) ? value : 0;
        }

        #endregion

        #region Amount in words

        private static readonly string[] Unidades = { "", "UN", "DOS", "TRES", "CUATRO", "CINCO", "SEIS", "SIETE", "OCHO", "NUEVE", "DIEZ", "ONCE", "DOCE",
            "TRECE", "CATORCE", "QUINCE", "DIECISEIS", "DIECISIETE", "DIECIOCHO", "DIECINUEVE", "VEINTE", "VEINTIUN", "VEINTIDOS", "VEINTITRES",
            "VEINTICUATRO", "VEINTICINCO", "VEINTISEIS", "VEINTISIETE", "VEINTIOCHO", "VEINTINUEVE" };
        private static readonly string[] Decenas = { "", "", "", "TREINTA", "CUARENTA", "CINCUENTA", "SESENTA", "SETENTA", "OCHENTA", "NOVENTA" };
        private static readonly string[] Centenas = { "", "CIENTO", "DOSCIENTOS", "TRESCIENTOS", "CUATROCIENTOS", "QUINIENTOS", "SEISCIENTOS",
            "SETECIENTOS", "OCHOCIENTOS", "NOVECIENTOS" };

        /// <summary>The amount in Spanish words as Mexican invoices print it: "MIL DOSCIENTOS PESOS 50/100 M.N.".</summary>
        private static string CantidadConLetra(decimal Importe, string Moneda)
        {
            decimal amount = Math.Round(Math.Abs(Importe), 2);
            long whole = (long)Math.Floor(amount);
            int cents = (int)((amount - whole) * 100);
            bool pesos = string.IsNullOrEmpty(Moneda) || Moneda.StartsWith("MXN", StringComparison.OrdinalIgnoreCase) || Moneda.StartsWith("Peso", StringComparison.OrdinalIgnoreCase);
            string currency = pesos ? (whole == 1 ? "PESO" : "PESOS") : Moneda.ToUpperInvariant() == "USD" ? (whole == 1 ? "DOLAR" : "DOLARES") : Moneda.ToUpperInvariant();
            return string.Format("{0} {1} {2:00}/100{3}", Words(whole), currency, cents, pesos ? " M.N." : string.Empty);
        }

        private static string Words(long n)
        {
            if (n == 0) return "CERO";
            if (n >= 1000000)
                return (n / 1000000 == 1 ? "UN MILLON" : Words(n / 1000000) + " MILLONES") + (n % 1000000 > 0 ? " " + Words(n % 1000000) : string.Empty);
            if (n >= 1000)
                return (n / 1000 == 1 ? "MIL" : Words(n / 1000) + " MIL") + (n % 1000 > 0 ? " " + Words(n % 1000) : string.Empty);
            if (n >= 100)
                return n == 100 ? "CIEN" : Centenas[n / 100] + (n % 100 > 0 ? " " + Words(n % 100) : string.Empty);
            if (n < 30) return Unidades[n];
            return Decenas[n / 10] + (n % 10 > 0 ? " Y " + Unidades[n % 10] : string.Empty);
        }

        #endregion
    }
}
