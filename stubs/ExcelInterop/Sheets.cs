// Stand-in for Office's Microsoft.Office.Interop.Excel.Sheets (COM interop, not served): enumerates the workbook's
// worksheets as Worksheet objects.
using System.Collections;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public class Sheets : IEnumerable
    {
        private readonly XLWorkbook workbook;

        internal Sheets(XLWorkbook workbook)
        {
            this.workbook = workbook;
        }

        public IEnumerator GetEnumerator()
        {
            foreach (IXLWorksheet sheet in workbook.Worksheets)
                yield return new Worksheet(sheet);
        }
    }
}
