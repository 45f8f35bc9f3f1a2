// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_TemplateFilters: a
// saved filter of a template, kept in CLS_HostRegistry under "<TemplateId>/<FilterDescription>".
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    public class CLS_TemplateFilters
    {
        public int FilterId { get; set; }
        public int TemplateId { get; set; }
        public string FilterDescription { get; set; }
        /// <summary>The WHERE condition of the filter.</summary>
        public string FilterSelection { get; set; }
        public bool ModifiedQuery { get; set; }
        public List<CLS_TemplateFilters_Detail> FilterCollection { get; set; }

        private static string Key(CLS_TemplateFilters f)
        {
            return f.TemplateId + "/" + f.FilterDescription;
        }

        /// <summary>The filter kept for the criteria's template and description, or null when there is none.</summary>
        public static List<CLS_TemplateFilters> FindBy(CLS_TemplateFilters Criteria)
        {
            CLS_TemplateFilters found = CLS_eBookStore.Get<CLS_TemplateFilters>(Key(Criteria));
            return found == null ? null : new List<CLS_TemplateFilters> { found };
        }

        /// <summary>Keeps the filter and answers its FilterId.</summary>
        public int Save()
        {
            return CLS_eBookStore.Save(Key(this), this, f => f.FilterId, (f, id) => f.FilterId = id);
        }
    }
}
