using System;
using System.Data;
using System.IO;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.ERP;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.ERP;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;
using Xunit;
using static AuditaNET.Core.Tests.PaperHost;

namespace AuditaNET.Core.Tests
{
    /// <summary>Section 12: ERP payments against the SAT payment complements.</summary>
    public class ErpPaymentsTests : TestBase
    {
        private static readonly DateTime Old = new DateTime(2024, 1, 10);

        private static readonly string[] ConfigColumns = "NUM_DOC TxtPath DiferenciaCantidades FechaEntradaVigor ErroresPath ExitososPath ToleranciaEntregaPendiente FechaInicioValidacion".Split(' ');

        /// <summary>The ERP configuration as read back: tolerance 1.00, in force from 2018-09-01, templates 4-6 from 4 days on.</summary>
        private static void QueueConfig(int times = 1)
        {
            for (int i = 0; i < times; i++)
            {
                SqlHelper.QueueResult("SELECT TOP 1 * FROM ConfigERP", Table(ConfigColumns,
                    new object[] { "7", "Pagos ERP", "1.00", "2018-09-01" }));
                SqlHelper.QueueResult("FROM ConfigERPDET", Table(new[] { "IdPlantilla", "DMinimo", "DMaximo" },
                    new object[] { "1", "0", "0" }, new object[] { "2", "0", "0" }, new object[] { "3", "0", "0" },
                    new object[] { "4", "4", "0" }, new object[] { "5", "4", "0" }, new object[] { "6", "4", "0" }));
            }
        }

        [Fact]
        public void ConfigERP_FillDefaultDatabase_SavesDefaults_MakesFolders_AndLinksSixTemplates()
        {
            var bal = new CLS_ConfigERP_BAL();
            SqlHelper.QueueResult("SELECT TOP 1 * FROM ConfigERP", new DataTable());
            SqlHelper.QueueResult("eCompany", Table(new[] { "RFC", "RazonSocial" }, new object[] { "EMP010101AAA", "Empresa Demo" }));
            SqlHelper.QueueResult("SELECT TOP 1 * FROM ConfigERP", Table(ConfigColumns, new object[] { "7" }));
            CLS_ConfigERPInfo config = null;
            InFolder(TempDir, () => config = bal.FillDefaultDatabase());

            foreach (string folder in new[] { "Archivos TXT", "Importados Exitosamente", "Importados con Errores" })
                Assert.True(Directory.Exists(Path.Combine(TempDir, "Pagos ERP", folder)), folder);
            string insert = Assert.Single(Sent("INSERT INTO ConfigERP ")).CommandText;
            Assert.Equal(string.Format("INSERT INTO ConfigERP (NUM_DOC, TxtPath, ErroresPath, ExitososPath, DiferenciaCantidades, FechaEntradaVigor, " +
                "ToleranciaEntregaPendiente, FechaInicioValidacion) VALUES ({0}, '{1}', '{2}', '{3}', 0, '2018-09-01T00:00:00', 0, '2000-01-01T00:00:00')",
                config.Id, Path.Combine("Pagos ERP", "Archivos TXT"), Path.Combine("Pagos ERP", "Importados con Errores"),
                Path.Combine("Pagos ERP", "Importados Exitosamente")), insert);

            var templates = CLS_HostRegistry.List<CLS_EmailTemplateInfo>();
            Assert.Equal(Enumerable.Range(1, 6).Select(i => "Plantilla ERP " + i), templates.Select(t => t.Name));
            Assert.All(templates, t => Assert.Equal("notificaciones@pagos.example", t.EmailSender));
            Assert.All(templates, t => Assert.Contains("<strong><u>Empresa Demo</u></strong>", t.Body));
            Assert.Equal("Solicitud CFDI Complemento de Pago", templates[0].Subject);
            Assert.Equal("Solicitud de Complemento Falta Factura", templates[5].DisplayName);
            Assert.Contains("UPDATE ConfigERP SET", Assert.Single(Sent("UPDATE ConfigERP")).CommandText);
            Assert.EndsWith("WHERE NUM_DOC = 7", Sent("UPDATE ConfigERP").Single().CommandText);
            Assert.Equal(templates.Select((t, i) => string.Format("INSERT INTO ConfigERPDET (NUM_DOC, IdPlantilla, DMinimo, DMaximo) VALUES (7, {0}, {1}, 0)", t.Id, i < 3 ? 0 : 4)),
                Sent("INSERT INTO ConfigERPDET").Select(e => e.CommandText));

            // Configured already: read back, nothing written.
            SqlHelper.ClearLog();
            QueueConfig(2);
            Assert.Equal(1.00m, bal.FillDefaultDatabase().DiferenciaCantidades);
            Assert.Empty(Sent("INSERT"));
            Assert.Empty(Sent("UPDATE"));

            var refused = Assert.Throws<Exception>(() => bal.Save(null));
            Assert.Equal("Save: No recibí el parámetro correcto para guardar los datos.", refused.Message);
        }

