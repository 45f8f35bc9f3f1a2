// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_BookInfo: the
// description of a book (a host table). Books are kept in CLS_HostRegistry under their Name (see CLS_BookStructure).
namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects
{
    public class CLS_BookInfo
    {
        public enum eStatus
        {
            EMPTY,
            Nueva,
            Open,
            Abierto,
            Active,
            Activo,
            ACTIVO,
            Available,
            Enabled,
            Established
        }

        public int Id { get; set; }
        public string Name { get; set; }
        public string Description { get; set; }
        /// <summary>The table of the book's header (the book's name unless set).</summary>
        public string HeaderTableName { get; set; }
        /// <summary>The name under which the book's template is kept (the book's name).</summary>
        public string TemplateId { get; set; }
        public int InitialFolio { get; set; }
        public int ActualFolio { get; set; }
        public bool IsForModule { get; set; }
        public string LastUser { get; set; }
        public eStatus Status { get; set; }
    }
}
