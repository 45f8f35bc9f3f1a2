using System;
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess
{
    /// <summary>
    /// Reglas de negocio del libro de la cantidad diaria de CFDI emitidos y recibidos que reporta el SAT.
    /// </summary>
    public class CLS_SatCfdiDiario_BAL
    {
        private CLS_SatCfdiDiario_DAL SatCfdiDiario_DAL;
        public string BookName { get; set; }

        /// <summary>
        /// Sent as the template version in GetBookStructure. This book's value differs from the
        /// other SATWSProcess books.
        /// </summary>
        private string TemplateVersion = "4.4.1.3";

        /// <summary>
        /// Constructor
        /// </summary>
        public CLS_SatCfdiDiario_BAL()
        {
            SatCfdiDiario_DAL = new CLS_SatCfdiDiario_DAL();
            // Defaults to the DAL's book name and is read when GetBookStructure runs, so any
            // change must come first.
            BookName = CLS_SatCfdiDiario_DAL.BookName;
        }

        /// <summary>
        /// Obtiene los registros diarios del SAT entre dos fechas (ambas incluidas) que ya tienen cantidad.
        /// </summary>
        public List<CLS_SatCfdiDiarioInfo> GetEntityObjectByRank(DateTime InitialDate, DateTime FinalDate)
        {
            // DAL failures are rethrown as an Exception whose message is prefixed
            // "GetEntityObjectByRank: ". The original exception type is not kept.
            try
            {
                return SatCfdiDiario_DAL.GetEntityObjectByRank(InitialDate, FinalDate);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetEntityObjectByRank: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Builds the book description and template. Failures come back prefixed "GetBookStructure:
        /// ".
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                CLS_BookInfo _bookInfo = new CLS_BookInfo();
                _bookInfo.Description = "CFDI diarios reportados por el SAT";
                _bookInfo.IsForModule = true;
                _bookInfo.Name = this.BookName;

                CLS_Template _template = new CLS_Template();
                _template.Description = this.BookName;
                _template.Fields = GetTemplateFieldCollection();
                _template.Version = this.TemplateVersion;

                return new CLS_BookStructure(AssemblyName, _bookInfo, "CFDI diarios reportados por el SAT", _template);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetBookStructure: {0}", ex.Message));
            }
        }

        public CLS_Template_Field_Collection GetTemplateFieldCollection()
        {
            CLS_Template_Field_Collection _fields = new CLS_Template_Field_Collection();

            // Entries are "FieldName,Description,Type,Length" split on commas. Every length here
            // is "0", so no field of this book gets a Length.
            List<string> _FieldInfo = new List<string>();
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_SatCfdiDiarioInfo.FieldNames.Fecha, "Fecha", "Fecha", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_SatCfdiDiarioInfo.FieldNames.TipoComprobante, "Tipo de comprobante", "Numero", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_SatCfdiDiarioInfo.FieldNames.Cantidad, "Cantidad", "Numero", "0"));
            // A yes/no field. SINO sets only FieldType.
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_SatCfdiDiarioInfo.FieldNames.MasQuinientos, "Más de quinientos", "SINO", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_SatCfdiDiarioInfo.FieldNames.Estatus, "Estatus", "Numero", "0"));
            // In this book IdSolicitud is numeric, while the request, verification and download
            // books store it as text of length 100.
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_SatCfdiDiarioInfo.FieldNames.IdSolicitud, "Id de solicitud", "Numero", "0"));

            // Six fields: Y runs 25, 45, ... 125 and TabIndex runs 5, 10, ... 30.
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
                _TemplateFieldInfo.Hide = false;
                _TemplateFieldInfo.isMandatory = false;
                _TemplateFieldInfo.FieldName = _Fieldoptions[0];
                _TemplateFieldInfo.Description = _Fieldoptions[1];

                // An unknown type leaves FieldType unset. "Numero" also clears Letter.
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
                    case "SINO":
                        _TemplateFieldInfo.FieldType = "SINO";
                        break;
                    default:
                        break;
                }
                if (_Fieldoptions[3] != "0")
                {
                    _TemplateFieldInfo.Length = Convert.ToInt32(_Fieldoptions[3]);
                }

                _TemplateFieldInfo.Width = 112;
                _TemplateFieldInfo.Read_Only = false;
                _TemplateFieldInfo.DefaultValue = "";
                _TemplateFieldInfo.SectionType = 'E';
                _TemplateFieldInfo.ActualizaChecka = true;
                _fields.Add(_TemplateFieldInfo);
            }
            return _fields;
        }
    }
}
