using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using ClosedXML.Excel;
using LORVAVEX.MINETRA.CoreFoundation;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper.Catalogos;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper.Catalogos;
using LORVAVEX.PROCNASA.DataAccess;
using Xunit;
using static AuditaNET.Core.Tests.PaperHost;

namespace AuditaNET.Core.Tests
{
    /// <summary>Section 13: the Paper supplier portal (configuration, MaestraSAP/MaestraB2B staging, workbooks, files and
    /// their bitácora, reports, e-mail bodies, outbox, supplier catalogue, import log, report scripts and schema).</summary>
    public class PaperTests : TestBase
    {
        private const string Uuid1 = "5B1E2C3D-4F50-4A6B-8C7D-9E0F1A2B3C4D";
        private const string Uuid2 = "6C2F3D4E-5061-4B7C-9D8E-0F1A2B3C4D5E";

        /// <summary>A MaestraSAP row as the SAP text import makes it: every column of the book, text values.</summary>
        private static DataRow SapRow(params string[] columnValue)
        {
            var table = new DataTable();
            // Every constant of FielNames except Id names a column.
            foreach (var f in typeof(CLS_Paper_Info.FielNames).GetFields().Where(f => f.Name != "Id"))
                table.Columns.Add((string)f.GetValue(null));
            DataRow row = table.NewRow();
            // Every column starts as "" rather than DBNull, as the text import leaves it. The
            // insert turns an empty number or date into NULL (257).
            foreach (DataColumn c in table.Columns) row[c] = "";
            // Arguments come in (column, value) pairs, so an odd count throws on the last index.
            for (int i = 0; i < columnValue.Length; i += 2) row[columnValue[i]] = columnValue[i + 1];
            return row;
        }

        /// <summary>A table of one row with every column of a book (the constants of its FielNames class): the given columns set, the rest NULL.</summary>
        private static DataTable BookRow(Type fielNames, params object[] columnValue)
        {
            DataTable table = Table(fielNames.GetFields().Select(f => (string)f.GetValue(null)).ToArray());
            DataRow row = table.Rows.Add();
            // Columns that are not given stay DBNull.
            for (int i = 0; i < columnValue.Length; i += 2) row[(string)columnValue[i]] = columnValue[i + 1];
            return table;
        }

        /// <summary>
        /// Fails unless exactly one statement containing the text was sent.
        /// </summary>
        private static string Single(string text) { return Assert.Single(Sent(text)).CommandText; }

        [Fact]
        public void ConfPaper_GetGeneralConfigInfo_DefaultsAndFoldersWhenEmpty_StoredRowOtherwise()
        {
            CLS_ConfPaper_Info conf = null;
            InFolder(TempDir, () => conf = new CLS_ConfPaper_BAL().GetGeneralConfigInfo());

            Assert.Equal(Path.Combine("Procesos Paper", "TXT Paper"), conf.DirectorioSAP);
            Assert.Equal(Path.Combine("Procesos Paper", "Errores Paper B2B"), conf.DirectorioErroresB2B);
            // Six folders are created under Procesos Paper, though the configuration names five of
            // them.
            Assert.Equal(6, Directory.GetDirectories(Path.Combine(TempDir, "Procesos Paper")).Length);
            foreach (string dir in new[] { conf.DirectorioSAP, conf.DirectorioB2B, conf.DirectorioProcesados, conf.DirectorioErrores, conf.DirectorioProcesadosB2B })
                Assert.True(Directory.Exists(Path.Combine(TempDir, dir)), dir);
            Assert.Equal(0m, conf.MargenError);
            // The defaults are only handed back, and nothing is written to the book.
            Assert.Empty(Sent("INSERT")); // the defaults are handed back, not saved

            // Stored text values are parsed into typed properties: "True" becomes true, "15"
            // becomes 15 and "0.25" becomes 0.25m.
            SqlHelper.QueueResult("from Config_Paper", BookRow(typeof(CLS_ConfPaper_Info.FielNames), "NUM_DOC", 4, "DirectorioSAP", "D:\\SAP", "Lunes", "True", "Martes", "False",
                "HoraProgramada", "2024-03-01 06:30:00", "IntervalTask", "15", "MargenError", "0.25"));
            conf = new CLS_ConfPaper_BAL().GetGeneralConfigInfo();
            Assert.Equal(4, conf.Id);
            Assert.Equal("D:\\SAP", conf.DirectorioSAP);
            Assert.True(conf.Lunes);
            Assert.False(conf.Martes);
            Assert.Equal(new DateTime(2024, 3, 1, 6, 30, 0), conf.HoraProgramada);
            Assert.Equal(15, conf.IntervalTask);
            Assert.Equal(0.25m, conf.MargenError);
        }

