// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_HELP: finds helps
// (CLS_TabEstInfo, kept in CLS_HostRegistry under their Description) by name.
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    public class CLS_HELP
    {
        /// <summary>The id of the help of this name, 0 when there is none.</summary>
        public int GetHelpId(string HelpName)
        {
            CLS_TabEstInfo help = CLS_HostRegistry.Find<CLS_TabEstInfo>(HelpName);
            return help == null ? 0 : help.Id;
        }
    }
}
