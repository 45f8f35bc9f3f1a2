// Stand-in for Office's Microsoft.Office.Interop.Excel.Workbooks (COM interop, not served): opens Open XML workbooks
// (.xlsx content, whatever the extension) read-only through ClosedXML.
using System.Collections.Generic;
using System.IO;
using ClosedXML.Excel;

namespace Microsoft.Office.Interop.Excel
{
    public class Workbooks
    {
        private readonly List<XLWorkbook> opened = new List<XLWorkbook>();

        /// <summary>Reads the file into memory; the other arguments (format, password, platform ...) are not needed
        /// to read Open XML content and are left unused. Nothing is ever written back.</summary>
        public Workbook Open(string Filename, object UpdateLinks = null, object ReadOnly = null, object Format = null,
            object Password = null, object WriteResPassword = null, object IgnoreReadOnlyRecommended = null,
            object Origin = null, object Delimiter = null, object Editable = null, object Notify = null,
            object Converter = null, object AddToMru = null, object Local = null, object CorruptLoad = null)
        {
            // An .xls or .csv file throws here; Excel opens both.
            var memory = new MemoryStream(File.ReadAllBytes(Filename));
            var workbook = new XLWorkbook(memory);
            opened.Add(workbook);
            return new Workbook(workbook);
        }

        /// <summary>Closes every workbook opened through this collection.</summary>
        public void Close()
        {
            foreach (XLWorkbook workbook in opened) workbook.Dispose();
            opened.Clear();
        }
    }
}
