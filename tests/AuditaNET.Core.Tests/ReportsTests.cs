using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Resources;
using LORVAVEX.MINETRA.CoreFoundation;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using Xunit;

namespace AuditaNET.Core.Tests
{
    /// <summary>Shared by the report and ERP tests: the plug-in's resources and typed tables as the database answers them.</summary>
    internal static class ReportFixtures
    {
        /// <summary>
        /// Reads the same resource set the plug-in assembly carries, so the expected SQL and files
        /// follow any change to those resources.
        /// </summary>
        private static readonly ResourceManager resources =
            new ResourceManager("LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties.Resources", typeof(CLS_Reports_BAL).Assembly);

        /// <summary>
        /// GetString returns null for a name that is not in the resources.
        /// </summary>
        public static string Res(string name) { return resources.GetString(name); }

        /// <summary>
        /// Only for binary resources; a string resource would fail the cast.
        /// </summary>
        public static byte[] Bytes(string name) { return (byte[])resources.GetObject(name); }

        /// <summary>
        /// A table whose columns are those of baseRow (name, value pairs; each column typed by its value, string when null);
        /// one row per change list, holding baseRow's values with the changed ones (name, value pairs) in their place.
        /// </summary>
        public static DataTable Rows(object[] baseRow, params object[][] changes)
        {
            var table = new DataTable();
            // Pairs are read two at a time, so an odd-length baseRow throws on the missing value.
            // The first value fixes the column type: later values for that column must be of that
            // type or null.
            for (int i = 0; i < baseRow.Length; i += 2)
                table.Columns.Add((string)baseRow[i], baseRow[i + 1] == null ? typeof(string) : baseRow[i + 1].GetType());
            foreach (object[] change in changes)
            {
                DataRow row = table.NewRow();
                // baseRow is written first and the change second, so a change overrides the base
                // value of the same column. An empty change yields baseRow unchanged. A name not
                // among baseRow's columns makes the DataRow indexer throw.
                foreach (object[] pairs in new[] { baseRow, change })
                    for (int i = 0; i < pairs.Length; i += 2)
                        row[(string)pairs[i]] = pairs[i + 1] ?? DBNull.Value;
                table.Rows.Add(row);
            }
            return table;
        }

        public static CLS_ReportInfo Report(string name) { return CLS_HostRegistry.Find<CLS_ReportInfo>(name); }

        /// <summary>The filter names of the report's questions, in the order they were kept.</summary>
        public static string Questions(string report)
        {
            List<string> names;
            // TryGetValue leaves names null when nothing of that type was kept, so a report with
            // no questions gives "".
            CLS_HostRegistry.Summary().TryGetValue("CLS_ReportQuestionInfo", out names);
            // The trailing "/" keeps "GetProductosAnual" from also matching
            // "GetProductosAnual2/..." entries. For example, "GetProductosAnual/@ORIGEN" yields
            // "@ORIGEN".
            return string.Join(",", (names ?? new List<string>()).Where(n => n.StartsWith(report + "/")).Select(n => n.Substring(report.Length + 1)));
        }
    }

    /// <summary>Section 11: report definitions registered in the host, report data and the expenses report.</summary>
    public class ReportsTests : TestBase
    {
        private static string Res(string name) { return ReportFixtures.Res(name); }

        /// <summary>
        /// Registers the report, then checks that the registry holds it under name with the same
        /// positive id, the given SQL and the question filters in order. When rpt is given, it also
        /// checks the attachment kept under "dbCONF_REPORTES/" + id.
        /// </summary>
        private static void AssertReport(Func<int> create, string name, string sql, string questions, string rpt = null)
        {
            int id = create();
            CLS_ReportInfo report = ReportFixtures.Report(name);
            Assert.True(report != null, name);
            Assert.True(id > 0 && id == report.Id, name);
            Assert.Equal(sql, report.SQLStatement);
            Assert.Equal(questions, ReportFixtures.Questions(name));
            if (rpt != null)
                Assert.Equal(rpt, CLS_HostRegistry.Find<CLS_FileAttachInfo>("dbCONF_REPORTES/" + id).FileName);
        }

