using System;
using System.Collections.Generic;
using System.Data;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Articulo69;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69
{
    /// <summary>
    /// Reglas de negocio del historial de los cambios de estatus de investigación de los RFC de los artículos 69 y 69-B.
    /// </summary>
    public class CLS_HistorialEstatusInvestigacionArticulo69BAL
    {
        #region "Variables & Constantes"

        public const string TemplateVersion = "4.2.0.2";

        private CLS_HistorialEstatusInvestigacionArticulo69DAL _HistorialEstatusDAO = new CLS_HistorialEstatusInvestigacionArticulo69DAL();

        #endregion

        #region "Constructores"

        public CLS_HistorialEstatusInvestigacionArticulo69BAL()
        {
        }

        #endregion

        #region "Métodos"

        public string BookName
        {
            get { return CLS_HistorialEstatusInvestigacionArticulo69DAL.BookName; }
        }

        /// <summary>
        /// Registra en el historial el estatus de investigación actual de cada RFC de los libros de los artículos
        /// 69 y 69-B que aún no tiene registro.
        /// </summary>
        public void InstallDefaultValues()
        {
            try
            {
                foreach (string BookNameArticulo in new string[] { CLS_Articulo69DAL.BookName, CLS_Articulo69DAL.BookName2 })
                {
                    DataTable dt = _HistorialEstatusDAO.GetEstatusSinHistorial(BookNameArticulo);
                    if (dt == null || dt.Rows.Count <= 0)
                        continue;

                    foreach (DataRow row in dt.Rows)
                    {
                        CLS_HistorialEstatusInvestigacionArticulo69Info info = new CLS_HistorialEstatusInvestigacionArticulo69Info();
                        info.RFC = row[CLS_HistorialEstatusInvestigacionArticulo69Info.FielNames.RFC].ToString();
                        info.Estatus = row[CLS_HistorialEstatusInvestigacionArticulo69Info.FielNames.Estatus].ToString();
                        info.Tipo = row[CLS_HistorialEstatusInvestigacionArticulo69Info.FielNames.Tipo].ToString();
                        info.Origen = row[CLS_HistorialEstatusInvestigacionArticulo69Info.FielNames.Origen].ToString();
                        info.FechaModificacionEstatus = row[CLS_HistorialEstatusInvestigacionArticulo69Info.FielNames.FechaModificacionEstatus] != DBNull.Value
                            ? Convert.ToDateTime(row[CLS_HistorialEstatusInvestigacionArticulo69Info.FielNames.FechaModificacionEstatus])
                            : DateTime.Now;
                        info.Comentarios = string.Format("Estatus registrado al instalar ({0}).", BookNameArticulo);
                        info.Id = _HistorialEstatusDAO.Insert(info);
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("InstallDefaultValues: {0}", ex.Message));
            }
        }

        public CLS_Template_Field_Collection GetTemplateFieldCollection()
        {
            CLS_Template_Field_Collection _fields = new CLS_Template_Field_Collection();

            List<string> _FieldInfo = new List<string>();
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_HistorialEstatusInvestigacionArticulo69Info.FielNames.RFC, "RFC", "Texto", "50"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_HistorialEstatusInvestigacionArticulo69Info.FielNames.Estatus, "Estatus", "Texto", "150"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_HistorialEstatusInvestigacionArticulo69Info.FielNames.Comentarios, "Comentarios", "Texto", "4000"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_HistorialEstatusInvestigacionArticulo69Info.FielNames.Tipo, "Tipo", "Texto", "50"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_HistorialEstatusInvestigacionArticulo69Info.FielNames.FechaModificacionEstatus, "Fecha de modificación", "Fecha", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_HistorialEstatusInvestigacionArticulo69Info.FielNames.Origen, "Origen", "Texto", "50"));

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
                _TemplateFieldInfo.FieldType = _Fieldoptions[2] == "Fecha" ? "FECHA" : "TEXTO";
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
            string sBookDescription = "Book para almacenar el historial de estatus de investigación del Articulo 69 Auditanet.";

            CLS_BookInfo book = new CLS_BookInfo();
            book.ActualFolio = 1;
            book.InitialFolio = 1;
            book.LastUser = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
            book.Name = BookName;
            book.Description = "Tabla para almacenar el historial de estatus de investigación del Articulo 69.";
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
