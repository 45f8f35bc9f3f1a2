using System;
using System.Collections.Generic;

using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Reglas de negocio del registro de los días descargados del SAT (libro RegistroDescargadosSAT).
    /// </summary>
    public class CLS_RegistroComprobantesDescargados_BAL
    {
        #region Variables

        /// <summary>
        /// Stored as the template Version in GetBookStructure.
        /// </summary>
        private string TemplateVersion = "4.3.0.2";

        #endregion

        #region Propiedades

        public string BookName
        {
            get { return CLS_RegistroComprobantesDescargados_DAL.BookName; }
        }

        #endregion

        #region Estructura del libro

        /// <summary>
        /// Campos del libro: un renglón por día y tipo de comprobante descargado.
        /// </summary>
        public CLS_Template_Field_Collection GetTemplateFieldCollection()
        {
            // The book holds one row per day and receipt type.
            CLS_Template_Field_Collection _fields = new CLS_Template_Field_Collection();

            List<string> _FieldInfo = new List<string>();
            // Each entry is comma-separated and split at each comma: name, description, type,
            // length, then two more values. A description containing a comma would shift every
            // later value.
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", CLS_RegistroComprobantesDescargados.FielNames.Año, "Año", "Numero", "0", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", CLS_RegistroComprobantesDescargados.FielNames.Mes, "Mes", "Numero", "0", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", CLS_RegistroComprobantesDescargados.FielNames.Dia, "Día", "Numero", "0", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", CLS_RegistroComprobantesDescargados.FielNames.Descargado, "Descargado", "Numero", "0", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", CLS_RegistroComprobantesDescargados.FielNames.TotalComprobantes, "Total de comprobantes", "Numero", "0", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", CLS_RegistroComprobantesDescargados.FielNames.FechaUltimoComprobante, "Fecha último comprobante", "Fecha", "0", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", CLS_RegistroComprobantesDescargados.FielNames.SerieFolio, "Serie y folio", "Texto", "250", "0", "E"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3},{4},{5}", CLS_RegistroComprobantesDescargados.FielNames.TipoComprobante, "Tipo de comprobante", "Texto", "50", "0", "E"));

            // Each field is placed 20 units below the previous one, with tab index steps of 5. The
            // first field gets Y=25 and TabIndex=5; the eighth gets Y=165 and TabIndex=40.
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

                // A type outside these three leaves FieldType unset; NUMERO also clears Letter.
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
                // A length of "0" means no explicit length, so only the two text fields get one
                // (250 and 50). A non-numeric value makes Convert.ToInt32 throw.
                if (_Fieldoptions[3] != "0")
                    _TemplateFieldInfo.Length = Convert.ToInt32(_Fieldoptions[3]);

                _TemplateFieldInfo.Width = 112;
                _TemplateFieldInfo.DefaultValue = "";
                // Every field goes in section 'E', whatever the sixth value of its entry says.
                _TemplateFieldInfo.SectionType = 'E';
                _TemplateFieldInfo.ActualizaChecka = true;
                _fields.Add(_TemplateFieldInfo);
            }
            return _fields;
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                CLS_BookInfo _bookInfo = new CLS_BookInfo();
                // A new book starts numbering folios at 1.
                _bookInfo.ActualFolio = 1;
                _bookInfo.InitialFolio = 1;
                // LastUser is the user logged in when the structure is built.
                _bookInfo.LastUser = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
                _bookInfo.Name = this.BookName;
                _bookInfo.Description = "Registro de comprobantes descargados del SAT.";
                // The header table takes the same name as the book.
                _bookInfo.HeaderTableName = this.BookName;
                _bookInfo.IsForModule = true;
                _bookInfo.Status = CLS_BookInfo.eStatus.Activo;

                CLS_Template _template = new CLS_Template();
                _template.Description = this.BookName;
                _template.Fields = GetTemplateFieldCollection();
                _template.Version = this.TemplateVersion;

                return new CLS_BookStructure(AssemblyName, _bookInfo, "Book para registrar los días de comprobantes descargados del SAT.", _template);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetBookStructure: {0}", ex.Message));
            }
        }

        #endregion
    }
}