        [Fact]
        public void ConfPaper_Save_InsertsIntoEmptyBook_UpdatesTheStoredRow_DeleteNegatesItsId()
        {
            var bal = new CLS_ConfPaper_BAL();
            var conf = new CLS_ConfPaper_Info { DirectorioSAP = "C:\\Paper\\TXT", Lunes = true, IntervalTask = 15, HoraProgramada = new DateTime(2024, 3, 1, 6, 30, 0), MargenError = 0.5m };
            // A null configuration answers 0 and sends nothing.
            Assert.Equal(0, bal.Save(null));

            int id = bal.Save(conf);
            var insert = Fields(Single("INSERT INTO Config_Paper"));
            Assert.Equal(id.ToString(), insert["NUM_DOC"]);
            Assert.Equal("'C:\\Paper\\TXT'", insert["DirectorioSAP"]);
            // Booleans go as 1 and 0, and dates as quoted ISO text with a T. Decimals go unquoted:
            // 0.5m is sent as 0.5.
            Assert.Equal("1", insert["Lunes"]);
            Assert.Equal("0", insert["Martes"]);
            Assert.Equal("'2024-03-01T06:30:00'", insert["HoraProgramada"]);
            Assert.Equal("0.5", insert["MargenError"]);

            // These two rows make the book look non-empty, so the second Save updates the stored
            // row instead of inserting.
            SqlHelper.QueueResult("SELECT * FROM Config_Paper WHERE NUM_DOC > 0", Table(new[] { "NUM_DOC" }, new object[] { id }));
            SqlHelper.QueueResult("select top 1 * from Config_Paper", BookRow(typeof(CLS_ConfPaper_Info.FielNames), "NUM_DOC", id));
            conf.Lunes = false;
            Assert.Equal(id, bal.Save(conf));
            var update = Single("UPDATE Config_Paper SET");
            Assert.EndsWith("WHERE NUM_DOC = " + id, update);
            Assert.Equal("0", Fields(update)["Lunes"]);

            Assert.Equal(1, bal.Delete(id));
            // Delete keeps the row but negates NUM_DOC. The reads here filter on NUM_DOC > 0, so
            // they no longer see it.
            Single("UPDATE Config_Paper SET NUM_DOC = (NUM_DOC * -1) WHERE NUM_DOC = " + id);
        }

        [Fact]
        public void MaestraSAP_Staging_InsertUpdateSaveAndEmptyTheTable()
        {
            var bal = new CLS_Paper_BAL();
            DataRow row = SapRow("DocumentCode", "AP", "VendorName", "Proveedor O'Brien", "VendorRFC", "AAA010101AAA", "CfdiUUID", Uuid1,
                "CfdiMontoTotal", "1160.50", "CfdiFechaRegistroSAP", "2024-03-05", "PaymentNumRegistroSAP", "1500000039");

            int id = bal.Insertar(row);
            var insert = Fields(Single("INSERT INTO MaestraSAP"));
            Assert.Equal(id.ToString(), insert["NUM_DOC"]);
            Assert.Equal("'AP'", insert["DocumentCode"]);
            // The apostrophe is doubled inside the quoted value.
            Assert.Equal("'Proveedor O''Brien'", insert["VendorName"]);
            Assert.Equal("'" + Uuid1 + "'", insert["CfdiUUID"]);
            // Numeric text is sent as written, keeping the trailing zero.
            Assert.Equal("1160.50", insert["CfdiMontoTotal"]);
            Assert.Equal("'2024-03-05'", insert["CfdiFechaRegistroSAP"]);
            Assert.Equal("NULL", insert["BatchNumber"]); // an empty number or date is no value
            Assert.Equal("NULL", insert["PaymentFechaRegistroSAP"]);
            // A null row answers 0.
            Assert.Equal(0, bal.Insertar(null));

            row["MotivoCambio"] = "Monto corregido";
            // Update answers the id it was given.
            Assert.Equal(7, bal.Update(row, 7));
            var update = Single("UPDATE MaestraSAP");
            Assert.EndsWith("WHERE NUM_DOC = 7", update);
            Assert.Equal("'Monto corregido'", Fields(update)["MotivoCambio"]);

            // The log is cleared so that Single below counts only what Save sends.
            SqlHelper.ClearLog();
            var info = new CLS_Paper_Info { DocumentCode = "AR", CustomerRFC = "BBB010101BBB", PaymentMontoTotal = 500m, ReceptionDate = DateTime.Today,
                CfdiFechaRegistroSAP = DateTime.Today, PaymentFechaRegistroSAP = DateTime.Today, ProfitCenter = "MX01", InvoiceDocNum = "F-1", MotivoCambio = "" };
            int newId = bal.Save(info);
            Assert.Equal("'BBB010101BBB'", Fields(Single("INSERT INTO MaestraSAP"))["CustomerRFC"]);
            info.Id = newId;
            Assert.Equal(newId, bal.Save(info));
            Assert.EndsWith("WHERE NUM_DOC = " + newId, Single("UPDATE MaestraSAP"));

            Assert.Equal(0, bal.VaciarTemp());
            Single("DELETE FROM MaestraSAP;");
        }

