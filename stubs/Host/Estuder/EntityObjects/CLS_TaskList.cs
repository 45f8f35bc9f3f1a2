// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_TaskList: a host
// task list (steps the client runs in a row, e.g. at start). Saved lists are kept in CLS_HostRegistry as
// CLS_TaskListInfo under their Code; a new list gets a fresh Id when first saved.
using System.Collections.Generic;
using System.Linq;

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects
{
    public class CLS_TaskList
    {
        /// <summary>A new, unsaved list (Id 0).</summary>
        public CLS_TaskList()
        {
        }

        /// <summary>The saved list with this Id (an empty new list when there is none).</summary>
        public CLS_TaskList(int Id)
        {
            CLS_TaskListInfo stored = CLS_HostRegistry.List<CLS_TaskListInfo>().FirstOrDefault(t => t.Id == Id);
            if (stored == null) return;
            this.Id = stored.Id;
            Code = stored.Code;
            Name = stored.Name;
            Description = stored.Description;
            IsSilenceMode = stored.IsSilenceMode;
            ListDetail = stored.ListDetail == null ? null : new List<CLS_TaskItemInfo>(stored.ListDetail);
        }

        public int Id { get; private set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsSilenceMode { get; set; }
        public List<CLS_TaskItemInfo> ListDetail { get; set; }

        /// <summary>The saved lists that match the filter's Id, Code and Name (those given).</summary>
        public List<CLS_TaskListInfo> FindBy(CLS_TaskListInfo Filter)
        {
            return CLS_HostRegistry.List<CLS_TaskListInfo>()
                .Where(t => Filter == null
                            || ((Filter.Id <= 0 || t.Id == Filter.Id)
                                && (Filter.Code == null || t.Code == Filter.Code)
                                && (Filter.Name == null || t.Name == Filter.Name)))
                .ToList();
        }

        /// <summary>Saves the list (under its Code) and answers its Id.</summary>
        public int SaveTaskList()
        {
            CLS_TaskListInfo stored = Id > 0
                ? CLS_HostRegistry.List<CLS_TaskListInfo>().FirstOrDefault(t => t.Id == Id)
                : CLS_HostRegistry.Find<CLS_TaskListInfo>(Code ?? string.Empty);
            if (stored == null)
                stored = CLS_HostRegistry.Add(Code ?? string.Empty, new CLS_TaskListInfo { Id = CLS_HostRegistry.NextId() });

            stored.Code = Code;
            stored.Name = Name;
            stored.Description = Description;
            stored.IsSilenceMode = IsSilenceMode;
            stored.ListDetail = ListDetail == null ? null : new List<CLS_TaskItemInfo>(ListDetail);
            Id = stored.Id;
            return Id;
        }
    }
}
