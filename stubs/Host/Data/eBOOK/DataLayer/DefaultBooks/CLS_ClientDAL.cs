// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.DefaultBooks.CLS_ClientDAL:
// the host's default book of clients ("eClient"), read through SqlHelper from the company database.
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.DefaultBooks
{
    public class CLS_ClientDAL
    {
        public const string BookName = "eClient";

        public List<CLS_ClientInfo> GetClients()
        {
            return Functions.ReadBook<CLS_ClientInfo>(BookName, CONFIG.SystemConnectionString);
        }
    }
}
