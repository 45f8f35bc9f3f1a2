using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using ClosedXML.Excel;
using Dalvatix.Services;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Articulo69;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;
using Xunit;

namespace AuditaNET.Core.Tests
{
    /// <summary>Section 9: the SAT article 69 / 69-B black lists, against the dalvatix replacement and local list files.</summary>
    public class Articulo69Tests : TestBase, IDisposable
    {
        private readonly Dictionary<string, object> changedSettings = new Dictionary<string, object>();

        public Articulo69Tests()
        {
            Environment.CurrentDirectory = TempDir;
        }

        void IDisposable.Dispose()
        {
            foreach (var setting in changedSettings) SetSetting(setting.Key, setting.Value);
            Dispose();
        }

        /// <summary>Sets one of AuditaNET's settings (Properties/Settings.cs) for this test.</summary>
        private void Setting(string name, object value)
        {
            if (!changedSettings.ContainsKey(name)) changedSettings[name] = SetSetting(name, null, read: true);
            SetSetting(name, value);
        }

        private static object SetSetting(string name, object value, bool read = false)
        {
            Type type = typeof(CLS_Articulo69DAL).Assembly.GetType("LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Settings");
            object settings = type.GetProperty("Default").GetValue(null);
            PropertyInfo item = type.GetProperty("Item", new[] { typeof(string) });
            if (read) return item.GetValue(settings, new object[] { name });
            item.SetValue(settings, value, new object[] { name });
            return null;
        }

        private static T Field<T>(object owner, string name)
        {
            return (T)owner.GetType().GetField(name, BindingFlags.NonPublic | BindingFlags.Instance).GetValue(owner);
        }

        /// <summary>Queues the database's answer; each column takes the type of its value in the first row.</summary>
        private static void Queue(string contains, string[] columns, params object[][] rows)
        {
            var table = new DataTable();
            for (int i = 0; i < columns.Length; i++)
                table.Columns.Add(columns[i], rows.Length > 0 && rows[0][i] != null ? rows[0][i].GetType() : typeof(string));
            foreach (object[] row in rows) table.Rows.Add(row);
            SqlHelper.QueueResult(contains, table);
        }

        private DalvatixServiceHost StartService()
        {
            var service = new DalvatixServiceHost(Data("Articulo69/Listado_Completo_69.csv"), Data("Articulo69/Listado_Completo_69-B.csv"));
            service.Start();
            Setting("AuditaNETCore_mx_com_dalvatix_www_DalvatixService", service.Url);
            return service;
        }

        private static readonly string[] Staging69 = { "FHA_ALTA", "USUARIO", "RFC", "Nombre", "Tipo", "Persona", "FechaIni", "Monto", "FechaPub", "Eliminado", "Descargado", "FHA_CAMBIO", "FHA_CAMBIO_SAT", "FHA_CAMBIO_DOC" };
        private static readonly string[] Staging69B = { "FHA_ALTA", "USUARIO", "RFC", "Nombre", "Tipo", "Infosatpresunto", "fhasatpresunto", "Infodofpresunto", "fhadofpresunto",
            "fhasatdesvirtuaron", "Infodesvirtuaron", "fhadofdesvirtuaron", "Infodefinitivo", "fhasatdefinitivos", "fhadofdefinitivos", "Infosentenciafavorable",
            "fhasatsentenciafavorable", "Infosentenciafavorable2", "fhadofsentenciafavorable", "Descargado", "Eliminado", "FHA_CAMBIO", "FHA_CAMBIO_SAT", "FHA_CAMBIO_DOC" };
        private const string Heading69 = "RFC,RAZÓN SOCIAL,TIPO PERSONA,SUPUESTO,FECHAS DE PRIMERA PUBLICACION,MONTO,FECHA DE PUBLICACIÓN";

        /// <summary>Points the SAT list settings at files in TempDir: each article 69 list holds its heading and the SAT's
        /// placeholder row only (exigibles one column more), the 69-B lists are the 69-B test list; the catalogue pages
        /// carry the update date. Queues the staging tables' structure and the database's column counts.</summary>
        private void PrepareListDownload()
        {
            string[] lists69 = { "Cancelados", "CondonadosMultas", "CondonadosConcursoMercantil", "CondonadosRecargos", "CondonadosDecreto",
                "RetornoInversiones", "Exigibles", "Firmes", "NoLocalizados", "Sentencias", "Eliminados" };
            string[] tables69 = { "fileCancelados", "fileCondonadosMultas", "fileCondonadosMercantil", "fileCondonadosRecargos", "fileCondonadosDecreto",
                "fileRetornoInversiones", "fileExigibles", "fileFirmes", "fileNoLocalizados", "fileSentencias", "fileEliminados" };
            for (int i = 0; i < lists69.Length; i++)
            {
                string extra = lists69[i] == "Exigibles" ? ",ENTIDAD FEDERATIVA" : "";
                File.WriteAllText(Path.Combine(TempDir, lists69[i] + ".csv"), Heading69 + extra + "\r\nXXXXXXXXXXXX,SIN RFC,F,CANCELADOS,01/01/2015,,\r\n");
                Setting(lists69[i], new Uri(Path.Combine(TempDir, lists69[i] + ".csv")).AbsoluteUri);
                Queue("select top(0) * from " + tables69[i], Staging69);
                SqlHelper.QueueScalar("TABLE_NAME = '" + tables69[i] + "'", 7);
            }
            foreach (string list in new[] { "Definitivos", "Desvirtuados", "Presuntos", "SentenciasFavorables" })
            {
                Setting(list, new Uri(Data("Articulo69/Listado_Completo_69-B.csv")).AbsoluteUri);
                Queue("select top(0) * from file" + list, Staging69B);
            }
            foreach (string page in new[] { "69", "69B" })
            {
                File.WriteAllText(Path.Combine(TempDir, "Lista" + page + ".html"), "<html><body><table><tr>\n<td class=\"auto-style2\" >Información actualizada al "
                    + (page == "69" ? "12" : "15") + " de enero de 2024.</td>\n</tr></table></body></html>");
                Setting("URLCatalogo" + page, new Uri(Path.Combine(TempDir, "vinculo.html")).AbsoluteUri + "?page=Lista" + page + ".html");
            }
        }