        private static readonly object[] Importado =
        {
            "NoDocumentoPago", "", "HasError", "False", "Observaciones", "", "Version", "1.0", "RFCEmisor", "EMP010101AAA",
            "OrigenComprobante", "P", "TipoComprobante", "P", "SeriePago", "A", "FolioPago", "1", "UUIDPago", "aaaaaaaa-0000-4000-8000-000000000001",
            "ClaveProveedor", "PRV1", "RFCProveedor", "PRO010101AAA", "RazonSocialProveedor", "Proveedor Uno", "FechaPago", "2024-01-10",
            "FormaPago", "03", "Moneda", "MXN", "TipoCambio", "1", "MontoPago", "116.00", "FechaRegistro", "2024-01-11", "SerieFactura", "F",
            "FolioFactura", "10", "UUIDFactura", "bbbbbbbb-0000-4000-8000-000000000001", "FechaFacturacion", "2024-01-05", "MonedaDR", "MXN",
            "TipoCambioDR", "1", "Parcialidad", "1", "ImporteFactura", "116.00", "ImportePagado", "116.00", "SaldoFactura", "0",
            "Departamento", "Compras", "ReferenciaERP", "R-1", "MetodoPago", "PPD", "Comentarios", "",
        };

        /// <summary>The PagosERP book's table: the host's control columns and one column per imported value.</summary>
        private static DataTable PagosERPSchema()
        {
            DataTable schema = ReportFixtures.Rows(new object[] { "NUM_DOC", 0, "CVE_BLOQ", 0, "FHA_ALTA", DateTime.MinValue, "USUARIO", "", "NUMDOCPADRE", 0, "BLQPADRE", 0, "CONT_ENC", 0 });
            string[] amounts = { "TipoCambio", "MontoPago", "TipoCambioDR", "ImporteFactura", "ImportePagado", "SaldoFactura" };
            for (int i = 0; i < Importado.Length; i += 2)
            {
                string name = (string)Importado[i];
                if (name != "Observaciones")
                    schema.Columns.Add(name, name.StartsWith("Fecha") ? typeof(DateTime) : amounts.Contains(name) ? typeof(double) : name == "HasError" ? typeof(bool) : typeof(string));
            }
            return schema;
        }

        [Fact]
        public void ImportBulkERP_SkipsRefusedRows_DeletesTheirDocuments_AndMapsTheRestUpToTheBulkCopy()
        {
            CLS_HostRegistry.Add("PagosERP", new CLS_BookInfo { Id = 41, Name = "PagosERP" });
            CONFIG.SystemConnectionString = "Data Source=127.0.0.1,1;Initial Catalog=AuditaNET;User ID=sa;Password=x;Connect Timeout=1";
            var bal = new CLS_PagosERP_BAL { CallBack = new LORVAVEX.EVRERA.BackgroundTask.CLS_BackgroundCallBack() };
            DataTable schema = PagosERPSchema();
            SqlHelper.QueueResult("SELECT * FROM PagosERP WHERE 1=0", schema);
            SqlHelper.QueueScalar("dbconf_bloq", 100);
            SqlHelper.QueueScalar("update dbconf_bloq", 100);
            SqlHelper.QueueScalar("dbconf_bloq", 600);
            DataTable rows = ReportFixtures.Rows(Importado, Enumerable.Range(0, 502).Select(i => new object[] { "NoDocumentoPago", "D" + i }).ToArray());
            rows.Rows[0]["HasError"] = "True"; rows.Rows[0]["Observaciones"] = "Valores incompletos";
            rows.Rows[1]["HasError"] = "True"; rows.Rows[1]["Observaciones"] = "RFC no pertenece a la empresa";
            rows.Rows[2]["HasError"] = "True"; rows.Rows[2]["Observaciones"] = "Factura sin UUID";
            rows.Rows[2]["FechaPago"] = "no es fecha"; rows.Rows[2]["TipoCambio"] = "uno";

            Exception error = null;
            InFolder(TempDir, () => error = Record.Exception(() => bal.ImportBulkERP(rows)));

            string[] deletes = Sent("DELETE FROM PagosERP").Select(e => e.CommandText).ToArray();
            Assert.Equal(2, deletes.Length);
            Assert.StartsWith("DELETE FROM PagosERP WHERE NoDocumentoPago in ('D0','D1','D2',", deletes[0]);
            Assert.Equal(500, deletes[0].Count(c => c == ',') + 1);
            Assert.Equal("DELETE FROM PagosERP WHERE NoDocumentoPago in ('D500','D501');", deletes[1]);
            Assert.Equal(new[] { "DELETE FROM PagosConciliadosDET;", "DELETE FROM PagosConciliados;" }, Sent("DELETE FROM PagosConciliados").Select(e => e.CommandText));

            Assert.Equal(500, schema.Rows.Count);
            DataRow first = schema.Rows[0], last = schema.Rows[499];
            Assert.Equal(new object[] { 100, 41, "ADM", "D2", true, new DateTime(2000, 1, 1), 0.0, "AAAAAAAA-0000-4000-8000-000000000001", 116.0 },
                new[] { first["NUM_DOC"], first["CVE_BLOQ"], first["USUARIO"], first["NoDocumentoPago"], first["HasError"], first["FechaPago"],
                    first["TipoCambio"], first["UUIDPago"], first["ImportePagado"] });
            Assert.Equal(new object[] { 599, "D501", new DateTime(2024, 1, 10), 1.0 }, new[] { last["NUM_DOC"], last["NoDocumentoPago"], last["FechaPago"], last["TipoCambio"] });

            // The rows go to SQL Server through SqlBulkCopy: here it has no server, and the error is logged to a file.
            Assert.StartsWith("ImportBulkERP: ImportBulkERP: InsertBulk: ", error.Message);
            Assert.Equal(error.Message.Substring("ImportBulkERP: ImportBulkERP: ".Length), File.ReadAllText(Path.Combine(TempDir, "iImportBulkERP.txt")));
            Assert.Equal(0, new CLS_PagosERP_BAL().ImportBulkERP(new DataTable()));
        }

