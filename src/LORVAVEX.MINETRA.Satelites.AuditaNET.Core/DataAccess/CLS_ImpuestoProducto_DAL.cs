namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataAccess
{
    /// <summary>
    /// Base de acceso a datos del libro de impuestos por producto (concepto) de los comprobantes.
    /// CLS_ImpuestoProductoDAL (clases/DataLayer/CLS_ImpuestoProductoDAL.cs) deriva de esta clase y da el nombre de su libro.
    /// </summary>
    public class CLS_ImpuestoProducto_DAL
    {
        #region Propiedades

        /// <summary>
        /// Nombre del libro de impuestos por producto.
        /// </summary>
        public virtual string BookName
        {
            // Derived books override this to supply their own name; this base returns the default
            // impuesto-por-producto book name.
            get { return "Aud_ImpuestoProducto"; }
        }

        #endregion
    }
}
