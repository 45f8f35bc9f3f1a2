using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using Xunit;
using cfdv3_3 = LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3;

namespace AuditaNET.Core.Tests
{
    /// <summary>CFDI XML import into gMaestraSAT, SAT cancellations, the foreign-trade complement and CFDI relations.</summary>
    public class ImportTests : TestBase
    {
        const string Uuid = "5D3A1F6C-2B7E-4C1A-9E8D-3F2A1B0C9D8E";
        static readonly CLS_CompaniaInfo Company = new CLS_CompaniaInfo { Rfc = "BBB020202BBB" };

        /// <summary>Queues the SATBrowserConfig row that the general configuration reads.</summary>
        static void QueueConfig(string tipoFecha, string formatOutputName = "")
        {
            DataTable t = Table(("NUM_DOC TipoFecha FormatOutputName ContrasenaSAT IntervalDays PartDay1 PartDay2 dirfacEmitidas dirfacRecibidas "
                + "dirRetEmitidas dirRetRecibidas dirError dirProcessed dirImport importClient importProduct importSupplier importTrabajador "
                + "importSupplierProduct importTrabajadorProduct MostrarImpuestos MostrarImpuestosSum MostrarImpuestosDet ImportarEspirit "
                + "IDProyEspirit TryMonth frecuenciaDescarga descargaAutomatica ImportacionAutomatica MonitorAutomatico VisualizarInmediatamente "
                + "TypeBackupZip DownloadZipPath ForceAnalysis LimpiarBitacora DiasAntiguedad OutputPath VisualizarResumen").Split(' '));
            DataRow r = t.NewRow();
            r.ItemArray = new object[] { 1, tipoFecha, formatOutputName, "", 0, 0, 0 };
            t.Rows.Add(r);
            SqlHelper.QueueResult("SATBrowserConfig", t);
        }

        static CLS_IoXML_BAL Parser(string tipoFecha)
        {
            return new CLS_IoXML_BAL
            {
                DalvatixInfo = Company, GralConfig = new CLS_GeneralConfig_Info { TipoFecha = tipoFecha },
                AgrupacionesList = new List<CLS_AgrupacionesInfo> { new CLS_AgrupacionesInfo { Id = "10", Nombre = "Sin clasificar", Origen = "Proveedores", TipoComprobante = "ingreso" } }
            };
        }

        static CLS_gMaestraInfo Parse33(CLS_IoXML_BAL io, string file)
        {
            Assert.True(io.IsValid(Data(file)));
            return io.GetXMLInfo3_3(new CLS_gMaestraInfo(), cfdv3_3.Comprobante.LoadFromFile(Data(file)), new CLS_BitacoraInfo());
        }

        static bool Import(string file, DataRow result = null)
        {
            var info = new CLS_gMaestraInfo();
            var bitacora = new CLS_BitacoraInfo();
            return new CLS_gMaestraSAT_BAL().ImportComprobante(ref info, ref bitacora, Company, new FileInfo(file), result);
        }

        #region Parse a CFDI 3.2 / 3.3

        [Fact]
        public void GetXMLInfo3_3_ReadsTypeTaxesAndThePeriodOfTheConfiguredDate()
        {
            CLS_gMaestraInfo info = Parse33(Parser("Fecha de Timbrado"), "import/factura33.xml");
            Assert.Equal(new object[] { "3.3", "ingreso", "A", "1001", "AAA010101AAA", "BBB020202BBB", Uuid, "Proveedores", "10" },
                new object[] { info.VersionCFDI, info.TipoComprobante, info.Serie, info.Folio, info.RFCEmisor, info.RFCReceptor, info.uuid, info.Origen, info.AgrupacionId });
            Assert.Equal(new[] { 1500.0, 240.0, 1740.0, 1.0 }, new[] { info.Subtotal, info.Iva, info.Total, info.TipoDeCambio });
            Assert.Equal("Abril 2019", info.Mes + " " + info.Año);
            var iva = Assert.Single(CLS_IoXML_BAL.ImpuestosTrasladados);
            Assert.Equal(("IVA", 0.16f, 240f, "Tasa"), (iva.impuesto, iva.tasa, iva.importe, iva.tipoFactor));
            Assert.Equal("Marzo", Parse33(Parser("Fecha de Facturación"), "import/factura33.xml").Mes);

            var io = Parser("");
            Parse33(io, "import/servicio33.xml");
            var comprobante = cfdv3_3.Comprobante.LoadFromFile(Data("import/servicio33.xml"));
            io.SetRetencionesLocales33(comprobante);
            io.SetTrasladosLocales33(comprobante);
            Assert.Equal(new[] { "IVA 60", "ISN 30", "ISN 10" }, io.GetImpuestosRetenidos().Select(r => r.impuesto + " " + r.importe));
            Assert.Equal(new[] { "IVA 160", "DERSAN 80" }, io.GetImpuestosTrasladados().Select(r => r.impuesto + " " + r.importe));
            Assert.Contains("'DERSAN'", Assert.Single(Sent("INSERT INTO gBitacoraSAT")).CommandText);

            Assert.Equal(new[] { "pago", "ingreso", "egreso", "traslado", "egreso", "x" }, new[] { "P", "I", "E", "T", "N", "X" }.Select(io.getTipoComprobante));
            var bitacora = new CLS_BitacoraInfo();
            var ex = Assert.Throws<Exception>(() => io.GetXMLInfo3_3(new CLS_gMaestraInfo(), null, bitacora));
            Assert.Equal("No se recibió el objeto comprobante.", ex.Message);
            Assert.Equal(("No se recibió el objeto comprobante.", "No se reconoce como archivo válido"), (bitacora.Message, bitacora.XML));
        }

