// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_TaskItemInfo: one
// step of a host task list (an option of some type with its parameter).
namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects
{
    public class CLS_TaskItemInfo
    {
        /// <summary>Option type id (see CLS_OptionType).</summary>
        public int ItemTypeId { get; set; }
        public string ItemParam { get; set; }
        public string ItemDescription { get; set; }
    }
}
