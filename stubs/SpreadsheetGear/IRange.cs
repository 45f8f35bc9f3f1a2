// Stand-in for SpreadsheetGear's SpreadsheetGear.IRange (commercial, not served); implemented over ClosedXML by
// ClosedXmlRange.
using System.Data;
using SpreadsheetGear.Data;

namespace SpreadsheetGear
{
    public interface IRange
    {
        /// <summary>The cells at an A1 address ("B2", "A1:C1"), counted from this range's top-left cell.</summary>
        IRange this[string address] { get; }

        IFont Font { get; }

        IInterior Interior { get; }

        /// <summary>The whole columns that this range spans.</summary>
        IRange EntireColumn { get; }

        /// <summary>The columns of this range (the same cells).</summary>
        IRange Columns { get; }

        string NumberFormat { get; set; }

        /// <summary>Sets the width of the range's columns to fit the contents of the range's cells.</summary>
        void AutoFit();

        /// <summary>Writes the table from this range's top-left cell: column names in the first row, then the rows.</summary>
        void CopyFromDataTable(DataTable dataTable, SetDataFlags flags);
    }
}
