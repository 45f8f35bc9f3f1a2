// Stand-in for SpreadsheetGear's SpreadsheetGear.Factory (commercial, not served): a small replacement that hands the
// work to ClosedXML, so the workbook is really built and written.
using System.Globalization;

namespace SpreadsheetGear
{
    public static class Factory
    {
        /// <summary>A new workbook with one empty worksheet, "Sheet1".</summary>
        public static IWorkbook GetWorkbook(CultureInfo cultureInfo)
        {
            return new ClosedXmlWorkbook(cultureInfo);
        }
    }
}
