// Part of the SpreadsheetGear replacement (SpreadsheetGear is commercial, not served): IRange (with its font and
// fill) over a rectangle of a ClosedXML worksheet.
using System;
using System.Data;
using System.Drawing;
using ClosedXML.Excel;
using SpreadsheetGear.Data;

namespace SpreadsheetGear
{
    internal class ClosedXmlRange : IRange
    {
        private readonly ClosedXmlWorkbook workbook;
        private readonly IXLWorksheet sheet;
        private readonly int row1, col1, row2, col2;

        internal ClosedXmlRange(ClosedXmlWorkbook workbook, IXLWorksheet sheet, int row1, int col1, int row2, int col2)
        {
            this.workbook = workbook;
            this.sheet = sheet;
            this.row1 = Math.Min(row1, row2);
            this.row2 = Math.Max(row1, row2);
            this.col1 = Math.Min(col1, col2);
            this.col2 = Math.Max(col1, col2);
        }

        private bool IsEntireColumn
        {
            get { return row1 == 1 && row2 == XLHelper.MaxRowNumber; }
        }

        private IXLRange XLRange
        {
            get { return sheet.Range(row1, col1, row2, col2); }
        }

        #region Addresses

        public IRange this[string address]
        {
            get
            {
                if (string.IsNullOrWhiteSpace(address)) throw new ArgumentException("Empty range address.", nameof(address));
                string[] parts = address.Replace("$", string.Empty).Split(':');
                if (parts.Length > 2) throw new ArgumentException("Invalid range address: " + address, nameof(address));
                int r1, c1, r2, c2;
                ParseCell(parts[0], out r1, out c1);
                if (parts.Length == 2) ParseCell(parts[1], out r2, out c2);
                else { r2 = r1; c2 = c1; }
                // Addresses count from this range's top-left cell, as SpreadsheetGear's indexer does.
                return new ClosedXmlRange(workbook, sheet, row1 + r1 - 1, col1 + c1 - 1, row1 + r2 - 1, col1 + c2 - 1);
            }
        }

        private static void ParseCell(string cell, out int row, out int column)
        {
            cell = cell.Trim().ToUpperInvariant();
            int i = 0;
            column = 0;
            while (i < cell.Length && cell[i] >= 'A' && cell[i] <= 'Z')
                column = column * 26 + (cell[i++] - 'A' + 1);
            if (column == 0 || i == cell.Length || !int.TryParse(cell.Substring(i), out row) || row < 1)
                throw new ArgumentException("Invalid cell address: " + cell);
        }

        public IRange EntireColumn
        {
            get { return new ClosedXmlRange(workbook, sheet, 1, col1, XLHelper.MaxRowNumber, col2); }
        }

        public IRange Columns
        {
            get { return this; }
        }

        #endregion

        #region Formats

        public IFont Font
        {
            get { return new RangeFont(this); }
        }

        public IInterior Interior
        {
            get { return new RangeInterior(this); }
        }

        /// <summary>Whole columns get a column format; other ranges a format on their cells.</summary>
        private IXLStyle Style
        {
            get { return IsEntireColumn ? sheet.Columns(col1, col2).Style : XLRange.Style; }
        }

        public string NumberFormat
        {
            get { return sheet.Cell(row1, col1).Style.NumberFormat.Format; }
            set { Style.NumberFormat.Format = value; }
        }

        public void AutoFit()
        {
            for (int c = col1; c <= col2; c++)
            {
                if (IsEntireColumn) sheet.Column(c).AdjustToContents();
                else sheet.Column(c).AdjustToContents(row1, row2);
            }
        }

        private class RangeFont : IFont
        {
            private readonly ClosedXmlRange range;

            internal RangeFont(ClosedXmlRange range)
            {
                this.range = range;
            }

            public bool Bold
            {
                get { return range.sheet.Cell(range.row1, range.col1).Style.Font.Bold; }
                set { range.Style.Font.Bold = value; }
            }
        }

        private class RangeInterior : IInterior
        {
            private readonly ClosedXmlRange range;

            internal RangeInterior(ClosedXmlRange range)
            {
                this.range = range;
            }

            public Color Color
            {
                get
                {
                    XLColor fill = range.sheet.Cell(range.row1, range.col1).Style.Fill.BackgroundColor;
                    return fill.ColorType == XLColorType.Color ? Color.FromArgb(fill.Color.ToArgb()) : Color.Empty;
                }
                set
                {
                    range.Style.Fill.PatternType = XLFillPatternValues.Solid;
                    range.Style.Fill.BackgroundColor = XLColor.FromArgb(value.ToArgb());
                }
            }
        }

        #endregion

        public void CopyFromDataTable(DataTable dataTable, SetDataFlags flags)
        {
            if (dataTable == null) throw new ArgumentNullException(nameof(dataTable));
            for (int c = 0; c < dataTable.Columns.Count; c++)
                sheet.Cell(row1, col1 + c).Value = dataTable.Columns[c].ColumnName;
            int r = row1;
            foreach (DataRow row in dataTable.Rows)
            {
                if (row.RowState == DataRowState.Deleted) continue;
                r++;
                for (int c = 0; c < dataTable.Columns.Count; c++)
                {
                    object value = row[c];
                    sheet.Cell(r, col1 + c).Value = value == null || value is DBNull
                        ? Blank.Value
                        : XLCellValue.FromObject(value, workbook.Culture);
                }
            }
        }
    }
}
