// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.CLS_TAB_EST: the host's help
// tables (TAB_EST). A help table that the plug-in inserts gets a fresh id and is kept in CLS_HostRegistry (kind
// CLS_TabEstInfo, under its Description), where CLS_HELP.FindBy finds it again.
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer
{
    public class CLS_TAB_EST
    {
        /// <summary>Registers the help table; answers its new id.</summary>
        public int Insert(CLS_TabEstInfo TabEstInfo)
        {
            TabEstInfo.Id = CLS_HostRegistry.NextId();
            CLS_HostRegistry.Add(TabEstInfo.Description ?? string.Empty, TabEstInfo);
            return TabEstInfo.Id;
        }
    }
}
