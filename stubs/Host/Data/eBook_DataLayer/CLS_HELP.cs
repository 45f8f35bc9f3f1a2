// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer.CLS_HELP (note the namespace's
// casing: "eBook", not the "eBOOK" of CLS_TAB_EST; the folder is eBook_DataLayer so that it can't clash with eBOOK/ on a
// case-insensitive file system). The help DAL is a TAB_EST DAL: src/ casts it to CLS_TAB_EST to insert.
using System.Collections.Generic;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer
{
    public class CLS_HELP : CLS_TAB_EST
    {
        /// <summary>The registered help tables that match the example's Id (when &gt; 0) and Description (when given).</summary>
        public List<CLS_TabEstInfo> FindBy(CLS_TabEstInfo TabEstInfo)
        {
            return CLS_HostRegistry.List<CLS_TabEstInfo>()
                .Where(t => TabEstInfo == null ||
                            ((TabEstInfo.Id <= 0 || t.Id == TabEstInfo.Id) &&
                             (string.IsNullOrEmpty(TabEstInfo.Description) || t.Description == TabEstInfo.Description)))
                .ToList();
        }
    }
}
