using System;
using System.Collections.Generic;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.SATWSProcess;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.SATWSProcess;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.SATWSProcess
{
    /// <summary>
    /// Reglas de negocio del libro de las solicitudes de descarga masiva hechas al servicio web del SAT.
    /// </summary>
    public class CLS_Solicitud_BAL
    {
        private CLS_Solicitud_DAL Solicitud_DAL;
        public string BookName { get; set; }

        /// <summary>
        /// Sent as the template version in GetBookStructure. Each book class keeps its own value.
        /// </summary>
        private string TemplateVersion = "4.4.1.2";

        /// <summary>
        /// Constructor
        /// </summary>
        public CLS_Solicitud_BAL()
        {
            Solicitud_DAL = new CLS_Solicitud_DAL();
            // Defaults to the DAL's book name. GetBookStructure reads it at call time, so any
            // other name must be set before that call.
            BookName = CLS_Solicitud_DAL.BookName;
        }

        /// <summary>
        /// Builds the book description and template. Failures come back as an Exception prefixed
        /// "GetBookStructure: ".
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                CLS_BookInfo _bookInfo = new CLS_BookInfo();
                _bookInfo.Description = "Solicitudes de descarga masiva al servicio web del SAT";
                _bookInfo.IsForModule = true;
                _bookInfo.Name = this.BookName;

                CLS_Template _template = new CLS_Template();
                _template.Description = this.BookName;
                _template.Fields = GetTemplateFieldCollection();
                _template.Version = this.TemplateVersion;

                return new CLS_BookStructure(AssemblyName, _bookInfo, "Solicitudes de descarga masiva al servicio web del SAT", _template);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetBookStructure: {0}", ex.Message));
            }
        }

        public CLS_Template_Field_Collection GetTemplateFieldCollection()
        {
            CLS_Template_Field_Collection _fields = new CLS_Template_Field_Collection();

            // Each entry is "FieldName,Description,Type,Length" split on commas, so descriptions
            // must contain no comma. A length of "0" leaves Length unset.
            List<string> _FieldInfo = new List<string>();
            // The three dates use type "Fecha" and length "0", so they get FieldType FECHA and no
            // Length.
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_SolicitudInfo.FieldNames.FechaSolicitud, "Fecha de solicitud", "Fecha", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_SolicitudInfo.FieldNames.FechaInicial, "Fecha inicial", "Fecha", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_SolicitudInfo.FieldNames.FechaFinal, "Fecha final", "Fecha", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_SolicitudInfo.FieldNames.RFCSolicitante, "RFC solicitante", "Texto", "20"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_SolicitudInfo.FieldNames.RFCEmisor, "RFC emisor", "Texto", "20"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_SolicitudInfo.FieldNames.RFCReceptor, "RFC receptor", "Texto", "20"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_SolicitudInfo.FieldNames.TipoSolicitud, "Tipo de solicitud", "Texto", "50"));
            // IdSolicitud is text of up to 100 characters here, the same as in the download and
            // verification books.
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_SolicitudInfo.FieldNames.IdSolicitud, "Id de solicitud", "Texto", "100"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_SolicitudInfo.FieldNames.CodEstatus, "Código de estatus", "Texto", "50"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_SolicitudInfo.FieldNames.Mensaje, "Mensaje", "Texto", "1000"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_SolicitudInfo.FieldNames.EstatusAuditaNET, "Estatus AuditaNET", "Numero", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_SolicitudInfo.FieldNames.NumVerificaciones, "Número de verificaciones", "Numero", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_SolicitudInfo.FieldNames.ImportClients, "Importar clientes", "SINO", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_SolicitudInfo.FieldNames.ImportSuppliers, "Importar proveedores", "SINO", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_SolicitudInfo.FieldNames.ImportProducts, "Importar productos", "SINO", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_SolicitudInfo.FieldNames.ImportEmployes, "Importar empleados", "SINO", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_SolicitudInfo.FieldNames.ImportSuplierProduct, "Importar productos de proveedores", "SINO", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_SolicitudInfo.FieldNames.ImportEmployesProduct, "Importar productos de empleados", "SINO", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_SolicitudInfo.FieldNames.Overwrite, "Sobrescribir", "SINO", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_SolicitudInfo.FieldNames.KeepFiles, "Conservar archivos", "SINO", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_SolicitudInfo.FieldNames.NumeroCFDIs, "Número de CFDI", "Numero", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_SolicitudInfo.FieldNames.PrioridadEnCola, "Prioridad en cola", "Numero", "0"));
            _FieldInfo.Add(String.Format("{0},{1},{2},{3}", CLS_SolicitudInfo.FieldNames.VerReporte, "Ver reporte", "SINO", "0"));

            // Twenty-three fields: the first gets Y = 25 and TabIndex = 5; the last gets Y = 465
            // and TabIndex = 115.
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

                // An unknown type leaves FieldType unset. Only "Numero" also clears Letter.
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
                // Convert.ToInt32 throws FormatException if the length is not a whole number.
                if (_Fieldoptions[3] != "0")
                {
                    _TemplateFieldInfo.Length = Convert.ToInt32(_Fieldoptions[3]);
                }

                // Width, section and read-only are the same for every field. Only position, tab
                // index, name, description, type and length vary.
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
