using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using Dalvatix.Services;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Articulo69;
using LORVAVEX.PROCNASA.DataAccess;
using Xunit;

namespace AuditaNET.Core.Tests
{
    /// <summary>Section 9: the SAT article 69 / 69-B black lists, against the dalvatix replacement and local list files.</summary>
    public class Articulo69Tests : TestBase, IDisposable
    {
        private readonly Dictionary<string, object> changedSettings = new Dictionary<string, object>();
        private readonly string oldDirectory = Environment.CurrentDirectory;

        public Articulo69Tests()
        {
            Environment.CurrentDirectory = TempDir;
        }

        void IDisposable.Dispose()
        {
            Environment.CurrentDirectory = oldDirectory;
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

        private static void Queue(string contains, string[] columns, params object[][] rows)
        {
            SqlHelper.QueueResult(contains, Table(columns, rows));
        }

        private DalvatixServiceHost StartService()
        {
            var service = new DalvatixServiceHost(Data("Articulo69/Listado_Completo_69.csv"), Data("Articulo69/Listado_Completo_69-B.csv"));
            service.Start();
            Setting("AuditaNETCore_mx_com_dalvatix_www_DalvatixService", service.Url);
            return service;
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
        public void ValidateArticulo69B_MarksRowsAsCoded_TableAndRow()
        {
            using (StartService())
            {
                DataTable suppliers = Table(new[] { "RFC" }, new object[] { "CCC030303CC2" }, new object[] { "AAA010101AAA" });
                suppliers.Columns.Add("IsArticulo69B", typeof(bool));

                new CLS_Articulo69BAL().ValidateArticulo69B(suppliers);
                Assert.Equal(false, suppliers.Rows[0]["IsArticulo69B"]);
                Assert.Equal(true, suppliers.Rows[1]["IsArticulo69B"]);

                DataRow row = Table(new[] { "RFC", "IsArticulo69B" }, new object[] { "DDD040404DD3", null }).Rows[0];
                new CLS_Articulo69B_BAL().ValidateArticulo69B(row);
                Assert.Equal("False", row["IsArticulo69B"]);
                new CLS_Articulo69B_BAL().ValidateArticulo69B((DataRow)null);
            }
        }
    }
}
