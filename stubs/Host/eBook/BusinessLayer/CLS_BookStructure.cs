// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_BookStructure: the
// structure of a book (its description and its template with the fields) that a plug-in hands to the host in
// GetDefaultBookStruct(). It only carries its parts: the host installs it (Estuder's CLS_AssemblyStructure
// .ExecuteAssemblyBookStructure keeps the CLS_BookInfo in CLS_HostRegistry under its Name, and the template under the
// book's TemplateId).
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    public class CLS_BookStructure
    {
        public CLS_BookStructure(string AssemblyName, CLS_BookInfo BookInfo, string Description, CLS_Template Template)
        {
            this.AssemblyName = AssemblyName;
            this.BookInfo = BookInfo;
            this.Description = Description;
            this.Template = Template;
        }

        /// <summary>The plug-in the book belongs to.</summary>
        public string AssemblyName { get; }
        public CLS_BookInfo BookInfo { get; }
        public string Description { get; }
        public CLS_Template Template { get; }

        /// <summary>The structure of one of the host's own default books: text header fields of the given names.</summary>
        internal static CLS_BookStructure DefaultBook(string AssemblyName, string BookName, string Description, params string[] FieldNames)
        {
            CLS_BookInfo book = new CLS_BookInfo
            {
                Name = BookName,
                Description = Description,
                InitialFolio = 1,
                ActualFolio = 1,
                Status = CLS_BookInfo.eStatus.Active
            };
            CLS_Template template = new CLS_Template
            {
                Description = BookName,
                Version = "1.0.0.0",
                Fields = CLS_Template_Field_Collection.TextFields(FieldNames)
            };
            return new CLS_BookStructure(AssemblyName, book, Description, template);
        }
    }
}
