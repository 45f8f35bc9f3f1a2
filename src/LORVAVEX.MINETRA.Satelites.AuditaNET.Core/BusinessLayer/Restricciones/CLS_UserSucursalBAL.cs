using System;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Restricciones;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Restricciones
{
    /// <summary>
    /// Book de restricciones: sucursales (Aud_Sucursales) asignadas a cada usuario.
    /// </summary>
    public class CLS_UserSucursalBAL
    {
        #region Properties

        /// <summary>
        /// Nombre del Book de las sucursales por usuario
        /// </summary>
        public string BookName { get; set; }

        #endregion
        #region Atributos

        public const string TemplateVersion = "4.4.5.1";

        #endregion
        #region Constructores

        /// <summary>
        /// BookName can be reassigned after construction. GetBookStructure reads the current value
        /// for the book name, header table name and template description.
        /// </summary>
        public CLS_UserSucursalBAL()
        {
            BookName = "Aud_UserSucursales";
        }

        #endregion
        #region Book Structure

        public LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_BookStructure GetBookStructure(string _AssemblyName)
        {
            try
            {
                String _Info = "Book para almacenar las sucursales asignadas a cada usuario.";
                LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_BookInfo BookInfo = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_BookInfo();

                BookInfo.ActualFolio = 1;
                BookInfo.InitialFolio = 1;
                BookInfo.LastUser = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
                BookInfo.Name = BookName;
                BookInfo.Description = "Sucursales por Usuario";
                BookInfo.HeaderTableName = BookName;
                // This book starts with status Nueva, while the Paper catalog books start as
                // ACTIVO.
                BookInfo.Status = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_BookInfo.eStatus.Nueva;

                LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Field_Collection FieldsCollection = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Field_Collection();

                LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
                Campo.Coord_X = 5;
                // Rows start at Coord_Y 5 and step by 20, so Sucursal sits at 25.
                Campo.Coord_Y = 5;
                Campo.Description = "Usuario";
                Campo.Documentation = "Usuario al que se asigna la sucursal";
                Campo.FieldName = CLS_UserSucursalInfo.FieldName.Usuario;
                Campo.FieldType = "TEXTO";
                Campo.isMandatory = true;
                Campo.Length = 50;
                Campo.Letter = "";
                Campo.Read_Only = false;
                Campo.SectionType = 'E';
                Campo.TabIndex = 0;
                Campo.Width = 112;
                FieldsCollection.Add(Campo);

                Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
                Campo.Coord_X = 5;
                Campo.Coord_Y = 25;
                Campo.Description = "Sucursal";
                Campo.Documentation = "Sucursal que puede usar el usuario";
                Campo.FieldName = CLS_UserSucursalInfo.FieldName.Sucursal;
                Campo.FieldType = "TEXTO";
                Campo.isMandatory = true;
                // A sucursal holds up to 100 characters, ten times the limit for a serie in the
                // matching series book.
                Campo.Length = 100;
                Campo.Letter = "";
                Campo.Read_Only = false;
                Campo.SectionType = 'E';
                // TabIndex goes from 0 to 5 with no values in between. Sucursal still follows
                // Usuario.
                Campo.TabIndex = 5;
                Campo.Width = 112;
                FieldsCollection.Add(Campo);

                LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template Template = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template();
                Template.Description = BookInfo.Name;
                Template.Fields = FieldsCollection;
                Template.Version = TemplateVersion;
                return new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_BookStructure(_AssemblyName, BookInfo, _Info, Template);
            }
            catch (Exception ex)
            {
                // Errors are prefixed with the method name, written to the console, and rethrown
                // as a plain Exception that carries only the message.
                String _Message = "GetBookStructure: " + ex.Message;
                Console.WriteLine(_Message);
                throw new Exception(_Message);
            }
        }

        #endregion
    }
}
