using System;

using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Reglas de negocio del libro de configuración de las importaciones por procedimiento almacenado (SP).
    /// </summary>
    public class CLS_Conf_Import_SPBAL
    {
        #region Variables

        /// <summary>
        /// The book name also becomes the header table name in GetBookStructure, so renaming it
        /// points the book at a different table.
        /// </summary>
        public const string BookName = "Conf_Import_SP";
        /// <summary>
        /// This version is stamped on the template built in GetBookStructure; it is separate from
        /// the version used by the general configuration book.
        /// </summary>
        private string TemplateVersion = "4.4.0.1";

        #endregion

        #region Estructura del libro

        /// <summary>
        /// Campos del libro: el procedimiento almacenado que entrega los datos a importar, su descripción y si está activo.
        /// </summary>
        public CLS_Template_Field_Collection GetFieldCollectionStructure()
        {
            // Fields sit in one column at X = 5, each 20 units below the previous one, with tab
            // order 1, 2 and 3.
            CLS_Template_Field_Collection collection = new CLS_Template_Field_Collection();
            CLS_Template_Fields fld;

            // This is the only mandatory field: a record cannot be saved without the name of the
            // stored procedure, which can be up to 250 characters.
            fld = new CLS_Template_Fields();
            fld.Coord_X = 5;
            fld.Coord_Y = 20;
            fld.Description = "Procedimiento almacenado";
            fld.Documentation = "";
            fld.FieldName = "NombreSP";
            fld.FieldType = "TEXTO";
            fld.isMandatory = true;
            fld.Length = 250;
            fld.Width = 250;
            fld.SectionType = 'E';
            fld.TabIndex = 1;
            collection.Add(fld);

            fld = new CLS_Template_Fields();
            fld.Coord_X = 5;
            fld.Coord_Y = 40;
            fld.Description = "Descripción";
            fld.Documentation = "";
            fld.FieldName = "Descripcion";
            fld.FieldType = "TEXTO";
            fld.Length = 500;
            fld.Width = 400;
            fld.SectionType = 'E';
            fld.TabIndex = 2;
            collection.Add(fld);

            // A SINO field stores a yes/no value, so a length of 2 is enough.
            fld = new CLS_Template_Fields();
            fld.Coord_X = 5;
            fld.Coord_Y = 60;
            fld.Description = "Activo";
            fld.Documentation = "";
            fld.FieldName = "Activo";
            fld.FieldType = "SINO";
            fld.Length = 2;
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
                string desc = "Book para almacenar la configuración de las importaciones por procedimiento almacenado.";

                CLS_BookInfo bookInfo = new CLS_BookInfo();
                bookInfo.ActualFolio = 1;
                bookInfo.InitialFolio = 1;
                // This reads the global logged-in user, so a user must be set before the book
                // structure is built.
                bookInfo.LastUser = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
                bookInfo.Name = BookName;
                bookInfo.Description = "Configuración de importación por SP.";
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
                // The rethrown exception carries only the original message, prefixed with the
                // method name; the original type and stack trace are not kept.
                throw new Exception(string.Format("GetBookStructure: {0}", ex.Message));
            }
        }

        #endregion
    }
}
