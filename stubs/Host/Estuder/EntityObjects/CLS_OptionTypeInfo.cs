// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_OptionTypeInfo: a
// kind of option the host can run (program, task list, subset ...), kept in CLS_HostRegistry under its code by
// CLS_OptionType; eMinetraElement names what a button opens.
namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects
{
    public class CLS_OptionTypeInfo
    {
        /// <summary>What a host button opens.</summary>
        public enum eMinetraElement
        {
            None = 0,
            Program = 1,
            Report = 2,
            Subset = 3,
            Format = 4,
            ReportPrinted = 5
        }

        public int Id { get; set; }
        /// <summary>The option type's code ("EXE", "LISTA", "SUBSET", "INTEGRADOR" ...).</summary>
        public string Code { get; set; }
    }
}
