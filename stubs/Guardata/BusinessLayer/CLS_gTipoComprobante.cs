// Replacement for the maker's Guardata.Core LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gTipoComprobante:
// the catalogue book of the CFDI voucher types (gTipoComprobante: Nombre, Clave, Descripcion): the SAT's I, E, T, N, P.
namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    public class CLS_gTipoComprobante
    {
        private readonly CLS_GuardataCatalog catalog = new CLS_GuardataCatalog("gTipoComprobante", "Tipos de comprobante", "AYUDA-TipoComprobante",
            new[] { "Nombre", "Clave", "Descripcion" },
            new[] { "ingreso", "I", "Ingreso" },
            new[] { "egreso", "E", "Egreso" },
            new[] { "traslado", "T", "Traslado" },
            new[] { "nomina", "N", "Nómina" },
            new[] { "pago", "P", "Pago" });

        public CLS_gTipoComprobante()
        {
        }

        public LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return catalog.GetBookStructure(AssemblyName);
        }

        /// <summary>Writes the default voucher types that the book lacks.</summary>
        public void FillDefaulDataBase()
        {
            catalog.FillDefaulDataBase();
        }

        /// <summary>The help table of the voucher types (Nombre, Descripcion); answers its id.</summary>
        public int GetOrCreateHelp()
        {
            return catalog.GetOrCreateHelp();
        }
    }
}
