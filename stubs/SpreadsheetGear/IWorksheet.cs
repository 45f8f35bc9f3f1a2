// Stand-in for SpreadsheetGear's SpreadsheetGear.IWorksheet (commercial, not served).
namespace SpreadsheetGear
{
    public interface IWorksheet : ISheet
    {
        /// <summary>All the cells of the sheet (its indexer takes A1 addresses).</summary>
        IRange Cells { get; }

        /// <summary>The range from the first to the last cell that holds a value (A1 on an empty sheet).</summary>
        IRange UsedRange { get; }
    }
}