        [Fact]
        public void MaestraSAP_Verifications_AndIntervalQueries()
        {
            var bal = new CLS_Paper_BAL();
            SqlHelper.QueueScalar("isnull(CFDIUUID,'')='" + Uuid1 + "'", 12);
            Assert.Equal(12, bal.VerificarUUID("AP", Uuid1, Uuid2, 1160.50m, 500m));
            // 500m is sent as 500 and 1160.50m as 1160.50. With the UUIDs swapped at 287 nothing
            // matches, and the answer is 0.
            Assert.Contains("CFDIMontoTotal=1160.50 and PaymentMontoTotal=500 and DocumentCode='AP'", Single(Uuid1));
            Assert.Equal(0, bal.VerificarUUID("AP", Uuid2, Uuid1, 1m, 1m));

            SqlHelper.QueueResult("CfdiNumRegistroSAP='5100000001'", Table(new[] { "NUM_DOC" }, new object[] { 3 }, new object[] { 8 }));
            // Both rows 3 and 8 match, and the answer is the last one, 8.
            Assert.Equal(8, bal.VerificarUUID("5100000001", "AP", "1500000039")); // the last record found
            Assert.Equal(0, bal.VerificarUUID("5100000002", "AP", "1500000039"));
            SqlHelper.QueueResult("PaymentNumRegistroSAP='1500000039'", Table(new[] { "NUM_DOC" }, new object[] { 5 }));
            Assert.Equal(5, bal.VerificarDoctoPago39("1500000039"));
            Single("WHERE PaymentNumRegistroSAP='1500000039' and DocumentCode='AP' and num_doc>0");

            SqlHelper.ClearLog();
            DataTable found = Table(new[] { "DocumentCode", "RFC", "CfdiMontoTotal" }, new object[] { "AP", "AAA010101AAA", "-100" });
            SqlHelper.QueueResult("DocumentCode ='AP'", found);
            Assert.Same(found, bal.GetSAPbyIntervalosDocumentCode("2024-03-01", "2024-03-31", "AP"));
            string ap = Single("DocumentCode ='AP'");
            // AR always takes CustomerRFC. Any other code, such as ZR at 304, takes it only when
            // it is not empty, and otherwise falls back to vendorRFC.
            Assert.Contains("case when ((DocumentCode = 'AR')) then CustomerRFC else vendorRFC end as RFC", ap);
            Assert.Contains("CfdiFechaRegistroSAP BETWEEN '2024-03-01' and '2024-03-31'", ap);
            bal.GetSAPbyIntervalosDocumentCode("2024-03-01", "2024-03-31", "ZR");
            Assert.Contains("case when ((DocumentCode = 'ZR')and(isnull(CustomerRFC,'') <> '')) then CustomerRFC else vendorRFC end", Single("DocumentCode ='ZR'"));

            // This is a soft delete of every positive row of the code in the interval, done by
            // negating NUM_DOC.
            Assert.Equal(1, bal.EliminarSAPbyIntervalosDocumentCode("2024-03-01", "2024-03-31", "AR"));
            Assert.Contains("UPDATE MaestraSAP SET NUM_DOC= (NUM_DOC *-1) WHERE  NUM_DOC IN (select NUM_DOC from MaestraSAP where (num_doc >0) AND DocumentCode ='AR'",
                Single("UPDATE MaestraSAP"));
            bal.SearchNumRegistroSAP("5100000001", "CfdiNumRegistroSAP");
            // The column name is bracketed, and DocumentCode is fixed to AP whatever column is
            // searched.
            Assert.Contains("WHERE [CfdiNumRegistroSAP]='5100000001' and DocumentCode='AP'", Single("[CfdiNumRegistroSAP]"));
        }

