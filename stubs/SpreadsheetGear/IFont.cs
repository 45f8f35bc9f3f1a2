// Stand-in for SpreadsheetGear's SpreadsheetGear.IFont (commercial, not served).
namespace SpreadsheetGear
{
    public interface IFont
    {
        bool Bold { get; set; }
    }
}
