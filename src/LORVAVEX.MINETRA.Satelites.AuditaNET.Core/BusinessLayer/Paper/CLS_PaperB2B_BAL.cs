/*
 * Acts as a business layer over one data-access object for B2B paper records. Fetching, inserting,
 * updating, UUID checks, index creation and temp clearing are handed to that object. Most calls
 * rewrap any failure as a plain Exception that keeps only the message text. It also moves
 * processed files into a per-type, per-day subfolder. It builds the "MaestraB2B" book definition:
 * folio and status data plus a template of 29 header fields laid out one per row. The connection
 * string is read and written straight through on the shared data-access instance, so one setting
 * serves every data call on the object.
 */
using System;
using System.Data;
using System.IO;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper;
using LORVAVEX.PROCNASA;
using GLOBAL = LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper
{
    public class CLS_PaperB2B_BAL
    {
        /// <summary>
        /// Used three times in GetBookStructure: as the book name, as the header table name and as
        /// the template description, so changing it renames all three together.
        /// </summary>
        public const string BookName = "MaestraB2B";
        /// <summary>
        /// Stamped onto the template built in GetBookStructure; this class does nothing else with
        /// it.
        /// </summary>
        public const string TemplateVersion = "4.2.1.6";
        /// <summary>
        /// Created with the object and never replaced, so every data method and the
        /// ConnectionString property work against this same instance.
        /// </summary>
        private CLS_PaperB2B_DAL m_PaperB2BDAL = new CLS_PaperB2B_DAL();
      
       /// <summary>
       /// Holds no value of its own; both the getter and the setter go to the data-access object,
       /// so a value set elsewhere on that object is what is read here.
       /// </summary>
       public string ConnectionString
    {
      get
      {
        return this.m_PaperB2BDAL.ConnectionString;
      }
      set
      {
        this.m_PaperB2BDAL.ConnectionString = value;
      }
    }

    /// <summary>
    /// Converts one DataRow into an entity through the data layer. On failure the caller gets a new
    /// Exception carrying only the message, with no inner exception attached.
    /// </summary>
    public CLS_PaperB2B_Info GetEntityObject(DataRow row)
    {
      try
      {
        return this.m_PaperB2BDAL.GetEntityObject(row);
      }
      catch (Exception ex)
      {
        throw new Exception(ex.Message);
      }
    }

    /// <summary>
    /// A null row returns 0 without calling the data layer. Otherwise the data layer's result is
    /// returned as is. There is no try/catch here, so its exceptions reach the caller unchanged.
    /// </summary>
    public int Insertar(DataRow Dr)
    {
      if (Dr != null)
        return this.m_PaperB2BDAL.Insert(Dr);
      return 0;
    }

    /// <summary>
    /// Same lookup as the DataRow overload but by numeric id, with the same message-only rewrapping
    /// of errors.
    /// </summary>
    public CLS_PaperB2B_Info GetEntityObject(int id)
    {
      try
      {
        return this.m_PaperB2BDAL.GetEntityObject(id);
      }
      catch (Exception ex)
      {
        throw new Exception(ex.Message);
      }
    }

    /// <summary>
    /// Picks update or insert from the Id alone. For example, Id 15 calls Update, while Id 0 or any
    /// negative Id calls Insert. A null entity skips both and reaches the final return 0.
    /// </summary>
    public int Save(CLS_PaperB2B_Info PaperInfo)
    {
      try
      {
        if (PaperInfo != null)
        {
          if (PaperInfo.Id > 0)
            return this.m_PaperB2BDAL.Update(PaperInfo);
          return this.m_PaperB2BDAL.Insert(PaperInfo);
        }
      }
      catch (Exception ex)
      {
        throw new Exception(ex.Message);
      }
      // Reached only when PaperInfo is null, because both non-null branches return earlier.
      return 0;
    }

    /// <summary>
    /// Passes straight to the data layer and returns its count unchanged; failures are rewrapped
    /// with only the message.
    /// </summary>
    public int VaciarTemp()
    {
      try
      {
        return this.m_PaperB2BDAL.VaciarTemp();
      }
      catch (Exception ex)
      {
        throw new Exception(ex.Message);
      }
    }

    /// <summary>
    /// Sends both UUID strings together in one data-layer call; the meaning of the returned number
    /// is set by that call, not here.
    /// </summary>
    public int VerificarUUID(string CFDIUUID, string PAYMENTUUID)
    {
      try
      {
        return this.m_PaperB2BDAL.VerificarUUID(CFDIUUID, PAYMENTUUID);
      }
      catch (Exception ex)
      {
        throw new Exception(ex.Message);
      }
    }

    /// <summary>
    /// Moves one file into OutputDirectory\Tipo_yyyyMMdd, keeping its file name. For example, Tipo
    /// "PAGO" on the seventh day of the third month gives a folder named PAGO_ followed by the
    /// four-digit year and 0307.
    /// </summary>
    public void MoverArchivos(string OutputDirectory, string fullFileName, string Tipo)
    {
      // Stays empty unless OutputDirectory still has characters after trimming.
      string path1 = "";
      try
      {
        // If either argument is null or empty, the whole method does nothing and throws nothing.
        if (!string.IsNullOrEmpty(OutputDirectory) && !string.IsNullOrEmpty(fullFileName))
        {
          // Only the name part is kept, so the source folder path does not affect where the file
          // lands.
          string str2 = Path.GetFileName(fullFileName);
          // Month and day are padded to two digits and the year is not padded, so folder names
          // sort by date as text.
          if (OutputDirectory.Trim() != string.Empty)
            path1 = 
            
              Path.Combine(OutputDirectory, 
              
                string.Format(
                  "{0}_{1}{2}{3}", 
                  Tipo,
                  DateTime.Today.Year.ToString(), 
                  DateTime.Today.Month.ToString().PadLeft(2, '0'),
                  DateTime.Today.Day.ToString().PadLeft(2, '0')
                )

              )
            
            ;

          // The folder is created the first time a file of a given Tipo is moved on a given day.
          // Later calls that day find it and reuse it.
          if (!Directory.Exists(path1))
            Directory.CreateDirectory(path1);

          // Destination path: the dated folder plus the original file name.
          string str3 = Path.Combine(path1, str2);

          // If the source file is already gone, the method returns quietly instead of failing.
          if (File.Exists(fullFileName))
          {
            // File.Move(string, string) throws when the destination exists, so an earlier file
            // with the same name in today's folder is deleted first and the newer one replaces it.
            if (File.Exists(str3))
              File.Delete(str3);
            
            File.Move(fullFileName, str3);
          }
        }
      }
      catch (Exception ex)
      {
        // Any IO or path error is rethrown with a Spanish prefix and the original message only.
        throw new Exception(
          string.Format(
          "Error al Mover el archivo: {0}", 
          ex.Message));
      }
    }

    /// <summary>
    /// Unlike the other data calls, this one has no try/catch, so data-layer exceptions arrive with
    /// their original type.
    /// </summary>
    public int CreateMaestraB2BIndex()
    {
      return this.m_PaperB2BDAL.CreateMaestraB2BIndex();
    }

    /// <summary>
    /// Builds a new collection on every call, so callers may change it freely. All 29 rows share
    /// X=5, width 112 and section 'E'. Y starts at 20 and grows by 20 per row, and TabIndex runs 1
    /// to 29 in the same order. The last row therefore sits at Y = 20 + 28 × 20 = 580.
    /// </summary>
    public CLS_Template_Field_Collection GetFieldCollectionStructure()
    
    {
        CLS_Template_Field_Collection collection = new CLS_Template_Field_Collection();
                
        // One variable is reused, but each block assigns a fresh instance before filling it, so
        // the rows already added are not overwritten.
        CLS_Template_Fields Row;

        // Registro del Paper
        Row = new CLS_Template_Fields();
        Row.Coord_X = 5;
        Row.Coord_Y = 20;
        Row.Description = "DocumentCode";
        Row.Documentation = "";
        Row.FieldName = "DocumentCode";
        // FieldType takes only the values TEXTO, FECHA and NUMERO in this method. Length differs
        // per field, while Width does not.
        Row.FieldType = "TEXTO";
        Row.Length = 2;
        Row.Width = 112;
        Row.SectionType = 'E';
        Row.TabIndex = 1;
        collection.Add(Row);

        Row = new CLS_Template_Fields();
        Row.Coord_X = 5;
        Row.Coord_Y = 40;
        Row.Description = "ReceptionDate";
        Row.Documentation = "";
        Row.FieldName = "ReceptionDate";
        Row.FieldType = "FECHA";
        Row.Length = 100;
        Row.Width = 112;
        Row.SectionType = 'E';
        Row.TabIndex = 2;
        collection.Add(Row);

        Row = new CLS_Template_Fields();
        Row.Coord_X = 5;
        Row.Coord_Y = 60;
        Row.Description = "BatchNumber";
        Row.Documentation = "";
        Row.FieldName = "BatchNumber";
        Row.FieldType = "NUMERO";
        Row.Length = 2;
        Row.Width = 112;
        Row.SectionType = 'E';
        Row.TabIndex = 3;
        collection.Add(Row);

        Row = new CLS_Template_Fields();
        Row.Coord_X = 5;
        Row.Coord_Y = 80;
        Row.Description = "CompanyCode";
        Row.Documentation = "";
        Row.FieldName = "CompanyCode";
        Row.FieldType = "TEXTO";
        Row.Length = 4;
        Row.Width = 112;
        Row.SectionType = 'E';
        Row.TabIndex = 4;
        collection.Add(Row);

        Row = new CLS_Template_Fields();
        Row.Coord_X = 5;
        Row.Coord_Y = 100;
        Row.Description = "CompanyName";
        Row.Documentation = "";
        Row.FieldName = "CompanyName";
        Row.FieldType = "TEXTO";
        Row.Length = 255;
        Row.Width = 112;
        Row.SectionType = 'E';
        Row.TabIndex = 5;
        collection.Add(Row);

        Row = new CLS_Template_Fields();
        Row.Coord_X = 5;
        Row.Coord_Y = 120;
        Row.Description = "CompanyRFC";
        Row.Documentation = "";
        Row.FieldName = "CompanyRFC";
        Row.FieldType = "TEXTO";
        Row.Length = 30;
        Row.Width = 112;
        Row.SectionType = 'E';
        Row.TabIndex = 6;
        collection.Add(Row);


        Row = new CLS_Template_Fields();
        Row.Coord_X = 5;
        Row.Coord_Y = 140;
        Row.Description = "CustomerNumber";
        Row.Documentation = "";
        Row.FieldName = "CustomerNumber";
        Row.FieldType = "TEXTO";
        Row.Length = 14;
        Row.Width = 112;
        Row.SectionType = 'E';
        Row.TabIndex = 7;
        collection.Add(Row);

        Row = new CLS_Template_Fields();
        Row.Coord_X = 5;
        Row.Coord_Y = 160;
        Row.Description = "CustomerName";
        Row.Documentation = "";
        Row.FieldName = "CustomerName";
        Row.FieldType = "TEXTO";
        Row.Length = 255;
        Row.Width = 112;
        Row.SectionType = 'E';
        Row.TabIndex = 8;
        collection.Add(Row);

        Row = new CLS_Template_Fields();
        Row.Coord_X = 5;
        Row.Coord_Y = 180;
        Row.Description = "CustomerRFC";
        Row.Documentation = "";
        Row.FieldName = "CustomerRFC";
        Row.FieldType = "TEXTO";
        Row.Length = 30;
        Row.Width = 112;
        Row.SectionType = 'E';
        Row.TabIndex = 9;
        collection.Add(Row);

        Row = new CLS_Template_Fields();
        Row.Coord_X = 5;
        Row.Coord_Y = 200;
        Row.Description = "VendorNumber";
        Row.Documentation = "";
        Row.FieldName = "VendorNumber";
        Row.FieldType = "TEXTO";
        Row.Length = 15;
        Row.Width = 112;
        Row.SectionType = 'E';
        Row.TabIndex = 10;
        collection.Add(Row);

        Row = new CLS_Template_Fields();
        Row.Coord_X = 5;
        Row.Coord_Y = 220;
        Row.Description = "VendorName";
        Row.Documentation = "";
        Row.FieldName = "VendorName";
        Row.FieldType = "TEXTO";
        Row.Length = 255;
        Row.Width = 112;
        Row.SectionType = 'E';
        Row.TabIndex = 11;
        collection.Add(Row);
        
        Row = new CLS_Template_Fields();
        Row.Coord_X = 5;
        Row.Coord_Y = 240;
        Row.Description = "VendorRFC";
        Row.Documentation = "";
        Row.FieldName = "VendorRFC";
        Row.FieldType = "TEXTO";
        Row.Length = 30;
        Row.Width = 112;
        Row.SectionType = 'E';
        Row.TabIndex = 12;
        collection.Add(Row);

        Row = new CLS_Template_Fields();
        Row.Coord_X = 5;
        Row.Coord_Y = 260;
        Row.Description = "CfdiDocumentType";
        Row.Documentation = "";
        Row.FieldName = "CfdiDocumentType";
        Row.FieldType = "TEXTO";
        Row.Length = 2;
        Row.Width = 112;
        Row.SectionType = 'E';
        Row.TabIndex = 13;
        collection.Add(Row);
        
        Row = new CLS_Template_Fields();
        Row.Coord_X = 5;
        Row.Coord_Y = 280;
        Row.Description = "CfdiUUID";
        Row.Documentation = "";
        Row.FieldName = "CfdiUUID";
        Row.FieldType = "TEXTO";
        Row.Length = 300;
        Row.Width = 112;
        Row.SectionType = 'E';
        Row.TabIndex = 14;
        collection.Add(Row);
        
        Row = new CLS_Template_Fields();
        Row.Coord_X = 5;
        Row.Coord_Y = 300;
        Row.Description = "CfdiMontoTotal";
        Row.Documentation = "";
        Row.FieldName = "CfdiMontoTotal";
        Row.FieldType = "NUMERO";
        Row.Length = 100;
        Row.Width = 112;
        Row.SectionType = 'E';
        Row.TabIndex = 15; 
        collection.Add(Row);
        
        Row = new CLS_Template_Fields();
        Row.Coord_X = 5;
        Row.Coord_Y = 320;
        Row.Description = "CfdiMoneda";
        Row.Documentation = "";
        Row.FieldName = "CfdiMoneda";
        Row.FieldType = "TEXTO";
        Row.Length = 255;
        Row.Width = 112;
        Row.SectionType = 'E';
        Row.TabIndex = 16;
        collection.Add(Row);
        
        Row = new CLS_Template_Fields();
        Row.Coord_X = 5;
        Row.Coord_Y = 340;
        Row.Description = "CfdiTipodecambio";
        Row.Documentation = "";
        Row.FieldName = "CfdiTipodecambio";
        Row.FieldType = "NUMERO";
        Row.Length = 255;
        Row.Width = 112;
        Row.SectionType = 'E';
        Row.TabIndex = 17;
        collection.Add(Row);

        Row = new CLS_Template_Fields();
        Row.Coord_X = 5;
        Row.Coord_Y = 360;
        // Description and FieldName are the same string in every row, including this one, so
        // consumers that match columns by name must use the spelling exactly as written.
        Row.Description = "fdiTaxCode";
        Row.Documentation = "";
        Row.FieldName = "fdiTaxCode";
        Row.FieldType = "NUMERO";
        Row.Length = 2;
        Row.Width = 112;
        Row.SectionType = 'E';
        Row.TabIndex = 18;
        collection.Add(Row);


        Row = new CLS_Template_Fields();
        Row.Coord_X = 5;
        Row.Coord_Y = 380;
        Row.Description = "CfdiPaymentTerms";
        Row.Documentation = "";
        Row.FieldName = "CfdiPaymentTerms";
        Row.FieldType = "TEXTO";
        Row.Length = 4;
        Row.Width = 112;
        Row.SectionType = 'E';
        Row.TabIndex = 19; 
        collection.Add(Row);
        
        Row = new CLS_Template_Fields();
        Row.Coord_X = 5;
        Row.Coord_Y = 400;
        Row.Description = "CfdiNumRegistroSAP";
        Row.Documentation = "";
        Row.FieldName = "CfdiNumRegistroSAP";
        Row.FieldType = "TEXTO";
        Row.Length = 10;
        Row.Width = 112;
        Row.SectionType = 'E';
        Row.TabIndex = 20;
        collection.Add(Row);
        
        Row = new CLS_Template_Fields();
        Row.Coord_X = 5;
        Row.Coord_Y = 420;
        Row.Description = "CfdiFechaRegistroSAP";
        Row.Documentation = "";
        Row.FieldName = "CfdiFechaRegistroSAP";
        Row.FieldType = "FECHA";
        Row.Length = 10;
        Row.Width = 112;
        Row.SectionType = 'E';
        Row.TabIndex = 21;
        collection.Add(Row);
        
        Row = new CLS_Template_Fields();
        Row.Coord_X = 5;
        Row.Coord_Y = 440;
        // As with every row, a change to the field name must be made in both Description and
        // FieldName to keep them equal.
        Row.Description = "PaymentBanckName";
        Row.Documentation = "";
        Row.FieldName = "PaymentBanckName";
        Row.FieldType = "TEXTO";
        Row.Length = 5;
        Row.Width = 112;
        Row.SectionType = 'E';
        Row.TabIndex = 22;
        collection.Add(Row);
        
        Row = new CLS_Template_Fields();
        Row.Coord_X = 5;
        Row.Coord_Y = 460;
        Row.Description = "PaymentUUID";
        Row.Documentation = "";
        Row.FieldName = "PaymentUUID";
        Row.FieldType = "TEXTO";
        Row.Length = 300;
        Row.Width = 112;
        Row.SectionType = 'E';
        Row.TabIndex = 23;
        collection.Add(Row);
        
        Row = new CLS_Template_Fields();
        Row.Coord_X = 5;
        Row.Coord_Y = 480;
        Row.Description = "PaymentMontoTotal";
        Row.Documentation = "";
        Row.FieldName = "PaymentMontoTotal";
        Row.FieldType = "NUMERO";
        Row.Length = 100;
        Row.Width = 112;
        Row.SectionType = 'E';
        Row.TabIndex = 24;
        collection.Add(Row);
        
        Row = new CLS_Template_Fields();
        Row.Coord_X = 5;
        Row.Coord_Y = 500;
        Row.Description = "PaymentMoneda";
        Row.Documentation = "";
        Row.FieldName = "PaymentMoneda";
        Row.FieldType = "TEXTO";
        Row.Length = 255;
        Row.Width = 112;
        Row.SectionType = 'E';
        Row.TabIndex = 25;
        collection.Add(Row);
        
        Row = new CLS_Template_Fields();
        Row.Coord_X = 5;
        Row.Coord_Y = 520;
        Row.Description = "PaymentTipodeCambio";
        Row.Documentation = "";
        Row.FieldName = "PaymentTipodeCambio";
        Row.FieldType = "NUMERO";
        Row.Length = 255;
        Row.Width = 112;
        Row.SectionType = 'E';
        Row.TabIndex = 26;
        collection.Add(Row);
        
        Row = new CLS_Template_Fields();
        Row.Coord_X = 5;
        Row.Coord_Y = 540;
        Row.Description = "PaymentNumRegistroSAP";
        Row.Documentation = "";
        Row.FieldName = "PaymentNumRegistroSAP";
        Row.FieldType = "TEXTO";
        Row.Length = 10;
        Row.Width = 112;
        Row.SectionType = 'E';
        Row.TabIndex = 27;
        collection.Add(Row);
        
        Row = new CLS_Template_Fields();
        Row.Coord_X = 5;
        Row.Coord_Y = 560;
        Row.Description = "PaymentFechaRegistroSAP";
        Row.Documentation = "";
        Row.FieldName = "PaymentFechaRegistroSAP";
        Row.FieldType = "FECHA";
        Row.Length = 10;
        Row.Width = 112;
        Row.SectionType = 'E';
        Row.TabIndex = 28;
        collection.Add(Row);
        
        // Last row. A new field placed after it would follow the pattern with Y=600 and TabIndex
        // 30.
        Row = new CLS_Template_Fields();
        Row.Coord_X = 5;
        Row.Coord_Y = 580;
        Row.Description = "Factura";
        Row.Documentation = "";
        Row.FieldName = "Factura";
        Row.FieldType = "TEXTO";
        Row.Length = 16;
        Row.Width = 112;
        Row.SectionType = 'E';
        Row.TabIndex = 29;
        collection.Add(Row);

        return collection;
    }

    /// <summary>
    /// Joins the book metadata and the template into one structure, with AssemblyName passed
    /// through unchanged.
    /// </summary>
    public CLS_BookStructure GetBookStructure(string AssemblyName)
    {
        // This text goes to the CLS_BookStructure constructor and is separate from
        // BookInfo.Description, so the two descriptions can differ.
        string Description  = "Book Temporal para Importacion de Paper Auditanet.";
                    
        CLS_BookInfo BookInfo = new CLS_BookInfo();
        // Both folio counters start at 1 for the new book.
        BookInfo.ActualFolio = 1;
        BookInfo.InitialFolio = 1;
        // Reads the login of the global user at call time, so that global must already hold a user
        // when this runs.
        BookInfo.LastUser = GLOBAL.gUsuario.Login;
        BookInfo.Name = BookName;
        BookInfo.Description  = "Tabla Temporal para Importacion de Xml Paper.";
        BookInfo.HeaderTableName = BookName;
        // The book is marked Established when its structure is built.
        BookInfo.Status = CLS_BookInfo.eStatus.Established;

        CLS_Template Template = new CLS_Template(); 
                                                
        Template.Description = BookName;
        Template.Version = TemplateVersion;
        // Calls the field builder again, so every book structure gets its own field collection.
        Template.Fields = GetFieldCollectionStructure();
    

        return new CLS_BookStructure(AssemblyName, BookInfo, Description , Template);
    }

  }
}