        [Fact]
        public void ReportsBAL_RegistersEveryReportWithTheSqlOfItsResource()
        {
            var bal = new CLS_Reports_BAL();
            // Question lists shared by several reports below.
            const string fechas = "@FechaInicial,@FechaFinal", anioMes = "@ANIO,@MES,@PORFECHATIMBRADO,@ORIGEN";
            AssertReport(bal.GetOrCreateResumenAnual, "AuditaNet_ResumenAnual", Res("scr_ResumenAnual"), "@ANIO,@ORIGEN,@INICIALES");
            AssertReport(bal.GetOrCreateResumenAnualPagos, "AuditaNet_ResumenAnualPagos",
                Res("scr_ResumenAnualPagos").Replace("gGeneralConfigTableName", "gGeneralConfig"), "@ANIO,@ORIGEN,@INICIALES,@FECHAPAGO");
            AssertReport(bal.GetOrCreateResumenAnualPagos2, "AuditaNet_ResumenAnualPagos2",
                Res("scr_ResumenAnualPagos2").Replace("gGeneralConfigTableName", "gGeneralConfig"), "@ANIO,@ORIGEN,@INICIALES,@FECHAPAGO");
            AssertReport(bal.GetOrCreateResumenMensual, "AuditaNet_ResumenMensual", Res("scr_AuditaNet_ResumenMensual"), "@ANIO,@MES,@CANCELADOS,@ORIGEN,@INICIALES");
            AssertReport(bal.GetOrCreateResumenMensualCancelados, "AuditaNET_ResumenMensualCancelados",
                Res("scr_AuditaNET_ResumenMensualCancelados"), "@ANIO,@MES,@ORIGEN,@INICIALES");
            AssertReport(bal.GetOrCreateReporteAuditoria, "AuditaNet_Auditoria", Res("scr_Auditar4"), anioMes);
            AssertReport(bal.GetOrCreateReporteAuditoria2, "AuditaNet_Auditoria2",
                Res("scr_Auditar2").Replace("@gMaestraSAT@", "gMaestraSAT").Replace("@gMaestra@", "gMaestra"), "@FINI,@FFIN,@PORFECHATIMBRADO,@ORIGEN");
            AssertReport(bal.GetOrCreateReporteAuditoria3, "AuditaNet_Auditoria3", Res("scr_Auditar3").Replace("@gMaestraSAT@", "gMaestraSAT")
                .Replace("@gMaestra@", "gMaestra").Replace("@gComprobanteSATENC@", "gComprobanteSATENC").Replace("@gRecibosSAT@", "gRecibosSAT")
                .Replace("@gComprobanteENC@", "gComprobanteENC").Replace("@gRecibos@", "gRecibos"), anioMes);
            AssertReport(bal.GetOrCreateReporteAuditoriaNomina, "AuditaNet_AuditoriaNomina", Res("scr_AuditarNomina")
                .Replace("@gComprobanteSATENC@", "gComprobanteSATENC").Replace("@gRecibosSAT@", "gRecibosSAT"), "@FINI,@FFIN");
            AssertReport(bal.GetOrCreateReporteAuditoriaConImpuestos, "AuditaNet_AuditoriaConImpuestos", Res("scr_AuditarConImpuestos"), anioMes);
            // "@Observ_gMaestra" must be replaced before "@Observ". Otherwise the shorter token
            // would rewrite its prefix and leave "gMaestraObservaciones_gMaestra" in the expected
            // SQL.
            AssertReport(bal.GetOrCreateReporteAuditoriaFenreVik, "AuditaNet_Auditoria_FenreVik", Res("scr_Auditar_FenreVik")
                .Replace("@gMaestraSAT@", "gMaestraSAT").Replace("@gMaestra@", "gMaestra").Replace("@Observ_gMaestra", "gMaestraObservaciones")
                .Replace("@Observ", "gMaestraObservaciones"), anioMes);
            AssertReport(bal.GetOrCreateReporteComprobantesDetalladoSAT, "Comprobantes_Con_Detalle_SAT", Res("scr_ComprobantesDetalladoSAT")
                .Replace("GMAESTRASAT", "gMaestraSAT").Replace("GCOMPROBANTESATENC", "gComprobanteSATENC")
                .Replace("GCOMPROBANTESATDET", "gComprobanteSATDET").Replace("COMPLEMENTOSPAGOSPAGOSAT", "ComplementosPagosPagoSAT"),
                "@FHAINI,@FHAFIN,@ORIGEN,@TIPO,@RFC_EMISOR,@RFC_RECEPTOR");
            AssertReport(bal.GetOrCreateUpdatePaymentId, "AuditaNet_ActualizarIdPago", Res("scr_CorreccionPagosId"), "@FHA_ALTA_INIPARAM,@FHA_ALTA_FINPARAM");
            // Replace is ordinal and case-sensitive, so only the lowercase "clientes",
            // "rfcreceptorsat" and "eclient" in the client SQL change for the supplier version.
            string comparativo = Res("ReporteComparativo_Cliente_Proveedor").Replace("@ComprobanteENC", "gComprobanteSATENC");
            AssertReport(bal.getOrCreateReportComparativoClient, "ReporteComparativoClientes", comparativo,
                "@pInit1,@pFin1,@pInit2,@pFin2", "ReporteComparativoClientes.rpt");
            AssertReport(bal.getOrCreateReportComparativoSupplier, "ReporteComparativoSupplier", comparativo.Replace("clientes", "proveedores")
                .Replace("rfcreceptorsat", "rfcemisorsat").Replace("eclient", "eSupplier"), "@pInit1,@pFin1,@pInit2,@pFin2", "ReporteComparativoProveedores.rpt");
            AssertReport(bal.getOrCreateReportProducts, "GetProductosAnual", Res("aud_query_productosanual"), "@ANIO,@ORIGEN");
            // Defined but not called by the install.
            AssertReport(bal.getOrCreateReportVentasCliente8020, "GetVentasCliente80-20",
                "EXEC [DBO].[usp_AUDITANET_GET_VENTAS_POR_CLIENTE] @FechaInicial = @FechaInicial,@FechaFinal = @FechaFinal", fechas, "Ventas_Cliente_80_20.rpt");
            AssertReport(bal.getOrCreateReportComprasProveedor8020, "GetComprasProveedor80-20",
                "EXEC [DBO].[usp_AUDITANET_GET_COMPRAS_POR_PROVEEDOR] @FechaInicial = @FechaInicial,@FechaFinal = @FechaFinal", fechas, "Compras_Proveedores_80_20.rpt");
            AssertReport(bal.getOrCreateReportVentasProducto8020, "GetVentasProducto80-20",
                "EXEC [DBO].[usp_AUDITANET_GET_VENTAS_POR_PRODUCTO] @FechaInicial = @FechaInicial,@FechaFinal = @FechaFinal", fechas, "Ventas_Producto_80_20.rpt");
            AssertReport(bal.getOrCreateReportComprasProducto8020, "GetComprasProducto80-20",
                "EXEC [DBO].[usp_AUDITANET_GET_COMPRAS_POR_PRODUCTO] @FechaInicial = @FechaInicial,@FechaFinal = @FechaFinal", fechas, "Compras_Producto_80_20_04.rpt");
            AssertReport(bal.getOrCreateReportVentasTotales, "GetVentasAnual", "EXEC [DBO].[usp_AUDITANET_GET_VENTAS_TOTALES] @ANIO = @ANIO", "@ANIO", "Ventas_Totales.rpt");
            AssertReport(bal.getOrCreateReportComprasTotales, "GetComprasAnual", "EXEC [DBO].[usp_AUDITANET_GET_COMPRAS_TOTALES] @ANIO = @ANIO", "@ANIO", "Compras_Totales.rpt");
            AssertReport(bal.getOrCreateReportIngresosVsEgresos, "IngresoVsEgresoAnual", "EXEC [DBO].[usp_AUDITANET_GET_COMPRAS_TOTALES] @ANIO = @ANIO", "@ANIO", "ResumenIngresoVsEgreso.rpt");
            AssertReport(bal.getOrCreateReportProductsAnual, "GetProductosAnual2",
                "EXEC [DBO].[SP_AUD_RESUMENPRODUCTOSANUAL] @ORIGEN=@ORIGEN, @ANIO = @ANIO", "@ORIGEN,@ANIO", "rpt_aud_products01_0_2.rpt");
            // The attached bytes come from the resource "Ventas_Totales03", while the file name
            // kept is "Ventas_Totales.rpt".
            Assert.Equal(ReportFixtures.Bytes("Ventas_Totales03"), CLS_HostRegistry.Find<CLS_FileAttachInfo>("dbCONF_REPORTES/" + ReportFixtures.Report("GetVentasAnual").Id).FileData);

            // The origin question of the products report opens the help over the gOrigen book.
            var help = CLS_HostRegistry.List<CLS_TabEstInfo>().Single(h => h.Description == "AYUDA-OrigenComprobante");
            Assert.Equal(help.Id, CLS_HostRegistry.Find<CLS_ReportQuestionInfo>("GetProductosAnual/@ORIGEN").HelpId);
            Assert.Equal("gOrigen", help.TableName);

            bal.VerifyTruncateTableSP();
            // Only the last command sent is checked.
            Assert.Equal(Res("usp_TruncateTable"), SqlHelper.Log.Last().CommandText);
        }

