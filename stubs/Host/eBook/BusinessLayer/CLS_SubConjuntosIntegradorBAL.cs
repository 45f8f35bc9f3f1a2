// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_SubConjuntosIntegradorBAL:
// keeps the links of subsets to integrators in CLS_HostRegistry under "<IntegradorId>/<SubconjuntoId>".
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer
{
    public class CLS_SubConjuntosIntegradorBAL
    {
        public void Save(CLS_SubConjuntosIntegradorInfo Link)
        {
            CLS_eBookStore.Keep(Link.IntegradorId + "/" + Link.SubconjuntoId, Link);
        }
    }
}
