/*
 * Defines a vendor catalog entry with name, address, tax numbers, phone, email and an RFC type,
 * each a string except the int Id. Its FielNames constants repeat the property names, except Id,
 * which is "NUM_DOC".
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper.Catalogos
{
    public class CLS_PProveedores_Info
    {
        #region Enums
        /// <summary>
        /// E is 0 and N is 1, so an unassigned variable of this type reads as E.
        /// </summary>
        public enum TiposRFCP
        {
            E = 0,
            N = 1
        }
        #endregion
        public class FielNames
        {
            public const string Id = "NUM_DOC";
            public const string Vendor = "Vendor";
            public const string Country = "Country";
            public const string Name = "Name";
            public const string Name2 = "Name2";
            public const string City = "City";
            public const string PostalCode = "PostalCode";
            public const string Street = "Street";
            public const string TaxNumber1 = "TaxNumber1";
            public const string TaxNumber2 = "TaxNumber2";
            public const string Telephone1 = "Telephone1";
            public const string VATRegNo = "VATRegNo";
            public const string Email = "Email";
            public const string TipoRFC = "TipoRFC";
        }
        public int Id { get; set; }
        public string Vendor { get; set; }
        public string Country { get; set; }
        public string Name { get; set; }
        public string Name2 { get; set; }
        public string City { get; set; }
        public string PostalCode { get; set; }
        public string Street { get; set; }
        public string TaxNumber1 { get; set; }
        public string TaxNumber2 { get; set; }
        public string Telephone1 { get; set; }
        public string VATRegNo { get; set; }
        public string Email { get; set; }
        /// <summary>
        /// TipoRFC is a string while TiposRFCP is an enum, and nothing in this class converts
        /// between them. Text stored here is therefore not checked against E or N.
        /// </summary>
        public string TipoRFC { get; set; }
    }
}
