using System;
using System.Data;
using System.IO;
using System.Linq;
using CFDLib.Entities;
using LORVAVEX.MINETRA.CoreFoundation;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using Xunit;
using cfdv3_2 = LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_2;
using cfdv3_3 = LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3;
using Nomina12 = CFDLib.Entities.Complementos.Nomina12.NominaEntity;

namespace AuditaNET.Core.Tests
{
    /// <summary>Payroll receipts (nómina 1.1 / 1.2), their reports, subsets and buttons, and the employee (Espirit) jobs.</summary>
    public class PayrollTests : TestBase
    {
        private const string Uuid12 = "6F2A9C1E-4B7D-4E8A-9C3F-1D2E3F4A5B6C", Uuid11 = "A1B2C3D4-E5F6-4A7B-8C9D-0E1F2A3B4C5D";

        private static CLS_ReportInfo Report(string name) { return CLS_HostRegistry.Find<CLS_ReportInfo>(name); }

        /// <summary>
        /// Single also proves that no prompt was added twice for the same configuration.
        /// </summary>
        private static CLS_ButtonInfo Button(string prompt, int config)
        {
            return CLS_HostRegistry.List<CLS_ButtonInfo>().Single(b => b.Prompt == prompt && b.IdConfiguracion == config);
        }

        [Fact]
        public void FillRecibo_Nomina12And11_RowTotalsAndClaveNomina()
        {
            var dal = new CLS_ReciboSAT_DAL();
            // The 3.2 object the import builds from a 3.3 payroll CFDI (CLS_gMaestraSAT_BAL.ImportComprobante).
            var c33 = cfdv3_3.Comprobante.LoadFromFile(Data("Payroll/nomina12.xml"));
            // This mirrors the 3.2 object the import builds. TipoCambio is a string on the 3.2
            // side.
            var c32 = new cfdv3_2.Comprobante { serie = c33.Serie, folio = c33.Folio, Moneda = c33.Moneda, TipoCambio = c33.TipoCambio.ToString(), formaDePago = c33.FormaPago };
            c32.Receptor.rfc = c33.Receptor.Rfc;
            c32.Conceptos.Add(new cfdv3_2.ComprobanteConcepto { descripcion = c33.Conceptos[0].Descripcion });
            // Single requires the fixture to hold exactly one Nómina 1.2 complement.
            DataRow r12 = dal.FillRecibo12SAT(Nomina12.FromComplemento(c33.Complemento.Any).Single(), c32, Uuid12).Rows[0];

            Assert.Equal(10500m, decimal.Parse((string)r12["SubtotalSAT"]));   // 10000 percepciones + 500 otros pagos
            Assert.Equal(8800m, decimal.Parse((string)r12["TotalSAT"]));       // - 1700 deducciones
            // The key concatenates the receiver RFC, employee number 0042, period start and end as
            // yyyyMMdd, the UUID without dashes and the concept text. Nómina 1.1 uses the same
            // layout below.
            Assert.Equal("XOJI740919U48" + "0042" + "20180101" + "20180115" + Uuid12.Replace("-", "") + "Pagodenómina", r12["ClaveNominaSAT"]);
            Assert.Equal("B5510768108", r12["RegistroPatronalSAT"]);
            Assert.Equal("N101", r12["Series_FoliosSAT"]);

            // Nómina 1.1 comes as a 3.2 CFDI, so it is loaded directly without conversion.
            c32 = cfdv3_2.Comprobante.LoadFromFile(Data("Payroll/nomina11.xml"));
            DataRow r11 = dal.FillRecibo11SAT(NominaEntity.FromComplemento(c32.Complemento.Any), c32, Uuid11).Rows[0];

            Assert.Equal(8000m, decimal.Parse((string)r11["SubtotalSAT"]));    // 7000 gravado + 1000 exento
            Assert.Equal(6800m, decimal.Parse((string)r11["TotalSAT"]));       // - 1200 deducciones
            Assert.Equal("XOJI740919U48" + "0042" + "20160601" + "20160615" + Uuid11.Replace("-", "") + "Pagodenómina", r11["ClaveNominaSAT"]);
            Assert.Equal("Av. Reforma", r11["CalleSAT"]);
            Assert.Equal("002180012345678901", r11["CLABESAT"]);
        }