        [Fact]
        public void GetXMLInfo_ReadsACfdi32WithItsLocalTax()
        {
            var io = Parser("");
            var bitacora = new CLS_BitacoraInfo();
            Assert.True(io.IsValid(Data("import/factura32.xml")));
            CLS_gMaestraInfo info = io.GetXMLInfo(Data("import/factura32.xml"), ref bitacora);
            io.SetTrasladosLocales32(LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_2.Comprobante.LoadFromFile(Data("import/factura32.xml")));

            Assert.Equal(new object[] { "3.2", "ingreso", "0A1B2C3D-4E5F-4061-8273-94A5B6C7D8E9", 160.0, 1070.0, "Julio", 2016 },
                new object[] { info.VersionCFDI, info.TipoComprobante, info.uuid, info.Iva, info.Total, info.Mes, info.Año });
            Assert.Equal(new[] { "IVA 160", "DERSAN 10", "DERSAN 5" }, io.GetImpuestosTrasladados().Select(r => r.impuesto + " " + r.importe));
            Assert.Equal("ISR 100", io.GetImpuestosRetenidos().Select(r => r.impuesto + " " + r.importe).Single());
        }

        #endregion

        #region Import one CFDI file

        [Fact]
        public void ImportComprobante_SendsOneBatchWithWhatTheFileHolds_SkipsANonCfdi_ReportsOneItCannotRead()
        {
            var skipped = Table(new[] { "Resultado" }, new object[] { "" }).Rows[0];
            Import(Data("import/noescfdi.xml"), skipped);
            Assert.Empty(SqlHelper.Log);
            Assert.Equal("", skipped["Resultado"]);

            string fake = Path.Combine(TempDir, "fake.xml");
            File.WriteAllText(fake, "<Comprobante version=\"3.2\"><Complemento><TimbreFiscalDigital UUID=\"" + Uuid + "\"/></Complemento></Comprobante>");
            Assert.False(Import(fake, skipped));
            Assert.Empty(SqlHelper.Log);
            Assert.Contains("XML", (string)skipped["Resultado"]);

            QueueConfig("Fecha de Facturación");
            var result = Table(new[] { "Resultado" }, new object[] { "" }).Rows[0];
            Import(Data("import/factura33.xml"), result);

            var batch = Assert.Single(Sent("INSERT INTO gMaestraSat")).CommandText;
            Assert.Contains("where uuidSAT = '" + Uuid + "'", batch);
            Assert.Contains("'AAA010101AAA','BBB020202BBB','A',1500,1740,'" + Uuid + "'", batch);
            Assert.Contains("'ingreso',", batch);
            Assert.Contains(",2019,'Marzo',0,'MXN',1,", batch);
            Assert.Contains("'3.3',@BookId", batch);
            Assert.Contains("'Computadora portatil',1000.00,'LAP-01','Pieza',1000.00", batch);
            Assert.Contains("'Raton optico',500.00,'MOU-02','Pieza',250.00", batch);
            Assert.Contains("@IdMaestra,'IVA',0.16,240,", batch);
            Assert.Contains("'MIL SETECIENTOS CUARENTA PESOS 00/100 M.N.'", batch);
            Assert.Equal("", result["Resultado"]);
        }

        [Fact]
        public void ImportComprobante_SavesThePayrollReceiptAndLinksIt()
        {
            QueueConfig("Fecha de Facturación");
            Import(Data("import/nomina33.xml"));
            const string uuid = "2A3B4C5D-6E7F-4809-9A1B-2C3D4E5F6A7B", clave = "PEPJ800101AB11202019030120190315" + "2A3B4C5D6E7F48099A1B2C3D4E5F6A7BPagodenómina";

            Assert.Contains("'Recibos de Nómina',0,'Comercial Auditada SA de CV','Juan Perez Perez'", Assert.Single(Sent("INSERT INTO gMaestraSat")).CommandText);
            string recibo = Assert.Single(Sent("INSERT INTO gRecibosSAT (")).CommandText;
            Assert.Contains("'" + clave + "', 'N15'", recibo);
            Assert.Contains("5000.00, 4400.00", recibo);
            Assert.Equal(2, Sent("INSERT INTO gRecibosSATDET").Length);
            string link = Assert.Single(Sent("UPDATE gRecibosSAT SET")).CommandText; // the link itself: PayrollTests
            Assert.Contains("UUIDSAT='" + uuid + "'", link);
            Assert.Contains("CLAVENOMINASAT='" + clave + "'", link);
        }

        #endregion

        #region Batch import: staged rows before the bulk copy

