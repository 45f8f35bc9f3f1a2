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

namespace AuditaNET.Core.Tests
{
    /// <summary>Section 12: ERP payments against the SAT payment complements.</summary>
    public class ErpPaymentsTests : TestBase
    {
        private static readonly DateTime Old = new DateTime(2024, 1, 10);

        /// <summary>The ERP configuration as read back: tolerance 1.00, in force from 2018-09-01, templates 4-6 from 4 days on.</summary>
        private static void QueueConfig(int times = 1)
        {
            for (int i = 0; i < times; i++)
            {
                SqlHelper.QueueResult("SELECT TOP 1 * FROM ConfigERP", Table(new[] { "NUM_DOC", "TxtPath", "DiferenciaCantidades", "FechaEntradaVigor" },
                    new object[] { "7", "Pagos ERP", "1.00", "2018-09-01" }));
                SqlHelper.QueueResult("FROM ConfigERP_DET", Table(new[] { "IdPlantilla", "DMinimo", "DMaximo" },
                    new object[] { "1", "0", "0" }, new object[] { "2", "0", "0" }, new object[] { "3", "0", "0" },
                    new object[] { "4", "4", "0" }, new object[] { "5", "4", "0" }, new object[] { "6", "4", "0" }));
            }
        }

        private static void InDir(string dir, Action action)
        {
            string current = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            try { action(); }
            finally { Environment.CurrentDirectory = current; }
        }

        [Fact]
        public void ConfigERP_FillDefaultDatabase_SavesDefaults_MakesFolders_AndLinksSixTemplates()
        {
            var bal = new CLS_ConfigERP_BAL();
            SqlHelper.QueueResult("SELECT TOP 1 * FROM ConfigERP", new DataTable());
            SqlHelper.QueueResult("eCompany", Table(new[] { "RFC", "RazonSocial" }, new object[] { "EMP010101AAA", "Empresa Demo" }));
            SqlHelper.QueueResult("SELECT TOP 1 * FROM ConfigERP", Table(new[] { "NUM_DOC" }, new object[] { "7" }));
            CLS_ConfigERPInfo config = null;
            InDir(TempDir, () => config = bal.FillDefaultDatabase());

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
            Assert.Equal(templates.Select((t, i) => string.Format("INSERT INTO ConfigERP_DET (NUM_DOC, IdPlantilla, DMinimo, DMaximo) VALUES (7, {0}, {1}, 0)", t.Id, i < 3 ? 0 : 4)),
                Sent("INSERT INTO ConfigERP_DET").Select(e => e.CommandText));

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
            InDir(TempDir, () => error = Record.Exception(() => bal.ImportBulkERP(rows)));

            string[] deletes = Sent("DELETE FROM PagosERP").Select(e => e.CommandText).ToArray();
            Assert.Equal(2, deletes.Length);
            Assert.StartsWith("DELETE FROM PagosERP WHERE NoDocumentoPago in ('D0','D1','D2',", deletes[0]);
            Assert.Equal(500, deletes[0].Count(c => c == ',') + 1);
            Assert.Equal("DELETE FROM PagosERP WHERE NoDocumentoPago in ('D500','D501');", deletes[1]);
            Assert.Equal(new[] { "DELETE FROM PagosConciliados_DET;", "DELETE FROM PagosConciliados;" }, Sent("DELETE FROM PagosConciliados").Select(e => e.CommandText));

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
    }
}
