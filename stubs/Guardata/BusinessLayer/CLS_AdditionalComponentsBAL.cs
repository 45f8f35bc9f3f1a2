// Replacement for the maker's Guardata.Core LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_AdditionalComponentsBAL:
// the host components Guardata adds over the host's default books: a default subset over the products, products by
// supplier, concepts by worker and workers (eEmployee) books, and a default integrator (with that subset) over the suppliers and
// clients books. Each is registered through the host's stand-ins and found again by its code.
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    public class CLS_AdditionalComponentsBAL
    {
        public class eSupplier
        {
            public CLS_IntegradorConfigInfo GetOrCreateDefaultIntegrador() { return Integrador("eSupplier", "Proveedores"); }
        }

        public class eClient
        {
            public CLS_IntegradorConfigInfo GetOrCreateDefaultIntegrador() { return Integrador("eClient", "Clientes"); }
        }

        public class eProduct
        {
            public void GetOrCreateDefaultSubset() { Subset("eProduct", "Productos"); }
        }

        public class eProductSupplier
        {
            public void GetOrCreateDefaultSubset() { Subset("eProductSupplier", "Productos por proveedor"); }
        }

        public class eProductTrabajador
        {
            public void GetOrCreateDefaultSubset() { Subset("eProductTrabajador", "Percepciones y deducciones por trabajador"); }
        }

        public class eTrabajador
        {
            public void GetOrCreateDefaultSubset() { Subset("eEmployee", "Trabajadores", "eSubconjuntoTrabajador"); }
        }

        /// <summary>The default subset over a host book (code eSubconjunto + the book's name without its leading e, unless given).</summary>
        private static CLS_SubsetInfo Subset(string Book, string Title, string Code = null)
        {
            return CLS_GuardataBooks.Subset(Code ?? "eSubconjunto" + Book.Substring(1), Title, CLS_SubsetInfo.eSubSetSourceType.eBook, new CLS_Book().GetBookId(Book));
        }

        /// <summary>The default integrator over a host book (code eIntegrador + the book's name without its leading e),
        /// with the book's default subset.</summary>
        private static CLS_IntegradorConfigInfo Integrador(string Book, string Title)
        {
            var integradores = new CLS_IntegradorConfigBAL();
            string code = "eIntegrador" + Book.Substring(1);
            CLS_IntegradorConfigInfo integrador = integradores.GetEntityObject(code);
            if (integrador != null && integrador.Id > 0) return integrador;
            integrador = new CLS_IntegradorConfigInfo
            {
                Clave = code, Nombre = "Integrador " + Title, Descripcion = "Integrador default del sistema para ver " + Title.ToLower() + ".",
                BookId = new CLS_Book().GetBookId(Book), UsarAgenda = false
            };
            integrador.Id = integradores.Save(integrador);
            CLS_SubsetInfo subset = Subset(Book, Title);
            new CLS_SubConjuntosIntegradorBAL().Save(new CLS_SubConjuntosIntegradorInfo { IntegradorId = integrador.Id, SubconjuntoId = subset.Id, SubconjuntoName = subset.Title });
            return integrador;
        }
    }
}
