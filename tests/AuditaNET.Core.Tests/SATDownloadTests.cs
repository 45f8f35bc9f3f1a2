using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Xml.Linq;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.MonitorSAT;
using LORVAVEX.PROCNASA.BackgroundTask;
using LORVAVEX.PROCNASA.DataAccess;
using Xunit;

namespace AuditaNET.Core.Tests
{
    /// <summary>Downloading the CFDI files, the daily SAT-vs-database analysis and the monitor's saved state.</summary>
    public class SATDownloadTests : TestBase
    {
        /// <summary>
        /// The same UUIDs name the saved files (UUID + ".xml") and the rows given to
        /// ParallelDownload.
        /// </summary>
        private const string Factura = "5A2B3C4D-1111-4A5B-9C8D-0123456789AB", Pago = "6B3C4D5E-2222-4B6C-8D9E-123456789ABC",
            Exportacion = "7C4D5E6F-3333-4C7D-9E0F-23456789ABCD";

        /// <summary>The SAT portal's file downloads, served on a free loopback port from a folder; records each request's cookie.</summary>
        private sealed class Portal : IDisposable
        {
            private readonly HttpListener listener = new HttpListener();
            private readonly string folder;
            public readonly string Url;
            /// <summary>
            /// Serve runs on thread-pool callbacks, and during ParallelDownload several may run at
            /// once, so the queue has to be concurrent.
            /// </summary>
            public readonly ConcurrentQueue<string> Cookies = new ConcurrentQueue<string>();

            public Portal(string folder)
            {
                this.folder = folder;
                // HttpListener cannot be told to pick a port itself, so a TcpListener on port 0 is
                // asked for a free one. It is released before the HttpListener claims it.
                var probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                Url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
                probe.Stop();
                listener.Prefixes.Add(Url);
                listener.Start();
                listener.BeginGetContext(Serve, null);
            }

            private void Serve(IAsyncResult result)
            {
                HttpListenerContext context;
                // The next accept is posted before this request is served, so parallel downloads
                // are not handled one at a time.
                try { context = listener.EndGetContext(result); listener.BeginGetContext(Serve, null); }
                catch (Exception e) when (e is HttpListenerException || e is ObjectDisposedException || e is InvalidOperationException) { return; }
                // A request without a Cookie header enqueues null.
                Cookies.Enqueue(context.Request.Headers["Cookie"]);
                string file = Path.Combine(folder, context.Request.Url.AbsolutePath.TrimStart('/'));
                // A missing file and an empty file both answer 404 with no body.
                byte[] body = File.Exists(file) ? File.ReadAllBytes(file) : new byte[0];
                context.Response.StatusCode = body.Length > 0 ? 200 : 404;
                context.Response.OutputStream.Write(body, 0, body.Length);
                context.Response.Close();
            }

            /// <summary>
            /// Closing ends the accept chain through the exceptions caught in Serve.
            /// </summary>
            public void Dispose() { listener.Close(); }
        }

