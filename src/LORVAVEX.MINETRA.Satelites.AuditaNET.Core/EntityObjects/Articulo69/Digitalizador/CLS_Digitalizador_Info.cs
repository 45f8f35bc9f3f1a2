using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69.Digitalizador
{
    /// <summary>
    /// Objeto de entidad que almacena datos de tipo <see cref="CLS_Digitalizador_Info"/>.  
    /// </summary>
    public class CLS_Digitalizador_Info
    {
        #region Métodos Set/Get
        /// <summary>
        /// Obtiene o establece el Id del documento.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Obtiene o establece la descripción del documento.
        /// </summary>
        public string Descripcion { get; set; }
        /// <summary>
        /// Obtiene o establece la ruta del documento.
        /// </summary>
        public string FileFullName { get; set; }
        /// <summary>
        /// Obtiene o establece el tamaño del documento.
        /// </summary>
        public string FileSizeDoc { get; set; }
        /// <summary>
        /// Obtiene o establece los FileDataId para obtener la imagen y visualizarlo.
        /// </summary>
        public int FileDataId { get; set; }
        /// <summary>
        /// Obtiene o establece el RFC (Emisor, Receptor, Recibos de nómina).
        /// </summary>
        public string RFC { get; set; }
        /// <summary>
        /// Obtiene o establece el tipo de artículo (Definitivo, Presunto).
        /// </summary>
        public bool TipoArticulo { get; set; }
        /// <summary>
        /// Obtiene o establece las observaciones del documento.
        /// </summary>
        public string Observaciones { get; set; }
        /// <summary>
        /// Obtiene o establece el Id del documento.
        /// </summary>
        public int DocId { get; set; }
        /// <summary>
        /// Obtiene o establece el Id del Libro de los Documentos
        /// </summary>
        public int BookId { get; set; }
        /// <summary>
        /// Obtiene o establece el Nombre del archivo.
        /// </summary>
        public string FileName { get; set; }
        /// <summary>
        /// Obtiene o establece el Tipo del archivo.
        /// </summary>
        public string FileType { get; set; }
        /// <summary>
        /// Obtiene o establece la llave de encriptación para los PDF's
        /// </summary>
        public string Llave { get; set; }
        #endregion Métodos Set/Get
        #region Enumeradores
        /// <summary>
        /// Proporciona acceso a los nombres de los campos de tipo <see cref="CLS_Digitalizador_Info"/>.
        /// </summary>
        public class FielNames
        {
            /// <summary>D. 001 Id</summary>
            public const string Id = "NUM_DOC";
            /// <summary>D. 002 Descripcion</summary>
            public const string Descripcion = "Descripcion";
            /// <summary>D. 005 FileFullName</summary>
            public const string FileFullName = "FileFullName";
            /// <summary>D. 006 FileSizeDoc</summary>
            public const string FileSizeDoc = "FileSizeDoc";
            /// <summary>D. 007 FileDataId</summary>
            public const string FileDataId = "FileDataId";
            /// <summary>D. 008 RFC</summary>
            public const string RFC = "RFC";
            /// <summary>D. 009 TipoArticulo</summary>
            public const string TipoArticulo = "TipoArticulo";
            /// <summary>D. 010 Observaciones</summary>
            public const string Observaciones = "Observaciones";
            /// <summary>D. 011 DocId</summary>
            public const string DocId = "DocId";
            /// <summary>D. 012 BookId</summary>
            public const string BookId = "BookId";
            /// <summary>D. 013 FileName</summary>
            public const string FileName = "FileName";
            /// <summary>D. 014 FileType</summary>
            public const string FileType = "FileType";
            /// <summary>D. 015 Llave</summary>
            public const string Llave = "Llave";
        }
        #endregion Enumeradores
    }
}
