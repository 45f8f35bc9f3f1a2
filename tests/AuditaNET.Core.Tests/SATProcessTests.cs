using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.RegularExpressions;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATProcess;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using Xunit;
using cfdv3_3 = LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3;

namespace AuditaNET.Core.Tests
{
    /// <summary>The SAT download session (SATProcess tables) and the books built from its CFDIs.</summary>
    public class SATProcessTests : TestBase
    {
        private static readonly string[] ProcessColumns = { "ProcessId", "ProcessUser", "InitialDate", "FinalDate", "StartOn", "EndOn", "SaveInvoice",
            "SaveReceived", "Complement", "SearchFinished", "DownloadFinished", "ImportFinished", "ImportFinished2", "AmountFind", "AmountDownload",
            "AmountImport", "Overwrite", "ImportClients", "ImportSuppliers", "ImportEmployes", "ImportProducts", "ImportSuplierProduct",
            "ImportEmployesProduct", "Cookie", "KeepFiles", "RetryImport", "RetryImportReceived" };

        /// <summary>The SATProcess row the database answers for process 7: the given values, the other columns NULL.</summary>
        private static void QueueProcess(bool saveInvoice, int retryImport, bool saveReceived, int retryReceived)
        {
            object[] row = ProcessColumns.Select(c => (object)DBNull.Value).ToArray();
            row[0] = 7; row[6] = saveInvoice; row[7] = saveReceived; row[25] = retryImport; row[26] = retryReceived;
            SqlHelper.QueueResult("from SATProcess where ProcessId=7", Table(ProcessColumns, row));
        }

        [Fact]
        public void InsertProcess_InsertsEveryPropertyButIdAndAnswersTheNewId()
        {
            var process = new CLS_SATProcess_Info
            {
                Id = 99, ProcessUser = "O'Brien", InitialDate = new DateTime(2021, 3, 1), FinalDate = new DateTime(2021, 3, 31, 23, 59, 59),
                SaveInvoice = true, Complement = "Pagos", StartOn = new DateTime(2021, 4, 2, 8, 5, 0), EndOn = new DateTime(2021, 4, 2, 9, 0, 0),
                AmountFind = 12, Overwrite = true, ImportSuppliers = true, KeepFiles = true, RetryImport = 3
            };
            SqlHelper.QueueResult("insert into SATProcess", Table(new[] { "id" }, new object[] { 41 }));

            Assert.Equal(41, CLS_SATProcess_DAL.InsertProcess(process));

            var insert = Assert.Single(Sent("insert into SATProcess"));
            Assert.Equal("insert into SATProcess (ProcessUser,InitialDate,FinalDate,SaveInvoice,SaveReceived,Complement,StartOn,EndOn,SearchFinished," +
                "DownloadFinished,ImportFinished,AmountFind,AmountDownload,AmountImport,Overwrite,ImportClients,ImportSuppliers,ImportProducts,ImportEmployes," +
                "ImportSuplierProduct,ImportEmployesProduct,Cookie,Comments,ImportFinished2,KeepFiles,RetryImport,RetryImportReceived) values " +
                "('O''Brien','2021-03-01 0:00:00','2021-03-31 23:59:59',1,0,'Pagos','2021-04-02 8:05:00','2021-04-02 9:00:00',0,0,0,12,0,0,1,0,1,0,0,0,0,'','',0,1,3,0);" +
                "select @@identity;", insert.CommandText);
            Assert.Equal(Conn, insert.ConnectionString);

            // No identity answered (the insert failed): 0.
            Assert.Equal(0, CLS_SATProcess_DAL.InsertProcess(process));
        }

