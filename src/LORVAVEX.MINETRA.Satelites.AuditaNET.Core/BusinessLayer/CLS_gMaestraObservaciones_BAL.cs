using System;

using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Reglas de negocio del libro de observaciones de los comprobantes SAT (gMaestraSAT).
    /// </summary>
    public class CLS_gMaestraObservaciones_BAL
    {
        #region Variables

        /// <summary>
        /// Also used as the header table name in GetBookStructure, so renaming it changes the table
        /// the book maps to as well as its name.
        /// </summary>
        public const string BookName = "gMaestraObservaciones";
        /// <summary>
        /// Version stamped on the template that GetBookStructure returns with the field list.
        /// </summary>
        private string TemplateVersion = "4.4.0.1";

        #endregion

        #region Estructura del libro

        /// <summary>
        /// Campos del libro: el comprobante (NUM_DOC y UUID de gMaestraSAT), la observación y su fecha.
        /// </summary>
        public CLS_Template_Field_Collection GetFieldCollectionStructure()
        {
            CLS_Template_Field_Collection collection = new CLS_Template_Field_Collection();
            CLS_Template_Fields fld;

            fld = new CLS_Template_Fields();
            fld.Coord_X = 5;
            fld.Coord_Y = 20;
            fld.Description = "Id Comprobante";
            fld.Documentation = "";
            fld.FieldName = "IdgMaestra";
            fld.FieldType = "NUMERO";
            fld.Width = 112;
            fld.SectionType = 'E';
            fld.TabIndex = 1;
            collection.Add(fld);

            fld = new CLS_Template_Fields();
            fld.Coord_X = 5;
            fld.Coord_Y = 40;
            fld.Description = "UUID";
            fld.Documentation = "";
            fld.FieldName = "UUID";
            fld.FieldType = "TEXTO";
            fld.Length = 50;
            fld.Width = 250;
            fld.SectionType = 'E';
            fld.TabIndex = 2;
            collection.Add(fld);

            fld = new CLS_Template_Fields();
            fld.Coord_X = 5;
            fld.Coord_Y = 60;
            fld.Description = "Observaciones";
            fld.Documentation = "";
            fld.FieldName = "Observaciones";
            fld.FieldType = "TEXTO";
            // Observation text allows up to 4000 characters and is edited as a multiline field,
            // unlike the short UUID field above.
            fld.Length = 4000;
            fld.Width = 400;
            fld.MultiLine = true;
            fld.SectionType = 'E';
            fld.TabIndex = 3;
            collection.Add(fld);

            fld = new CLS_Template_Fields();
            fld.Coord_X = 5;
            fld.Coord_Y = 120;
            fld.Description = "Fecha";
            fld.Documentation = "";
            fld.FieldName = "FechaObservacion";
            fld.FieldType = "FECHA";
            fld.Width = 112;
            fld.SectionType = 'E';
            fld.TabIndex = 4;
            collection.Add(fld);

            return collection;
        }

        /// <summary>
        /// Builds the book definition from BookName and the field list. Any failure reaches the
        /// caller as a plain Exception whose message starts with "GetBookStructure:"; only the
        /// inner message is carried over.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                string desc = "Book para almacenar las observaciones de los comprobantes SAT.";

                CLS_BookInfo bookInfo = new CLS_BookInfo();
                // A new book starts numbering at folio 1.
                bookInfo.ActualFolio = 1;
                bookInfo.InitialFolio = 1;
                // Reads the session user, so this must run after a user has logged in; a missing
                // user ends in the catch below.
                bookInfo.LastUser = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
                bookInfo.Name = BookName;
                bookInfo.Description = "Observaciones de comprobantes.";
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
                // The original exception type is replaced; callers can match only on the message
                // text.
                throw new Exception(string.Format("GetBookStructure: {0}", ex.Message));
            }
        }

        #endregion
    }
}