        [Fact]
        public void ReportsBAL_SecondCallFindsTheRegisteredReport_AndLeavesOneTheChkMayNotUpdate()
        {
            var bal = new CLS_Reports_BAL();
            int id = bal.GetOrCreateResumenAnual();
            // The repeat call must find the report, not register a second one.
            Assert.Equal(id, bal.GetOrCreateResumenAnual());
            Assert.Single(CLS_HostRegistry.List<CLS_ReportInfo>(), r => r.Name == "AuditaNet_ResumenAnual");

            // The cube's source report, GetProductosAnual, exists afterwards although this test
            // never asked for it. A second call must add no second cube.
            bal.CreateProductsCube();
            bal.CreateProductsCube();
            CLS_OLAPCubeInfo cube = Assert.Single(CLS_HostRegistry.List<CLS_OLAPCubeInfo>());
            Assert.Equal("ResumenAnualProductos", cube.Name);
            Assert.Equal(ReportFixtures.Report("GetProductosAnual").Id, cube.ReportSourceId);
            Assert.Equal(Res("CuboProductos"), System.Text.Encoding.UTF8.GetString(CLS_HostRegistry.Find<CLS_FileAttachInfo>("OlapCubeLayout/" + cube.Id).FileData));

            CLS_ReportInfo kept = ReportFixtures.Report("AuditaNet_ResumenAnual");
            // With ActualizarPorChk off, a later GetOrCreate must return the same id and keep the
            // edited SQL instead of rewriting it from the resource.
            kept.ActualizarPorChk = false;
            kept.SQLStatement = "SELECT 'editado por el usuario'";
            Assert.Equal(id, bal.GetOrCreateResumenAnual());
            Assert.Equal("SELECT 'editado por el usuario'", ReportFixtures.Report("AuditaNet_ResumenAnual").SQLStatement);
        }

