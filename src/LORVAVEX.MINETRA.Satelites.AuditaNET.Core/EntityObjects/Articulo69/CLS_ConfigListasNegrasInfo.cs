/*
 * Groups settings as plain strings: one per list kind from Listado69 through SentenciasFavorables,
 * two catalog URLs, three folder paths and an email value. No defaults are set, so every property
 * is null until assigned, and nothing in the class checks that a path exists or that a URL is well
 * formed.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69
{
    public class CLS_ConfigListasNegrasInfo
    {
        public string Listado69 { get; set; }
        public string Listado69B { get; set; }
        public string Cancelados { get; set; }
        public string CondonadosMultas { get; set; }
        public string CondonadosConcursoMercantil { get; set; }
        public string CondonadosRecargos { get; set; }
        public string CondonadosDecreto { get; set; }
        public string RetornoInversiones { get; set; }
        public string Exigibles { get; set; }
        public string Firmes { get; set; }
        public string NoLocalizados { get; set; }
        public string Sentencias { get; set; }
        public string Eliminados { get; set; }
        public string Definitivos { get; set; }
        public string Desvirtuados { get; set; }
        public string Presuntos { get; set; }
        public string SentenciasFavorables { get; set; }
        public string URLCatalogo69 { get; set; }
        public string URLCatalogo69B { get; set; }
        public string HistorialPath { get; set; }
        public string DescargasPath { get; set; }
        public string TemporalPath { get; set; }
        public string EmailArticulo69 { get; set; }
    }
}
