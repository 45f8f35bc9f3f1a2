/*
 * Holds one branch's identity and address data as a plain property bag. A nested class of constant
 * column names maps those properties to database fields. The object does no validation or
 * formatting, so every string may be null and Id stays 0 until it is set.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects
{
    public class CLS_SucursalInfo
    {
        public int Id { get; set; }
        public string Nombre { get; set; }
        public string RFC { get; set; }
        public string Calle { get; set; }
        public string NoExterior { get; set; }
        public string NoInterior { get; set; }
        public string Referencia { get; set; }
        public string Colonia { get; set; }
        public string Localidad { get; set; }
        public string Municipio { get; set; }
        public string Estado { get; set; }
        public string Pais { get; set; }
        public string CodigoPostal { get; set; }
        public string Telefono { get; set; }
        public string LugarExpedicion { get; set; }
        public CLS_SucursalInfo()
        {
        }

        /// <summary>
        /// Column names for the properties above. Id maps to NUM_DOC rather than Id. The other
        /// constants carry an m_ prefix in their names but not in their values, so m_Nombre holds
        /// Nombre and m_CodigoPostal holds CodigoPostal.
        /// </summary>
        public class DataBaseFieldName
        {
            public const string Id = "NUM_DOC";
            public const string m_Nombre = "Nombre";
            public const string m_RFC = "RFC";
            public const string m_Calle = "Calle";
            public const string m_NoExterior = "NoExterior";
            public const string m_NoInterior = "NoInterior";
            public const string m_Referencia = "Referencia";
            public const string m_Colonia = "Colonia";
            public const string m_Localidad = "Localidad";
            public const string m_Municipio = "Municipio";
            public const string m_Estado = "Estado";
            public const string m_Pais = "Pais";
            public const string m_CodigoPostal = "CodigoPostal";
            public const string m_Telefono = "Telefono";
            public const string m_LugarExpedicion = "LugarExpedicion";
            public DataBaseFieldName()
            {
            }
        }
    }
}
