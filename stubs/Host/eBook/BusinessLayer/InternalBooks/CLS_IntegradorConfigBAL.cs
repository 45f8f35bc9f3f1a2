// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks.CLS_IntegradorConfigBAL:
// keeps integrators in CLS_HostRegistry under their Clave.
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks
{
    public class CLS_IntegradorConfigBAL
    {
        /// <summary>The integrator of this code, or null when there is none.</summary>
        public CLS_IntegradorConfigInfo GetEntityObject(string Clave)
        {
            return CLS_eBookStore.Get<CLS_IntegradorConfigInfo>(Clave);
        }

        /// <summary>Keeps the integrator under its Clave and answers its Id.</summary>
        public int Save(CLS_IntegradorConfigInfo Integrador)
        {
            return CLS_eBookStore.Save(Integrador.Clave, Integrador, i => i.Id, (i, id) => i.Id = id);
        }
    }
}