        [Fact]
        public void ProcessChecks_AnswerFromTheQueuedRowsAndCounts()
        {
            QueueProcess(true, 1, false, 0);
            Assert.True(CLS_SATProcess_DAL.CanRetryProcess(7));
            QueueProcess(true, 0, false, 2);
            Assert.False(CLS_SATProcess_DAL.CanRetryProcess(7));
            QueueProcess(false, 0, true, 2);
            Assert.True(CLS_SATProcess_DAL.CanRetryProcess(7));
            QueueProcess(true, 0, true, 0);
            Assert.False(CLS_SATProcess_DAL.CanRetryProcess(7));

            var checks = new Dictionary<string, Func<int, bool>>
            {
                { "SearchFinished=1 AND DownloadFinished=1 AND ImportFinished=1", CLS_SATProcess_DAL.CanLaunchResult },
                { "ProcessId=7 AND DownloadFinished=1;", CLS_SATProcess_DAL.IsDownloadFinished },
                { "ProcessId=7 AND ImportFinished=1;", CLS_SATProcess_DAL.IsImportFinished },
                { "ProcessId=7 AND ImportFinished2=1;", CLS_SATProcess_DAL.IsImportReceivedFinished },
            };
            foreach (var check in checks)
            {
                SqlHelper.QueueScalar(check.Key, 1);
                Assert.True(check.Value(7), check.Key);
                SqlHelper.QueueScalar(check.Key, 0);
                Assert.False(check.Value(7), check.Key);
                Assert.False(check.Value(7), check.Key); // no answer from the database
                Assert.Equal(3, Sent(check.Key).Length);
            }
        }

        [Fact]
        public void ProcessUpdates_SendTheirStatementsAndReadTheAnswers()
        {
            SqlHelper.QueueResult("set Cookie = 'ASP.NET_SessionId=a''b'", Table(new[] { "Comments" }, new object[] { "Búsqueda previa" }));
            Assert.Equal("Búsqueda previa", CLS_SATProcess_DAL.SetCookieToProcces(7, "ASP.NET_SessionId=a'b"));
            Assert.Equal(string.Empty, CLS_SATProcess_DAL.SetCookieToProcces(7, "x")); // the CATCH branch answers no Comments column

            SqlHelper.QueueScalar("set SearchFinished = 1", 1);
            Assert.True(CLS_SATProcess_DAL.SetFinishSearchToProcces(7, new string('c', 120)));
            Assert.Contains("set SearchFinished = 1, Comments='" + new string('c', 97) + "...' where ProcessId = 7", Sent("SearchFinished = 1")[0].CommandText);

            SqlHelper.QueueScalar("EndOn = '2021-04-02 09:30:00'", 1);
            Assert.True(CLS_SATProcess_DAL.SetEndTimeToProcces(7, new DateTime(2021, 4, 2, 9, 30, 0)));
            string end = Sent("EndOn =")[0].CommandText;
            Assert.Contains("SATProcess.AmountFind=(select count(p.SessionId) from SATProcessCFDI p where p.SessionId=7),", end);
            Assert.Contains("SATProcess.AmountDownload=(select count(p.SessionId) from SATProcessCFDI p where p.SessionId=7 and p.Downloaded=1),", end);
            Assert.Contains("SATProcess.AmountImport=(select count(p.SessionId) from SATProcessCFDI p where p.SessionId=7 and p.Imported=1)", end);
            Assert.Contains("where SATProcess.ProcessId = 7;", end);
            Assert.False(CLS_SATProcess_DAL.AddMssgToProcess(7, "sin respuesta")); // ExecuteScalar answers null

            SqlHelper.QueueResult("select comments from SATProcess where ProcessId=7", Table(new[] { "comments" }, new object[] { "Importación terminada" }));
            Assert.Equal("Importación terminada", CLS_SATProcess_DAL.GetCommentsProcess(7));
            Assert.Equal(string.Empty, CLS_SATProcess_DAL.GetCommentsProcess(7));

            Assert.True(CLS_SATProcess_DAL.SetCFDIStatus(7, "5A2B3C4D-1111-4A5B-9C8D-0123456789AB", "OK"));
            Assert.Contains("update SATProcessCFDI set URL = 'Descargado:OK' where SessionId = 7 and Downloaded <> 1 and UUID = '5A2B3C4D-1111-4A5B-9C8D-0123456789AB'",
                Sent("Descargado:")[0].CommandText);

            CLS_SATProcess_DAL.SetStatusImport(0, 7, true);
            CLS_SATProcess_DAL.SetStatusImport(1, 7, false);
            Assert.Contains("update SATProcess set ImportFinished = 1, Comments=''    where ProcessId = 7;", Sent("ImportFinished = 1")[0].CommandText);
            Assert.Contains("update SATProcess set ImportFinished2 = 0, Comments=''    where ProcessId = 7;", Sent("ImportFinished2 = 0")[0].CommandText);
        }

        #region BuildDataSATBooks

