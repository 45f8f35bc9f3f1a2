/*
 * Reconciles ERP payments against SAT data. It describes the storage book and its field template,
 * registers three query-based reports, and runs reconciliation, deletion and report queries.
 * Reconciliation, deletion and stored-procedure calls all go through one CLS_PagoConciliado_DAL
 * created in the constructor, so the connection string and callback set on this class are the ones
 * those calls use. Report queries and the GetOrCreate methods each create a fresh CLS_ReportBAL.
 * Queries look up a report definition by one of the name constants, then pass its stored procedure
 * name and a Hashtable of named parameters to the data layer, so they depend on the definitions
 * the GetOrCreate methods save under those names. Every method wraps its body in a catch that
 * rethrows a new exception with a label prefixed to the original message.
 */
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.ERP
{
    using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
    using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
    using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.ERP;
    using System;
    using System.Data;
    using System.Collections;
    using System.Collections.Generic;
    using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;
    using static LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo;
    using LORVAVEX.PROCNASA.BackgroundTask;

    /// <summary>
    /// Holds no state of its own beyond the data-layer instance it creates. Its constants name the
    /// book and reports, and its methods either build metadata in memory or forward to the data
    /// layer and CLS_ReportBAL.
    /// </summary>
    public class CLS_PagoConciliado_BAL
    {
        /// <summary>
        /// Created once per instance and never replaced, so values written through ConnectionString
        /// and CallBack stay in effect for every later call on this object.
        /// </summary>
        private CLS_PagoConciliado_DAL PagoConciliadoDAL;

        /// <summary>
        /// Reads and writes the data layer's own value, so it should be set before any method that
        /// reaches the database. The CLS_ReportBAL instances created below are not given this value
        /// by this class.
        /// </summary>
        public string ConnectionString
        {
            get { return PagoConciliadoDAL.ConnectionString; }
            set { PagoConciliadoDAL.ConnectionString = value; }
        }

        /// <summary>
        /// Forwards the background-task callback to the data layer, which holds it; nothing in this
        /// class invokes it directly.
        /// </summary>
        public CLS_BackgroundCallBack CallBack
        {
            get { return PagoConciliadoDAL.CallBack; }
            set { PagoConciliadoDAL.CallBack = value; }
        }

        /// <summary>
        /// Stamped on the template that GetBookStructure builds, while the template description
        /// uses BookName instead.
        /// </summary>
        public const string TemplateVersion = "1.0.0.2";
        /// <summary>
        /// Used both as the book's name and as its template's description in GetBookStructure.
        /// </summary>
        public const string BookName = "PagosConciliados";
        /// <summary>
        /// Report names act as lookup keys. The GetOrCreate methods save definitions under these
        /// names and the query methods read them back by the same names, so changing one means
        /// GetReport no longer finds a definition saved under the old name.
        /// </summary>
        public const string ReporteConciliacion = "ReporteConciliacionPagosERP";
        public const string ReporteNoEmitidos = "ReportePagosERPNoEmitidos";
        public const string ReporteEstatusRFC = "ReporteEstatusRFCPagosERP";


        /// <summary>
        /// Creates the data layer with its own defaults, so ConnectionString and CallBack start
        /// with whatever that constructor leaves in them.
        /// </summary>
        public CLS_PagoConciliado_BAL()
        {
            PagoConciliadoDAL = new CLS_PagoConciliado_DAL();
        }

        /// <summary>
        /// Assembles the book descriptor from a book info record and a newly built template,
        /// passing AssemblyName through unchanged as the first constructor argument. Nothing is
        /// stored or read from the database here.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                CLS_Template template = null;
                CLS_BookInfo BookInfo = new CLS_BookInfo();
                BookInfo.Name = BookName;
                BookInfo.Description = "Book para alamacenar resultados del reporte de complementos de pago";
                BookInfo.Status = CLS_BookInfo.eStatus.Abierto;
                template = new CLS_Template();
                template.Version = TemplateVersion;
                template.Description = BookName;
                // The field list is rebuilt on every call, so each returned structure owns its own
                // field objects and changing one does not affect another.
                template.Fields = GetTemplateFields();
                return new CLS_BookStructure(AssemblyName, BookInfo, "Book", template);
            }
            catch (Exception ex)
            {
                // Only the message text is carried into the new exception, behind a label. A
                // failure in the nested call therefore surfaces as a chain such as
                // "GetBookStructure: GetTemplateFields: ...".
                throw new Exception(String.Format("GetBookStructure: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Returns the complete field list of the book template: header fields with SectionType 'E'
        /// first, then detail fields with 'D'. The list lives entirely in code, so adding, removing
        /// or reordering entries changes what GetBookStructure publishes alongside TemplateVersion.
        /// </summary>
        public CLS_Template_Field_Collection GetTemplateFields()
        {
            try
            {
                // Fields are appended in the order they are declared below, and that is the order
                // the collection holds them in.
                CLS_Template_Field_Collection colCampos = new CLS_Template_Field_Collection();
                // One variable serves every field, but each block assigns a new object before
                // setting properties. Setting properties without that new would change the object
                // already added to the collection.
                CLS_Template_Fields elemento = null;

                //Encabezado
                elemento = new CLS_Template_Fields();
                // char.Parse requires a one-character string and returns that character, so this
                // yields 'E'. Every field before the detail section uses this value.
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "NoDocumentoPago";
                elemento.Description = "NoDocumentopago";
                // Header fields carry a screen position and tab order. In the opening rows Coord_Y
                // grows by 21 and TabIndex by 4: NoDocumentoPago at 0/0, RFCEmpresa at 21/4, Clave
                // at 42/8 and RFC at 63/12. Coord_X is 5 in every header row.
                elemento.Coord_Y = 0;
                elemento.Coord_X = 5;
                elemento.TabIndex = 0;
                // Length is set mainly on TEXTO fields, with values running from 20 for short
                // codes through 30 for RFC fields up to 2000 for message text.
                elemento.Length = 100;
                // Width is 112 and ActualizaChecka is true on every field in both sections.
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);
                
                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "RFCEmpresa";
                elemento.Description = "RFCEmpresa";
                elemento.Coord_Y = 21;
                elemento.Coord_X = 5;
                elemento.TabIndex = 4;
                elemento.Length = 30;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "Clave";
                elemento.Description = "Clave";
                elemento.Coord_Y = 42;
                elemento.Coord_X = 5;
                elemento.TabIndex = 8;
                elemento.Length = 100;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "RFC";
                elemento.Description = "RFC";
                elemento.Coord_Y = 63;
                elemento.Coord_X = 5;
                elemento.TabIndex = 12;
                elemento.Length = 30;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "RazonSocial";
                elemento.Description = "RazonSocial";
                elemento.Coord_Y = 84;
                elemento.Coord_X = 5;
                elemento.TabIndex = 16;
                elemento.Length = 300;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                // FECHA fields leave Length unset, so it keeps whatever default
                // CLS_Template_Fields gives it.
                elemento.FieldType = "FECHA";
                elemento.FieldName = "FechaPago";
                elemento.Description = "FechaPago";
                elemento.Coord_Y = 105;
                elemento.Coord_X = 5;
                elemento.TabIndex = 20;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "FormaPago";
                elemento.Description = "FormaPago";
                elemento.Coord_Y = 126;
                elemento.Coord_X = 5;
                elemento.TabIndex = 24;
                elemento.Length = 20;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "Moneda";
                elemento.Description = "Moneda";
                elemento.Coord_Y = 147;
                elemento.Coord_X = 5;
                elemento.TabIndex = 28;
                elemento.Length = 20;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "TipoComprobante";
                elemento.Description = "TipoComprobante";
                elemento.Coord_Y = 168;
                elemento.Coord_X = 5;
                elemento.TabIndex = 32;
                elemento.Length = 100;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "OrigenComprobante";
                elemento.Description = "OrigenComprobante";
                elemento.Coord_Y = 168;
                elemento.Coord_X = 5;
                elemento.TabIndex = 32;
                elemento.Length = 100;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                // NUMERO fields such as TipoCambio and MontoPago also leave Length at its default.
                elemento.FieldType = "NUMERO";
                elemento.FieldName = "TipoCambio";
                elemento.Description = "TipoCambio";
                elemento.Coord_Y = 189;
                elemento.Coord_X = 5;
                elemento.TabIndex = 36;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "NUMERO";
                elemento.FieldName = "MontoPago";
                elemento.Description = "MontoPago";
                elemento.Coord_Y = 210;
                elemento.Coord_X = 5;
                elemento.TabIndex = 40;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "SeriePago";
                elemento.Description = "SeriePago";
                elemento.Coord_Y = 231;
                elemento.Coord_X = 5;
                elemento.TabIndex = 44;
                elemento.Length = 100;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "FolioPago";
                elemento.Description = "FolioPago";
                elemento.Coord_Y = 252;
                elemento.Coord_X = 5;
                elemento.TabIndex = 48;
                elemento.Length = 100;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "UUIDPago";
                elemento.Description = "UUIDPago";
                elemento.Coord_Y = 273;
                elemento.Coord_X = 5;
                elemento.TabIndex = 52;
                elemento.Length = 50;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "TEXTO";
                // The fields suffixed SAT mirror ERP fields above, such as UUIDPago and
                // UUIDPagoSAT, FechaPago and FechaPagoSAT, or MontoPago and MontoPagoSAT, so the
                // header carries both values side by side.
                elemento.FieldName = "RFCReceptorSAT";
                elemento.Description = "RFCReceptorSAT";
                elemento.Coord_Y = 294;
                elemento.Coord_X = 5;
                elemento.TabIndex = 56;
                elemento.Length = 30;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "RFCEmisorSAT";
                elemento.Description = "RFCEmisorSAT";
                elemento.Coord_Y = 315;
                elemento.Coord_X = 5;
                elemento.TabIndex = 60;
                elemento.Length = 30;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "NombreEmisorSAT";
                elemento.Description = "NombreEmisorSAT";
                elemento.Coord_Y = 336;
                elemento.Coord_X = 5;
                elemento.TabIndex = 64;
                elemento.Length = 300;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "UUIDPagoSAT";
                elemento.Description = "UUIDPagoSAT";
                elemento.Coord_Y = 357;
                elemento.Coord_X = 5;
                elemento.TabIndex = 68;
                elemento.Length = 50;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "FechaPagoSAT";
                elemento.Description = "FechaPagoSAT";
                elemento.Coord_Y = 378;
                elemento.Coord_X = 5;
                elemento.TabIndex = 72;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);
                
                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "FechaFacturacionSAT";
                elemento.Description = "FechaFacturacionSAT";
                elemento.Coord_Y = 399;
                elemento.Coord_X = 5;
                elemento.TabIndex = 76;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);
                
                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "FechaTimbradoSAT";
                elemento.Description = "FechaTimbradoSAT";
                elemento.Coord_Y = 420;
                elemento.Coord_X = 5;
                elemento.TabIndex = 80;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);
                
                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "MonedaSAT";
                elemento.Description = "MonedaSAT";
                elemento.Coord_Y = 441;
                elemento.Coord_X = 5;
                elemento.TabIndex = 84;
                elemento.Length = 100;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);
                
                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "NUMERO";
                elemento.FieldName = "TipoCambioSAT";
                elemento.Description = "Tipo de cambio SAT";
                elemento.Coord_Y = 441;
                elemento.Coord_X = 5;
                elemento.TabIndex = 84;
                elemento.Length = 100;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);
                
                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "NUMERO";
                elemento.FieldName = "MontoPagoSAT";
                elemento.Description = "MontoPagoSAT";
                elemento.Coord_Y = 462;
                elemento.Coord_X = 5;
                elemento.TabIndex = 88;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);
                
                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "SINO";
                elemento.FieldName = "ExisteSAT";
                elemento.Description = "ExisteSAT";
                elemento.Coord_Y = 483;
                elemento.Coord_X = 5;
                elemento.TabIndex = 92;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);
                
                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "SINO";
                elemento.FieldName = "DatosCorrectos";
                elemento.Description = "DatosCorrectos";
                elemento.Coord_Y = 504;
                elemento.Coord_X = 5;
                elemento.TabIndex = 96;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);
                
                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "SINO";
                elemento.FieldName = "ExisteEmpresa";
                elemento.Description = "ExisteEmpresa";
                elemento.Coord_Y = 525;
                elemento.Coord_X = 5;
                elemento.TabIndex = 100;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);
                
                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "SINO";
                elemento.FieldName = "Notificar";
                elemento.Description = "Notificar";
                elemento.Coord_Y = 546;
                elemento.Coord_X = 5;
                elemento.TabIndex = 104;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);
                
                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "CorreoProveedor";
                elemento.Description = "CorreoProveedor";
                elemento.Coord_Y = 567;
                elemento.Coord_X = 5;
                elemento.TabIndex = 108;
                elemento.Length = 1000;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);
                
                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "Plantillas";
                elemento.Description = "Plantillas";
                elemento.Coord_Y = 588;
                elemento.Coord_X = 5;
                elemento.TabIndex = 112;
                elemento.Length = 20;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);
                
                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "Mensajes";
                elemento.Description = "Mensajes";
                elemento.Coord_Y = 609;
                elemento.Coord_X = 5;
                elemento.TabIndex = 116;
                elemento.Length = 2000;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);
                
                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "SINO";
                elemento.FieldName = "Obligatorio";
                elemento.Description = "Obligatorio";
                elemento.Coord_Y = 630;
                elemento.Coord_X = 5;
                elemento.TabIndex = 120;
                elemento.Length = 2000;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);
                
                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "SINO";
                elemento.FieldName = "EstatusPagoSAT";
                elemento.Description = "EstatusPagoSAT";
                elemento.Coord_Y = 630;
                elemento.Coord_X = 5;
                elemento.TabIndex = 120;
                elemento.Length = 2000;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);
                
                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "SINO";
                elemento.FieldName = "EstatuspagoERPEnSAT";
                elemento.Description = "Estatus Pago ERP en SAT";
                elemento.Coord_Y = 630;
                elemento.Coord_X = 5;
                elemento.TabIndex = 120;
                elemento.Length = 2000;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);
                
                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "SINO";
                elemento.FieldName = "SustitucionPago";
                elemento.Description = "SustitucionPago";
                elemento.Coord_Y = 630;
                elemento.Coord_X = 5;
                elemento.TabIndex = 120;
                elemento.Length = 2000;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);
                
                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("E");
                elemento.FieldType = "SINO";
                elemento.FieldName = "CambioEstatus";
                elemento.Description = "Cambio de Estatus";
                elemento.Coord_Y = 630;
                elemento.Coord_X = 5;
                elemento.TabIndex = 120;
                elemento.Length = 2000;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                //Detalle de pagos
                elemento = new CLS_Template_Fields();
                // Detail fields start here. They set no Coord_X, Coord_Y or TabIndex, so those
                // keep the defaults of CLS_Template_Fields, and only header rows are positioned.
                elemento.SectionType = char.Parse("D");
                // IdPagoERP is the only field typed CLAVE. Every other field in the list uses
                // TEXTO, FECHA, NUMERO or SINO.
                elemento.FieldType = "CLAVE";
                elemento.FieldName = "IdPagoERP";
                elemento.Description = "Id Pago ERP";
                elemento.Length = 100;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "SerieFactura";
                elemento.Description = "SerieFactura";
                elemento.Length = 100;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "FolioFactura";
                elemento.Description = "FolioFactura";
                elemento.Length = 100;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "UUIDFactura";
                elemento.Description = "UUIDFactura";
                elemento.Length = 50;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "MonedaDR";
                elemento.Description = "MonedaDR";
                elemento.Length = 20;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "NUMERO";
                elemento.FieldName = "TipoCambioDR";
                elemento.Description = "TipoCambioDR";
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "MetodoPago";
                elemento.Description = "MetodoPago";
                elemento.Length = 20;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "Parcialidad";
                elemento.Description = "Parcialidad";
                elemento.Length = 20;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "Departamento";
                elemento.Description = "Departamento";
                elemento.Length = 100;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "ReferenciaERP";
                elemento.Description = "ReferenciaERP";
                elemento.Length = 200;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "FECHA";
                elemento.FieldName = "FechaRegistro";
                elemento.Description = "FechaRegistro";
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "FECHA";
                elemento.FieldName = "FechaFacturacion";
                elemento.Description = "FechaFacturacion";
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "NUMERO";
                elemento.FieldName = "ImporteFactura";
                elemento.Description = "ImporteFactura";
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "NUMERO";
                elemento.FieldName = "ImportePagado";
                elemento.Description = "ImportePagado";
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "NUMERO";
                elemento.FieldName = "SaldoFactura";
                elemento.Description = "SaldoFactura";
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "Comentarios";
                elemento.Description = "Comentarios";
                elemento.Length = 1000;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                // These detail SAT fields mirror ERP detail fields declared above: UUIDFactura,
                // MetodoPago, MonedaDR, TipoCambioDR, ImportePagado and ImporteFactura each have a
                // SAT counterpart.
                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "UUIDFacturaSAT";
                elemento.Description = "UUIDFacturaSAT";
                elemento.Length = 50;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "MetodoPagoSAT";
                elemento.Description = "MetodoPagoSAT";
                elemento.Length = 20;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "MonedaDRSAT";
                elemento.Description = "MonedaDRSAT";
                elemento.Length = 20;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "NUMERO";
                elemento.FieldName = "TipoCambioDRSAT";
                elemento.Description = "Tipo de cambio DR SAT";
                elemento.Length = 20;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "NUMERO";
                elemento.FieldName = "ImportePagadoSAT";
                elemento.Description = "ImportePagadoSAT";
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "NUMERO";
                elemento.FieldName = "ImporteFacturaSAT";
                elemento.Description = "ImporteFacturaSAT";
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                // DiferenciaFactura and DiferenciaPago are only declared here as numeric fields;
                // nothing in this class computes their values.
                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "NUMERO";
                elemento.FieldName = "DiferenciaFactura";
                elemento.Description = "DiferenciaFactura";
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "NUMERO";
                elemento.FieldName = "DiferenciaPago";
                elemento.Description = "DiferenciaPago";
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "SINO";
                // ExisteSAT, DatosCorrectos, ExisteEmpresa, Mensajes and Obligatorio repeat names
                // already used in the header section. Each pair differs in SectionType and
                // position settings, so code that looks a field up by FieldName alone will meet
                // two entries.
                elemento.FieldName = "ExisteSAT";
                elemento.Description = "ExisteSAT";
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "SINO";
                elemento.FieldName = "DatosCorrectos";
                elemento.Description = "DatosCorrectos";
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "SINO";
                elemento.FieldName = "ExisteEmpresa";
                elemento.Description = "ExisteEmpresa";
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "Mensajes";
                elemento.Description = "Mensajes";
                elemento.Length = 2000;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "TEXTO";
                elemento.FieldName = "Errores";
                elemento.Description = "Errores";
                elemento.Length = 2000;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "SINO";
                elemento.FieldName = "Obligatorio";
                elemento.Description = "Obligatorio";
                elemento.Length = 2000;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "SINO";
                elemento.FieldName = "EstatusFacturaSAT";
                elemento.Description = "Estatus de Factura SAT";
                elemento.Length = 2000;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "SINO";
                elemento.FieldName = "EstatusFacturaERPEnSAT";
                elemento.Description = "Estatus de Factura ERP en el SAT";
                elemento.Length = 2000;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                elemento = new CLS_Template_Fields();
                elemento.SectionType = char.Parse("D");
                elemento.FieldType = "SINO";
                elemento.FieldName = "SustitucionFactura";
                elemento.Description = "Sustitucion de Factura";
                elemento.Length = 2000;
                elemento.Width = 112;
                elemento.ActualizaChecka = true;
                colCampos.Add(elemento);

                // The finished list holds every header field followed by every detail field.
                return colCampos;
            }
            catch (Exception ex)
            {
                // Relabels any failure raised while creating or adding fields with this method's
                // name, in the same way as the other methods.
                throw new Exception(String.Format("GetTemplateFields: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Delegates to the data layer with no arguments, so what is checked or created is decided
        /// there. ConnectionString has to be set beforehand for it to reach the intended database.
        /// </summary>
        public void VerifyStoredProcedureConciliacionPagosSAT()
        {
            try
            {
                PagoConciliadoDAL.VerifyStoredProcedureConciliacionPagosSAT();
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("VerifyStoredProcedureConciliacionPagosSAT: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Runs reconciliation for a date range, a type and a list of RFCs by handing them to the
        /// data layer's month-based routine. inicio, final, Tipo and RFCs go through in that order
        /// as plain strings, so any date parsing or splitting of the RFC list happens below this
        /// layer.
        /// </summary>
        public void ConciliarPagos(string inicio, string final, string Tipo, string RFCs , string IsRFCorNDP = "0")
        {
            try
            {
                PagoConciliadoDAL.ConciliarPagosByMonths(inicio, final, Tipo, RFCs);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("ConciliarPagos: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Returns the table the data layer produces for unreconciled payments of the given type
        /// within the range.
        /// </summary>
        public DataTable VerificarPagosNoConciliados(string inicio, string final, string Tipo)
        {
            try
            {
                // The data-layer method takes Tipo first, then inicio and final, so the arguments
                // are reordered here. All three are strings, so a wrong order would still compile.
                return PagoConciliadoDAL.VerificarPagosNoConciliados(Tipo, inicio, final);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("VerificarPagosNoConciliados: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Passes one string holding the payment document numbers to delete. Its format is whatever
        /// the data layer splits on, and it is not checked here.
        /// </summary>
        public void DeleteByNoDocumentoPago(string listaNoDoctoPago)
        {
            try
            {
                PagoConciliadoDAL.DeleteByNoDocumentoPago(listaNoDoctoPago);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("DeleteByNoDocumentoPago: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Deletes by date range and type instead of by explicit document numbers. The arguments go
        /// through in the order they arrive.
        /// </summary>
        public void DeleteNoDocumentoPago(string inicio, string final, string Tipo)
        {
            try
            {
                PagoConciliadoDAL.DeleteNoDocumentoPago(inicio, final, Tipo);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("DeleteByNoDocumentoPago: {0}", ex.Message));
            }
        }

        public DataSet GetConciliacionPagos(string inicio, string final, string Origen, string RFC, string IsRFCorNDP)
        {
            try
            {
                DataSet ds = new DataSet();

                // Each table is renamed right after it is added and before the next Add. That
                // keeps the two from clashing if the data layer returns both under the same name,
                // and Tables[0] and Tables[1] follow the order of the Add calls.
                ds.Tables.Add(GetConciliacion(inicio, final, Origen, "PAGOS", RFC, IsRFCorNDP));
                ds.Tables[0].TableName = "Pagos";
                ds.Tables.Add(GetConciliacion(inicio, final, Origen, "FACTURAS", RFC, IsRFCorNDP));
                ds.Tables[1].TableName = "Facturas";

                // Links Pagos.NUM_DOC as parent to Facturas.NUM_DOC as child. Passing false
                // creates no unique or foreign-key constraint, so duplicate NUM_DOC values among
                // payments, and invoice rows whose NUM_DOC matches no payment, are both accepted.
                // Both tables still need a NUM_DOC column of the same type; otherwise building the
                // relation throws and the catch relabels it.
                DataRelation pagosfactura = new DataRelation("Facturas", ds.Tables["Pagos"].Columns["NUM_DOC"], ds.Tables["Facturas"].Columns["NUM_DOC"], false);
                ds.Relations.Add(pagosfactura);

                return ds;
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("GetConciliacionPagos: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Runs the stored procedure of the ReportePagosERPNoEmitidos definition with a date range
        /// and an origin, and returns its rows. It relies on that definition having been saved, as
        /// GetOrCreateReportPagosERPNoEmitidos does.
        /// </summary>
        public DataTable GetReportPagosERPNoEmitidos(string FechaInicio, string FechaFin, string Origen)
        {
            try
            {
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                // A new CLS_ReportBAL is created on each call. If GetReport yields null, reading
                // StoredProcedure below throws and the catch relabels the error.
                CLS_ReportInfo Report = ReportBAL.GetReport(ReporteNoEmitidos);
                Hashtable p = new Hashtable();

                // Dates are sent only when both are present. If either is null or empty, both
                // parameters become empty strings, so a single bound never filters on its own.
                if (!String.IsNullOrEmpty(FechaInicio) && !String.IsNullOrEmpty(FechaFin))
                {
                    // Convert.ToDateTime parses with the current culture's date formats. Text it
                    // cannot parse throws FormatException, which the catch relabels.
                    DateTime Inicio = Convert.ToDateTime(FechaInicio);
                    DateTime Fin = Convert.ToDateTime(FechaFin);
                    // Any time in the input is replaced by fixed text, so the range runs from
                    // 00:00:01 on the first day to 23:59:59 on the last. The digits are copied
                    // literally, while each ':' in a custom format is written as the current
                    // culture's time separator.
                    p.Add("@FHAINI", Inicio.ToString("yyyy-MM-dd 00:00:01"));
                    p.Add("@FHAFIN", Fin.ToString("yyyy-MM-dd 23:59:59"));
                }
                else
                {
                    // With no range, the Hashtable holds empty strings for both dates; how they
                    // reach the procedure depends on the data layer.
                    p.Add("@FHAINI", "");
                    p.Add("@FHAFIN", "");
                }

                // Origen is added whatever its value; Hashtable accepts a null value, so a null
                // origin is passed on as well.
                p.Add("@ORIGEN", Origen);

                // Passes the report's stored procedure name and the parameter table to the data
                // layer, which returns the result table.
                return PagoConciliadoDAL.GetDatatableStoreProcedure(Report.StoredProcedure, p);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("GetReportPagosERPNoEmitidos: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Shared by GetConciliacionPagos for both of its tables. It looks up the
        /// ReporteConciliacionPagosERP definition and runs its stored procedure, with the dates
        /// handled as in GetReportPagosERPNoEmitidos plus origin, type, RFC and filter kind.
        /// </summary>
        private DataTable GetConciliacion(string FechaInicio, string FechaFin, string Origen, string Tipo, string RFC, string IsRFCorNDP)
        {
            try
            {
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo Report = ReportBAL.GetReport(ReporteConciliacion);
                Hashtable p = new Hashtable();

                if (!String.IsNullOrEmpty(FechaInicio) && !String.IsNullOrEmpty(FechaFin))
                {
                    DateTime Inicio = Convert.ToDateTime(FechaInicio);
                    DateTime Fin = Convert.ToDateTime(FechaFin);
                    p.Add("@FHAINI", Inicio.ToString("yyyy-MM-dd 00:00:01"));
                    p.Add("@FHAFIN", Fin.ToString("yyyy-MM-dd 23:59:59"));
                }
                else
                {
                    p.Add("@FHAINI", "");
                    p.Add("@FHAFIN", "");
                }

                // Each key is added exactly once; Hashtable.Add throws on a repeated key, so a new
                // parameter needs a distinct name.
                p.Add("@ORIGEN", Origen);
                // @TIPO is the only value that changes between the two calls from
                // GetConciliacionPagos, which passes "PAGOS" and then "FACTURAS".
                p.Add("@TIPO", Tipo);
                // RFC and IsRFCorNDP go through exactly as given, null or empty included.
                p.Add("@RFC", RFC);
                p.Add("@IsRFCorNDP", IsRFCorNDP);

                return PagoConciliadoDAL.GetDatatableStoreProcedure(Report.StoredProcedure, p);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("GetConciliacion: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Ensures the reconciliation report definition exists and returns its id. A missing
        /// report, or one whose Id is not positive, is replaced by a new object. An existing one is
        /// rewritten only when its ActualizarPorChk flag is true; otherwise its Id comes back
        /// untouched. When rewritten, the name, description, type and SQL text are set, a new
        /// question list is built, and the value Save returns becomes the result.
        /// </summary>
        public int GetOrCreateReportPagosERPConciliados()
        {
            try
            {
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo Report = ReportBAL.GetReport(ReporteConciliacion);

                // Id must be greater than zero to count as a stored report, so an object with Id 0
                // or less is discarded.
                if (Report == null || !(Report.Id > 0))
                {
                    Report = new CLS_ReportInfo();
                    // The flag is set on new definitions before they are saved. If it is stored as
                    // true, later calls will keep rewriting the definition.
                    Report.ActualizarPorChk = true;
                }
                else
                {
                    // With the flag off, the loaded definition is returned as it stands, including
                    // any changes made to it elsewhere, and nothing is saved.
                    if (!Report.ActualizarPorChk)
                        return Report.Id;
                }

                // From here the same object is updated whether it is new or loaded, so any
                // property not assigned below keeps the value GetReport loaded.
                Report.Name = ReporteConciliacion;
                Report.Description = "Reporte de conciliacion de pagos ERP vs SAT";
                Report.ReportType = eReportType.QueryBase;
                // The SQL text comes from the project's resources, so editing that resource
                // changes what is saved the next time this method rewrites the definition.
                Report.SQLStatement = Resources.scr_PAGOSERP_CONCILIACION.ToString();

                // Questions are added in this order: optional start and end dates, obligatory
                // origin and type with defaults, then optional RFC and filter kind.
                List<CLS_ReportQuestionInfo> questions = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo question = new CLS_ReportQuestionInfo();
                question.FilterName = "@FHAINI";
                question.FilterPrompt = "Fecha Inicio";
                question.FieldType = "FECHA";
                // The two date questions form a closed range, with the start compared using >= and
                // the end using <=.
                question.CompareOperator = ">=";
                question.Obligatorio = false;
                questions.Add(question);

                question = new CLS_ReportQuestionInfo();
                question.FilterName = "@FHAFIN";
                question.FilterPrompt = "Fecha Fin";
                question.FieldType = "FECHA";
                question.CompareOperator = "<=";
                question.Obligatorio = false;
                questions.Add(question);

                question = new CLS_ReportQuestionInfo();
                question.FilterName = "@ORIGEN";
                question.FilterPrompt = "Origen";
                question.FieldType = "TEXTO";
                question.CompareOperator = "=";
                // Origin defaults to "P", but GetConciliacionPagos passes whatever Origen its
                // caller supplies.
                question.DefaultValue = "P";
                question.Obligatorio = true;
                questions.Add(question);

                question = new CLS_ReportQuestionInfo();
                question.FilterName = "@TIPO";
                question.FilterPrompt = "Tipo(PAGOS/FACTURAS)";
                question.FieldType = "TEXTO";
                // The prompt names the two values GetConciliacionPagos uses for this parameter,
                // and "PAGOS" is the default.
                question.DefaultValue = "PAGOS";
                question.CompareOperator = "=";
                question.Obligatorio = true;
                questions.Add(question);

                question = new CLS_ReportQuestionInfo();
                question.FilterName = "@RFC";
                question.FilterPrompt = "RFC";
                question.FieldType = "TEXTO";
                question.CompareOperator = "=";
                question.Obligatorio = false;
                questions.Add(question);

                question = new CLS_ReportQuestionInfo();
                question.FilterName = "@ISRFCorNDP";
                question.FilterPrompt = "TipoFiltro(RFC/DocumentoPago)";
                question.FieldType = "TEXTO";
                question.CompareOperator = "=";
                question.Obligatorio = false;
                questions.Add(question);

                // Save receives the definition and its questions together, and its int result is
                // returned whether the report was new or rewritten.
                return ReportBAL.Save(Report, questions);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("GetOrCreateReportReporteFacturaResumen: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Same get-or-create flow as GetOrCreateReportPagosERPConciliados, for the report of
        /// payments not emitted. The report is created when missing or when its Id is not positive,
        /// returned unchanged when ActualizarPorChk is false, and otherwise rewritten and saved.
        /// </summary>
        public int GetOrCreateReportPagosERPNoEmitidos()
        {
            try
            {
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo Report = ReportBAL.GetReport(ReporteNoEmitidos);

                if (Report == null || !(Report.Id > 0))
                {
                    Report = new CLS_ReportInfo();
                    Report.ActualizarPorChk = true;
                }
                else
                {
                    if (!Report.ActualizarPorChk)
                        return Report.Id;
                }

                Report.Name = ReporteNoEmitidos;
                Report.Description = "Reporte de pagos ERP no emitidos";
                Report.ReportType = eReportType.QueryBase;
                // Uses its own resource script. The three questions below carry the same names as
                // the three keys GetReportPagosERPNoEmitidos sends: @FHAINI, @FHAFIN and @ORIGEN.
                Report.SQLStatement = Resources.scr_PAGOSERP_NOEMITIDOS.ToString();

                List<CLS_ReportQuestionInfo> questions = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo question = new CLS_ReportQuestionInfo();
                question.FilterName = "@FHAINI";
                question.FilterPrompt = "Fecha Inicio";
                question.FieldType = "FECHA";
                question.CompareOperator = ">=";
                question.Obligatorio = false;
                questions.Add(question);

                question = new CLS_ReportQuestionInfo();
                question.FilterName = "@FHAFIN";
                question.FilterPrompt = "Fecha Fin";
                question.FieldType = "FECHA";
                question.CompareOperator = "<=";
                question.Obligatorio = false;
                questions.Add(question);

                question = new CLS_ReportQuestionInfo();
                question.FilterName = "@ORIGEN";
                question.FilterPrompt = "Origen";
                question.FieldType = "TEXTO";
                question.CompareOperator = "=";
                question.DefaultValue = "P";
                question.Obligatorio = true;
                questions.Add(question);

                // Returns Save's result, as the other GetOrCreate methods do.
                return ReportBAL.Save(Report, questions);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("GetOrCreateReportReporteFacturaResumen: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Same get-or-create flow for the RFC status report. Unlike the other two, this definition
        /// has no date filters, requires an RFC, and fixes origin and type as read-only questions
        /// with defaults.
        /// </summary>
        public int GetOrCreateReportPagosERPEstatusRFC()
        {
            try
            {
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo Report = ReportBAL.GetReport(ReporteEstatusRFC);

                if (Report == null || !(Report.Id > 0))
                {
                    Report = new CLS_ReportInfo();
                    Report.ActualizarPorChk = true;
                }
                else
                {
                    if (!Report.ActualizarPorChk)
                        return Report.Id;
                }

                Report.Name = ReporteEstatusRFC;
                Report.Description = "Reporte de Estatus de RFC de Pagos ERP";
                Report.ReportType = eReportType.QueryBase;
                Report.SQLStatement = Resources.scr_PAGOSERP_ESTATUSRFC.ToString();

                List<CLS_ReportQuestionInfo> questions = new List<CLS_ReportQuestionInfo>();

                CLS_ReportQuestionInfo question = new CLS_ReportQuestionInfo();
                question.FilterName = "@RFC";
                question.FilterPrompt = "RFC";
                question.FieldType = "TEXTO";
                question.CompareOperator = "=";
                // RFC is the first question and the only obligatory one without a default value.
                question.Obligatorio = true;
                questions.Add(question);

                question = new CLS_ReportQuestionInfo();
                question.FilterName = "@ORIGEN";
                question.FilterPrompt = "Origen";
                question.FieldType = "TEXTO";
                question.CompareOperator = "=";
                // Read-only with default "P", yet GetEstatusPagos and GetDetallesEstatusDePago
                // still pass their own value for @ORIGEN.
                question.SoloLectura = true;
                question.DefaultValue = "P";
                question.Obligatorio = true;
                questions.Add(question);

                question = new CLS_ReportQuestionInfo();
                question.FilterName = "@TIPO";
                question.FilterPrompt = "Tipo";
                question.FieldType = "TEXTO";
                question.CompareOperator = "=";
                question.SoloLectura = true;
                // The default type is "ESTATUS", which GetEstatusPagos sends.
                // GetDetallesEstatusDePago runs the same procedure with "DETALLES", even though
                // this question is read-only in the definition.
                question.DefaultValue = "ESTATUS";
                question.Obligatorio = true;
                questions.Add(question);

                return ReportBAL.Save(Report, questions);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("GetOrCreateReportPagosERPEstatusRFC: {0}", ex.Message));
            }
        }

        public DataTable GetEstatusPagos(string RFC, string Tipo)
        {
            try
            {
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo Report = ReportBAL.GetReport(ReporteEstatusRFC);
                Hashtable p = new Hashtable();
                
                // The argument named Tipo is sent as @ORIGEN, not @TIPO, so callers must pass the
                // origin value here; the definition's default for it is "P".
                p.Add("@ORIGEN", Tipo);
                p.Add("@RFC", RFC);
                p.Add("@TIPO", "ESTATUS");

                // No date parameters are sent, matching the definition's questions. If GetReport
                // yields null, the resulting NullReferenceException is relabelled by the catch.
                return PagoConciliadoDAL.GetDatatableStoreProcedure(Report.StoredProcedure, p);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("GetPagosByRFC: {0}", ex.Message));
            }
        }

        public DataTable GetDetallesEstatusDePago(string RFC, string Tipo)
        {
            try
            {
                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo Report = ReportBAL.GetReport(ReporteEstatusRFC);
                Hashtable p = new Hashtable();

                // As in GetEstatusPagos, Tipo is sent as @ORIGEN.
                p.Add("@ORIGEN", Tipo);
                p.Add("@RFC", RFC);
                p.Add("@TIPO", "DETALLES");

                return PagoConciliadoDAL.GetDatatableStoreProcedure(Report.StoredProcedure, p);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("GetPagosByRFC: {0}", ex.Message));
            }
        }
    }

}
