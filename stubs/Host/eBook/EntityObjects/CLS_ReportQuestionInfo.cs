// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo:
// a question (filter) of a report; CLS_ReportBAL.Save keeps each one in CLS_HostRegistry under
// "<report name>/<FilterName>" with the report's Id in ReportId.
namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects
{
    public class CLS_ReportQuestionInfo
    {
        public int ReportId { get; set; }
        public string FilterName { get; set; }
        public string FilterPrompt { get; set; }
        public string FieldType { get; set; }
        public string CompareOperator { get; set; }
        public string DefaultValue { get; set; }
        public bool Obligatorio { get; set; }
        public bool SoloLectura { get; set; }
        public int HelpId { get; set; }
    }
}