        private static readonly string[] BookKeys = { "gMaestraSat", "gComprobanteSATENC", "gComprobanteSATDET", "Aud_ImpuestoProducto",
            "Aud_ImpuestosTraslados", "Aud_ImpuestosRetenciones", "ComplementosPagosPago", "ComplementosPagosDoctoRelacionado",
            "ComplementosPagosImpuestos", "ComplementosPagosTraslado", "ComplementosPagosRetencion", "ComercioExteriorSAT",
            "ComercioExteriorMercanciaSAT", "MercanciaDescripcionEspecificaSAT", "gRecibosSAT" };

        /// <summary>A CFDI of the session, parsed as the import parses it.</summary>
        private class Parsed
        {
            public CLS_gMaestraInfo Maestra;
            public CLS_gComprobanteInfo Comprobante;
            public List<CLS_ImpuestosTrasladosInfo> Traslados;
            public List<CLS_ImpuestosRetencionesInfo> Retenciones;
            public List<LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Pagos.CLS_PagoSATInfo> Pagos;
            public List<LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.ComercioExterior.CLS_ComercioExteriorSATInfo> ComercioExterior;
        }

        private static Parsed Parse(string file)
        {
            string path = Data("SATDownload/" + file);
            var io = new CLS_IoXML_BAL { DalvatixInfo = new CLS_CompaniaInfo { Rfc = "AAA010101AAA" }, GralConfig = new CLS_GeneralConfig_Info(), AgrupacionesList = new List<CLS_AgrupacionesInfo>() };
            Assert.True(io.IsValid(path));
            cfdv3_3.Comprobante comprobante = cfdv3_3.Comprobante.LoadFromFile(path);
            var maestra = io.GetXMLInfo3_3(new CLS_gMaestraInfo { XML = io.ReadTextFile(path, null) }, comprobante, null);
            return new Parsed
            {
                Maestra = maestra, Comprobante = io.CreategComprobanteObject3_3(null, comprobante, path), Traslados = io.GetImpuestosTrasladados(),
                Retenciones = io.GetImpuestosRetenidos(), Pagos = io.GetPagos(), ComercioExterior = io.GetComercioExteriorList()
            };
        }

        /// <summary>Runs BuildDataSATBooks over the CFDIs into the session's book tables. The tables have the columns the database
        /// gives them; here a table takes a column the first time the job sets it, and the session starts again.</summary>
        private static CLS_SATProcess_DAL BuildBooks(params Parsed[] cfdis)
        {
            var columns = BookKeys.ToDictionary(k => k, k => new List<string>());
            while (true)
            {
                var dal = new CLS_SATProcess_DAL { Cve_Maestra = 31, Cve_Comprobante = 32, Cve_ComercioExteriorSAT = 33 };
                dal.BooksList = BookKeys.Select(k => new CLS_SATProcess_DAL.SATBooks { BookName = k, DataContent = new DataTable(k) }).ToList();
                foreach (var book in dal.BooksList) foreach (string c in columns[book.BookName]) book.DataContent.Columns.Add(c, typeof(object));
                string error = string.Empty;
                foreach (Parsed p in cfdis)
                    if (error.Length == 0) error = dal.BuildDataSATBooks(p.Maestra, p.Comprobante, p.Traslados, p.Retenciones, p.Pagos, p.ComercioExterior);
                Match missing = Regex.Match(error, "Column '(.+)' does not belong to table (.+)\\.");
                if (!missing.Success) { Assert.Equal(string.Empty, error); return dal; }
                columns[missing.Groups[2].Value].Add(missing.Groups[1].Value);
            }
        }

        private static DataRow[] Rows(CLS_SATProcess_DAL dal, string book)
        {
            return dal.BooksList.Find(b => b.BookName == book).DataContent.Rows.Cast<DataRow>().ToArray();
        }

