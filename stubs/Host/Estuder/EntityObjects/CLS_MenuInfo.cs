// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_MenuInfo: an entry
// of the host's menu tree (a folder or an option), kept in CLS_HostRegistry by the host's CLS_MENU stand-in.
namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects
{
    public class CLS_MenuInfo
    {
        public int Id { get; set; }
        /// <summary>Id of the parent entry; 0 for a top entry.</summary>
        public int ParentId { get; set; }
        /// <summary>The caption shown in the menu.</summary>
        public string OptionName { get; set; }
        /// <summary>The program (plug-in) the entry belongs to.</summary>
        public string ProgramCode { get; set; }
    }
}
