// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template: the template
// (fields) of a book, or a view derived from one (Estuder's CLS_View derives from it). Templates are kept in
// CLS_HostRegistry under a name: a book's template under the book's name (CLS_BookInfo.TemplateId), a view under the
// name it was loaded with, or else its Description. new CLS_Template(name) loads a copy of the one kept under that name
// (Id stays 0 when there is none).
namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    public class CLS_Template
    {
        private readonly string name;

        public CLS_Template()
        {
            Fields = new CLS_Template_Field_Collection();
        }

        /// <summary>Loads the template kept under this name.</summary>
        public CLS_Template(string Name)
            : this()
        {
            name = Name;
            CLS_Template stored = CLS_HostRegistry.Find<CLS_Template>(Name);
            if (stored != null)
                CopyFrom(stored);
        }

        public int Id { get; set; }
        public int BookId { get; set; }
        public string Description { get; set; }
        public string Version { get; set; }
        /// <summary>The name of the template this view derives from.</summary>
        public string ParentTemplate { get; set; }
        public CLS_Template_Field_Collection Fields { get; set; }

        /// <summary>Keeps the template (fresh Id when new, the kept one's Id otherwise) and answers its Id.</summary>
        public virtual int Save()
        {
            return SaveAs(string.IsNullOrEmpty(name) ? Description : name);
        }

        /// <summary>Keeps a copy of the template under this name and answers its Id.</summary>
        internal int SaveAs(string Key)
        {
            CLS_Template stored = CLS_HostRegistry.Find<CLS_Template>(Key);
            if (stored != null)
            {
                Id = stored.Id;
                stored.CopyFrom(this);
                return Id;
            }
            if (Id <= 0)
                Id = CLS_HostRegistry.NextId();
            stored = CLS_eBookStore.Copy(this);
            stored.Fields = (Fields ?? new CLS_Template_Field_Collection()).Copy();
            CLS_HostRegistry.Add(Key, stored);
            return Id;
        }

        private void CopyFrom(CLS_Template other)
        {
            Id = other.Id;
            BookId = other.BookId;
            Description = other.Description;
            Version = other.Version;
            ParentTemplate = other.ParentTemplate;
            Fields = (other.Fields ?? new CLS_Template_Field_Collection()).Copy();
        }
    }
}
