using System;
using System.Collections.Generic;
using System.Data;
using System.Runtime.InteropServices;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using LORVAVEX.MINETRA.CoreFoundation;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Pagos;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using Xunit;

namespace AuditaNET.Core.Tests
{
    /// <summary>SAT payment complements (pagos 1.0): import, reports, annual summaries and the corrections of ChkPaper.</summary>
    public class PaymentsTests : TestBase
    {
        private const string PagoUuid = "0C9B8A7F-6E5D-4C3B-A291-8F7E6D5C4B3A", DocA = "11111111-2222-4333-8444-555555555555", DocB = "66666666-7777-4888-9999-AAAAAAAAAAAA";

        /// <summary>
        /// This is only called on non-Windows runs, for the temporary folder below.
        /// </summary>
        [DllImport("libc")] private static extern int symlink(string target, string link);

        /// <summary>
        /// Flattens the logged parameters so they can be compared as one dictionary.
        /// </summary>
        private static Dictionary<string, object> Parameters(CLS_SqlLogEntry e) { return e.Parameters.ToDictionary(p => p.Key, p => p.Value); }

        [Fact]
        public void ImportComprobante_PaymentWithTwoDocumentsAndTaxes_ParsedAndSaved()
        {
            var info = new CLS_gMaestraInfo();
            var bitacora = new CLS_BitacoraInfo();
            // The import writes its outcome into this column, and the test expects it to stay
            // DBNull.
            DataRow result = Table(new[] { "Resultado" }).NewRow();

            new CLS_gMaestraSAT_BAL().ImportComprobante(ref info, ref bitacora, new CLS_CompaniaInfo { Rfc = "AAA010101AAA" }, new FileInfo(Data("Payments/pago10.xml")), result);

            Assert.Equal(DBNull.Value, result["Resultado"]);
            // PagoUuid has to match the UUID inside pago10.xml.
            Assert.Equal(new object[] { "pago", "Proveedores", PagoUuid }, new object[] { info.TipoComprobante, info.Origen, info.uuid });
            string sql = Assert.Single(Sent("insert into ComplementosPagosPagoSAT")).CommandText;
            // The payment total 3480.00 equals the two paid amounts, 2320.00 + 1160.00.
            Assert.Contains("'2018-03-09T12:00:00','03','MXN','3480.00','','OP-7788', @IdMaestra", sql);
            Assert.Contains("'1001','" + DocA + "','2320.00','2320.00','0.00','PPD','MXN','1', @IdPago ,'F','1'", sql);
            // The remaining balance is 2000.00 - 1160.00 = 840.00 on partiality 2. DocA's line
            // above reaches 0.00 because 2320.00 - 2320.00 = 0.00.
            Assert.Contains("'1002','" + DocB + "','1160.00','2000.00','840.00','PPD','MXN','2', @IdPago ,'F','1'", sql);
            Assert.Contains("@IdPago,'300.00','480.00');", sql);
            Assert.Contains("insert into ComplementosPagosRetencionSAT", sql);
            Assert.Contains("@IdImpuestoPago,'300.00','ISR');", sql);
            Assert.Contains(" @IdImpuestoPago ,'480.00','IVA','0.160000','Tasa');", sql);
        }

        [Fact]
        public void GetRepSubPagosAnt_ReportByRfcLength()
        {
            var bal = new CLS_ComplementosPagosSATBAL();
            SqlHelper.QueueResult("D.ImpPagadoSAT AS ImpPagado", Table(new[] { "UUIDFactura" }, new object[] { DocA }));

            // A 12-character RFC takes the SP_RPT_PAGOSRECIBIDOSEXCEL_AUDITANET query. A
            // 9-character one takes SP_RPT_PAGOSAUDITANET.
            Assert.Equal(DocA, bal.GetRepSubPagosAnt("2018", "3", "EKU9003173C9", "si", "no").Rows[0]["UUIDFactura"]);
            // Month "x" is not a number, so it turns into NULL. "o'k" checks that quotes are
            // doubled and the flags are upper-cased.
            bal.GetRepSubPagosAnt("2018", "x", "EKU900317", "no", "o'k");

            string[] sql = SqlHelper.Log.Select(e => e.CommandText).ToArray();
            Assert.Contains("LEFT JOIN ComplementosPagosDoctoRelacionadoSAT D", sql[0]);       // SP_RPT_PAGOSRECIBIDOSEXCEL_AUDITANET
            Assert.Contains("= 2018", sql[0]);
            Assert.Contains("NULL IS NULL OR NULL = 0 OR", sql[1]);                              // SP_RPT_PAGOSAUDITANET, month not a number
            Assert.Contains("'NO' IN ('SI', 'S', '1', 'TRUE')", sql[1]);
            Assert.Contains("'O''K' IN", sql[1]);
            Assert.Contains("AS FacturasPagadas", sql[1]);
            // No statement carries parameters. Every value is written into the text as a literal.
            Assert.DoesNotContain("@", string.Concat(sql));
        }

