// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer.CLS_ProductTrabajadorBAL:
// the host's book "eProductTrabajador" of the concepts (perceptions/deductions) of each worker (worker RFC, concept Clave).
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer
{
    public class CLS_ProductTrabajadorBAL
    {
        private const string BookName = "eProductTrabajador";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_DefaultBook.Build(AssemblyName, BookName, "Percepciones y deducciones por trabajador.", ("RFC", 13), ("Clave", 100));
        }
    }
}