        /// <summary>A row of usp_RPT_PAGOS_ERP for a supplier payment (P) whose complement matches it in every value.</summary>
        private static readonly object[] PagoERP =
        {
            "RFCEmpresa", "EMP010101AAA", "OrigenComprobante", "P", "TipoComprobante", "P", "NoDocumentoPago", "D1", "SeriePago", "A",
            "UUIDPago", "P1", "Clave", "PRV1", "RFC", "PRO010101AAA", "RazonSocial", "Proveedor Uno", "FechaPago", Old, "FormaPago", "03",
            "Moneda", "MXN", "TipoCambio", 1.0, "MontoPago", 100.0, "FechaRegistro", "2024-01-10", "UUIDFactura", "F1",
            "FechaFacturacion", "2024-01-05", "MonedaDR", "MXN", "TipoCambioDR", 1.0, "ImporteFactura", 100.0, "ImportePagado", 100.0,
            "MetodoPago", "", "FechaPagoSAT", "2024-01-10", "FechaTimbradoSAT", "2024-01-11", "FechaFacturacionSAT", "2024-01-05",
            "RFCEmisorSAT", "PRO010101AAA", "NombreEmisorSAT", "Proveedor Uno", "RFCReceptorSAT", "EMP010101AAA", "MonedaSAT", "MXN",
            "MontoPagoSAT", 100.0, "UUIDFacturaSAT", "F1", "MonedaDRSAT", "MXN", "TipoCambioDRSAT", null, "ImportePagadoSAT", 100.0,
            "ImporteFacturaSAT", 100.0, "MetodoPagoSAT", "PPD", "CorreoProveedor", "", "exist", true, "IdMaestra", "5", "Satellite", "AuditaNET",
            "UUIDComplementoSAT", null, "Dif_Pago", null, "Dif_Factura", null, "TelefonoProveedor", "", "TelefonoProveedor2", "",
        };

