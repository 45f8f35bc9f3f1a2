// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_FileAttach: keeps
// attached files in CLS_HostRegistry under "<ProgramSec>/<IdSec>" (one file per host row).
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    public class CLS_FileAttach
    {
        /// <summary>The database of the rows the files belong to (kept for the caller; all files are kept in memory).</summary>
        public string ConnectionString { get; set; }

        /// <summary>The file attached to this row, or null when there is none.</summary>
        public CLS_FileAttachInfo GetFileAttach(string ProgramSec, int IdSec, bool WithData)
        {
            return CLS_eBookStore.Get<CLS_FileAttachInfo>(ProgramSec + "/" + IdSec);
        }

        /// <summary>Keeps the file for its row and answers its Id.</summary>
        public int Save(CLS_FileAttachInfo FileAttach)
        {
            return CLS_eBookStore.Save(FileAttach.ProgramSec + "/" + FileAttach.IdSec, FileAttach, f => f.Id, (f, id) => f.Id = id);
        }
    }
}
