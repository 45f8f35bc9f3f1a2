// Stand-in for SpreadsheetGear's SpreadsheetGear.IWorksheets (commercial, not served): the workbook's worksheets.
namespace SpreadsheetGear
{
    public interface IWorksheets
    {
        /// <summary>Zero-based, in tab order.</summary>
        IWorksheet this[int index] { get; }

        /// <summary>Adds a new worksheet after the last one.</summary>
        IWorksheet Add();
    }
}
