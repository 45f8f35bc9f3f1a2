// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge.eSubsetMode: how a subset is
// created (src passes (int)eSubsetMode.Subset).
namespace LORVAVEX.MINETRA.CoreFoundation.eBook.Knowledge
{
    public enum eSubsetMode
    {
        Subset
    }
}
