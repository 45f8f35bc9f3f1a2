// Part of the SpreadsheetGear replacement (SpreadsheetGear is commercial, not served): IWorkbook over a ClosedXML
// XLWorkbook.
using System.Globalization;
using System.IO;
using ClosedXML.Excel;

namespace SpreadsheetGear
{
    internal class ClosedXmlWorkbook : IWorkbook
    {
        private readonly XLWorkbook workbook;
        private readonly WorksheetList worksheets;

        internal ClosedXmlWorkbook(CultureInfo cultureInfo)
        {
            Culture = cultureInfo ?? CultureInfo.CurrentCulture;
            workbook = new XLWorkbook();
            worksheets = new WorksheetList(this);
            worksheets.Add();
        }

        /// <summary>Used to turn values of other types than text, number, date and boolean into text.</summary>
        internal CultureInfo Culture { get; }

        public IWorksheets Worksheets
        {
            get { return worksheets; }
        }

        /// <summary>
        /// fileFormat is ignored and Open XML is always written, where SpreadsheetGear writes
        /// Excel8 as a real .xls file.
        /// </summary>
        public void SaveAs(string filename, FileFormat fileFormat)
        {
            // ClosedXML writes Open XML only and refuses other extensions by path, so it writes through a stream.
            using (var stream = new FileStream(filename, FileMode.Create, FileAccess.Write))
            {
                workbook.SaveAs(stream);
            }
        }

        public void Close()
        {
            workbook.Dispose();
        }

        private class WorksheetList : IWorksheets
        {
            private readonly ClosedXmlWorkbook owner;

            internal WorksheetList(ClosedXmlWorkbook owner)
            {
                this.owner = owner;
            }

            public IWorksheet this[int index]
            {
                get { return new ClosedXmlWorksheet(owner, owner.workbook.Worksheet(index + 1)); }
            }

            public IWorksheet Add()
            {
                var sheets = owner.workbook.Worksheets;
                int n = sheets.Count + 1;
                while (sheets.Contains("Sheet" + n)) n++;
                return new ClosedXmlWorksheet(owner, sheets.Add("Sheet" + n));
            }
        }
    }
}
