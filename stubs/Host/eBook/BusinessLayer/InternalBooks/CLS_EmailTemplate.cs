// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks.CLS_EmailTemplate:
// keeps e-mail templates in CLS_HostRegistry under their Name.
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks
{
    public class CLS_EmailTemplate
    {
        /// <summary>The template of this name, or null when there is none.</summary>
        public CLS_EmailTemplateInfo GetEmailTemplate(string Name)
        {
            return CLS_eBookStore.Get<CLS_EmailTemplateInfo>(Name);
        }

        /// <summary>Keeps the template under its Name and answers its Id.</summary>
        public int Save(CLS_EmailTemplateInfo Template)
        {
            return CLS_eBookStore.Save(Template.Name, Template, t => t.Id, (t, id) => t.Id = id);
        }
    }
}
