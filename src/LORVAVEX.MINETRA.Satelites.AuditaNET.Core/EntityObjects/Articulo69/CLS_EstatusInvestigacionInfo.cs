using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69
{
    /// <summary>
    /// Objeto de entidad que almacena datos de tipo <see cref="CLS_EstatusInvestigacionInfo"/>.  
    /// </summary>
    public class CLS_EstatusInvestigacionInfo
    {
        #region Métodos Set/Get

        /// <summary>
        /// Obtiene o establece el Id del estatus.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Obtiene o establece el estatus para la investigación.
        /// </summary>
        public string Estatus { get; set; }
        /// <summary>
        /// Obtiene o establece la descripción del estatus.
        /// </summary>
        public string Descripcion { get; set; }

        #endregion Métodos Set/Get
        #region Enumeradores
        /// <summary>
        /// Proporciona acceso a los nombres de los campos de tipo <see cref="CLS_EstatusInvestigacionInfo"/>.
        /// </summary>
        public class FielNames
        {
            /// <summary>D. 001 Id</summary>
            public const string Id = "NUM_DOC";
            /// <summary>D. 002 Estatus</summary>
            public const string Estatus = "Estatus";
            /// <summary>D. 005 Descripcion</summary>
            public const string Descripcion = "Descripcion";
        }
        #endregion Enumeradores
    }
}
