using System;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69
{
    /// <summary>
    /// Objeto de entidad que almacena datos de tipo <see cref="CLS_HistorialVerificacionArticulo69Info"/>.  
    /// </summary>
    public class CLS_HistorialVerificacionArticulo69Info
    {
        #region Métodos Set/Get

        /// <summary>
        /// Obtiene o establece el Id del historial.
        /// </summary>
        public int Id { get; set; }
        /// <summary>
        /// Obtiene o establece la fecha de verificación del artículo 69.
        /// </summary>
        public DateTime FechaVerificacion { get; set; }
        /// <summary>
        /// Obtiene o establece el Total de verificación del artículo 69.
        /// </summary>
        public int TotalVericacion { get; set; }
        /// <summary>
        /// Obtiene o establece la cantidad de encontrados del artículo 69.
        /// </summary>
        public int CantidadEncontrados { get; set; }
        /// <summary>
        /// Obtiene o establece la cantidad de RFC de oveedores obtenidos etiquetados como presuntos del artículo 69.
        /// </summary>
        public int CantidadRFCProveedores { get; set; }
        /// <summary>
        /// Obtiene o establece el total comprobantes de proveedores del artículo 69.
        /// </summary>
        public int TotalComprobantesProveedores { get; set; }
        /// <summary>
        /// Obtiene o establece el monto total de los proveedores etiquetados como presuntos del artículo 69.
        /// </summary>
        public double MontoTotalProveedores { get; set; }
        /// <summary>
        /// Obtiene o establece la cantidad de RFC de clientes obtenidos etiquetados como presuntos del artículo 69.
        /// </summary>
        public int CantidadRFCClientes { get; set; }
        /// <summary>
        /// Obtiene o establece el total comprobantes de clientes del artículo 69.
        /// </summary>
        public int TotalComprobantesClientes { get; set; }
        /// <summary>
        /// Obtiene o establece el monto total de los clientes etiquetados como presuntos del artículo 69.
        /// </summary>
        public double MontoTotalClientes { get; set; }
        /// <summary>
        /// Obtiene o establece el total de comprobantes del artículo 69.
        /// </summary>
        public int TotalComprobantes { get; set; }
        /// <summary>
        /// Obtiene o establece el monto total de las facturas del artículo 69.
        /// </summary>
        public double MontoTotalFacturas { get; set; }
        /// <summary>
        /// Obtiene o establece el artículo 69.
        /// </summary>
        public string Articulo { get; set; }
        /// <summary>
        /// Obtiene o establece la información relevante de el artículo 69.
        /// </summary>
        public string Message { get; set; }
        /// <summary>
        /// Obtiene o establece la acción que se tomará.
        /// </summary>
        public string Accion { get; set; }

        #endregion Métodos Set/Get
        #region Enumeradores
        /// <summary>
        /// Proporciona acceso a los nombres de los campos de tipo <see cref="CLS_HistorialVerificacionArticulo69Info"/>.  
        /// </summary>
        public class FielNames
        {
            /// <summary>D. 001 Id</summary>
            public const string Id = "NUM_DOC";
            /// <summary>D. 002 Fecha verificación</summary>
            public const string FechaVerificacion = "FechaVerificacion";
            /// <summary>D. 003 Total Verificación</summary>
            public const string TotalVericacion = "TotalVericacion";
            /// <summary>D. 004 Cantidad de encontrados</summary>
            public const string CantidadEncontrados = "CantidadEncontrados";
            /// <summary>D. 005 Cantidad de RFC proveedores</summary>
            public const string CantidadRFCProveedores = "CantidadRFCProveedores";
            /// <summary>D. 006 Total de comprobantes del proveedor</summary>
            public const string TotalComprobantesProveedores = "TotalComprobantesProveedores";
            /// <summary>D. 007 Monto total de proveedores</summary>
            public const string MontoTotalProveedores = "MontoTotalProveedores";
            /// <summary>D. 008 Cantidad de RFC clientes</summary>
            public const string CantidadRFCClientes = "CantidadRFCClientes";
            /// <summary>D. 009 Total de comprobantes del cliente</summary>
            public const string TotalComprobantesClientes = "TotalComprobantesClientes";
            /// <summary>D. 010 Monto total de clientes</summary>
            public const string MontoTotalClientes = "MontoTotalClientes";
            /// <summary>D. 011 Total de comprobantes</summary>
            public const string TotalComprobantes = "TotalComprobantes";
            /// <summary>D. 012 Monto total de comprobantes</summary>
            public const string MontoTotalFacturas = "MontoTotalFacturas";
            /// <summary>D. 013 Artículo 69</summary>
            public const string Articulo = "Articulo";
            /// <summary>D. 014 Mensaje resultado del proceso</summary>
            public const string Message = "Message";
            /// <summary>D. 015 Acción a realizar</summary>
            public const string Accion = "Accion";
        }
        #endregion Enumeradores
    }
}
