using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Reflection;
using System.Xml.Linq;
using System.Xml.Serialization;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ContabilidadElectronica;
using Xunit;
using static AuditaNET.Core.Tests.PaperHost;

namespace AuditaNET.Core.Tests
{
    /// <summary>16.1: the chart of accounts stored in its book, and the SAT electronic-accounting XML (catalogue, balance,
    /// pólizas) written in the SAT's namespaces and read back.</summary>
    public class ContabilidadElectronicaTests : TestBase
    {
        private const string CatalogoNs = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_3/CatalogoCuentas";
        private const string BalanzaNs = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_3/BalanzaComprobacion";
        private const string PolizasNs = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_3/PolizasPeriodo";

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

        /// <summary>Serializes with the entity's own attributes and namespace declarations (its xsi/BCE/PLZ members) and
        /// answers the document.</summary>
        private static XDocument Write<T>(T entity)
        {
            var writer = new StringWriter();
            new XmlSerializer(typeof(T)).Serialize(writer, entity, new XmlSerializerNamespaces(new[] { System.Xml.XmlQualifiedName.Empty }));
            return XDocument.Parse(writer.ToString());
        }

        private static T Read<T>(string file)
        {
            using (var reader = File.OpenText(Data(file))) return (T)new XmlSerializer(typeof(T)).Deserialize(reader);
        }

        [Fact]
        public void CatalogoCuentas_SerializesInSatNamespace_AndReadsBack()
        {
            XDocument doc = Write(Catalogo());
            Assert.Equal(CatalogoNs, doc.Root.Name.NamespaceName);
            Assert.Equal("Catalogo", doc.Root.Name.LocalName);
            Assert.Equal(2, doc.Root.Elements(XName.Get("Ctas", CatalogoNs)).Count());

            var back = (CLS_CatalogoCuentas_v1_3_Info.Catalogo)new XmlSerializer(typeof(CLS_CatalogoCuentas_v1_3_Info.Catalogo)).Deserialize(doc.CreateReader());
            Assert.Equal("AAA010101AAA", back.RFC);
            Assert.Equal(2, back.Ctas.Count);
            Assert.Equal("1000", back.Ctas[1].SubCtaDe);
            Assert.Equal("Bancos nacionales", back.Ctas[1].Desc);
        }

        [Fact]
        public void Balanza_ReadFromTheSatForm_AndWrittenInItsNamespace()
        {
            var balanza = Read<CLS_BalanzaComprobacion_v1_3.Balanza>("ContabilidadElectronica/balanza.xml");
            Assert.Equal("N", balanza.TipoEnvio);
            Assert.Equal("03", balanza.Mes);
            Assert.Equal(new[] { "1000", "1020" }, balanza.Ctas.Select(c => c.NumCta));
            Assert.Equal("1650.00", balanza.Ctas[0].SaldoFin);
            Assert.Equal("100.00", balanza.Ctas[1].Haber);

            XDocument doc = Write(balanza);
            Assert.Equal(XName.Get("Balanza", BalanzaNs), doc.Root.Name);
            Assert.Equal(BalanzaNs, (string)doc.Root.Attribute(XNamespace.Xmlns + "BCE")); // the declaration read in is written back
            Assert.EndsWith("BalanzaComprobacion_1_3.xsd", (string)doc.Root.Attribute(XName.Get("schemaLocation", "http://www.w3.org/2001/XMLSchema-instance")));
            Assert.Equal("AAA010101AAA", (string)doc.Root.Attribute("RFC"));
            XElement cuenta = doc.Root.Elements(XName.Get("Ctas", BalanzaNs)).Last();
            Assert.Equal("400.00", (string)cuenta.Attribute("SaldoFin"));
            Assert.Equal("500.00", (string)cuenta.Attribute("SaldoIni"));
        }

        [Fact]
        public void Polizas_ReadFromTheSatForm_AndWrittenInItsNamespace()
        {
            var polizas = Read<Polizas>("ContabilidadElectronica/polizas.xml");
            Assert.Equal("AF", polizas.TipoSolicitud);
            Assert.Equal("ABC6912345/24", polizas.NumOrden);
            Poliza poliza = Assert.Single(polizas.Poliza);
            Assert.Equal("P-001", poliza.NumUnIdenPol);
            Assert.Equal(2, poliza.Transaccion.Count);
            CompNal cfdi = Assert.Single(poliza.Transaccion[0].CompNal);
            Assert.Equal("5B1E2C3D-4F50-4A6B-8C7D-9E0F1A2B3C4D", cfdi.UUID_CFDI);
            Assert.Equal("1160.00", cfdi.MontoTotal);
            Transferencia transferencia = Assert.Single(poliza.Transaccion[1].Transferencia);
            Assert.Equal("002", transferencia.BancoDestNal);
            Assert.Equal("1160.00", poliza.Transaccion[1].Haber);

            XDocument doc = Write(polizas);
            Assert.Equal(XName.Get("Polizas", PolizasNs), doc.Root.Name);
            Assert.Equal(PolizasNs, (string)doc.Root.Attribute(XNamespace.Xmlns + "PLZ"));
            XElement transaccion = doc.Root.Element(XName.Get("Poliza", PolizasNs)).Elements(XName.Get("Transaccion", PolizasNs)).First();
            Assert.Equal("Proveedores", (string)transaccion.Attribute("DesCta"));
            Assert.Equal("BBB010101BBB", (string)transaccion.Element(XName.Get("CompNal", PolizasNs)).Attribute("RFC"));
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
