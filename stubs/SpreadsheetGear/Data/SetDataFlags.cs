// Stand-in for SpreadsheetGear's SpreadsheetGear.Data.SetDataFlags (commercial, not served). Only the value the
// callers use: None = column headers in the first row, values typed as in the DataTable, cells overwritten.
using System;

namespace SpreadsheetGear.Data
{
    [Flags]
    public enum SetDataFlags
    {
        None = 0
    }
}
