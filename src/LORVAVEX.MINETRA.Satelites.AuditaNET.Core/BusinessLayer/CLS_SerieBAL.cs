/*
 * Defines the layout of the book that stores series and folio data, and passes requests for the
 * list of series straight to the data layer. The constructor creates the data-layer object and
 * sets the default book name "Aud_Series". GetSeriesBookStructure reads that name for the book
 * name, the header table name and the template description, so a different name must be assigned
 * before that call. The method fills a CLS_BookInfo and a field collection, wraps the fields in a
 * CLS_Template stamped with TemplateVersion, and returns all of it as a CLS_BookStructure tagged
 * with the caller's assembly name.
 */
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using System;
using System.Collections.Generic;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
	/// <summary>
	/// Business-layer class for series: one data-layer call and one builder for a fixed book
	/// layout.
	/// </summary>
	public class CLS_SerieBAL
    {

		#region Properties

		/// <summary>
		/// Nombre del Book predeterminado para las series
		/// </summary>
		public string BookName { get; set; }


		/// <summary>
		/// ConnectionString
		/// </summary>
		public string ConnectionString { get; set; }

		#endregion
		#region Atributos

		/// <summary>
		/// Created once in the constructor and reused by every GetSeries call on this instance.
		/// </summary>
		private LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.CLS_SerieDAL m_SerieDAl;

		private const string LorvavexRequestFoliosMail = "request@folios.example";

		/// <summary>
		/// Version stamped on the returned template; because it is a public const, other assemblies
		/// embed this value when they compile and must be rebuilt to see a change.
		/// </summary>
		public const string TemplateVersion = "4.4.5.1";

		#endregion

		#region Constructores
		public CLS_SerieBAL()
		{
			m_SerieDAl = new CLS_SerieDAL();
			// Default book name; callers may overwrite it through the property before building the
			// book structure.
			BookName = "Aud_Series";
		}

		
		#endregion

		#region Métodos



		#region Metodos Series
		/// <summary>
		/// Returns the data layer's list as is, with no filtering, sorting or caching in this
		/// class.
		/// </summary>
		public List<CLS_SerieInfo> GetSeries()
		{
			return m_SerieDAl.GetSeries();
		}
		#endregion

		#region Book Structure

		/// <summary>
		/// Builds a new structure on each call; _AssemblyName is passed unchanged as the first
		/// argument of the CLS_BookStructure constructor.
		/// </summary>
		public LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_BookStructure GetSeriesBookStructure(string _AssemblyName)
		{
			try
			{
				// Descriptive text passed as the third argument of the CLS_BookStructure
				// constructor.
				String _Info = "Book para almacenar los datos de las series y los folios.";
                LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_BookInfo BookInfo = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_BookInfo();

				// A new book starts with both its initial and current folio at 1.
				BookInfo.ActualFolio = 1;
				BookInfo.InitialFolio = 1;
				// Records the login of the global current user; any exception raised while reading
				// it is caught and rewrapped below.
				BookInfo.LastUser = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
				BookInfo.Name = BookName;
				BookInfo.Description = "Series/Folios";
				// The header table takes the same name as the book, so changing BookName changes
				// both.
				BookInfo.HeaderTableName = BookName;
				// The book is marked as new.
				BookInfo.Status = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_BookInfo.eStatus.Nueva;
                // Flags this book as belonging to a module.
                BookInfo.IsForModule = true;

				LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Field_Collection FieldsCollection = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Field_Collection();

                LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				// Header fields (SectionType 'E') are stacked in one column at X 5, with Y rising
				// by 20 per field: 5, 25, 45, up to 165 for the ninth.
				Campo.Coord_X = 5;
				Campo.Coord_Y = 5;
				Campo.Description = "RFC";
				Campo.Documentation = "RFC usado para esta serie";
				Campo.FieldName = "RFC";
				Campo.FieldType = "TEXTO";
				Campo.isMandatory = true;
				// Only text fields and OperationType set Length; the other numeric and SINO fields
				// keep the class's default.
				Campo.Length = 20;
				Campo.Letter = "";
				Campo.Read_Only = false;
				Campo.SectionType = 'E';
				Campo.TabIndex = 0;
				Campo.Width = 112;
				FieldsCollection.Add(Campo);

				Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				Campo.Coord_X = 5;
				Campo.Coord_Y = 25;
				Campo.Description = "Tipo Operacion:";
				Campo.Documentation = "Tipo de operacion de la serie";
				Campo.FieldName = "OperationType";
				Campo.FieldType = "NUMERO";
				Campo.isMandatory = true;
				Campo.Length = 20;
				// Letter values run from A to H across the numeric and SINO fields; text fields
				// set an empty string or leave Letter unset.
				Campo.Letter = "A";
				Campo.Read_Only = false;
				Campo.SectionType = 'E';
				Campo.TabIndex = 5;
				Campo.Width = 112;
				FieldsCollection.Add(Campo);

				Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				Campo.Coord_X = 5;
				Campo.Coord_Y = 45;
				Campo.Description = "Serie";
				Campo.Documentation = "Serie";
				Campo.FieldName = "Series";
				Campo.FieldType = "TEXTO";
				Campo.isMandatory = true;
				Campo.Length = 10;
				Campo.Letter = "";
				Campo.Read_Only = false;
				Campo.SectionType = 'E';
				Campo.TabIndex = 10;
				Campo.Width = 112;
				FieldsCollection.Add(Campo);

				Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				Campo.Coord_X = 5;
				Campo.Coord_Y = 65;
				Campo.Description = "Sig. Folio";
				Campo.Documentation = "Siguente Folio a utilizar";
				Campo.FieldName = "NextFolio";
				Campo.FieldType = "NUMERO";
				Campo.isMandatory = true;
				Campo.Letter = "B";
				Campo.Read_Only = false;
				Campo.SectionType = 'E';
				Campo.TabIndex = 15;
				Campo.Width = 112;
				FieldsCollection.Add(Campo);

				Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				Campo.Coord_X = 5;
				Campo.Coord_Y = 85;
				Campo.Description = "Activo";
				Campo.Documentation = "Indica si la serie esta activa";
				Campo.FieldName = "Active";
				// Active is a SINO field, a yes/no value according to its documentation.
				Campo.FieldType = "SINO";
				Campo.isMandatory = true;
				Campo.Letter = "C";
				Campo.Read_Only = false;
				Campo.SectionType = 'E';
				Campo.TabIndex = 20;
				Campo.Width = 112;
				FieldsCollection.Add(Campo);

				Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				Campo.Coord_X = 5;
				Campo.Coord_Y = 105;
				Campo.Description = "BookId";
				Campo.Documentation = "Indica el numero de book asignado a la serie";
				Campo.FieldName = "BookId";
				Campo.FieldType = "NUMERO";
				Campo.isMandatory = true;
				Campo.Letter = "D";
				Campo.Read_Only = false;
				Campo.SectionType = 'E';
				Campo.TabIndex = 25;
				Campo.Width = 112;
				FieldsCollection.Add(Campo);

				Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				Campo.Coord_X = 5;
				Campo.Coord_Y = 125;
				Campo.Description = "Es para Retenciones";
				Campo.Documentation = "Indica si la serie será para retenciones";
				Campo.FieldName = "IsRetencion";
				Campo.FieldType = "SINO";
				Campo.isMandatory = true;
				Campo.Read_Only = false;
				Campo.SectionType = 'E';
				Campo.TabIndex = 29;
				Campo.Width = 112;
				FieldsCollection.Add(Campo);

				Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				Campo.Coord_X = 5;
				Campo.Coord_Y = 145;
				Campo.Description = "Timbra Factura?";
				Campo.Documentation = "Indica si la factura será sellada";
				Campo.FieldName = "TimbraFactura";
				Campo.FieldType = "TEXTO";
				Campo.isMandatory = true;
				Campo.Length = 10;
				Campo.Letter = "";
				Campo.Read_Only = false;
				Campo.SectionType = 'E';
				Campo.TabIndex = 30;
				Campo.Width = 112;
				FieldsCollection.Add(Campo);

				Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				Campo.Coord_X = 5;
				Campo.Coord_Y = 165;
				Campo.Description = "Omitir Factura?";
				Campo.Documentation = "Indica si la factura podra ser Omitida al generar factura";
				Campo.FieldName = "OmitirFactura";
				Campo.FieldType = "SINO";
				Campo.isMandatory = true;
				Campo.Length = 10;
				Campo.Letter = "";
				Campo.Read_Only = false;
				Campo.SectionType = 'E';
				Campo.TabIndex = 31;
				// OmitirFactura is the only field here with a default value, the text "0", and it
				// sets no Width.
				Campo.DefaultValue = Convert.ToString(0);
				FieldsCollection.Add(Campo);

				Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				// Detail fields (SectionType 'D') have their own coordinates starting at Y 85;
				// ApprovalNumber sits at X 20 on the same row as ApprovalYear at X 5.
				Campo.Coord_X = 20;
				Campo.Coord_Y = 85;
				Campo.Description = "Numero Aprovacion";
				Campo.Documentation = "Numero de aprovacion SAT";
				Campo.FieldName = "ApprovalNumber";
				Campo.FieldType = "NUMERO";
				Campo.isMandatory = true;
				Campo.Letter = "E";
				Campo.Read_Only = false;
				Campo.SectionType = 'D';
				Campo.TabIndex = 31;
				Campo.Width = 112;
				FieldsCollection.Add(Campo);

				Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				Campo.Coord_X = 5;
				Campo.Coord_Y = 85;
				Campo.Description = "Año Aprobacion";
				Campo.Documentation = "Año de aporbacion de la serie";
				Campo.FieldName = "ApprovalYear";
				Campo.FieldType = "NUMERO";
				Campo.isMandatory = true;
				Campo.Letter = "F";
				Campo.Read_Only = false;
				Campo.SectionType = 'D';
				Campo.TabIndex = 32;
				Campo.Width = 112;
				FieldsCollection.Add(Campo);

				Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				// FirstFolio and LastFolio are plain numeric fields; nothing in this method checks
				// how they relate to each other.
				Campo.Coord_X = 5;
				Campo.Coord_Y = 105;
				Campo.Description = "Folio Inicial";
				Campo.Documentation = "Indica el primer folio de la serie";
				Campo.FieldName = "FirstFolio";
				Campo.FieldType = "NUMERO";
				Campo.isMandatory = true;
				Campo.Letter = "G";
				Campo.Read_Only = false;
				Campo.SectionType = 'D';
				Campo.TabIndex = 35;
				Campo.Width = 112;
				FieldsCollection.Add(Campo);

				Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				Campo.Coord_X = 5;
				Campo.Coord_Y = 145;
				Campo.Description = "Folio Final";
				Campo.Documentation = "Indica el ultimo folio de la serie";
				Campo.FieldName = "LastFolio";
				Campo.FieldType = "NUMERO";
				Campo.isMandatory = true;
				Campo.Letter = "H";
				Campo.Read_Only = false;
				Campo.SectionType = 'D';
				Campo.TabIndex = 40;
				Campo.Width = 112;
				FieldsCollection.Add(Campo);

				Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				Campo.Coord_X = 5;
				Campo.Coord_Y = 165;
				Campo.Description = "Serial Key";
				Campo.Documentation = "Llave de activacion de la serie";
				Campo.FieldName = "SerialKey";
				Campo.FieldType = "TEXTO";
				Campo.isMandatory = true;
				// SerialKey and XmlFolios are the two widest fields, 400 wide, with lengths of 500
				// and 1000 characters.
				Campo.Length = 500;
				Campo.Letter = "";
				Campo.Read_Only = false;
				Campo.SectionType = 'D';
				Campo.TabIndex = 45;
				Campo.Width = 400;
				FieldsCollection.Add(Campo);

				Campo = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
				Campo.Coord_X = 5;
				Campo.Coord_Y = 185;
				Campo.Description = "Archivo Folios";
				Campo.Documentation = "Archivo de Activacion de Folios";
				Campo.FieldName = "XmlFolios";
				Campo.FieldType = "TEXTO";
				Campo.isMandatory = true;
				Campo.Length = 1000;
				Campo.Letter = "";
				Campo.Read_Only = false;
				Campo.SectionType = 'D';
				Campo.TabIndex = 50;
				Campo.Width = 400;
				FieldsCollection.Add(Campo);


				LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template Template = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_Template();
				// The template shares its description with the book name.
				Template.Description = BookInfo.Name;
				Template.Fields = FieldsCollection;

				// Every structure built here carries the same TemplateVersion constant.
				Template.Version = TemplateVersion;
                return new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_BookStructure(_AssemblyName, BookInfo, _Info, Template);
			}
			catch (Exception ex)
			{
				// Any failure while building is logged to the console and rethrown as a plain
				// Exception whose message is the method name followed by the original message.
				String _Message = "GetSeriesBookStructure: " + ex.Message;
				Console.WriteLine(_Message);
				throw new Exception(_Message);
			}
		}

		#endregion

		#endregion



	}
}
