// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_OLAPCubeInfo: an OLAP
// cube over a report, kept by CLS_OLAPCube under its Name.
namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects
{
    public class CLS_OLAPCubeInfo
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public int ReportSourceId { get; set; }
        public bool AllowExportExcel { get; set; }
        public bool AllowPrintPreview { get; set; }
    }
}