        [Fact]
        public void ImportComprobante2_StagesTheRowsAndProcessdtsNumbersThemBeforeTheBulkCopy()
        {
            QueueConfig("Fecha de Facturación");
            const string record = "NUM_DOC CVE_BLOQ FHA_ALTA USUARIO NUMDOCPADRE BLQPADRE CONT_ENC ";
            var t = new[]
            {
                Table((record + "FechaTimbradoSAT FolioSAT OrigenSAT IdPDFSAT RazonSocialEmisorSAT RazonSocialReceptorSAT RFCEmisorSAT RFCReceptorSAT "
                    + "SerieSAT SubtotalSAT TotalSAT TipoComprobanteSAT AgrupacionIdSAT AnioSAT MesSAT CanceladoSAT MonedaSAT TipoCambioSAT InformacionSAT "
                    + "IsValidSAT ClaveNominaSAT TipoNominaSAT PeriodicidadPagoSAT FechaPagoSAT FechaFacturacionSAT CanceladoContabilizadoSAT AcuseCanceladoSAT "
                    + "IvaSAT UUIDSAT DescuentoSAT ISHPorcentajeSAT ISHImporteSAT VersionSAT FormaDePagoSAT MetodoDePagoSAT LugarExpedicionSAT XMLSAT").Split(' ')),
                Table((record + "CantidadConLetraSAT CondicionesDePagoSAT DescuentoSAT EmisorCalleSAT EmisorCodigoPostalSAT EmisorColoniaSAT EmisorEstadoSAT "
                    + "EmisorMunicipioSAT EmisorNoExteriorSAT EmisorPaisSAT EmisorRazonSocialSAT EmisorRFCSAT FechaTimbradoSAT FolioSAT FormaDePagoSAT IdgMaestraSAT "
                    + "IvaSAT SATNoCertificadoSAT ReceptorCalleSAT ReceptorCodigoPostalSAT ReceptorColoniaSAT ReceptorEstadoSAT ReceptorMunicipioSAT "
                    + "ReceptorNoExteriorSAT ReceptorPaisSAT ReceptorRazonSocialSAT ReceptorRFCSAT SelloCFDSAT SATSelloSAT SerieSAT SubtotalSAT TotalSAT UUIDSAT "
                    + "ConfirmacionSAT TipoRelacionSAT CfdiRelacionadoUUIDSAT ReceptorResidenciafiscalSAT ReceptorNumRegIdTribSAT ReceptorUsoCFDISAT").Split(' ')),
                Table(("NUM_DOC CVE_BLOQ FHA_ALTA USUARIO CONT_DET Cantidad Descripcion Importe NoIdentificacion Unidad ValorUnitario ClaveProducto "
                    + "ClaveProdServ ClaveUnidad DescuentoConcepto TrasladoBase TrasladoImpuesto TrasladoTipoFactor TrasladoTasaoCuota TrasladoImporte "
                    + "RetencionBase RetencionImpuesto RetencionTipoFactor RetencionTasaoCuota RetencionImporte").Split(' ')),
                Table((record + "IdComprobante impuesto tasa importe").Split(' ')), Table((record + "IdComprobante impuesto importe").Split(' ')),
                new DataTable(), new DataTable(), new DataTable(), new DataTable(), new DataTable(), new DataTable(), Table(new[] { "NUM_DOC" })
            };
            var n = new int[8];
            var info = new CLS_gMaestraInfo();
            var bitacora = new CLS_BitacoraInfo();
            var bal = new CLS_gMaestraSAT_BAL();
            bal.ImportComprobante2(ref info, ref bitacora, Company, new FileInfo(Data("import/factura33.xml")), null, ref t[0], ref t[1], ref t[2], ref t[3], ref t[4],
                ref t[5], ref t[6], ref t[7], ref t[8], ref t[9], ref t[10], 0, 0, ref n[0], ref n[1], ref n[2], ref n[3], ref n[4], ref n[5], ref n[6], ref n[7]);
            Assert.Empty(Sent("gMaestraSat ("));
            Assert.Equal(new object[] { Uuid, "AAA010101AAA", "1740", "Marzo", "240" }, new[] { "UUIDSAT", "RFCEmisorSAT", "TotalSAT", "MesSAT", "IvaSAT" }.Select(c => t[0].Rows[0][c]));
            Assert.Equal(new object[] { "LAP-01", "MOU-02" }, t[2].Rows.Cast<DataRow>().Select(r => r["NoIdentificacion"]));
            Assert.Equal(new object[] { "IVA", "240" }, new[] { "impuesto", "importe" }.Select(c => t[3].Rows[0][c]));
            Assert.Equal(1, n[0]);

            string[] books = { "gmaestraSAT", "gComprobanteSATENC", "Aud_ImpuestosTraslados", "Aud_ImpuestosRetenciones", "ComplementosPagosPagoSAT",
                "ComplementosPagosDoctoRelacionadoSAT", "ComplementosPagosImpuestosSAT", "ComplementosPagosRetencionSAT", "ComplementosPagosTrasladoSAT", "gBitacoraSAT", "gRecibosSAT" };
            LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString = Conn + ";Connect Timeout=1";
            for (int i = 0; i < books.Length; i++) SqlHelper.QueueScalar("des_bloq = '" + books[i] + "'", 100 * (i + 1));
            Assert.Throws<System.Data.SqlClient.SqlException>(() => bal.Processdts(t[0], t[1], t[2], t[3], t[4], t[5], t[6], t[7], t[8], t[9], t[11], t[10], 1, 1, n[0], n[1], 0, 0, 0, 0, 0, 0, 0));

            Assert.Contains("fol_act = (fol_act + 1) where des_bloq = 'gmaestraSAT'", Sent("des_bloq = 'gmaestraSAT'")[0].CommandText);
            Assert.Equal(new object[] { "100", "200", "100" }, new[] { t[0].Rows[0]["NUM_DOC"], t[1].Rows[0]["NUM_DOC"], t[1].Rows[0]["IdgMaestraSAT"] });
            Assert.Equal(new object[] { "200", "200" }, t[2].Rows.Cast<DataRow>().Select(r => r["NUM_DOC"]));
            Assert.Equal(new object[] { "300", "100" }, new[] { t[3].Rows[0]["NUM_DOC"], t[3].Rows[0]["IdComprobante"] });
            Assert.Contains("'gBitacoraSAT'", Assert.Single(Sent("INSERT INTO gBitacoraSAT")).CommandText);
            Assert.Empty(Sent("set CVE_BLOQ"));
        }

        #endregion

        #region Save, metadata, period, output name, product codes

        [Fact]
        public void Save_AttachesThePdfBesideTheXml()
        {
            string xml = Path.Combine(TempDir, "factura.xml");
            File.Copy(Data("import/factura33.xml"), xml);
            File.WriteAllBytes(Path.Combine(TempDir, "factura.pdf"), new byte[] { 0x25, 0x50, 0x44, 0x46 });
            var info = new CLS_gMaestraInfo { uuid = Uuid, RFCEmisor = "AAA010101AAA", Total = 1740, Origen = "Proveedores", TipoComprobante = "ingreso", AgrupacionId = "10" };
            var bal = new CLS_gMaestraSAT_BAL();

            int id = bal.Save(info, xml, null);
            var pdf = CLS_HostRegistry.Find<CLS_FileAttachInfo>("AuditaNETPDF/" + id);
            Assert.Equal(("factura.pdf", 4, pdf.Id), (pdf.FileName, pdf.FileData.Length, info.IdPDF));
            Assert.Contains("'" + Uuid + "'", Assert.Single(Sent("INSERT INTO gMaestraSAT")).CommandText);
            var update = Assert.Single(Sent("UPDATE gMaestraSAT")).CommandText;
            Assert.Contains("IdPDFSAT = " + pdf.Id, update);
            Assert.Contains("NUM_DOC = " + id, update);

            info.Total = 1800;
            Assert.Equal(id, bal.Save(info, xml, null));
            Assert.Contains("TotalSAT = 1800", Sent("UPDATE gMaestraSAT")[1].CommandText);
            Assert.Single(Sent("INSERT INTO"));
        }

