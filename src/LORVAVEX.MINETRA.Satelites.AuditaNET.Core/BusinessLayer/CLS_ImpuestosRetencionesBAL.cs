using System;

using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Reglas de negocio del libro de impuestos retenidos de los comprobantes SAT.
    /// </summary>
    public class CLS_ImpuestosRetencionesBAL
    {
        #region Variables

        /// <summary>
        /// Declared as a constant so callers can name the book without creating an instance.
        /// </summary>
        public const string BookName = "Aud_ImpuestosRetenciones";
        private string TemplateVersion = "4.2.0.1";

        #endregion

        #region Estructura del libro

        /// <summary>
        /// Campos del libro: el comprobante (gMaestraSAT) al que pertenece el impuesto y los datos de la retención.
        /// </summary>
        public CLS_Template_Field_Collection GetFieldCollectionStructure()
        {
            CLS_Template_Field_Collection collection = new CLS_Template_Field_Collection();
            CLS_Template_Fields fld;

            // Coord_Y grows by 20 and TabIndex by 1 per field. A new field goes at the end to keep
            // both sequences.
            fld = new CLS_Template_Fields();
            fld.Coord_X = 5;
            fld.Coord_Y = 20;
            fld.Description = "Id Comprobante";
            fld.Documentation = "";
            fld.FieldName = CLS_ImpuestosRetencionesInfo.FieldNames.IdComprobante;
            fld.FieldType = "NUMERO";
            fld.Width = 112;
            fld.SectionType = 'E';
            fld.TabIndex = 1;
            collection.Add(fld);

            fld = new CLS_Template_Fields();
            fld.Coord_X = 5;
            fld.Coord_Y = 40;
            fld.Description = "Impuesto";
            fld.Documentation = "";
            fld.FieldName = CLS_ImpuestosRetencionesInfo.FieldNames.impuesto;
            fld.FieldType = "TEXTO";
            // The tax name gets 250 characters here, while the per-product book allows 50.
            fld.Length = 250;
            fld.Width = 112;
            fld.SectionType = 'E';
            fld.TabIndex = 2;
            collection.Add(fld);

            fld = new CLS_Template_Fields();
            fld.Coord_X = 5;
            fld.Coord_Y = 60;
            fld.Description = "Importe";
            fld.Documentation = "";
            fld.FieldName = CLS_ImpuestosRetencionesInfo.FieldNames.importe;
            fld.FieldType = "NUMERO";
            fld.Width = 112;
            fld.SectionType = 'E';
            fld.TabIndex = 3;
            collection.Add(fld);

            return collection;
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                string desc = "Book para almacenar los impuestos retenidos de los comprobantes SAT.";

                CLS_BookInfo bookInfo = new CLS_BookInfo();
                bookInfo.ActualFolio = 1;
                bookInfo.InitialFolio = 1;
                // Reads the global user. It throws if no user is logged in, and the catch rewraps
                // the error with its message only.
                bookInfo.LastUser = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
                bookInfo.Name = BookName;
                bookInfo.Description = "Impuestos retenidos.";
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
                // The original exception type and stack are dropped; only the message is kept.
                throw new Exception(string.Format("GetBookStructure: {0}", ex.Message));
            }
        }

        #endregion
    }
}
