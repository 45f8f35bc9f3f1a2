// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_SubsetProcessInfo:
// a process (program with parameters) offered by a subset.
namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects
{
    public class CLS_SubsetProcessInfo
    {
        public string ProcessName { get; set; }
        public string FullPath { get; set; }
        public string Parameters { get; set; }
        public bool Visible { get; set; }
        public bool UpdateAfterExecution { get; set; }
    }
}
