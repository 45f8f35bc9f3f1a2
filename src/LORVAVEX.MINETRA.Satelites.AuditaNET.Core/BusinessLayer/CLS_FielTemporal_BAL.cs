/*
 * Holds a single stored FIEL record and the book definition used to create its storage.
 * GetFIELInfo and Save go through one DAL instance created in the constructor. Save chooses update
 * or insert from the Id. GetBookStructure combines a book header named by BookName with a template
 * built by GetFieldCollectionStructure into one CLS_BookStructure.
 */
using System;

using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    public class CLS_FielTemporal_BAL
    {
        /// <summary>
        /// Created once in the constructor and shared by every read and save on this instance.
        /// </summary>
        private CLS_FielTemporal_DAL fielTemporalDAL;

        public string BookName { get; set; }
        public string ConnectionString { get; set; }
        /// <summary>
        /// Version stamped on the template that GetBookStructure builds.
        /// </summary>
        private string TemplateVersion = "4.4.0.5";

        /// <summary>
        /// BookName defaults to "Aud_FielTemporal" but is settable. It must be changed before
        /// GetBookStructure is called to affect the book and template names.
        /// </summary>
        public CLS_FielTemporal_BAL() 
        {
            fielTemporalDAL = new CLS_FielTemporal_DAL();
            BookName = "Aud_FielTemporal";
        }

        public CLS_FielTemporalInfo GetFIELInfo()
        {
            try
            {
                CLS_FielTemporalInfo Fiel_Info = fielTemporalDAL.GetFIEL();

                // A record without a positive Id is treated as absent, so callers get null rather
                // than an empty object.
                if (Fiel_Info != null && Fiel_Info.Id > 0)
                    return Fiel_Info;

                return null;
            }
            catch (Exception e)
            {
                // Errors are rethrown as a plain Exception carrying only the original message.
                throw new Exception(e.Message);
            }
        }

        public int Save(CLS_FielTemporalInfo FielInfo)
        {
            try
            {
                if (FielInfo != null)
                {
                    // A positive Id updates the existing row, and any other Id inserts. The DAL's
                    // result is returned as is.
                    if (FielInfo.Id > 0)
                        return fielTemporalDAL.Update(FielInfo);
                    else
                        return fielTemporalDAL.Insert(FielInfo);
                }
            }
            catch (Exception e)
            {
                throw new Exception(e.Message);
            }

            // Reached only for a null FielInfo, which returns 0 without touching storage.
            return 0;
        }

        /// <summary>
        /// Builds the four mandatory template fields: certificate file, key file, RFC and private
        /// key. They are stacked at X 5, with Y rising by 20 from 45 to 105, and TabIndex rising by
        /// 4 from 12 to 24.
        /// </summary>
        public CLS_Template_Field_Collection GetFieldCollectionStructure()
        {
            #region Source Book
            CLS_Template_Field_Collection collection = new CLS_Template_Field_Collection();
            CLS_Template_Fields fld;
            
            fld = new CLS_Template_Fields();
            fld.Coord_X = 5;
            fld.Coord_Y = 45;
            fld.Description = "Archivo .cer";
            fld.Documentation = "";
            fld.FieldName = "RutaCertificado";
            fld.FieldType = "ARCHIVO";
            fld.isMandatory = true;
            fld.Length = 4000;
            fld.Width = 400;
            fld.SectionType = 'E';
            fld.TabIndex = 12;
            collection.Add(fld);

            fld = new CLS_Template_Fields();
            fld.Coord_X = 5;
            fld.Coord_Y = 65;
            fld.Description = "Archivo .Key:";
            fld.Documentation = "";
            fld.FieldName = "RutaKey";
            fld.FieldType = "ARCHIVO";
            fld.isMandatory = true;
            fld.Length = 4000;
            fld.Width = 400;
            fld.SectionType = 'E';
            fld.TabIndex = 16;
            collection.Add(fld);

            fld = new CLS_Template_Fields();
            fld.Coord_X = 5;
            fld.Coord_Y = 85;
            fld.Description = "RFC: ";
            fld.Documentation = "";
            fld.FieldName = "RFC";
            fld.FieldType = "TEXTO";
            fld.isMandatory = true;
            fld.Length = 250;
            fld.SectionType = 'E';
            fld.TabIndex = 20;
            collection.Add(fld);

            fld = new CLS_Template_Fields();
            fld.Coord_X = 5;
            fld.Coord_Y = 105;
            fld.Description = "Clave Privada:";
            fld.Documentation = "";
            fld.FieldName = "ClavePrivada";
            fld.FieldType = "CLAVE";
            fld.isMandatory = true;
            fld.Length = 250;
            fld.SectionType = 'E';
            fld.TabIndex = 24;
            // Only the private key field is marked as a password.
            fld.isPassword = true;
            collection.Add(fld);
            #endregion

            return collection;
        }


        /// <summary>
        /// Assembles the book header, which starts both folios at 1 and records the current user's
        /// login, together with the template. The book name, header table name and template
        /// description all take BookName.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            string desc = "Book para almacenar la información de la FIEL.";

            CLS_BookInfo bookInfo;

            #region GENERAL

            bookInfo = new CLS_BookInfo();

            bookInfo.ActualFolio = 1;
            bookInfo.InitialFolio = 1;
            bookInfo.LastUser = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
            bookInfo.Name = BookName;
            bookInfo.Description = "FIEL Temporal.";
            bookInfo.HeaderTableName = BookName;
            bookInfo.Status = CLS_BookInfo.eStatus.Activo;
            #endregion

            CLS_Template Template = new CLS_Template();
            Template.Description = BookName;
            Template.Version = TemplateVersion;
            Template.Fields = GetFieldCollectionStructure();

            return new CLS_BookStructure(AssemblyName, bookInfo, desc, Template);
        }
    }
}