        /// <summary>Where the job keeps the lists: its own string, beside the program (here the test host). Under Mono the '\'
        /// are no separators: the folders and files are entries of the host's folder whose names start with this text.</summary>
        private static readonly string ListFolder = System.Windows.Forms.Application.StartupPath + @"\TEMP\Articulo69\";

        private static string[] ListFolderEntries(string startsWith)
        {
            return Directory.GetFileSystemEntries(Path.GetDirectoryName(ListFolder + "x")).Where(e => e.StartsWith(ListFolder + startsWith)).ToArray();
        }

        private static void DeleteListFolder()
        {
            foreach (string entry in ListFolderEntries(""))
                if (Directory.Exists(entry)) Directory.Delete(entry, true); else File.Delete(entry);
        }

        private static string[] RunListDownload(CLS_Articulo69BAL bal)
        {
            var callBack = new LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundCallBack();
            bal.LoadBlacklistIndividual(callBack);
            return callBack.Responses.Select(r => r.StepCustom + ": " + r.MssgGral + r.MssgError).ToArray();
        }

        [Fact]
        public void LoadBlacklistIndividual_DownloadsZipsAndStagesTheLists_UpToTheBulkCopy_ThenMailsTheSummary()
        {
            PrepareListDownload();
            DeleteListFolder();
            try
            {
                // The bulk copy opens its own SqlConnection: no SQL Server here, so let it give up after a second.
                var bal = new CLS_Articulo69BAL { ConnectionString = Conn + ";Connect Timeout=1" };
                string[] steps = RunListDownload(bal);

                Assert.StartsWith("MensajeAlSplash: Revisamos", steps[0]);
                Assert.StartsWith("ErrorEnProceso: CLS_ListanegraBAL.SaveIndividual: Process File Definitivos.csv: regitro: 2", steps.Last());
                Assert.Contains("IF OBJECT_ID(@Nombre, 'U') IS NULL", SqlHelper.Log[0].CommandText);
                Assert.Equal(File.ReadAllText(Data("Articulo69/Listado_Completo_69-B.csv")), File.ReadAllText(ListFolder + @"Files\Presuntos.csv"));
                Assert.Contains("ENTIDAD FEDERATIVA", File.ReadAllText(ListFolder + @"Files\exigibles.csv"));
                Assert.Equal(15, ListFolderEntries(@"Files\").Count(e => e.EndsWith(".csv")));
                string zip = Assert.Single(ListFolderEntries(@"Historial\LN-" + DateTime.Now.ToString("yyyyMMdd")));
                Assert.True(Ionic.Zip.ZipFile.IsZipFile(zip));

                // Each article 69 list: truncated, read, its columns checked; none has a row to stage but the SAT's placeholder.
                Assert.Equal(12, Sent("truncate table file").Length);
                CLS_Articulo69DAL dal = Field<CLS_Articulo69DAL>(bal, "_Articulo69DAO");
                DataTable totals = Field<DataTable>(dal, "Dt_Totales");
                Assert.Equal(11, totals.Rows.Count);
                Assert.All(totals.Rows.Cast<DataRow>(), r => Assert.Equal(0, r["Total"]));
                DataRow exigibles = totals.Select("Estatus = 'fileExigibles'")[0];
                Assert.Equal(new object[] { 7, 8, 1, "ENTIDADFEDERATIVA" }, new[] { exigibles["ColumnasBD"], exigibles["ColumnasDoc"], exigibles["Dif_Columnas"], exigibles["ColumExtras"] });
                Assert.Equal(0, totals.Select("Estatus = 'fileFirmes'")[0]["Dif_Columnas"]);

                // The first 69-B list is staged, then the bulk copy stops the job: nothing is moved into LN69 / LN69b.
                DataTable staged = Field<DataTable>(dal, "dt_lista69b");
                Assert.Equal(new[] { "CCC030303CC2", "DDD040404DD3" }, staged.Rows.Cast<DataRow>().Select(r => r["RFC"]));
                DataRow definitivo = staged.Rows[0];
                Assert.Equal("FACTURADORA ONEIL SA DE CV", definitivo["Nombre"]);
                Assert.Equal("Definitivo", definitivo["Tipo"]);
                Assert.Equal("10/02/2021", definitivo["fhasatpresunto"]);
                Assert.Equal("500-05-2021-1001 de fecha 10 de febrero de 2021", definitivo["Infodofpresunto"]);
                Assert.Equal(DateTime.Today, Convert.ToDateTime(definitivo["FHA_ALTA"]));
                Assert.Equal("15 de enero de 2024", definitivo["FHA_CAMBIO_SAT"]);
                Assert.Equal("15 de enero de 2024", definitivo["FHA_CAMBIO_DOC"]);
                Assert.Equal("12 de enero de 2024", Field<string>(dal, "FechaPublicacionSAT_69"));
                Assert.Empty(Sent("truncate table fileDesvirtuados"));
                Assert.Empty(Sent("INSERT INTO LN69"));

                // 9.4: the summary of the download, mailed to the list administrator; a column difference raises the alert.
                CLS_Email.ClearSentMessages();
                dal.EnviarResultadosDescargas("", null);
                CLS_Email.CLS_EmailMessage mail = Assert.Single(CLS_Email.SentMessages);
                Assert.Equal("Alerta Resumen de Diferencias en lista Negras", mail.Subject);
                Assert.Equal(new[] { "avisos@mail.example" }, mail.To);
                Assert.Contains("Importacion Satisfactoria", mail.Body);
                Assert.Contains("<TD WIDTH=150>Exigibles</TD>", mail.Body);
                Assert.Contains("<TD WIDTH=200>ENTIDADFEDERATIVA</TD>", mail.Body);
                Assert.DoesNotContain("@Row", mail.Body);
                Assert.Equal(11, mail.Body.Split(new[] { "<TR>" }, StringSplitOptions.None).Length - 1);
            }
            finally
            {
                DeleteListFolder();
            }
        }

        [Fact]
        public void LoadBlacklistIndividual_StopsAtA69BListWithoutTheSatTitleLine()
        {
            PrepareListDownload();
            string lines = File.ReadAllText(Data("Articulo69/Listado_Completo_69-B.csv"));
            File.WriteAllText(Path.Combine(TempDir, "SinTitulo.csv"), lines.Substring(lines.IndexOf("No,RFC", StringComparison.Ordinal)));
            Setting("Definitivos", new Uri(Path.Combine(TempDir, "SinTitulo.csv")).AbsoluteUri);
            try
            {
                string[] steps = RunListDownload(new CLS_Articulo69BAL());

                Assert.StartsWith("ErrorEnProceso: CLS_ListanegraBAL.SaveIndividual: Process File Definitivos.csv: regitro: startIndex cannot be larger", steps.Last());
                Assert.Single(Sent("truncate table fileDefinitivos"));
                Assert.Empty(Sent("truncate table fileDesvirtuados"));
                Assert.Throws<Exception>(() => new CLS_Articulo69DAL().EnviarResultadosDescargas("", null));
            }
            finally
            {
                DeleteListFolder();
            }
        }

        [Fact]
        public void GetBoletinados_MatchesTheListWithClientsSuppliersOrBoth_AndGetBoletinadosRFC()
        {
            var lists = new (Func<int, DataTable> Get, Func<string, DataTable> GetRFC, string Table, string List)[]
            {
                (t => new CLS_Articulo69BAL().GetBoletinados(t), r => new CLS_Articulo69BAL().GetBoletinadosRFC(r), "RFCArticulo69", "FROM LN69 AS LN"),
                (t => new CLS_Articulo69B_BAL().GetBoletinados(t), r => new CLS_Articulo69B_BAL().GetBoletinadosRFC(r), "RFCArticulo69B", "FROM LN69b AS LN"),
            };
            foreach (var list in lists)
            {
                foreach (var (tipo, clients, suppliers, where) in new[] { (0, 1, 1, ""), (1, 0, 1, "WHERE ORIGEN='Proveedores'"), (2, 1, 0, "WHERE ORIGEN='Clientes'") })
                {
                    SqlHelper.ClearLog();
                    Assert.Null(list.Get(tipo));
                    string sql = Assert.Single(SqlHelper.Log).CommandText;
                    Assert.StartsWith("TRUNCATE TABLE " + list.Table + Environment.NewLine, sql);
                    Assert.Equal(clients + suppliers, sql.Split(new[] { "INSERT INTO " + list.Table + "(" }, StringSplitOptions.None).Length - 1);
                    Assert.Equal(clients == 1, sql.Contains("1,'', 'Clientes'") && sql.Contains(list.List + " WHERE RFC IN (SELECT RFC FROM ECLIENT WHERE NUM_DOC > 0)"));
                    Assert.Equal(suppliers == 1, sql.Contains("1,'', 'Proveedores'") && sql.Contains(list.List + " WHERE RFC IN (SELECT RFC FROM eSupplier WHERE NUM_DOC > 0)"));
                    Assert.Contains("UPDATE " + list.Table + " SET @NUM_DOC = NUM_DOC= @NUM_DOC + 1 WHERE NUM_DOC IS NULL", sql);
                    Assert.EndsWith("SELECT * FROM " + list.Table + " " + where, sql);
                }
                Queue("TRUNCATE TABLE " + list.Table, new[] { "RFC", "Origen" }, new object[] { "AAA010101AAA", "Clientes" });
                Assert.Equal("AAA010101AAA", list.Get(2).Rows[0]["RFC"]);

                Queue(" on " + list.Table + ".rfc = ln.rfc", new[] { "ID", "RFC" }, new object[] { 4, "AAA010101AAA" });
                Assert.Single(list.GetRFC("'AAA010101AAA', 'O''NEIL'").Rows);
                Assert.Contains("ln.rfc in ('AAA010101AAA','O''NEIL')", SqlHelper.Log.Last().CommandText, StringComparison.OrdinalIgnoreCase);
                Assert.Null(list.GetRFC(""));
                Assert.Contains("ln.rfc in ('')", SqlHelper.Log.Last().CommandText, StringComparison.OrdinalIgnoreCase);
            }
        }

        [Fact]
        public void GetListaRFC_BuildsItsDateOriginAndRfcFilters()
        {
            var bal = new CLS_Articulo69BAL();
            bal.GetListaRFC("2024-01-01", "2024-01-31", "FechaInicial", "Clientes");
            string sql = SqlHelper.Log.Last().CommandText;
            Assert.Contains("SELECT distinct rfc from RFCArticulo69 where num_doc>0  and dateadd(dd, datediff(dd, 0, [FechaInicial]), 0) BETWEEN "
                + "dateadd(dd, datediff(dd, 0, '2024-01-01'), 0) and dateadd(dd, datediff(dd, 0, '2024-01-31'), 0)  and origen ='Clientes'", sql);
            bal.GetListaRFC("", "", "Todos", "Todos");
            Assert.Contains("SELECT distinct rfc from RFCArticulo69 where num_doc>0    " + Environment.NewLine, SqlHelper.Log.Last().CommandText);
            bal.GetListaRFC("", "", "Todos", "Proveedores", "");
            Assert.Contains("where num_doc>0 and rfc in('')    and origen ='Proveedores'", SqlHelper.Log.Last().CommandText);
            bal.GetListaRFC("'AAA010101AAA','BBB020202BB1'");
            Assert.Contains("where num_doc>0 and rfc in ('AAA010101AAA','BBB020202BB1')", SqlHelper.Log.Last().CommandText);
            bal.GetListaRFCById("4,9");
            Assert.Contains("where num_doc > 0 and NUM_DOC in ('4','9')", SqlHelper.Log.Last().CommandText);

            Queue("from RFCArticulo69 A69", new[] { "ID", "RFC" }, new object[] { 4, "AAA010101AAA" });
            Assert.Single(bal.GetListaRFC().Rows);
            Assert.Contains("from Digitalizador_Articulo69 where NUM_DOC > 0 and TipoArticulo = 0", SqlHelper.Log.Last().CommandText);
            bal.GetListaRFC2(JustNew: true);
            Assert.Contains("AND CAST(A69. FHA_ALTA AS DATE)= CAST(GETDATE() AS DATE)", SqlHelper.Log.Last().CommandText);
            Assert.Equal(SqlHelper.Log.Last().CommandText, File.ReadAllText(Path.Combine(TempDir, "RFCUnicos.txt")));

            new CLS_Articulo69B_BAL().GetListaRFC("'CCC030303CC2'");
            sql = SqlHelper.Log.Last().CommandText;
            Assert.Contains("from Digitalizador_Articulo69 where NUM_DOC >0 and TipoArticulo =1", sql);
            Assert.Contains("SELECT distinct rfc from RFCArticulo69B where num_doc>0 and  rfc in ('CCC030303CC2')", sql);
        }

        [Fact]
        public void GetRelatedInvoices_PerListOriginAndRfc()
        {
            Queue("#fact_auditanet", new[] { "RFC", "UUIDSAT" }, new object[] { "AAA010101AAA", "6F1C3A0E-0001-4C1B-9A57-111111111111" });
            Assert.Single(new CLS_Articulo69BAL().GetRelatedInvoices().Rows);
            string sql = SqlHelper.Log.Last().CommandText;
            Assert.Contains("select distinct rfc into #rfcsproveedores from RFCArticulo69 where num_doc>0 and Origen = 'Proveedores' " + Environment.NewLine, sql);
            Assert.Contains("inner join gMaestra GM on r.RFC = GM.RFCEmisor", sql);
            Assert.DoesNotContain("@gMaestra", sql);
            Assert.Equal(sql, File.ReadAllText(Path.Combine(TempDir, "Consulta2.txt")));

            new CLS_Articulo69BAL().GetRelatedInvoicesByRFC("AAA010101AAA");
            Assert.Contains("from RFCArticulo69 where num_doc>0 and Origen = 'Clientes' and rfc = 'AAA010101AAA'", SqlHelper.Log.Last().CommandText);
            new CLS_Articulo69B_BAL().GetRelatedInvoicesByRFC("CCC030303CC2");
            Assert.Contains("from RFCArticulo69B where num_doc>0 and Origen = 'Proveedores' and rfc = 'CCC030303CC2'", SqlHelper.Log.Last().CommandText);

            new CLS_Articulo69BAL().GetRelatedInvoicesCallBack(1, 2);
            Assert.Contains("select distinct rfc into #tmpRFC from RFCArticulo69B where num_doc>0 and Origen = 'Clientes'", SqlHelper.Log.Last().CommandText);
            new CLS_Articulo69B_BAL().GetRelatedInvoicesCallBack(1, 1);
            Assert.Contains("into #tmpRFC from RFCArticulo69B where num_doc>0 and Origen = 'Proveedores'", SqlHelper.Log.Last().CommandText);
        }

        [Fact]
        public void RfcStatusOriginSuppliersClientsAndTodaysCheck()
        {
            new CLS_Articulo69BAL().ValidarEstatusRFC("AAA010101AAA", 2);
            new CLS_Articulo69B_BAL().ValidarEstatusRFC("CCC030303CC2", 1);
            CLS_SqlLogEntry[] procedures = SqlHelper.Log.Where(e => e.CommandType == CommandType.StoredProcedure).ToArray();
            Assert.All(procedures, p => Assert.Equal("usp_rpt_Articulo69_EstatusRFC", p.CommandText));
            Assert.Equal("@ARTICULO=69 @ORIGEN=2 @RFC=AAA010101AAA", string.Join(" ", procedures[0].Parameters.Select(p => p.Key + "=" + p.Value)));
            Assert.Equal("@ARTICULO=69B @ORIGEN=1 @RFC=CCC030303CC2", string.Join(" ", procedures[1].Parameters.Select(p => p.Key + "=" + p.Value)));

            var bal = new CLS_Articulo69BAL();
            Queue("from eSupplier where", new[] { "RFC" }, new object[] { "AAA010101AAA" });
            Assert.Equal("Proveedores", bal.ValidarOrigenRFC("AAA010101AAA"));
            Queue("from eClient where num_doc>0 and rfc='BBB020202BB1'", new[] { "RFC" }, new object[] { "BBB020202BB1" });
            Assert.Equal("Clientes", new CLS_Articulo69B_BAL().ValidarOrigenRFC("BBB020202BB1"));
            Assert.Equal("", bal.ValidarOrigenRFC("ZZZ990909ZZ9"));

            Queue("FROM eSupplier WHERE NUM_DOC > 0", new[] { "NUM_DOC", "RFC", "RazonSocial" }, new object[] { 3, "AAA010101AAA", "Proveedor Uno" });
            Queue("FROM eClient WHERE NUM_DOC > 0", new[] { "NUM_DOC", "RFC", "RazonSocial" }, new object[] { 8, "BBB020202BB1", "Cliente Uno" });
            bal.ConnectionString = "Server=sucursal;Database=Norte";
            DataTable both = bal.GetSuppliersAndClient();
            Assert.Equal(new[] { "AAA010101AAA Proveedores 3", "BBB020202BB1 Clientes 8" }, both.Rows.Cast<DataRow>().Select(r => r["RFC"] + " " + r["Origen"] + " " + r["ID"]));
            Queue("FROM eClient WHERE NUM_DOC > 0", new[] { "NUM_DOC", "RFC", "RazonSocial" }, new object[] { 8, "BBB020202BB1", "Cliente Uno" });
            SqlHelper.ClearLog();
            var balB = new CLS_Articulo69B_BAL { ConnectionString = "Server=sucursal;Database=Sur" };
            Assert.Equal("Clientes", balB.GetSuppliersOrClient("Clientes").Rows.Cast<DataRow>().Single()["Origen"]);
            Assert.Empty(Sent("eSupplier"));
            // Reading the suppliers keeps the branch database for what the same object asks next.
            SqlHelper.ClearLog();
            bal.ValidarOrigenRFC("ZZZ990909ZZ9");
            balB.ValidarOrigenRFC("ZZZ990909ZZ9");
            Assert.Equal(new[] { "Server=sucursal;Database=Norte", "Server=sucursal;Database=Sur" }, SqlHelper.Log.Select(e => e.ConnectionString).Distinct());

            SqlHelper.QueueScalar("from ln69 where", DateTime.Today.AddHours(6));
            SqlHelper.QueueScalar("from ln69b where", DateTime.Today.AddDays(-1));
            Assert.True(bal.isVerifiedToday());
            Assert.False(new CLS_Articulo69B_BAL().isVerifiedToday());
            Assert.False(bal.isVerifiedToday());
            Assert.Equal(default(DateTime), bal.FechaActualizacion());
        }

        [Fact]
        public void RfcRecords_SaveInsertUpdateReadStatusAndDelete()
        {
            var bal = new CLS_Articulo69BAL();
            var info = new CLS_Articulo69Info
                { RFC = "BBB020202BB1", RazonSocial = "SERVICIOS O'HARA SA DE CV", IsArticulo69 = true, Tipo = "FIRMES", EstatusInvestigacion = "", Origen = "Proveedores" };
            int id = bal.Save(info);
            string insert = Assert.Single(Sent("INSERT INTO RFCArticulo69 ")).CommandText;
            Assert.StartsWith("INSERT INTO RFCArticulo69 (NUM_DOC, RFC, RazonSocial, IsArticulo69, Tipo,", insert);
            Assert.Contains("VALUES (" + id + ", 'BBB020202BB1', 'SERVICIOS O''HARA SA DE CV', 1, 'FIRMES',", insert);
            info.Id = 7;
            Assert.Equal(7, bal.Save(info));
            Assert.EndsWith("Origen = 'Proveedores' WHERE NUM_DOC = 7", Assert.Single(Sent("UPDATE RFCArticulo69 SET")).CommandText);
            Assert.Equal(0, bal.Save(null));
            Assert.Equal(0, bal.Insertar(null));

            DataTable rows = bal.CreateDefaultResultTableStructureArticulo69();
            rows.Rows.Add(false, 12L, "AAA010101AAA", "COMERCIALIZADORA DEL NORTE", "NO LOCALIZADOS", false, "Cerrado", "", "M", "2020-03-15", "", "", "", "", "Clientes");
            bal.Insertar(rows.Rows[0]);
            Assert.Contains("'AAA010101AAA', 'COMERCIALIZADORA DEL NORTE', 0, 'NO LOCALIZADOS', 'Cerrado'", SqlHelper.Log.Last().CommandText);
            bal.Update(rows.Rows[0]);
            Assert.EndsWith("WHERE NUM_DOC = 12", SqlHelper.Log.Last().CommandText);

            Queue("num_doc =12)", new[] { "NUM_DOC", "RFC", "RazonSocial", "IsArticulo69", "Tipo", "EstatusInvestigacion", "Message", "Persona", "FechaInicial", "FechaPublicacion", "Origen" },
                new object[] { 12, "AAA010101AAA", "COMERCIALIZADORA DEL NORTE", true, "NO LOCALIZADOS", "Cerrado", null, "M", "2020-03-15", "", "Clientes" });
            var read = bal.GetEntityObject(12);
            Assert.Equal(("AAA010101AAA", true, new DateTime(2020, 3, 15), DateTime.MinValue, "Clientes"), (read.RFC, read.IsArticulo69, read.FechaInicial, read.FechaPublicacion, read.Origen));
            Assert.Null(bal.GetEntityObject(13));

            bal.CambiarEstatusInvestigacion("4, 9", "En revisión");
            Assert.Equal("UPDATE RFCArticulo69 SET EstatusInvestigacion = 'En revisión' WHERE NUM_DOC in ('4','9');", SqlHelper.Log.Last().CommandText);
            var bal69B = new CLS_Articulo69B_BAL();
            bal69B.CambiarEstatusInvestigacion("4, 9", "O'K");
            Assert.Equal("UPDATE RFCArticulo69B SET EstatusInvestigacion = 'O''K' WHERE NUM_DOC in (4,9);", SqlHelper.Log.Last().CommandText);
            int sent = SqlHelper.Log.Count;
            Assert.Throws<Exception>(() => bal69B.CambiarEstatusInvestigacion("4) OR (1=1", "Cerrado"));
            Assert.Equal(sent, SqlHelper.Log.Count);

            bal69B.DeleteByRFC("O'NEIL");
            Assert.Equal("UPDATE RFCArticulo69B SET NUM_DOC = (NUM_DOC * -1) WHERE NUM_DOC >0 and RFC='O''NEIL';", SqlHelper.Log.Last().CommandText);
            Assert.Equal(1, bal.DeleteRFC());
            Assert.Equal("UPDATE A SET A.NUM_DOC = A.NUM_DOC * -1 from RFCArticulo69 A left join eClient c on A.rfc = c.rfc AND(C.NUM_DOC > 0) LEFT JOIN "
                + "eSupplier P ON A.RFC = P.RFC AND (P.NUM_DOC > 0) where(c.rfc is null) AND(P.RFC IS NULL) AND(A.NUM_DOC > 0) ", SqlHelper.Log.Last().CommandText);

            var info69B = new CLS_Articulo69BInfo
                { RFC = "CCC030303CC2", RazonSocial = "FACTURADORA", Tipo = "Definitivo", InfoDefinitivo = "500-05-2021-2002", Origen = "Clientes" };
            bal69B.Save(info69B);
            Assert.Contains("'CCC030303CC2', 'FACTURADORA', 0, 'Definitivo',", Assert.Single(Sent("INSERT INTO RFCArticulo69B ")).CommandText);
            Queue("from RFCArticulo69B where (num_doc >0) and (num_doc =5)", new[] { "NUM_DOC", "RFC", "RazonSocial", "IsArticulo69", "Tipo", "InfoSATPresunto", "InfoDOFPresunto",
                "InfoDesvirtuaron", "InfoDefinitivo", "FechaSATPresunto", "FechaDOFPresunto", "FechaSATDesvirtuaron", "FechaDOFDesvirtuaron", "FechaSATDefinitivo",
                "FechaDOFDefinitivo", "EstatusInvestigacion", "Origen" },
                new object[] { 5, "CCC030303CC2", "FACTURADORA", false, "Definitivo", null, null, null, "500-05-2021-2002", "2021-02-10", null, null, null, "2021-08-05", "", "", "Clientes" });
            var read69B = bal69B.GetEntityObject(5);
            Assert.Equal((5, "500-05-2021-2002", new DateTime(2021, 8, 5), DateTime.MinValue), (read69B.Id, read69B.InfoDefinitivo, read69B.FechaSATDefinitivo, read69B.FechaDOFDefinitivo));
        }

        private static void QueueCompany()
        {
            Queue("FROM [eCompany]", new[] { "RFC", "RazonSocial" }, new object[] { "EDE010101AB1", "EMPRESA DEMO SA DE CV" });
        }

        [Fact]
        public void SendEmailResult_ReadsTheCompanies_AndStopsWhereTheLicenceServiceRefuses()
        {
            File.WriteAllText(Path.Combine(TempDir, "EmpresasAuditaNETConfig.xml"), "<EmpresasAuditaNET><Empresa><Descripcion>Comercializadora Demo</Descripcion>"
                + "<Sucursal><Descripcion>Matriz</Descripcion><Proyecto>3</Proyecto><Division>Norte</Division></Sucursal></Empresa></EmpresasAuditaNET>");
            CLS_Email.ClearSentMessages();
            Exception refused = Assert.Throws<Exception>(() => new CLS_Articulo69BAL().SendEmailResult("0", "1", "1"));
            Assert.Equal("SendEmailResult: No se ha configurado los datos de la compañia.", refused.Message);
            QueueCompany();
            refused = Assert.Throws<Exception>(() => new CLS_Articulo69B_BAL().SendEmailResult("0", "1", "1"));
            Assert.Equal("SendEmailResult: No se ha configurado el correo de salida (F5).", refused.Message);

            new CLS_ClientConfiguration().Save(new CLS_EstuderConfigurationInfo { SmtpLogin = "auditoria@empresa.example", SmtpServer = "smtp.empresa.example" });
            QueueCompany();
            refused = Assert.Throws<Exception>(() => new CLS_Articulo69BAL().SendEmailResult("0", "1", "1"));
            Assert.Equal("SendEmailResult: GetEmpresasAuditaNET: Servicio de licencias: la licencia no es válida.", refused.Message);
            QueueCompany();
            refused = Assert.Throws<Exception>(() => new CLS_Articulo69B_BAL().SendEmailResult("1", "1", "0"));
            Assert.Equal("SendEmailResult: GetEmpresasAuditaNET: Servicio de licencias: la licencia no es válida. ", refused.Message);

            Assert.Empty(CLS_Email.SentMessages);
            Assert.Empty(Sent("#Articulo69"));
            Assert.False(Directory.Exists(Path.Combine(TempDir, "Temp")));
        }

        [Fact]
        public void Articulo69B_ExportarExcel_WritesOneSheetPerTable()
        {
            var data = new DataSet();
            DataTable definitivos = data.Tables.Add("Definitivos");
            definitivos.Columns.Add("RFC");
            definitivos.Columns.Add("RazonSocial");
            definitivos.Rows.Add("AAA010101AAA", "Proveedor Uno");
            data.Tables.Add("Vacia").Columns.Add("RFC");

            MethodInfo export = typeof(CLS_Articulo69B_BAL).GetMethod("ExportarExcel", BindingFlags.NonPublic | BindingFlags.Instance);
            bool written = (bool)export.Invoke(new CLS_Articulo69B_BAL(), new object[] { data, TempDir, "Resultado" });

            Assert.True(written);
            using (var book = new XLWorkbook(new FileStream(Path.Combine(TempDir, "Resultado.xls"), FileMode.Open, FileAccess.Read)))
            {
                Assert.Equal("Definitivos", book.Worksheet(1).Name);
                Assert.Equal("Vacia", book.Worksheet(2).Name);
                Assert.Equal(new[] { "RFC", "AAA010101AAA" }, new[] { book.Worksheet(1).Cell("A1").GetString(), book.Worksheet(1).Cell("A2").GetString() });
                Assert.Equal("Proveedor Uno", book.Worksheet(1).Cell("B2").GetString());
            }
        }

        [Fact]
        public void MailTemplatesAndHtmlTables()
        {
            var bal = new CLS_Articulo69BAL();
            var bal69B = new CLS_Articulo69B_BAL();
            var templates = new CLS_EmailTemplate();
            bal.VerifyMailTemplate();
            bal69B.VerifyMailTemplate();
            Assert.Equal("Resumen Consolidado Lista Negra", templates.GetEmailTemplate("EnvioCorreoArt69").Subject);
            Assert.Contains("verificación del Art. 69B", templates.GetEmailTemplate("EnvioCorreoArt69B").Body);
            CLS_EmailTemplateInfo own = templates.GetEmailTemplate("EnvioCorreoArt69");
            own.Subject = "Resumen propio";
            templates.Save(own);
            bal.VerifyMailTemplate();
            Assert.Equal("Resumen propio", templates.GetEmailTemplate("EnvioCorreoArt69").Subject);

            Assert.Equal(0, bal.GetOrCreateTemplateArticulo69());
            Assert.Null(templates.GetEmailTemplate(CLS_Articulo69BAL.PlantillaArticulo69));
            QueueCompany();
            Assert.True(bal69B.GetOrCreateTemplateArticulo69B() > 0);
            Assert.Equal("notificaciones@correo.example", templates.GetEmailTemplate("Notificacion De Estatus Articulo69B").EmailSender);
            new CLS_ClientConfiguration().Save(new CLS_EstuderConfigurationInfo { SmtpLogin = "auditoria@empresa.example" });
            QueueCompany();
            bal.GetOrCreateTemplateArticulo69();
            CLS_EmailTemplateInfo estatus = templates.GetEmailTemplate(CLS_Articulo69BAL.PlantillaArticulo69);
            Assert.Equal(("auditoria@empresa.example", "Reporte de Estados de RFCs bajo el Articulo 69"), (estatus.EmailSender, estatus.Subject));
            Assert.Contains("Total de RFC: @TOTAL", estatus.Body);

            DataTable rows = bal.CreateDefaultResultTableStructureArticulo69();
            rows.Rows.Add(false, 4L, "AAA010101AAA", "COMERCIALIZADORA DEL NORTE", "NO LOCALIZADOS", true, "En revisión", "Listado", "M", "2020-03-15 0:00:00", "", "", "", "", "Proveedores");
            rows.Rows.Add(false, 9L, "BBB020202BB1", "SERVICIOS O'HARA", "FIRMES", false, "", "", "M", "", "2019-07-20 0:00:00", "", "", "", "Clientes");
            string html = bal.GetPlantillaArticulo69(rows);
            Assert.Contains("<p>  <strong>Total de RFC: 2</strong></p>", html);
            Assert.Contains("<td width='46'>&#10003;</td>", html);
            Assert.Contains("<td width='46'>X</td>", html);
            Assert.Contains("<td width='192'>2020-03-15</td>", html);
            Assert.Contains("<td width='190'>2019-07-20</td>", html);
            Assert.Equal(html.Substring(html.IndexOf("<center>", StringComparison.Ordinal)), bal.GetBodyPlantillaArticulo69(rows));
            Assert.Equal("<p>No se encontraron clientes/proveedores con incidencias.</p>" + Environment.NewLine, bal.GetBodyPlantillaArticulo69(rows.Clone()));

            DataTable rows69B = bal69B.CreateDefaultResultTableStructureArticulo69B();
            DataRow row = rows69B.NewRow();
            row["ID"] = 5L; row["RFC"] = "CCC030303CC2"; row["IsArticulo69"] = true; row["InfoDOFpresunto"] = "500-05-2021-1001"; row["InfoDefinitivo"] = "500-05-2021-2002";
            rows69B.Rows.Add(row);
            html = bal69B.GetPlantillaArticulo69B(rows69B);
            Assert.Contains("Listado de RFC bajo el Articulo 69B", html);
            Assert.Contains("<td width='192'><p>500-05-2021-1001</p></td>", html);
            Assert.Contains("<td width='190'>500-05-2021-2002</td>", html);
        }

        [Fact]
        public void VerificationHistory_SavedReadPerBranch_AndItsTotals()
        {
            var history = new CLS_HistorialVerificacionArticulo69BAL();
            var info = new CLS_HistorialVerificacionArticulo69Info { TotalVericacion = 40, CantidadEncontrados = 2, MontoTotalFacturas = 2320.5, Articulo = "69", Message = "OK", Accion = "Verificar" };
            int id = history.Save(info);
            Assert.Contains("VALUES (" + id + ", ", Assert.Single(Sent("INSERT INTO HistorialVerificacionArticulo69 (NUM_DOC, FechaVerificacion, TotalVericacion,")).CommandText);
            info.Id = id;
            history.Save(info);
            Assert.EndsWith("MontoTotalFacturas = 2320.5, Articulo = '69', Message = 'OK', Accion = 'Verificar' WHERE NUM_DOC = " + id, SqlHelper.Log.Last().CommandText);

            var dal = new CLS_HistorialVerificacionArticulo69DAL();
            int sent = SqlHelper.Log.Count;
            Assert.Null(dal.GetLastHistorial(""));
            Assert.Equal(sent, SqlHelper.Log.Count);
            Queue("where num_doc > 0  and Articulo = '69B' order by FHA_ALTA desc", new[] { "NUM_DOC", "FechaVerificacion", "TotalVericacion", "CantidadEncontrados",
                "CantidadRFCProveedores", "TotalComprobantesProveedores", "MontoTotalProveedores", "CantidadRFCClientes", "TotalComprobantesClientes", "MontoTotalClientes",
                "TotalComprobantes", "MontoTotalFacturas", "Articulo", "Message", "Accion" },
                new object[] { 6, new DateTime(2024, 1, 15), 40, 2, 1, 3, 1160.5, 1, 1, -300.0, 4, 860.5, "69B", "OK", "Verificar" });
            var last = dal.GetLastHistorial("69B");
            Assert.Equal((6, new DateTime(2024, 1, 15), 3, 860.5, "69B"), (last.Id, last.FechaVerificacion, last.TotalComprobantesProveedores, last.MontoTotalFacturas, last.Articulo));
            const string branch = "Server = sucursal; Database = AuditaNETNorte; User Id = u; Password = p;";
            dal.GetHistorialSucursales(branch, "Comercializadora O'Hara", "Norte", "69");
            CLS_SqlLogEntry branchQuery = SqlHelper.Log.Last();
            Assert.Equal(branch, branchQuery.ConnectionString);
            Assert.Contains("'Comercializadora O''Hara' as Empresa,'Norte' as Division" + Environment.NewLine + "from HistorialVerificacionArticulo69", branchQuery.CommandText);
            Assert.Contains("where num_doc > 0 and Articulo='69' order by FHA_ALTA desc", branchQuery.CommandText);
            dal.Delete(6);
            Assert.Equal("UPDATE HistorialVerificacionArticulo69 SET NUM_DOC = (NUM_DOC * -1) WHERE NUM_DOC = 6;", SqlHelper.Log.Last().CommandText);

            // GuardarBitacoraVerificacion is private and nothing calls it; nothing fills its list of own RFCs either.
            var bal = new CLS_Articulo69BAL();
            MethodInfo save = typeof(CLS_Articulo69BAL).GetMethod("GuardarBitacoraVerificacion", BindingFlags.NonPublic | BindingFlags.Instance);
            object[] arguments = { 40, 2, "'AAA010101AAA','BBB020202BB1'", "OK", "Verificar" };
            Assert.IsType<Exception>(Assert.Throws<TargetInvocationException>(() => save.Invoke(bal, arguments)).InnerException);
            typeof(CLS_Articulo69BAL).GetField("dtRFCsInternos", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(bal, Table(new[] { "RFC", "Origen" },
                new object[] { "AAA010101AAA", "Proveedores" }, new object[] { "BBB020202BB1", "Clientes" }, new object[] { "CCC030303CC2", "Proveedores" }));
            Field<DataTable>(bal, "dtFACTURAS").Merge(TypedInvoices(("AAA010101AAA", 1000m, "Proveedores"), ("AAA010101AAA", 160.5m, "Proveedores"),
                ("BBB020202BB1", -300m, "Clientes"), ("CCC030303CC2", 50m, "Proveedores")));
            save.Invoke(bal, arguments);
            Assert.Contains(", 40, 2, 1, 2, 1160.5, 1, 1, -300, 3, 860.5, '69', 'OK', 'Verificar')", SqlHelper.Log.Last().CommandText);
        }

        private static DataTable TypedInvoices(params (string Rfc, decimal Total, string Origen)[] invoices)
        {
            var table = new DataTable();
            table.Columns.Add("RFC");
            table.Columns.Add("UUIDSAT");
            table.Columns.Add("TotalSAT", typeof(decimal));
            table.Columns.Add("Origen");
            foreach (var invoice in invoices) table.Rows.Add(invoice.Rfc, Guid.NewGuid().ToString(), invoice.Total, invoice.Origen);
            return table;
        }

        [Fact]
        public void ValidateRFCProveedor_ListedRfcGetsItsRowAndInvoices_UnlistedIsDeleted()
        {
            using (StartService())
            {
                var bal = new CLS_Articulo69BAL();
                Queue("select num_doc,RFC", new[] { "num_doc", "Tipo" }, new object[] { 4, "FIRMES" }, new object[] { 9, "no localizados" });
                Queue("select top 1 * from RFCArticulo69", new[] { "EstatusInvestigacion" }, new object[] { "En revisión" });
                Queue("from eSupplier where", new[] { "NUM_DOC", "RFC" }, new object[] { 3, "AAA010101AAA" });
                Queue("#tmpRFC", new[] { "NUM_DOC", "RFC", "UUIDSAT", "TotalSAT", "Origen" },
                    new object[] { 11, "AAA010101AAA", "6F1C3A0E-0001-4C1B-9A57-111111111111", 1160m, "Proveedores" });

                bal.ValidateRFCProveedor("AAA010101AAA");

                DataSet result = Field<DataSet>(bal, "dsVALIDATIONS");
                DataRow row = Assert.Single(result.Tables["RFCExternos"].Rows.Cast<DataRow>());
                Assert.Equal(9L, row["ID"]);
                Assert.Equal("COMERCIALIZADORA DEL NORTE, S.A. DE C.V.", row["RazonSocial"]);
                Assert.Equal("NO LOCALIZADOS", row["Tipo"]);
                Assert.Equal("M", row["Persona"]);
                Assert.Equal("2020-03-15 0:00:00", row["FechaInicial"]);
                Assert.Equal(DBNull.Value, row["FechaPublicacion"]);
                Assert.Equal(true, row["IsArticulo69"]);
                Assert.Equal("En revisión", row["EstatusInvestigacion"]);
                Assert.Equal("Proveedores", row["Origen"]);
                Assert.Contains("NO LOCALIZADOS", row["Message"].ToString());
                DataTable invoices = result.Tables["Facturas"];
                Assert.Equal("6F1C3A0E-0001-4C1B-9A57-111111111111", invoices.Rows[0]["UUIDSAT"]);
                Assert.Contains("from RFCArticulo69 where num_doc>0 and Origen in('Proveedores','Clientes')", Assert.Single(Sent("#tmpRFC")).CommandText);
                Assert.Empty(Sent("SET NUM_DOC = (NUM_DOC * -1)"));

                bal.ValidateRFCProveedor("ZZZ990909ZZ9");

                Assert.Contains("WHERE NUM_DOC >0 and RFC='ZZZ990909ZZ9'", Assert.Single(Sent("SET NUM_DOC = (NUM_DOC * -1)")).CommandText);
                Assert.Empty(result.Tables["RFCExternos"].Rows);
                Assert.Empty(result.Tables["Facturas"].Rows);
                Assert.Single(Sent("#tmpRFC"));
            }
        }

        [Fact]
        public void ValidateArticulo69B_MarksListedRfcs_TableAndRow()
        {
            using (StartService())
            {
                DataTable suppliers = Table(new[] { "RFC" }, new object[] { "CCC030303CC2" }, new object[] { "AAA010101AAA" });
                suppliers.Columns.Add("IsArticulo69B", typeof(bool));

                new CLS_Articulo69BAL().ValidateArticulo69B(suppliers);
                Assert.Equal(true, suppliers.Rows[0]["IsArticulo69B"]);
                Assert.Equal(false, suppliers.Rows[1]["IsArticulo69B"]);

                DataRow row = Table(new[] { "RFC", "IsArticulo69B" }, new object[] { "DDD040404DD3", null }).Rows[0];
                new CLS_Articulo69B_BAL().ValidateArticulo69B(row);
                Assert.Equal("True", row["IsArticulo69B"]);
            }
        }
    }
}
