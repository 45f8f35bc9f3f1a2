// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.DefaultBooks.CLS_SupplierDAO:
// the host's default book of suppliers ("eSupplier"), read through SqlHelper from the company database.
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.DefaultBooks
{
    public class CLS_SupplierDAO
    {
        public const string BookName = "eSupplier";

        public List<CLS_SupplierInfo> GetEntityObjects()
        {
            return Functions.ReadBook<CLS_SupplierInfo>(BookName, CONFIG.SystemConnectionString);
        }
    }
}
