// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_SupplierBAL:
// the host's default supplier book "eSupplier".
namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks
{
    public class CLS_SupplierBAL
    {
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_BookStructure.DefaultBook(AssemblyName, "eSupplier", "Proveedores", "RFC", "RazonSocial");
        }
    }
}