        [Fact]
        public void CargarReporte_ValidatesEachPaymentAgainstItsComplement_AndMarksTheTemplateByDaysElapsed()
        {
            QueueConfig(2);
            SqlHelper.QueueResult("usp_RPT_PAGOS_ERP", ReportFixtures.Rows(PagoERP,
                new object[0],
                new object[] { "RFCReceptorSAT", "OTR010101AAA" },
                new object[] { "NoDocumentoPago", "D3", "ImportePagadoSAT", 100.5 },
                new object[] { "NoDocumentoPago", "D4", "ImportePagadoSAT", 150.0, "FechaPago", DateTime.Today },
                new object[] { "NoDocumentoPago", "D5", "MonedaDR", "USD", "TipoCambioDR", 20.0, "ImportePagado", 5.0, "ImporteFactura", 5.0 },
                new object[] { "NoDocumentoPago", "D6", "MonedaDR", "USD", "TipoCambioDR", 18.0, "ImportePagado", 5.0, "ImporteFactura", 5.0 },
                new object[] { "NoDocumentoPago", "D7", "MetodoPago", "PUE" },
                new object[] { "NoDocumentoPago", "D8", "UUIDFactura", "F9" },
                new object[] { "NoDocumentoPago", "D9", "exist", false },
                new object[] { "NoDocumentoPago", "D10", "exist", false, "FechaFacturacion", DateTime.Today.ToString("yyyy-MM-dd") },
                new object[] { "NoDocumentoPago", "D11", "exist", false, "FechaFacturacion", "2018-08-31" },
                new object[] { "NoDocumentoPago", "D12", "exist", false, "UUIDComplementoSAT", "C1", "UUIDPago", null }));
            SqlHelper.QueueResult("usp_RPT_PAGOS_ERP", ReportFixtures.Rows(PagoERP, new object[0],
                new object[] { "NoDocumentoPago", "D2", "RFCEmisorSAT", "EMP010101AAA", "RFCReceptorSAT", "PRO010101AAA" }));
            var bal = new CLS_PagosERP_BAL();

            DataSet proveedores = bal.CargarReporte("2024-01-01", "2024-01-31", "P", "");
            DataSet clientes = bal.CargarReporte("", "", "C", "PRO010101AAA");

            Assert.Equal(new[] { "EXEC usp_RPT_PAGOS_ERP -- @FHAFIN=2024-01-31 23:59:59, @FHAINI=2024-01-01 00:00:01, @RFC=, @TIPO=P",
                "EXEC usp_RPT_PAGOS_ERP -- @FHAFIN=, @FHAINI=, @RFC=PRO010101AAA, @TIPO=C" }, Sent("usp_RPT_PAGOS_ERP").Select(e => e.ToString()));
            Func<DataRow, string> result = r => r["msg"] + "~" + r["Errores"] + "~" + string.Concat(Enumerable.Range(1, 6).Where(i => (bool)r["Plantilla" + i]));
            Assert.Equal(new[]
            {
                "OK~~",
                "RFC Receptor no coinciden| ~RFCEmpresa,RFCReceptorSAT~5",
                "OK~~",
                "Importes Pagado no coinciden| ~ImportePagado,ImportePagadoSAT~2",
                "OK~~",
                "Importes Pagado no coinciden| Monedas no coinciden |Importes de Facturas no coinciden| ~ImportePagado,ImportePagadoSATMonedaDR,MonedaDRSATImporteFactura,ImporteFacturaSAT~5",
                "Métodos de pago no coinciden| ~MetodoPago,MetodoPagoSAT~5",
                "UUID de facturas no coinciden| ~UUIDFactura,UUIDFacturaSAT~6",
                "No se encontro complemento de pago~~4",
                "No se encontro complemento de pago~~1",
                "Complemento no obligatorio para esta fecha.~~",
                "No se encontro complemento de pago| UUID de Pago/Factura Pendiente.~~4",
            }, proveedores.Tables["ALL"].Rows.Cast<DataRow>().Select(result));
            DataTable all = proveedores.Tables["ALL"];
            Assert.Equal("0.5", all.Rows[2]["Dif_Pago"]);
            Assert.Equal("10", all.Rows[5]["Dif_Pago"].ToString());             // 5 USD at 18 against 100 MXN
            Assert.Equal(new object[] { false, 1, 1 }, new[] { all.Rows[0]["Notificar"], all.Rows[0]["ValidarExistencia"], all.Rows[0]["ValidarDatos"] });
            Assert.Equal(new object[] { true, 0, 0 }, new[] { all.Rows[8]["Notificar"], all.Rows[8]["ValidarExistencia"], all.Rows[8]["ValidarDatos"] });
            Assert.Equal(new object[] { false, 0, 0 }, new[] { all.Rows[10]["Notificar"], all.Rows[10]["ValidarExistencia"], all.Rows[10]["ValidarDatos"] });
            Assert.Equal(1, all.Rows[11]["ValidarExistencia"]);

            // One header per payment document, its invoices as detail.
            DataTable encabezado = proveedores.Tables["Encabezado"];
            Assert.Equal(11, encabezado.Rows.Count);
            Assert.Equal("OK|RFC Receptor no coinciden| ", encabezado.Rows[0]["msg"]);
            Assert.Equal(2, encabezado.Rows[0].GetChildRows("Facturas").Length);
            Assert.False(encabezado.Columns.Contains("UUIDFactura"));
            Assert.True(proveedores.Tables["Detalles"].Columns.Contains("UUIDFacturaSAT"));

            // Client payments (C): the company issues the complement.
            Assert.Equal(new[] { "RFC Emisor no coinciden| RFC Cliente no coinciden| ~RFCEmpresa,RFCEmisorSATRFC,RFCReceptorSAT~5", "OK~~" },
                clientes.Tables["ALL"].Rows.Cast<DataRow>().Select(result));

            SqlHelper.QueueResult("usp_RPT_PAGOS_ERP", Table(new[] { "ERRORMESSAGE" }, new object[] { "Invalid object name 'PagosERP'." }));
            Assert.Equal("CargarReporte: CargarDatos: usp_RPT_PAGOS_ERP: Invalid object name 'PagosERP'.",
                Assert.Throws<Exception>(() => bal.CargarReporte("", "", "P", "")).Message);
        }

