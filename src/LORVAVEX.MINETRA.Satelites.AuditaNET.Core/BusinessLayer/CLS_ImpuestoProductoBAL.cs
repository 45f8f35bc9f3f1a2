using System;

using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Reglas de negocio del libro de impuestos (traslados y retenciones) por producto de los comprobantes SAT.
    /// </summary>
    public class CLS_ImpuestoProductoBAL
    {
        #region Variables

        private CLS_ImpuestoProductoDAL impuestoProductoDAL;
        /// <summary>
        /// This version is stamped on the template in GetBookStructure. This book keeps its own
        /// version string, apart from the retention and transfer books.
        /// </summary>
        private string TemplateVersion = "4.4.0.1";

        #endregion

        #region Constructores

        public CLS_ImpuestoProductoBAL()
        {
            impuestoProductoDAL = new CLS_ImpuestoProductoDAL();
        }

        #endregion

        #region Estructura del libro

        public string BookName
        {
            // The name comes from the data layer, so the book name, the template description and
            // the header table always match what the data layer reads and writes.
            get { return impuestoProductoDAL.BookName; }
        }

        /// <summary>
        /// Campos del libro: el detalle del comprobante al que pertenece el impuesto y los datos del impuesto.
        /// </summary>
        public CLS_Template_Field_Collection GetFieldCollectionStructure()
        {
            // Layout rule: Coord_Y grows by 20 from 20, and TabIndex runs 1 to 7 in the same
            // order. A new field goes at the end with the next Y and TabIndex. NUMERO fields set
            // no Length; TEXTO fields use 50.
            CLS_Template_Field_Collection collection = new CLS_Template_Field_Collection();
            CLS_Template_Fields fld;

            fld = new CLS_Template_Fields();
            fld.Coord_X = 5;
            fld.Coord_Y = 20;
            fld.Description = "Id Detalle";
            fld.Documentation = "";
            // Links each tax row to a line of a comprobante's detail, not to the comprobante
            // itself.
            fld.FieldName = CLS_ImpuestoProductoInfo.FieldNames.IdDetalle;
            fld.FieldType = "NUMERO";
            fld.Width = 112;
            fld.SectionType = 'E';
            fld.TabIndex = 1;
            collection.Add(fld);

            fld = new CLS_Template_Fields();
            fld.Coord_X = 5;
            fld.Coord_Y = 40;
            fld.Description = "Tipo";
            fld.Documentation = "";
            fld.FieldName = CLS_ImpuestoProductoInfo.FieldNames.Tipo;
            fld.FieldType = "TEXTO";
            fld.Length = 50;
            fld.Width = 112;
            fld.SectionType = 'E';
            fld.TabIndex = 2;
            collection.Add(fld);

            fld = new CLS_Template_Fields();
            fld.Coord_X = 5;
            fld.Coord_Y = 60;
            fld.Description = "Impuesto";
            fld.Documentation = "";
            fld.FieldName = CLS_ImpuestoProductoInfo.FieldNames.Impuesto;
            fld.FieldType = "TEXTO";
            fld.Length = 50;
            fld.Width = 112;
            fld.SectionType = 'E';
            fld.TabIndex = 3;
            collection.Add(fld);

            fld = new CLS_Template_Fields();
            fld.Coord_X = 5;
            fld.Coord_Y = 80;
            fld.Description = "Tipo Factor";
            fld.Documentation = "";
            fld.FieldName = CLS_ImpuestoProductoInfo.FieldNames.TipoFactor;
            fld.FieldType = "TEXTO";
            fld.Length = 50;
            fld.Width = 112;
            fld.SectionType = 'E';
            fld.TabIndex = 4;
            collection.Add(fld);

            fld = new CLS_Template_Fields();
            fld.Coord_X = 5;
            fld.Coord_Y = 100;
            fld.Description = "Tasa o Cuota";
            fld.Documentation = "";
            fld.FieldName = CLS_ImpuestoProductoInfo.FieldNames.TasaOCuota;
            fld.FieldType = "NUMERO";
            fld.Width = 112;
            fld.SectionType = 'E';
            fld.TabIndex = 5;
            collection.Add(fld);

            fld = new CLS_Template_Fields();
            fld.Coord_X = 5;
            fld.Coord_Y = 120;
            fld.Description = "Base";
            fld.Documentation = "";
            fld.FieldName = CLS_ImpuestoProductoInfo.FieldNames.Base;
            fld.FieldType = "NUMERO";
            fld.Width = 112;
            fld.SectionType = 'E';
            fld.TabIndex = 6;
            collection.Add(fld);

            fld = new CLS_Template_Fields();
            fld.Coord_X = 5;
            fld.Coord_Y = 140;
            fld.Description = "Importe";
            fld.Documentation = "";
            fld.FieldName = CLS_ImpuestoProductoInfo.FieldNames.Importe;
            fld.FieldType = "NUMERO";
            fld.Width = 112;
            fld.SectionType = 'E';
            fld.TabIndex = 7;
            collection.Add(fld);

            return collection;
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                string desc = "Book para almacenar los impuestos de los productos de los comprobantes SAT.";

                CLS_BookInfo bookInfo = new CLS_BookInfo();
                // A new book starts numbering at folio 1.
                bookInfo.ActualFolio = 1;
                bookInfo.InitialFolio = 1;
                // Reads the globally logged-in user. If the global user is not set, this throws
                // and the catch below rewraps the error.
                bookInfo.LastUser = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
                bookInfo.Name = BookName;
                bookInfo.Description = "Impuestos por producto.";
                // The header table takes the book name, so table and book stay one-to-one.
                bookInfo.HeaderTableName = BookName;
                bookInfo.Status = CLS_BookInfo.eStatus.Activo;

                CLS_Template Template = new CLS_Template();
                Template.Description = BookName;
                Template.Version = TemplateVersion;
                Template.Fields = GetFieldCollectionStructure();

                return new CLS_BookStructure(AssemblyName, bookInfo, desc, Template);
            }
            catch (Exception ex)
            {
                // Only the message is kept. The original exception type and stack are not carried
                // into the new exception.
                throw new Exception(string.Format("GetBookStructure: {0}", ex.Message));
            }
        }

        #endregion
    }
}
