// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_TaskListInfo: the
// record of a saved host task list, kept in CLS_HostRegistry under its code (see CLS_TaskList); also the filter of
// CLS_TaskList.FindBy.
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects
{
    public class CLS_TaskListInfo
    {
        public int Id { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        public bool IsSilenceMode { get; set; }
        public List<CLS_TaskItemInfo> ListDetail { get; set; }
    }
}
