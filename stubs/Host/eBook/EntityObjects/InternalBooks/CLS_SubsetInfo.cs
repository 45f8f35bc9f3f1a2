// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks.CLS_SubsetInfo:
// the configuration of a subset (a grid over a book or a report), kept by Estuder's CLS_SubSet under its Code.
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks
{
    public class CLS_SubsetInfo
    {
        public enum eSubSetSourceType
        {
            eBook,
            Report
        }

        public int Id { get; set; }
        public string Code { get; set; }
        public string Title { get; set; }
        public eSubSetSourceType SourceType { get; set; }
        /// <summary>The id of the book or report the subset shows.</summary>
        public int SourceId { get; set; }
        public bool AllowNew { get; set; }
        public bool AllowEdit { get; set; }
        public bool AllowDelete { get; set; }
        public bool ReadOnly { get; set; }
        public bool MultiSelect { get; set; }
        public bool DisplayEmailButton { get; set; }
        public bool DisplayExcelButton { get; set; }
        public bool DisplayPreviewButton { get; set; }
        public List<CLS_SubsetProcessInfo> Processes { get; set; }
    }
}
