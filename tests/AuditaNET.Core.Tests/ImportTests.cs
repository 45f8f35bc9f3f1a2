using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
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

        static string Import(string file, DataRow result = null)
        {
            var info = new CLS_gMaestraInfo();
            var bitacora = new CLS_BitacoraInfo();
            new CLS_gMaestraSAT_BAL().ImportComprobante(ref info, ref bitacora, Company, new FileInfo(file), result);
            return string.Join("\n", SqlHelper.Log.Select(e => e.CommandText));
        }

        #region 2.1 Parse a CFDI 3.2 / 3.3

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
            Assert.Equal("Marzo 2019", Parse33(Parser("Fecha de Facturación"), "import/factura33.xml").Mes + " 2019");

            var io = Parser("");
            CLS_gMaestraInfo servicio = Parse33(io, "import/servicio33.xml");
            var comprobante = cfdv3_3.Comprobante.LoadFromFile(Data("import/servicio33.xml"));
            io.SetRetencionesLocales33(comprobante);
            io.SetTrasladosLocales33(comprobante);
            Assert.Equal(new[] { "IVA 60", "ISN 30" }, io.GetImpuestosRetenidos().Select(r => r.impuesto + " " + r.importe));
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
            Assert.Equal(new[] { "IVA 160", "DERSAN 10" }, io.GetImpuestosTrasladados().Select(r => r.impuesto + " " + r.importe));
            Assert.Equal("ISR 100", io.GetImpuestosRetenidos().Select(r => r.impuesto + " " + r.importe).Single());
        }

        #endregion

        #region 2.2 Import one CFDI file

        [Fact]
        public void ImportComprobante_SendsOneBatchWithWhatTheFileHolds()
        {
            QueueConfig("Fecha de Facturación");
            var result = Table(new[] { "Resultado" }, new object[] { "" }).Rows[0];
            string sent = Import(Data("import/factura33.xml"), result);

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
        public void ImportComprobante_SkipsAFileThatIsNotACfdiAndReportsOneItCannotRead()
        {
            var result = Table(new[] { "Resultado" }, new object[] { "" }).Rows[0];
            Import(Data("import/noescfdi.xml"), result);
            Assert.Empty(SqlHelper.Log);
            Assert.Equal("", result["Resultado"]);

            string fake = Path.Combine(TempDir, "fake.xml");
            File.WriteAllText(fake, "<Comprobante version=\"3.2\"><Complemento><TimbreFiscalDigital UUID=\"" + Uuid + "\"/></Complemento></Comprobante>");
            Import(fake, result);
            Assert.Empty(SqlHelper.Log);
            Assert.Contains("XML", (string)result["Resultado"]);
        }

        #endregion

        #region 8.1 CFDI relations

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
