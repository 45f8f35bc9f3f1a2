// Replacement for the maker's Guardata.Core LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_AgrupacionesBAL: the
// business layer of the groupings book (gAgrupaciones). A satellite's (AuditaNET's CLS_AgrupacionesSAT_BAL) can derive
// from it and set gAgrupacionesDAL to its own DAL.
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using B = LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_GuardataBooks;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    public class CLS_AgrupacionesBAL
    {
        private const string TemplateVersion = "1.0.0.0";

        /// <summary>Origins and voucher types that get a default "Sin clasificar" grouping.</summary>
        private static readonly string[][] Defaults =
        {
            new[] { "Clientes", "ingreso" }, new[] { "Clientes", "egreso" }, new[] { "Clientes", "traslado" }, new[] { "Clientes", "pago" },
            new[] { "Proveedores", "ingreso" }, new[] { "Proveedores", "egreso" }, new[] { "Proveedores", "traslado" }, new[] { "Proveedores", "pago" },
            new[] { "Recibos de Nómina", "egreso" }
        };

        public CLS_AgrupacionesBAL()
        {
            gAgrupacionesDAL = new CLS_AgrupacionesDAL();
        }

        public CLS_AgrupacionesDAL gAgrupacionesDAL { get; set; }

        public virtual CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return B.Structure(AssemblyName, gAgrupacionesDAL.BookName, "Agrupaciones de comprobantes", TemplateVersion,
                B.Fields(null, 'E', gAgrupacionesDAL.FieldName, typeof(CLS_AgrupacionesInfo)));
        }

        /// <summary>Writes the default groupings ("Sin clasificar" of each origin and voucher type) that the book lacks.</summary>
        public virtual void FillDefaulDataBase()
        {
            foreach (string[] d in Defaults)
                gAgrupacionesDAL.GetAgrupacionSinClasificar(d[0], d[1]);
        }

        public virtual CLS_AgrupacionesInfo GetAgrupacionSinClasificar(string Origen, string TipoComprobante)
        {
            return gAgrupacionesDAL.GetAgrupacionSinClasificar(Origen, TipoComprobante);
        }
    }
}
