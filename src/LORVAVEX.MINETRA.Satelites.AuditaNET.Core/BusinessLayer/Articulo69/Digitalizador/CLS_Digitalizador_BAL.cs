using System;
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69.Digitalizador;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69.Digitalizador
{
    /// <summary>
    /// Reglas de negocio del libro de documentos digitalizados de los RFC de los artículos 69 y 69-B.
    /// </summary>
    public class CLS_Digitalizador_BAL
    {
        #region "Variables & Constantes"

        /// <summary>
        /// Libro de los documentos digitalizados (los DAL de los artículos 69 y 69-B lo leen con este nombre).
        /// </summary>
        public const string BookName = "Digitalizador_Articulo69";
        public const string TemplateVersion = "4.2.0.4";

        #endregion

        #region "Constructores"

        public CLS_Digitalizador_BAL()
        {
        }

        #endregion

        #region "Estructura del libro"

        public CLS_Template_Field_Collection GetTemplateFieldCollection()
        {
            CLS_Template_Field_Collection _fields = new CLS_Template_Field_Collection();

            List<string> _FieldInfo = new List<string>();
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_Digitalizador_Info.FielNames.Descripcion, "Descripción", "Texto", "1000"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_Digitalizador_Info.FielNames.FileFullName, "Ruta del documento", "Texto", "4000"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_Digitalizador_Info.FielNames.FileSizeDoc, "Tamaño del documento", "Texto", "50"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_Digitalizador_Info.FielNames.FileDataId, "Id del archivo", "Numero", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_Digitalizador_Info.FielNames.RFC, "RFC", "Texto", "50"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_Digitalizador_Info.FielNames.TipoArticulo, "Tipo de artículo", "SINO", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_Digitalizador_Info.FielNames.Observaciones, "Observaciones", "Texto", "4000"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_Digitalizador_Info.FielNames.DocId, "Id del documento", "Numero", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_Digitalizador_Info.FielNames.BookId, "Id del libro", "Numero", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_Digitalizador_Info.FielNames.FileName, "Nombre del archivo", "Texto", "500"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_Digitalizador_Info.FielNames.FileType, "Tipo del archivo", "Texto", "50"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_Digitalizador_Info.FielNames.Llave, "Llave", "Clave", "250"));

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
                    case "Clave":
                        _TemplateFieldInfo.FieldType = "CLAVE";
                        _TemplateFieldInfo.isPassword = true;
                        break;
                    case "Numero":
                        _TemplateFieldInfo.FieldType = "NUMERO";
                        _TemplateFieldInfo.Letter = "";
                        break;
                    case "SINO":
                        _TemplateFieldInfo.FieldType = "SINO";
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
            string sBookDescription = "Book para almacenar los documentos digitalizados de los RFC del Articulo 69 Auditanet.";

            CLS_BookInfo book = new CLS_BookInfo();
            book.ActualFolio = 1;
            book.InitialFolio = 1;
            book.LastUser = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
            book.Name = BookName;
            book.Description = "Tabla para almacenar los documentos digitalizados del Articulo 69.";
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
