using System;
using System.Collections.Generic;
using System.Linq;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ContabilidadElectronica;
using Xunit;
using static AuditaNET.Core.Tests.PaperHost;

namespace AuditaNET.Core.Tests
{
    /// <summary>16.1: the chart of accounts stored in its book.</summary>
    public class ContabilidadElectronicaTests : TestBase
    {
        private static CLS_CatalogoCuentas_v1_3_Info.Catalogo Catalogo()
        {
            return new CLS_CatalogoCuentas_v1_3_Info.Catalogo
            {
                Version = "1.3", RFC = "AAA010101AAA", Mes = "03", Anio = "2024",
                Ctas = new List<CLS_CatalogoCuentas_v1_3_Info.Ctas>
                {
                    new CLS_CatalogoCuentas_v1_3_Info.Ctas { CodAgrup = "100", NumCta = "1000", Desc = "Activo", Nivel = "1", Natur = "D" },
                    new CLS_CatalogoCuentas_v1_3_Info.Ctas { CodAgrup = "102.01", NumCta = "1020", Desc = "Bancos nacionales", Nivel = "2", Natur = "D", SubCtaDe = "1000" },
                }
            };
        }

        [Fact]
        public void CatalagoCuenta_InsertUpdateDelete_ChartWithTwoAccounts_RefusesAnUnknownPeriod()
        {
            Type type = typeof(CLS_CatalogoCuentas_v1_3_Info).Assembly.GetType("LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.ContabilidadElectronica.CLS_CatalagoCuenta_DAL");
            object dal = Activator.CreateInstance(type); // internal class of the library
            object Call(string method, params object[] args) { return type.GetMethod(method).Invoke(dal, args); }
            var catalogo = Catalogo();

            int id = (int)Call("Insert", catalogo);
            var header = Fields(Assert.Single(Sent("INSERT INTO Aud_CatalogoCuenta (")).CommandText);
            Assert.Equal(id.ToString(), header["NUM_DOC"]);
            Assert.Equal("2024", header["AnioSAT"]);
            Assert.Equal("'03'", header["MesSAT"]);
            Assert.Equal("'AAA010101AAA'", header["RFC"]);
            Assert.Equal("'1.3'", header["Version"]);
            var cuentas = Sent("INSERT INTO Aud_CatalogoCuentaDET").Select(e => Fields(e.CommandText)).ToArray();
            Assert.Equal(2, cuentas.Length);
            Assert.All(cuentas, c => Assert.Equal(id.ToString(), c["NUM_DOC"]));
            Assert.Equal(new[] { "100", "102.01" }, cuentas.Select(c => c["CodAgrup"]));
            Assert.Equal(new[] { "NULL", "'1000'" }, cuentas.Select(c => c["SubCtaDe"]));
            Assert.Equal("'Bancos nacionales'", cuentas[1]["Desc"]);

            LORVAVEX.PROCNASA.DataAccess.SqlHelper.ClearLog();
            catalogo.Id = id;
            catalogo.Ctas[1].Desc = "Bancos";
            Assert.Equal(id, (int)Call("Update", catalogo));
            Assert.EndsWith("WHERE NUM_DOC = " + id, Assert.Single(Sent("UPDATE Aud_CatalogoCuenta SET")).CommandText);
            Assert.Single(Sent("DELETE FROM Aud_CatalogoCuentaDET WHERE NUM_DOC = " + id));
            Assert.Equal("'Bancos'", Fields(Sent("INSERT INTO Aud_CatalogoCuentaDET").Last().CommandText)["Desc"]);

            LORVAVEX.PROCNASA.DataAccess.SqlHelper.ClearLog();
            Call("Delete", 0, "03");
            Call("Delete", 2024, "Marzo");
            Assert.Empty(LORVAVEX.PROCNASA.DataAccess.SqlHelper.Log);
            Call("Delete", 2024, "03");
            Assert.Equal(new[]
            {
                "DELETE DET FROM Aud_CatalogoCuentaDET DET INNER JOIN Aud_CatalogoCuenta ENC ON ENC.NUM_DOC = DET.NUM_DOC WHERE ENC.MesSAT = 3 AND ENC.AnioSAT = '2024';",
                "DELETE FROM Aud_CatalogoCuenta WHERE MesSAT = 3 AND AnioSAT = '2024';"
            }, LORVAVEX.PROCNASA.DataAccess.SqlHelper.Log.Select(e => e.CommandText));
        }
    }
}
