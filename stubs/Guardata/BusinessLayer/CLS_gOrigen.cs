// Replacement for the maker's Guardata.Core LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gOrigen: the catalogue
// book of the origins of a CFDI (gOrigen: Nombre, Descripcion): issued to clients, received from suppliers, payroll.
namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    public class CLS_gOrigen
    {
        private readonly CLS_GuardataCatalog catalog = new CLS_GuardataCatalog("gOrigen", "Origen de los comprobantes", "AYUDA-OrigenComprobante",
            new[] { "Nombre", "Descripcion" },
            new[] { "Clientes", "Comprobantes emitidos a clientes" },
            new[] { "Proveedores", "Comprobantes recibidos de proveedores" },
            new[] { "Recibos de Nómina", "Recibos de nómina emitidos a los trabajadores" });

        public CLS_gOrigen()
        {
        }

        public LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return catalog.GetBookStructure(AssemblyName);
        }

        /// <summary>Writes the default origins that the book lacks.</summary>
        public void FillDefaulDataBase()
        {
            catalog.FillDefaulDataBase();
        }

        /// <summary>The help table of the origins (Nombre, Descripcion); answers its id.</summary>
        public int GetOrCreateHelp()
        {
            return catalog.GetOrCreateHelp();
        }
    }
}
