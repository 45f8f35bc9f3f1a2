using System;
using System.Collections.Generic;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Articulo69;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69
{
    /// <summary>
    /// Reglas de negocio del catálogo de estatus de investigación de los RFC de los artículos 69 y 69-B.
    /// </summary>
    public class CLS_EstatusInvestigacionBAL
    {
        #region "Variables & Constantes"

        public const string TemplateVersion = "4.2.0.1";

        private CLS_EstatusInvestigacionDAL _EstatusInvestigacionDAO = new CLS_EstatusInvestigacionDAL();

        /// <summary>
        /// Estatus que se instalan por omisión: estatus y descripción.
        /// </summary>
        private static readonly string[,] EstatusDefault = new string[,]
        {
            { "Sin Investigar", "El RFC no ha sido investigado." },
            { "En Investigación", "El RFC se encuentra en investigación." },
            { "Investigado", "La investigación del RFC ha concluido." }
        };

        #endregion

        #region "Constructores"

        public CLS_EstatusInvestigacionBAL()
        {
        }

        #endregion

        #region "Métodos"

        public string BookName
        {
            get { return CLS_EstatusInvestigacionDAL.BookName; }
        }

        /// <summary>
        /// Agrega al libro los estatus por omisión que aún no existen.
        /// </summary>
        public void InstallDefaultValues()
        {
            try
            {
                List<CLS_EstatusInvestigacionInfo> existentes = _EstatusInvestigacionDAO.GetEntityObjects();

                for (int i = 0; i < EstatusDefault.GetLength(0); i++)
                {
                    string estatus = EstatusDefault[i, 0];
                    if (existentes.Exists(x => string.Compare((x.Estatus ?? string.Empty).Trim(), estatus, true) == 0))
                        continue;

                    CLS_EstatusInvestigacionInfo info = new CLS_EstatusInvestigacionInfo();
                    info.Estatus = estatus;
                    info.Descripcion = EstatusDefault[i, 1];
                    info.Id = _EstatusInvestigacionDAO.Insert(info);
                    existentes.Add(info);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("InstallDefaultValues: {0}", ex.Message));
            }
        }

        public CoreFoundation.eBook.BusinessLayer.CLS_Template_Field_Collection GetFieldCollectionStructure()
        {
            CoreFoundation.eBook.BusinessLayer.CLS_Template_Field_Collection fields = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Field_Collection();
            CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields field;

            field = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 20;
            field.Description = "Estatus";
            field.Documentation = "";
            field.FieldName = CLS_EstatusInvestigacionInfo.FielNames.Estatus;
            field.FieldType = "TEXTO";
            field.Length = 150;
            field.Width = 112;
            field.SectionType = 'E';
            field.TabIndex = 1;
            fields.Add(field);

            field = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 40;
            field.Description = "Descripcion";
            field.Documentation = "";
            field.FieldName = CLS_EstatusInvestigacionInfo.FielNames.Descripcion;
            field.FieldType = "TEXTO";
            field.Length = 1000;
            field.Width = 300;
            field.SectionType = 'E';
            field.TabIndex = 2;
            fields.Add(field);

            return fields;
        }

        public CoreFoundation.eBook.BusinessLayer.CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            string sBookDescription = "Book para almacenar los estatus de investigación de los RFC del Articulo 69 Auditanet.";

            CoreFoundation.eBook.EntityObjects.CLS_BookInfo book = new CoreFoundation.eBook.EntityObjects.CLS_BookInfo();
            book.ActualFolio = 1;
            book.InitialFolio = 1;
            book.LastUser = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
            book.Name = BookName;
            book.Description = "Tabla para almacenar los estatus de investigación.";
            book.HeaderTableName = BookName;
            book.Status = CoreFoundation.eBook.EntityObjects.CLS_BookInfo.eStatus.Available;

            CoreFoundation.eBook.BusinessLayer.CLS_Template template = new CoreFoundation.eBook.BusinessLayer.CLS_Template();
            template.Description = BookName;
            template.Version = TemplateVersion;
            template.Fields = GetFieldCollectionStructure();

            return new CoreFoundation.eBook.BusinessLayer.CLS_BookStructure(AssemblyName, book, sBookDescription, template);
        }

        #endregion
    }
}