        [Fact]
        public void XMLSATHandler_DownloadsEachCFDIAsItsUuidXml()
        {
            var handler = new XMLSATHandler();
            string one = Path.Combine(TempDir, "una"), many = Path.Combine(TempDir, "masiva"), parallel = Path.Combine(TempDir, "paralela");
            using (var portal = new Portal(Data("SATDownload")))
            {
                // downloadXML names the file by the UUID, not by the URL's file name, as the
                // assert on Factura + ".xml" shows.
                Assert.True(handler.downloadXML(Factura, one, portal.Url + "factura.xml", "SATSESSION=uno"));
                Assert.True(handler.masiveDownload("SATSESSION=dos", new List<string> { portal.Url + "pago.xml", portal.Url + "exportacion.xml" },
                    new List<string> { Pago + ".xml", Exportacion + ".xml" }, many));
                // The third row has no XML link, so ParallelDownload skips it and only two files
                // appear in its folder.
                DataTable rows = Table(new[] { "UUID", "XML" }, new object[] { Factura, portal.Url + "factura.xml" },
                    new object[] { Pago, portal.Url + "pago.xml" }, new object[] { Exportacion, "" });
                Assert.True(handler.ParallelDownload(rows, parallel, "SATSESSION=tres"));

                Assert.Equal(File.ReadAllText(Data("SATDownload/factura.xml")), File.ReadAllText(Path.Combine(one, Factura + ".xml")));
                Assert.Equal(new[] { Pago + ".xml", Exportacion + ".xml" }, Directory.GetFiles(many).Select(Path.GetFileName).OrderBy(f => f));
                Assert.Equal(File.ReadAllText(Data("SATDownload/exportacion.xml")), File.ReadAllText(Path.Combine(many, Exportacion + ".xml")));
                Assert.Equal(new[] { Factura + ".xml", Pago + ".xml" }, Directory.GetFiles(parallel).Select(Path.GetFileName).OrderBy(f => f));
                // There are five requests: one for "uno", two for "dos", and two for "tres",
                // because the row with no link sends nothing. They are sorted because parallel
                // requests arrive in any order.
                Assert.Equal(new[] { "SATSESSION=dos", "SATSESSION=dos", "SATSESSION=tres", "SATSESSION=tres", "SATSESSION=uno" }, portal.Cookies.OrderBy(c => c));

                // A file the portal does not have, and inputs the handler refuses.
                Assert.Throws<TimeoutException>(() => handler.downloadXML(Pago, one, portal.Url + "no-existe.xml", "x"));
                // One link against zero file names makes the counts differ. The message is
                // compared word for word.
                Exception e = Assert.Throws<Exception>(() => handler.masiveDownload("x", new List<string> { portal.Url + "pago.xml" }, new List<string>(), many));
                Assert.Equal("XMLSATHandler.masiveDownload: La cantidad de enlaces no noincide con la cantidad de elementos procesados", e.Message);
                e = Assert.Throws<Exception>(() => handler.ParallelDownload(rows, "", "x"));
                Assert.Equal("XMLSATHandler.ParallelDownload: Ruta de descarga no especificada", e.Message);
                // Giving the skipped row a link the portal lacks makes one parallel download fail,
                // and that failure surfaces as the method's exception.
                rows.Rows[2]["XML"] = portal.Url + "no-existe.xml";
                e = Assert.Throws<Exception>(() => handler.ParallelDownload(rows, parallel, "x"));
                Assert.StartsWith("XMLSATHandler.ParallelDownload:", e.Message);
            }
            // The cookie of the user's browser session is read from Windows' wininet, which Mono does not have.
            Assert.Throws<DllNotFoundException>(() => XMLSATHandler.getCookie("https://portalcfdi.facturaelectronica.sat.gob.mx/"));
        }

        #region Daily SAT vs database analysis

        /// <summary>
        /// This column order is the order of the row arrays built in QueueMonth.
        /// </summary>
        private static readonly string[] DiarioColumns = { "NUM_DOC", "Fecha", "TipoComprobante", "Cantidad", "MasQuinientos", "Estatus", "IdSolicitud", "FHA_CAMBIO" };

        /// <summary>Per day of March 2021: SAT emitted/received records (null: no record; "+" suffix: more than 500 in a second;
        /// "*" suffix: updated) and the database's emitted/received counts.</summary>
        private static readonly object[][] March =
        {
            new object[] { 1, "5", "3", 5, 3 },
            new object[] { 3, null, "4", 0, 4 },
            new object[] { 4, "6*", null, 6, 0 },
            new object[] { 5, "500+", "10", 520, 10 },
            new object[] { 6, "10", "500+", 10, 510 },
            new object[] { 7, "600", "700", 0, 0 },
            new object[] { 8, "2500", "0", 0, 0 },
            new object[] { 9, "700", "0", 0, 0 },
            new object[] { 10, "0", "2100", 0, 0 },
            new object[] { 11, "0", "800", 0, 0 },
            new object[] { 12, "10", "5", 8, 5 },
            new object[] { 13, "5", "9", 5, 4 },
        };