        [Fact]
        public void ErpReports_SendTheirProcedureWithTheDateRange()
        {
            const string otra = "Data Source=erp;Initial Catalog=Empresa2;Integrated Security=True";
            var bal = new CLS_PagosERP_BAL();
            DataTable answer = Table(new[] { "Total" }, new object[] { "1" });
            SqlHelper.QueueResult("usp_RPT_ERPPAGOSEJECUTIVO", answer);

            Assert.Same(answer, bal.CargarReporteEjecutivo("2024-01-01", "2024-01-31", otra));
            Assert.Equal(otra, CONFIG.SystemConnectionString);
            bal.CargarReporteAnualResumido(otra, "2024");
            CONFIG.SystemConnectionString = Conn;
            bal.CargarReportePagos("2024-02-01", "2024-02-29");
            bal.CargarPagosSAT("2024-03-01", "2024-03-31");
            bal.CargarReportePagosNoTimbrados("2024-04-01", "2024-04-30", "C");
            Assert.Null(bal.CargarReportePagos("", ""));
            Assert.Null(bal.CargarPagosSAT(null, "2024-03-31"));

            Assert.Equal(new[]
            {
                otra + " EXEC usp_RPT_ERPPAGOSEJECUTIVO -- @FHAFIN=2024-01-31 23:59:59, @FHAINI=2024-01-01 00:00:01",
                otra + " EXEC usp_RPT_REPORTERESUMIDOANUALPAGOS -- @ANIO=2024",
                Conn + " EXEC usp_RPT_PAGOSERP_AUDITANET -- @FHAFIN=2024-02-29 23:59:59, @FHAINI=2024-02-01 00:00:01",
                Conn + " EXEC usp_RPT_PAGOS_AUDITANET -- @FHAFIN=2024-03-31 23:59:59, @FHAINI=2024-03-01 00:00:01",
                Conn + " EXEC usp_RPT_PAGOSERP_NOEMITIDOS_AUDITANET -- @FHAFIN=2024-04-30, @FHAINI=2024-04-01, @TIPO=C",
            }, SqlHelper.Log.Select(e => e.ConnectionString + " " + e));
            Assert.Equal(typeof(int), SqlHelper.Log[1].Parameters.Single().Value.GetType());
            Assert.Throws<Exception>(() => bal.CargarReporteAnualResumido(otra, "dos mil"));
        }

        /// <summary>A row of usp_PAGOSERP_CONCILIAR: an invoice of a supplier payment whose complement matches it in every value.</summary>
        private static readonly object[] Conciliado =
        {
            "RFCEmpresa", "EMP010101AAA", "OrigenComprobante", "P", "TipoComprobante", "P", "NoDocumentoPago", "D1", "SeriePago", "A",
            "FolioPago", "1", "UUIDPago", "P1", "Clave", "PRV1", "RFC", "PRO010101AAA", "RazonSocial", "Proveedor Uno", "FechaPago", Old,
            "FormaPago", "03", "Moneda", "MXN", "TipoCambio", 1.0, "MontoPago", 100.0, "FechaRegistro", "2024-01-10", "UUIDFactura", "F1",
            "FechaFacturacion", "2024-01-05", "MonedaDR", "MXN", "TipoCambioDR", 1.0, "ImporteFactura", 100.0, "ImportePagado", 100.0,
            "MetodoPago", "", "FechaPagoSAT", "2024-01-10", "FechaTimbradoSAT", "2024-01-11", "FechaFacturacionSAT", "2024-01-05",
            "RFCEmisorSAT", "PRO010101AAA", "NombreEmisorSAT", "Proveedor Uno", "RFCReceptorSAT", "EMP010101AAA", "MonedaSAT", "MXN",
            "MontoPagoSAT", 100.0, "UUIDFacturaSAT", "F1", "MonedaDRSAT", "MXN", "TipoCambioDRSAT", null, "ImportePagadoSAT", 100.0,
            "ImporteFacturaSAT", 100.0, "MetodoPagoSAT", "PPD", "CorreoProveedor", "", "UUIDPagoSAT", "P1", "TipoCambioSAT", 1.0,
            "DiferenciaFactura", null, "DiferenciaPago", null, "ExisteSAT", true, "ExisteEmpresa", true, "EstatusPagoSAT", false,
            "EstatusPagoERPEnSAT", true, "SustitucionPago", false,
        };

