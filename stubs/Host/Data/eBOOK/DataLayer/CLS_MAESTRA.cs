// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA: finds the tables
// of a book. One naming rule everywhere: a book's header table is named as the book, its detail table is the book's
// name with "DET" in place of a final "ENC", or with "DET" added (gComprobanteSATENC -> gComprobanteSATDET,
// BitacoraPaper -> BitacoraPaperDET, as AuditaNET's own code names them); a book's id is the Id of the CLS_BookInfo registered in CLS_HostRegistry under that name (0 if none).
using System;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer
{
    public class CLS_MAESTRA
    {
        public const string DetailSuffix = "DET";

        public string ConnectionString { get; set; }

        /// <summary>The header table of the book: the book's name.</summary>
        public string GetHeaderTableName(string BookName)
        {
            return BookName ?? string.Empty;
        }

        /// <summary>The detail table of the book: its name with DET for a final ENC, or with DET added.</summary>
        public string GetDetailTableName(string BookName)
        {
            if (string.IsNullOrEmpty(BookName)) return string.Empty;
            return (BookName.EndsWith("ENC") ? BookName.Substring(0, BookName.Length - 3) : BookName) + DetailSuffix;
        }

        /// <summary>The detail table of the registered book with this id ("" if none).</summary>
        public string GetDetailTableName(int BookId)
        {
            CLS_BookInfo book = CLS_HostRegistry.List<CLS_BookInfo>().FirstOrDefault(b => IdOf(b) == BookId);
            return book == null ? string.Empty : GetDetailTableName(book.Name);
        }

        /// <summary>The id of the registered book whose header table this is (0 if none).</summary>
        public int GetBookIdbyTableName(string TableName)
        {
            if (string.IsNullOrEmpty(TableName)) return 0;
            CLS_BookInfo book = CLS_HostRegistry.Find<CLS_BookInfo>(TableName)
                ?? CLS_HostRegistry.List<CLS_BookInfo>().FirstOrDefault(b =>
                    string.Equals(b.Name, TableName, StringComparison.OrdinalIgnoreCase) ||
                    string.Equals(b.HeaderTableName, TableName, StringComparison.OrdinalIgnoreCase));
            return book == null ? 0 : IdOf(book);
        }

        private static int IdOf(CLS_BookInfo book)
        {
            return Convert.ToInt32((object)book.Id);
        }
    }
}