        [Fact]
        public void Save5_SendsOneBatchPerPayrollReceiptAndStopsAtTheFirstError()
        {
            var io = Parser("");
            CLS_gMaestraInfo info = Parse33(io, "import/nomina33.xml");
            info.XML = File.ReadAllText(Data("import/nomina33.xml"));
            info.AgrupacionId = "12";
            var comprobante = cfdv3_3.Comprobante.LoadFromFile(Data("import/nomina33.xml"));
            var voucher = CLS_IoXML_BAL.CreategComprobanteObject(null, comprobante, null);
            var nominas = CFDLib.Entities.Complementos.Nomina12.NominaEntity.FromComplemento(comprobante.Complemento.Any);
            nominas.Add(CFDLib.Entities.Complementos.Nomina12.NominaEntity.Load(comprobante.Complemento.Any[0]));
            nominas[1].TotalPercepciones = 1000; nominas[1].TotalDeducciones = 0;
            var dal = new CLS_gMaestraSAT_DAL();
            Func<string> save5 = () => dal.Save5(info, voucher, io.GetImpuestosTrasladados(), io.GetImpuestosRetenidos(), "Aud_ImpuestosTraslados", "Aud_ImpuestosRetenciones",
                "gComprobanteSATENC", "gComprobanteSATDET", nominas, "gRecibosSAT", new LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_2.Comprobante(), "1.2");
            const string uuid = "2A3B4C5D-6E7F-4809-9A1B-2C3D4E5F6A7B";

            SqlHelper.QueueResult("uuidSAT = '" + uuid + "'", Table(new[] { "ErrorMessage" }, new object[] { "" }));
            SqlHelper.QueueResult("uuidSAT = '" + uuid + "-1'", Table(new[] { "ErrorMessage" }, new object[] { "" }));
            Assert.Equal("", save5());
            var batches = Sent("INSERT INTO gMaestraSat");
            Assert.Equal(2, batches.Length);
            Assert.Contains("'PEPJ800101AB1','N',5000,4400,'" + uuid + "'", batches[0].CommandText);
            Assert.Contains("'PEPJ800101AB1','N',1000,1000,'" + uuid + "-1'", batches[1].CommandText);
            Assert.Contains("INSERT INTO gRecibosSAT", batches[1].CommandText);

            SqlHelper.ClearLog();
            info.uuid = uuid;
            SqlHelper.QueueResult("uuidSAT = '" + uuid + "'", Table(new[] { "ErrorMessage" }, new object[] { "Violation of PRIMARY KEY constraint" }));
            Assert.Equal("Violation of PRIMARY KEY constraint", save5());
            Assert.Single(SqlHelper.Log);
            Assert.Equal("", dal.Save5(info, voucher, null, null, "", "", "", "", nominas, "", null, "1.1"));
            Assert.Single(SqlHelper.Log);
        }

        [Fact]
        public void SaveMetadata_InsertsANewUuidAndUpdatesAKnownOne()
        {
            var bal = new CLS_gMaestraSAT_BAL();
            var info = new CLS_gMaestraInfo { uuid = Uuid, RFCEmisor = "AAA010101AAA", Año = 2019, Mes = "Marzo", Total = 1740, TipoComprobante = "ingreso", Origen = "Proveedores", AgrupacionId = "10" };
            int id = bal.SaveMetadata(info);
            Assert.True(id > 0);
            var insert = Assert.Single(Sent("INSERT INTO gMaestraSAT")).CommandText;
            Assert.Contains("'" + Uuid + "'", insert);
            Assert.Contains("'AAA010101AAA'", insert);

            SqlHelper.QueueResult("(UUIDSAT = '" + Uuid + "')", Table(new[] { "Num_doc" }, new object[] { "41" }));
            info.Cancelado = true;
            Assert.Equal(41, bal.SaveMetadata(info));
            var update = Assert.Single(Sent("UPDATE gMaestraSAT")).CommandText;
            Assert.Contains("CanceladoSAT = 1", update);
            Assert.Contains("NUM_DOC = 41", update);
            Assert.Equal("SaveMetadata: No se recibio entidad para trabajar", Assert.Throws<Exception>(() => bal.SaveMetadata(null)).Message);
        }

        [Fact]
        public void ChangeDatetype_RebasesThePeriodOnTheChosenDate()
        {
            var bal = new CLS_gMaestraSAT_BAL();
            var info = new CLS_gMaestraInfo { ID = 41, uuid = Uuid, FechaTimbrado = new DateTime(2019, 4, 1), FechaFacturacion = new DateTime(2018, 12, 31), Origen = "Proveedores", AgrupacionId = "10" };
            Assert.True(bal.ChangeDatetype(info, "Fecha de Timbrado"));
            Assert.Equal("Abril 2019", info.Mes + " " + info.Año);
            Assert.Contains("MesSAT = 'Abril'", Assert.Single(Sent("UPDATE gMaestraSAT")).CommandText);
            Assert.True(bal.ChangeDatetype(info, "Fecha de Facturación"));
            Assert.Equal("Diciembre 2018", info.Mes + " " + info.Año);
            Assert.False(bal.ChangeDatetype(info, ""));
            Assert.False(bal.ChangeDatetype(new CLS_gMaestraInfo(), "Fecha de Timbrado"));
            Assert.Equal(2, Sent("UPDATE gMaestraSAT").Length);
        }