        [Fact]
        public void ReportsBAL_VerifyDefaultProcedures_CreatesMissingAndAltersExistingOnes()
        {
            // Only this procedure is reported as existing, so it alone is altered. The other ten
            // are created.
            SqlHelper.QueueScalar("name='usp_RPT_GET_PAGOSSAT'", 1);

            new CLS_Reports_BAL().VerifyDefaultProcedures();

            string[] scripts = SqlHelper.Log.Select(e => e.CommandText).Where(t => t.Contains("PROCEDURE")).ToArray();
            Assert.Equal(11, scripts.Length);
            // The scripts are expected in a fixed order: company info first, bulk insert last.
            Assert.Equal(Res("SP_get_Company_Info"), scripts[0]);
            Assert.Equal(Res("SP_BulkInsertToTables"), scripts[10]);
            string pagos = Assert.Single(scripts, s => s.Contains("[usp_RPT_GET_PAGOSSAT]"));
            Assert.StartsWith("-- usp_RPT_GET_PAGOSSAT", pagos);
            Assert.Contains("ALTER PROCEDURE [dbo].[usp_RPT_GET_PAGOSSAT]", pagos);
            Assert.Contains("INNER JOIN ComplementosPagosPagoSAT P", pagos);
            Assert.Contains("LEFT JOIN ComplementosPagosDoctoRelacionadoSAT D", pagos);
            // 10 CREATE plus the 1 ALTER make up the 11 scripts counted above.
            Assert.Equal(10, scripts.Count(s => s.Contains("CREATE PROCEDURE")));
            string qr = Assert.Single(scripts, s => s.Contains("[RPT_USP_GetQRCode]"));
            Assert.Contains("LEFT JOIN eFact_QRCode Q", qr);
            Assert.DoesNotContain("dbQRCode", qr);
            string comext = Assert.Single(scripts, s => s.Contains("[usp_RPT_GET_COMERCIOEXTERIORSAT]"));
            Assert.Contains("ComercioExteriorMercanciaSAT", comext);
            Assert.DoesNotContain("dbMERC", comext);
            Assert.DoesNotContain("Aud_IR ", Assert.Single(scripts, s => s.Contains("[usp_RPT_AuditanetRetenciones]")));
        }