        [Fact]
        public void GetFacturasPagosGeneric_CompanyAndSatTables()
        {
            var bal = new CLS_gMaestraSAT_BAL();
            SqlHelper.QueueResult("from gMaestra MG", Table(new[] { "Folio", "Serie", "IdDocumento", "Mensaje" }, new object[] { "1001", "F", DocA, "" }));

            // Mode 0 with the company field-name classes reads gMaestra and ComplementosPagosPago.
            // Mode 1 with the SAT ones reads the SAT tables.
            DataTable company = bal.GetFacturasPagosGeneric(0, "o'x", new CLS_Pago.FieldNames(), new CLS_DoctoRelacionado.FieldNames(), new CLS_gMaestraInfo.FieldNames());
            bal.GetFacturasPagosGeneric(1, PagoUuid, new CLS_PagoSATFieldsName(), new CLS_DoctoRelacionadoSATFieldsName(), new CLS_gMaestraSATFieldNames());

            Assert.Equal(DocA, company.Rows[0]["IdDocumento"]);
            string[] sql = SqlHelper.Log.Select(e => e.CommandText).ToArray();
            Assert.Contains("left outer join ComplementosPagosPago PP on PP.OperacionId = MG.NUM_DOC", sql[0]);
            Assert.Contains("where MG.uuid ='o''x'", sql[0]);
            Assert.Contains("select DR.FolioSAT as Folio , dr.SerieSAT as Serie , dr.IdDocumentoSAT as IdDocumento,'' as Mensaje  from gMaestraSAT MG", sql[1]);
            Assert.Contains("left outer join ComplementosPagosDoctoRelacionadoSAT DR on DR.OperacionIdSAT = PP.NUM_DOC", sql[1]);
            Assert.Contains("where MG.UUIDSAT ='" + PagoUuid + "'", sql[1]);
        }

        [Fact]
        public void ResumenAnualPagos_ThreeProcedures()
        {
            var bal = new CLS_gMaestraSAT_BAL();
            SqlHelper.QueueResult("usp_RPT_AuditaNet_ResumenAnualPagos2", Table(new[] { "Mes", "Total" }, new object[] { "Marzo", "3480" }));

            bal.GetResumenAnualPagos(2018, "Proveedores", "SI");
            Assert.Equal("3480", bal.GetResumenAnualPagos2(2018, "Proveedores", "SI").Rows[0]["Total"]);
            bal.GetResumenAnualPagosG(2018, "Clientes", "NO");

            Assert.Equal(new[] { "usp_RPT_AuditaNet_ResumenAnualPagos", "usp_RPT_AuditaNet_ResumenAnualPagos2", "usp_RPT_Guardata_ResumenAnualPagos" }, SqlHelper.Log.Select(e => e.CommandText));
            Assert.All(SqlHelper.Log, e => Assert.Equal(CommandType.StoredProcedure, e.CommandType));
            // Only the third call's parameters are checked. @Iniciales is not passed by the
            // caller.
            Assert.Equal(new Dictionary<string, object> { { "@Anio", 2018 }, { "@FechaPago", "NO" }, { "@Iniciales", "ADM" }, { "@Origen", "Clientes" } }, Parameters(SqlHelper.Log[2]));
        }

