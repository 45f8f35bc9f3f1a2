using System;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.ERP;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.ERP;
using System.Data;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.ERP
{
    /// <summary>
    /// LAyer de negocio que me permite obtener la estructura del book para los pagos de ERP
    /// </summary>
    public class CLS_PagosERP_BAL
    {
        //Versión del template
        //1.0.0.8 ReferenciaERP
        public const string TemplateVersion = "1.0.0.8";
        //Nombre del book
        public const string BookName = "PagosERP";
        //Connection String para levantar la base de datos del ERP
        public string ConnectionString { get; set; }
        /// <summary>
        /// Me permite invocar la clase de acceso a datos
        /// </summary>
        private CLS_PagosERP_DAL PagosERPDAL;
        /// <summary>
        /// CallBack que me permite comunicar a los widgets de las operaciones realizadas
        /// </summary>
        public EVRERA.BackgroundTask.CLS_BackgroundCallBack CallBack { get { return this.PagosERPDAL.CallBack; } set { this.PagosERPDAL.CallBack = value; } }
        /// <summary>
        /// Constructor del layer de negocio
        /// </summary>
        public CLS_PagosERP_BAL()
        {
            // The DAL is created here, before anything else can reach the instance, because the
            // CallBack property reads and writes straight through to PagosERPDAL. Without it,
            // setting CallBack would throw a NullReferenceException. Each BAL owns its own DAL, so
            // a callback set on one instance never reaches another.
            this.PagosERPDAL = new CLS_PagosERP_DAL();
        }
        /// <summary>
        /// Método que me devuelve la estrutura del book de Pagos de ERP
        /// </summary>
        /// <returns></returns>
        public CLS_BookStructure GetBookStructure(String AssemblyName)
        {
            try
            {
                //Crear un nuevo eBook
                CLS_BookInfo objPagosERP = new CLS_BookInfo()
                { 
                    Name = BookName,
                    Description = "Book para registros de pagos de ERP",
                    Status = CLS_BookInfo.eStatus.Active
                };

                //Obtener la estructura de la plantilla
                CLS_Template objTemplate = new CLS_Template()
                {
                    Version = TemplateVersion,
                    Description = BookName,
                    Fields = this.GetTemplateFields()
                };

                //Devuelvo la estructura del book de pagos
                return new CLS_BookStructure(AssemblyName, objPagosERP, "Book", objTemplate);
            }
            catch (Exception ex)
            {
                // Only the message survives the rethrow. The original exception type, stack trace
                // and inner exception are dropped. A field error "x" therefore reaches the caller
                // as "GetBookStructure: x", and nested wrappers stack their prefixes in the same
                // way.
                throw new Exception(string.Format("GetBookStructure: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Método que me devuelve la lista de plantillas de este Book
        /// </summary>
        /// <returns></returns>
        public CLS_Template_Field_Collection GetTemplateFields()
        {
            //Crear la colleccion de campos que va contener la plantilla 
            CLS_Template_Field_Collection objCampos = new CLS_Template_Field_Collection();

            //Obtener los campos de la encabezado
            CLS_Template_Fields objVersion = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "TEXTO",
                FieldName = "Version",
                Description = "Versión",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 5,
                //El tamaño va ser de aproximadente 20 por que el texto 
                //se sale del punto 120 aproximadamente
                Length = 10,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                //Le indica el orden en que debe aparecer en el libro
                TabIndex = 0
            };
            //El tamaño maximo que va tomar la varible para tomar el valor
            objVersion.Length = 20;
            // The assignment above overwrites the Length = 10 from the initializer, so Version
            // ends up with Length 20. Reordering these two lines, or removing the assignment,
            // would change the stored size to 10.
            objVersion.ActualizaChecka = true;
            // Every field in this method uses header section 'E' (char.Parse("E") yields 'E') and
            // Coord_X 5. Every field but Comentarios has Width 112. The fields are added in the
            // same order as their TabIndex, starting at 0, and TabIndex rises by 4 each time (0,
            // 4, 8 …). A field inserted between two others can take a value in that gap without
            // renumbering the rest.
            objCampos.Add(objVersion);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objRFCEmisor = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "TEXTO",
                FieldName = "RFCEmisor",
                Description = "RFC Emisor",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 26,
                //El tamaño va ser de aproximadente 15 por que el texto 
                //se sale del punto 120 aproximadamente
                Length = 15,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 4
            };
            //El tamaño maximo que va tomar la varible para tomar el valor
            objRFCEmisor.Length = 20;
            // As with Version, the later assignment wins, so RFCEmisor ends with Length 20 and not
            // the 15 from the initializer. From here on, Length is set only inside the
            // initializers.
            objRFCEmisor.ActualizaChecka = true;
            objCampos.Add(objRFCEmisor);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objOrigenComprobante = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "TEXTO",
                FieldName = "OrigenComprobante",
                Description = "Origen del Comprobante",
                //El punto X en el documento donde me mostrara la imagen
                Length = 20,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                Coord_X = 5,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 47,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 8,
                ActualizaChecka = true
            };
            // OrigenComprobante sets Length 20 directly, so it matches the two fields above
            // without needing a second assignment.
            objCampos.Add(objOrigenComprobante);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objTipoComprobante = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "TEXTO",
                FieldName = "TipoComprobante",
                Description = "Tipo de Comprobante",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 68,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 12,
                ActualizaChecka = true
            };
            // TipoComprobante sets no Length, so it keeps whatever default CLS_Template_Fields
            // provides. The same applies to every field below that leaves Length out.
            objCampos.Add(objTipoComprobante);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objNoDocumentoPago = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "TEXTO",
                FieldName = "NoDocumentoPago",
                Description = "No. Documento de Pago",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 89,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 16,
                //El tamaño maximo que va tomar la varible para tomar el valor
                Length = 50,
                ActualizaChecka = true
            };
            // NoDocumentoPago uses Length 50. SeriePago, FolioPago, UUIDPago, SerieFactura,
            // FolioFactura and UUIDFactura use the same value, so a change to one of these sizes
            // usually needs checking against the others.
            objCampos.Add(objNoDocumentoPago);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objSeriePago = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "TEXTO",
                FieldName = "SeriePago",
                Description = "Serie [Pago]",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 110,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 20,
                //El tamaño maximo que va tomar la varible para tomar el valor
                Length = 50,
                ActualizaChecka = true
            };
            // Coord_Y keeps the 21-unit step here (89 + 21 = 110). The next field sits at 131 by
            // the same step.
            objCampos.Add(objSeriePago);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objFolioPago = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "TEXTO",
                FieldName = "FolioPago",
                Description = "Folio [Pago]",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 131,
                //Define el tamaño del campo para mostrar información
                Length = 50,
                Width = 112,
                ActualizaChecka = true,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 24
            };
            objCampos.Add(objFolioPago);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objUUIDPago = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "TEXTO",
                FieldName = "UUIDPago",
                Description = "UUID de Pago",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 152,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 28,
                //El tamaño maximo que va tomar la varible para tomar el valor
                Length = 50,
                ActualizaChecka = true
            };
            // UUIDPago continues the 21-unit step at 152. The fields up to RazonSocialProveedor at
            // 215 follow the same spacing.
            objCampos.Add(objUUIDPago);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objClaveProveedor = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "TEXTO",
                FieldName = "ClaveProveedor",
                Description = "Clave [Proveedor]",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 173,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 32,
                ActualizaChecka = true
            };
            objCampos.Add(objClaveProveedor);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objRFCProveedor = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "TEXTO",
                FieldName = "RFCProveedor",
                Description = "RFC Proveedor",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 194,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 36,
                ActualizaChecka = true
            };
            objCampos.Add(objRFCProveedor);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objRazonSocialProveedor = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "TEXTO",
                FieldName = "RazonSocialProveedor",
                Description = "Razon Social del Proveedor",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 215,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                //El tamaño maximo que va tomar la varible para tomar el valor
                Length = 500,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 40,
                ActualizaChecka = true
            };
            // Length 500 sets how much text the field can hold, while Width 112 only sets the
            // display size. That is why a long company name fits even though the box stays the
            // same width as the others.
            objCampos.Add(objRazonSocialProveedor);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objFechaPago = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "FECHA",
                FieldName = "FechaPago",
                Description = "Fecha de Pago",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 238,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 44,
                ActualizaChecka = true
            };
            // FechaPago sits at Coord_Y 238, which is 23 below 215, not 21. The vertical spacing
            // is not uniform from here on (steps of 21 to 24), so a position cannot be worked out
            // from the field's index. Inserting a field means shifting every later Coord_Y by
            // hand.
            objCampos.Add(objFechaPago);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objFormaPago = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "TEXTO",
                FieldName = "FormaPago",
                Description = "Forma de Pago",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 262,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 48,
                ActualizaChecka = true
            };
            // FormaPago sits at 262, a step of 24 from FechaPago. This is the widest gap in the
            // list.
            objCampos.Add(objFormaPago);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objMoneda = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "TEXTO",
                FieldName = "Moneda",
                Description = "Moneda",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 283,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 52,
                ActualizaChecka = true
            };
            objCampos.Add(objMoneda);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objTipoCambio = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "NUMERO",
                FieldName = "TipoCambio",
                Description = "Tipo de Cambio",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 304,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 56,
                ActualizaChecka = true
            };
            // TipoCambio is declared as NUMERO, so it is handled as a number and not as text like
            // the fields around it.
            objCampos.Add(objTipoCambio);


            //Obtener los campos de la encabezado
            CLS_Template_Fields objMontoPago = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "NUMERO",
                FieldName = "MontoPago",
                Description = "Monto de Pago",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 325,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 60,
                ActualizaChecka = true
            };
            // MontoPago is NUMERO at Coord_Y 325. The next field jumps 23 units to 348.
            objCampos.Add(objMontoPago);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objFechaRegistro = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "FECHA",
                FieldName = "FechaRegistro",
                Description = "Fecha de Registro",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 348,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 64,
                ActualizaChecka = true
            };
            // FechaRegistro is the second FECHA field. FechaFacturacion further down is the third.
            objCampos.Add(objFechaRegistro);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objSerieFactura = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "TEXTO",
                FieldName = "SerieFactura",
                Description = "Serie [Factura]",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 371,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                Length = 50,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 68,
                ActualizaChecka = true
            };
            // SerieFactura starts the invoice-side block. SerieFactura, FolioFactura and
            // UUIDFactura mirror SeriePago, FolioPago and UUIDPago, with the same Length 50.
            objCampos.Add(objSerieFactura);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objFolioFactura = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "TEXTO",
                FieldName = "FolioFactura",
                Description = "Folio [Factura]",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                Length = 50,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 392,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 72,
                ActualizaChecka = true
            };
            objCampos.Add(objFolioFactura);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objUUIDFactura = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "TEXTO",
                FieldName = "UUIDFactura",
                Description = "UUID [Factura]",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                Length = 50,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 413,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 76,
                ActualizaChecka = true
            };
            objCampos.Add(objUUIDFactura);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objFechaFacturacion = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "FECHA",
                FieldName = "FechaFacturacion",
                Description = "Fecha de Facturación",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 434,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 80,
                ActualizaChecka = true
            };
            // FechaFacturacion is FECHA at Coord_Y 434, back on the 21-unit step (413 + 21).
            objCampos.Add(objFechaFacturacion);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objMonedaDR = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "TEXTO",
                FieldName = "MonedaDR",
                Description = "Moneda DR",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                Length = 30,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 455,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 84,
                ActualizaChecka = true
            };
            // MonedaDR uses Length 30. Moneda above sets no Length and relies on the default.
            objCampos.Add(objMonedaDR);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objTipoCambioDR = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "TEXTO",
                FieldName = "TipoCambioDR",
                Description = "Tipo de Cambio DR",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 476,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 88,
                ActualizaChecka = true
            };
            objCampos.Add(objTipoCambioDR);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objParcialidad = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "TEXTO",
                FieldName = "Parcialidad",
                Description = "Parcialidad",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 497,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 92,
                ActualizaChecka = true
            };
            // Parcialidad is declared as TEXTO, so its value is kept as text even though the name
            // suggests a count.
            objCampos.Add(objParcialidad);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objImporteFactura = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "NUMERO",
                FieldName = "ImporteFactura",
                Description = "Importe Factura",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 518,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 96,
                ActualizaChecka = true
            };
            // ImporteFactura, ImportePagado and SaldoFactura are consecutive NUMERO fields at
            // Coord_Y 518, 539 and 560, each 21 apart.
            objCampos.Add(objImporteFactura);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objImportePagado = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "NUMERO",
                FieldName = "ImportePagado",
                Description = "Importe Pagado",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 539,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 100,
                ActualizaChecka = true
            };
            objCampos.Add(objImportePagado);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objSaldoFactura = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "NUMERO",
                FieldName = "SaldoFactura",
                Description = "Saldo Factura",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 560,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 104,
                ActualizaChecka = true
            };
            objCampos.Add(objSaldoFactura);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objDepartamento = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "TEXTO",
                FieldName = "Departamento",
                Description = "Departamento",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 581,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 108,
                ActualizaChecka = true
            };
            // Departamento sets no Length and keeps the class default.
            objCampos.Add(objDepartamento);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objReferenciaERP = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "TEXTO",
                FieldName = "ReferenciaERP",
                Description = "Referencia ERP",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 602,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 112,
                //El tamaño maximo que va tomar la varible para tomar el valor
                Length = 1000,
                ActualizaChecka = true
            };
            // ReferenciaERP is the field named in the note beside TemplateVersion, so the two are
            // kept together. Its Length of 1000 is the second largest here, after Comentarios.
            objCampos.Add(objReferenciaERP);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objHasError = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "SINO",
                FieldName = "HasError",
                Description = "El registro se subio con errores?",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 624,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 116,
                ActualizaChecka = true
            };
            // HasError is the only SINO field in the template. Its Coord_Y of 624 is 22 below
            // ReferenciaERP.
            objCampos.Add(objHasError);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objMetodoPago = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "TEXTO",
                FieldName = "MetodoPago",
                Description = "Metodo de Pago",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 645,
                //Define el tamaño del campo para mostrar información
                Width = 112,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 120,
                ActualizaChecka = true
            };
            // MetodoPago, at Coord_Y 645, is the last single-line field.
            objCampos.Add(objMetodoPago);

            //Obtener los campos de la encabezado
            CLS_Template_Fields objComentarios = new CLS_Template_Fields()
            {
                SectionType = char.Parse("E"), //Encabezado
                FieldType = "TEXTO",
                FieldName = "Comentarios",
                Description = "Comentarios",
                //El punto X en el documento donde me mostrara la imagen
                Coord_X = 5,
                //El punto Y en el documento donde me mostrara la imagen
                Coord_Y = 667,
                MultiLine = true,
                //Define el tamaño del campo para mostrar información
                Width = 500,
                Length = 2000,
                //Le indica el orden en que debe aparecer en el libro, debe estar acomodador el ascendente
                TabIndex = 120,
                ActualizaChecka = true
            };
            // Comentarios is the only MultiLine field and the only one wider than 112 (Width 500).
            // It also has the largest Length, 2000. It sits lowest in the layout, at Coord_Y 667.
            objCampos.Add(objComentarios);

            //Devolver la lista de campos
            return objCampos;
        }

        /// <summary>
        /// Metodo que me permite guardar un Objeto CLS_PagosERPInfo a la Base de Datos
        /// </summary>
        /// <param name="PagosERPInfo">objeto que contiene todos los datos de un row a guardar a la base de datos</param>
        /// <returns>Me devuelve el ID de el registro que acaba de guardar</returns>
        public int Save(CLS_PagosERPInfo PagosERPInfo)
        {
            // Save decides between insert and update from the Id alone. The returned value is
            // passed back from the DAL without change.
            try
            {
                // A null argument goes to the else branch below. For a non-null object, only Id ==
                // 0 means a new record. Any other Id, negative ones included, is sent to Update as
                // an existing record.
                if (PagosERPInfo != null)
                {
                    //Si el id del objeto recibido es igual a Cero 
                    if (PagosERPInfo.Id == 0)
                    {
                        //Guardar un nuevo registro
                        return this.PagosERPDAL.Insert(PagosERPInfo);
                    }
                    else
                    {
                        //Actualizar un registro de Principal
                        return this.PagosERPDAL.Update(PagosERPInfo);
                    }
                }
                else
                {
                    // This exception is caught by the catch of this same method. The caller
                    // therefore receives "Save: No recibí el parámetro correcto para guardar los
                    // datos.", not the bare message.
                    throw new Exception("No recibí el parámetro correcto para guardar los datos.");
                }
            }
            catch (Exception ex)
            {
                // Whether Insert or Update fails, the caller sees the same "Save:" prefix with the
                // DAL message. The original type and stack trace are lost, as in the other methods
                // of this class.
                throw new Exception(string.Format("Save: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Metodo que elimina los pagos de un documento de pago
        /// </summary>
        /// <param name="DoctoPago"></param>
        /// <returns></returns>
        public int DeletePagoByDoctoPago(string DoctoPago)
        {
            try
            {
                // DoctoPago goes to the DAL unchecked. A null or empty value is not filtered here,
                // and whatever the DAL does with it is what the caller gets.
                return this.PagosERPDAL.DeletePagoByDoctoPago(DoctoPago);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetEntityObject: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Metodo para obtener los datos completos a partir del id del de la session 
        /// </summary>
        /// <param name="Id">Me indica el id que voy obtener como objeto</param>
        /// <returns>Me devuelve un objeto CLS_PagosERPInfo con los datos solicitados</returns>
        public CLS_PagosERPInfo GetEntityObject(long Id)
        {
            try
            {
                // The Id is not validated here. Zero or negative values reach the DAL as they are.
                return this.PagosERPDAL.GetEntityObject(Id);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetEntityObject: {0}", ex.Message));

            }
        }

        /// <summary>
        /// Metodo que  esta basado en un datarow es para optimizar la carga de los datos
        /// </summary>
        /// <param name="Row">Datarow de datos ya cargado en memoria</param>
        /// <returns>Devuelve un objeto CLS_PagosERPInfo cargado desde el dadarow</returns>
        public CLS_PagosERPInfo GetEntityObject(DataRow Row)
        {
            try
            {
                // The DataRow is handed over as it is, and no null check happens in this layer.
                // Any exception from the DAL is rewrapped with the "GetEntityObject:" prefix.
                return this.PagosERPDAL.GetEntityObject(Row);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetEntityObject: {0}", ex.Message));

            }
        }

        /// <summary>
        /// Metodo para vaciar la tabla temporal
        /// </summary>
        /// <returns></returns>
        public int VaciarTemp()
        {
            try
            {
                // The int result comes straight from the DAL.
                return this.PagosERPDAL.VaciarTemp();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("VaciarTemp: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Metodo para cargar datos del reporte
        /// </summary>
        /// <param name="inicio"></param>
        /// <param name="final"></param>
        /// <param name="tipo"></param>
        /// <param name="RFC"></param>
        /// <returns></returns>
        public System.Data.DataSet CargarReporte(string inicio, string final, string tipo, string RFC)
        {
            try
            {
                // The four strings, including the period bounds, are passed through without
                // parsing. Their format is checked only where the DAL uses them, so a malformed
                // date surfaces there, wrapped with the "CargarReporte:" prefix.
                return this.PagosERPDAL.CargarReporte(inicio, final, tipo, RFC);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CargarReporte: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Metodo para cargar el datatable del reporte ejecutivo
        /// </summary>
        /// <param name="inicio"></param>
        /// <param name="final"></param>
        /// <param name="Conexion"></param>
        /// <returns></returns>
        public System.Data.DataTable CargarReporteEjecutivo(string inicio, string final, string Conexion)
        {
            try
            {
                // This report uses the Conexion argument given by the caller, not the
                // ConnectionString property of this class.
                return PagosERPDAL.CargarReporteEjecutivo(inicio, final, Conexion);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CargarReporteEjecutivo:{0}", ex.Message));
            }
        }

        /// <summary>
        /// Metodo para cargar el reporte resumido anual de pagos
        /// </summary>
        /// <param name="Conexion"></param>
        /// <param name="anio"></param>
        /// <returns></returns>
        public DataTable CargarReporteAnualResumido(string Conexion, string anio)
        {
            try
            {
                // The argument order here is (Conexion, anio), while CargarReporteEjecutivo takes
                // Conexion last. Both are strings, so swapping them compiles without any warning.
                return PagosERPDAL.CargarReporteAnualResumido(Conexion, anio);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CargarReporteEjecutivo:{0}", ex.Message));
            }
        }

        /// <summary>
        /// Reporte anual pagos en ERP
        /// </summary>
        /// <param name="inicio"></param>
        /// <param name="final"></param>
        /// <returns></returns>
        public System.Data.DataTable CargarReportePagos(string inicio, string final)
        {
            try
            {
                // The period bounds are passed as strings. No date handling happens in this layer.
                return PagosERPDAL.CargarReportePagos(inicio, final);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CargarReportePagos:{0}", ex.Message));
            }
        }

        /// <summary>
        /// Metodo para cargar los pagos del SAT
        /// </summary>
        /// <param name="inicio"></param>
        /// <param name="final"></param>
        /// <returns></returns>
        public System.Data.DataTable CargarPagosSAT(string inicio, string final)
        {
            try
            {
                // The period bounds are forwarded to the DAL unchanged, in the same inicio, final
                // order.
                return PagosERPDAL.CargarPagosSAT(inicio, final);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CargarReportePagos:{0}", ex.Message));
            }
        }
         
        /// <summary>
        /// Verifica que todos el procedimiento almacenado este registrado y sea de la ultima version
        /// </summary>
        public void VerifyDefaultStored()
        {
            try
            {
                // The Verify methods return nothing. Success is shown only by the absence of an
                // exception, so callers must let the exception propagate or check for it to learn
                // that a stored procedure could not be verified.
                this.PagosERPDAL.VerifyDefaultStored();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("VerifyDefaultStored: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Verifica que todos el procedimiento almacenado este registrado y sea de la ultima version
        /// </summary>
        public void VerifyStoredProcedureComparativa()
        {
            try
            {
                // This method delegates to the DAL in the same way, and a failure reaches the
                // caller only as a wrapped Exception.
                this.PagosERPDAL.VerifyStoredProcedureComparativa();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("VerifyStoredProcedureComparativa: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Verifica que todos el procedimiento almacenado este registrado y sea de la ultima version
        /// </summary>
        public void VerifyStoredProcedurePagosSAT()
        {
            try
            {
                this.PagosERPDAL.VerifyStoredProcedurePagosSAT();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("VerifyStoredProcedureComparativa: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Verifica que todos el procedimiento almacenado este registrado y sea de la ultima version
        /// </summary>
        public void VerifyStoredProcedurePagosERPNoEmitidos()
        {
            try
            {
                this.PagosERPDAL.VerifyStoredProcedurePagosERPNoEmitidos();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("VerifyStoredProcedureComparativa: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Verifica que existe el procedimiento para el resumido anual de pagos si no intenta crear entero
        /// </summary>
        public void VerifyStoredProcedureResumidoAnualPagos()
        {
            try
            {
                // This is the same pattern: the DAL call either completes or throws, and the
                // exception is rewrapped with this method's name.
                PagosERPDAL.VerifyStoredProcedureResumidoAnualPagos();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("VerifyStoredProcedureResumidoAnualPagos: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Verifica que existe el stored procedure del reporte de los pagos ejecutivo
        /// </summary>
        public void VerifyStoredProcedureERPPagosEjecutivo()
        {
            try
            {
                // This method also delegates the check to the DAL and reports failure only through
                // the rethrown exception.
                PagosERPDAL.VerifyStoredProcedureERPPagosEjecutivo();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("VerifyStoredProcedureERPPagosEjecutivo: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Metodo que me permite cargar los pagos que no tienen serie fiscal ni uuid fiscal 
        /// </summary>
        /// <param name="FechaInicio">Fecha de inicio del reporte</param>
        /// <param name="FechaFin">Fecha final del reporte</param>
        /// <returns>DataTable con los datos deseados</returns>
        public DataTable CargarReportePagosNoTimbrados(string FechaInicio, string FechaFin, string Tipo)
        {
            try
            {
                // Tipo is passed to the DAL unchanged along with the two period bounds, and no
                // check of its value happens here.
                return PagosERPDAL.CargarReportePagosNoTimbrados(FechaInicio, FechaFin, Tipo);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("CargarReportePagosNoTimbrados: {0}", ex.Message));
            }
        }

        #region Metodos Nuevos para estapa ImportBulk
        /// <summary>
        /// Metodo para insertar en bulk
        /// </summary>
        /// <param name="TablaTemporal"></param>
        /// <returns></returns>
        public int ImportBulkERP(System.Data.DataTable TablaTemporal)
        {
            try
            {
                // A null table, or one with zero rows, returns 0 without calling the DAL. A caller
                // cannot tell this case apart from a DAL call that itself returned 0.
                if (TablaTemporal != null && TablaTemporal.Rows.Count > 0)
                    return this.PagosERPDAL.ImportBulkERP(TablaTemporal);
                else
                    return 0;
            }
            catch (Exception ex)
            {
                // Errors from the bulk import reach the caller as "ImportBulkERP: <message>". The
                // original exception type is not kept.
                throw new Exception(string.Format("ImportBulkERP: {0}", ex.Message));
            }
        }
        #endregion
    }
}
