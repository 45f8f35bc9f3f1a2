using System;
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Articulo69;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69
{
    /// <summary>
    /// Reglas de negocio del historial de las verificaciones de RFC contra las listas de los artículos 69 y 69-B.
    /// </summary>
    public class CLS_HistorialVerificacionArticulo69BAL
    {
        #region "Variables & Constantes"

        public const string TemplateVersion = "4.2.0.3";

        private CLS_HistorialVerificacionArticulo69DAL _HistorialVerificacionDAO = new CLS_HistorialVerificacionArticulo69DAL();

        #endregion

        #region "Constructores"

        public CLS_HistorialVerificacionArticulo69BAL()
        {
        }

        #endregion

        #region "CRUD"

        public string BookName
        {
            get { return CLS_HistorialVerificacionArticulo69DAL.BookName; }
        }

        /// <summary>
        /// Guarda el resultado de una verificación: lo agrega al historial si es nuevo o lo actualiza si ya tiene Id.
        /// </summary>
        /// <returns>Id del registro</returns>
        public int Save(CLS_HistorialVerificacionArticulo69Info HistorialInfo)
        {
            try
            {
                if (HistorialInfo != null)
                {
                    if (HistorialInfo.Id > 0)
                        return _HistorialVerificacionDAO.Update(HistorialInfo);
                    return _HistorialVerificacionDAO.Insert(HistorialInfo);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("Save: {0}", ex.Message));
            }

            return 0;
        }

        #endregion

        #region "Estructura del libro"

        public CLS_Template_Field_Collection GetTemplateFieldCollection()
        {
            CLS_Template_Field_Collection _fields = new CLS_Template_Field_Collection();

            List<string> _FieldInfo = new List<string>();
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_HistorialVerificacionArticulo69Info.FielNames.FechaVerificacion, "Fecha de verificación", "Fecha", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_HistorialVerificacionArticulo69Info.FielNames.TotalVericacion, "Total verificados", "Numero", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_HistorialVerificacionArticulo69Info.FielNames.CantidadEncontrados, "Cantidad de encontrados", "Numero", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_HistorialVerificacionArticulo69Info.FielNames.CantidadRFCProveedores, "RFC de proveedores", "Numero", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_HistorialVerificacionArticulo69Info.FielNames.TotalComprobantesProveedores, "Comprobantes de proveedores", "Numero", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_HistorialVerificacionArticulo69Info.FielNames.MontoTotalProveedores, "Monto de proveedores", "Numero", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_HistorialVerificacionArticulo69Info.FielNames.CantidadRFCClientes, "RFC de clientes", "Numero", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_HistorialVerificacionArticulo69Info.FielNames.TotalComprobantesClientes, "Comprobantes de clientes", "Numero", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_HistorialVerificacionArticulo69Info.FielNames.MontoTotalClientes, "Monto de clientes", "Numero", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_HistorialVerificacionArticulo69Info.FielNames.TotalComprobantes, "Total de comprobantes", "Numero", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_HistorialVerificacionArticulo69Info.FielNames.MontoTotalFacturas, "Monto total", "Numero", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_HistorialVerificacionArticulo69Info.FielNames.Articulo, "Artículo", "Texto", "50"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_HistorialVerificacionArticulo69Info.FielNames.Message, "Mensaje", "Texto", "4000"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_HistorialVerificacionArticulo69Info.FielNames.Accion, "Acción", "Texto", "1000"));

            int _coorY = 5;
            int _YLINE = 20;
            int _tabIndex = 0;
            int _tabIndexLINE = 5;

            foreach (string sFieldInfo in _FieldInfo)
            {
                CLS_Template_Fields _TemplateFieldInfo = new CLS_Template_Fields();
                string[] _Fieldoptions = sFieldInfo.Split(',');

                _coorY = _coorY + _YLINE;
                _tabIndex = _tabIndex + _tabIndexLINE;
                _TemplateFieldInfo.Coord_X = 5;
                _TemplateFieldInfo.Coord_Y = _coorY;
                _TemplateFieldInfo.TabIndex = _tabIndex;
                _TemplateFieldInfo.FieldName = _Fieldoptions[0];
                _TemplateFieldInfo.Description = _Fieldoptions[1];

                switch (_Fieldoptions[2])
                {
                    case "Texto":
                        _TemplateFieldInfo.FieldType = "TEXTO";
                        break;
                    case "Numero":
                        _TemplateFieldInfo.FieldType = "NUMERO";
                        _TemplateFieldInfo.Letter = "";
                        break;
                    case "Fecha":
                        _TemplateFieldInfo.FieldType = "FECHA";
                        break;
                }
                if (_Fieldoptions[3] != "0")
                    _TemplateFieldInfo.Length = Convert.ToInt32(_Fieldoptions[3]);

                _TemplateFieldInfo.Width = 112;
                _TemplateFieldInfo.DefaultValue = "";
                _TemplateFieldInfo.SectionType = 'E';
                _TemplateFieldInfo.ActualizaChecka = true;
                _fields.Add(_TemplateFieldInfo);
            }
            return _fields;
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            string sBookDescription = "Book para almacenar el historial de verificaciones del Articulo 69 Auditanet.";

            CLS_BookInfo book = new CLS_BookInfo();
            book.ActualFolio = 1;
            book.InitialFolio = 1;
            book.LastUser = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
            book.Name = BookName;
            book.Description = "Tabla para almacenar el historial de verificaciones del Articulo 69.";
            book.HeaderTableName = BookName;
            book.Status = CLS_BookInfo.eStatus.Available;

            CLS_Template template = new CLS_Template();
            template.Description = BookName;
            template.Version = TemplateVersion;
            template.Fields = GetTemplateFieldCollection();

            return new CLS_BookStructure(AssemblyName, book, sBookDescription, template);
        }

        #endregion
    }
}
