/*
 * Defines one exclusion catalog entry holding vendor fields (NumProveedor, RFCProveedor,
 * Proveedor), error fields (CodigoError, DescripcionError), and an exclusion type and reason. All
 * of these are strings except the int Id. FieldNames supplies one name constant per property.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper.Catalogos
{
    public class CLS_ExcluirProveedoresAndErrores_Info
    {
        #region Enums
        /// <summary>
        /// The members take the implicit values ExcluirProveedor = 0 and ExcluirError = 1, so
        /// reordering them changes those numbers.
        /// </summary>
        public enum TipoExclusionPaper
        {
            ExcluirProveedor,
            ExcluirError
        }
        #endregion
        public class FieldNames
        {
            public const string Id = "NUM_DOC";
            public const string NumProveedor = "NumProveedor";
            public const string RFCProveedor = "RFCProveedor";
            public const string Proveedor = "Proveedor";
            public const string CodigoError = "CodigoError";
            public const string DescripcionError = "DescripcionError";
            public const string TipoExclusion = "TipoExclusion";
            public const string MotivoExclusion = "MotivoExclusion";
        }
        public int Id { get; set; }
        public string NumProveedor { get; set; }
        public string RFCProveedor { get; set; }
        public string Proveedor { get; set; }
        public string CodigoError { get; set; }
        public string DescripcionError { get; set; }
        /// <summary>
        /// TipoExclusion is a string, not a TipoExclusionPaper, and this class does no conversion
        /// between the two. Whatever text is stored here is not checked against the enum.
        /// </summary>
        public string TipoExclusion { get; set; }
        public string MotivoExclusion { get; set; }
    }
}
