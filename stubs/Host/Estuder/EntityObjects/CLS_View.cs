// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_View: a custom view
// of a book, i.e. a template derived from the book's template (ParentTemplate) with its own field settings; everything
// it has (fields, Save ...) comes from the host's CLS_Template.
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects
{
    public class CLS_View : CLS_Template
    {
        public CLS_View()
            : base()
        {
        }
    }
}