        /// <summary>
        /// Queues, in order, the company row, the SAT daily records, and the database's emitted and
        /// received counts per day. The range is the literal SQL fragment after "Fecha&gt;='", so
        /// the query's date bounds are checked by the match. Tipo 0 is emitted and 1 is received.
        /// For example, "500+" becomes Cantidad "500" with MasQuinientos true, and "6*" becomes "6"
        /// with FHA_CAMBIO set.
        /// </summary>
        private static void QueueMonth(string range)
        {
            SqlHelper.QueueResult("[eCompany]", Table(new[] { "RFC", "RazonSocial" }, new object[] { "AAA010101AAA", "Empresa Demo" }));
            var diario = new List<object[]>();
            foreach (object[] day in March)
                for (int tipo = 0; tipo < 2; tipo++)
                {
                    string sat = (string)day[1 + tipo];
                    if (sat != null)
                        diario.Add(new object[] { diario.Count + 1, "2021-03-" + day[0], tipo, sat.TrimEnd('+', '*'), sat.EndsWith("+"), "1", "",
                            sat.EndsWith("*") ? "2021-04-01" : "" });
                }
            // NUM_DOC numbers the records from 1 across both kinds, so day 1 gives records 1 and
            // 2.
            SqlHelper.QueueResult("FROM SAT_CFDI_Diario WHERE Fecha>='" + range, Table(DiarioColumns, diario.ToArray()));
            // Only days with a non-zero database count get a row. A day with no documents has no
            // row at all.
            SqlHelper.QueueResult("AND ltrim(rtrim(RFCEmisorSAT)) =", Table(new[] { "Fecha", "cantidad" },
                March.Where(d => (int)d[3] > 0).Select(d => new object[] { "2021-03-" + d[0], d[3] }).ToArray()));
            SqlHelper.QueueResult("AND ltrim(rtrim(RFCReceptorSAT)) =", Table(new[] { "Fecha", "cantidad" },
                March.Where(d => (int)d[4] > 0).Select(d => new object[] { "2021-03-" + d[0], d[4] }).ToArray()));
        }

        /// <summary>
        /// Single fails if the day is missing or repeated in the result.
        /// </summary>
        private static string Msj(DataSet result, int day)
        {
            return result.Tables[0].Rows.Cast<DataRow>().Single(r => (DateTime)r["Fecha"] == new DateTime(2021, 3, day))["Msj"].ToString();
        }

