// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo: a report
// (an SQL statement with questions) kept by CLS_ReportBAL under its Name.
namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects
{
    public class CLS_ReportInfo
    {
        public enum eReportType
        {
            Data,
            Query,
            QueryBase,
            SQLQuery,
            SQLStatement,
            Select,
            SelectAlias,
            SingleDataset,
            Sql,
            Templates
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public eReportType ReportType { get; set; }
        public string SQLStatement { get; set; }
        /// <summary>The procedure the host runs for the report (given on Save: the report's name).</summary>
        public string StoredProcedure { get; set; }
        /// <summary>Whether the plug-in's install (chk) may update the report; true for a new one.</summary>
        public bool ActualizarPorChk { get; set; } = true;
    }
}