        [Fact]
        public void ResumenAnualMensualCancelados_SendTheirProcedureWithTheUsersInitials_AndHandBackItsRows()
        {
            var bal = new CLS_gMaestraSAT_BAL();
            SqlHelper.QueueResult("usp_RPT_AuditaNet_ResumenAnual", Table(new[] { "NumMes", "Origen", "Total" }, new object[] { "1", "CLIENTES", "1160.00" }));
            SqlHelper.QueueResult("usp_RPT_AuditaNet_ResumenMensual", Table(new[] { "Dia", "Total" }, new object[] { "5", "10" }, new object[] { "6", "20" }));

            DataTable anual = bal.GetResumenAnual(2024, "CLIENTES");
            DataTable mensual = bal.GetResumenMensual(2024, 3, true, "PROVEEDORES");
            bal.GetResumenMensual(2024, 3, false, "");
            DataTable cancelados = bal.GetResumenMensualCancelados(2024, 3, "CLIENTES", CLS_Reports_BAL.ResumenMensualCanceladosReportName);

            Assert.Equal("1160.00", anual.Rows[0]["Total"]);
            Assert.Equal(2, mensual.Rows.Count);
            // No result is queued for the cancelados procedure, so it must come back as an empty
            // table, not null.
            Assert.Equal(0, cancelados.Rows.Count);
            // Parameters appear sorted by name. Booleans go out as 1/0, an empty origin as an
            // empty value, and the initials are not among the method's arguments.
            string[] calls = SqlHelper.Log.Select(e => e.CommandType + " " + e).ToArray();
            Assert.Equal(new[]
            {
                "StoredProcedure EXEC usp_RPT_AuditaNet_ResumenAnual -- @Anio=2024, @Iniciales=ADM, @Origen=CLIENTES",
                "StoredProcedure EXEC usp_RPT_AuditaNet_ResumenMensual -- @Anio=2024, @Cancelados=1, @Iniciales=ADM, @Mes=3, @Origen=PROVEEDORES",
                "StoredProcedure EXEC usp_RPT_AuditaNet_ResumenMensual -- @Anio=2024, @Cancelados=0, @Iniciales=ADM, @Mes=3, @Origen=",
                "StoredProcedure EXEC USP_RPT_AuditaNET_ResumenMensualCancelados -- @Anio=2024, @Iniciales=ADM, @Mes=3, @Origen=CLIENTES",
            }, calls);
            // Every call must go through the test's connection string.
            Assert.All(SqlHelper.Log, e => Assert.Equal(Conn, e.ConnectionString));
        }

        [Fact]
        public void ClientSupplierResume_CreatesItsProcedureOnce_AndCubeOverItsReport()
        {
            var bal = new CLS_gMaestraSAT_BAL();
            Assert.True(bal.getClientSupplierResume());
            string create = Assert.Single(Sent("CREATE PROCEDURE")).CommandText;
            Assert.StartsWith("CREATE PROCEDURE [dbo].[AUDITANET_GET_CLIENTSUPPLIER_RESUME]", create);
            Assert.Contains("RFC = case when OrigenSAT = 'Proveedores' then RFCEmisorSAT else RFCReceptorSAT end", create);
            Assert.Contains("IVA= case when OrigenSAT = 'Clientes' and TipoComprobanteSAT = 'ingreso' then case when TipoCambioSAT != 0 then IvaSAT * TipoCambioSAT else IvaSAT end", create);
            Assert.Contains("else case when TipoCambioSAT != 0 then TotalSAT * TipoCambioSAT * -1 else TotalSAT * -1 end end,", create);
            Assert.EndsWith("CanceladoSAT as Cancelado from gMaestraSAT where AnioSAT = @ANIO END", create);

            SqlHelper.ClearLog();
            // Once the procedure is reported as existing, the method still returns true but sends
            // no CREATE.
            SqlHelper.QueueScalar("name='AUDITANET_GET_CLIENTSUPPLIER_RESUME'", 1);
            Assert.True(bal.getClientSupplierResume());
            Assert.Empty(Sent("CREATE PROCEDURE"));

            bal.CreateClientSupplierCube();
            bal.CreateClientSupplierCube();
            CLS_OLAPCubeInfo cube = Assert.Single(CLS_HostRegistry.List<CLS_OLAPCubeInfo>());
            CLS_ReportInfo report = ReportFixtures.Report("GetResumenClientSuplier");
            Assert.Equal("ResumenAnualClientSupplier", cube.Name);
            Assert.Equal(report.Id, cube.ReportSourceId);
            // This report is SelectAlias; the gMaestraSAT report definitions below are plain
            // Select.
            Assert.Equal(CLS_ReportInfo.eReportType.SelectAlias, report.ReportType);
            Assert.Contains("FROM GMAESTRASAT WHERE ANIOSAT = @ANIO AND CANCELADOSAT = 0", report.SQLStatement);
            Assert.Equal("@ANIO,@ORIGEN", ReportFixtures.Questions("GetResumenClientSuplier"));
            Assert.Equal(Res("OlapCube20150804171813"), System.Text.Encoding.UTF8.GetString(CLS_HostRegistry.Find<CLS_FileAttachInfo>("OlapCubeLayout/" + cube.Id).FileData));
        }

