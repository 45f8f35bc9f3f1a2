// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer.CLS_LicenseServiceProxy,
// the client of the maker's licence service. The licence check stays in force: this stand-in always refuses. Its calls
// throw, as the real proxy does when the licence is not valid or the service cannot be reached, so every caller takes
// its own error path. No key is held or accepted.
using System;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;

namespace LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer
{
    public class CLS_LicenseServiceProxy
    {
        private const string Refusal = "Servicio de licencias: la licencia no es válida.";

        /// <summary>Checks that the licence service accepts this installation: always refused here.</summary>
        public void LicenseServiceActive()
        {
            throw new UnauthorizedAccessException(Refusal);
        }

        /// <summary>The licensed project with this id (its eBook database): always refused here.</summary>
        public CLS_ProjectInfo GetProject(int ProjectId)
        {
            throw new UnauthorizedAccessException(Refusal);
        }
    }
}
