// Stand-in for Office's Microsoft.Office.Interop.Excel.Workbook (COM interop, not served): a workbook read through
// ClosedXML.
using System.Linq;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public class Workbook
    {
        private readonly XLWorkbook workbook;

        internal Workbook(XLWorkbook workbook)
        {
            this.workbook = workbook;
        }

        /// <summary>The worksheets in tab order.</summary>
        public Sheets Sheets
        {
            get { return new Sheets(workbook); }
        }

        /// <summary>The sheet that was active when the file was saved (else the first), as a Worksheet.</summary>
        public object ActiveSheet
        {
            get
            {
                IXLWorksheet active = workbook.Worksheets.FirstOrDefault(s => s.TabActive) ?? workbook.Worksheet(1);
                return new Worksheet(active);
            }
        }

        /// <summary>Releases the workbook; nothing is ever written back, whatever SaveChanges says.</summary>
        public void Close(object SaveChanges = null)
        {
            workbook.Dispose();
        }
    }
}
