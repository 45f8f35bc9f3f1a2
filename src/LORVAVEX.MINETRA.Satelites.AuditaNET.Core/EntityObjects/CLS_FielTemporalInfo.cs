/*
 * Carries one record of a certificate path, a key path, an RFC and a ClavePrivada value.
 * FieldNames gives the column name for each property, and Id uses Num_Doc.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    public class CLS_FielTemporalInfo
    {
        public class FieldNames
        {
            public const string Id = "Num_Doc";
            public const string RutaCertificado = "RutaCertificado";
            public const string RutaKey = "RutaKey";
            public const string RFC = "RFC";
            public const string ClavePrivada = "ClavePrivada";
        }

        public int Id { get; set; }
        public string RutaCertificado { get; set; }
        public string RutaKey { get; set; }
        public string ClavePrivada { get; set; }
        public string RFC { get; set; }
    }
}
