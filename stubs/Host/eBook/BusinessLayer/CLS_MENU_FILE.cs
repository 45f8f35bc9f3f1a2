// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_MENU_FILE: finds the
// menu options (CLS_MenuOptionInfo) that CLS_MENU keeps in CLS_HostRegistry.
using System.Collections.Generic;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    public class CLS_MENU_FILE
    {
        /// <summary>The option of the menu item with this Id, or null.</summary>
        public CLS_MenuOptionInfo GetMenuOption(int MenuId)
        {
            return CLS_HostRegistry.Find<CLS_MenuOptionInfo>(MenuId.ToString());
        }

        /// <summary>The options that match every criterion set (ItemType above 0, ShortDescription, LongDescription); null when none.</summary>
        public List<CLS_MenuOptionInfo> FindBy(CLS_MenuOptionInfo Criteria, bool LoadIcon)
        {
            List<CLS_MenuOptionInfo> found = CLS_HostRegistry.List<CLS_MenuOptionInfo>()
                .Where(o => (Criteria.ItemType <= 0 || o.ItemType == Criteria.ItemType)
                         && (string.IsNullOrEmpty(Criteria.ShortDescription) || o.ShortDescription == Criteria.ShortDescription)
                         && (string.IsNullOrEmpty(Criteria.LongDescription) || o.LongDescription == Criteria.LongDescription))
                .ToList();
            return found.Count > 0 ? found : null;
        }
    }
}