        [Fact]
        public void ConciliarPagos_ReconcilesMonthByMonth_ValidatesEachInvoice_AndStagesThePaymentsForTheBulkCopy()
        {
            CLS_HostRegistry.Add("PagosConciliados", new CLS_BookInfo { Id = 52, Name = "PagosConciliados" });
            CONFIG.SystemConnectionString = "Data Source=127.0.0.1,1;Initial Catalog=AuditaNET;User ID=sa;Password=x;Connect Timeout=1";
            var callBack = new LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundCallBack();
            var bal = new CLS_PagoConciliado_BAL { CallBack = callBack };
            QueueConfig();
            DataTable enero = new DataTable(), febreroMarzo = ReportFixtures.Rows(Conciliado,
                new object[0],
                new object[] { "NoDocumentoPago", "D2", "RFCEmisorSAT", "OTR010101AAA" },
                new object[] { "NoDocumentoPago", "D3", "ImportePagadoSAT", 100.5 },
                new object[] { "NoDocumentoPago", "D4", "EstatusPagoSAT", true },
                new object[] { "NoDocumentoPago", "D5", "SustitucionPago", true },
                new object[] { "NoDocumentoPago", "D6", "MonedaDR", "USD", "TipoCambioDR", 20.0, "ImportePagado", 5.0, "ImporteFactura", 5.0 },
                new object[] { "NoDocumentoPago", "D7", "UUIDFactura", "F9", "FechaPago", DateTime.Today },
                new object[] { "NoDocumentoPago", "D8", "ExisteSAT", false, "UUIDPagoSAT", null },
                new object[] { "NoDocumentoPago", "D9", "ExisteSAT", false, "UUIDPagoSAT", null, "FechaFacturacion", "2018-08-31" },
                new object[] { "NoDocumentoPago", "D10", "ExisteSAT", false, "UUIDPagoSAT", null, "EstatusPagoSAT", true },
                new object[] { "NoDocumentoPago", null });
            SqlHelper.QueueResult("usp_PAGOSERP_CONCILIAR", enero);
            SqlHelper.QueueResult("usp_PAGOSERP_CONCILIAR", febreroMarzo);
            DataTable pagos = ReportFixtures.Rows(new object[] { "NUM_DOC", 0, "CVE_BLOQ", 0, "USUARIO", "", "NoDocumentoPago", "", "Mensajes", "", "Plantillas", "", "Obligatorio", false });
            DataTable facturas = ReportFixtures.Rows(new object[] { "NUM_DOC", 0, "NoDocumentoPago", "", "UUIDFactura", "", "Mensajes", "", "DiferenciaPago", 0m });
            SqlHelper.QueueResult("FROM PagosConciliados WHERE 1=0", pagos);
            SqlHelper.QueueResult("FROM PagosConciliadosDET WHERE 1=0", facturas);
            SqlHelper.QueueScalar("dbconf_bloq", 200);
            SqlHelper.QueueScalar("dbconf_bloq", 200);
            SqlHelper.QueueScalar("dbconf_bloq", 211);

            var error = Assert.Throws<Exception>(() => bal.ConciliarPagos("2024-01-01", "2024-03-31", "P", "PRO010101AAA"));

            Assert.Equal(new[]
            {
                "EXEC usp_PAGOSERP_CONCILIAR -- @FHAFIN=2024-01-31, @FHAINI=2024-01-01, @ISRFCorNDP=, @RFC=PRO010101AAA, @TIPO=P",
                "EXEC usp_PAGOSERP_CONCILIAR -- @FHAFIN=2024-03-31, @FHAINI=2024-02-01, @ISRFCorNDP=, @RFC=PRO010101AAA, @TIPO=P",
            }, Sent("usp_PAGOSERP_CONCILIAR").Select(e => e.ToString()));
            Assert.Equal(string.Join("\n", new[]
            {
                "OK~~~True", "RFC Proveedor no coinciden| ~RFC,RFCEmisorSAT~5~True", "OK~~~True", "Pago Cancelado~~4~True",
                "OK| El pago fue sustituido~~~True", "OK~~~True", "UUID de facturas no coinciden| ~UUIDFactura,UUIDFacturaSAT~3~True",
                "No se encontró complemento de pago~~4~True", "Complemento no obligatorio para esta fecha.~~~False",
                "No se encontró complemento de pago| Pago Cancelado~~4~True", "OK~~~True",
            }), string.Join("\n", febreroMarzo.Rows.Cast<DataRow>().Select(r => r["Mensajes"] + "~" + r["Errores"] + "~" + r["Plantillas"] + "~" + r["Obligatorio"])));

            // Each payment is staged with its invoices under fresh folios; SQL Server alone takes them (transactional SqlBulkCopy).
            Assert.Equal(Enumerable.Range(200, 11), pagos.Rows.Cast<DataRow>().Select(r => (int)r["NUM_DOC"]));
            Assert.Equal(new object[] { 52, "ADM", "D4", "Pago Cancelado", "4" }, new[] { pagos.Rows[3]["CVE_BLOQ"], pagos.Rows[3]["USUARIO"], pagos.Rows[3]["NoDocumentoPago"], pagos.Rows[3]["Mensajes"], pagos.Rows[3]["Plantillas"] });
            Assert.Equal("", pagos.Rows[10]["NoDocumentoPago"]);
            Assert.Equal(new object[] { 206, "D7", "F9" }, new[] { facturas.Rows[6]["NUM_DOC"], facturas.Rows[6]["NoDocumentoPago"], facturas.Rows[6]["UUIDFactura"] });
            Assert.Equal(0m, facturas.Rows[5]["DiferenciaPago"]);                     // 5 USD at 20 against 100 MXN
            Assert.Contains("SaveResults: InsertBulk: ", error.Message);
            Assert.DoesNotContain(callBack.Responses, r => r.StepCustom == "FINISHED");

            SqlHelper.QueueResult("usp_PAGOSERP_CONCILIAR", Table(new[] { "ERRORMESSAGE" }, new object[] { "Conversion failed" }));
            Assert.Equal("ConciliarPagos: ConciliarPagosByMonths: Conciliar: usp_RPT_CONCILIACION_PAGOSERP: Conversion failed",
                Assert.Throws<Exception>(() => bal.ConciliarPagos("2024-05-02", "2024-05-20", "P", "")).Message);
        }

