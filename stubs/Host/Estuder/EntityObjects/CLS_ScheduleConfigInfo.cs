// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_ScheduleConfigInfo:
// a schedule of the host's agenda; a new one is not saved yet (Id 0).
namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects
{
    public class CLS_ScheduleConfigInfo
    {
        public int Id { get; set; }
    }
}
