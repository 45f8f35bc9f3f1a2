using System;
using System.Data;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;
using Xunit;

namespace AuditaNET.Core.Tests
{
    /// <summary>The result of an SAT download (its book, amounts, e-mail), the registry of downloaded days and the import log.</summary>
    public class SATResultTests : TestBase
    {
        [Fact]
        public void SaveFomSATProcess_AndUpdateAmounts_WriteTheResultBook()
        {
            CLS_ResultSATProcess_BAL.SaveFomSATProcess(new CLS_SATProcess_Info
            {
                Id = 7, ProcessUser = "ADM", SaveInvoice = true, Complement = "Pagos", Comments = "Sin errores", KeepFiles = true, RetryImportReceived = 2,
                InitialDate = new DateTime(2021, 3, 1), FinalDate = new DateTime(2021, 3, 31)
            });
            CLS_ResultSATProcess_BAL.UpdateAmounts(7);

            string insert = Assert.Single(Sent("INSERT INTO ResultSATProcessENC")).CommandText;
            foreach (string value in new[] { "'ADM'", "'Pagos'", "'Sin errores'", "'" + new DateTime(2021, 3, 31) + "'" }) Assert.Contains(value, insert);
            // The column list is the text inside the first parentheses. Splitting on ", " only
            // works while no quoted value contains a comma followed by a space.
            string[] columns = insert.Substring(insert.IndexOf('(') + 1, insert.IndexOf(')') - insert.IndexOf('(') - 1).Split(new[] { ", " }, StringSplitOptions.None);
            string[] values = insert.Substring(insert.IndexOf("VALUES (") + 8).TrimEnd(')').Split(new[] { ", " }, StringSplitOptions.None);
            Func<string, string> valueOf = c => values[Array.IndexOf(columns, c)];
            // Booleans are written as 1 and 0, and flags left unset (SaveReceived, RetryImport)
            // come out as 0. SessionId takes the process Id, 7.
            Assert.Equal(new[] { "1", "0", "1", "2", "0", "7" }, new[] { "SaveInvoice", "SaveReceived", "KeepFiles", "RetryImportReceived", "RetryImport", "SessionId" }.Select(valueOf));
            // Cookie is never set on the process, so it must be written as NULL rather than an
            // empty string.
            Assert.Equal("NULL", valueOf("Cookie"));

            // Both amount updates go out as one batch, so exactly one statement must match.
            string amounts = Assert.Single(Sent("update ResultSATProcessENC")).CommandText;
            Assert.Contains("update ResultSATProcessENC set AmountFind = (select count(cfdi.SessionId) from SATProcessCFDI cfdi where cfdi.SessionId=7) where SessionId=7;", amounts);
            Assert.Contains("update ResultSATProcessENC set AmountDownload = (select count(cfdi.SessionId) from SATProcessCFDI cfdi where cfdi.SessionId=7 and Downloaded=1) where SessionId=7;", amounts);
        }

        [Fact]
        public void ResultMailTemplateAndSubset_AreRegisteredOnce()
        {
            var bal = new CLS_ResultSATProcess_BAL();
            bal.CreateMailTemplate();
            // The second call must not add a second template.
            bal.CreateMailTemplate();
            CLS_EmailTemplateInfo template = Assert.Single(CLS_HostRegistry.List<CLS_EmailTemplateInfo>());
            Assert.Equal("ResultSATProcessTemplate", template.Name);
            Assert.Equal("notifications@mail.example", template.EmailSender);
            Assert.Equal("Informe de resultados de la descarga", template.Subject);
            Assert.Contains("<b>@RFC - @EMPRESA</b>", template.Body);
            Assert.Contains("@CANC_ISSUED", template.Body);

            // The default subset needs the result book to be registered first; until then it is
            // null.
            Assert.Null(bal.GetOrCreateDefaultSubset()); // the result book is not installed yet
            CLS_BookInfo book = bal.GetBookStructure("AuditaNET").BookInfo;
            // Installing the book by hand: give it a fresh id and register it under its name.
            book.Id = CLS_HostRegistry.NextId();
            CLS_HostRegistry.Add(book.Name, book);
            CLS_SubsetInfo subset = bal.GetOrCreateDefaultSubset();
            // A second call returns the same subset instead of creating a duplicate.
            Assert.Same(subset, bal.GetOrCreateDefaultSubset());
            Assert.Equal(CLS_ResultSATProcess_BAL.SubSetName, Assert.Single(CLS_HostRegistry.List<CLS_SubsetInfo>()).Code);
            Assert.Equal(book.Id, subset.SourceId);
            Assert.True(subset.ReadOnly);
            Assert.Equal(new[] { "&USR &PWD ANBZ &NUM_DOC", "&USR &PWD ANCF &NUM_DOC" }, subset.Processes.Select(p => p.Parameters));
        }

