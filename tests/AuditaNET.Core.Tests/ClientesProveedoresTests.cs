using System;
using System.IO;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using Xunit;

namespace AuditaNET.Core.Tests
{
    /// <summary>Section 15: the supplier and client views, filters, subsets, reports and buttons the install registers.</summary>
    public class ClientesProveedoresTests : TestBase
    {
        /// <summary>Runs the registrations as ChkAuditaNET's verifyDefaultIntegrador does for suppliers or clients.</summary>
        private static Action Registrations(string party, int integrador)
        {
            // Any party other than "Proveedor" takes the client path, so the two theories cover
            // both branches.
            if (party == "Proveedor")
            {
                var supplier = new CLS_Proveedores_BAL();
                // The closure reuses one BAL instance, so both install() calls run through the
                // same object, as repeated verifies would.
                return () =>
                {
                    supplier.getOrCreateDefaultView();
                    supplier.getOrCreateDefaultFilter();
                    // The subset has to exist before its Id can be passed in to attach the button
                    // to it.
                    supplier.addButontoSubset(supplier.createDefaultSubset().Id);
                    supplier.addButon2Integrador(integrador);
                    supplier.addButon2IntegradorDetalle(integrador);
                    supplier.addProductsSupplierButon2Integrador(integrador);
                    supplier.addProductsSupplierButon2IntegradorDetalle(integrador);
                    supplier.getOrCreateProductSupplierSubset();
                };
            }
            var client = new CLS_Clientes_BAL();
            return () =>
            {
                client.getOrCreateDefaultView();
                client.getOrCreateDefaultFilter();
                client.addButontoSubset(client.createDefaultSubset().Id);
                client.addButon2Integrador(integrador);
                client.addButon2IntegradorDetalle(integrador);
                client.addProductsClientButon2Integrador(integrador);
                client.addProductsClientButon2IntegradorDetalle(integrador);
                client.getOrCreateProductClientSubset();
            };
        }

        private static string Snapshot()
        {
            // Keys are sorted so the string does not depend on the registry's enumeration order.
            // Equal snapshots mean the second run added or changed nothing.
            return string.Join("|", CLS_HostRegistry.Summary().OrderBy(k => k.Key).Select(k => k.Key + ":" + string.Join(",", k.Value)));
        }

