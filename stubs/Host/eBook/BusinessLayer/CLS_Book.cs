// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Book: finds the books
// kept in CLS_HostRegistry (see CLS_BookStructure) by name.
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    public class CLS_Book
    {
        /// <summary>The book of this name, or null when it is not installed.</summary>
        public CLS_BookInfo GetBook(string BookName)
        {
            return CLS_eBookStore.Get<CLS_BookInfo>(BookName);
        }

        /// <summary>The id of the book of this name, 0 when it is not installed.</summary>
        public int GetBookId(string BookName)
        {
            CLS_BookInfo book = CLS_HostRegistry.Find<CLS_BookInfo>(BookName);
            return book == null ? 0 : book.Id;
        }

        /// <summary>The id of the book of this name, 0 when it is not installed.</summary>
        public int GetId(string BookName)
        {
            return GetBookId(BookName);
        }
    }
}
