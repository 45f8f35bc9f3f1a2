// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks.CLS_DashboardInfo:
// a dashboard (an XML layout), kept by CLS_DashboardBAL under its Name.
namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks
{
    public class CLS_DashboardInfo
    {
        public enum eDashboardType
        {
            XML
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public eDashboardType DashboardType { get; set; }
        public string XMLName { get; set; }
        public string XMLContent { get; set; }
        /// <summary>Whether the plug-in's install (chk) may update the dashboard; true for a new one.</summary>
        public bool UpdateByChk { get; set; } = true;
    }
}
