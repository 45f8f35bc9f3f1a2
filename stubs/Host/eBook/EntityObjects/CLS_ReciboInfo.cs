// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReciboInfo: src names
// it only as a type (the FindBy override of CLS_ReciboSAT_BAL); no member of it is used.
namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects
{
    public class CLS_ReciboInfo
    {
    }
}
