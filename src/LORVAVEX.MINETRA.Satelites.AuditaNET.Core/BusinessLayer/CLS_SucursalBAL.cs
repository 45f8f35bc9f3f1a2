/*
 * Defines the layout of the branch book and lists registered branches through the data layer.
 * GetSucursales creates a new CLS_SucursalDAL on each call and returns its list unchanged.
 * GetSucursalesBookStructure builds a CLS_BookInfo named after BookName (default "Aud_Sucursales")
 * and a header-only set of fourteen address and contact fields, then wraps them in a CLS_Template
 * stamped with TemplateVersion. The RFC field takes its help id from CLS_CompaniaBAL, which ties
 * this layout to the company book. The method reads the global current user's login, and any
 * failure while building is rewrapped with the method name.
 */
using System;
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Clase de CLS_SucursalBAL
    /// </summary>
    public class CLS_SucursalBAL
    {
		#region Properties

		/// <summary>
		/// Nombre del Book predeterminado para las sucursales
		/// </summary>
		public string BookName { get; set; }

		/// <summary>
		/// ConnectionString
		/// </summary>
		public string ConnectionString { get; set; }
		#endregion
		#region Atributos

		/// <summary>
		/// Same version text the series book uses; as a public const it is embedded into
		/// referencing assemblies when they compile.
		/// </summary>
		public const string TemplateVersion = "4.4.5.1";
		/// <summary>
		/// Atributo privado CLS_SucursalDAL      
		/// </summary>
		private LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.CLS_SucursalDAL m_SucursalDAL;
        /// <summary>
        /// Atributo privado de SucursalDAL  
        /// </summary>
        private LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.CLS_SucursalDAL SucursalDAL;
        #endregion
        #region Constructores
        /// <summary>
        /// CLS_SucursalBAL
        /// </summary>
        public CLS_SucursalBAL()
        {
			// Creates the data-layer instance held in the field and sets the default book name,
			// which callers may overwrite through the property before building the structure.
			SucursalDAL = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.CLS_SucursalDAL();
			BookName = "Aud_Sucursales";
		}
        #endregion
        #region Métodos
        /// <summary>
        /// Metodo para obtener las sucursales registradas
        /// </summary>
        /// <returns></returns>
        public List<LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.CLS_SucursalInfo> GetSucursales()
        {
            // A fresh data-layer object is built on each call, so calls share no data-layer state
            // through this class.
            LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.CLS_SucursalDAL dal = new LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.CLS_SucursalDAL();
            return dal.GetSucursales();
        }
		#region Book Structure


		/// <summary>
		/// Returns a new structure on each call, tagged with the caller's assembly name.
		/// </summary>
		public LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_BookStructure GetSucursalesBookStructure(string _AssemblyName)
		{
			try
			{						
				// Descriptive text passed as the third argument of the CLS_BookStructure
				// constructor.
				String _Info = "Book para almacenar los datos de la compania.";
                LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_BookInfo BookInfo = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_BookInfo();
				
				// A new book starts with both its initial and current folio at 1.
				BookInfo.ActualFolio = 1;
				BookInfo.InitialFolio = 1;
				// Records the login of the global current user; any exception raised while reading
				// it is caught and rewrapped below.
				BookInfo.LastUser = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
				BookInfo.Name = BookName;
				BookInfo.Description = "Sucursales";
				// The header table name follows the book name, so a renamed book also gets a
				// renamed table.
				BookInfo.HeaderTableName = BookName;
				// IsForModule is not set here, so it keeps whatever value CLS_BookInfo gives it.
				BookInfo.Status = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_BookInfo.eStatus.Nueva;

				LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Field_Collection FieldsCollection = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Field_Collection();

				// This company object is used only to obtain the help id for the RFC field.
				LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL Compania  = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL();

                LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				// All fourteen fields sit at X 0 in the header section, with Y rising by 20 from
				// 20 to 280 and tab indexes rising from 5 to 75.
				Campo.Coord_X = 0;
				Campo.Coord_Y = 20;
				Campo.Description = "RFC";
				Campo.Documentation = "Rfc de la compania";
				Campo.FieldName = "RFC";
				Campo.FieldType = "TEXTO";
				Campo.isMandatory = true;
				Campo.Length = 20;
				Campo.Letter = "";
				Campo.Read_Only = false;
				Campo.SectionType = 'E';
				Campo.TabIndex = 5;
				Campo.Width = 112;
				// The help id comes from the company book, so the RFC field offers help drawn from
				// company data; a failure in this call ends the build through the catch below.
				Campo.HelpId = Compania.GetHelpCompany();
				FieldsCollection.Add(Campo);

				Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				// Nombre is the only field in this layout that sets BaseField.
				Campo.BaseField = 1; //Crea Identidad
				Campo.Coord_X = 0;
				Campo.Coord_Y = 40;
				Campo.Description = "Nombre";
				Campo.Documentation = "Nombre de la sucursal";
				Campo.FieldName = "Nombre";
				Campo.FieldType = "TEXTO";
				Campo.isMandatory = true;
				Campo.Length = 100;
				Campo.Letter = "";
				Campo.Read_Only = false;
				Campo.SectionType = 'E';
				Campo.TabIndex = 10;
				Campo.Width = 150;
				FieldsCollection.Add(Campo);

				Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				Campo.Coord_X = 0;
				Campo.Coord_Y = 60;
				Campo.Description = "Calle";
				Campo.Documentation = "Calle";
				Campo.FieldName = "Calle";
				Campo.FieldType = "TEXTO";
				Campo.isMandatory = true;
				Campo.Length = 80;
				Campo.Letter = "";
				Campo.Read_Only = false;
				Campo.SectionType = 'E';
				Campo.TabIndex = 20;
				Campo.Width = 400;
				FieldsCollection.Add(Campo);

				Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				Campo.Coord_X = 0;
				Campo.Coord_Y = 80;
				Campo.Description = "No. Exterior";
				Campo.Documentation = "Numero Exterior";
				Campo.FieldName = "NoExterior";
				Campo.FieldType = "TEXTO";
				Campo.isMandatory = true;
				Campo.Length = 30;
				Campo.Letter = "";
				Campo.Read_Only = false;
				Campo.SectionType = 'E';
				Campo.TabIndex = 25;
				Campo.Width = 112;
				FieldsCollection.Add(Campo);

				Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				Campo.Coord_X = 0;
				Campo.Coord_Y = 100;
				Campo.Description = "No. Interior";
				Campo.Documentation = "Numero interior de la compañía. Ejemplo, cuando la dirección requiere indicar el piso del inmueble. Al menos debe llevar 0.";
				Campo.FieldName = "NoInterior";
				Campo.FieldType = "TEXTO";
				// Optional field; only its documentation text asks for at least "0".
				Campo.isMandatory = false;
				Campo.Length = 30;
				Campo.Letter = "";
				Campo.Read_Only = false;
				Campo.SectionType = 'E';
				Campo.TabIndex = 30;
				Campo.Width = 112;
				FieldsCollection.Add(Campo);


				Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				Campo.Coord_X = 0;
				Campo.Coord_Y = 120;
				Campo.Description = "Referencia";
				Campo.Documentation = "Referencia para localizar más facilmente la ubicación de la sucursal. Ejemplo cuando se ubica en la esquina o enfrente de algún negocio. Debe de llevar al menos un .";
				Campo.FieldName = "Referencia";
				Campo.FieldType = "TEXTO";
				// Five fields are optional: NoInterior, Referencia, Localidad, Telefono and
				// LugarExpedicion. All the others are mandatory.
				Campo.isMandatory = false;
				Campo.Length = 60;
				Campo.Letter = "";
				Campo.Read_Only = false;
				Campo.SectionType = 'E';
				Campo.TabIndex = 35;
				Campo.Width = 400;
				FieldsCollection.Add(Campo);

				Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				Campo.Coord_X = 0;
				Campo.Coord_Y = 140;
				Campo.Description = "Colonia";
				Campo.Documentation = "Colonia";
				Campo.FieldName = "Colonia";
				Campo.FieldType = "TEXTO";
				Campo.isMandatory = true;
				Campo.Length = 80;
				Campo.Letter = "";
				Campo.Read_Only = false;
				Campo.SectionType = 'E';
				Campo.TabIndex = 40;
				Campo.Width = 200;
				FieldsCollection.Add(Campo);

				Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				Campo.Coord_X = 0;
				Campo.Coord_Y = 160;
				Campo.Description = "Localidad";
				Campo.Documentation = "Localidad donde se ubica la sucursal.";
				Campo.FieldName = "Localidad";
				Campo.FieldType = "TEXTO";
				Campo.isMandatory = false;
				Campo.Length = 60;
				Campo.Letter = "";
				Campo.Read_Only = false;
				Campo.SectionType = 'E';
				Campo.TabIndex = 45;
				Campo.Width = 200;
				FieldsCollection.Add(Campo);

				Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				Campo.Coord_X = 0;
				Campo.Coord_Y = 180;
				Campo.Description = "Municipio";
				Campo.Documentation = "Municipio";
				Campo.FieldName = "Municipio";
				Campo.FieldType = "TEXTO";
				Campo.isMandatory = true;
				Campo.Length = 60;
				Campo.Letter = "";
				Campo.Read_Only = false;
				Campo.SectionType = 'E';
				Campo.TabIndex = 50;
				Campo.Width = 200;
				FieldsCollection.Add(Campo);

				Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				Campo.Coord_X = 0;
				Campo.Coord_Y = 200;
				Campo.Description = "Estado";
				Campo.Documentation = "Estado";
				Campo.FieldName = "Estado";
				Campo.FieldType = "TEXTO";
				Campo.isMandatory = true;
				Campo.Length = 60;
				Campo.Letter = "";
				Campo.Read_Only = false;
				Campo.SectionType = 'E';
				Campo.TabIndex = 55;
				Campo.Width = 200;
				FieldsCollection.Add(Campo);

				Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				Campo.Coord_X = 0;
				Campo.Coord_Y = 220;
				Campo.Description = "Pais";
				Campo.Documentation = "Pais";
				Campo.FieldName = "Pais";
				Campo.FieldType = "TEXTO";
				Campo.isMandatory = true;
				Campo.Length = 60;
				Campo.Letter = "";
				Campo.Read_Only = false;
				Campo.SectionType = 'E';
				Campo.TabIndex = 60;
				Campo.Width = 200;
				FieldsCollection.Add(Campo);

				Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				Campo.Coord_X = 0;
				Campo.Coord_Y = 240;
				Campo.Description = "Codigo Postal";
				Campo.Documentation = "Codigo Postal";
				Campo.FieldName = "CodigoPostal";
				Campo.FieldType = "TEXTO";
				Campo.isMandatory = true;
				// CodigoPostal is stored as text limited to 10 characters, not as a number.
				Campo.Length = 10;
				Campo.Letter = "";
				Campo.Read_Only = false;
				Campo.SectionType = 'E';
				Campo.TabIndex = 65;
				Campo.Width = 112;
				FieldsCollection.Add(Campo);

				Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				Campo.Coord_X = 0;
				Campo.Coord_Y = 260;
				Campo.Description = "Telefono";
				Campo.Documentation = "Telefono";
				Campo.FieldName = "Telefono";
				Campo.FieldType = "TEXTO";
				Campo.isMandatory = false;
				Campo.Length = 20;
				Campo.Letter = "";
				Campo.Read_Only = false;
				Campo.SectionType = 'E';
				Campo.TabIndex = 70;
				Campo.Width = 112;
				FieldsCollection.Add(Campo);

                Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
                Campo.Coord_X = 0;
                Campo.Coord_Y = 280;
                Campo.Description = "Lugar de Expedición";
                Campo.Documentation = "Lugar de Expedición";
                Campo.FieldName = "LugarExpedicion";
                Campo.FieldType = "TEXTO";
                Campo.isMandatory = false;
                // LugarExpedicion allows the longest text in this layout, 1000 characters, shown
                // 350 wide.
                Campo.Length = 1000;
                Campo.Letter = "";
                Campo.Read_Only = false;
                Campo.SectionType = 'E';
                Campo.TabIndex = 75;
                Campo.Width = 350;
                FieldsCollection.Add(Campo);

                LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template Template = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template();
				// The template shares its description with the book name.
				Template.Description = BookInfo.Name;
				Template.Fields = FieldsCollection;
				Template.Version = TemplateVersion;
                return new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_BookStructure(_AssemblyName, BookInfo, _Info, Template);
			}
			catch (Exception ex)
			{
				// Any failure is logged to the console and rethrown as a plain Exception whose
				// message is the method name followed by the original message.
				String _Message = "GetSucursalesBookStructure: " + ex.Message;
				Console.WriteLine(_Message);
				throw new Exception(_Message);				
			}
		}
		#endregion
		#endregion
	}
}
