// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects.CLS_SubSet: the host's
// subsets (grids over a report or a book). A subset is kept in CLS_HostRegistry as a CLS_SubsetInfo under its Code.
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook;

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects
{
    public class CLS_SubSet
    {
        /// <summary>The subset registered under this code, or null when there is none.</summary>
        public CLS_SubsetInfo GetSubSetConfiguration(string Code)
        {
            return CLS_HostRegistry.Find<CLS_SubsetInfo>(Code);
        }

        /// <summary>Registers the subset under its Code (a new one gets a fresh Id) or writes its values onto the one
        /// registered under that code; answers the subset's Id.</summary>
        public int Save(CLS_SubsetInfo Subset)
        {
            string code = Subset.Code ?? string.Empty;
            CLS_SubsetInfo stored = CLS_HostRegistry.Find<CLS_SubsetInfo>(code);
            if (stored == null)
            {
                if (Subset.Id <= 0) Subset.Id = CLS_HostRegistry.NextId();
                CLS_HostRegistry.Add(code, Subset);
                return Subset.Id;
            }

            int id = stored.Id;
            CLS_eBookStore.CopyInto(Subset, stored);
            stored.Id = id;
            return id;
        }
    }
}
