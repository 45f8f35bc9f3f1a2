using System;
using System.Data;
using System.IO;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;
using Xunit;

namespace AuditaNET.Core.Tests
{
    /// <summary>1.1-1.5: the host's calls on the two plug-in classes, as example/AuditaNETHost makes them.</summary>
    public class InstallTests : TestBase
    {
        public InstallTests()
        {
            // The install creates its working folders under the current directory. Pointing it at
            // TempDir keeps them there for the folder checks at the end of the first test.
            Environment.CurrentDirectory = TempDir;
            // The host database holds the session's company; the ERP configuration book is empty until the install saves it.
            for (int read = 0; read < 20; read++)
                SqlHelper.QueueResult("[eCompany]", Table(new[] { "NUM_DOC", "RFC", "RazonSocial" }, new object[] { 1, "AAA010101AAA", "Empresa SA" }));
            // Order matters here. The first ConfigERP read gets the empty table, so the install
            // saves the configuration. The second read gets the saved row: NUM_DOC 1, every other
            // column NULL.
            SqlHelper.QueueResult("FROM ConfigERP WHERE", new DataTable());
            SqlHelper.QueueResult("FROM ConfigERP WHERE", Table("NUM_DOC TxtPath ErroresPath ExitososPath DiferenciaCantidades FechaEntradaVigor ToleranciaEntregaPendiente FechaInicioValidacion".Split(' '), new object[] { 1 }));
        }

        /// <summary>
        /// Name and icon are checked before the install runs, as the host asks for them first. The
        /// plug-in is handed back so the caller can compare its own book list.
        /// </summary>
        private static CLS_AssemblyStructure Run(CLS_AssemblyStructure plugin, out int result)
        {
            Assert.Equal("AuditaNET", plugin.GetAssemblyName());
            Assert.NotNull(plugin.GetAssemblyIcon());
            result = plugin.ExecuteAssemblyBookStructure();
            return plugin;
        }

        [Fact]
        public void ChkAuditaNET_InstallsBooksMenuProceduresAndCommits()
        {
            // The book list comes from a separate instance, before any install runs.
            var books = new ChkAuditaNET().GetDefaultBookStruct();
            Assert.True(books.Single(b => b.BookInfo.Name == "gMaestraSAT").Template.Fields.Count > 40);

            int result;
            Run(new ChkAuditaNET(), out result);

            // The install answers with the number of books it installed.
            Assert.Equal(books.Count, result);
            Assert.Contains(CLS_HostRegistry.Summary()["CLS_MenuInfo"], n => n.EndsWith("/Importación de xml SAT"));
            Assert.NotEmpty(Sent("RPT_USP_GetReciboAuditaNET"));       // CLS_ReciboSAT_BAL.VerifyDefaultStored
            Assert.NotEmpty(Sent("usp_PAGOSERP_CONCILIAR"));           // CLS_PagosERP_BAL procedures
            Assert.NotEmpty(Sent("IX_gMaestraSAT_AnioMesOrigen"));     // CreaIndicesATablas
            Assert.NotNull(CLS_HostRegistry.Find<CLS_EmailTemplateInfo>("EnvioCorreoArt69B"));
            Assert.True(Directory.Exists(Path.Combine(TempDir, "Importacion xml", "FacturasRecibidas")));
            Assert.True(Directory.Exists(Path.Combine(TempDir, "Procesos Paper", "XMLs Paper")));
            // The demo serial installs no ribbon; the install's transaction is committed.
            Assert.Empty(CLS_HostRegistry.List<CLS_RibbonConfigurationInfo>());
            // The commit must be the last statement sent; nothing may follow it.
            Assert.Equal("COMMIT TRANSACTION", SqlHelper.Log.Last().CommandText);
            Assert.DoesNotContain(SqlHelper.Log, e => e.CommandText == "ROLLBACK TRANSACTION");
        }

        [Fact]
        public void ChkAuditaNET_WithoutConnections_InstallsNothing()
        {
            // With all three connection strings empty, the install does nothing and answers 0.
            CONFIG.SystemConnectionString = CONFIG.CONN_STRING_BOOK = CONFIG.EstuderConnectionString = "";
            int result;
            Run(new ChkAuditaNET(), out result);
            Assert.Equal(0, result);
            Assert.Empty(CLS_HostRegistry.Summary());
        }

        [Fact]
        public void ChkPaper_InstallsBooksTemplatesProceduresAndIndexes()
        {
            int result;
            var plugin = Run(new ChkPaper(), out result);

            Assert.Equal(plugin.GetDefaultBookStruct().Count, result);
            for (int n = 1; n <= 6; n++)
                Assert.NotNull(CLS_HostRegistry.Find<CLS_EmailTemplateInfo>("Plantilla " + n));
            Assert.NotEmpty(Sent("SP_Audi_ReportesPaper"));
            // This RFC comes from the company row queued in the constructor.
            Assert.Contains(Sent("SP_Aud_PaperComparativo02"), e => e.CommandText.Contains("AAA010101AAA"));
            Assert.NotEmpty(Sent("idx_MaestraSAP_PaymentFechaRegistroSAP"));
            Assert.NotNull(CLS_HostRegistry.Find<CLS_SubsetInfo>("Subset-ProveedoresPaper"));
        }
    }
}