        [Fact]
        public void GetMaestraOutputFileName_FillsThePatternFromTheRecordOrUsesTheUuid()
        {
            var bal = new CLS_gMaestraSAT_BAL();
            var info = new CLS_gMaestraInfo { ID = 41, uuid = Uuid };
            QueueConfig("", "[RFCEMISORSAT]_[SERIESAT]-[FOLIOSAT]");
            SqlHelper.QueueResult("(NUM_DOC = 41)", Table(new[] { "NUM_DOC", "RFCEmisorSAT", "SerieSAT", "FolioSAT" }, new object[] { "41", "AAA010101AAA", "A", "1001" }));
            Assert.Equal("AAA010101AAA_A-1001", bal.GetMaestraOutputFileName(info));
            QueueConfig("");
            Assert.Equal(Uuid, bal.GetMaestraOutputFileName(info));
        }

        [Fact]
        public void SetCodesToProducts_GivesUnclassifiedProductsACodeAndCopiesItToTheConcepts()
        {
            Assert.True(new CLS_gMaestraSAT_BAL().SetCodesToProducts());
            string sql = Assert.Single(SqlHelper.Log).CommandText;
            Assert.Contains("UPDATE eProduct" + Environment.NewLine + "SET CLAVE = 'SC_' + CAST( NUEVASCLAVES.NUEVACLAVE AS NVARCHAR(100))", sql);
            Assert.Contains("P.CLAVE='Sin clasificar'", sql);
            Assert.Contains("SET gComprobanteSATDET.NOIDENTIFICACION = P.CLAVE", sql);
            Assert.Contains("CD.NOIDENTIFICACION='Sin clasificar'", sql);
        }

        #endregion

        #region Taxes per concept, look-ups

        [Fact]
        public void GuardaImpuestosDeLosProductos_StagesOneRowPerConceptTaxBeforeTheBulkCopy()
        {
            LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString = Conn + ";Connect Timeout=1";
            CLS_HostRegistry.Add("Aud_ImpuestoProducto", new CLS_BookInfo { Id = 57, Name = "Aud_ImpuestoProducto" });
            DataTable staged = Table("CVE_BLOQ FHA_ALTA USUARIO NUMDOCPADRE BLQPADRE CONT_ENC Num_Doc Base IdDetalle Importe Impuesto TasaOCuota Tipo TipoFactor".Split(' '));
            SqlHelper.QueueResult("FROM Aud_ImpuestoProducto WHERE 1=0", staged);
            foreach (int folio in new[] { 300, 300, 302 }) SqlHelper.QueueScalar("des_bloq = 'Aud_ImpuestoProducto'", folio);
            SqlHelper.QueueScalar("select XmlSAT from gMaestraSAT where UUIDSAT = '7E8F9A0B", File.ReadAllText(Data("import/servicio33.xml")));
            SqlHelper.QueueScalar("Enc.IdgMaestraSAT = 41 and Det.noIdentificacion = '' and Det.Descripcion = 'Personal de limpieza'", 801);
            var dal = new CLS_ImpuestoProductoDAL { CallBack = new LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundCallBack() };
            PaperHost.InFolder(TempDir, () =>
                dal.GuardaImpuestosDeLosProductos(Table(new[] { "uuidsat", "NUM_DOC" }, new object[] { "7E8F9A0B-1C2D-4E3F-8A4B-5C6D7E8F9A0B", "41" }), 100));

            Assert.Equal(new[] { "300 801 Traslado 002 Tasa 0.160000 1000.00 160.00 57", "301 801 Retencion 002 Tasa 0.060000 1000.00 60.00 57" },
                staged.Rows.Cast<DataRow>().Select(r => string.Join(" ", new[] { "Num_Doc", "IdDetalle", "Tipo", "Impuesto", "TipoFactor", "TasaOCuota", "Base", "Importe", "CVE_BLOQ" }.Select(c => r[c]))));
            Assert.Single(Sent("fol_act = (fol_act + 2) where des_bloq = 'Aud_ImpuestoProducto'"));
            var error = dal.CallBack.Responses.Single(r => r.StepCustom == "ERROR");
            Assert.StartsWith("ProcessData: InsertBulk:", error.StrValue);
            Assert.Equal(error.StrValue.Substring("ProcessData: ".Length), File.ReadAllText(Path.Combine(TempDir, "Bitacora.txt")));

            // A last row whose XML the master table lacks: the taxes staged before it are still sent.
            staged.Clear();
            SqlHelper.QueueResult("FROM Aud_ImpuestoProducto WHERE 1=0", staged);
            foreach (int folio in new[] { 310, 312 }) SqlHelper.QueueScalar("des_bloq = 'Aud_ImpuestoProducto'", folio);
            SqlHelper.QueueScalar("select XmlSAT from gMaestraSAT where UUIDSAT = '7E8F9A0B", File.ReadAllText(Data("import/servicio33.xml")));
            SqlHelper.QueueScalar("Enc.IdgMaestraSAT = 41 and Det.noIdentificacion = '' and Det.Descripcion = 'Personal de limpieza'", 801);
            PaperHost.InFolder(TempDir, () => dal.GuardaImpuestosDeLosProductos(Table(new[] { "uuidsat", "NUM_DOC" },
                new object[] { "7E8F9A0B-1C2D-4E3F-8A4B-5C6D7E8F9A0B", "41" }, new object[] { "SIN-XML", "42" }), 100));
            Assert.Equal(2, staged.Rows.Count);
            Assert.Equal(2, Sent("fol_act = (fol_act + 2) where des_bloq = 'Aud_ImpuestoProducto'").Length);
        }