        [Fact]
        public void ErpReportDefinitions_AreRegisteredWithTheirResources_AndUpdatedOnlyWhileTheChkMay()
        {
            var bal = new CLS_PagoConciliado_BAL();
            int conciliacion = bal.GetOrCreateReportPagosERPConciliados();
            bal.GetOrCreateReportPagosERPNoEmitidos();
            bal.GetOrCreateReportPagosERPEstatusRFC();

            foreach (var c in new[] { ("ReporteConciliacionPagosERP", "scr_PAGOSERP_CONCILIACION", "@FHAINI,@FHAFIN,@ORIGEN,@TIPO,@RFC,@ISRFCorNDP"),
                ("ReportePagosERPNoEmitidos", "scr_PAGOSERP_NOEMITIDOS", "@FHAINI,@FHAFIN,@ORIGEN"), ("ReporteEstatusRFCPagosERP", "scr_PAGOSERP_ESTATUSRFC", "@RFC,@ORIGEN,@TIPO") })
            {
                CLS_ReportInfo report = ReportFixtures.Report(c.Item1);
                Assert.Equal(CLS_ReportInfo.eReportType.QueryBase, report.ReportType);
                Assert.Equal(ReportFixtures.Res(c.Item2), report.SQLStatement);
                Assert.Equal(c.Item3, ReportFixtures.Questions(c.Item1));
            }
            Assert.Equal("PAGOS", CLS_HostRegistry.Find<CLS_ReportQuestionInfo>("ReporteConciliacionPagosERP/@TIPO").DefaultValue);
            var estatus = CLS_HostRegistry.Find<CLS_ReportQuestionInfo>("ReporteEstatusRFCPagosERP/@TIPO");
            Assert.True(estatus.SoloLectura && estatus.DefaultValue == "ESTATUS");

            CLS_ReportInfo kept = ReportFixtures.Report("ReporteConciliacionPagosERP");
            kept.SQLStatement = "SELECT 1";
            Assert.Equal(conciliacion, bal.GetOrCreateReportPagosERPConciliados());
            Assert.Equal(ReportFixtures.Res("scr_PAGOSERP_CONCILIACION"), kept.SQLStatement);
            kept.SQLStatement = "SELECT 1";
            kept.ActualizarPorChk = false;
            Assert.Equal(conciliacion, bal.GetOrCreateReportPagosERPConciliados());
            Assert.Equal("SELECT 1", kept.SQLStatement);
            Assert.Equal(3, CLS_HostRegistry.List<CLS_ReportInfo>().Count);
        }

