// Stand-in for SpreadsheetGear's SpreadsheetGear.FileFormat (commercial, not served). Only the value the callers
// use. Note: the ClosedXML-based replacement writes Open XML (xlsx) content whatever format is asked for.
namespace SpreadsheetGear
{
    public enum FileFormat
    {
        /// <summary>Excel 97-2003 (.xls) in SpreadsheetGear; written as Open XML content by this replacement.</summary>
        Excel8
    }
}
