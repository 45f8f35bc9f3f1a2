// Stand-in for SpreadsheetGear's SpreadsheetGear.IWorkbook (commercial, not served); implemented over ClosedXML by
// ClosedXmlWorkbook.
namespace SpreadsheetGear
{
    public interface IWorkbook
    {
        IWorksheets Worksheets { get; }

        /// <summary>Writes the workbook to the file (Open XML content, whatever the file name's extension).</summary>
        void SaveAs(string filename, FileFormat fileFormat);

        void Close();
    }
}
