// Stand-in for SpreadsheetGear's SpreadsheetGear.ISheet (commercial, not served).
namespace SpreadsheetGear
{
    public interface ISheet
    {
        /// <summary>The tab name.</summary>
        string Name { get; set; }
    }
}