        [Fact]
        public void ActualizarComprobanteIdXUUID_LinksReceiptsAndMaster()
        {
            // Book id 77 must show up in the COMPROBANTEBOOKIDSAT assignment.
            CLS_HostRegistry.Add("gComprobanteSATENC", new CLS_BookInfo { Id = 77, Name = "gComprobanteSATENC" });

            // The apostrophe checks that the key is quoted in both updates.
            new CLS_ReciboSAT_BAL().ActualizarComprobanteIdXUUID("XOJI'0042", Uuid12);

            string sql = Assert.Single(Sent("UPDATE gRecibosSAT")).CommandText;
            Assert.Contains("gRecibosSAT.COMPROBANTEBOOKIDSAT=77", sql);
            Assert.Contains("FROM gComprobanteSATENC WHERE gComprobanteSATENC.UUIDSAT='" + Uuid12 + "'", sql);
            Assert.Contains("gRecibosSAT.CLAVENOMINASAT='XOJI''0042'", sql);
            Assert.Contains("UPDATE gMaestraSAT SET ClaveNominaSAT='XOJI''0042' WHERE UUIDSAT='" + Uuid12 + "'", sql);
        }

        [Fact]
        public void VerifyDefaultStoredAndFormatPrint_InstallProceduresAndReport()
        {
            // A scalar of 0 means AUDITANET_GET_GMAESTRA is absent, so it is only created. A
            // scalar of 1 means AUDITANET_GET_COMPROBANTE exists, so it is dropped first.
            SqlHelper.QueueScalar("name='AUDITANET_GET_GMAESTRA'", 0);
            SqlHelper.QueueScalar("name='AUDITANET_GET_COMPROBANTE'", 1);
            var bal = new CLS_ReciboSAT_BAL();

            bal.VerifyDefaultStored();

            Assert.Equal(6, Sent("CREATE PROCEDURE").Length);   // AUDITANET_GET_GMAESTRA (missing) and the five re-created
            Assert.Single(Sent("DROP PROC"));
            Assert.Single(Sent("DROP PROC AUDITANET_GET_COMPROBANTE"));
            Assert.Equal(3, Sent("UPDATE DBCONF_BLOQ SET FOL_ACT").Length);

            int id = bal.GetOrCreateDefaultFormatPrint();

            CLS_ReportInfo report = Report("GetRecibosSAT");
            Assert.Equal(id, report.Id);
            Assert.Equal("EXEC [DBO].[RPT_USP_GetReciboAuditaNET] @gMaestraIds", report.SQLStatement);
            Assert.Equal("@gMaestraIds", CLS_HostRegistry.Find<CLS_ReportQuestionInfo>("GetRecibosSAT/@gMaestraIds").FilterName);
            var rpt = CLS_HostRegistry.Find<CLS_FileAttachInfo>("dbCONF_REPORTES/" + id);
            Assert.Equal("ReciboAuditanetRPT_V12_8.rpt", rpt.FileName);
            Assert.Equal(131, rpt.FileData.Length);
            // A second call returns the existing report's id rather than creating a new one.
            Assert.Equal(id, bal.GetOrCreateDefaultFormatPrint());
        }

        [Fact]
        public void NominaXTrabajador_ReportSubsetAndButtons()
        {
            var bal = new CLS_EmployeeSAT_BAL();

            CLS_SubsetInfo subset = bal.GetOrCreateDefaultSubsetNominaXTrabajador();
            bal.addButontoSubset(subset.Id);
            // Any configuration id works here. The +100 only keeps it apart from the subset's own
            // id.
            bal.AddButtonNominaToSubset(subset.Id + 100);
            bal.AddButtonEmployeeToIntegrador(9);
            // Configuration 0 adds no button, because the Single below finds only the one for 9.
            bal.AddButtonEmployeeToIntegrador(0);

            CLS_ReportInfo report = Report("GetNominaXTrabajador");
            Assert.Equal(report.Id, subset.SourceId);
            Assert.Contains("FROM gComprobanteSATENC C INNER JOIN gMaestraSAT M", report.SQLStatement);
            Assert.Contains("INNER JOIN gRecibosSAT R ON C.CLAVENOMINASAT=R.CLAVENOMINASAT", report.SQLStatement);
            Assert.True(CLS_HostRegistry.Find<CLS_ReportQuestionInfo>("GetNominaXTrabajador/@RFC").Obligatorio);
            string format = Report("GetRecibosSAT").Id.ToString();
            Assert.Equal(format, Button("Visualizar Nómina", subset.Id).OptionTypeId);
            Assert.Equal("FILTER_RESP01=&ID", Button("Visualizar Nómina", subset.Id).MinetraParameters);
            Assert.Equal("FILTER_RESP01=&NUM_DOC", Button("Visualizar Nómina", subset.Id + 100).MinetraParameters);
            Assert.Equal("&USR &PASS VERXMLPAGOS &NUM_DOC", Button("Visualizar XML Empleado", subset.Id + 100).ExeParameters);
            CLS_ButtonInfo employee = Assert.Single(CLS_HostRegistry.List<CLS_ButtonInfo>(), b => b.ProgramName == "Integrador");
            Assert.Equal("&USR &PASS ANBG &RFC", employee.ExeParameters);
            Assert.Equal(9, employee.IdConfiguracion);
            // The icon file written to disk must start with the PNG signature.
            Assert.Equal(new byte[] { 0x89, (byte)'P', (byte)'N', (byte)'G' }, File.ReadAllBytes(employee.IconPath).Take(4));
        }

