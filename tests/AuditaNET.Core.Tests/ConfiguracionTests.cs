using System.IO;
using System.Linq;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;
using Xunit;
using static AuditaNET.Core.Tests.PaperHost;

namespace AuditaNET.Core.Tests
{
    /// <summary>Section 14: the general configuration (SATBrowserConfig), branches and series, the temporary FIEL.</summary>
    public class ConfiguracionTests : TestBase
    {
        /// <summary>
        /// Column order lines up with the values array handed to Table; Set finds each slot by
        /// name.
        /// </summary>
        private static readonly string[] ConfigColumns =
        {
            "NUM_DOC", "TipoFecha", "dirfacEmitidas", "dirfacRecibidas", "dirRetEmitidas", "dirRetRecibidas", "dirError", "dirProcessed", "dirImport",
            "importClient", "importProduct", "importSupplier", "importTrabajador", "importSupplierProduct", "importTrabajadorProduct", "MostrarImpuestos",
            "MostrarImpuestosSum", "MostrarImpuestosDet", "ContrasenaSAT", "FormatOutputName", "ImportarEspirit", "IDProyEspirit", "IntervalDays", "TryMonth",
            "PartDay1", "PartDay2", "frecuenciaDescarga", "descargaAutomatica", "ImportacionAutomatica", "MonitorAutomatico", "VisualizarInmediatamente",
            "TypeBackupZip", "DownloadZipPath", "ForceAnalysis", "LimpiarBitacora", "DiasAntiguedad", "OutputPath", "VisualizarResumen"
        };

        [Fact]
        public void GetGeneralConfigInfo_EmptyBookCreatesTheFoldersAndSavesTheDefaults()
        {
            CLS_GeneralConfig_Info config = null;
            // InFolder makes TempDir the working folder, so the relative default paths are created
            // under it.
            InFolder(TempDir, () => config = new CLS_GeneralConfig_BAL().GetGeneralConfigInfo());

            foreach (string dir in new[] { "FacturasEmitidas", "FacturasRecibidas", "RetencionesEmitidas", "RetencionesRecibidas", "DescargasZip" })
                Assert.True(Directory.Exists(Path.Combine(TempDir, "Importacion xml", dir)), dir);
            // This root is "Importacion de xml", unlike the "Importacion xml" root checked above.
            foreach (string dir in new[] { "Errores", "Archivos procesados", "Archivos xml" })
                Assert.True(Directory.Exists(Path.Combine(TempDir, "Importacion de xml", dir)), dir);

            // Exactly one INSERT is expected. Fields maps each column to its SQL literal: strings
            // quoted, booleans as 1/0, a null password as NULL.
            var insert = Fields(Assert.Single(Sent("INSERT INTO SATBrowserConfig")).CommandText);
            Assert.Equal(config.Id.ToString(), insert["NUM_DOC"]);
            Assert.Equal("'Fecha de Facturación'", insert["TipoFecha"]);
            Assert.Equal("'" + Path.Combine("Importacion xml", "FacturasEmitidas") + "'", insert["dirfacEmitidas"]);
            Assert.Equal("30", insert["IntervalDays"]);
            Assert.Equal("1", insert["MostrarImpuestosSum"]);
            Assert.Equal("0", insert["MostrarImpuestos"]);
            Assert.Equal(((int)CLS_GeneralConfig_Info.TipoDescarga.Preguntar).ToString(), insert["descargaAutomatica"]);
            Assert.Equal(((int)CLS_GeneralConfig_Info.TipoRespaldo.Ninguna).ToString(), insert["TypeBackupZip"]);
            Assert.Equal("1", insert["VisualizarResumen"]);
            Assert.Equal("NULL", insert["ContrasenaSAT"]);
        }

