// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks.CLS_CompaniaInfo:
// the company's data, read by CLS_CompaniaBAL from the company book.
namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks
{
    public class CLS_CompaniaInfo
    {
        public string Rfc { get; set; }
        public string RazonSocial { get; set; }
    }
}