        [Fact]
        public void PayrollReportDefinitions_SubstituteTablesOnce()
        {
            var bal = new CLS_gMaestraSAT_BAL();
            int[] ids = { bal.GetOrCreateReportReporteRecibosNomina(), bal.GetOrCreateReportReporteRecibosdeNominaDetallado(), bal.GetOrCreateReportReporteNomina3(),
                          bal.GetOrCreateReportReporteRecibosDuplicados(), bal.GetOrCreateReportReporteNominasImportadas(), bal.GetOrCreateReportReporteNominasImportadasSAT() };
            // The names are kept exactly as registered and in the same order as ids.
            string[] names = { "RecibosdeNmina", "RecibosdeNominaDetallado", "ReporteNomina3", "RecibosDuplicados", "NominasImportadas", "NominasImportadasSAT" };

            for (int i = 0; i < names.Length; i++)
            {
                CLS_ReportInfo report = Report(names[i]);
                Assert.Equal(ids[i], report.Id);
                // Every "<G" placeholder must have been replaced by a table name.
                Assert.DoesNotContain("<G", report.SQLStatement);
                Assert.Contains("gRecibosSAT", report.SQLStatement);
            }
            Assert.Equal(">=", CLS_HostRegistry.Find<CLS_ReportQuestionInfo>("RecibosdeNmina/@FECHA_I").CompareOperator);
            Assert.Equal("NUMERO", CLS_HostRegistry.Find<CLS_ReportQuestionInfo>("NominasImportadasSAT/@MES").FieldType);
            Assert.Equal(0, bal.GetOrCreateReportReporteNomina3());   // already there: the code answers 0
        }

        [Fact]
        public void Trabajadores_IntegratorSubsetsReportsAndButtons()
        {
            var bal = new CLS_Trabajadores_BAL();
            Assert.Null(bal.GetOrCreateDefaultIntegrador());           // refused: the book eTrabajador is not installed
            Assert.Empty(CLS_HostRegistry.List<CLS_IntegradorConfigInfo>());

            CLS_HostRegistry.Add("eTrabajador", new CLS_BookInfo { Id = 31, Name = "eTrabajador" });
            CLS_IntegradorConfigInfo integrador = bal.GetOrCreateDefaultIntegrador();
            CLS_SubsetInfo subset = bal.GetOrCreateDefaultSubsetNominaXTrabajador();
            // The RFC passed here becomes the default value of the @RFC question.
            bal.getorCreateReportNominaXTrabajador("XOJI740919U48");
            bal.addButontoSubset(subset.Id);
            bal.addTrabajadorButon2Integrador(integrador.Id);

            Assert.Equal(31, integrador.BookId);
            CLS_SubsetInfo trabajadores = CLS_HostRegistry.Find<CLS_SubsetInfo>("eTRABAJADORES");
            Assert.Equal(Report("GetAllEmployees").Id, trabajadores.SourceId);
            var link = Assert.Single(CLS_HostRegistry.List<CLS_SubConjuntosIntegradorInfo>());
            Assert.Equal(new object[] { integrador.Id, trabajadores.Id, "Trabajadores" }, new object[] { link.IntegradorId, link.SubconjuntoId, link.SubconjuntoName });
            Assert.Contains("[TRABAJA_COMPLEMENTO_NOMINA_PAGOS_PAGO] p", Report("GetNominaXTrabajador").SQLStatement);
            Assert.Equal("XOJI740919U48", CLS_HostRegistry.Find<CLS_ReportQuestionInfo>("GetNominaXTrabajador/@RFC").DefaultValue);
            Assert.Equal(Report("GetRecibosSAT").Id.ToString(), Button("Visualizar Nómina", subset.Id).OptionTypeId);
            Assert.Equal(CLS_ButtonInfo.eType.MinetraStandAlone, Button("Comprobantes Por Trabajador", integrador.Id).ProcessType);
        }

