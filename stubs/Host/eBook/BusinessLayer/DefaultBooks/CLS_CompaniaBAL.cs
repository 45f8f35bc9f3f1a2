// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL:
// the host's default company book "eCompany" (RFC, RazonSocial) and its help "AYUDA-Compania". GetCompaniaInfo reads
// the company's first document from the book's table (named by CLS_MAESTRA) through the host's SqlHelper, with
// ConnectionString or else CONFIG.CONN_STRING_BOOK; null when the book holds no company.
using System;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks
{
    public class CLS_CompaniaBAL
    {
        internal const string BookName = "eCompany";
        internal const string HelpName = "AYUDA-Compania";

        /// <summary>The database of the company to read; the current one when empty.</summary>
        public string ConnectionString { get; set; }

        public CLS_CompaniaInfo GetCompaniaInfo()
        {
            string table = new CLS_MAESTRA().GetHeaderTableName(BookName);
            string sql = string.Format("SELECT TOP 1 * FROM [{0}] WHERE NUM_DOC > 0 ORDER BY NUM_DOC", table);
            DataTable dt = SqlHelper.ExecuteDatatable(sql, string.IsNullOrEmpty(ConnectionString) ? CONFIG.CONN_STRING_BOOK : ConnectionString);
            if (dt == null || dt.Rows.Count == 0)
                return null;
            DataRow row = dt.Rows[0];
            return new CLS_CompaniaInfo
            {
                Rfc = dt.Columns.Contains("RFC") ? Convert.ToString(row["RFC"]).Trim() : null,
                RazonSocial = dt.Columns.Contains("RazonSocial") ? Convert.ToString(row["RazonSocial"]).Trim() : null
            };
        }

        /// <summary>The company book's structure; also keeps the help over the book (see GetHelpCompany).</summary>
        public CLS_BookStructure GetCompanyInfoBookStructure(string AssemblyName)
        {
            CLS_BookStructure structure = CLS_BookStructure.DefaultBook(AssemblyName, BookName, "Datos de la compañía", "RFC", "RazonSocial");
            CLS_HostRegistry.GetOrAdd(HelpName, () => new CLS_TabEstInfo
            {
                Id = CLS_HostRegistry.NextId(),
                Description = HelpName,
                Code = HelpName,
                TableName = BookName,
                Field1 = "RFC",
                Header1 = "RFC",
                Field2 = "RazonSocial",
                Header2 = "Razón social"
            });
            return structure;
        }

        /// <summary>The id of the help over the company book, 0 while the book is not installed.</summary>
        public int GetHelpCompany()
        {
            return new CLS_HELP().GetHelpId(HelpName);
        }
    }
}