        [Fact]
        public void ChkPaper_UpdateIdPaymentAndCorregirDocRel()
        {
            new ChkPaper().UpdateIdPayment();
            CLS_SqlLogEntry fix = Assert.Single(SqlHelper.Log);
            Assert.Contains("DELETE D", fix.CommandText);                                       // scr_CorreccionPagosId
            // The range runs from a fixed start to today, both sent as MM/dd/yyyy strings.
            Assert.Equal("12/06/2017", Parameters(fix)["@FHA_ALTA_INIPARAM"]);
            Assert.Equal(DateTime.Today.ToString("MM/dd/yyyy"), Parameters(fix)["@FHA_ALTA_FINPARAM"]);

            // Payment 7 was imported twice: pagos 20 and 21, each with both documents (30, 31 and 32, 33).
            string[] docCols = { "NUM_DOC", "OperacionIdSAT", "IdDocumentoSAT", "ImpPagadoSAT" };
            SqlHelper.QueueResult("DR.ImpPagadoSAT FROM", Table(docCols, new object[] { "30", "20", DocA, "2320.00" }, new object[] { "31", "20", DocB, "1160.00" },
                                                                      new object[] { "32", "21", DocA, "2320.00" }, new object[] { "33", "21", DocB, "1160.00" }));
            SqlHelper.QueueResult("select OperacionIdSAT from", Table(new[] { "OperacionIdSAT" }, new object[] { "7" }));
            // Both pagos point at operation 7 with the same amount, which makes them duplicates.
            SqlHelper.QueueResult("MontoSAT", Table(new[] { "num_doc", "MontoSAT", "OperacionIdSAT" }, new object[] { "20", "3480.00", "7" }, new object[] { "21", "3480.00", "7" }));
            SqlHelper.QueueResult("XmlSAT from gMaestraSAT where NUM_DOC='7'", Table(new[] { "NUM_DOC", "XmlSAT" }, new object[] { "7", File.ReadAllText(Data("Payments/pago10.xml")) }));
            // The code writes the XML to "<StartupPath>\eFactTMP\" (one folder on Windows) and reads it back with DataSet.ReadXml,
            // whose file URI turns '\' into '/': on Linux the test links the folder written to with <StartupPath>/eFactTMP.
            string tmp = Path.Combine(Application.StartupPath, "eFactTMP"), written = Application.StartupPath + "\\eFactTMP\\";
            // On Windows both strings name the same folder, so no link is made. On Linux
            // Path.Combine uses '/', so the backslash path is a different name.
            bool link = written != tmp + "\\";
            try
            {
                Directory.CreateDirectory(tmp);
                // This creates an entry whose name literally contains the backslashes and points
                // it at the real folder. symlink returns 0 on success.
                if (link) Assert.Equal(0, symlink(tmp, written));
                new ChkPaper().CorregirDocRel();
                // The XML written for document 7 must be gone once it has been read back.
                Assert.Empty(Directory.GetFiles(tmp));
            }
            finally { Directory.Delete(tmp, true); if (link) File.Delete(written); }

            string delete = Assert.Single(Sent("DELETE FROM ComplementosPagosDoctoRelacionadoSAT")).CommandText;
            // Pagos 20 and 21 both carry operation 7 and 3480.00 (2320.00 + 1160.00). Documents 30
            // and 31 of the first pago are kept, and only 32 and 33 may be deleted.
            Assert.EndsWith("WHERE PP.OperacionIdSAT IN (7) AND DC.NUM_DOC NOT IN (30,31))", delete);
        }

        [Fact]
        public void PaymentReportDefinitions()
        {
            var bal = new CLS_gMaestraSAT_BAL();
            // Before its books are registered, the method throws and names the missing book.
            Exception missing = Assert.Throws<Exception>(() => bal.GetOrCreateReporteComprobantesConPagoLineal());
            Assert.Contains("[ComplementosPagosDoctoRelacionadoSAT]", missing.Message);

            foreach (string book in new[] { "ComplementosPagosDoctoRelacionadoSAT", "ComplementosPagosPagoSAT" })
                CLS_HostRegistry.Add(book, new CLS_BookInfo { Id = CLS_HostRegistry.NextId(), Name = book, HeaderTableName = book });
            int lineal = bal.GetOrCreateReporteComprobantesConPagoLineal();
            int detallado = bal.GetOrCreateReportReportePagosDetallado();

            CLS_ReportInfo report = CLS_HostRegistry.Find<CLS_ReportInfo>("AuditaNet_ComprobantesConPagoLineal");
            Assert.Equal(lineal, report.Id);
            // The @TABLE placeholder must be replaced by the book's header table.
            Assert.DoesNotContain("@TABLE", report.SQLStatement);
            Assert.Contains("ComplementosPagosDoctoRelacionadoSAT", report.SQLStatement);
            // A second call finds the existing report and returns its id instead of adding
            // another.
            Assert.Equal(lineal, bal.GetOrCreateReporteComprobantesConPagoLineal());
            Assert.Equal(detallado, CLS_HostRegistry.Find<CLS_ReportInfo>("ReportePagosDetallado").Id);
            Assert.Equal("TEXTO", CLS_HostRegistry.Find<CLS_ReportQuestionInfo>("ReportePagosDetallado/@ORIGEN").FieldType);
        }
    }
}
