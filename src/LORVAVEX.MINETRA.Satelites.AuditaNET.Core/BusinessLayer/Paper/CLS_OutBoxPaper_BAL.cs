/*
 * Wraps CLS_OutBoxPaper_DAL for the outbox history of sent mail and describes that book's layout.
 * Each instance owns one DAL object; ConnectionString reads and writes the DAL's own property, so
 * it must be set before any data call that needs it. Save sends records with a positive Id to
 * Update and all others to Insert, while Insert and Insertar always insert. Error handling varies
 * by method: some rethrow only the message, CargarBandeja returns null and Eliminar returns 0.
 * GetFieldCollectionStructure and GetBookStructure build the 11-field template and the book
 * metadata.
 */
using System;
using System.Data;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper;
using LORVAVEX.PROCNASA;
using GLOBAL = LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.CoreFoundation;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper
{
    /// <summary>
    /// Business layer for the outbox book; unlike CLS_ConfPaper_BAL, its book name and template
    /// version are constants.
    /// </summary>
    public class CLS_OutBoxPaper_BAL
    {
        // EL NOMBRE DEL LIBRO
        public const string BookName = "OutBoxIPaper";

        // La versión de esta plantilla.
        public const string TemplateVersion = "4.2.2.1";

        /// <summary>
        /// Has no storage of its own; it reads and writes the DAL's connection string.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return m_OutBoxPaperDAL.ConnectionString;
            }
            set
            {
                m_OutBoxPaperDAL.ConnectionString = value;
            }
        }

        /// <summary>
        /// The field initializer creates the DAL before the constructor body runs, so
        /// ConnectionString can be used right after construction.
        /// </summary>
        private CLS_OutBoxPaper_DAL m_OutBoxPaperDAL = new CLS_OutBoxPaper_DAL();

        /// <summary>
        /// Constructor de la CLase
        /// </summary>
        public CLS_OutBoxPaper_BAL()
        {
            


        }

        /// <summary>
        /// Maps a DataRow to an entity through the DAL; failures come back as a plain Exception
        /// carrying only the message.
        /// </summary>
        public CLS_OutBoxPaper_Info GetEntityObject(DataRow row)
        {
            try
            {
                return m_OutBoxPaperDAL.GetEntityObject(row);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
        }

        /// <summary>
        /// Inserts directly from a DataRow; a null row returns 0 without calling the DAL, and DAL
        /// exceptions are not caught here.
        /// </summary>
        public int Insertar(DataRow Dr)
        {
            if (Dr != null)
            {
                return m_OutBoxPaperDAL.Insert(Dr);
            }
            else
                return 0;
        }

        /// <summary>
        /// Loads one entity by Id through the DAL, rethrowing failures with only their message.
        /// </summary>
        public CLS_OutBoxPaper_Info GetEntityObject(int id)
        {
            try
            {
                return m_OutBoxPaperDAL.GetEntityObject(id);
            }
            catch (Exception Ex)
            {
                throw new Exception(Ex.Message);
            }
        }

        /// <summary>
        /// Insert-or-update chosen by the record's own Id, not by table state as in the
        /// configuration book.
        /// </summary>
        public int Save(CLS_OutBoxPaper_Info PaperInfo)
        {
            try
            {
                if (PaperInfo != null)
                {
                    // An Id of 0 or less means the record is new; e.g. Id 7 is updated, Id 0 is
                    // inserted.
                    if (PaperInfo.Id > 0)
                        return m_OutBoxPaperDAL.Update(PaperInfo);
                    else
                        return m_OutBoxPaperDAL.Insert(PaperInfo);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            // Reached only when PaperInfo is null.
            return 0;
        }

        /// <summary>
        /// Always inserts, even if PaperInfo.Id is already positive; use Save for the Id-based
        /// choice.
        /// </summary>
        public int Insert(CLS_OutBoxPaper_Info PaperInfo)
        {

            try
            {
                return m_OutBoxPaperDAL.Insert(PaperInfo);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns the outbox contents from the DAL; any exception is swallowed, so callers must
        /// handle a null table.
        /// </summary>
        public DataTable CargarBandeja()
        {
            DataTable dt;
            try
            {
                return dt = m_OutBoxPaperDAL.CargarBandeja();
            }
            catch (System.Exception)
            {
                // A null result does not say what went wrong.
                return null;
            }
        }

        /// <summary>
        /// Deletes by Id and returns the DAL's result.
        /// </summary>
        public int Eliminar(int id)
        {
            try
            {
                return m_OutBoxPaperDAL.Delete(id);
            }
            catch
            {
                // Any exception becomes 0, so callers cannot tell a failure from a result of 0.
                return 0;
            }
        }

        /// <summary>
        /// Devuelve la estructura de la plantilla para este libro.
        /// </summary>
        /// <returns></returns>
        public CLS_Template_Field_Collection GetFieldCollectionStructure()
        {
            // 11 fields in one column at X 5, width 112, with Coord_Y = 20 × TabIndex, e.g.
            // TabIndex 11 gives Y 220; none of them assigns isMandatory.
            CLS_Template_Field_Collection LstCampos = new CLS_Template_Field_Collection();
            CLS_Template_Fields Campo;

            Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 20;
            Campo.Description = "Remitente";
            Campo.Documentation = "";
            Campo.FieldName = "Remitente";
            Campo.FieldType = "TEXTO";
            Campo.Length = 100;
            Campo.Width = 112;
            Campo.SectionType = 'E';
            Campo.TabIndex = 1;
            LstCampos.Add(Campo);

            Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 40;
            Campo.Description = "Destinatario";
            Campo.Documentation = "";
            Campo.FieldName = "Destinatario";
            Campo.FieldType = "TEXTO";
            Campo.Length = 100;
            Campo.Width = 112;
            Campo.SectionType = 'E';
            Campo.TabIndex = 2;
            LstCampos.Add(Campo);

            Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 60;
            Campo.Description = "DestinatarioCC";
            Campo.Documentation = "";
            Campo.FieldName = "DestinatarioCC";
            Campo.FieldType = "TEXTO";
            Campo.Length = 200;
            Campo.Width = 112;
            Campo.SectionType = 'E';
            Campo.TabIndex = 3;
            LstCampos.Add(Campo);

            Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 80;
            Campo.Description = "Asunto";
            Campo.Documentation = "";
            Campo.FieldName = "Asunto";
            Campo.FieldType = "TEXTO";
            Campo.Length = 600;
            Campo.Width = 112;
            Campo.SectionType = 'E';
            Campo.TabIndex = 4;
            LstCampos.Add(Campo);

            Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 100;
            Campo.Description = "ContenidoMensaje";
            Campo.Documentation = "";
            Campo.FieldName = "ContenidoMensaje";
            Campo.FieldType = "TEXTO";
            Campo.Length = 4000;
            Campo.Width = 112;
            Campo.SectionType = 'E';
            Campo.TabIndex = 5;
            LstCampos.Add(Campo);

            Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 120;
            Campo.Description = "FechaEnvio";
            Campo.Documentation = "";
            Campo.FieldName = "FechaEnvio";
            Campo.FieldType = "FECHA";
            Campo.Length = 50;
            Campo.Width = 112;
            Campo.SectionType = 'E';
            Campo.TabIndex = 6;
            LstCampos.Add(Campo);

            // The sent status is a SINO field; it and RFCProveedorPaper set Letter to an empty
            // string and do not assign Documentation.
            Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 140;
            Campo.Description = "EstatusEnvio";
            Campo.FieldName = "EstatusEnvio";
            Campo.FieldType = "SINO";
            Campo.Length = 50;
            Campo.Letter = "";
            Campo.SectionType = 'E';
            Campo.TabIndex = 7;
            Campo.Width = 112;
            LstCampos.Add(Campo);

            Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 160;
            Campo.Description = "ErrorEnvio";
            Campo.Documentation = "";
            Campo.FieldName = "ErrorEnvio";
            Campo.FieldType = "TEXTO";
            Campo.Length = 2000;
            Campo.Width = 112;
            Campo.SectionType = 'E';
            Campo.TabIndex = 8;
            LstCampos.Add(Campo);

            Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 180;
            Campo.Description = "RFCProveedorPaper";
            Campo.FieldName = "RFCProveedorPaper";
            Campo.FieldType = "TEXTO";
            Campo.Length = 50;
            Campo.Letter = "";
            Campo.SectionType = 'E';
            Campo.TabIndex = 9;
            Campo.Width = 112;
            LstCampos.Add(Campo);

            Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 200;
            Campo.Description = "Proveedor";
            Campo.Documentation = "";
            Campo.FieldName = "Proveedor";
            Campo.FieldType = "TEXTO";
            Campo.Length = 2000;
            Campo.Width = 112;
            Campo.SectionType = 'E';
            Campo.TabIndex = 10;
            LstCampos.Add(Campo);

            Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 220;
            Campo.Description = "DoctoPago39";
            Campo.Documentation = "";
            Campo.FieldName = "DoctoPago39";
            Campo.FieldType = "TEXTO";
            Campo.Length = 50;
            Campo.Width = 112;
            Campo.SectionType = 'E';
            Campo.TabIndex = 11;
            LstCampos.Add(Campo);

            // A new collection is built on each call.
            return LstCampos;
            
        }

        /// <summary>
        /// Builds the outbox book definition; unlike the configuration book, it also sets the
        /// starting and current folio.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {

            string sDescription = "Book para almacenar el historial de correos enviados por IPaper Auditanet.";

            CLS_BookInfo BookInfo = new CLS_BookInfo();
            // Both folios start at 1.
            BookInfo.ActualFolio = 1;
            BookInfo.InitialFolio = 1;
            // GLOBAL.gUsuario must be set before this call, or reading Login throws.
            BookInfo.LastUser = GLOBAL.gUsuario.Login;
            BookInfo.Name = BookName;
            BookInfo.Description = "Historial Correos enviados por IPaper.";
            BookInfo.HeaderTableName = BookName;
            BookInfo.Status = CLS_BookInfo.eStatus.ACTIVO;

            CLS_Template Template = new CLS_Template();
            Template.Description = BookName;
            Template.Version = TemplateVersion;
            Template.Fields = this.GetFieldCollectionStructure();

            return new CLS_BookStructure(AssemblyName, BookInfo, sDescription, Template);
        }
    }
}