        [Fact]
        public void GetGeneralConfigInfo_StoredRowIsRead_EncryptedPasswordDecrypted_MissingModesDefaulted()
        {
            // Every column starts as "False", so booleans not set below read false; importClient
            // does, hence AutoImmportClient is false.
            object[] values = ConfigColumns.Select(c => (object)"False").ToArray();
            void Set(string column, object value) { values[System.Array.IndexOf(ConfigColumns, column)] = value; }
            Set("NUM_DOC", 3); Set("TipoFecha", "Fecha de Timbrado"); Set("dirImport", "D:\\xml"); Set("importSupplier", "True");
            Set("ContrasenaSAT", CLS_Encryption.Encrypt("cl4ve")); Set("FormatOutputName", "{RFC}_{UUID} "); Set("IDProyEspirit", "P-7");
            // Padded values come back trimmed: " 15 " becomes 15, "D:\\out " becomes "D:\\out",
            // and FormatOutputName loses its trailing space.
            Set("IntervalDays", " 15 "); Set("PartDay1", "2"); Set("PartDay2", "3"); Set("DiasAntiguedad", "90"); Set("OutputPath", "D:\\out ");
            // DBNull modes fall back to defaults: frecuenciaDescarga 0, descargaAutomatica
            // Preguntar, TypeBackupZip Ninguna, DownloadZipPath "".
            Set("frecuenciaDescarga", System.DBNull.Value); Set("descargaAutomatica", System.DBNull.Value);
            Set("ImportacionAutomatica", ((int)CLS_GeneralConfig_Info.TipoImportacion.Automatica).ToString());
            Set("MonitorAutomatico", ((int)CLS_GeneralConfig_Info.TipoMonitor.Automatico).ToString());
            Set("TypeBackupZip", System.DBNull.Value); Set("DownloadZipPath", System.DBNull.Value); Set("VisualizarResumen", "True");
            SqlHelper.QueueResult("select top 1 * from SATBrowserConfig", Table(ConfigColumns, values));

            CLS_GeneralConfig_Info config = new CLS_GeneralConfig_BAL().GetGeneralConfigInfo();

            Assert.Equal(3, config.Id);
            Assert.Equal("Fecha de Timbrado", config.TipoFecha);
            Assert.Equal("D:\\xml", config.ImportXMLPath);
            Assert.True(config.AutoImmportSupplier);
            Assert.False(config.AutoImmportClient);
            Assert.Equal("cl4ve", config.ContrasenaSAT);
            Assert.Equal("{RFC}_{UUID}", config.FormatOutputName);
            Assert.Equal(15, config.IntervalDays);
            Assert.Equal(0, config.frecuenciaDescarga);
            Assert.Equal(CLS_GeneralConfig_Info.TipoDescarga.Preguntar, config.descargaAutomatica);
            Assert.Equal(CLS_GeneralConfig_Info.TipoRespaldo.Ninguna, config.TypeBackupZip);
            Assert.Equal("", config.DownloadZipPath);
            Assert.Equal(90, config.DiasAntiguedad);
            Assert.Equal("D:\\out", config.OutputPath);
            Assert.True(config.VisualizarResumen);
            // Reading an existing row must not write a new one.
            Assert.Empty(Sent("INSERT"));

            // A stored password that is not ciphertext is returned as stored.
            values[System.Array.IndexOf(ConfigColumns, "ContrasenaSAT")] = "en claro";
            SqlHelper.QueueResult("select top 1 * from SATBrowserConfig", Table(ConfigColumns, values));
            Assert.Equal("en claro", new CLS_GeneralConfig_BAL().GetGeneralConfigInfo().ContrasenaSAT);
        }

        [Fact]
        public void GeneralConfig_SaveUpdatesTheStoredRow_DeleteAndVisualizarResumen()
        {
            var bal = new CLS_GeneralConfig_BAL();
            var config = new CLS_GeneralConfig_Info { Id = 3, TipoFecha = "Fecha de Timbrado", IntervalDays = 7, LimpiarBitacora = true, DiasAntiguedad = 60, OutputPath = "D:\\out" };
            // This queued row with NUM_DOC 3 is what makes Save update rather than insert.
            SqlHelper.QueueResult("SELECT * FROM SATBrowserConfig WHERE NUM_DOC > 0", Table(new[] { "NUM_DOC" }, new object[] { 3 }));

            Assert.Equal(3, bal.Save(config));
            string update = Assert.Single(Sent("UPDATE SATBrowserConfig")).CommandText;
            Assert.EndsWith("WHERE NUM_DOC = 3", update);
            var set = Fields(update);
            Assert.Equal("'Fecha de Timbrado'", set["TipoFecha"]);
            Assert.Equal("7", set["IntervalDays"]);
            Assert.Equal("1", set["LimpiarBitacora"]);
            Assert.Equal("60", set["DiasAntiguedad"]);
            Assert.Empty(Sent("INSERT"));
            // A null config saves nothing and returns 0.
            Assert.Equal(0, bal.Save(null));

            // Delete negates NUM_DOC (3 becomes -3) instead of removing the row. The live-row
            // queries below filter on NUM_DOC > 0, so they skip it.
            SqlHelper.QueueScalar("UPDATE SATBrowserConfig SET NUM_DOC = (NUM_DOC * -1) WHERE NUM_DOC = 3; SELECT @@RowCount", 1);
            Assert.Equal(1, bal.Delete(3));

            Assert.Equal(1, bal.UpdateFieldVisualizarResumen(true));
            // Only rows whose VisualizarResumen is still NULL get the value.
            Assert.StartsWith("UPDATE SATBrowserConfig SET VisualizarResumen = 1 WHERE NUM_DOC >0 AND VisualizarResumen IS NULL", SqlHelper.Log.Last().CommandText);
        }