        [Fact]
        public void GetRelacionCFDI_ComparesEachDayAndRecommends()
        {
            var callBack = new CLS_BackgroundCallBack();
            QueueMonth("2021-03-01' AND Fecha<='2021-03-31'");
            DataSet result = new CLS_SatCfdiDiario_DAL().GetRelacionCFDI(3, 2021, callBack);

            DataTable days = result.Tables[0];
            // Every day of March has a row, not only the twelve with data.
            Assert.Equal(31, days.Rows.Count);
            DataRow first = days.Rows[0];
            // Day 1 has 5+3 = 8 in SAT and 5+3 = 8 in the database, Status 1, month "03", and
            // "OK".
            Assert.Equal(new object[] { new DateTime(2021, 3, 1), 8, 8, 1, "03", "OK" }, first.ItemArray);
            // The detail row is date, SAT emitted and received, database emitted and received, the
            // Msj5 text, and the +500 flag as a short.
            Assert.Equal(new object[] { new DateTime(2021, 3, 1), 5, 3, 5, 3, "", (short)0 }, first.GetChildRows("Detalles").Single().ItemArray);
            var expected = new Dictionary<int, string>
            {
                { 2, "Analizar por Metadatos" }, { 3, "Analizar por Metadatos [E]" }, { 4, "Analizar por Metadatos [R]" },
                { 5, "Metadatos[WS] [E]" }, { 6, "Metadatos[WS] [R]" }, { 7, "Descarga +500" }, { 8, "Descarga por WS [E]" },
                { 9, "Descarga +500 [E]" }, { 10, "Descarga por WS [R]" }, { 11, "Descarga +500 [R]" }, { 12, "Descarga UUID" }, { 31, "Analizar por Metadatos" }
            };
            // The day is appended to both sides so a failing assert names the day.
            foreach (var day in expected) Assert.Equal(day.Value + " @" + day.Key, Msj(result, day.Key) + " @" + day.Key);
            // Day 1 is the only day with Status 1. Day 13 differs only in received (9 against 4)
            // and is still flagged.
            Assert.Equal(1, days.Rows.Cast<DataRow>().Sum(r => (int)r["Status"]));
            // Rows[4] is March 5, whose emitted record carries the "+" flag.
            DataRow masQuinientos = days.Rows[4].GetChildRows("Detalles").Single();
            Assert.Equal("Análisis de Emitidos supero más de 500 comprobantes en un segundo.", masQuinientos["Msj5"]);
            Assert.Equal((short)1, masQuinientos["+500"]);
            // In this query the month is written without a leading zero.
            Assert.Contains("between '2021-3-01' and '2021-3-31'", Sent("RFCEmisorSAT)) = 'AAA010101AAA'")[0].CommandText);
            Assert.Equal(2, callBack.Responses.Count(r => r.StepCustom == "SHOWSPLASH"));

            // The web-service recommendations over the same counts.
            QueueMonth("2021-03-01' AND Fecha<='2021-03-31'");
            // The same callBack is reused, so its SHOWSPLASH count was taken before this call.
            result = new CLS_SatCfdiDiario_DAL().GetRelacionCFDIWS(3, 2021, callBack);
            expected = new Dictionary<int, string>
            {
                { 1, "OK" }, { 2, "Metadatos[WS] [E]" }, { 4, "Metadatos[WS] [R]" }, { 6, "Metadatos[WS] [R]" }, { 7, "Descarga +500" },
                { 12, "Descarga UUID [E]" }, { 13, "Descarga UUID [R]" }
            };
            foreach (var day in expected) Assert.Equal(day.Value + " @" + day.Key, Msj(result, day.Key) + " @" + day.Key);

            // Without the company's data there is no RFC to count by.
            Exception e = Assert.Throws<Exception>(() => new CLS_SatCfdiDiario_DAL().GetRelacionCFDI(3, 2021, callBack));
            Assert.StartsWith("GetRelacionCFDI: Consultar:", e.Message);
        }