        [Fact]
        public void GuardaImpuestosDeLosProductosMismoDetalle_PassesAConceptOffItsDetailRowAndSendsTheInserts()
        {
            string concepto = "<cfdi:Concepto ClaveProdServ=\"80111604\"";
            string xml = File.ReadAllText(Data("import/servicio33.xml"));
            int start = xml.IndexOf(concepto), end = xml.IndexOf("</cfdi:Conceptos>");
            xml = xml.Insert(end, "<cfdi:Concepto ClaveProdServ=\"80111604\" NoIdentificacion=\"SRV-0\" Cantidad=\"1\" ClaveUnidad=\"E48\" Descripcion=\"Visita\" ValorUnitario=\"0\" Importe=\"0\"/>"
                + xml.Substring(start, end - start).Replace(concepto, concepto + " NoIdentificacion=\"LIM-2\""));
            SqlHelper.QueueScalar("select XmlSAT from gMaestraSAT where UUIDSAT = '7E8F9A0B", xml);
            SqlHelper.QueueScalar("where idgMaestraSAT = 41", 801);
            SqlHelper.QueueResult("WHERE NUM_DOC = 801", Table(new[] { "Iddet", "noIdentificacion" }, new object[] { "901", "Sin clasificar" }, new object[] { "903", "SRV-0" }, new object[] { "902", "LIM-2" }));
            var dal = new CLS_ImpuestoProductoDAL { CallBack = new LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundCallBack() };
            dal.GuardaImpuestosDeLosProductosMismoDetalle(Table(new[] { "uuid", "NUM_DOC" }, new object[] { "7E8F9A0B-1C2D-4E3F-8A4B-5C6D7E8F9A0B", "41" }), 100);

            Assert.Single(Sent("delete Aud_ImpuestoProducto where idDetalle = 902"));
            string script = Assert.Single(Sent("insert into Aud_ImpuestoProducto")).CommandText;
            Assert.Contains("values(@NextFolio, 902, 'Traslado', '002', 'Tasa', 0.160000, 1000.00, 160.00);", script);
            Assert.Contains("values(@NextFolio, 902, 'Retencion', '002', 'Tasa', 0.060000, 1000.00, 60.00);", script);
        }

        [Fact]
        public void LookUps_AnswerFromTheRowsTheDatabaseHolds()
        {
            var bal = new CLS_gMaestraSAT_BAL();
            SqlHelper.QueueScalar("UUIDSAT = '" + Uuid + "'", 1);
            Assert.True(bal.ExistComprobante(Uuid));
            Assert.False(bal.ExistComprobante("otro"));

            SqlHelper.QueueResult("UUIDSAT = '" + Uuid + "'", Table(new[] { "Num_doc", "UUIDSAT", "RFCEmisorSAT", "TotalSAT", "CanceladoSAT" }, new object[] { "41", Uuid, "AAA010101AAA", "1740", "1" }));
            CLS_gMaestraInfo found = bal.GetEntityObjectByUUID(Uuid, Conn);
            Assert.Equal((41, "AAA010101AAA", 1740.0, true), (found.ID, found.RFCEmisor, found.Total, found.Cancelado));

            bal.GetTableSchema("gComprobanteSATENC", "2");
            Assert.Single(Sent("SELECT * FROM gComprobanteSATDET WHERE 1=0"));
            SqlHelper.QueueResult("like '2019-03%'", Table(new[] { "UUIDSAT" }, new object[] { "ABC" }, new object[] { "DEF" }));
            Assert.Equal(new[] { "ABC", "DEF" }, bal.getuuids("2019-03"));
            bal.Delete(41);
            Assert.Single(Sent("DELETE FROM gMaestraSAT WHERE NUM_DOC = 41"));
        }

        #endregion

        #region Cancellations

        [Fact]
        public void Save4_RegistersEachCancelledCfdiAndMarksItsProcessRow()
        {
            string[] cols = { "UUID", "FechaEmision", "FechaTimbrado", "EmisorRS", "ReceptorRS", "EmisorRFC", "ReceptorRFC", "Total", "TipoComprobante", "FechaCancelacion" };
            SqlHelper.QueueResult("SATProcessCanc", Table(cols,
                new object[] { Uuid, "2019-03-31 23:50:00", "2019-04-01 00:05:00", "Proveedora del Norte", "Comercial Auditada", "AAA010101AAA", "BBB020202BBB", "1740", "Ingreso", "2019-06-01 10:00:00" },
                new object[] { "NC-1", "2019-04-05 09:00:00", "2019-04-05 09:02:00", "Proveedora del Norte", "Comercial Auditada", "AAA010101AAA", "BBB020202BBB", "290", "Egreso", "2019-06-02 10:00:00" },
                new object[] { "MAL-1", "sin fecha", "", "", "", "", "", "0", "Ingreso", "" }));
            var dal = new CLS_gMaestraSAT_DAL();
            dal.Save4(dal.GetComprobanteCancelado(7));

            Assert.Contains("Canc.SessionId = 7", Assert.Single(Sent("SATProcessCanc")).CommandText);
            var batches = Sent("INSERT INTO gMaestraSat");
            Assert.Equal(2, batches.Length);
            Assert.Contains("AgrupacionIdSAT = 10,MesSAT = 'Marzo',CanceladoSAT = 1,FechaCancelacionSAT = '2019-06-01 10:00:00'", batches[0].CommandText);
            Assert.Contains("@Total, '" + Uuid + "','ingreso',2019,'Marzo','1'", batches[0].CommandText);
            Assert.Equal("1740", batches[0].Parameters.Single(p => p.Key == "@Total").Value);
            Assert.Contains("AgrupacionIdSAT = 12,MesSAT = 'Abril'", batches[1].CommandText);
            var marks = Sent("UPDATE SATProcessCFDI");
            Assert.Equal(new[] { "Imported=1 OK " + Uuid, "Imported=1 OK NC-1", "Imported=0 MAL-1" },
                marks.Select(m => (m.CommandText.Contains("Imported=1") ? "Imported=1 OK " : "Imported=0 ") + m.Parameters[1].Value));
            Assert.Equal(new object[] { "OK", "OK" }, marks.Take(2).Select(m => m.Parameters[0].Value));
            Assert.NotEqual("OK", marks[2].Parameters[0].Value);

            // The batch answers the server's error: the CFDI is marked as not imported, with that error.
            SqlHelper.QueueResult("SATProcessCanc", Table(cols, new object[] { "NC-2", "2019-04-05 09:00:00", "2019-04-05 09:02:00", "", "", "", "", "290", "Egreso", "2019-06-02 10:00:00" }));
            SqlHelper.QueueResult("INSERT INTO gMaestraSat", Table(new[] { "ErrorMessage" }, new object[] { "Violation of PRIMARY KEY" }));
            dal.Save4(dal.GetComprobanteCancelado(8));
            var failed = Sent("UPDATE SATProcessCFDI").Last();
            Assert.Equal(new object[] { "Violation of PRIMARY KEY", "NC-2" }, new[] { failed.Parameters[0].Value, failed.Parameters[1].Value });
            Assert.DoesNotContain("Imported=1", failed.CommandText);
        }

