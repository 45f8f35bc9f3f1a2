// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_TemplateFilters_Detail:
// one condition (a field asked for) of a template filter.
namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    public class CLS_TemplateFilters_Detail
    {
        public string FieldName { get; set; }
        public string FieldDescription { get; set; }
        public string FieldBookType { get; set; }
        public string SectionType { get; set; }
        public string Operator { get; set; }
        public string VariableName { get; set; }
        public bool Ask { get; set; }
        public bool Obligatorio { get; set; }
    }
}
