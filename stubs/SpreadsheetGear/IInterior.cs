// Stand-in for SpreadsheetGear's SpreadsheetGear.IInterior (commercial, not served): a range's fill.
using System.Drawing;

namespace SpreadsheetGear
{
    public interface IInterior
    {
        Color Color { get; set; }
    }
}
