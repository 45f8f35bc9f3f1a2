// Stand-in for Office's Microsoft.Office.Interop.Excel.Worksheet (COM interop, not served): a worksheet read
// through ClosedXML.
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public class Worksheet
    {
        private readonly IXLWorksheet sheet;

        internal Worksheet(IXLWorksheet sheet)
        {
            this.sheet = sheet;
        }

        public string Name
        {
            get { return sheet.Name; }
        }

        /// <summary>All the cells of the sheet; Cells[row, column] (1-based) is one cell.</summary>
        public Range Cells
        {
            get { return new Range(sheet, 1, 1); }
        }
    }
}
