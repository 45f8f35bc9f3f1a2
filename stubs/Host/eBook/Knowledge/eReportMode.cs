// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eReportMode: how a host element
// is created (src passes (int)eReportMode.Report).
namespace LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge
{
    public enum eReportMode
    {
        Report
    }
}