        [Fact]
        public void SendEmail_SendsTheCountsOfTheRequestToTheUser()
        {
            CLS_Email.ClearSentMessages();
            var solicitud = new CLS_SolicitudInfo { IdSolicitud = "4e2b5c1a-77", FechaInicial = new DateTime(2021, 3, 1), FechaFinal = new DateTime(2021, 3, 15) };
            DataTable cfdis = new DataTable();
            foreach (string c in new[] { "Estado", "Descargado", "Importado" }) cfdis.Columns.Add(c, typeof(bool));
            cfdis.Rows.Add(true, true, true);
            cfdis.Rows.Add(true, true, false);
            cfdis.Rows.Add(false, false, false);
            Action queueCompany = () => SqlHelper.QueueResult("[eCompany]", Table(new[] { "RFC", "RazonSocial" }, new object[] { "AAA010101AAA", "Empresa Demo" }));

            var config = new CLS_EstuderConfigurationInfo { SmtpServer = "smtp.empresa.example", SmtpPort = 587, SmtpLogin = "notifications@mail.example", SmtpPass = "x", SmtpSSL = true };
            new CLS_ClientConfiguration().Save(config);
            queueCompany();
            // Nothing is sent while the SMTP login equals the template's sender address. The
            // queued company row may still be waiting, hence the queue is cleared next.
            CLS_ResultSATProcess_BAL.sendEmail("", solicitud, cfdis, false); // the host's default account sends nothing
            SqlHelper.ClearQueue();
            config.SmtpLogin = "descargas@empresa.example";
            new CLS_ClientConfiguration().Save(config);
            // With no company row queued, no mail is sent.
            CLS_ResultSATProcess_BAL.sendEmail("", solicitud, cfdis, false); // no company data: nothing
            queueCompany();
            // A blank or whitespace recipient falls back to the SMTP login, which is why the first
            // message goes to descargas@.
            CLS_ResultSATProcess_BAL.sendEmail(" ", solicitud, cfdis, false);
            queueCompany();
            CLS_ResultSATProcess_BAL.sendEmail("auditor@empresa.example", solicitud, cfdis, false);

            Assert.Equal(2, CLS_Email.SentMessages.Count);
            CLS_Email.CLS_EmailMessage message = CLS_Email.SentMessages[0];
            Assert.Equal(new[] { "descargas@empresa.example" }, message.To);
            Assert.Equal(new[] { "auditor@empresa.example" }, CLS_Email.SentMessages[1].To);
            Assert.Equal("Informe de importación de AuditaNET [ Id Solicitud: 4e2b5c1a-77 ]", message.Subject);
            Assert.Equal("descargas@empresa.example", message.From);
            Assert.Equal("smtp.empresa.example", message.SmtpServer);
            Assert.True(message.IsBodyHtml);
            // Counts come from the three rows. Found 3, cancelled 1 (Estado false), downloaded 2,
            // imported 1. ADM is the user's initials set in TestBase.
            foreach (string part in new[] { "<b>AAA010101AAA - Empresa Demo</b>", "<b>ADM</b>", "Id Solicitud: </FONT><b>4e2b5c1a-77</b>", "<b>2021-03-01</b>",
                "<b>2021-03-15</b>", "Encontrados: </FONT><b>3</b>", "Cancelados: </FONT><b>1</b>", "Descargados: </FONT><b>2</b>", "Importados: </FONT><b>1</b>" })
                Assert.Contains(part, message.Body);
            // Every @ placeholder in the template must have been replaced.
            Assert.DoesNotContain("@", message.Body);
        }