        [Fact]
        public void MaestraSAT_ReportDefinitions_AreRegisteredOnceWithTheirTables()
        {
            var bal = new CLS_gMaestraSAT_BAL();
            var cases = new (Func<int> Create, string Name, string Sql, string Questions)[]
            {
                (bal.GetOrCreateReportReporteFacturaResumen, "ReporteFacturasResumen", Res("scr_ReporteFacturasResumen")
                    .Replace("<GMAESTRASAT>", "gMaestraSAT").Replace("<GCOMPROBANTESATENC>", "gComprobanteSATENC"), "@FECHA_I,@FECHA_F,@ORIGEN"),
                (bal.GetOrCreateReportReporteFacturaDetallado, "ReporteFacturasDetallado", Res("scr_ReporteFacturasDetallado")
                    .Replace("<GCOMPROBANTESATENC>", "gComprobanteSATENC").Replace("<GCOMPROBANTESATDET>", "gComprobanteSATDET"), "@FECHA_I,@FECHA_F,@ORIGEN"),
                (bal.GetOrCreateReportReporteVentasxCliente, "GetVentasCliente_100", Res("scr_GetVentasCliente_100")
                    .Replace("<GMAESTRASAT>", "gMaestraSAT").Replace("<GCOMPROBANTESATENC>", "gComprobanteSATENC"), "@FECHAINICIAL,@FECHAFINAL"),
                (bal.GetOrCreateReportReporteVentasxProducto, "GetVentasProducto_100", Res("scr_GetVentasProducto_100"), "@FECHAINICIAL,@FECHAFINAL"),
                (bal.GetOrCreateReportReporteComprasxProveedor, "GetComprasProveedor_100", Res("scr_GetComprasProveedor_100")
                    .Replace("<GMAESTRASAT>", "gMaestraSAT").Replace("<GCOMPROBANTESATENC>", "gComprobanteSATENC"), "@FECHAINICIAL,@FECHAFINAL"),
                (bal.GetOrCreateReportReporteComprasxProducto, "GetComprasProducto_100", Res("scr_GetComprasProducto_100"), "@FECHAINICIAL,@FECHAFINAL"),
                (bal.GetOrCreateReportReporteFacturasDuplicadas, "FacturasDuplicadas", Res("scr_FacturasDuplicadas").Replace("<GMAESTRASAT>", "gMaestraSAT"), ""),
                (bal.GetOrCreateReportReporteHistorialdeSolicitudesXUsuario, "HistorialdeSolicitudesXUsuario",
                    Res("scr_HistorialdeSolicitudesXUsuario").Replace("<SATWSSOLICITUD>", "SATWSSolicitud"), ""),
            };
            foreach (var c in cases)
            {
                int id = c.Create();
                CLS_ReportInfo report = ReportFixtures.Report(c.Name);
                Assert.True(id > 0 && report.Id == id, c.Name);
                Assert.Equal(CLS_ReportInfo.eReportType.Select, report.ReportType);
                Assert.Equal(c.Sql, report.SQLStatement);
                // Strips "<=", "<>" and "< " so that only an unreplaced "<NAME>" placeholder can
                // still contain "<". Any other "<" followed directly by a character would fail
                // this check too.
                Assert.DoesNotContain("<", report.SQLStatement.Replace("<=", "").Replace("<>", "").Replace("< ", ""));
                Assert.Equal(c.Questions, ReportFixtures.Questions(c.Name));
                // A second call here returns 0 rather than the existing id, unlike
                // CLS_Reports_BAL, whose repeat calls hand back the same id.
                Assert.Equal(0, c.Create());
            }
            // One report per case proves that the 0-returning second call registered nothing.
            Assert.Equal(cases.Length, CLS_HostRegistry.List<CLS_ReportInfo>().Count);
        }

