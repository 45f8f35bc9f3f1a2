// Stand-in for Office's Microsoft.Office.Interop.Excel.XlPlatform (COM interop, not served), with Excel's values.
namespace Microsoft.Office.Interop.Excel
{
    public enum XlPlatform
    {
        xlWindows = 2,
    }
}