        [Fact]
        public void CancellationStatus_IsWrittenByIdAndByUuid()
        {
            var bal = new CLS_gMaestraSAT_BAL();
            bal.ActualizarFechaEstatusSAT(new CLS_gMaestraInfo { ID = 41, FechaCancelacion = new DateTime(2019, 6, 1, 10, 0, 0) });
            bal.ActualizarFechaEstatusSAT(new CLS_gMaestraInfo { ID = 42 });
            var updates = Sent("update gMaestraSAT set FechaCambioEstatusSAT = case when FechaCambioEstatusSAT is null then getDate()");
            Assert.EndsWith("FechaCancelacionSAT = '2019-06-01 10:00:00' where num_doc = 41", updates[0].CommandText);
            Assert.EndsWith("FechaCancelacionSAT = null where num_doc = 42", updates[1].CommandText);

            SqlHelper.ClearLog();
            Assert.True(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATProcess.CLS_SATProcess_DAL.SetStatusByUUIDs(new List<string[]> { new[] { Uuid, "2019-06-01 10:00:00" }, new[] { "NC-1", "" } }, "Cancelado en el SAT"));
            string sql = Assert.Single(SqlHelper.Log).CommandText;
            Assert.Contains("INFORMACIONSAT='Cancelado en el SAT', FECHACAMBIOESTATUSSAT=CASE WHEN FECHACAMBIOESTATUSSAT IS NULL THEN", sql);
            Assert.Contains(", FechaCancelacionSAT = '2019-06-01 10:00:00' WHERE UUIDSAT LIKE '" + Uuid + "%';", sql);
            Assert.Contains("ELSE FECHACAMBIOESTATUSSAT END WHERE UUIDSAT LIKE 'NC-1%';", sql);
            Assert.True(LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATProcess.CLS_SATProcess_DAL.SetStatusByUUIDs(new List<string[]>(), ""));
            Assert.Single(SqlHelper.Log);
        }

        [Fact]
        public void OracleExport_SelectsTheCancelledCfdisAndStopsAtTheOracleConnection()
        {
            const string export = "Data Source=erp;Initial Catalog=Empresa2;Integrated Security=True";
            var bal = new CLS_gMaestraSAT_BAL();
            QueueConfig("Fecha de Timbrado");
            SqlHelper.QueueResult("FROM gMaestraSAT", Table(new[] { "UUIDSAT", "FechaNum", "Exportado" }, new object[] { Uuid, "20190601", "" }));
            DataTable canceladas = bal.GetFacturasCanceladasFenreVik("2019-06-01", "2019-06-30", false, "Proveedores", "BBB020202BBB", export, 3);
            var select = Assert.Single(Sent("FROM gMaestraSAT"));
            Assert.Equal(export, select.ConnectionString);
            Assert.Contains("WHERE CanceladoSAT =1 AND DATEADD(dd, DATEDIFF(dd, 0, FechaTimbradoSAT), 0) BETWEEN DATEADD(dd, DATEDIFF(dd, 0, '2019-06-01'), 0)", select.CommandText);
            Assert.Contains("'BBB020202BBB' as RFCEmpresa", select.CommandText);

            var ex = Assert.Throws<Exception>(() => bal.GetCanceladosOracle("ora.example", "TCP", "1521", "ERP", "", "auditor", "secreta",
                "SELECT * FROM FACT_CANCELADAS", canceladas, new DevExpress.XtraSplashScreen.SplashScreenManager(), "FACT_CANCELADAS"));
            Assert.StartsWith("ORA-12541", ex.Message);
            Assert.Contains("ora.example:1521", ex.Message);
            Assert.DoesNotContain("secreta", ex.Message);
            Assert.Equal("", canceladas.Rows[0]["Exportado"]);
        }

        [Fact]
        public void UpdateCalendarioPago_WritesTheNoteInTheOtherCompanyDatabase()
        {
            const string erp = "Data Source=erp;Initial Catalog=Empresa2;Integrated Security=True";
            var bal = new CLS_gMaestraSAT_BAL();
            SqlHelper.QueueResult("(UUIDSAT = '" + Uuid + "')", Table(new[] { "Num_doc" }, new object[] { "41" }));
            Assert.Equal(41, bal.UpdateCalendarioPago(new CLS_gMaestraInfo { uuid = Uuid, Observaciones1 = "Pago programado 15/07/2019" }, erp));
            var update = Assert.Single(Sent("UPDATE gMaestraSAT"));
            Assert.Equal(erp, update.ConnectionString);
            Assert.Contains("ObservacionesSAT1 = 'Pago programado 15/07/2019'", update.CommandText);
            Assert.Contains("NUM_DOC = 41", update.CommandText);
            Assert.Equal(erp, Sent("(UUIDSAT = '" + Uuid + "')")[0].ConnectionString);

            Assert.Equal(0, bal.UpdateCalendarioPago(new CLS_gMaestraInfo { uuid = "otro" }, erp));
            Assert.Single(Sent("UPDATE gMaestraSAT"));
            Assert.Equal("UpdateCalendarioPago: No se recibio entidad para trabajar", Assert.Throws<Exception>(() => bal.UpdateCalendarioPago(null, erp)).Message);
        }

