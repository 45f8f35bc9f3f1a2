// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_RibbonConfiguration:
// the host's ribbon (pages > groups > items that run menu options). Every entry is kept in CLS_HostRegistry as a
// CLS_RibbonConfigurationInfo under its path ("Page > Group > Item"): adding or inserting an entry whose path is
// already registered answers that entry. Entries taken off the ribbon stay registered but are left out of
// GetSimpleTable, the live ribbon.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects
{
    public class CLS_RibbonConfiguration
    {
        private const int PageEntry = 0;
        private const int GroupEntry = 1;
        private const int ItemEntry = 2;

        #region Queries

        /// <summary>The live ribbon: Id, Description, ProgramCode, ParentId, ItemType, Order, MenuOptionId.</summary>
        public DataTable GetSimpleTable()
        {
            DataTable table = new DataTable("RibbonConfiguration");
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Description", typeof(string));
            table.Columns.Add("ProgramCode", typeof(string));
            table.Columns.Add("ParentId", typeof(int));
            table.Columns.Add("ItemType", typeof(int));
            table.Columns.Add("Order", typeof(int));
            table.Columns.Add("MenuOptionId", typeof(int));
            foreach (CLS_RibbonConfigurationInfo e in Live())
                table.Rows.Add(e.Id, e.Descripcion, e.ProgramCode, e.ParentId, e.ItemType, e.Order, e.MenuOptionId);
            return table;
        }

        /// <summary>The menu entries a ribbon item can run: Id, Descripcion, Opcion (the caption).</summary>
        public DataTable GetOptionMenu()
        {
            DataTable table = new DataTable("OptionMenu");
            table.Columns.Add("Id", typeof(int));
            table.Columns.Add("Descripcion", typeof(string));
            table.Columns.Add("Opcion", typeof(string));
            foreach (CLS_MenuInfo m in CLS_HostRegistry.List<CLS_MenuInfo>())
                table.Rows.Add(m.Id, m.OptionName, m.OptionName);
            return table;
        }

        #endregion

        #region Inserts

        /// <summary>Adds a page or group (or any entry) and answers its Id.</summary>
        public int InsertParent(CLS_RibbonConfigurationInfo Info)
        {
            return Register(Info).Id;
        }

        /// <summary>Adds an item.</summary>
        public void InsertChild(CLS_RibbonConfigurationInfo Info)
        {
            Register(Info);
        }

        public int RibbonAddPage(string Description, string ProgramCode)
        {
            return Register(new CLS_RibbonConfigurationInfo { ParentId = 0, Descripcion = Description, ItemType = PageEntry, ProgramCode = ProgramCode }).Id;
        }

        public int RibbonAddGroup(int PageId, int Order, string Description, string ProgramCode)
        {
            return Register(new CLS_RibbonConfigurationInfo { ParentId = PageId, Descripcion = Description, ItemType = GroupEntry, Order = Order, ProgramCode = ProgramCode }).Id;
        }

        /// <summary>Adds to the group an item for each menu option with one of these captions (options not in the menu
        /// are skipped).</summary>
        public void RibbonAddItems(int GroupId, List<string> Options, string ProgramCode)
        {
            List<CLS_MenuInfo> menus = CLS_HostRegistry.List<CLS_MenuInfo>();
            for (int i = 0; i < Options.Count; i++)
            {
                CLS_MenuInfo menu = menus.FirstOrDefault(m => m.OptionName == Options[i] && m.ProgramCode == ProgramCode)
                                    ?? menus.FirstOrDefault(m => m.OptionName == Options[i]);
                if (menu == null) continue;
                Register(new CLS_RibbonConfigurationInfo { ParentId = GroupId, Descripcion = Options[i], ItemType = ItemEntry, Order = i, MenuOptionId = menu.Id, ProgramCode = ProgramCode });
            }
        }

        #endregion

        #region Repairs

        /// <summary>Gives the page's groups the program code.</summary>
        public void RibbonFixGroupProgramCode(int PageId, string ProgramCode)
        {
            foreach (CLS_RibbonConfigurationInfo group in Children(PageId))
                group.ProgramCode = ProgramCode;
        }

        /// <summary>Takes the page's group with this description (and program code) off the ribbon, with its items.</summary>
        public void RibbonCleanObsoleteGroup(int PageId, string Description, string ProgramCode)
        {
            foreach (CLS_RibbonConfigurationInfo group in Children(PageId).Where(g => g.Descripcion == Description && g.ProgramCode == ProgramCode))
            {
                foreach (CLS_RibbonConfigurationInfo item in Children(group.Id)) item.Removed = true;
                group.Removed = true;
            }
        }

        /// <summary>Takes off the group the items whose description is not in the list.</summary>
        public void RibbonRemoveMissingItems(int GroupId, List<string> Options)
        {
            foreach (CLS_RibbonConfigurationInfo item in Children(GroupId).Where(e => !Options.Contains(e.Descripcion)))
                item.Removed = true;
        }

        /// <summary>Takes off the page the groups that have no items.</summary>
        public void RibbonRemoveEmptyGroups(int PageId)
        {
            foreach (CLS_RibbonConfigurationInfo group in Children(PageId).Where(g => !Children(g.Id).Any()))
                group.Removed = true;
        }

        #endregion

        #region Registry

        private static IEnumerable<CLS_RibbonConfigurationInfo> Live()
        {
            return CLS_HostRegistry.List<CLS_RibbonConfigurationInfo>().Where(e => !e.Removed);
        }

        private static List<CLS_RibbonConfigurationInfo> Children(int ParentId)
        {
            return Live().Where(e => e.ParentId == ParentId).ToList();
        }

        /// <summary>"Page > Group > Item" of an entry with this parent and description.</summary>
        private static string PathOf(int ParentId, string Description)
        {
            if (ParentId <= 0) return Description;
            CLS_RibbonConfigurationInfo parent = CLS_HostRegistry.List<CLS_RibbonConfigurationInfo>().FirstOrDefault(e => e.Id == ParentId);
            string parentPath = parent == null ? ParentId.ToString() : PathOf(parent.ParentId, parent.Descripcion);
            return parentPath + " > " + Description;
        }

        /// <summary>The entry registered under the info's path, updated with the info's values (back on the ribbon if it
        /// was taken off), or the info itself registered with a fresh Id.</summary>
        private static CLS_RibbonConfigurationInfo Register(CLS_RibbonConfigurationInfo Info)
        {
            if (Info == null) throw new ArgumentNullException(nameof(Info));
            string path = PathOf(Info.ParentId, Info.Descripcion);
            CLS_RibbonConfigurationInfo stored = CLS_HostRegistry.Find<CLS_RibbonConfigurationInfo>(path);
            if (stored == null)
            {
                Info.Id = CLS_HostRegistry.NextId();
                return CLS_HostRegistry.Add(path, Info);
            }

            stored.ItemType = Info.ItemType;
            stored.Order = Info.Order;
            if (Info.MenuOptionId > 0) stored.MenuOptionId = Info.MenuOptionId;
            if (!string.IsNullOrEmpty(Info.ProgramCode)) stored.ProgramCode = Info.ProgramCode;
            stored.Removed = false;
            Info.Id = stored.Id;
            return stored;
        }

        #endregion
    }
}