        [Fact]
        public void BuildDataSATBooks_BuildsTheRowsOfEachBookFromTheSessionCFDIs()
        {
            CLS_SATProcess_DAL dal = BuildBooks(Parse("factura.xml"), Parse("pago.xml"), Parse("exportacion.xml"));

            DataRow[] maestra = Rows(dal, "gMaestraSat");
            Assert.Equal(new object[] { 0, 1, 2 }, maestra.Select(r => r["Num_doc"]));
            Assert.Equal(new object[] { "5A2B3C4D-1111-4A5B-9C8D-0123456789AB", "6B3C4D5E-2222-4B6C-8D9E-123456789ABC", "7C4D5E6F-3333-4C7D-9E0F-23456789ABCD" },
                maestra.Select(r => r["UUIDSAT"]));
            Assert.Equal(new object[] { "Clientes", "Proveedores", "Clientes" }, maestra.Select(r => r["OrigenSAT"]));
            Assert.Equal(new object[] { 1150.0, 0.0, 500.0 }, maestra.Select(r => r["TotalSAT"]));
            Assert.Equal(160.0, maestra[0]["IvaSAT"]);
            Assert.Equal(20.0, maestra[2]["TipoCambioSAT"]);
            Assert.Equal(31, maestra[0]["CVE_BLOQ"]);
            Assert.Equal("ADM", maestra[0]["USUARIO"]);
            Assert.Equal(DBNull.Value, maestra[0]["FechaPagoSAT"]);
            Assert.Equal("2021-03-19 9:30:00", maestra[1]["FechaPagoSAT"]);
            Assert.Equal(580m, maestra[1]["MontoPagoSAT"]);
            Assert.Equal(System.IO.File.ReadAllText(Data("SATDownload/factura.xml")), maestra[0]["XmlSAT"]);
            Assert.Equal("Cliente D''Uno", maestra[0]["RazonSocialReceptorSAT"]);

            DataRow[] comprobantes = Rows(dal, "gComprobanteSATENC");
            Assert.Equal(new object[] { 0, 1, 2 }, comprobantes.Select(r => r["IdgMaestraSAT"]));
            Assert.Equal("00001000000403258748", comprobantes[0]["SATNoCertificadoSAT"]);
            Assert.Equal("XEXX010101000", comprobantes[2]["ReceptorRFCSAT"]);
            Assert.Equal("USA", comprobantes[2]["ReceptorResidenciafiscalSAT"]);

            DataRow[] detalle = Rows(dal, "gComprobanteSATDET");
            Assert.Equal(new object[] { 0, 1, 2 }, detalle.Select(r => r["NUM_DOC"]));
            Assert.Equal(new object[] { 0, 1, 2 }, detalle.Select(r => r["IdDet"]));
            Assert.Equal(160m, detalle[0]["TrasladoImporte"]);
            Assert.Equal(10m, detalle[0]["RetencionImporte"]);
            Assert.Equal("43211500", detalle[2]["ClaveProdServ"]);
            // The concept's taxes, one row each, linked to their concept.
            Assert.Equal(new[] { "0 Traslado 002 160.00", "0 Retencion 001 10.00", "2 Traslado 002 0.00" },
                Rows(dal, "Aud_ImpuestoProducto").Select(r => $"{r["IdDetalle"]} {r["Tipo"]} {r["Impuesto"]} {r["Importe"]}"));

            DataRow[] traslados = Rows(dal, "Aud_ImpuestosTraslados");
            Assert.Equal(new object[] { 0, 2 }, traslados.Select(r => r["IdComprobante"]));
            Assert.Equal(new object[] { 0, 1 }, traslados.Select(r => r["NUM_DOC"]));
            Assert.Equal("IVA", traslados[0]["impuesto"]);
            Assert.Equal(160f, traslados[0]["importe"]);
            DataRow retencion = Assert.Single(Rows(dal, "Aud_ImpuestosRetenciones"));
            Assert.Equal("ISR", retencion["impuesto"]);
            Assert.Equal(10f, retencion["importe"]);

            DataRow pago = Assert.Single(Rows(dal, "ComplementosPagosPago"));
            Assert.Equal(1, pago["OperacionIdSAT"]);
            Assert.Equal("580.00", pago["MontoSAT"]);
            Assert.Equal("OP-55", pago["NumOperacionSAT"]);
            DataRow docto = Assert.Single(Rows(dal, "ComplementosPagosDoctoRelacionado"));
            Assert.Equal(0, docto["OperacionIdSAT"]);
            Assert.Equal("8D5E6F70-4444-4D8E-8F10-3456789ABCDE", docto["IdDocumentoSAT"]);
            Assert.Equal("580.00", docto["ImpSaldoInsolutoSAT"]);

            DataRow comercio = Assert.Single(Rows(dal, "ComercioExteriorSAT"));
            Assert.Equal(2, comercio["OperacionIdSAT"]);
            Assert.Equal(33, comercio["CVE_BLOQ"]);
            Assert.Equal("FOB", comercio["IncotermSAT"]);
            Assert.Equal(500m, comercio["TotalUSDSAT"]);
            Assert.Equal("Warehouse Inc", comercio["DestinatarioNombreSAT"]);
            Assert.Equal("Main St", comercio["ReceptorCalleSAT"]);
            DataRow mercancia = Assert.Single(Rows(dal, "ComercioExteriorMercanciaSAT"));
            Assert.Equal(0, mercancia["OperacionIdSAT"]);
            Assert.Equal("8471300100", mercancia["FraccionArancelariaSAT"]);
            Assert.Equal(new object[] { "SN001", "SN002" }, Rows(dal, "MercanciaDescripcionEspecificaSAT").Select(r => r["NumeroSerieSAT"]));
            Assert.All(Rows(dal, "MercanciaDescripcionEspecificaSAT"), r => Assert.Equal(0, r["OperacionIdSAT"]));

            Assert.Empty(Rows(dal, "ComplementosPagosImpuestos"));
            Assert.Equal(3, dal.IdMaestra);

            // InsertBooksSAT reserves the folios of each book for the rows built, moves the rows' ids onto them, then bulk-copies
            // the tables: that needs a real SQL Server, so here it stops there with the connection's error.
            var folios = new Dictionary<string, int> { { "gMaestraSat", 100 }, { "gComprobanteSATENC", 200 }, { "Aud_ImpuestoProducto", 1 },
                { "Aud_ImpuestosTraslados", 300 }, { "Aud_ImpuestosRetenciones", 400 }, { "ComplementosPagosPagoSAT", 500 },
                { "ComplementosPagosDoctoRelacionadoSAT", 600 }, { "ComplementosPagosImpuestosSAT", 1 }, { "ComplementosPagosTrasladoSAT", 1 },
                { "ComplementosPagosRetencionSAT", 1 }, { "gRecibosSAT", 1 }, { "ComercioExteriorSAT", 700 }, { "ComercioExteriorMercanciaSAT", 800 },
                { "MercanciaDescripcionEspecificaSAT", 900 } };
            foreach (var folio in folios) SqlHelper.QueueScalar("des_bloq = '" + folio.Key + "'", folio.Value);
            SqlHelper.QueueScalar("IDENT_CURRENT('gComprobanteSATDET')", 50);

            Assert.NotEqual(string.Empty, dal.InsertBooksSAT());

            Assert.Contains("fol_act = (fol_act + 3) where des_bloq = 'gMaestraSat'", Sent("des_bloq = 'gMaestraSat'")[0].CommandText);
            Assert.Contains("fol_act = (fol_act + 2) where des_bloq = 'MercanciaDescripcionEspecificaSAT'", Sent("des_bloq = 'MercanciaDescripcionEspecificaSAT'")[0].CommandText);
            Assert.Equal(new object[] { 100, 101, 102 }, maestra.Select(r => r["Num_doc"]));
            Assert.Equal(new object[] { 200, 201, 202 }, comprobantes.Select(r => r["Num_Doc"]));
            Assert.Equal(new object[] { 100, 101, 102 }, comprobantes.Select(r => r["IdgMaestraSAT"]));
            Assert.Equal(new object[] { 200, 201, 202 }, detalle.Select(r => r["NUM_DOC"]));
            Assert.Equal(new object[] { 100, 102 }, traslados.Select(r => r["IdComprobante"]));
            Assert.Equal(new object[] { 300, 301 }, traslados.Select(r => r["NUM_DOC"]));
            Assert.Equal(100, retencion["IdComprobante"]);
            Assert.Equal(101, pago["OperacionIdSAT"]);
            Assert.Equal(500, docto["OperacionIdSAT"]);
            Assert.Equal(102, comercio["OperacionIdSAT"]);
            Assert.Equal(700, mercancia["OperacionIdSAT"]);
            Assert.All(Rows(dal, "MercanciaDescripcionEspecificaSAT"), r => Assert.Equal(800, r["OperacionIdSAT"]));
        }

        #endregion
    }
}
