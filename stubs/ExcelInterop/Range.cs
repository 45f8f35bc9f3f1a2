// Stand-in for Office's Microsoft.Office.Interop.Excel.Range (COM interop, not served): cells of a worksheet read
// through ClosedXML; Value2 answers as Excel's does (null, double, string or bool; dates as serial numbers).
using System;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public class Range
    {
        private readonly IXLWorksheet sheet;
        private readonly int row;
        private readonly int column;

        internal Range(IXLWorksheet sheet, int row, int column)
        {
            this.sheet = sheet;
            this.row = row;
            this.column = column;
        }

        /// <summary>The cell at (RowIndex, ColumnIndex), 1-based, counted from this range's top-left cell; a Range
        /// typed as object, as the interop assembly answers.</summary>
        public object this[object RowIndex, object ColumnIndex]
        {
            get { return new Range(sheet, row + Convert.ToInt32(RowIndex) - 1, column + Convert.ToInt32(ColumnIndex) - 1); }
        }

        /// <summary>The value of the top-left cell: null when blank; numbers, dates and times as double; text as
        /// string; booleans as bool; errors as their text ("#N/A").</summary>
        public object Value2
        {
            get
            {
                XLCellValue value = sheet.Cell(row, column).Value;
                switch (value.Type)
                {
                    case XLDataType.Blank: return null;
                    case XLDataType.Boolean: return value.GetBoolean();
                    case XLDataType.Text: return value.GetText();
                    case XLDataType.Error: return value.ToString();
                    default: return value.GetUnifiedNumber();
                }
            }
        }
    }
}