        [Fact]
        public void ConvertToDataTable_ReadsUpToTheFirstBlankRow_CargarExcelAnswersNothingUnderMono()
        {
            string path = Path.Combine(TempDir, "pagos.xlsx");
            using (var book = new XLWorkbook())
            {
                IXLWorksheet sheet = book.AddWorksheet("Pagos");
                sheet.Cell("A1").Value = "DocumentCode"; sheet.Cell("B1").Value = "CfdiUUID"; sheet.Cell("C1").Value = "CfdiMontoTotal";
                sheet.Cell("A2").Value = "AP"; sheet.Cell("B2").Value = Uuid1; sheet.Cell("C2").Value = 1160.5;
                sheet.Cell("A3").Value = "AR"; sheet.Cell("B3").Value = Uuid2; sheet.Cell("C3").Value = 200;
                // Reading stops at the blank row 4, so A5 never appears.
                sheet.Cell("A5").Value = "ZR"; // after a blank row: not read
                book.SaveAs(path);
            }

            DataTable table = new CLS_Paper_BAL().ConvertToDataTable(path);

            Assert.Equal(new[] { "DocumentCode", "CfdiUUID", "CfdiMontoTotal" }, table.Columns.Cast<DataColumn>().Select(c => c.ColumnName));
            Assert.Equal(2, table.Rows.Count);
            Assert.Equal(Uuid1, table.Rows[0]["CfdiUUID"]);
            // Cells are read as text, so 1160.5 becomes "1160.5".
            Assert.Equal("1160.5", table.Rows[0]["CfdiMontoTotal"]);
            Assert.Equal("AR", table.Rows[1]["DocumentCode"]);
            // A missing file throws a plain Exception; Assert.Throws rejects any derived type.
            Assert.Throws<Exception>(() => new CLS_Paper_BAL().ConvertToDataTable(Path.Combine(TempDir, "no.xlsx")));

            string shown = null;
            // The message box is modal and runs its own message loop, so this timer still ticks
            // while the box is open. It closes every open form and keeps the caption, so
            // CargarExcel can return instead of waiting for a click.
            var closer = new Timer { Interval = 100 };
            closer.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToArray()) { shown = form.Text; form.Close(); }
            };
            closer.Start();
            DataSet data;
            // The timer is stopped even if CargarExcel throws, so it cannot close forms in later
            // tests.
            try { data = new CLS_Paper_BAL().CargarExcel(path); } finally { closer.Stop(); }

