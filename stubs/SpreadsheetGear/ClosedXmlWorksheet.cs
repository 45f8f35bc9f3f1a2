// Part of the SpreadsheetGear replacement (SpreadsheetGear is commercial, not served): IWorksheet over a ClosedXML
// worksheet.
using ClosedXML.Excel;

namespace SpreadsheetGear
{
    internal class ClosedXmlWorksheet : IWorksheet
    {
        private readonly ClosedXmlWorkbook workbook;
        private readonly IXLWorksheet sheet;

        internal ClosedXmlWorksheet(ClosedXmlWorkbook workbook, IXLWorksheet sheet)
        {
            this.workbook = workbook;
            this.sheet = sheet;
        }

        public string Name
        {
            get { return sheet.Name; }
            set { sheet.Name = value; }
        }

        public IRange Cells
        {
            get { return new ClosedXmlRange(workbook, sheet, 1, 1, XLHelper.MaxRowNumber, XLHelper.MaxColumnNumber); }
        }

        public IRange UsedRange
        {
            get
            {
                IXLRange used = sheet.RangeUsed();
                if (used == null) return new ClosedXmlRange(workbook, sheet, 1, 1, 1, 1);
                return new ClosedXmlRange(workbook, sheet,
                    used.RangeAddress.FirstAddress.RowNumber, used.RangeAddress.FirstAddress.ColumnNumber,
                    used.RangeAddress.LastAddress.RowNumber, used.RangeAddress.LastAddress.ColumnNumber);
            }
        }
    }
}