        /// <summary>
        /// The value types here fix the column types: IdConcepto decimal, NoImpuestos int, Tasa and
        /// the amounts double. Changes must use the same types, for example 10m and 0.10.
        /// </summary>
        private static readonly object[] Egreso =
        {
            "IdConcepto", 0m, "IdComprobante", 1, "UUID", "A1B2C3D4-0000-4000-8000-000000000001", "Descripcion", "Servicio",
            "Impuesto", "002", "Tasa", 0.16, "BaseIva", 100.0, "ImporteIVA", 16.0, "NoImpuestos", 1,
        };

        [Fact]
        public void ReporteEgresos_MergesConceptsWithTwoTaxesIntoVarios_WithTheTaxesAsDetail()
        {
            // Rows 1 and 2 share IdConcepto 10 and have NoImpuestos 2, so they merge into one
            // VARIOS row: ImporteIVA 16+10=26, Tasa 0.16+0.10=0.26, BaseIva 100+100=200. Row 3
            // (IdConcepto 11) has a single tax and stays as it came: "002", 8.0.
            SqlHelper.QueueResult("SP_REPORT_EGRESOS_EVVETRA", ReportFixtures.Rows(Egreso,
                new object[] { "IdConcepto", 10m, "NoImpuestos", 2 },
                new object[] { "IdConcepto", 10m, "NoImpuestos", 2, "Impuesto", "001", "Tasa", 0.10, "ImporteIVA", 10.0 },
                new object[] { "IdConcepto", 11m, "BaseIva", 50.0, "ImporteIVA", 8.0 }));

            // The RFC is trimmed before it is sent, and dates go out as yyyy-MM-dd.
            DataSet data = new CLS_Reportes_EvveTra_DAL().GetReporteEgresos(new DateTime(2024, 1, 1), new DateTime(2024, 1, 31), " AAA010101AAA ");

            Assert.Equal("EXEC SP_REPORT_EGRESOS_EVVETRA -- @FHAFN=2024-01-31, @FHAINI=2024-01-01, @RFC=AAA010101AAA", SqlHelper.Log.Single().ToString());
            DataTable enc = data.Tables["ENC"], det = data.Tables["DET"];
            Assert.Equal(2, enc.Rows.Count);
            DataRow varios = enc.Rows[0];
            Assert.Equal("VARIOS", varios["Impuesto"]);
            Assert.Equal(26.0, (double)varios["ImporteIVA"], 6);
            Assert.Equal(0.26, (double)varios["Tasa"], 6);
            Assert.Equal(200.0, (double)varios["BaseIva"], 6);
            Assert.Equal("002", enc.Rows[1]["Impuesto"]);
            Assert.Equal(8.0, enc.Rows[1]["ImporteIVA"]);
            DataRow[] taxes = varios.GetChildRows("Impuestos");
            Assert.Equal(new[] { "002", "001" }, taxes.Select(t => (string)t["Impuesto"]));
            Assert.Equal(new[] { 16.0, 10.0 }, taxes.Select(t => (double)t["Importe"]));
            Assert.Equal(2, det.Rows.Count);
            Assert.Empty(enc.Rows[1].GetChildRows("Impuestos"));

            // Concepts with one tax each: no detail; no rows at all: no report.
            SqlHelper.QueueResult("SP_REPORT_EGRESOS_EVVETRA", ReportFixtures.Rows(Egreso, new object[0]));
            DataSet single = new CLS_Reportes_EvveTra_DAL().GetReporteEgresos(DateTime.Today, DateTime.Today, "");
            Assert.Equal(new[] { "ENC" }, single.Tables.Cast<DataTable>().Select(t => t.TableName));
            // Nothing is queued, so the procedure returns no rows, and the DAL returns null rather
            // than an empty DataSet.
            Assert.Null(new CLS_Reportes_EvveTra_DAL().GetReporteEgresos(DateTime.Today, DateTime.Today, ""));

            // Its procedure is created from the resource when the database lacks it, and left alone otherwise.
            SqlHelper.ClearLog();
            new CLS_Reportes_EvveTra_DAL().VerifyStoreProcedureEgresos();
            SqlHelper.QueueScalar("name='SP_REPORT_EGRESOS_EVVETRA'", 1);
            new CLS_Reportes_EvveTra_DAL().VerifyStoreProcedureEgresos();
            Assert.Equal(Res("SP_REPORT_EGRESOS_EVVETRA"), Assert.Single(Sent("CREATE PROCEDURE")).CommandText);
            // Two existence checks plus the single CREATE; the second verify sends nothing else.
            Assert.Equal(3, SqlHelper.Log.Count);
        }

