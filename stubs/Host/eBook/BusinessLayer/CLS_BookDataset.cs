// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_BookDataset: the rows
// of a book document built in memory (filled by whoever builds it, e.g. the Guardata recibo business class).
using System.Data;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    public class CLS_BookDataset
    {
        public DataTable HeaderTable { get; set; } = new DataTable();
    }
}