        [Fact]
        public void RegistroComprobantesDescargados_FechaExistsAndSessionResults()
        {
            var dal = new CLS_RegistroComprobantesDescargados_DAL();
            // The key has no space before "and (TipoComprobante", matching the statement text as
            // it is built.
            SqlHelper.QueueResult("(ANIO = 2021) and (MES = 3) and (DIA = 15)and (TipoComprobante = 'Emitidos')", Table(
                new[] { "NUM_DOC", "ANIO", "MES", "DIA", "TOTAL", "DOWNLOADED", "LASTDATE", "SERIEFOLIO", "TipoComprobante" },
                new object[] { 12, 2021, 3, 15, 40, 1, "2021-03-15 18:00:00", "A-101", "Emitidos" }));
            // The type is trimmed before it goes into the query.
            Assert.True(dal.FechaExists(15, 3, 2021, " Emitidos "));
            // No row is queued for day 16, so the answer is false.
            Assert.False(dal.FechaExists(16, 3, 2021, "Recibidos"));
            Assert.Contains("from RegistroDescargadosSAT where (NUM_DOC > 0) and (ANIO = 2021) and (MES = 3) and (DIA = 16)and (TipoComprobante = 'Recibidos')", SqlHelper.Log.Last().CommandText);

            DataTable imported = Table(new[] { "UUID", "Importado" }, new object[] { "5A2B3C4D-1111-4A5B-9C8D-0123456789AB", true });
            SqlHelper.QueueResult("Where SATp.ProcessId = 7", imported);
            Assert.Same(imported, dal.GetImportedResults(7));
            Assert.Contains("left outer join SATProcessCFDI SATpcfdi on SATp.ProcessId = SATpcfdi.SessionId", Sent("Where SATp.ProcessId = 7")[0].CommandText);

            // An empty UUID list adds no IN clause. Dates are written without zero padding, e.g.
            // 2021-3-1.
            dal.GetCancelledResults(new DateTime(2021, 3, 1), new DateTime(2021, 3, 31), "");
            dal.GetCancelledResults(new DateTime(2021, 3, 1), new DateTime(2021, 3, 31), "'5A2B3C4D-1111-4A5B-9C8D-0123456789AB','6B3C4D5E-2222-4B6C-8D9E-123456789ABC'");
            CLS_SqlLogEntry[] cancelled = Sent("CanceladoSAT = 1");
            // The trailing space is part of the statement when no UUID filter follows.
            Assert.EndsWith("from gMaestraSAT Where NUM_DOC>0 and CanceladoSAT = 1 and (dateadd(DD,DATEDIFF(DD,0,FechaFacturacionSAT),0) between '2021-3-1' and '2021-3-31') ", cancelled[0].CommandText);
            Assert.EndsWith("between '2021-3-1' and '2021-3-31') and UUIDSAT in ('5A2B3C4D-1111-4A5B-9C8D-0123456789AB','6B3C4D5E-2222-4B6C-8D9E-123456789ABC')", cancelled[1].CommandText);

            dal.GetReportResults(7);
            Assert.Contains("From SATProcess sp left outer join SATProcessCFDI spc On sp.ProcessId = spc.SessionId Where sp.ProcessId = 7 group by", Sent("RealDownloads")[0].CommandText);
            dal.DisposeTables(7);
            Assert.Equal("Delete from SATProcess Where ProcessId = 7;", SqlHelper.Log.Last().CommandText);
            Assert.All(SqlHelper.Log, e => Assert.Equal(Conn, e.ConnectionString));
        }

        [Fact]
        public void BitacoraSAT_AnalysisAndCleanupOfTheImportLog()
        {
            var dal = new CLS_Bitacora_DAL();
            DataTable found = Table(new[] { "fecha", "EncontradosE", "EncontradosR", "Emitidos", "Recibidos" }, new object[] { "2021-03-01", 5, 3, 5, 2 });
            SqlHelper.QueueResult("from master..spt_values", found);
            Assert.Same(found, dal.GetBitResults("2021", "03"));
            string results = Sent("spt_values")[0].CommandText;
            // The month is parsed as a number, so "03" becomes 3, and a non-numeric month
            // ("marzo") throws.
            Assert.Contains("set @month = 3", results);
            Assert.Contains("set @year = 2021", results);
            Assert.Contains("FROM gBitacoraSAT", results);
            Assert.Throws<Exception>(() => dal.GetBitResults("2021", "marzo"));

            dal.GetMas500("2021", "03");
            Assert.Contains("from gBitacoraSAT", Sent("'Mas500'")[0].CommandText);
            // Here the month stays as given, "03", to match the dd/MM/yyyy text at the start of
            // the message.
            Assert.Contains("left(messagesat,10) like '%/03/2021%'", Sent("'Mas500'")[0].CommandText);
            dal.SpaceUsed();
            Assert.Equal("exec sp_spaceused N'gBitacoraSAT'", SqlHelper.Log.Last().CommandText);

            SqlHelper.QueueScalar("select count(*) from gBitacoraSAT", 1250);
            // The queued count is used up by this call, so the repeat below finds none and fails
            // with a message starting "CountOldRegisters:".
            Assert.Equal(1250, dal.CountOldRegisters(new DateTime(2020, 12, 31)));
            // The time of day is cut off, so every event on 2020-12-31 counts.
            Assert.Equal("select count(*) from gBitacoraSAT where dateadd(DD,datediff(DD,0,FechaDeEventoSAT),0) <= '2020-12-31'", SqlHelper.Log.Last().CommandText);
            Assert.StartsWith("CountOldRegisters:", Assert.Throws<Exception>(() => dal.CountOldRegisters(new DateTime(2020, 12, 31))).Message);
            dal.CleanOldFromDate(new DateTime(2020, 12, 31));
            Assert.Equal("delete from gBitacoraSAT where dateadd(DD,datediff(DD,0,FechaDeEventoSAT),0) <= '2020-12-31'", SqlHelper.Log.Last().CommandText);
            Assert.All(SqlHelper.Log, e => Assert.Equal(Conn, e.ConnectionString));
        }
    }
}