        [Theory]
        [InlineData("Proveedor", "Supplier", "Proveedores", "RFCEmisorSAT", "Historial en Lista Negra SAT")]
        [InlineData("Cliente", "Cliente", "Clientes", "RFCReceptorSAT", "Historial en Lista Negra SAT Clientes")]
        public void Install_RegistersViewFilterSubsetsReportsAndButtons_EachOnce(string party, string reportSuffix, string origen, string rfcField, string blackList)
        {
            PaperHost.Install(new CLS_gMaestraSAT_BAL().GetBookStructure("AuditaNET"));
            // The integrador Id is resolved once. It feeds both installs and is checked later as
            // the IntegradorPrincipal button's IdConfiguracion.
            int integrador = party == "Proveedor" ? new CLS_AdditionalComponentsBAL.eSupplier().GetOrCreateDefaultIntegrador().Id
                : new CLS_AdditionalComponentsBAL.eClient().GetOrCreateDefaultIntegrador().Id;
            Action install = Registrations(party, integrador);

            install();
            string first = Snapshot();
            install();
            Assert.Equal(first, Snapshot()); // a second install finds every registration

            CLS_ReportInfo report = CLS_HostRegistry.Find<CLS_ReportInfo>("eFacturas" + reportSuffix);
            CLS_SubsetInfo subset = CLS_HostRegistry.Find<CLS_SubsetInfo>("Subset-Facturas" + party);
            Assert.Equal(report.Id, subset.SourceId);
            Assert.Equal(CLS_SubsetInfo.eSubSetSourceType.Report, subset.SourceType);
            Assert.True(subset.ReadOnly);
            Assert.Contains("FROM gComprobanteSATENC C", report.SQLStatement);
            Assert.Equal("TEXTO", CLS_HostRegistry.Find<CLS_ReportQuestionInfo>(report.Name + "/@RFC").FieldType);

            CLS_Template book = new CLS_Template("gMaestraSAT");
            CLS_TemplateFilters filter = CLS_HostRegistry.Find<CLS_TemplateFilters>(book.Id + "/Facturas por " + party);
            // For suppliers this reads "[CanceladoSAT] = 0 AND [OrigenSAT] = 'Proveedores' AND
            // [RFCEmisorSAT] = @RFC".
            Assert.Equal(string.Format("[CanceladoSAT] = 0 AND [OrigenSAT] = '{0}' AND [{1}] = @RFC", origen, rfcField), filter.FilterSelection);
            Assert.Equal(rfcField, Assert.Single(filter.FilterCollection).FieldName);

            CLS_Template view = new CLS_Template("Facturas" + party);
            Assert.Equal("gMaestraSAT", view.ParentTemplate);
            // RFCEmisorSAT is hidden in both the supplier and the client view.
            Assert.True(view.Fields.GetField("RFCEmisorSAT", 'E').Hide);
            Assert.True(view.Fields.GetField("UUIDSAT", 'E').Hide);
            Assert.False(view.Fields.GetField("TotalSAT", 'E').Hide);
            Assert.Equal(4, view.Fields.GetField("SerieSAT", 'E').TabIndex);
            Assert.Equal("c3", view.Fields.GetField("SubtotalSAT", 'E').DisplayFormat);

            var buttons = CLS_HostRegistry.List<CLS_ButtonInfo>();
            // Assert.Single fails on zero matches or on duplicates, so each prompt and section
            // pair must appear exactly once.
            CLS_ButtonInfo Button(string prompt, string section) { return Assert.Single(buttons, b => b.Prompt == prompt && b.ProgramSectionName == section); }
            // 7 = 2 subset buttons (comprobante, XML) + 1 black-list button + 2 sections × 2
            // integrador buttons (facturas, productos).
            Assert.Equal(7, buttons.Count);
            CLS_ButtonInfo comprobante = Button("Visualizar Comprobante " + party, "Subconjunto");
            Assert.Equal(subset.Id, comprobante.IdConfiguracion);
            Assert.Equal(CLS_HostRegistry.Find<CLS_ReportInfo>("GetComprobantesSAT").Id.ToString(), comprobante.OptionTypeId);
            Assert.Equal("FILTER_RESP01=&ID", comprobante.MinetraParameters);
            CLS_ButtonInfo xml = Button("Visualizar XML " + party, "Subconjunto");
            Assert.Equal("AuditaNET.exe", xml.ExeFullPath);
            Assert.Equal("&USR &PASS VERXMLPAGOS &ID", xml.ExeParameters);
            CLS_ButtonInfo lista = Button(blackList, "IntegradorPrincipal");
            Assert.Equal(integrador, lista.IdConfiguracion);
            Assert.Equal("BlackListsNET.exe", lista.ExeFullPath);
            Assert.Equal("&USR &PASS BLAJ &RFC", lista.ExeParameters);
            CLS_SubsetInfo products = CLS_HostRegistry.Find<CLS_SubsetInfo>(party == "Proveedor" ? "eProductSupplier" : "eProductClient");
            Assert.Equal(CLS_HostRegistry.Find<CLS_ReportInfo>(party == "Proveedor" ? "GetProductsSupplier" : "GetProductsClient").Id, products.SourceId);
            foreach (string section in new[] { "IntegradorPrincipal", "IntegradorDetalle" })
            {
                Assert.Equal(subset.Id.ToString(), Button("SAT Facturas X " + party, section).OptionTypeId);
                Assert.Equal(products.Id.ToString(), Button("SAT Productos X " + party, section).OptionTypeId);
                Assert.Equal("FILTER_PARM01=&RFC", Button("SAT Productos X " + party, section).MinetraParameters);
            }
            Assert.All(buttons, b => Assert.True(new FileInfo(b.IconPath).Length > 0)); // its icon, written under <StartupPath>/CXCTmp
            // Removes the icon files the install wrote to disk.
            foreach (CLS_ButtonInfo b in buttons) File.Delete(b.IconPath);
        }
    }
}
