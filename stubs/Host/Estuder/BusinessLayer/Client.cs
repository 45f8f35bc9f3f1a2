// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer.Client: the host's
// clients book "eClient" (RFC, RazonSocial: the fields AuditaNET reads from it).
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer
{
    public class Client
    {
        private const string BookName = "eClient";

        public CLS_BookStructure GetClientsBookStructure(string AssemblyName)
        {
            return CLS_DefaultBook.Build(AssemblyName, BookName, "Clientes.", ("RFC", 13), ("RazonSocial", 250));
        }
    }
}