        [Fact]
        public void GetSucursales_AndGetSeries_ReadTheLiveRows()
        {
            // "Matriz " is trimmed. A DBNull Telefono and a Calle with no value both read as "".
            SqlHelper.QueueResult("from Aud_Sucursales", Table("NUM_DOC Nombre RFC CodigoPostal LugarExpedicion Telefono Calle NoExterior NoInterior Referencia Colonia Localidad Municipio Estado Pais".Split(' '),
                new object[] { 2, "Matriz ", "AAA010101AAA", "64000", "64000", System.DBNull.Value }, new object[] { 5, "Norte", "AAA010101AAA", "66000", "66000", "8181818181" }));
            var sucursales = new CLS_SucursalBAL().GetSucursales();
            Assert.Equal("select * from Aud_Sucursales where (NUM_DOC > 0) order by Nombre", Assert.Single(Sent("Aud_Sucursales")).CommandText);
            Assert.Equal(new[] { 2, 5 }, sucursales.Select(s => s.Id));
            Assert.Equal("Matriz", sucursales[0].Nombre);
            Assert.Equal("", sucursales[0].Telefono);
            Assert.Equal("", sucursales[0].Calle);
            Assert.Equal("66000", sucursales[1].LugarExpedicion);

            // "A " trims to "A", "True"/"False" strings parse as booleans, and nextFolio is read
            // as a long.
            SqlHelper.QueueResult("from Aud_Series", Table(new[] { "num_doc", "rfc", "operationtype", "series", "active", "nextFolio", "BookId", "IsRetencion", "TimbraFactura", "OmitirFactura" },
                new object[] { 9, "AAA010101AAA", 1, "A ", "True", 101, 4, "False", "S", "False" }));
            var serie = Assert.Single(new CLS_SerieBAL().GetSeries());
            Assert.Equal("select * from Aud_Series where (num_doc>0) and (Active=1)", Assert.Single(Sent("Aud_Series")).CommandText);
            Assert.Equal("A", serie.Serie);
            Assert.Equal(101L, serie.NextFolio);
            Assert.True(serie.Active);
            Assert.False(serie.OmitirFactura);
            Assert.Equal(4, serie.BookId);
            // A DBNull BookId reads as 0, but a DBNull OmitirFactura reads as true, not false.
            SqlHelper.QueueResult("from Aud_Series", Table(new[] { "num_doc", "rfc", "operationtype", "series", "active", "nextFolio", "BookId", "IsRetencion", "TimbraFactura", "OmitirFactura" },
                new object[] { 10, "AAA010101AAA", 1, "B", "True", 1, System.DBNull.Value, "False", "S", System.DBNull.Value }));
            serie = Assert.Single(new CLS_SerieBAL().GetSeries());
            Assert.Equal((0, true), (serie.BookId, serie.OmitirFactura));
        }

        [Fact]
        public void FielTemporal_SaveInsertsNewAndUpdatesExisting_GetFIELInfoReadsTheLastRowOrNothing()
        {
            var bal = new CLS_FielTemporal_BAL();
            // The quote in ClavePrivada checks escaping: it must reach the SQL doubled.
            var fiel = new CLS_FielTemporalInfo { RutaCertificado = "c:\\fiel\\a.cer", RutaKey = "c:\\fiel\\a.key", RFC = "", ClavePrivada = "se'creta" };

            int id = bal.Save(fiel);

            // A new record gets a positive Id back from Save.
            Assert.True(id > 0);
            var insert = Assert.Single(Sent("INSERT INTO"));
            Assert.Contains("Aud_FielTemporal", insert.CommandText);
            Assert.Contains("c:\\fiel\\a.cer", insert.CommandText);
            Assert.Contains("se''creta", insert.CommandText);
            Assert.Equal(Conn, insert.ConnectionString);

            // Once Id is set, Save issues an UPDATE keyed on NUM_DOC instead of an INSERT.
            fiel.Id = id;
            fiel.RFC = "AAA010101AAA";
            bal.Save(fiel);
            var update = Assert.Single(Sent("UPDATE"));
            Assert.Contains("AAA010101AAA", update.CommandText);
            Assert.Contains("NUM_DOC = " + id, update.CommandText);

            // With no row queued, GetFIELInfo returns null.
            Assert.Null(bal.GetFIELInfo());
            SqlHelper.QueueResult("Aud_FielTemporal",
                Table(new[] { "Num_Doc", "RutaCertificado", "RutaKey", "ClavePrivada", "RFC" }, new object[] { 7, "a.cer", "a.key", "x", "AAA010101AAA" }));
            var read = bal.GetFIELInfo();
            Assert.Equal(7, read.Id);
            Assert.Equal("AAA010101AAA", read.RFC);
        }
    }
}