        [Fact]
        public void ReconciliationQueries_RunTheHostReports_AndCleaningDeletesTheDocuments()
        {
            var bal = new CLS_PagoConciliado_BAL();
            bal.GetOrCreateReportPagosERPConciliados();
            bal.GetOrCreateReportPagosERPNoEmitidos();
            bal.GetOrCreateReportPagosERPEstatusRFC();
            SqlHelper.QueueResult("ReporteConciliacionPagosERP", Table(new[] { "NUM_DOC", "NoDocumentoPago" }, new object[] { "1", "D1" }));
            SqlHelper.QueueResult("ReporteConciliacionPagosERP", Table(new[] { "NUM_DOC", "UUIDFactura" }, new object[] { "1", "F1" }, new object[] { "1", "F2" }));

            DataSet conciliacion = bal.GetConciliacionPagos("2024-01-01", "2024-01-31", "P", "PRO010101AAA", "RFC");
            bal.GetReportPagosERPNoEmitidos("", "", "C");
            bal.GetEstatusPagos("PRO010101AAA", "P");
            bal.GetDetallesEstatusDePago("PRO010101AAA", "P");

            Assert.Equal(2, conciliacion.Tables["Pagos"].Rows[0].GetChildRows("Facturas").Length);
            Assert.Equal(new[]
            {
                "EXEC ReporteConciliacionPagosERP -- @FHAFIN=2024-01-31 23:59:59, @FHAINI=2024-01-01 00:00:01, @IsRFCorNDP=RFC, @ORIGEN=P, @RFC=PRO010101AAA, @TIPO=PAGOS",
                "EXEC ReporteConciliacionPagosERP -- @FHAFIN=2024-01-31 23:59:59, @FHAINI=2024-01-01 00:00:01, @IsRFCorNDP=RFC, @ORIGEN=P, @RFC=PRO010101AAA, @TIPO=FACTURAS",
                "EXEC ReportePagosERPNoEmitidos -- @FHAFIN=, @FHAINI=, @ORIGEN=C",
                "EXEC ReporteEstatusRFCPagosERP -- @ORIGEN=P, @RFC=PRO010101AAA, @TIPO=ESTATUS",
                "EXEC ReporteEstatusRFCPagosERP -- @ORIGEN=P, @RFC=PRO010101AAA, @TIPO=DETALLES",
            }, SqlHelper.Log.Select(e => e.ToString()));

            SqlHelper.ClearLog();
            bal.VerificarPagosNoConciliados("2024-01-01", "2024-01-31", "P");
            string verificar = SqlHelper.Log.Single().CommandText;
            Assert.StartsWith("SELECT DISTINCT DET.NUM_DOC, ERP.NoDocumentoPago PAGOSERP from PagosConciliadosDET DET", verificar);
            Assert.Contains("WHERE DET.ExisteSAT = 0 AND ERP.OrigenComprobante = 'P'  AND CAST(ERP.FechaPago AS DATE) BETWEEN CAST('2024-01-01' AS DATE) AND CAST('2024-01-31' AS DATE)", verificar);
            Assert.Contains("FROM PagosERP ERP" + Environment.NewLine + "LEFT OUTER JOIN PagosConciliadosDET FACTURA ON FACTURA.IdPagoERP = ERP.NUM_DOC", verificar);

            SqlHelper.ClearLog();
            InFolder(TempDir, () => bal.DeleteByNoDocumentoPago("'D1','D2'"));
            bal.DeleteNoDocumentoPago("2024-01-01", "2024-01-31", "P'");
            Assert.Equal("'D1','D2'", File.ReadAllText(Path.Combine(TempDir, "DeletePagos.txt")));
            Assert.Equal("DELETE DET FROM PagosConciliadosDET DET INNER JOIN PagosConciliados ENC ON ENC.NUM_DOC = DET.NUM_DOC WHERE ENC.NoDocumentoPago IN('D1','D2');", SqlHelper.Log[0].CommandText);
            Assert.Equal("DELETE FROM PagosConciliados WHERE NoDocumentoPago IN('D1','D2');", SqlHelper.Log[1].CommandText);
            string limpiar = SqlHelper.Log[2].CommandText;
            Assert.Contains("ERP.OrigenComprobante = 'P'''  AND CAST(ERP.FechaPago AS DATE) BETWEEN CAST('2024-01-01' AS DATE) AND CAST('2024-01-31' AS DATE)", limpiar);
            Assert.Contains("DELETE CONCILIADOS FROM PagosConciliados CONCILIADOS INNER JOIN #PAGOSERP P ON P.PAGOSERP = CONCILIADOS.NoDocumentoPago", limpiar);

            SqlHelper.ClearLog();
            SqlHelper.QueueResult("FROM PagosConciliados ERP WHERE", Table(new[] { "NUM_DOC" }));
            SqlHelper.QueueResult("FROM PagosConciliadosDET DET", Table(new[] { "NUM_DOC" }));
            new CLS_PagoConciliado_DAL().GetConciliacionPagos("2024-01-01", "2024-01-31", "P");
            const string periodo = "WHERE ERP.OrigenComprobante = 'P' AND CAST(ERP.FechaPago AS DATE) BETWEEN CAST('2024-01-01' AS DATE) AND CAST('2024-01-31' AS DATE)";
            Assert.Equal("SELECT ERP.* FROM PagosConciliados ERP " + periodo, SqlHelper.Log[0].CommandText);
            Assert.Equal("SELECT DET.* FROM PagosConciliadosDET DET INNER JOIN PagosConciliados ERP ON ERP.NUM_DOC = DET.NUM_DOC " + periodo, SqlHelper.Log[1].CommandText);

            new CLS_PagoConciliado_DAL().GetStatusProveedorByRFC("PRO'1", 10m);
            string estatus = SqlHelper.Log.Last().CommandText;
            Assert.Contains("WHERE RFC = 'PRO''1' GROUP BY RFC;", estatus);
            Assert.Contains("*  100 AS FLOAT), 2) < 10 THEN 'CORRECTO' ", estatus);
        }
    }
}
