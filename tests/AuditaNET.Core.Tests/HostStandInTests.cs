using System.Data;
using System.IO;
using System.Reflection;
using ClosedXML.Excel;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using Xunit;

namespace AuditaNET.Core.Tests
{
    /// <summary>Jobs that write through the host's book functions, and the workbook the 69-B job writes.</summary>
    public class HostStandInTests : TestBase
    {
        [Fact]
        public void FielTemporal_SaveInsertsNewAndUpdatesExisting_GetFIELInfoReadsTheLastRowOrNothing()
        {
            var bal = new CLS_FielTemporal_BAL();
            var fiel = new CLS_FielTemporalInfo { RutaCertificado = "c:\\fiel\\a.cer", RutaKey = "c:\\fiel\\a.key", RFC = "", ClavePrivada = "se'creta" };

            int id = bal.Save(fiel);

            Assert.True(id > 0);
            var insert = Assert.Single(Sent("INSERT INTO"));
            Assert.Contains("Aud_FielTemporal", insert.CommandText);
            Assert.Contains("c:\\fiel\\a.cer", insert.CommandText);
            Assert.Contains("se''creta", insert.CommandText);
            Assert.Equal(Conn, insert.ConnectionString);

            fiel.Id = id;
            fiel.RFC = "AAA010101AAA";
            bal.Save(fiel);
            var update = Assert.Single(Sent("UPDATE"));
            Assert.Contains("AAA010101AAA", update.CommandText);
            Assert.Contains("NUM_DOC = " + id, update.CommandText);

            Assert.Null(bal.GetFIELInfo());
            LORVAVEX.PROCNASA.DataAccess.SqlHelper.QueueResult("Aud_FielTemporal",
                Table(new[] { "Num_Doc", "RutaCertificado", "RutaKey", "ClavePrivada", "RFC" }, new object[] { 7, "a.cer", "a.key", "x", "AAA010101AAA" }));
            var read = bal.GetFIELInfo();
            Assert.Equal(7, read.Id);
            Assert.Equal("AAA010101AAA", read.RFC);
        }

        [Fact]
        public void Articulo69B_ExportarExcel_WritesOneSheetPerTable()
        {
            var data = new DataSet();
            DataTable definitivos = data.Tables.Add("Definitivos");
            definitivos.Columns.Add("RFC");
            definitivos.Columns.Add("RazonSocial");
            definitivos.Rows.Add("AAA010101AAA", "Proveedor Uno");
            data.Tables.Add("Vacia").Columns.Add("RFC");

            MethodInfo export = typeof(CLS_Articulo69B_BAL).GetMethod("ExportarExcel", BindingFlags.NonPublic | BindingFlags.Instance);
            bool written = (bool)export.Invoke(new CLS_Articulo69B_BAL(), new object[] { data, TempDir, "Resultado" });

            Assert.True(written);
            using (var book = new XLWorkbook(new FileStream(Path.Combine(TempDir, "Resultado.xls"), FileMode.Open, FileAccess.Read)))
            {
                Assert.Equal("Definitivos", book.Worksheet(1).Name);
                Assert.Equal("Vacia", book.Worksheet(2).Name);
                Assert.Equal("RFC", book.Worksheet(1).Cell("A1").GetString());
                Assert.True(book.Worksheet(1).Cell("A1").Style.Font.Bold);
                Assert.Equal("Proveedor Uno", book.Worksheet(1).Cell("B2").GetString());
            }
        }
    }
}
