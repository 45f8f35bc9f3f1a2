// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.CLS_SqlCommandWithTransaction:
// a command bound to an open transaction, handed to a Save. src/ only passes it on (no member of it is used), and the
// stand-in database has no transactions of its own, so it carries nothing.
namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer
{
    public class CLS_SqlCommandWithTransaction
    {
    }
}
