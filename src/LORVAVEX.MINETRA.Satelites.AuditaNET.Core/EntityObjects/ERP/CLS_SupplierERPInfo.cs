/*
 * Holds one supplier record as settable properties: ClaveProveedor and RFC, trade and legal names,
 * address parts, fiscal residence and registration number, phone, fax and email. The class has no
 * access modifier, so it is internal to this assembly. FieldNames pairs each data property with a
 * field name, with Id paired to NUM_DOC; MyProperty has no entry.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP
{
    class CLS_SupplierERPInfo
    {
        public int MyProperty { get; set; }
        public int Id { get; set; }
        public string ClaveProveedor { get; set; }
        public string RFC { get; set; }
        public string NombreComercial { get; set; }
        public string RazonSocial { get; set; }
        public string Calle { get; set; }
        public string Referencia { get; set; }
        public string Colonia { get; set; }
        public string NoInterior { get; set; }
        public string Localidad { get; set; }
        public string NoExterior { get; set; }
        public string Municipio { get; set; }
        public string CodigoPostal { get; set; }
        public string ResidenciaFiscal { get; set; }
        public string Estado { get; set; }
        /// <summary>
        /// NumeroRegistroFiscal and Telefono are double, so leading zeros are dropped, as in
        /// 0551234567 becoming 551234567, and whole numbers stay exact only up to 2^53, about
        /// sixteen digits.
        /// </summary>
        public double NumeroRegistroFiscal { get; set; }
        public double Telefono { get; set; }
        public string Pais { get; set; }
        public string Fax { get; set; }
        public string Email { get; set; }

        public class FieldNames
        {
            /// <summary>
            /// ID maps to NUM_DOC, while the other constants equal their property names; as const
            /// values they are compiled into callers, which need a rebuild after a change.
            /// </summary>
            public const string ID = "NUM_DOC";
            public const string ClaveProveedor = "ClaveProveedor";
            public const string RFC = "RFC";
            public const string NombreComercial = "NombreComercial";
            public const string RazonSocial = "RazonSocial";
            public const string Calle = "Calle";
            public const string Referencia = "Referencia";
            public const string Colonia = "Colonia";
            public const string NoInterior = "NoInterior";
            public const string Localidad = "Localidad";
            public const string NoExterior = "NoExterior";
            public const string Municipio = "Municipio";
            public const string CodigoPostal = "CodigoPostal";
            public const string ResidenciaFiscal = "ResidenciaFiscal";
            public const string Estado = "Estado";
            public const string NumeroRegistroFiscal = "NumeroRegistroFiscal";
            public const string Telefono = "Telefono";
            public const string Pais = "Pais";
            public const string Fax = "Fax";
            public const string Email = "Email";
        }
    }
}