        [Fact]
        public void GetRelacionCFDIMultiEmp_AndGetDataOfAYear_CoverEveryDay()
        {
            QueueMonth("2021-01-01' AND Fecha<='2021-12-31'");
            // Month 0 asks for the whole year: 365 days for 2021.
            List<CLS_SatCfdiDiario_DAL.Diario> year = new CLS_SatCfdiDiario_DAL().GetData(0, 2021, new CLS_BackgroundCallBack());
            Assert.Equal(365, year.Count);
            CLS_SatCfdiDiario_DAL.Diario day5 = year.Single(d => d.Fecha == new DateTime(2021, 3, 5));
            // The "+" suffix is stripped from the SAT count: "500+" reads as 500.
            Assert.Equal(new[] { 500, 10, 520, 10 }, new[] { day5.CantidadEmitidosSAT, day5.CantidadRecibidoSAT, day5.CantidadEmitidosBD, day5.CantidadRecibidosBD });
            // Only the emitted record had more than 500 in a second. Both kinds have records that
            // day, hence Ambos.
            Assert.Equal(CLS_SatCfdiDiario_DAL.Diario.TiposComprobante.Emitidos, day5.MasQuinientos);
            Assert.Equal(CLS_SatCfdiDiario_DAL.Diario.TiposComprobante.Ambos, day5.AnalisisExecutado);
            Assert.Contains("between '2021-01-01' and '2021-12-31'", Sent("RFCReceptorSAT)) = 'AAA010101AAA'")[0].CommandText);

            QueueMonth("2020-01-01' AND Fecha<='2021-12-31'");
            DataSet years = new CLS_SatCfdiDiario_DAL().GetRelacionCFDIMultiEmp(2020, 2021, new CLS_BackgroundCallBack());
            // 2020 is a leap year, so 366 + 365 rows are expected. The March data is dated 2021
            // and lands in the second year.
            Assert.Equal(366 + 365, years.Tables[0].Rows.Count);
            Assert.Equal(new DateTime(2020, 1, 1), years.Tables[0].Rows[0]["Fecha"]);
            Assert.Equal("OK", Msj(years, 1));
            Assert.Equal("Descarga UUID", Msj(years, 12));
            // Two queries cover the two-year span: one for emitted counts and one for received
            // counts.
            Assert.Equal(2, Sent("between '2020-01-01' and '2021-12-31'").Length);
        }

        #endregion

        [Fact]
        public void MonitorSAT_SaveToFileAndLoadFromFile_KeepsTheProjectsInEachState()
        {
            var monitor = new MonitorSAT
            {
                Configuracion = new MonitorSATConfiguracion { Frecuencia = 15, DescargasSimultaneas = 2, ImportacionesSimultaneas = 3, ImportacionesPorEmpresa = 1, HorasDeVida = 48 },
                Proyectos = new List<MonitorSATProyecto> { new MonitorSATProyecto(), new MonitorSATProyecto() },
                EnEsperaDescarga = new List<MonitorSATEnEsperaDeDescarga> { new MonitorSATEnEsperaDeDescarga() },
                Descargando = new List<MonitorSATDescargando> { new MonitorSATDescargando() },
                EnEsperaImportacion = new List<MonitorSATEnEsperaDeImportacion> { new MonitorSATEnEsperaDeImportacion(), new MonitorSATEnEsperaDeImportacion() },
                Importando = new List<MonitorSATImportando> { new MonitorSATImportando() }
            };
            string file = Path.Combine(TempDir, "MonitorSAT.xml");

            monitor.SaveToFile(file);

            Assert.Equal("MonitorSAT", XDocument.Load(file).Root.Name.LocalName);
            MonitorSAT loaded = MonitorSAT.LoadFromFile(file);
            // The round trip is checked on the serialized text, so every field must survive saving
            // and loading.
            Assert.Equal(monitor.Serialize(), loaded.Serialize());
            Assert.Equal((15, 2, 3, 1, 48), (loaded.Configuracion.Frecuencia, loaded.Configuracion.DescargasSimultaneas, loaded.Configuracion.ImportacionesSimultaneas, loaded.Configuracion.ImportacionesPorEmpresa, loaded.Configuracion.HorasDeVida));
            Assert.Equal(new[] { 2, 1, 1, 2, 1 }, new[] { loaded.Proyectos.Count, loaded.EnEsperaDescarga.Count, loaded.Descargando.Count, loaded.EnEsperaImportacion.Count, loaded.Importando.Count });

            // A monitor never saved, and a file that is not a monitor.
            MonitorSAT none = monitor;
            Exception error = null;
            Assert.False(MonitorSAT.LoadFromFile(Path.Combine(TempDir, "no-existe.xml"), ref none, ref error));
            Assert.Null(none);
            Assert.IsType<FileNotFoundException>(error);
            // none is already null here. A root other than MonitorSAT is refused and reported as
            // InvalidOperationException.
            Assert.False(MonitorSAT.Deserialize("<Monitor/>", ref none, ref error));
            Assert.IsType<InvalidOperationException>(error);
        }
    }
}
