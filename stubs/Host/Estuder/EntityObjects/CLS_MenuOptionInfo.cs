// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_MenuOptionInfo:
// what a menu option runs (a program with parameters, a task list, a subset ...), kept by the host's CLS_MENU stand-in.
namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects
{
    public class CLS_MenuOptionInfo
    {
        /// <summary>Id of the menu entry (CLS_MenuInfo.Id) of this option.</summary>
        public int MenuId { get; set; }
        /// <summary>Option type id (CLS_OptionType.GetId of "EXE", "LISTA", "SUBSET" ...).</summary>
        public int ItemType { get; set; }
        public string ShortDescription { get; set; }
        /// <summary>For a task list, subset ...: the id of what the option opens.</summary>
        public string LongDescription { get; set; }
        /// <summary>For a program: the program file.</summary>
        public string FileFullPath { get; set; }
        /// <summary>For a program: its command line parameters.</summary>
        public string Parameters { get; set; }
        /// <summary>The option's icon (an encoded image, see CLS_Image).</summary>
        public byte[] Icon { get; set; }
    }
}
