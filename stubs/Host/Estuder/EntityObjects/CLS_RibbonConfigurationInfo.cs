// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_RibbonConfigurationInfo:
// an entry of the host's ribbon: a page (ItemType 0), a group of a page (1) or an item of a group that runs a menu
// option (2). Kept in CLS_HostRegistry by CLS_RibbonConfiguration under its path ("Page > Group > Item").
namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects
{
    public class CLS_RibbonConfigurationInfo
    {
        public int Id { get; set; }
        public int ParentId { get; set; }
        public string Descripcion { get; set; }
        /// <summary>0 page, 1 group, 2 item.</summary>
        public int ItemType { get; set; }
        public int Order { get; set; }
        /// <summary>For an item: the Id of the menu entry it runs.</summary>
        public int MenuOptionId { get; set; }
        public string ProgramCode { get; set; }

        /// <summary>Set when the host took the entry off the ribbon (the registry keeps every entry it was given).</summary>
        internal bool Removed { get; set; }
    }
}
