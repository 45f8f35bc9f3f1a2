// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_SubConjuntosIntegradorInfo:
// the link of a subset to an integrator.
namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects
{
    public class CLS_SubConjuntosIntegradorInfo
    {
        public int IntegradorId { get; set; }
        public int SubconjuntoId { get; set; }
        public string SubconjuntoName { get; set; }
    }
}
