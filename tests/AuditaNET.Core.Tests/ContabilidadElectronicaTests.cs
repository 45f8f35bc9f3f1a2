using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Xml.Serialization;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ContabilidadElectronica;
using Xunit;

namespace AuditaNET.Core.Tests
{
    /// <summary>16.1: the SAT electronic-accounting catalogue is written in the SAT's namespace and read back.</summary>
    public class ContabilidadElectronicaTests
    {
        private const string CatalogoNs = "http://www.sat.gob.mx/esquemas/ContabilidadE/1_3/CatalogoCuentas";

        [Fact]
        public void CatalogoCuentas_SerializesInSatNamespace_AndReadsBack()
        {
            var catalogo = new CLS_CatalogoCuentas_v1_3_Info.Catalogo
            {
                Version = "1.3", RFC = "AAA010101AAA", Mes = "01", Anio = "2024",
                Ctas = new List<CLS_CatalogoCuentas_v1_3_Info.Ctas>
                {
                    new CLS_CatalogoCuentas_v1_3_Info.Ctas { CodAgrup = "100", NumCta = "1000", Desc = "Activo", Nivel = "1", Natur = "D" },
                    new CLS_CatalogoCuentas_v1_3_Info.Ctas { CodAgrup = "102.01", NumCta = "1020", Desc = "Bancos nacionales", Nivel = "2", Natur = "D", SubCtaDe = "1000" },
                }
            };
            var serializer = new XmlSerializer(typeof(CLS_CatalogoCuentas_v1_3_Info.Catalogo));
            var writer = new StringWriter();
            serializer.Serialize(writer, catalogo);
            string xml = writer.ToString();

            var doc = System.Xml.Linq.XDocument.Parse(xml);
            Assert.Equal(CatalogoNs, doc.Root.Name.NamespaceName);
            Assert.Equal("Catalogo", doc.Root.Name.LocalName);
            Assert.Equal(2, doc.Root.Elements(System.Xml.Linq.XName.Get("Ctas", CatalogoNs)).Count());

            var back = (CLS_CatalogoCuentas_v1_3_Info.Catalogo)serializer.Deserialize(new StringReader(xml));
            Assert.Equal("AAA010101AAA", back.RFC);
            Assert.Equal(2, back.Ctas.Count);
            Assert.Equal("1000", back.Ctas[1].SubCtaDe);
            Assert.Equal("Bancos nacionales", back.Ctas[1].Desc);
        }
    }
}