        [Fact]
        public void GetComprobantesRechazados_AsksForTheMonthsRejectedCfdisWithTheirSatStatus()
        {
            var rows = Table(new[] { "UUID", "ESTATUSSAT", "ESTATUSINTERNO" }, new object[] { Uuid, "CANCELADO", "RECHAZADA" });
            SqlHelper.QueueResult("CREATE TABLE #RESULT", rows);
            Assert.Same(rows, new CLS_gMaestraSAT_BAL().GetComprobantesRechazados(2019, 3, 1, "''PROVEEDORES''"));
            string sql = Assert.Single(SqlHelper.Log).CommandText;
            foreach (string part in new[] { "SET @ANIO =2019", "SET @MES =3", "SET @PORFECHATIMBRADO =1", "SET @ORIGEN ='''PROVEEDORES'''", "FROM gMaestra '",
                "ISNULL(MAESTRA.CanceladoSAT,0) = 0 THEN 'VIGENTE' ELSE 'CANCELADO'" })
                Assert.Contains(part, sql);
        }

        #endregion

        #region Foreign-trade complement

        [Fact]
        public void ComercioExterior_IsParsedAndSavedWithItsMercancias()
        {
            var io = Parser("");
            CLS_gMaestraInfo info = Parse33(io, "import/exportacion33.xml");
            info.XML = "<xml/>";
            var cce = Assert.Single(io.GetComercioExteriorList());
            Assert.Equal(("1.1", "2", "FOB", 19.2m, 2000m), (cce.Version, cce.TipoOperacion, cce.Incoterm, cce.TipoCambioUSD, cce.TotalUSD));
            Assert.Equal(("Av. Constitucion", "NLE", "USA"), (cce.Emisor.Domicilio.Calle, cce.Emisor.Domicilio.Estado, cce.Receptor.Domicilio.Pais));
            Assert.Equal(new[] { "LAP-01 84713001 1 1500.00", "MOU-02 84716001 2 500.00" }, cce.Mercancias.Select(m => $"{m.NoIdentificacion} {m.FraccionArancelaria} {m.CantidadAduana} {m.ValorDolares}"));
            Assert.Equal("Lumen LX-14 SN0001", cce.Mercancias[0].DescripcionesEspecificas.Select(d => $"{d.Marca} {d.Modelo} {d.NumeroSerie}").Single());

            var dal = new CLS_gMaestraSAT_DAL();
            int idMaestra = 0;
            SqlHelper.QueueResult("ComercioExteriorSAT", Table(new[] { "ErrorMessage", "IdMaestra" }, new object[] { "", "15" }));
            string error = dal.Save2(info, CLS_IoXML_BAL.CreategComprobanteObject(null, cfdv3_3.Comprobante.LoadFromFile(Data("import/exportacion33.xml")), null),
                io.GetImpuestosTrasladados(), io.GetImpuestosRetenidos(), "Aud_ImpuestosTraslados", "Aud_ImpuestosRetenciones", "gComprobanteSATENC", "gComprobanteSATDET",
                "Aud_ImpuestoProducto", "", "", "", "", "", ref idMaestra, ComplementoComercioExteriorList: io.GetComercioExteriorList(),
                htnComercioExt: "ComercioExteriorSAT", htnComercioExtMercancia: "ComercioExteriorMercanciaSAT", htnMercanciaDescEspecificas: "MercanciaDescripcionEspecificaSAT");
            Assert.Equal(("", 15), (error, idMaestra));
            string batch = Assert.Single(SqlHelper.Log).CommandText;
            Assert.Contains("'1.1','','2','A1',0,'','','FOB',0,'',19.2000,2000.00,'987654321','USA',", batch);
            Assert.Contains("'LAP-01','84713001','06',1,1500.00,1500.00,@IdComercioExt)", batch);
            Assert.Contains("'MOU-02','84716001','06',2,250.00,500.00,@IdComercioExt)", batch);
            Assert.Contains("'Lumen','LX-14','','SN0001',@IdComercioExtMercancia)", batch);
            Assert.Equal(3, System.Text.RegularExpressions.Regex.Matches(batch, "@IdMercanciaDescEspecifica = FOL_ACT[^\\n]*\\n *Insert into MercanciaDescripcionEspecificaSAT").Count);

            var sinMercancias = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.ComercioExterior.CLS_ComercioExteriorSATInfo { Version = "1.1", Incoterm = "CIF" };
            Assert.Equal("El complemento no tiene mercancias!", Assert.Throws<Exception>(() => dal.BuildComplementoComercioExterior(new[] { sinMercancias }.ToList(),
                "ComercioExteriorSAT", "ComercioExteriorMercanciaSAT", "MercanciaDescripcionEspecificaSAT")).Message);

            string sinDomicilio = Path.Combine(TempDir, "exportacion.xml");
            File.WriteAllText(sinDomicilio, System.Text.RegularExpressions.Regex.Replace(File.ReadAllText(Data("import/exportacion33.xml")),
                "<cce11:Receptor>.*?</cce11:Receptor>", "<cce11:Receptor NumRegIdTrib=\"121585958\"/>", System.Text.RegularExpressions.RegexOptions.Singleline));
            Assert.True(io.IsValid(sinDomicilio));
            io.GetXMLInfo3_3(new CLS_gMaestraInfo(), cfdv3_3.Comprobante.LoadFromFile(sinDomicilio), new CLS_BitacoraInfo());
            Assert.Equal("121585958", io.GetComercioExteriorList().Last().Receptor.NumRegIdTrib);
        }

        #endregion

        #region CFDI relations

        [Fact]
        public void ImportComprobante_KeepsTheRelatedCfdiInTheVoucher()
        {
            QueueConfig("Fecha de Facturación");
            Import(Data("import/notacredito33.xml"));
            var batch = Assert.Single(Sent("INSERT INTO gMaestraSat")).CommandText;
            Assert.Contains("TipoRelacionSAT = '01', CfdiRelacionadoUUIDSAT = '" + Uuid + "'", batch);
            Assert.Contains("'','01','" + Uuid + "','','','G02');", batch);
            Assert.Contains("'egreso'", batch);

            new CLS_gComproanteSAT_BAL().AltergComprobanteENC();
            Assert.Single(Sent("ALTER TABLE gComprobanteSATENC ALTER COLUMN [CfdiRelacionadoUUIDSAT] Nvarchar(4000)"));
        }

        #endregion
    }
}
