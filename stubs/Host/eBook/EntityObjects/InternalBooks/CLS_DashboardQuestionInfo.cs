// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks.CLS_DashboardQuestionInfo:
// a question (filter) of a dashboard; CLS_DashboardBAL.Save keeps each one under "<dashboard name>/<FilterName>".
namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks
{
    public class CLS_DashboardQuestionInfo
    {
        public string FilterName { get; set; }
        public string FilterPrompt { get; set; }
        public string FieldType { get; set; }
        public string CompareOperator { get; set; }
        public bool Obligatorio { get; set; }
    }
}
