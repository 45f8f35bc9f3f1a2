// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_MENU: the host's menu.
// A menu item is kept in CLS_HostRegistry as a CLS_MenuInfo under "<ProgramCode>/<ParentId>/<OptionName>" (creating
// an item that is already kept answers its Id); a menu option is an item plus a CLS_MenuOptionInfo kept under the
// item's Id (updated when made again): for an "EXE" option the program and its parameters (FileFullPath, Parameters),
// for the other kinds (SUBSET, LISTA, INTEGRADOR ...) the target's id or parameters in LongDescription; ItemType is
// the id of the option kind (Estuder's CLS_OptionType.GetId).
using System.Collections.Generic;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    public class CLS_MENU
    {
        /// <summary>The menu items that match every criterion set (ParentId above 0, OptionName, ProgramCode); null when none.</summary>
        public List<CLS_MenuInfo> FindBy(CLS_MenuInfo Criteria)
        {
            List<CLS_MenuInfo> found = CLS_HostRegistry.List<CLS_MenuInfo>()
                .Where(m => (Criteria.ParentId <= 0 || m.ParentId == Criteria.ParentId)
                         && (string.IsNullOrEmpty(Criteria.OptionName) || m.OptionName == Criteria.OptionName)
                         && (string.IsNullOrEmpty(Criteria.ProgramCode) || m.ProgramCode == Criteria.ProgramCode))
                .ToList();
            return found.Count > 0 ? found : null;
        }

        /// <summary>Creates (or finds) the menu item and answers its Id.</summary>
        public int CreateMenuItem(int ParentId, string Caption, string Description, string ProgramCode)
        {
            return CreateMenuItem(new CLS_MenuInfo { ParentId = ParentId, OptionName = Caption, ProgramCode = ProgramCode }, null);
        }

        /// <summary>Creates (or finds) the menu item, with its option when one is given, and answers its Id.</summary>
        public int CreateMenuItem(CLS_MenuInfo MenuConfig, CLS_MenuOptionInfo OptionConfig)
        {
            string key = string.Format("{0}/{1}/{2}", MenuConfig.ProgramCode, MenuConfig.ParentId, MenuConfig.OptionName);
            CLS_MenuInfo menu = CLS_HostRegistry.GetOrAdd(key, () =>
            {
                MenuConfig.Id = CLS_HostRegistry.NextId();
                return MenuConfig;
            });
            if (OptionConfig != null)
            {
                OptionConfig.MenuId = menu.Id;
                CLS_eBookStore.Keep(menu.Id.ToString(), OptionConfig);
            }
            return menu.Id;
        }

        /// <summary>Creates (or finds) a menu option that opens the host element of this kind and id (SUBSET, LISTA ...).</summary>
        public int CreateMenuOption(int ParentId, string Caption, string Description, string OptionType, int OptionId,
            byte[] Icon, string UrlDocumentation, string ProgramCode)
        {
            return CreateMenuItem(new CLS_MenuInfo { ParentId = ParentId, OptionName = Caption, ProgramCode = ProgramCode },
                new CLS_MenuOptionInfo
                {
                    ItemType = new CLS_OptionType().GetId(OptionType),
                    ShortDescription = Caption,
                    LongDescription = OptionId.ToString(),
                    Icon = Icon
                });
        }

        /// <summary>Creates (or finds) a menu option of this kind (EXE: a program run with parameters; INTEGRADOR ...).</summary>
        public int CreateMenuOption(int ParentId, string Caption, string Description, string OptionType, string AssemblyPath,
            string Parameters, byte[] Icon, string UrlDocumentation, string ProgramCode)
        {
            return CreateMenuItem(new CLS_MenuInfo { ParentId = ParentId, OptionName = Caption, ProgramCode = ProgramCode },
                new CLS_MenuOptionInfo
                {
                    ItemType = new CLS_OptionType().GetId(OptionType),
                    ShortDescription = Caption,
                    LongDescription = string.IsNullOrEmpty(Description) ? Parameters : Description,
                    FileFullPath = AssemblyPath,
                    Parameters = Parameters,
                    Icon = Icon
                });
        }
    }
}
