/*
 * Turns a stamped CFDI invoice, already deserialized into a version 3.2 or 3.3 Comprobante, into a
 * flat CLS_gMaestraInfo summary. As a side effect it rebuilds static lists of transferred and
 * withheld taxes, payment-complement records and foreign-trade records. A caller first runs
 * GetXMLInfo or GetXMLInfo3_3, which replace those lists, then may run the SetRetencionesLocales33
 * or SetTrasladosLocales methods to append local taxes, and finally reads the results through the
 * Get accessors. Because the lists are static, every instance sees the lists of the most recent
 * parse. Each parse also fills a log record in its finally block, on success or failure.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.PROCNASA;
using GLOBAL = LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.ComercioExterior;
using cfdv3_2 = LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_2;
using cfdv3_3 = LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Extends the base Guardata reader and uses its inherited ActualDataSet, ConnectionString and
    /// IsWebImporting members. Results live partly in the returned CLS_gMaestraInfo and partly in
    /// the static members below, so reading those members only makes sense after a parse call on
    /// any instance.
    /// </summary>
    public class CLS_IoXML_BAL : Guardata.Core.BusinessLayer.CLS_IoXMLBAL
    {
        /// <summary>
        /// Instance-level log record, separate from the BitacoraInfo parameters of the parse
        /// methods, which shadow it. Only SetTrasladosLocales33 writes to it, replacing it with a
        /// new record for each local transferred-tax row before saving it.
        /// </summary>
        CLS_BitacoraInfo BitacoraInfo = new CLS_BitacoraInfo();
        /// <summary>
        /// Log writer bound to the book connection string, read from the global configuration when
        /// this object is constructed; SetTrasladosLocales33 uses it to persist one entry per local
        /// tax row.
        /// </summary>
        CLS_Bitacora_BAL bitacoraBAL = new CLS_Bitacora_BAL { ConnectionString = GLOBAL.CONFIG.CONN_STRING_BOOK };
        #region Impuestos

        /// <summary>
        /// Transferred taxes of the last parsed document, one entry per Traslado in its Impuestos
        /// section. Each parse rebuilds this list from scratch, and the SetTrasladosLocales methods
        /// then append to it, so they must run after a parse or they find a null list.
        /// </summary>
        public static List<CLS_ImpuestosTrasladosInfo> ImpuestosTrasladados { get; set; }
        /// <summary>
        /// Withheld taxes of the last parsed document; rebuilt by each parse and extended
        /// afterwards by SetRetencionesLocales33 with local ISN withholdings.
        /// </summary>
        public static List<CLS_ImpuestosRetencionesInfo> ImpuestosRetenidos { get; set; }

        #endregion

        #region Complemento de Pago
        /// <summary>
        /// Payment-complement records from the last 3.3 parse, one per Pago element; the 3.2 path
        /// only resets it to an empty list.
        /// </summary>
        public static List<AuditaNET.Core.EntityObjects.Complementos.Pagos.CLS_PagoSATInfo> Pagos { get; set; }
        /// <summary>
        /// Flat list of every DoctoRelacionado under every Pago of the last 3.3 parse; each item is
        /// the same object that also sits in its own Pago's Documentos list.
        /// </summary>
        public static List<AuditaNET.Core.EntityObjects.Complementos.Pagos.CLS_DoctoRelacionadoSATInfo> DoctosRelacionados { get; set; }
        /// <summary>
        /// Flat list of every Impuestos block under every Pago, holding the same objects as each
        /// Pago's Impuestos list.
        /// </summary>
        public static List<AuditaNET.Core.EntityObjects.Complementos.Pagos.CLS_ImpuestosSATInfo> ImpuestosPago { get; set; }
        /// <summary>
        /// This and the next two lists are returned as they stand by their getters; no parse method
        /// in this class assigns them, so they hold whatever was last stored in them, null by
        /// default.
        /// </summary>
        public static List<AuditaNET.Core.EntityObjects.Complementos.Pagos.CLS_RetencionSATInfo> RetencionesPago { get; set; }
        public static List<AuditaNET.Core.EntityObjects.Complementos.Pagos.CLS_TrasladoSATInfo> TrasladosPago { get; set; }
        public static List<CLS_gCFDIRelacionado_SATInfo> gCFDIRelacionados { get; set; }
        
        #endregion

        #region Complmento Comercio Exterior
            /// <summary>
            /// Foreign-trade record being built for the current cce11:ComercioExterior element;
            /// reassigned for each such element and then appended to ComercioExteriorList.
            /// </summary>
            public static AuditaNET.Core.EntityObjects.Complementos.ComercioExterior.CLS_ComercioExteriorSATInfo ComercioExterior;
            /// <summary>
            /// Reset to a new empty list for each foreign-trade element; the goods that are read go
            /// into ComercioExterior.Mercancias.
            /// </summary>
            public static List<AuditaNET.Core.EntityObjects.Complementos.ComercioExterior.CLS_MercanciaSATInfo> ComercioExteriorMercancia { get; set; }
            /// <summary>
            /// One entry per cce11:ComercioExterior complement found in the last parse; both parse
            /// methods reset it, so a document without that complement leaves it empty rather than
            /// null.
            /// </summary>
            public static List<AuditaNET.Core.EntityObjects.Complementos.ComercioExterior.CLS_ComercioExteriorSATInfo> ComercioExteriorList { get; set; }
        #endregion


        /// <summary>
        /// Optional preloaded general configuration; when null, each parse reads it through
        /// CLS_GeneralConfig_BAL with the inherited connection string.
        /// </summary>
        public CLS_GeneralConfig_Info GralConfig { get; set; }
        /// <summary>
        /// Optional preloaded groupings; when set, the "Sin clasificar" grouping is found in memory
        /// instead of through CLS_AgrupacionesSAT_BAL.
        /// </summary>
        public List<CLS_AgrupacionesInfo> AgrupacionesList { get; set; }

        /// <summary>
        /// Loads a 3.2 Comprobante from the given path and parses it into a fresh CLS_gMaestraInfo.
        /// The log record is passed on by value, so the fields the parse writes reach the caller
        /// through the shared object; the ref variable itself is never reassigned, and when it is
        /// null the parse fills a record the caller never receives.
        /// </summary>
        public CLS_gMaestraInfo GetXMLInfo(string FilePath, ref CLS_BitacoraInfo BitacoraInfo)
        {
            return this.GetXMLInfo(new CLS_gMaestraInfo(), cfdv3_2.Comprobante.LoadFromFile(FilePath), BitacoraInfo);
        }

        /// <summary>
        /// Copies the header fields of a 3.2 Comprobante into gMaestraInfo and reads the stamp
        /// date, invoice date and UUID from the inherited ActualDataSet, which must already hold
        /// the TimbreFiscalDigital and Comprobante tables of the same document. It then rebuilds
        /// the static tax and foreign-trade lists. Any exception is written into BitacoraInfo and
        /// rethrown as a plain Exception; the finally block fills the remaining log fields either
        /// way.
        /// </summary>
        public CLS_gMaestraInfo GetXMLInfo(CLS_gMaestraInfo gMaestraInfo, cfdv3_2.Comprobante comprobante, CLS_BitacoraInfo BitacoraInfo)
        {
            // A null log record is replaced with a local one so the catch and finally blocks can
            // write to it without null checks.
            if (BitacoraInfo == null)
                BitacoraInfo = new CLS_BitacoraInfo();

            CLS_GeneralConfig_BAL generalConfig = new CLS_GeneralConfig_BAL { ConnectionString = ConnectionString };
            // The configuration decides below whether the stamp date or the invoice date drives
            // Año and Mes.
            var oGralConfig = GralConfig != null ? GralConfig : generalConfig.GetGeneralConfigInfo();
            // Starts at DateTime.MinValue and is set inside the same try block before Año reads
            // it.
            DateTime fechaFactura = new DateTime();
            try
            {
                if (comprobante == null)
                    throw new Exception("No se recibió el objeto comprobante.");

                // A missing series is normalised to an empty string on the source object itself,
                // so the caller's Comprobante changes too and gMaestraInfo.Serie is never null.
                comprobante.serie = comprobante.serie == null ? "" : comprobante.serie;
                gMaestraInfo.VersionCFDI = comprobante.version;
                // The name of the 3.2 enum value, lowercased, becomes the type text; the 3.3 path
                // maps letter codes through getTipoComprobante instead.
                gMaestraInfo.TipoComprobante = comprobante.tipoDeComprobante.ToString().ToLower();
                gMaestraInfo.Serie = comprobante.serie;
                gMaestraInfo.Folio = comprobante.folio;
                
                // "%K" is the single custom K format specifier: it yields an offset text for a
                // DateTime whose Kind is Local and an empty string for Unspecified. DateTime.Parse
                // returns Local when the text carries an offset or Z, so zoned stamps go through
                // DateTimeOffset and are stored in UTC, while plain stamps are kept as written.
                // Example: a stamp ending 10:00:00-05:00 is stored as 15:00 UTC; one ending
                // 10:00:00 stays 10:00.
                if (!string.IsNullOrEmpty(DateTime.Parse(ActualDataSet.Tables["TimbreFiscalDigital"].Rows[0]["FechaTimbrado"].ToString()).ToString("%K")))
                    gMaestraInfo.FechaTimbrado = DateTimeOffset.Parse(ActualDataSet.Tables["TimbreFiscalDigital"].Rows[0]["FechaTimbrado"].ToString()).UtcDateTime;
                else
                    gMaestraInfo.FechaTimbrado = DateTime.Parse(ActualDataSet.Tables["TimbreFiscalDigital"].Rows[0]["FechaTimbrado"].ToString());
                
                // The invoice date gets the same zone handling from the Comprobante table's fecha
                // column; an empty or unparseable value throws and ends the parse through the
                // catch block.
                if (!string.IsNullOrEmpty(DateTime.Parse(ActualDataSet.Tables["Comprobante"].Rows[0]["fecha"].ToString()).ToString("%K")))
                    gMaestraInfo.FechaFacturacion = DateTimeOffset.Parse(ActualDataSet.Tables["Comprobante"].Rows[0]["fecha"].ToString()).UtcDateTime;
                else
                    gMaestraInfo.FechaFacturacion = DateTime.Parse(ActualDataSet.Tables["Comprobante"].Rows[0]["fecha"].ToString());


                gMaestraInfo.RFCEmisor = comprobante.Emisor.rfc;
                gMaestraInfo.RFCReceptor = comprobante.Receptor.rfc;
                // Unlike the 3.3 path, this one has no fallback that sums concept discounts when
                // the header discount is zero.
                gMaestraInfo.Subtotal = Convert.ToDouble(comprobante.subTotal);
                gMaestraInfo.Total = Convert.ToDouble(comprobante.total);
                gMaestraInfo.Descuento = Convert.ToDouble(comprobante.descuento);

                // The UUID comes from the first row of the stamp table, not from the Comprobante
                // object, and later names the log file in the finally block.
                gMaestraInfo.uuid = ActualDataSet.Tables["TimbreFiscalDigital"].Rows[0]["UUID"].ToString();
                // Iva sums only the IVA transfer amounts. Example: IVA traslados of 16 and 8 plus
                // an IEPS traslado of 5 give Iva = 24. With no traslados it stays 0; a null
                // Traslados collection throws instead.
                gMaestraInfo.Iva = 0;
                if (comprobante.Impuestos.Traslados.Count > 0)
                {
                    foreach (Guardata.Core.EntityObjects.cfdv3_2.ComprobanteImpuestosTraslado impuesto in comprobante.Impuestos.Traslados)
                        if (impuesto.impuesto == cfdv3_2.ComprobanteImpuestosTrasladoImpuesto.IVA)
                            gMaestraInfo.Iva += Convert.ToDouble(impuesto.importe);
                }

                // Picks the date that drives Año and Mes: the stamp date when TipoFecha is "Fecha
                // de Timbrado" or null or empty, and the invoice date for any other text. The
                // comparison is ordinal and case-sensitive, so "fecha de timbrado" selects the
                // invoice date.
                fechaFactura = string.Equals(oGralConfig.TipoFecha, "Fecha de Timbrado")
                                         ? Convert.ToDateTime(gMaestraInfo.FechaTimbrado)
                                        : string.IsNullOrEmpty(oGralConfig.TipoFecha)
                                            ? Convert.ToDateTime(gMaestraInfo.FechaTimbrado)
                                            : gMaestraInfo.FechaFacturacion;
                gMaestraInfo.RazonSocialEmisor = comprobante.Emisor.nombre;
                gMaestraInfo.RazonSocialReceptor = comprobante.Receptor.nombre;
                gMaestraInfo.Año = fechaFactura.Year;
                gMaestraInfo.Mes = GetMonthName(fechaFactura);
                // Optional text fields fall back to an empty string, so gMaestraInfo never carries
                // null for them.
                gMaestraInfo.Moneda = !string.IsNullOrEmpty(comprobante.Moneda) ? comprobante.Moneda : "";

                // The exchange rate defaults to 1. The literal "NaN" is rewritten to "1" on the
                // source object, and any text that Double.TryParse rejects under the current
                // culture keeps the default. Example: "18.5" gives 18.5, "NaN" gives 1, "abc"
                // gives 1.
                gMaestraInfo.TipoDeCambio = 1;
                if (!string.IsNullOrEmpty(comprobante.TipoCambio))
                {
                    if (comprobante.TipoCambio == "NaN") comprobante.TipoCambio = "1";

                    double a;

                    if (Double.TryParse(comprobante.TipoCambio, out a))
                        gMaestraInfo.TipoDeCambio = Convert.ToDouble(comprobante.TipoCambio);
                }
                gMaestraInfo.FormaDePago = !string.IsNullOrEmpty(comprobante.formaDePago) ? comprobante.formaDePago : "";
                gMaestraInfo.MetodoDePago = !string.IsNullOrEmpty(comprobante.metodoDePago) ? comprobante.metodoDePago : "";
                gMaestraInfo.LugarExpedicion = !string.IsNullOrEmpty(comprobante.LugarExpedicion) ? comprobante.LugarExpedicion : "";
                // Origen, together with TipoComprobante, selects the "Sin clasificar" grouping
                // below and also becomes the log's origin in the finally block.
                gMaestraInfo.Origen = GetComprobanteOrigen(comprobante);

                // With a preloaded list the grouping is matched in memory on Origen,
                // TipoComprobante and the exact name "Sin clasificar"; no match leaves
                // AgrupacionId untouched.
                if (AgrupacionesList != null)
                {
                    var agrupacion = AgrupacionesList.Find(x => x.Origen == gMaestraInfo.Origen && x.TipoComprobante == gMaestraInfo.TipoComprobante && x.Nombre == "Sin clasificar");
                    if (agrupacion != null)
                        gMaestraInfo.AgrupacionId = agrupacion.Id;
                }
                else
                {
                    // Without a list the grouping is fetched from the data layer; a null result
                    // makes the .Id access throw, which ends the parse through the catch block.
                    // The 3.3 path checks for null here.
                    var agrupacionesBAL = new CLS_AgrupacionesSAT_BAL();
                    gMaestraInfo.AgrupacionId = agrupacionesBAL.GetAgrupacionSinClasificar(gMaestraInfo.Origen, gMaestraInfo.TipoComprobante).Id;
                }

                // The flag is set once the header fields and grouping are done; the tax and
                // complement steps that follow can still throw after this point.
                gMaestraInfo.IsValid = true;

                // Both static tax lists are replaced here, so the results of any earlier parse are
                // discarded, including local taxes the Set methods appended.
                ImpuestosTrasladados = new List<CLS_ImpuestosTrasladosInfo>();
                ImpuestosRetenidos = new List<CLS_ImpuestosRetencionesInfo>();
                // Adds one CLS_ImpuestosTrasladosInfo per traslado, keeping the enum name as the
                // tax label. Rate and amount go through ToString and float.Parse under the same
                // culture, so they come back as single-precision values. Id and IdComprobante are
                // left at zero.
                for (int i = 0; i < comprobante.Impuestos.Traslados.Count; i++)
                {
                    var impuesto = comprobante.Impuestos.Traslados[i].impuesto.ToString();
                    var tasa = float.Parse(comprobante.Impuestos.Traslados[i].tasa.ToString());
                    var importe = float.Parse(comprobante.Impuestos.Traslados[i].importe.ToString());
                    

                    CLS_ImpuestosTrasladosInfo TrasladosInfo = new CLS_ImpuestosTrasladosInfo();

                    TrasladosInfo.Id = 0;
                    TrasladosInfo.IdComprobante = 0;
                    TrasladosInfo.impuesto = impuesto;
                    TrasladosInfo.tasa = tasa;
                    TrasladosInfo.importe = importe;
                    ImpuestosTrasladados.Add(TrasladosInfo);
                }

                // Withholdings carry only the tax name and amount; no rate is read for 3.2
                // retention entries.
                for (int i = 0; i < comprobante.Impuestos.Retenciones.Count; i++)
                {
                    var impuesto = comprobante.Impuestos.Retenciones[i].impuesto.ToString();
                    var importe = float.Parse(comprobante.Impuestos.Retenciones[i].importe.ToString());


                    CLS_ImpuestosRetencionesInfo RetencionesInfo = new CLS_ImpuestosRetencionesInfo();

                    RetencionesInfo.Id = 0;
                    RetencionesInfo.IdComprobante = 0;
                    RetencionesInfo.impuesto = impuesto;
                    RetencionesInfo.importe = importe;
                    ImpuestosRetenidos.Add(RetencionesInfo);
                }

                // Pagos is reset to empty on this path and no payment complement is read for 3.2
                // documents; DoctosRelacionados and ImpuestosPago keep whatever the previous parse
                // left in them.
                Pagos = new List<AuditaNET.Core.EntityObjects.Complementos.Pagos.CLS_PagoSATInfo>();
                ComercioExteriorList = new List<AuditaNET.Core.EntityObjects.Complementos.ComercioExterior.CLS_ComercioExteriorSATInfo>();

                   
                // Complement children are scanned one by one; only elements whose qualified name
                // is exactly "cce11:ComercioExterior" are read, so the match depends on that
                // prefix appearing in the document.
                if (comprobante.Complemento.Any != null)
                {
                    if (comprobante.Complemento.Any.Count > 0)
                    {
                        foreach (XmlElement nodoHijo in comprobante.Complemento.Any)
                        {
                            if (nodoHijo.Name == "cce11:ComercioExterior")
                            {
                                // New objects are made for each foreign-trade element, so a
                                // document with two such elements yields two list entries.
                                ComercioExteriorMercancia = new List<AuditaNET.Core.EntityObjects.Complementos.ComercioExterior.CLS_MercanciaSATInfo>();
                                ComercioExterior = new AuditaNET.Core.EntityObjects.Complementos.ComercioExterior.CLS_ComercioExteriorSATInfo();

                                // Attribute names are lowercased before matching, so their casing
                                // in the XML does not matter, and unknown attributes are ignored.
                                // Numeric attributes go through Convert.ToInt32 or
                                // Convert.ToDecimal under the current culture; a non-numeric value
                                // throws and aborts the whole parse through the catch block.
                                foreach (XmlAttribute atributo in nodoHijo.Attributes)
                                {
                                    switch (atributo.Name.ToLower())
                                    {
                                        case "certificadoorigen":
                                            ComercioExterior.CertificadoOrigen = Convert.ToInt32(atributo.Value);
                                            break;
                                        case "clavedepedimento":
                                            ComercioExterior.ClaveDePedimento = atributo.Value;
                                            break;
                                        case "incoterm":
                                            ComercioExterior.Incoterm =  atributo.Value;
                                            break;
                                        case "motivotraslado":
                                            ComercioExterior.MotivoTraslado = atributo.Value;
                                            break;
                                        case "numcertificadoorigen":
                                            ComercioExterior.NumCertificadoOrigen = atributo.Value;
                                            break;
                                        case "numeroexportadorconfiable":
                                            ComercioExterior.NumeroExportadorConfiable = atributo.Value;
                                            break;
                                        case "subdivision":
                                            ComercioExterior.Subdivision = Convert.ToInt32(atributo.Value);
                                            break;
                                        case "tipocambiousd":
                                            ComercioExterior.TipoCambioUSD = Convert.ToDecimal(atributo.Value);
                                            break;
                                        case "tipooperacion":
                                            ComercioExterior.TipoOperacion = atributo.Value;
                                            break;
                                        case "totalusd":
                                            ComercioExterior.TotalUSD = Convert.ToDecimal(atributo.Value);
                                            break;
                                        case "version":
                                            ComercioExterior.Version = atributo.Value;
                                            break;
                                        case "observaciones":
                                            ComercioExterior.Observaciones = atributo.Value;
                                            break;
                                    }
                                }

                                // GetElementsByTagName searches all descendants, so every
                                // cce11:Emisor below this element is visited and the last one read
                                // ends up in ComercioExterior.Emisor.
                                foreach (XmlNode Emisor in nodoHijo.GetElementsByTagName("cce11:Emisor"))
                                {
                                    var Emisorinfo = new AuditaNET.Core.EntityObjects.Complementos.ComercioExterior.CLS_EmisorSATInfo();
                                    foreach (XmlAttribute atributo in Emisor.Attributes)
                                    {
                                        switch (atributo.Name.ToLower())
                                        {
                                            case "curp":
                                                Emisorinfo.Curp = atributo.Value;
                                                break;
                                        }
                                     }
                                    // The Emisor is attached before its address is read, so one
                                    // without a Domicilio child still keeps its Curp.
                                    ComercioExterior.Emisor = Emisorinfo;

                                    // Only cce11:Domicilio children are read; the address fields
                                    // are written into the Domicilio object the Emisor instance
                                    // already holds, and the reassignment after each attribute
                                    // points to that same instance.
                                    foreach (XmlNode atributo in Emisor.ChildNodes)
                                    {
                                        if (atributo.Name != "cce11:Domicilio") continue;

                                        foreach (XmlAttribute a in atributo.Attributes)
                                        {
                                            switch (a.Name.ToLower())
                                            {
                                                case "calle":
                                                    Emisorinfo.Domicilio.Calle = a.Value;
                                                    break;
                                                case "numeroexterior":
                                                    Emisorinfo.Domicilio.NumeroExterior = a.Value;
                                                    break;
                                                case "numerointerior":
                                                    Emisorinfo.Domicilio.NumeroInterior = a.Value;
                                                    break;
                                                case "colonia":
                                                    Emisorinfo.Domicilio.Colonia = a.Value;
                                                    break;
                                                case "localidad":
                                                    Emisorinfo.Domicilio.Localidad = a.Value;
                                                    break;
                                                case "referencia":
                                                    Emisorinfo.Domicilio.Referencia = a.Value;
                                                    break;
                                                case "municipio":
                                                    Emisorinfo.Domicilio.Municipio = a.Value;
                                                    break;
                                                case "estado":
                                                    Emisorinfo.Domicilio.Estado = a.Value;
                                                    break;
                                                case "pais":
                                                    Emisorinfo.Domicilio.Pais = a.Value;
                                                    break;
                                                case "codigopostal":
                                                    Emisorinfo.Domicilio.CodigoPostal = a.Value;
                                                    break;
                                            }
                                            if (Emisorinfo != null)
                                            {
                                                ComercioExterior.Emisor = Emisorinfo;
                                            }
                                        }
                                    }
                                }

                                // Each Propietario replaces the previous one, so only the last
                                // owner read stays on the record, with its NumRegIdTrib and
                                // ResidenciaFiscal.
                                foreach (XmlNode Propietario in nodoHijo.GetElementsByTagName("cce11:Propietario"))
                                {
                                    var Peopietarioinfo = new AuditaNET.Core.EntityObjects.Complementos.ComercioExterior.CLS_PropietarioSATInfo();
                                    foreach (XmlAttribute atributo in Propietario.Attributes)
                                    {
                                        switch (atributo.Name.ToLower())
                                        {
                                            case "numregidtrib":
                                                Peopietarioinfo.NumRegIdTrib = atributo.Value;
                                                break;
                                            case "residenciafiscal":
                                                Peopietarioinfo.ResidenciaFiscal = atributo.Value;
                                                break;
                                        }
                                    }
                                    ComercioExterior.Propietario = Peopietarioinfo;
                                }

                                // The Receptor is attached before its attributes are read, so it
                                // is kept even without a Domicilio; its Curp, NumRegIdTrib and
                                // address are filled into that same object.
                                foreach (XmlNode Receptor in nodoHijo.GetElementsByTagName("cce11:Receptor"))
                                {
                                    var Receptorinfo = new AuditaNET.Core.EntityObjects.Complementos.ComercioExterior.CLS_ReceptorSATInfo();
                                    ComercioExterior.Receptor = Receptorinfo;
                                    foreach (XmlAttribute atributo in Receptor.Attributes)
                                    {
                                        switch (atributo.Name.ToLower())
                                        {
                                            case "curp":
                                                Receptorinfo.Curp = atributo.Value;
                                                break;
                                            case "numregidtrib":
                                                Receptorinfo.NumRegIdTrib = atributo.Value;
                                                break;
                                        }
                                    }

                                    foreach (XmlNode atributo in Receptor.ChildNodes)
                                    {
                                        if (atributo.Name != "cce11:Domicilio") continue;

                                        foreach (XmlAttribute a in atributo.Attributes)
                                        {
                                            switch (a.Name.ToLower())
                                            {
                                                case "calle":
                                                    Receptorinfo.Domicilio.Calle = a.Value;
                                                    break;
                                                case "numeroexterior":
                                                    Receptorinfo.Domicilio.NumeroExterior = a.Value;
                                                    break;
                                                case "numerointerior":
                                                    Receptorinfo.Domicilio.NumeroInterior = a.Value;
                                                    break;
                                                case "colonia":
                                                    Receptorinfo.Domicilio.Colonia = a.Value;
                                                    break;
                                                case "localidad":
                                                    Receptorinfo.Domicilio.Localidad = a.Value;
                                                    break;
                                                case "referencia":
                                                    Receptorinfo.Domicilio.Referencia = a.Value;
                                                    break;
                                                case "municipio":
                                                    Receptorinfo.Domicilio.Municipio = a.Value;
                                                    break;
                                                case "estado":
                                                    Receptorinfo.Domicilio.Estado = a.Value;
                                                    break;
                                                case "pais":
                                                    Receptorinfo.Domicilio.Pais = a.Value;
                                                    break;
                                                case "codigopostal":
                                                    Receptorinfo.Domicilio.CodigoPostal = a.Value;
                                                    break;
                                            }
                                            if (Receptorinfo != null)
                                            {
                                                ComercioExterior.Receptor = Receptorinfo;
                                            }
                                        }
                                    }
                                }

                                // The Destinatario is attached only from inside the Domicilio
                                // attribute loop, so one whose Domicilio is absent or has no
                                // attributes leaves ComercioExterior.Destinatario unset, even
                                // though its Rfc and Nombre were read.
                                foreach (XmlNode Destinatario in nodoHijo.GetElementsByTagName("cce11:Destinatario"))
                                {
                                    var Destinaroinfo = new AuditaNET.Core.EntityObjects.Complementos.ComercioExterior.CLS_DestinatarioSATInfo();
                                    foreach (XmlAttribute atributo in Destinatario.Attributes)
                                    {
                                        switch (atributo.Name.ToLower())
                                        {
                                            case "curp":
                                                Destinaroinfo.Curp = atributo.Value;
                                                break;
                                            case "numregidtrib":
                                                Destinaroinfo.NumRegIdTrib = atributo.Value;
                                                break;
                                            case "rfc":
                                                Destinaroinfo.Rfc = atributo.Value;
                                                break;
                                            case "nombre":
                                                Destinaroinfo.Nombre = atributo.Value;
                                                break;
                                        }
                                    }

                                    foreach (XmlNode atributo in Destinatario.ChildNodes)
                                    {
                                        if (atributo.Name != "cce11:Domicilio") continue;

                                        foreach (XmlAttribute a in atributo.Attributes)
                                        {
                                            switch (a.Name.ToLower())
                                            {
                                                case "calle":
                                                    Destinaroinfo.Domicilio.Calle = a.Value;
                                                    break;
                                                case "numeroexterior":
                                                    Destinaroinfo.Domicilio.NumeroExterior = a.Value;
                                                    break;
                                                case "numerointerior":
                                                    Destinaroinfo.Domicilio.NumeroInterior = a.Value;
                                                    break;
                                                case "colonia":
                                                    Destinaroinfo.Domicilio.Colonia = a.Value;
                                                    break;
                                                case "localidad":
                                                    Destinaroinfo.Domicilio.Localidad = a.Value;
                                                    break;
                                                case "referencia":
                                                    Destinaroinfo.Domicilio.Referencia = a.Value;
                                                    break;
                                                case "municipio":
                                                    Destinaroinfo.Domicilio.Municipio = a.Value;
                                                    break;
                                                case "estado":
                                                    Destinaroinfo.Domicilio.Estado = a.Value;
                                                    break;
                                                case "pais":
                                                    Destinaroinfo.Domicilio.Pais = a.Value;
                                                    break;
                                                case "codigopostal":
                                                    Destinaroinfo.Domicilio.CodigoPostal = a.Value;
                                                    break;
                                            }
                                            if (Destinaroinfo != null)
                                            {
                                                ComercioExterior.Destinatario = Destinaroinfo;
                                            }
                                        }
                                    }
                                }

                                // Each cce11:Mercancia becomes one item in
                                // ComercioExterior.Mercancias, with its quantity and value
                                // attributes converted to decimal; each
                                // cce11:DescripcionesEspecificas child adds one description object
                                // to that item.
                                foreach (XmlNode Mercancia in nodoHijo.GetElementsByTagName("cce11:Mercancia"))
                                {
                                    var Mercanciainfo = new AuditaNET.Core.EntityObjects.Complementos.ComercioExterior.CLS_MercanciaSATInfo();
                                    foreach (XmlAttribute atributo in Mercancia.Attributes)
                                    {
                                        switch (atributo.Name.ToLower())
                                        {
                                            case "noidentificacion":
                                                Mercanciainfo.NoIdentificacion = atributo.Value;
                                                break;
                                            case "fraccionarancelaria":
                                                Mercanciainfo.FraccionArancelaria = atributo.Value;
                                                break;
                                            case "cantidadaduana":
                                                Mercanciainfo.CantidadAduana = Convert.ToDecimal(atributo.Value);
                                                break;
                                            case "unidadaduana":
                                                Mercanciainfo.UnidadAduana = atributo.Value;
                                                break;
                                            case "valorunitarioaduana":
                                                Mercanciainfo.ValorUnitarioAduana = Convert.ToDecimal(atributo.Value);
                                                break;
                                            case "valordolares":
                                                Mercanciainfo.ValorDolares = Convert.ToDecimal(atributo.Value);
                                                break;
                                        }
                                    }

                                    foreach (XmlNode atributo in Mercancia.ChildNodes)
                                    {
                                        // A new description object is added for each matching
                                        // child, even when none of its four attributes are
                                        // present.
                                        if (atributo.Name != "cce11:DescripcionesEspecificas") continue;
                                        var DescripcionesEspecificasinfo = new AuditaNET.Core.EntityObjects.Complementos.ComercioExterior.CLS_DescipcionEspecificaSATInfo();
                                        foreach (XmlAttribute a in atributo.Attributes)
                                        {
                                            switch (a.Name.ToLower())
                                            {
                                                case "marca":
                                                    DescripcionesEspecificasinfo.Marca = a.Value;
                                                    break;
                                                case "modelo":
                                                    DescripcionesEspecificasinfo.Modelo = a.Value;
                                                    break;
                                                case "submodelo":
                                                    DescripcionesEspecificasinfo.SubModelo = a.Value;
                                                    break;
                                                case "numeroserie":
                                                    DescripcionesEspecificasinfo.NumeroSerie = a.Value;
                                                    break;
                                            }
                                        }
                                        Mercanciainfo.DescripcionesEspecificas.Add(DescripcionesEspecificasinfo);
                                    }
                                     ComercioExterior.Mercancias.Add(Mercanciainfo);

                                }

                                // ComercioExterior was newly created above for this element, so
                                // each foreign-trade element adds one entry to the list.
                                if (ComercioExterior != null)
                                {
                                    ComercioExteriorList.Add(ComercioExterior);
                                }
                            }


                        }
                    }
                }



            }
            catch (Exception Exception1)
            {
                // Records the error text and its time, then rethrows a new Exception that keeps
                // only the message; the original exception type and stack trace are not passed on.
                BitacoraInfo.Message = Exception1.Message;
                BitacoraInfo.FechaDeEvento = DateTime.Now;
                BitacoraInfo.FechaImportacion = DateTime.Now;

                throw new Exception(Exception1.Message);
            }
            finally
            {
                // Runs after success and failure alike. The file name is built from the UUID, so
                // if the parse failed before the UUID was read and it is still null, the name is
                // just ".xml".
                BitacoraInfo.FileName = string.Format("{0}.xml", gMaestraInfo.uuid);
                // FechaImportacion and FechaDeEvento are overwritten with today's date at
                // midnight, replacing the full timestamps the catch block set.
                BitacoraInfo.FechaImportacion = DateTime.Now.Date;
                // This method does not set gMaestraInfo.XML, so the log shows the placeholder text
                // unless the caller filled XML beforehand.
                BitacoraInfo.XML = string.IsNullOrEmpty(gMaestraInfo.XML) ? "No se reconoce como archivo válido" : gMaestraInfo.XML;
                BitacoraInfo.FullFileName = string.Format("{0}.xml", gMaestraInfo.uuid);
                BitacoraInfo.Origen = string.IsNullOrEmpty(gMaestraInfo.Origen) ? "Desconocido" : gMaestraInfo.Origen;
                BitacoraInfo.FechaDeEvento = DateTime.Now.Date;
                // Web imports are tagged "Desconocido" as the user; other imports record the
                // global user's login.
                BitacoraInfo.Usuario = IsWebImporting ? "Desconocido" : GLOBAL.gUsuario.Login;
                BitacoraInfo.Evento = IsWebImporting ? "Importación Web" : "Importación";
            }
            return gMaestraInfo;
        }

        /// <summary>
        /// Maps the single-letter 3.3 voucher type codes to lowercase words, ignoring case. N also
        /// maps to "egreso", and any other text is returned lowercased. Example: "i" gives
        /// "ingreso", "N" gives "egreso", "X" gives "x". A null tipo throws.
        /// </summary>
        public string getTipoComprobante(string tipo)
        {
            string tipoComprobante = "";
            switch (tipo.ToUpper())
            {
                case "P":
                    tipoComprobante = "pago";
                    break;
                case "I":
                    tipoComprobante = "ingreso";
                    break;
                case "E":
                    tipoComprobante = "egreso";
                    break;
                case "T":
                    tipoComprobante = "traslado";
                    break;
                case "N":
                    tipoComprobante = "egreso";
                    break;
                default:
                    tipoComprobante = tipo.ToLower();
                    break;
            }
            return tipoComprobante;
        }

        /// <summary>
        /// Does for a 3.3 Comprobante what GetXMLInfo does for 3.2, with the same header, date,
        /// grouping and foreign-trade steps, and adds numeric tax-code mapping, a concept-level
        /// discount fallback and reading of payment complements. It depends on the inherited
        /// ActualDataSet holding the TimbreFiscalDigital and Comprobante tables of this document,
        /// rebuilds the static lists, and logs and rethrows any failure the same way.
        /// </summary>
        public CLS_gMaestraInfo GetXMLInfo3_3(CLS_gMaestraInfo gMaestraInfo, cfdv3_3.Comprobante comprobante, CLS_BitacoraInfo BitacoraInfo)
        {
            if (BitacoraInfo == null)
                BitacoraInfo = new CLS_BitacoraInfo();

            CLS_GeneralConfig_BAL generalConfig = new CLS_GeneralConfig_BAL { ConnectionString = ConnectionString };
            var oGralConfig = GralConfig != null ? GralConfig : generalConfig.GetGeneralConfigInfo();
            DateTime fechaFactura = new DateTime();

            try
            {
                if (comprobante == null)
                    throw new Exception("No se recibió el objeto comprobante.");
                // A null Serie is normalised on the source object, as on the 3.2 path.
                comprobante.Serie = comprobante.Serie == null ? "": comprobante.Serie;
             
                gMaestraInfo.VersionCFDI = comprobante.Version;
                gMaestraInfo.TipoComprobante = getTipoComprobante(comprobante.TipoDeComprobante.ToString());
                gMaestraInfo.Serie = comprobante.Serie;
                gMaestraInfo.Folio = comprobante.Folio;

                // Uses the same zone rule as the 3.2 path: stamps that carry an offset are stored
                // in UTC and plain ones as written.
                if (!string.IsNullOrEmpty(DateTime.Parse(ActualDataSet.Tables["TimbreFiscalDigital"].Rows[0]["FechaTimbrado"].ToString()).ToString("%K")))
                    gMaestraInfo.FechaTimbrado = DateTimeOffset.Parse(ActualDataSet.Tables["TimbreFiscalDigital"].Rows[0]["FechaTimbrado"].ToString()).UtcDateTime;
                else
                    gMaestraInfo.FechaTimbrado = DateTime.Parse(ActualDataSet.Tables["TimbreFiscalDigital"].Rows[0]["FechaTimbrado"].ToString());

                // The invoice date also comes from ActualDataSet, not from the Comprobante object,
                // and an unparseable value ends the parse through the catch block.
                if (!string.IsNullOrEmpty(DateTime.Parse(ActualDataSet.Tables["Comprobante"].Rows[0]["fecha"].ToString()).ToString("%K")))
                    gMaestraInfo.FechaFacturacion = DateTimeOffset.Parse(ActualDataSet.Tables["Comprobante"].Rows[0]["fecha"].ToString()).UtcDateTime;
                else
                    gMaestraInfo.FechaFacturacion = DateTime.Parse(ActualDataSet.Tables["Comprobante"].Rows[0]["fecha"].ToString());

                gMaestraInfo.RFCEmisor = comprobante.Emisor.Rfc;
                gMaestraInfo.RFCReceptor = comprobante.Receptor.Rfc;
                gMaestraInfo.Subtotal = Convert.ToDouble(comprobante.SubTotal);
                gMaestraInfo.Total = Convert.ToDouble(comprobante.Total);
                gMaestraInfo.Descuento = Convert.ToDouble(comprobante.Descuento);

                // The UUID is read from the stamp table's first row, as on the 3.2 path.
                gMaestraInfo.uuid = ActualDataSet.Tables["TimbreFiscalDigital"].Rows[0]["UUID"].ToString();
                gMaestraInfo.Iva = 0;
                // 3.3 tax codes are numeric strings, and only code "002", which the mapping below
                // labels IVA, is summed. Example: two traslados coded 002 with 160 and 40 give Iva
                // = 200.
                if (comprobante.Impuestos.Traslados.Count > 0)
                {
                    foreach (cfdv3_3.ComprobanteImpuestosTraslado impuesto in comprobante.Impuestos.Traslados)
                        if (impuesto.Impuesto.ToString() == "002")
                            gMaestraInfo.Iva += Convert.ToDouble(impuesto.Importe);
                }

                // Same date choice as the 3.2 path: the stamp date for "Fecha de Timbrado" or an
                // empty setting, the invoice date otherwise.
                fechaFactura = string.Equals(oGralConfig.TipoFecha, "Fecha de Timbrado")
                                        ? Convert.ToDateTime(gMaestraInfo.FechaTimbrado)
                                        : string.IsNullOrEmpty(oGralConfig.TipoFecha)
                                            ? Convert.ToDateTime(gMaestraInfo.FechaTimbrado)
                                            : gMaestraInfo.FechaFacturacion;
                gMaestraInfo.RazonSocialEmisor = comprobante.Emisor.Nombre;
                gMaestraInfo.RazonSocialReceptor = comprobante.Receptor.Nombre;
                gMaestraInfo.Año = fechaFactura.Year;
                gMaestraInfo.Mes = GetMonthName(fechaFactura);
                gMaestraInfo.Moneda = !string.IsNullOrEmpty(comprobante.Moneda) ? comprobante.Moneda : "";

                gMaestraInfo.TipoDeCambio = 1;
                // TipoCambio is turned into text before the checks; no "NaN" rewrite happens on
                // this path, and a value TryParse rejects keeps the default of 1.
                if (!string.IsNullOrEmpty(comprobante.TipoCambio.ToString()))
                {
                    double a;

                    if (Double.TryParse(comprobante.TipoCambio.ToString(), out a))
                        gMaestraInfo.TipoDeCambio = Convert.ToDouble(comprobante.TipoCambio);
                }
                gMaestraInfo.FormaDePago = !string.IsNullOrEmpty(comprobante.FormaPago) ? comprobante.FormaPago : "";
                gMaestraInfo.MetodoDePago = !string.IsNullOrEmpty(comprobante.MetodoPago) ? comprobante.MetodoPago : "";
                gMaestraInfo.LugarExpedicion = !string.IsNullOrEmpty(comprobante.LugarExpedicion) ? comprobante.LugarExpedicion : "";
                // Origen for 3.3 comes from GetComprobanteOrigen3_3 and, with TipoComprobante,
                // keys the grouping lookup.
                gMaestraInfo.Origen = GetComprobanteOrigen3_3(comprobante);

                if (AgrupacionesList != null)
                {
                    var agrupacion = AgrupacionesList.Find(x => x.Origen == gMaestraInfo.Origen && x.TipoComprobante == gMaestraInfo.TipoComprobante && x.Nombre == "Sin clasificar");
                    if (agrupacion != null)
                        gMaestraInfo.AgrupacionId = agrupacion.Id;
                }
                else
                {
                    // The result of the data-layer lookup is null-checked below, so a missing "Sin
                    // clasificar" grouping leaves AgrupacionId unchanged instead of throwing.
                    var agrupacionesBAL = new CLS_AgrupacionesSAT_BAL();
                    var agrupacion = new CLS_AgrupacionesInfo();
                    agrupacion = agrupacionesBAL.GetAgrupacionSinClasificar(gMaestraInfo.Origen, gMaestraInfo.TipoComprobante);

                    if (agrupacion != null)
                    {
                        gMaestraInfo.AgrupacionId = agrupacion.Id;
                    }
                }

                gMaestraInfo.IsValid = true;

                ImpuestosTrasladados = new List<CLS_ImpuestosTrasladosInfo>();
                ImpuestosRetenidos = new List<CLS_ImpuestosRetencionesInfo>();
                
                // Tax codes map to ISR, IVA or IEPS, and any other code leaves the label empty;
                // the enum's ToString has to yield the numeric text for these cases to match.
                for (int i = 0; i < comprobante.Impuestos.Traslados.Count; i++)
                {
                    var impuesto = "";
                    switch (comprobante.Impuestos.Traslados[i].Impuesto.ToString())
                    {
                        case "001":
                            impuesto = "ISR";
                            break;
                        case "002":
                            impuesto = "IVA";
                            break;
                        case "003":
                            impuesto = "IEPS";
                            break;
                    }
                    var tipofactor = comprobante.Impuestos.Traslados[i].TipoFactor.ToString();
                    // Exempt transfers carry no rate, so TipoFactor "Exento", in any case, gives
                    // tasa 0 without reading TasaOCuota; other factors parse it as a float.
                    // Example: a Tasa entry with 0.160000 gives 0.16, an Exento entry gives 0.
                    var tasa = tipofactor.ToUpper() == "EXENTO" ? 0 : float.Parse(comprobante.Impuestos.Traslados[i].TasaOCuota.ToString());
                    var importe = float.Parse(comprobante.Impuestos.Traslados[i].Importe.ToString());


                    CLS_ImpuestosTrasladosInfo TrasladosInfo = new CLS_ImpuestosTrasladosInfo();

                    TrasladosInfo.Id = 0;
                    TrasladosInfo.IdComprobante = 0;
                    TrasladosInfo.impuesto = impuesto;
                    TrasladosInfo.tasa = tasa;
                    TrasladosInfo.importe = importe;
                    // Only the 3.3 path records tipoFactor, so entries from a 3.2 parse leave it
                    // at its default.
                    TrasladosInfo.tipoFactor = tipofactor;
                    ImpuestosTrasladados.Add(TrasladosInfo);
                }

                // Withholdings use the same code mapping; a code outside 001 to 003 leaves the
                // label empty.
                for (int i = 0; i < comprobante.Impuestos.Retenciones.Count; i++)
                {
                    var impuesto = "";
                    switch (comprobante.Impuestos.Retenciones[i].Impuesto.ToString())
                    {
                        case "001":
                            impuesto = "ISR";
                            break;
                        case "002":
                            impuesto = "IVA";
                            break;
                        case "003":
                            impuesto = "IEPS";
                            break;
                    }
                    var importe = float.Parse(comprobante.Impuestos.Retenciones[i].Importe.ToString());


                    CLS_ImpuestosRetencionesInfo RetencionesInfo = new CLS_ImpuestosRetencionesInfo();

                    RetencionesInfo.Id = 0;
                    RetencionesInfo.IdComprobante = 0;
                    RetencionesInfo.impuesto = impuesto;
                    RetencionesInfo.importe = importe;
                    ImpuestosRetenidos.Add(RetencionesInfo);
                }

                //Calcular Descuento
                if (gMaestraInfo.Descuento == 0)
                {
                    // When the header discount is zero, the discounts of all concepts are summed
                    // instead. Example: concepts with discounts of 10, 5.50 and 0 give 15.50. A
                    // non-zero header value is kept and never compared with the concept total.
                    for (int i = 0; i < comprobante.Conceptos.Count; i++)
                    {
                        gMaestraInfo.Descuento += Convert.ToDouble(comprobante.Conceptos[i].Descuento);
                    }
                }

                // The three payment lists are reset here, so a document without a payment
                // complement leaves them empty; RetencionesPago and TrasladosPago are not touched.
                Pagos = new List<AuditaNET.Core.EntityObjects.Complementos.Pagos.CLS_PagoSATInfo>();
                DoctosRelacionados = new List<AuditaNET.Core.EntityObjects.Complementos.Pagos.CLS_DoctoRelacionadoSATInfo>();
                ImpuestosPago = new List<AuditaNET.Core.EntityObjects.Complementos.Pagos.CLS_ImpuestosSATInfo>();
               
                if (comprobante.Complemento.Any != null)
                {
                    if (comprobante.Complemento.Any.Count > 0)
                    {
                        // Complement children with the prefix "tfd" are skipped; every other
                        // child, whatever its prefix, is searched for Pago elements that carry
                        // that same prefix.
                        string[] stringArray = { "tfd" };
                        string prefix = "";
                        foreach (XmlElement nodoHijo in comprobante.Complemento.Any)
                        {
                            prefix = nodoHijo.Prefix;
                            if (!stringArray.Contains(prefix))
                            {
                                // The prefix becomes the lead of the qualified names, for example
                                // "p" becomes "p:", so the tag and name comparisons below look for
                                // names like "p:Pago"; an unprefixed element keeps an empty lead.
                                if (prefix != "") prefix = prefix + ":"; else prefix = "";

                                if (Pagos == null) Pagos = new List<AuditaNET.Core.EntityObjects.Complementos.Pagos.CLS_PagoSATInfo>();

                                // GetElementsByTagName matches the qualified name at any depth
                                // under the complement element, so nested Pago elements are all
                                // found.
                                var pagos = nodoHijo.GetElementsByTagName(prefix + "Pago");
                                if (pagos.Count == 0)
                                    pagos = nodoHijo.GetElementsByTagName(prefix +"Pago");

                                foreach (XmlNode nodoHijoPago in pagos)
                                {
                                    var Pagoinfo = new AuditaNET.Core.EntityObjects.Complementos.Pagos.CLS_PagoSATInfo();

                                    // All payment attributes are stored as raw strings, so
                                    // malformed amounts or dates do not throw here; names are
                                    // matched after lowercasing.
                                    foreach (XmlAttribute atributoPago in nodoHijoPago.Attributes)
                                    {
                                        switch (atributoPago.Name.ToLower())
                                        {
                                            case "fechapago":
                                                Pagoinfo.FechaPago = atributoPago.Value;
                                                break;
                                            case "formadepagop":
                                                Pagoinfo.FormaDePagoP = atributoPago.Value;
                                                break;
                                            case "monedap":
                                                Pagoinfo.MonedaP = atributoPago.Value;
                                                break;
                                            case "tipocambiop":
                                                Pagoinfo.TipoCambioP = atributoPago.Value;
                                                break;
                                            case "monto":
                                                Pagoinfo.Monto = atributoPago.Value;
                                                break;
                                            case "numoperacion":
                                                Pagoinfo.NumOperacion = atributoPago.Value;
                                                break;
                                            case "rfcemisorctaord":
                                                Pagoinfo.RfcEmisorCtaOrd = atributoPago.Value;
                                                break;
                                            case "nombancoordext":
                                                Pagoinfo.NomBancoOrdExt = atributoPago.Value;
                                                break;
                                            case "ctaordenante":
                                                Pagoinfo.CtaOrdenante = atributoPago.Value;
                                                break;
                                            case "rfcemisorctaben":
                                                Pagoinfo.RfcEmisorCtaBen = atributoPago.Value;
                                                break;
                                            case "ctabeneficiario":
                                                Pagoinfo.CtaBeneficiario = atributoPago.Value;
                                                break;
                                            case "tipocadpago":
                                                Pagoinfo.TipoCadPago = atributoPago.Value;
                                                break;
                                            case "certpago":
                                                Pagoinfo.CertPago = atributoPago.Value;
                                                break;
                                            case "cadpago":
                                                Pagoinfo.CadPago = atributoPago.Value;
                                                break;
                                            case "sellopago":
                                                Pagoinfo.SelloPago = atributoPago.Value;
                                                break;
                                        }
                                    }

                                    // Documentos starts empty for each Pago. Only direct children
                                    // named with the prefix plus "DoctoRelacionado" are read, and
                                    // each becomes one object shared between this Pago and the
                                    // flat DoctosRelacionados list.
                                    Pagoinfo.Documentos = new List<Guardata.Core.EntityObjects.CLS_DoctoRelacionado>();
                                    if (DoctosRelacionados == null) DoctosRelacionados = new List<AuditaNET.Core.EntityObjects.Complementos.Pagos.CLS_DoctoRelacionadoSATInfo>();
                                    foreach (XmlNode nodoHijoPagosDOCRel in nodoHijoPago.ChildNodes)
                                    {
                                        if (nodoHijoPagosDOCRel.Name != prefix + "DoctoRelacionado") continue;

                                        var Doctoinfo = new AuditaNET.Core.EntityObjects.Complementos.Pagos.CLS_DoctoRelacionadoSATInfo();
                                        foreach (XmlAttribute atributoDoctoRelacionado in nodoHijoPagosDOCRel.Attributes)
                                        {
                                            switch (atributoDoctoRelacionado.Name.ToLower())
                                            {
                                                case "iddocumento": Doctoinfo.IdDocumento = atributoDoctoRelacionado.Value; break;
                                                case "serie": Doctoinfo.Serie = atributoDoctoRelacionado.Value; break;
                                                case "folio": Doctoinfo.Folio = atributoDoctoRelacionado.Value; break;
                                                case "monedadr": Doctoinfo.MonedaDR = atributoDoctoRelacionado.Value; break;
                                                case "tipocambiodr": Doctoinfo.TipoCambioDR = atributoDoctoRelacionado.Value; break;
                                                case "metododepagodr": Doctoinfo.MetodoDePagoDR = atributoDoctoRelacionado.Value; break;
                                                case "numparcialidad": Doctoinfo.NumParcialidad = atributoDoctoRelacionado.Value; break;
                                                case "impsaldoant": Doctoinfo.ImpSaldoAnt = atributoDoctoRelacionado.Value; break;
                                                case "imppagado": Doctoinfo.ImpPagado = atributoDoctoRelacionado.Value; break;
                                                case "impsaldoinsoluto": Doctoinfo.ImpSaldoInsoluto = atributoDoctoRelacionado.Value; break;
                                            }
                                        }
                                        Pagoinfo.Documentos.Add(Doctoinfo);
                                        DoctosRelacionados.Add(Doctoinfo);

                                    }

                                    // Each direct Impuestos child, matched with the prefix, yields
                                    // one CLS_ImpuestosSATInfo with its two totals kept as text,
                                    // added both to this Pago and to ImpuestosPago.
                                    Pagoinfo.Impuestos = new List<Guardata.Core.EntityObjects.CLS_Impuestos>();
                                    if (ImpuestosPago == null) ImpuestosPago = new List<AuditaNET.Core.EntityObjects.Complementos.Pagos.CLS_ImpuestosSATInfo>();
                                    foreach (XmlNode nodoHijoPagosImp in nodoHijoPago.ChildNodes)
                                    {
                                        if (nodoHijoPagosImp.Name != prefix + "Impuestos") continue;

                                        var Impuestoinfo = new AuditaNET.Core.EntityObjects.Complementos.Pagos.CLS_ImpuestosSATInfo();
                                        foreach (XmlAttribute attImpuestos in nodoHijoPagosImp.Attributes)
                                        {
                                            switch (attImpuestos.Name.ToLower())
                                            {
                                                case "totalimpuestosretenidos":
                                                    Impuestoinfo.TotalImpuestosRetenidos = attImpuestos.Value;
                                                    break;
                                                case "totalimpuestostrasladados":
                                                    Impuestoinfo.TotalImpuestosTrasladados = attImpuestos.Value;
                                                    break;
                                            }
                                        }

                                        if (nodoHijoPagosImp.HasChildNodes)
                                        {
                                            Impuestoinfo.Retenciones = new List<Guardata.Core.EntityObjects.CLS_Retencion>();
                                            foreach (XmlNode _nodoHijoPagosImp in nodoHijoPagosImp.SelectNodes("*/*"))
                                            {
                                                if (_nodoHijoPagosImp.Name != prefix + "Retencion") continue;

                                                var Retencioninfo = new AuditaNET.Core.EntityObjects.Complementos.Pagos.CLS_RetencionSATInfo();
                                                foreach (XmlAttribute atributoRetencion in _nodoHijoPagosImp.Attributes)
                                                {
                                                    switch (atributoRetencion.Name.ToLower())
                                                    {
                                                        case "impuesto":
                                                            // The numeric tax code is mapped to ISR, IVA or
                                                            // IEPS; any other code leaves Impuesto unset.
                                                            switch (atributoRetencion.Value.ToString())
                                                            {
                                                                case "001": Retencioninfo.Impuesto = "ISR"; break;
                                                                case "002": Retencioninfo.Impuesto = "IVA"; break;
                                                                case "003": Retencioninfo.Impuesto = "IEPS"; break;
                                                            }
                                                            break;
                                                        case "importe": Retencioninfo.Importe = atributoRetencion.Value; break;
                                                    }
                                                }
                                                Impuestoinfo.Retenciones.Add(Retencioninfo);
                                            }
                                        }

                                        if (nodoHijoPagosImp.HasChildNodes)
                                        {
                                            Impuestoinfo.Traslados = new List<Guardata.Core.EntityObjects.CLS_Traslado>();
                                            // The same grandchildren are scanned a second time,
                                            // now keeping the Traslado entries together with their
                                            // factor type and rate as raw text.
                                            foreach (XmlNode _nodoHijoPagosImp in nodoHijoPagosImp.SelectNodes("*/*"))
                                            {
                                                if (_nodoHijoPagosImp.Name != prefix + "Traslado") continue;

                                                var Trasladoinfo = new AuditaNET.Core.EntityObjects.Complementos.Pagos.CLS_TrasladoSATInfo();
                                                foreach (XmlAttribute atributoTraslado in _nodoHijoPagosImp.Attributes)
                                                {
                                                    switch (atributoTraslado.Name.ToLower())
                                                    {
                                                        case "impuesto":
                                                            switch (atributoTraslado.Value.ToString())
                                                            {
                                                                case "001": Trasladoinfo.Impuesto = "ISR"; break;
                                                                case "002": Trasladoinfo.Impuesto = "IVA"; break;
                                                                case "003": Trasladoinfo.Impuesto = "IEPS"; break;
                                                            }
                                                            break;
                                                        case "importe": Trasladoinfo.Importe = atributoTraslado.Value; break;
                                                        case "tipofactor": Trasladoinfo.TipoFactor = atributoTraslado.Value; break;
                                                        case "tasaocuota": Trasladoinfo.TasaOCuota = atributoTraslado.Value; break;
                                                    }
                                                }
                                                Impuestoinfo.Traslados.Add(Trasladoinfo);
                                            }
                                        }



                                        Pagoinfo.Impuestos.Add(Impuestoinfo);
                                        ImpuestosPago.Add(Impuestoinfo);
                                    }
                                    // The Pago is added only after all its documents and tax
                                    // blocks are read, so each entry is complete when it enters
                                    // the list.
                                    Pagos.Add(Pagoinfo);
                                }
                            }
                        }
                    }
                }



                // The foreign-trade step is a separate scan of the same complement children,
                // reading only elements named exactly "cce11:ComercioExterior", with the same
                // rules as the 3.2 path.
                ComercioExteriorList = new List<AuditaNET.Core.EntityObjects.Complementos.ComercioExterior.CLS_ComercioExteriorSATInfo>();
                if (comprobante.Complemento.Any != null)
                {
                    if (comprobante.Complemento.Any.Count > 0)
                    {
                        foreach (XmlElement nodoHijo in comprobante.Complemento.Any)
                        {
                            if (nodoHijo.Name == "cce11:ComercioExterior")
                            {

                                ComercioExteriorMercancia = new List<AuditaNET.Core.EntityObjects.Complementos.ComercioExterior.CLS_MercanciaSATInfo>();
                                ComercioExterior = new AuditaNET.Core.EntityObjects.Complementos.ComercioExterior.CLS_ComercioExteriorSATInfo();

                                // Attribute names are lowercased before matching; a non-numeric
                                // CertificadoOrigen, Subdivision, TipoCambioUSD or TotalUSD throws
                                // and aborts the parse through the catch block.
                                foreach (XmlAttribute atributo in nodoHijo.Attributes)
                                {
                                    switch (atributo.Name.ToLower())
                                    {
                                        case "certificadoorigen":
                                            ComercioExterior.CertificadoOrigen = Convert.ToInt32(atributo.Value);
                                            break;
                                        case "clavedepedimento":
                                            ComercioExterior.ClaveDePedimento = atributo.Value;
                                            break;
                                        case "incoterm":
                                            ComercioExterior.Incoterm = atributo.Value;
                                            break;
                                        case "motivotraslado":
                                            ComercioExterior.MotivoTraslado = atributo.Value;
                                            break;
                                        case "numcertificadoorigen":
                                            ComercioExterior.NumCertificadoOrigen = atributo.Value;
                                            break;
                                        case "numeroexportadorconfiable":
                                            ComercioExterior.NumeroExportadorConfiable = atributo.Value;
                                            break;
                                        case "subdivision":
                                            ComercioExterior.Subdivision = Convert.ToInt32(atributo.Value);
                                            break;
                                        case "tipocambiousd":
                                            ComercioExterior.TipoCambioUSD = Convert.ToDecimal(atributo.Value);
                                            break;
                                        case "tipooperacion":
                                            ComercioExterior.TipoOperacion = atributo.Value;
                                            break;
                                        case "totalusd":
                                            ComercioExterior.TotalUSD = Convert.ToDecimal(atributo.Value);
                                            break;
                                        case "version":
                                            ComercioExterior.Version = atributo.Value;
                                            break;
                                        case "observaciones":
                                            ComercioExterior.Observaciones = atributo.Value;
                                            break;
                                    }
                                }

                                // Every cce11:Emisor at any depth is visited, and the last one
                                // read stays on the record.
                                foreach (XmlNode Emisor in nodoHijo.GetElementsByTagName("cce11:Emisor"))
                                {
                                    var Emisorinfo = new AuditaNET.Core.EntityObjects.Complementos.ComercioExterior.CLS_EmisorSATInfo();
                                    foreach (XmlAttribute atributo in Emisor.Attributes)
                                    {
                                        switch (atributo.Name.ToLower())
                                        {
                                            case "curp":
                                                Emisorinfo.Curp = atributo.Value;
                                                break;
                                        }
                                    }
                                    ComercioExterior.Emisor = Emisorinfo;

                                    foreach (XmlNode atributo in Emisor.ChildNodes)
                                    {
                                        if (atributo.Name != "cce11:Domicilio") continue;

                                        foreach (XmlAttribute a in atributo.Attributes)
                                        {
                                            switch (a.Name.ToLower())
                                            {
                                                case "calle":
                                                    Emisorinfo.Domicilio.Calle = a.Value;
                                                    break;
                                                case "numeroexterior":
                                                    Emisorinfo.Domicilio.NumeroExterior = a.Value;
                                                    break;
                                                case "numerointerior":
                                                    Emisorinfo.Domicilio.NumeroInterior = a.Value;
                                                    break;
                                                case "colonia":
                                                    Emisorinfo.Domicilio.Colonia = a.Value;
                                                    break;
                                                case "localidad":
                                                    Emisorinfo.Domicilio.Localidad = a.Value;
                                                    break;
                                                case "referencia":
                                                    Emisorinfo.Domicilio.Referencia = a.Value;
                                                    break;
                                                case "municipio":
                                                    Emisorinfo.Domicilio.Municipio = a.Value;
                                                    break;
                                                case "estado":
                                                    Emisorinfo.Domicilio.Estado = a.Value;
                                                    break;
                                                case "pais":
                                                    Emisorinfo.Domicilio.Pais = a.Value;
                                                    break;
                                                case "codigopostal":
                                                    Emisorinfo.Domicilio.CodigoPostal = a.Value;
                                                    break;
                                            }
                                            if (Emisorinfo != null)
                                            {
                                                ComercioExterior.Emisor = Emisorinfo;
                                            }
                                        }
                                    }
                                }

                                // Only the last Propietario read stays on the record.
                                foreach (XmlNode Propietario in nodoHijo.GetElementsByTagName("cce11:Propietario"))
                                {
                                    var Peopietarioinfo = new AuditaNET.Core.EntityObjects.Complementos.ComercioExterior.CLS_PropietarioSATInfo();
                                    foreach (XmlAttribute atributo in Propietario.Attributes)
                                    {
                                        switch (atributo.Name.ToLower())
                                        {
                                            case "numregidtrib":
                                                Peopietarioinfo.NumRegIdTrib = atributo.Value;
                                                break;
                                            case "residenciafiscal":
                                                Peopietarioinfo.ResidenciaFiscal = atributo.Value;
                                                break;
                                        }
                                    }
                                    ComercioExterior.Propietario = Peopietarioinfo;
                                }

                                // The Receptor is attached before its attributes and address are
                                // filled, so it is kept even without a Domicilio.
                                foreach (XmlNode Receptor in nodoHijo.GetElementsByTagName("cce11:Receptor"))
                                {
                                    var Receptorinfo = new AuditaNET.Core.EntityObjects.Complementos.ComercioExterior.CLS_ReceptorSATInfo();
                                    ComercioExterior.Receptor = Receptorinfo;
                                    foreach (XmlAttribute atributo in Receptor.Attributes)
                                    {
                                        switch (atributo.Name.ToLower())
                                        {
                                            case "curp":
                                                Receptorinfo.Curp = atributo.Value;
                                                break;
                                            case "numregidtrib":
                                                Receptorinfo.NumRegIdTrib = atributo.Value;
                                                break;
                                        }
                                    }

                                    foreach (XmlNode atributo in Receptor.ChildNodes)
                                    {
                                        if (atributo.Name != "cce11:Domicilio") continue;

                                        foreach (XmlAttribute a in atributo.Attributes)
                                        {
                                            switch (a.Name.ToLower())
                                            {
                                                case "calle":
                                                    Receptorinfo.Domicilio.Calle = a.Value;
                                                    break;
                                                case "numeroexterior":
                                                    Receptorinfo.Domicilio.NumeroExterior = a.Value;
                                                    break;
                                                case "numerointerior":
                                                    Receptorinfo.Domicilio.NumeroInterior = a.Value;
                                                    break;
                                                case "colonia":
                                                    Receptorinfo.Domicilio.Colonia = a.Value;
                                                    break;
                                                case "localidad":
                                                    Receptorinfo.Domicilio.Localidad = a.Value;
                                                    break;
                                                case "referencia":
                                                    Receptorinfo.Domicilio.Referencia = a.Value;
                                                    break;
                                                case "municipio":
                                                    Receptorinfo.Domicilio.Municipio = a.Value;
                                                    break;
                                                case "estado":
                                                    Receptorinfo.Domicilio.Estado = a.Value;
                                                    break;
                                                case "pais":
                                                    Receptorinfo.Domicilio.Pais = a.Value;
                                                    break;
                                                case "codigopostal":
                                                    Receptorinfo.Domicilio.CodigoPostal = a.Value;
                                                    break;
                                            }
                                            if (Receptorinfo != null)
                                            {
                                                ComercioExterior.Receptor = Receptorinfo;
                                            }
                                        }
                                    }
                                }

                                // As on the 3.2 path, the Destinatario is attached only when its
                                // Domicilio has at least one attribute.
                                foreach (XmlNode Destinatario in nodoHijo.GetElementsByTagName("cce11:Destinatario"))
                                {
                                    var Destinaroinfo = new AuditaNET.Core.EntityObjects.Complementos.ComercioExterior.CLS_DestinatarioSATInfo();
                                    foreach (XmlAttribute atributo in Destinatario.Attributes)
                                    {
                                        switch (atributo.Name.ToLower())
                                        {
                                            case "curp":
                                                Destinaroinfo.Curp = atributo.Value;
                                                break;
                                            case "numregidtrib":
                                                Destinaroinfo.NumRegIdTrib = atributo.Value;
                                                break;
                                            case "rfc":
                                                Destinaroinfo.Rfc = atributo.Value;
                                                break;
                                            case "nombre":
                                                Destinaroinfo.Nombre = atributo.Value;
                                                break;
                                        }
                                    }

                                    foreach (XmlNode atributo in Destinatario.ChildNodes)
                                    {
                                        if (atributo.Name != "cce11:Domicilio") continue;

                                        foreach (XmlAttribute a in atributo.Attributes)
                                        {
                                            switch (a.Name.ToLower())
                                            {
                                                case "calle":
                                                    Destinaroinfo.Domicilio.Calle = a.Value;
                                                    break;
                                                case "numeroexterior":
                                                    Destinaroinfo.Domicilio.NumeroExterior = a.Value;
                                                    break;
                                                case "numerointerior":
                                                    Destinaroinfo.Domicilio.NumeroInterior = a.Value;
                                                    break;
                                                case "colonia":
                                                    Destinaroinfo.Domicilio.Colonia = a.Value;
                                                    break;
                                                case "localidad":
                                                    Destinaroinfo.Domicilio.Localidad = a.Value;
                                                    break;
                                                case "referencia":
                                                    Destinaroinfo.Domicilio.Referencia = a.Value;
                                                    break;
                                                case "municipio":
                                                    Destinaroinfo.Domicilio.Municipio = a.Value;
                                                    break;
                                                case "estado":
                                                    Destinaroinfo.Domicilio.Estado = a.Value;
                                                    break;
                                                case "pais":
                                                    Destinaroinfo.Domicilio.Pais = a.Value;
                                                    break;
                                                case "codigopostal":
                                                    Destinaroinfo.Domicilio.CodigoPostal = a.Value;
                                                    break;
                                            }
                                            if (Destinaroinfo != null)
                                            {
                                                ComercioExterior.Destinatario = Destinaroinfo;
                                            }
                                        }
                                    }
                                }

                                // Each Mercancia adds one item with decimal quantities and values;
                                // a non-numeric value throws.
                                foreach (XmlNode Mercancia in nodoHijo.GetElementsByTagName("cce11:Mercancia"))
                                {
                                    var Mercanciainfo = new AuditaNET.Core.EntityObjects.Complementos.ComercioExterior.CLS_MercanciaSATInfo();
                                    foreach (XmlAttribute atributo in Mercancia.Attributes)
                                    {
                                        switch (atributo.Name.ToLower())
                                        {
                                            case "noidentificacion":
                                                Mercanciainfo.NoIdentificacion = atributo.Value;
                                                break;
                                            case "fraccionarancelaria":
                                                Mercanciainfo.FraccionArancelaria = atributo.Value;
                                                break;
                                            case "cantidadaduana":
                                                Mercanciainfo.CantidadAduana = Convert.ToDecimal(atributo.Value);
                                                break;
                                            case "unidadaduana":
                                                Mercanciainfo.UnidadAduana = atributo.Value;
                                                break;
                                            case "valorunitarioaduana":
                                                Mercanciainfo.ValorUnitarioAduana = Convert.ToDecimal(atributo.Value);
                                                break;
                                            case "valordolares":
                                                Mercanciainfo.ValorDolares = Convert.ToDecimal(atributo.Value);
                                                break;
                                        }
                                    }

                                    // Each DescripcionesEspecificas child adds one description,
                                    // even when it has none of the four attributes read.
                                    foreach (XmlNode atributo in Mercancia.ChildNodes)
                                    {
                                        if (atributo.Name != "cce11:DescripcionesEspecificas") continue;
                                        var DescripcionesEspecificasinfo = new AuditaNET.Core.EntityObjects.Complementos.ComercioExterior.CLS_DescipcionEspecificaSATInfo();
                                        foreach (XmlAttribute a in atributo.Attributes)
                                        {
                                            switch (a.Name.ToLower())
                                            {
                                                case "marca":
                                                    DescripcionesEspecificasinfo.Marca = a.Value;
                                                    break;
                                                case "modelo":
                                                    DescripcionesEspecificasinfo.Modelo = a.Value;
                                                    break;
                                                case "submodelo":
                                                    DescripcionesEspecificasinfo.SubModelo = a.Value;
                                                    break;
                                                case "numeroserie":
                                                    DescripcionesEspecificasinfo.NumeroSerie = a.Value;
                                                    break;
                                            }
                                        }
                                        Mercanciainfo.DescripcionesEspecificas.Add(DescripcionesEspecificasinfo);
                                    }
                                    ComercioExterior.Mercancias.Add(Mercanciainfo);

                                }

                                // Each foreign-trade element adds exactly one entry, since
                                // ComercioExterior was newly created for it above.
                                if (ComercioExterior != null)
                                {
                                    ComercioExteriorList.Add(ComercioExterior);
                                }
                            }
                        }
                    }
                }
            }
            catch (Exception Exception1)
            {
                // Only the message survives the rethrow; the original type and stack trace are
                // dropped.
                BitacoraInfo.Message = Exception1.Message;
                BitacoraInfo.FechaDeEvento = DateTime.Now;
                BitacoraInfo.FechaImportacion = DateTime.Now;

                throw new Exception(Exception1.Message);
            }
            finally
            {
                // Same finally steps as the 3.2 path: names built from the UUID, dates cut to
                // midnight, and a placeholder text when XML or Origen is empty.
                BitacoraInfo.FileName = string.Format("{0}.xml", gMaestraInfo.uuid);
                // Overwrites the full timestamp the catch block set with today's date at midnight.
                BitacoraInfo.FechaImportacion = DateTime.Now.Date;
                BitacoraInfo.XML = string.IsNullOrEmpty(gMaestraInfo.XML) ? "No se reconoce como archivo válido" : gMaestraInfo.XML;
                BitacoraInfo.FullFileName = string.Format("{0}.xml", gMaestraInfo.uuid);
                BitacoraInfo.Origen = string.IsNullOrEmpty(gMaestraInfo.Origen) ? "Desconocido" : gMaestraInfo.Origen;
                BitacoraInfo.FechaDeEvento = DateTime.Now.Date;
                BitacoraInfo.Usuario = IsWebImporting ? "Desconocido" : GLOBAL.gUsuario.Login;
                BitacoraInfo.Evento = IsWebImporting ? "Importación Web" : "Importación";
            }


            return gMaestraInfo;
        }

        /// <summary>
        /// Appends local ISN withholdings from any implocal:ImpuestosLocales complement to
        /// ImpuestosRetenidos, so it must run after GetXMLInfo3_3 has created that list. Each
        /// implocal:RetencionesLocales element is read into a DataSet whose first table holds its
        /// attributes as columns. Rows whose ImpLocRetenido is exactly "ISN" become withholdings
        /// with the row's Importe. Any failure, including a null Complemento, Any list or
        /// ImpuestosRetenidos, is rethrown with a prefix and the full exception text.
        /// </summary>
        public void SetRetencionesLocales33(cfdv3_3.Comprobante Comprobante)
        {
            try
            {
                foreach (XmlElement nodoHijo in Comprobante.Complemento.Any)
                {
                    if (nodoHijo.Name == "implocal:ImpuestosLocales")
                    {
                        // The node list is fetched again on every loop test and item access; each
                        // fetch returns the same descendants in document order.
                        if (nodoHijo.GetElementsByTagName("implocal:RetencionesLocales").Count > 0)
                        {
                            for (int i = 0; i < nodoHijo.GetElementsByTagName("implocal:RetencionesLocales").Count; i++)
                            {
                            XmlNode Retenciones = nodoHijo.GetElementsByTagName("implocal:RetencionesLocales").Item(i);
                            // Parsing the element's own OuterXml as a fragment lets
                            // DataSet.ReadXml infer a table from its attributes, so Tables[0] is
                            // the table for this element and its columns are named after the
                            // attributes.
                            XmlTextReader XsltReader = new XmlTextReader(Retenciones.OuterXml, XmlNodeType.Element, null);
                            System.Data.DataSet Impuestosloc = new System.Data.DataSet();
                            Impuestosloc.ReadXml(XsltReader);

                            System.Data.DataTable Rlocal = Impuestosloc.Tables[0];
                            foreach (System.Data.DataRow rows in Rlocal.Rows)
                            {
                                // The match is exact and case-sensitive here, unlike in the
                                // transfer methods, so "isn" is skipped and other local
                                // withholdings are ignored; Importe is converted with
                                // Convert.ToSingle under the current culture.
                                switch (rows["ImpLocRetenido"].ToString())
                                {
                                    case "ISN":
                                        var RetencionesLocales = new CLS_ImpuestosRetencionesInfo();
                                        RetencionesLocales.Id = 0;
                                        RetencionesLocales.IdComprobante = 0;
                                        RetencionesLocales.impuesto = "ISN";
                                        RetencionesLocales.importe = Convert.ToSingle(rows["Importe"]);
                                        ImpuestosRetenidos.Add(RetencionesLocales);
                                        break;
                                }
                            }
                            }
                        }
                            
                    }
                }
            }
            catch(Exception ex)
            {
                // The wrapper message embeds the full exception text, including its type and stack
                // trace.
                throw new Exception(string.Format("GetRetencionesLocales33: {0}", ex));
            }
        }

        /// <summary>
        /// Appends local transferred taxes to ImpuestosTrasladados from each
        /// implocal:TrasladosLocales element, read through a DataSet as in SetRetencionesLocales33,
        /// so it must follow GetXMLInfo3_3. Names are uppercased before matching, and both "DERSAN"
        /// and "DERECHO DE SANEAMIENTO" are stored under the label DERSAN with tasa 0; other local
        /// taxes are skipped. Example: a row named "Derecho de Saneamiento" with Importe 12.5 adds
        /// a DERSAN entry of 12.5.
        /// </summary>
        public void SetTrasladosLocales33(cfdv3_3.Comprobante Comprobante)
        {
            try
            {
                foreach (XmlElement nodoHijo in Comprobante.Complemento.Any)
                {
                    if (nodoHijo.Name == "implocal:ImpuestosLocales")
                    {
                        if (nodoHijo.GetElementsByTagName("implocal:TrasladosLocales").Count > 0)
                        {
                            for(int i = 0; i < nodoHijo.GetElementsByTagName("implocal:TrasladosLocales").Count; i++)
                            {
                                XmlNode Traslados = nodoHijo.GetElementsByTagName("implocal:TrasladosLocales").Item(i);
                                XmlTextReader XsltReader = new XmlTextReader(Traslados.OuterXml, XmlNodeType.Element, null);
                                System.Data.DataSet Impuestosloc = new System.Data.DataSet();
                                Impuestosloc.ReadXml(XsltReader);
                                System.Data.DataTable Rlocal = Impuestosloc.Tables[0];
                                foreach (System.Data.DataRow rows in Rlocal.Rows)
                                {
                                    // Before matching, the uppercased tax name of every row is
                                    // saved as its own log entry through bitacoraBAL, replacing
                                    // the instance-level BitacoraInfo each time; a failing save
                                    // aborts the method through the catch below.
                                    BitacoraInfo = new CLS_BitacoraInfo();
                                    BitacoraInfo.Message = rows["ImpLocTrasladado"].ToString().ToUpper();
                                    BitacoraInfo.FechaImportacion = DateTime.Now;
                                    BitacoraInfo.FechaDeEvento = DateTime.Now;
                                    BitacoraInfo.Usuario = IsWebImporting ? "Desconocido" : GLOBAL.gUsuario.Login;
                                    bitacoraBAL.Save(BitacoraInfo);

                                    switch (rows["ImpLocTrasladado"].ToString().ToUpper())
                                    {
                                        case "DERSAN":
                                            var TrasladosLocales = new CLS_ImpuestosTrasladosInfo();
                                            TrasladosLocales.Id = 0;
                                            TrasladosLocales.IdComprobante = 0;
                                            TrasladosLocales.impuesto = "DERSAN";
                                            TrasladosLocales.importe = Convert.ToSingle(rows["Importe"]);
                                            // tasa is set to 0 explicitly for local transfers,
                                            // since no rate is read for them.
                                            TrasladosLocales.tasa = 0;
                                            ImpuestosTrasladados.Add(TrasladosLocales);
                                            break;
                                        case "DERECHO DE SANEAMIENTO":
                                            var TrasladoLocalesDsa = new CLS_ImpuestosTrasladosInfo();
                                            TrasladoLocalesDsa.Id = 0;
                                            TrasladoLocalesDsa.IdComprobante = 0;
                                            TrasladoLocalesDsa.impuesto = "DERSAN";
                                            TrasladoLocalesDsa.importe = Convert.ToSingle(rows["Importe"]);
                                            TrasladoLocalesDsa.tasa = 0;
                                            ImpuestosTrasladados.Add(TrasladoLocalesDsa);
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                // Rethrown with the method name and the full exception text.
                throw new Exception(string.Format("SetTrasladosLocales33: {0}", ex));
            }
        }

        /// <summary>
        /// Same name matching and DERSAN labelling as SetTrasladosLocales33, but for 3.2 documents;
        /// it writes no log entries and leaves tasa at the entry's default. It appends to
        /// ImpuestosTrasladados, so it must follow GetXMLInfo.
        /// </summary>
        public void SetTrasladosLocales32(cfdv3_2.Comprobante Comprobante)
        {
            try
            {
                foreach (XmlElement nodoHijo in Comprobante.Complemento.Any)
                {
                    if (nodoHijo.Name == "implocal:ImpuestosLocales")
                    {
                        if (nodoHijo.GetElementsByTagName("implocal:TrasladosLocales").Count > 0)
                        {
                            for (int i = 0; i < nodoHijo.GetElementsByTagName("implocal:TrasladosLocales").Count; i++)
                            {
                            XmlNode Traslados = nodoHijo.GetElementsByTagName("implocal:TrasladosLocales").Item(i);
                            XmlTextReader XsltReader = new XmlTextReader(Traslados.OuterXml, XmlNodeType.Element, null);
                            System.Data.DataSet Impuestosloc = new System.Data.DataSet();
                            Impuestosloc.ReadXml(XsltReader);

                            System.Data.DataTable Rlocal = Impuestosloc.Tables[0];
                            foreach (System.Data.DataRow rows in Rlocal.Rows)
                            {
                                // Uppercasing lets "dersan" or "Derecho de saneamiento" match as
                                // well.
                                switch (rows["ImpLocTrasladado"].ToString().ToUpper())
                                {
                                    case "DERSAN":
                                        var TrasladosLocales = new CLS_ImpuestosTrasladosInfo();
                                        TrasladosLocales.Id = 0;
                                        TrasladosLocales.IdComprobante = 0;
                                        TrasladosLocales.impuesto = "DERSAN";
                                        TrasladosLocales.importe = Convert.ToSingle(rows["Importe"]);
                                        ImpuestosTrasladados.Add(TrasladosLocales);
                                        break;
                                    case "DERECHO DE SANEAMIENTO":
                                        var TrasladoLocalesDsa = new CLS_ImpuestosTrasladosInfo();
                                        TrasladoLocalesDsa.Id = 0;
                                        TrasladoLocalesDsa.IdComprobante = 0;
                                        TrasladoLocalesDsa.impuesto = "DERSAN";
                                        TrasladoLocalesDsa.importe = Convert.ToSingle(rows["Importe"]);
                                        ImpuestosTrasladados.Add(TrasladoLocalesDsa);
                                        break;
                                }
                            }
                            }
                        }

                    }
                }
              
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("SetTrasladosLocales32: {0}", ex));
            }
        }



        /// <summary>
        /// Returns the shared static list itself, not a copy, so a caller that modifies it changes
        /// what every instance sees; it holds the last parse plus any local taxes appended since.
        /// </summary>
        public List<CLS_ImpuestosTrasladosInfo> GetImpuestosTrasladados()
        {
            return ImpuestosTrasladados;
        }

        /// <summary>
        /// Shared withholding list, including local ISN entries appended by SetRetencionesLocales33
        /// after the last parse.
        /// </summary>
        public List<CLS_ImpuestosRetencionesInfo> GetImpuestosRetenidos()
        {
            return ImpuestosRetenidos;
        }

        /// <summary>
        /// Payments of the last parse; empty after a 3.2 parse or after a 3.3 document with no
        /// payment complement.
        /// </summary>
        public List<AuditaNET.Core.EntityObjects.Complementos.Pagos.CLS_PagoSATInfo> GetPagos()
        {
            return Pagos;
        }

        /// <summary>
        /// Flat list of related documents across all payments of the last 3.3 parse; a 3.2 parse
        /// does not reset it.
        /// </summary>
        public List<AuditaNET.Core.EntityObjects.Complementos.Pagos.CLS_DoctoRelacionadoSATInfo> GetDoctosRelacionados()
        {
            return DoctosRelacionados;
        }

        /// <summary>
        /// Flat list of payment tax blocks; each block's Retenciones and Traslados hold the
        /// individual entries.
        /// </summary>
        public List<AuditaNET.Core.EntityObjects.Complementos.Pagos.CLS_ImpuestosSATInfo> GetImpuestosPago()
        {
            return ImpuestosPago;
        }

        /// <summary>
        /// Returns the static list as stored, null by default, since no parse method in this class
        /// assigns it.
        /// </summary>
        public List<AuditaNET.Core.EntityObjects.Complementos.Pagos.CLS_RetencionSATInfo> GetRetencionesPago()
        {
            return RetencionesPago;
        }

        /// <summary>
        /// Returns the static list as stored, null by default, since no parse method in this class
        /// assigns it.
        /// </summary>
        public List<AuditaNET.Core.EntityObjects.Complementos.Pagos.CLS_TrasladoSATInfo> GetTrasladosPago()
        {
            return TrasladosPago;
        }

        /// <summary>
        /// Returns the static list of related CFDIs as stored, null by default, since no parse
        /// method in this class assigns it.
        /// </summary>
        public List<CLS_gCFDIRelacionado_SATInfo> GetCFDIRelacionados()
        {
            return gCFDIRelacionados;
        }

        /// <summary>
        /// One entry per foreign-trade complement in the last parse; empty rather than null once
        /// any parse has got that far.
        /// </summary>
        public List<AuditaNET.Core.EntityObjects.Complementos.ComercioExterior.CLS_ComercioExteriorSATInfo> GetComercioExteriorList()
        {
            return ComercioExteriorList;
        }
    }
}
