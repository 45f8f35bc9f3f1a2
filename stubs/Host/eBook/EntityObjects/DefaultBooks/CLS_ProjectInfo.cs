// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks.CLS_ProjectInfo:
// where a licensed project's eBook database is (answered by the licence service).
namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks
{
    public class CLS_ProjectInfo
    {
        public string EbookServer { get; set; }
        public string EbookDatabase { get; set; }
        public string EbookUser { get; set; }
        public string EbookPassword { get; set; }
    }
}
