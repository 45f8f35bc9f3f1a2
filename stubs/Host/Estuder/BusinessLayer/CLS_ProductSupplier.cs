// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer.CLS_ProductSupplier:
// the host's book "eProductSupplier" of the products bought from each supplier (supplier RFC, product Clave).
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer
{
    public class CLS_ProductSupplier
    {
        private const string BookName = "eProductSupplier";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_DefaultBook.Build(AssemblyName, BookName, "Productos por proveedor.", ("RFC", 13), ("Clave", 100));
        }
    }
}