        [Fact]
        public void DashboardEmpresaVsSATAnual_IsRegisteredOnceWithItsLayoutAndFilters()
        {
            var bal = new CLS_DashboardDefaultBAL();
            int id = bal.GetOrCreateEmpresaVsSATAnual();

            CLS_DashboardInfo dashboard = Assert.Single(CLS_HostRegistry.List<CLS_DashboardInfo>());
            Assert.Equal(id, dashboard.Id);
            Assert.Equal("eDash_EmpresaVsSATAnual", dashboard.Name);
            Assert.Equal(CLS_DashboardInfo.eDashboardType.XML, dashboard.DashboardType);
            Assert.Equal("Dash_EmpresaVsSATAnual.xml", dashboard.XMLName);
            Assert.Equal(Res("Dash_EmpresaVsSATAnual"), dashboard.XMLContent);
            Assert.Equal(new[] { "eDash_EmpresaVsSATAnual/@ANIO", "eDash_EmpresaVsSATAnual/@ORIGEN", "eDash_EmpresaVsSATAnual/@INICIALES" },
                CLS_HostRegistry.Summary()["CLS_DashboardQuestionInfo"]);

            // With UpdateByChk off, the repeat call keeps the edited description.
            dashboard.UpdateByChk = false;
            dashboard.Description = "editado";
            Assert.Equal(id, bal.GetOrCreateEmpresaVsSATAnual());
            Assert.Equal("editado", Assert.Single(CLS_HostRegistry.List<CLS_DashboardInfo>()).Description);
        }

        [Fact]
        public void ComprobantePrintFormat_RegistersTheQueryOverTheSelectedInvoices_AndItsRpt()
        {
            int id = new CLS_gComproanteSAT_BAL().GetOrCreateDefaultFormatPrint();

            CLS_ReportInfo report = ReportFixtures.Report("GetComprobantesSAT");
            Assert.Equal(id, report.Id);
            Assert.Equal(CLS_ReportInfo.eReportType.SQLQuery, report.ReportType);
            string sql = report.SQLStatement;
            Assert.StartsWith("Declare @nQuery nvarchar(max)", sql);
            Assert.Contains("SET @nQuery = N'SELECT GCOMPROBANTESATENC.IDGMAESTRASAT, GCOMPROBANTESATENC.TOTALSAT,", sql);
            Assert.Contains("GMAESTRASAT.FECHAFACTURACIONSAT, GMAESTRASAT.VersionSAT, GMAESTRASAT.MonedaSAT,", sql);
            Assert.Contains("FROM GCOMPROBANTESATDET LEFT OUTER JOIN GCOMPROBANTESATENC ON GCOMPROBANTESATDET.NUM_DOC = GCOMPROBANTESATENC.NUM_DOC", sql);
            Assert.Contains("JOIN GMAESTRASAT ON GMAESTRASAT.NUM_DOC = GCOMPROBANTESATENC.IDGMAESTRASAT", sql);
            // The selected ids are spliced into the statement text, so the question's value must
            // be a list that fits inside IN (...).
            Assert.Contains("WHERE  GCOMPROBANTESATENC.IDGMAESTRASAT IN ('+@gMaestraIds+')'", sql);
            // The statement ends with Environment.NewLine, so the expected text depends on the
            // platform's line ending.
            Assert.EndsWith("exec (@nQuery)" + Environment.NewLine, sql);
            Assert.Equal("@gMaestraIds", ReportFixtures.Questions("GetComprobantesSAT"));
            CLS_FileAttachInfo rpt = CLS_HostRegistry.Find<CLS_FileAttachInfo>("dbCONF_REPORTES/" + id);
            Assert.Equal("AuditanetRPT12_06.rpt", rpt.FileName);
            Assert.Equal(ReportFixtures.Bytes("AuditanetRPT12_06"), rpt.FileData);
            // Unlike the gMaestraSAT reports, a repeat call returns the existing id.
            Assert.Equal(id, new CLS_gComproanteSAT_BAL().GetOrCreateDefaultFormatPrint());
        }
    }
}