        [Fact]
        public void Espirit_ReadsMarksKeyImportsAndChecks()
        {
            var bal = new CLS_EmployeeSAT_BAL();
            // "Top 2" follows the count passed to GetTopEmployeesAll.
            SqlHelper.QueueResult("select Top 2 ", Table(new[] { "NumEmpleado", "Nombre" }, new object[] { "0042", "INGRID" }));

            DataTable top = bal.GetTopEmployeesAll(2);
            bal.GetEmployees(); bal.GetEmployeesAll(); bal.GetCountEmployees(); bal.GetCatalogos();
            bal.MarcaEmployeeEspirit("00'42");
            DataRow keys = Table(new[] { "clave_empresa", "rfc", "clave_sucursal", "nombre", "clave_depto", "cve_pue", "clave_centroc", "nom_depto", "nom_pue" },
                                 new object[] { "E1", "EKU9003173C9", "S2", "MATRIZ", "D3", "P4", "C5", "VENTAS", "ASESOR" }).Rows[0];
            bal.ImportaClaveEmpresa(keys); bal.ImportaClaveSucursal(keys); bal.ImportaClaveDeptoPuesto(keys);
            // A null row sends nothing, which is why only four eEmployee updates are counted
            // below.
            bal.ImportaClaveEmpresa(null);

            Assert.Equal("INGRID", top.Rows[0]["Nombre"]);
            // Three of the four reads filter on employees that are not yet migrated.
            Assert.Equal(3, Sent("from eEmployee where (num_doc > 0) and ((EstatusMigracionEspirit is null) or (EstatusMigracionEspirit = 0))").Length);
            Assert.Single(Sent("update eEmployee set EstatusMigracionEspirit = 1 where (num_doc > 0) and (NumEmpleado = '00''42')"));
            Assert.Single(Sent("update eEmployee set CLAVE_EMPRESA = 'E1' where (RFCEmpresa = 'EKU9003173C9') and (EstatusMigracionEspirit = 0)"));
            Assert.Single(Sent("set CLAVE_SUCURSAL = 'S2' where (RazonSocial = 'MATRIZ') and (clave_empresa = 'E1')"));
            Assert.Single(Sent("set CLAVE_DEPARTAMENTO = 'D3', CLAVE_PUESTO = 'P4', CLAVE_CENTROC = 'C5' where (upper(departamento) = 'VENTAS') and (upper(puesto) = 'ASESOR')"));
            Assert.Equal(4, Sent("update eEmployee").Length);  // no statement for a missing row

            var espirit = new CLS_ExportarEspirit_BAL();
            SqlHelper.QueueScalar("SELECT 1", 1);
            SqlHelper.QueueScalar("sys.partitions", 12L);
            // An empty connection string answers false. The single queued "SELECT 1" result then
            // lets the next call answer true.
            Assert.False(espirit.VerificaConexionEspirit(""));
            Assert.True(espirit.VerificaConexionEspirit("Data Source=espirit"));
            // Twelve rows in sys.partitions mean the database is not empty. Nothing is queued for
            // the second call, which then counts as empty.
            Assert.False(espirit.CompruebaBaseVaciaEspirit("Data Source=espirit"));
            Assert.True(espirit.CompruebaBaseVaciaEspirit("Data Source=espirit"));
        }

        [Fact]
        public void GetRFCsFromBooks_OneStatementPerCombination()
        {
            var bal = new CLS_EmployeeSAT_BAL();
            SqlHelper.QueueResult("UNION", Table(new[] { "RFC" }, new object[] { "XOJI740919U48" }));

            Assert.Equal("XOJI740919U48", bal.GetRFCsFromBooks(true, true, true).Rows[0]["RFC"]);
            bal.GetRFCsFromBooks(false, true, true);
            bal.GetRFCsFromBooks(false, false, true);
            bal.GetRFCsFromBooks(false, false, false);

            string[] sql = SqlHelper.Log.Select(e => e.CommandText).ToArray();
            // Clients and employees are joined by UNION with no trailing semicolon, unlike the
            // single-table forms.
            Assert.Matches("^select RFC, RazonSocial as \\[Nombre\\], '' as NumEmpleado, .* from eClient where num_doc>0  UNION select RFC, Nombre, NumEmpleado, NumSeguridadSocial, Departamento  from eEmployee where num_doc>0 $", sql[0]);
            Assert.Equal("select RFC, RazonSocial  from eSupplier where num_doc>0 ;", sql[1]);
            Assert.Equal("select RFC, Nombre, NumEmpleado, NumSeguridadSocial, Departamento  from eEmployee where num_doc>0 ;", sql[2]);
            // With every flag false the statement is empty, yet it is still sent and logged.
            Assert.Equal("", sql[3]);
        }
    }
}
