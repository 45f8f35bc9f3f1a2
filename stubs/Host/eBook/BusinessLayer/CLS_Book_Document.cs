// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Book_Document: one
// document of a book. SetNumDocto reads the document's detail rows from the book's detail table (named by CLS_MAESTRA)
// through the host's SqlHelper.
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    public class CLS_Book_Document
    {
        private readonly CLS_BookInfo book;

        public CLS_Book_Document(CLS_BookInfo BookInfo)
        {
            book = BookInfo;
            dtDet = new DataTable();
        }

        /// <summary>The detail rows of the current document.</summary>
        public DataTable dtDet { get; private set; }

        /// <summary>Makes the document with this number the current one and reads its detail rows.</summary>
        public void SetNumDocto(int NumDocto)
        {
            string detailTable = new CLS_MAESTRA().GetDetailTableName(book == null ? null : book.Name);
            string sql = string.Format("SELECT * FROM [{0}] WHERE NUM_DOC = {1} ORDER BY IdDet", detailTable, NumDocto);
            dtDet = SqlHelper.ExecuteDatatable(sql, CONFIG.CONN_STRING_BOOK) ?? new DataTable();
        }
    }
}
