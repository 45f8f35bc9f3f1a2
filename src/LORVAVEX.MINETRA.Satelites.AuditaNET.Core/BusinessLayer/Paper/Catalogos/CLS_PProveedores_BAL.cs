/*
 * Exposes supplier catalogue operations to higher layers and describes the import book used to
 * load supplier records. Almost every data method forwards to one shared data-access instance.
 * Each `try` block that catches an error rethrows it as a new plain `Exception` that carries only
 * the message. Because the connection string lives on that shared instance, setting it here
 * affects every later call through this object. `GetBookStructure` builds the book metadata and a
 * template, filling the template's fields from `GetFieldCollectionStructure`.
 */
using System;
using LORVAVEX.MINETRA.CoreFoundation;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper.Catalogos;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper.Catalogos;
using System.Data;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper.Catalogos
{
  public class CLS_PProveedores_BAL
  {
    #region Constantes
    /// <summary>
    /// Used as the book name, the header table name and the template description, so all three
    /// always match.
    /// </summary>
    public const string BookName = "PProveedor";
    /// <summary>
    /// Stamped onto the template built in `GetBookStructure`.
    /// </summary>
    public const string TemplateVersion = "4.2.1.8";
    #endregion
    #region Variables Privadas
    /// <summary>
    /// Created with the object and shared by every method, so each query, save and truncate runs
    /// against whatever connection string it currently holds.
    /// </summary>
    private CLS_PProveedores_DAL m_PProveedoreDAL = new CLS_PProveedores_DAL();
    #endregion

    #region MÈtodos PÂblicos

    public string ConnectionString
    {
      // Writes straight through to the data-access instance; this class keeps no copy of its own.
      set { m_PProveedoreDAL.ConnectionString = value; }
      get { return m_PProveedoreDAL.ConnectionString; }
    }

    /// <summary>
    /// Overload that builds the entity from a `DataRow` rather than by Id; any failure comes back
    /// as a plain `Exception` with the original message.
    /// </summary>
    public CLS_PProveedores_Info GetEntityObject(DataRow row)
    {
      try { return m_PProveedoreDAL.GetEntityObject(row); }
      catch (Exception ex) { throw new Exception(ex.Message); }
    }

    /// <summary>
    /// A null row returns 0 without touching the database. There is no `try` here, so exceptions
    /// from the data layer reach the caller unchanged.
    /// </summary>
    public int Insertar(System.Data.DataRow Dr)
    {
      if (Dr != null)
        return m_PProveedoreDAL.Insert(Dr);
      else
        return 0;
    }

    /// <summary>
    /// M√©todo que guarda un objeto en la base de datos
    /// </summary>
    /// <param name="PProveedoresInfo">Objeto de entidad de la tabla</param>
    public int Save(CLS_PProveedores_Info PProveedoresInfo)
    {
      try
      {
        if (PProveedoresInfo != null)
        {
          // A positive Id means an existing row, so Id 7 goes to `Update`. An Id of 0 or below
          // goes to `Insert`.
          if (PProveedoresInfo.Id > 0)
            return m_PProveedoreDAL.Update(PProveedoresInfo);
          else
            return m_PProveedoreDAL.Insert(PProveedoresInfo);
        }
      }
      catch (Exception ex)
      {
        // Only the message is copied into the new exception, so the caller sees neither the
        // original exception type nor its stack trace.
        throw new Exception(ex.Message);
      }

      // Reached only when the entity is null, and returns the same 0 that `Insertar` gives for a
      // null row.
      return 0;
    }

    /// <summary>
    /// Retorna el objeto de la CLS_PProveedores actual correspondiente al Id
    /// </summary>
    /// <param name="id">Identificador del rengl√≥n</param>
    /// <returns>objeto de la Entidad</returns>
    public CLS_PProveedores_Info GetEntityObject(int id)
    {
      try { return m_PProveedoreDAL.GetEntityObject(id); }
      catch (Exception ex) { throw new Exception(ex.Message); }
    }

    /// <summary>
    /// Hands the three values to the data layer and returns its integer as is; this layer does not
    /// interpret the result.
    /// </summary>
    public int ValidarProveedor(string RFC, string NombreProveedor, string NumeroProveedor)
    {
        try { return m_PProveedoreDAL.ValidarProveedor(RFC, NombreProveedor,NumeroProveedor); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    /// <summary>
    /// MÈtodo que trunca el Book de la base de datos de la tabla CLS_PProveedores
    /// </summary>
    public void TruncateBook()
    {
      try 
      { 
        // Runs the book truncation in the data layer; any failure comes back as a plain
        // `Exception`.
        m_PProveedoreDAL.TruncateBook();
      }
      catch (Exception ex) { throw new Exception(ex.Message); }
    }

    /// <summary>
    /// ObtÈn un Listado de proveedores con base en parametrizacion
    /// </summary>
    public System.Data.DataTable ListaProveedores(string NumeroProveedor)
    {
        // The supplier number is passed through as the filter, with no check for null or empty
        // input at this layer.
        try { return m_PProveedoreDAL.ListaProveedores(NumeroProveedor); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }
    /// <summary>
    /// Metodo que regresa los parametro de la ayuda de Proveedores
    /// </summary>
    public System.Data.DataTable AyudaProveedores()
    {
        // Returns the data layer's table as is, with no filtering here.
        try { return m_PProveedoreDAL.AyudaProveedores(); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }
    public System.Data.DataTable GetProveedores()
    {
        // Returns the data layer's table unchanged.
        try { return m_PProveedoreDAL.GetProveedores(); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }
    public System.Data.DataTable GetProveedoresE()
    {
        // Returns the data layer's table unchanged.
        try { return m_PProveedoreDAL.GetProveedoresE(); }
        catch (Exception ex) { throw new Exception(ex.Message); }
    }

    #endregion
    #region MÈtodos del Book

    /// <summary>
    /// Builds the import template's 13 text fields. Every field has X at 5, width 112 and section
    /// 'E'. Y rises by 20 per field, so Y = 20 + 20 × TabIndex; for example, TipoRFC at TabIndex 12
    /// sits at 260. The order fields are added matches their tab order.
    /// </summary>
    public CoreFoundation.eBook.BusinessLayer.CLS_Template_Field_Collection GetFieldCollectionStructure()
    {
        CoreFoundation.eBook.BusinessLayer.CLS_Template_Field_Collection FieldCollection = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Field_Collection();
        // This first instance is replaced before it is ever used.
        CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields field = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();

        // A new instance is created before each field's values are set, so the shared variable
        // never refills an object already passed to `Add`.
        field = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
        field.Coord_X = 5;
        field.Coord_Y = 20;
        field.Description = "Vendor";
        field.Documentation = "";
        field.FieldName = "Vendor";
        field.FieldType = "TEXTO";
        // Length varies by field: 50 by default, 15 for PostalCode, 20 for the two tax numbers,
        // 100 for Telephone1 and Email, and 1 for TipoRFC.
        field.Length = 50;
        field.Width = 112;
        field.SectionType = 'E';
        field.TabIndex = 0;

        // Adding each field right after it is filled keeps the collection order the same as the
        // TabIndex sequence.
        FieldCollection.Add(field);

        field = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
        field.Coord_X = 5;
        field.Coord_Y = 40;
        field.Description = "Country";
        field.Documentation = "";
        field.FieldName = "Country";
        field.FieldType = "TEXTO";
        field.Length = 50;
        field.Width = 112;
        field.SectionType = 'E';
        field.TabIndex = 1;

        FieldCollection.Add(field);

        field = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
        field.Coord_X = 5;
        field.Coord_Y = 60;
        field.Description = "Name";
        field.Documentation = "";
        field.FieldName = "Name";
        field.FieldType = "TEXTO";
        field.Length = 50;
        field.Width = 112;
        field.SectionType = 'E';
        field.TabIndex = 2;

        FieldCollection.Add(field);

        field = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
        field.Coord_X = 5;
        field.Coord_Y = 80;
        field.Description = "Name2";
        field.Documentation = "";
        field.FieldName = "Name2";
        field.FieldType = "TEXTO";
        field.Length = 50;
        field.Width = 112;
        field.SectionType = 'E';
        field.TabIndex = 3;

        FieldCollection.Add(field);

        field = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
        field.Coord_X = 5;
        field.Coord_Y = 100;
        field.Description = "City";
        field.Documentation = "";
        field.FieldName = "City";
        field.FieldType = "TEXTO";
        field.Length = 50;
        field.Width = 112;
        field.SectionType = 'E';
        field.TabIndex = 4;

        FieldCollection.Add(field);

        field = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
        field.Coord_X = 5;
        field.Coord_Y = 120;
        field.Description = "PostalCode";
        field.Documentation = "";
        field.FieldName = "PostalCode";
        field.FieldType = "TEXTO";
        // The postal code takes a shorter length (15) than the default 50.
        field.Length = 15;
        field.Width = 112;
        field.SectionType = 'E';
        field.TabIndex = 5;

        FieldCollection.Add(field);

        field = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
        field.Coord_X = 5;
        field.Coord_Y = 140;
        field.Description = "Street";
        field.Documentation = "";
        field.FieldName = "Street";
        field.FieldType = "TEXTO";
        field.Length = 50;
        field.Width = 112;
        field.SectionType = 'E';
        field.TabIndex = 6;

        FieldCollection.Add(field);

        field = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
        field.Coord_X = 5;
        field.Coord_Y = 160;
        field.Description = "TaxNumber1";
        field.Documentation = "";
        field.FieldName = "TaxNumber1";
        field.FieldType = "TEXTO";
        // Both tax-number fields are limited to 20 characters.
        field.Length = 20;
        field.Width = 112;
        field.SectionType = 'E';
        field.TabIndex = 7;

        FieldCollection.Add(field);

        field = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
        field.Coord_X = 5;
        field.Coord_Y = 180;
        field.Description = "TaxNumber2";
        field.Documentation = "";
        field.FieldName = "TaxNumber2";
        field.FieldType = "TEXTO";
        field.Length = 20;
        field.Width = 112;
        field.SectionType = 'E';
        field.TabIndex = 8;

        FieldCollection.Add(field);

        field = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
        field.Coord_X = 5;
        field.Coord_Y = 200;
        field.Description = "Telephone1";
        field.Documentation = "";
        field.FieldName = "Telephone1";
        field.FieldType = "TEXTO";
        // The telephone field allows 100 characters, the same as Email.
        field.Length = 100;
        field.Width = 112;
        field.SectionType = 'E';
        field.TabIndex = 9;

        FieldCollection.Add(field);

        field = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
        field.Coord_X = 5;
        field.Coord_Y = 220;
        field.Description = "VATRegNo";
        field.Documentation = "";
        field.FieldName = "VATRegNo";
        field.FieldType = "TEXTO";
        field.Length = 50;
        field.Width = 112;
        field.SectionType = 'E';
        field.TabIndex = 10;

        FieldCollection.Add(field);

        field = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
        field.Coord_X = 5;
        field.Coord_Y = 240;
        field.Description = "Email";
        field.Documentation = "";
        field.FieldName = "Email";
        field.FieldType = "TEXTO";
        field.Length = 100;
        field.Width = 112;
        field.SectionType = 'E';
        field.TabIndex = 11;

        FieldCollection.Add(field);

        field = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
        field.Coord_X = 5;
        field.Coord_Y = 260;
        field.Description = "TipoRFC";
        field.Documentation = "";
        field.FieldName = "TipoRFC";
        field.FieldType = "TEXTO";
        // TipoRFC holds a single character.
        field.Length = 1;
        field.Width = 112;
        field.SectionType = 'E';
        field.TabIndex = 12;

        FieldCollection.Add(field);


        // Each call returns a new collection, so callers may change it without affecting later
        // calls.
        return FieldCollection;
    }

    /// <summary>
    /// Combines book metadata, a fixed comment and a freshly built template into the structure
    /// object, together with the caller's assembly name.
    /// </summary>
    public CoreFoundation.eBook.BusinessLayer.CLS_BookStructure GetBookStructure(string AssemblyName)
    {
        string BookComments;

        BookComments = "Book para Importacion de Proveedore Paper Auditanet.";             

        CoreFoundation.eBook.EntityObjects.CLS_BookInfo BookInfo = new CoreFoundation.eBook.EntityObjects.CLS_BookInfo();

        // The actual and initial folio both start at 1 for a new book.
        BookInfo.ActualFolio = 1;
        BookInfo.InitialFolio = 1;
        // Reads the login from a global user object at call time, so the value depends on who is
        // signed in when the structure is built.
        BookInfo.LastUser = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
        BookInfo.Name = BookName;
        BookInfo.Description = "Tabla para Importacion de Proveedores Paper.";
        BookInfo.HeaderTableName = BookName;
        // The book is created with status Open.
        BookInfo.Status = CoreFoundation.eBook.EntityObjects.CLS_BookInfo.eStatus.Open;

        CoreFoundation.eBook.BusinessLayer.CLS_Template Template = new CoreFoundation.eBook.BusinessLayer.CLS_Template();
        Template.Description = BookName;
        Template.Version = TemplateVersion;
        // Calls `GetFieldCollectionStructure`, so each book structure gets its own field
        // collection.
        Template.Fields = this.GetFieldCollectionStructure();

        // `AssemblyName` is passed through unchanged; this method does not check it.
        return new CoreFoundation.eBook.BusinessLayer.CLS_BookStructure(AssemblyName, BookInfo, BookComments, Template);
    }
    #endregion
  }
}