            Assert.Null(data);
            Assert.Equal("OleDb is not implemented.", shown); // Mono's OleDbConnection, as the message box's caption
        }

        [Fact]
        public void MoverArchivos_MovesIntoTheDayFolderOfItsType_GuardarBitacoraLogsIt()
        {
            string input = Directory.CreateDirectory(Path.Combine(TempDir, "in")).FullName;
            string output = Path.Combine(TempDir, "out");
            // Day folders are named type_yyyyMMdd, for example SAP_20240305.
            string day = DateTime.Today.ToString("yyyyMMdd");
            File.WriteAllText(Path.Combine(input, "pagos.txt"), "nuevo");
            // A file of the same name already in the day folder is overwritten (366).
            Directory.CreateDirectory(Path.Combine(output, "SAP_" + day));
            File.WriteAllText(Path.Combine(output, "SAP_" + day, "pagos.txt"), "anterior");
            File.WriteAllText(Path.Combine(input, "pago.xml"), "<xml/>");

            new CLS_Paper_BAL().MoverArchivos(output, Path.Combine(input, "pagos.txt"), "SAP");
            new CLS_PaperB2B_BAL().MoverArchivos(output, Path.Combine(input, "pago.xml"), "B2B");
            // The source file is missing, yet the Errores day folder is still created, and it is
            // left empty.
            new CLS_Paper_BAL().MoverArchivos(output, Path.Combine(input, "falta.txt"), "Errores");
            // With an empty output folder, nothing is added under output. The count of three at
            // 370 relies on this.
            new CLS_Paper_BAL().MoverArchivos("", Path.Combine(input, "otro.txt"), "SAP");

            Assert.Equal("nuevo", File.ReadAllText(Path.Combine(output, "SAP_" + day, "pagos.txt")));
            Assert.True(File.Exists(Path.Combine(output, "B2B_" + day, "pago.xml")));
            Assert.Empty(Directory.GetFiles(input));
            Assert.Empty(Directory.GetFiles(Path.Combine(output, "Errores_" + day)));
            Assert.Equal(3, Directory.GetDirectories(output).Length);

            // Only the file name is stored in FileNameSAT, while the full path goes in
            // FullFileNameSAT. User ADMIN and both dates, today at midnight, are filled in.
            new CLS_Paper_BAL().GuardarBitacora("pagos", "/srv/paper/pagos.txt", "SAP", "Importación", "3 registros importados");

            var log = Fields(Single("INSERT INTO gBitacoraSAT"));
            Assert.Equal("'pagos.txt'", log["FileNameSAT"]);
            Assert.Equal("'/srv/paper/pagos.txt'", log["FullFileNameSAT"]);
            Assert.Equal("'SAP'", log["OrigenSAT"]);
            Assert.Equal("'Importación'", log["EventoSAT"]);
            Assert.Equal("'3 registros importados'", log["MessageSAT"]);
            Assert.Equal("'ADMIN'", log["gUsuarioSAT"]);
            Assert.Equal("'" + DateTime.Today.ToString("yyyy-MM-dd") + " 00:00:00'", log["FechaImportacionSAT"]);
            Assert.Equal(log["FechaImportacionSAT"], log["FechaDeEventoSAT"]);
            Assert.Equal("NULL", log["XMLSAT"]);
        }

        [Fact]
        public void MaestraB2B_Staging_InsertSaveVerifyEmptyAndIndexes()
        {
            var bal = new CLS_PaperB2B_BAL();
            DataTable file = BookRow(typeof(CLS_PaperB2B_Info.FielNames), "DocumentCode", "AP", "CfdiUUID", Uuid1, "PaymentUUID", Uuid2, "CfdiMontoTotal", "1160.5",
                "ReceptionDate", "2024-03-05 10:00:00", "Factura", "A-15");
            // Rows read from a file carry no NUM_DOC; the insert assigns it.
            file.Columns.Remove("NUM_DOC");
            DataRow row = file.Rows[0];

            int id = bal.Insertar(row);
            var insert = Fields(Single("INSERT INTO MaestraB2B"));
            Assert.Equal("'" + Uuid2 + "'", insert["PaymentUUID"]);
            Assert.Equal("1160.5", insert["CfdiMontoTotal"]);
            // Date text is re-sent as ISO with a T.
            Assert.Equal("'2024-03-05T10:00:00'", insert["ReceptionDate"]);
            Assert.Equal("NULL", insert["PaymentFechaRegistroSAP"]);
            Assert.Equal("'A-15'", insert["Factura"]);

            var info = bal.GetEntityObject(row);
            info.Id = id;
            info.Factura = "A-16";
            Assert.Equal(id, bal.Save(info));
            Assert.Equal("'A-16'", Fields(Single("UPDATE MaestraB2B"))["Factura"]);

            // Only CfdiUUID Uuid1 with PaymentUUID Uuid2 finds the row; swapped, the answer is 0.
            SqlHelper.QueueResult("isnull(CfdiUUID,'')='" + Uuid1 + "'", Table(new[] { "NUM_DOC" }, new object[] { id }));
            Assert.Equal(id, bal.VerificarUUID(Uuid1, Uuid2));
            Assert.Equal(0, bal.VerificarUUID(Uuid2, Uuid1));
            Assert.Equal(1, bal.VaciarTemp());
            Single("DELETE FROM MaestraB2B;");

            bal.CreateMaestraB2BIndex();
            string index = Single("create index");
            foreach (string field in new[] { "CfdiUUID", "PaymentUUID", "CfdiNumRegistroSAP", "PaymentNumRegistroSAP" })
                Assert.Contains(string.Format("IF NOT EXISTS (SELECT name FROM sysindexes WHERE name = 'idx_MaestraB2B_{0}')", field), index);
        }

        [Fact]
        public void PaperReports_StoredProcedureParameters_AndTheComparativeStatementForEachFilter()
        {
            var bal = new CLS_Paper_BAL();
            DataTable answer = Table(new[] { "UUID" }, new object[] { Uuid1 });
            SqlHelper.QueueResult("SP_Audi_ReportesPaper", answer);
            Assert.Same(answer, bal.ReporteByFechaPaper("CfdiFechaRegistroSAP", "2024-03-01", "2024-03-31", "AAA010101AAA", "", "", "AP"));
            var call = Assert.Single(SqlHelper.Log);
            Assert.Equal(CommandType.StoredProcedure, call.CommandType);
            Assert.Equal(Conn, call.ConnectionString);
            Assert.Contains(new System.Collections.Generic.KeyValuePair<string, object>("@RFCBusqueda", "AAA010101AAA"), call.Parameters);
            Assert.Contains(new System.Collections.Generic.KeyValuePair<string, object>("@Tipo", "AP"), call.Parameters);

            bal.ReportePaper02("2024-03-01", "2024-03-31", "Todos", "AP", "PaymentFechaRegistroSAP", "", "", "1", "10");
            // The RFC filter is quoted, and then the whole value is escaped again.
            // AAA010101AAA,O'B is sent as '''AAA010101AAA,O''B'''. An empty filter stays ''.
            bal.ReportePaper02("2024-03-01", "2024-03-31", "Todos", "AP", "PaymentFechaRegistroSAP", "AAA010101AAA,O'B", "", "", "");
            bal.ReportePaper02("2024-03-01", "2024-03-31", "Todos", "AP", "PaymentFechaRegistroSAP", "", "BBB010101BBB", "", "");
            string[] sent = Sent("exec SP_Aud_PaperComparativo02").Select(e => e.CommandText).ToArray();
            Assert.Equal("exec SP_Aud_PaperComparativo02 '2024-03-01','2024-03-31','Todos','AP','PaymentFechaRegistroSAP','','','1','10'", sent[0]);
            Assert.EndsWith("'PaymentFechaRegistroSAP','''AAA010101AAA,O''B''','','',''", sent[1]);
            Assert.EndsWith("'PaymentFechaRegistroSAP','','''BBB010101BBB''','',''", sent[2]);

            bal.GetTempletePaper("IPaperTemplates");
            Assert.Contains("SELECT NUM_DOC,name,EmailSender,DisplayName,Subject,Body,ProgramSec,IdSec,SendViaWebService FROM IPaperTemplates where NUM_DOC>0", Single("IPaperTemplates"));
        }

        [Fact]
        public void EmailBodies_CarryTheCompanyThePlaceholdersAndEachTemplatesOwnText()
        {
            var bal = new CLS_Paper_BAL();
            var bodies = new[]
            {
                bal.GetEmailBodyPapertemplate01("Papelera del Norte"), bal.GetEmailBodyPapertemplate02("Papelera del Norte"),
                bal.GetEmailBodyPapertemplate03("Papelera del Norte"), bal.GetEmailBodyPapertemplate04("Papelera del Norte"),
                bal.GetEmailBodyPapertemplate05("Papelera del Norte"), bal.GetEmailBodyPapertemplate06("Papelera del Norte"),
            };
            string[] own = { "plazo no mayor a 5 d&iacute;as", "no hemos  recibido su documento", "ha excedido el plazo para la emisi&oacute;n  del documento",
                "<p>@Errores</p>", "T E X T O&nbsp;&nbsp; E D I T A B L E", "suspender servicios o compras con usted" };
            for (int i = 0; i < bodies.Length; i++)
            {
                Assert.StartsWith("<p><strong><u>Papelera del Norte</u></strong> emitió un pago con fecha valor <u><strong>@FechaPago</strong></u> por la cantidad de <u><strong>$ @monto (@letra )</strong></u></p>", bodies[i]);
                Assert.Contains("@tabla", bodies[i]);
                Assert.EndsWith("<p><strong><u>Papelera del Norte</u></strong></p>" + Environment.NewLine, bodies[i]);
                Assert.Contains(own[i], bodies[i]);
                // Only template 04, at index 3, carries @Errores.
                Assert.Equal(i == 3, bodies[i].Contains("@Errores"));
            }
            // All six bodies must differ.
            Assert.Equal(6, bodies.Distinct().Count());

            string contactos = bal.GetEmailBodyPaperContactos();
            Assert.StartsWith("<p>Estimado Comprador</p><p>Por este medio le informamos que el Proveedor <strong>@NombreProveedor</strong> con numero de proveedor <strong>@NumeroProveedor</strong>", contactos);
            Assert.EndsWith("</p><p>Saludos.</p>", contactos);
        }

        [Fact]
        public void OutBox_InsertLoadAndDelete()
        {
            var bal = new CLS_OutBoxPaper_BAL();
            int id = bal.Insert(new CLS_OutBoxPaper_Info { RFCProveedorPaper = "AAA010101AAA", ProveedorPaper = "Proveedor Uno", Remitente = "cxp@papelera.example",
                Destinatario = "ventas@proveedor.example", Asunto = "Solicitud CFDI Complemento de Pago", ContenidoMensaje = "<p>Pago</p>",
                FechaEnvio = new DateTime(2024, 3, 6, 9, 15, 0), EstatusEnvio = true, DoctoPago39 = "1500000039" });

            var insert = Fields(Single("INSERT INTO OutBoxIPaper"));
            Assert.Equal(id.ToString(), insert["NUM_DOC"]);
            // The ProveedorPaper property is written to the Proveedor column.
            Assert.Equal("'Proveedor Uno'", insert["Proveedor"]);
            Assert.Equal("'2024-03-06T09:15:00'", insert["FechaEnvio"]);
            Assert.Equal("1", insert["EstatusEnvio"]);
            // A property left unset is sent as NULL.
            Assert.Equal("NULL", insert["ErrorEnvio"]);

            DataTable box = Table(new[] { "NUM_DOC", "Asunto" }, new object[] { id, "Solicitud" });
            SqlHelper.QueueResult("FROM OutBoxIPaper WHERE NUM_DOC > 0 ORDER BY FechaEnvio DESC", box);
            Assert.Same(box, bal.CargarBandeja());
            Assert.Equal(1, bal.Eliminar(id));
            Single("UPDATE OutBoxIPaper SET NUM_DOC = (NUM_DOC * -1) WHERE NUM_DOC = " + id);
        }

        [Fact]
        public void Proveedores_WorkbookRowInserted_KnownSupplierGivesItsId_UnknownRfcGivesZero()
        {
            var bal = new CLS_PProveedores_BAL();
            DataTable workbook = BookRow(typeof(CLS_PProveedores_Info.FielNames), "Vendor", "100234", "TaxNumber1", "AAA010101AAA", "Name", "Proveedor Uno");
            workbook.Columns.Remove("NUM_DOC");
            bal.Insertar(workbook.Rows[0]);
            var insert = Fields(Single("INSERT INTO PProveedor"));
            Assert.Equal("'100234'", insert["Vendor"]);
            Assert.Equal("'AAA010101AAA'", insert["TaxNumber1"]);

            // Only the AAA010101AAA query gets a row, so ZZZ991231ZZZ answers 0.
            SqlHelper.QueueResult("ISNULL(TaxNumber1,'') = 'AAA010101AAA'", Table(new[] { "NUM_DOC" }, new object[] { 21 }));

            Assert.Equal(21, bal.ValidarProveedor("AAA010101AAA", "Proveedor Uno", "100234"));
            Assert.Equal(0, bal.ValidarProveedor("ZZZ991231ZZZ", "Proveedor Uno", "100234"));

            // All three criteria must match, and RFC and Name are compared through ISNULL.
            Assert.Equal("SELECT NUM_DOC FROM PProveedor WHERE NUM_DOC > 0 AND Vendor = '100234' AND ISNULL(TaxNumber1,'') = 'ZZZ991231ZZZ' AND ISNULL(Name,'') = 'Proveedor Uno'",
                SqlHelper.Log.Last().CommandText);
            bal.TruncateBook();
            Single("TRUNCATE TABLE PProveedor");
        }

        [Fact]
        public void BitacoraPaper_HeaderWithDetailLines_ProcessedFileCheck_AndDetailReads()
        {
            // The bitácora books are installed first, as the host does, before the DAL writes to
            // them.
            Install(new CLS_BitacoraPaper_BAL().GetBookStructure("AuditaNET"));
            var dal = new CLS_BitacoraPaper_DAL();
            var log = new CLS_BitacoraPaper_Info { FileName = "pagos.txt", FechaImportacion = DateTime.Today, UsuarioPaper = "ADMIN", Procesado = true,
                Detalles = new[] { 1, 2 }.Select(n => new CLS_BitacoraPaperDet_Info { Linea = n, Origen = "AP", CfdiUUID = Uuid1, Importado = n == 1, ErrorPaper = n == 1 ? "" : "UUID duplicado" }).ToList() };

            int id = dal.Insert(log);
            Assert.Equal("1", Fields(Single("INSERT INTO BitacoraPaper ("))["Procesado"]);
            var lines = Sent("INSERT INTO BitacoraPaperDET").Select(e => Fields(e.CommandText)).ToArray();
            Assert.Equal(2, lines.Length);
            // Every detail line carries the header's NUM_DOC.
            Assert.All(lines, l => Assert.Equal(id.ToString(), l["NUM_DOC"]));
            Assert.Equal(new[] { "1", "0" }, lines.Select(l => l["Importado"]));
            Assert.Equal("'UUID duplicado'", lines[1]["ErrorPaper"]);

            // ValidarArchivo finds only files marked Procesado=1.
            SqlHelper.QueueScalar("FileName='pagos.txt' and Procesado=1", id);
            Assert.Equal(id, dal.ValidarArchivo("pagos.txt"));
            Assert.Equal(0, dal.ValidarArchivo("otro.txt"));

            dal.CargarBitacora("pagos.txt");
            Assert.Contains("from BitacoraPaper BP left outer join BitacoraPaperDET BD on BP.NUM_DOC=BD.NUM_DOC where filename='pagos.txt' and procesado=1", Single("left outer join"));
            DataTable detail = Table(new[] { "Linea" }, new object[] { 1 });
            SqlHelper.QueueResult("from BitacoraPaperDET BD where BD.NUM_DOC=" + id, detail);
            Assert.Same(detail, dal.CargarDetallesBitacora(id));

            SqlHelper.QueueResult("FROM BitacoraPaper WHERE (NUM_DOC > 0) AND (NUM_DOC = " + id + ")",
                Table(new[] { "NUM_DOC", "FileName", "FechaImportacion", "UsuarioPaper", "Procesado", "ErrorImportacion" }, new object[] { id, "pagos.txt", "2024-03-05", "ADMIN", "True", "" }));
            var read = dal.GetEntityObject(id);
            Assert.Equal("pagos.txt", read.FileName);
            Assert.True(read.Procesado);
            Assert.Equal(new DateTime(2024, 3, 5), read.FechaImportacion);
            // Delete answers the scalar result of the negating update.
            SqlHelper.QueueScalar("UPDATE BitacoraPaper SET NUM_DOC = (NUM_DOC * -1) WHERE NUM_DOC = " + id, 1);
            Assert.Equal(1, dal.Delete(id));
        }

        [Fact]
        public void ReportScripts_IndexSplitFunctionAndSchemaUtilities()
        {
            new CLS_Reports_BAL().getOrCreateReportBitacoraModificaciones();
            new CLS_Reports_BAL().getOrCreateReportBitacoraExclusiones();
            CLS_ReportInfo modificaciones = CLS_HostRegistry.Find<CLS_ReportInfo>("BitacoradeModificacionesInterfaseSAP");
            CLS_ReportInfo exclusiones = CLS_HostRegistry.Find<CLS_ReportInfo>("ReporteBitacoraExclusiones");
            Assert.Contains("FROM Bitacora_UpdateAndExclude_Paper BT2", modificaciones.SQLStatement);
            Assert.Contains("WHERE BT2.PROCESO='MODIFICAR'", modificaciones.SQLStatement);
            Assert.Contains("LEFT OUTER JOIN MaestraSAP MS ON MS.PAYMENTNUMREGISTROSAP = BT2.PAYMENTNUMREGISTROSAP", exclusiones.SQLStatement);
            Assert.Contains("WHERE BT2.PROCESO='EXCLUIR'", exclusiones.SQLStatement);
            foreach (string question in new[] { "@FHAINI", "@FHAFIN", "@CFDINUM", "@PAYMENTNUM", "@FXFECHAS", "@UUID" })
                Assert.Contains(question, modificaciones.SQLStatement);
            Assert.Equal("S", CLS_HostRegistry.Find<CLS_ReportQuestionInfo>("BitacoradeModificacionesInterfaseSAP/@FXFECHAS").DefaultValue);

            var bal = new CLS_Paper_BAL();
            bal.CreateMaestraSAPIndex();
            string index = Single("create index");
            foreach (string field in new[] { "PaymentFechaRegistroSAP", "PaymentNumRegistroSAP", "CfdiFechaRegistroSAP", "CfdiNumRegistroSAP" })
                Assert.Contains(string.Format("create index [idx_MaestraSAP_{0}] ON [dbo].[MaestraSAP] ([{0}])", field), index);
            Assert.Equal(0, bal.Alter_UTILfn_Split());
            Assert.StartsWith("ALTER function [dbo].[UTILfn_Split](@String nvarchar (max),@Delimiter nvarchar (10))", Single("UTILfn_Split"));

            DataTable schemas = Table(new[] { "TABLE_SCHEMA", "TABLE_NAME" }, new object[] { "ventas", "MaestraSAP" });
            SqlHelper.QueueResult("Information_Schema.Tables where TABLE_SCHEMA <>'dbo'", schemas);
            Assert.Same(schemas, bal.getSchemaDistinct());
            bal.Cambiar_A_dbo("ventas", "Maestra]SAP");
            // A "]" inside a bracketed name is doubled: Maestra]SAP becomes [Maestra]]SAP].
            Single("ALTER SCHEMA [dbo] TRANSFER [ventas].[Maestra]]SAP]");
        }
    }
}
