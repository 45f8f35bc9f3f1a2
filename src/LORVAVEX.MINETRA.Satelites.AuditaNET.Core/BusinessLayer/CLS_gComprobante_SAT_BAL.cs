/*
 * Supplies the SAT-specific comprobante logic on top of CLS_gComprobanteBAL. The constructor puts
 * a CLS_gComprobanteSAT_DAL into the inherited m_gComprobanteDAL field.
 * GetOrCreateDefaultFormatPrint reads that DAL's stored-procedure script to create or refresh a
 * SQL-query report with one filter question; when the report's ActualizarPorChk flag is set, it
 * saves the report and attaches an embedded .rpt resource keyed to the report's Id.
 * GetBookStructure wraps the DAL's BookName, the Version constant and the field list from
 * GetTemplateFieldCollection into a CLS_BookStructure. AltergComprobanteENC and SaveMetadata
 * create their own DAL instances: the first runs three alteration calls in a fixed order, and the
 * second inserts or updates a comprobante keyed by its UUID.
 */
using System;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using Generic = System.Collections.Generic;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using eBook = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.Properties;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using eBookBL = LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// The constructor replaces the inherited m_gComprobanteDAL with the SAT DAL, so the overrides
    /// here work against that DAL, as does any inherited code that reads the field.
    /// AltergComprobanteENC and SaveMetadata do not use that field; each creates a separate
    /// CLS_gComprobanteSAT_DAL of its own. Four of the public methods catch every exception and
    /// rethrow a plain Exception: AltergComprobanteENC, SaveMetadata, GetBookStructure and
    /// GetTemplateFieldCollection. GetOrCreateDefaultFormatPrint lets failures from report and
    /// attachment calls pass through unchanged.
    /// </summary>
    public class CLS_gComproanteSAT_BAL: CLS_gComprobanteBAL
    {
        public const string m_BookDescription = "";
        /// <summary>
        /// GetBookStructure copies this into the template's Version. It is a public const, so its
        /// value is embedded at compile time into any other assembly that references it. Changing
        /// it reaches those callers only after they are rebuilt.
        /// </summary>
        public const string Version = "4.2.9.4";
        public CLS_gComproanteSAT_BAL()
        {
            // This assignment must happen before any member reads m_gComprobanteDAL.
            // GetOrCreateDefaultFormatPrint takes its SQL from GetStoredProcedureScript on this
            // instance, and GetBookStructure takes BookName from it for both the book and the
            // template.
            m_gComprobanteDAL = new CLS_gComprobanteSAT_DAL();
        }

        /// <summary>
        /// Returns the Id of the print-format report named GetComprobantesSAT, creating or
        /// refreshing it along the way. The result depends on the lookup and on ActualizarPorChk.
        /// For an existing report with a positive Id, that Id is returned whether or not Save runs.
        /// For a new report the Id comes from ReportBAL.Save when the flag is true. When the flag
        /// is false and the new object's Id is not positive, the method returns 0 without saving
        /// anything.
        /// </summary>
        public override int GetOrCreateDefaultFormatPrint()
        {
            // Stays 0 unless Save returns a value or the report object carries a positive Id. The
            // attachment step further down is keyed by whatever this holds at that point.
            int ReportId = 0;
            // Read through the SAT DAL installed by the constructor. The text becomes the report's
            // SQLStatement, so whenever the report is saved its stored SQL is replaced with the
            // current script.
            string selectStoredProcedure = m_gComprobanteDAL.GetStoredProcedureScript();
            CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
            // The same string is used for the lookup and as the saved Name. If it were renamed,
            // the next call would miss the existing report and build a fresh object instead of
            // reusing it.
            string _ReportName = "GetComprobantesSAT";
            // Se busca el reporte, si no existe se crea
            LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo _Report = ReportBAL.GetReport(_ReportName);
            // A null lookup result and a report whose Id is 0 or below are both treated as missing
            // and replaced with a fresh object. Any other report is reused, so its Id and its
            // ActualizarPorChk value carry into the steps below.
            if (_Report == null || !(_Report.Id > 0))
                _Report = new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo();
            // Name, description, report type and SQL are overwritten on both the found and the new
            // object, so the in-memory report holds these values whether or not it is later saved.
            _Report.Name = _ReportName;
            _Report.Description = "Formato de impresion";
            _Report.ReportType = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo.eReportType.SQLQuery;
            _Report.SQLStatement = selectStoredProcedure;

            // The question list is rebuilt on every call and holds a single entry: the
            // @gMaestraIds filter, typed TEXTO with an = comparison. It is handed to Save together
            // with the report, so a saved report always carries exactly this one question.
            System.Collections.Generic.List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo> _Questions = new System.Collections.Generic.List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportQuestionInfo>();
            eBook.CLS_ReportQuestionInfo question = new eBook.CLS_ReportQuestionInfo();
            question.FilterName = "@gMaestraIds";
            question.FilterPrompt = "Comprobantes Id";
            question.FieldType = "TEXTO";
            question.CompareOperator = "=";
            _Questions.Add(question);
            // Saving happens only when ActualizarPorChk is true. On a freshly created report the
            // flag has whatever value a new CLS_ReportInfo starts with.
            if (_Report.ActualizarPorChk)
                ReportId = ReportBAL.Save(_Report, _Questions);

            // A positive Id on the report object overrides Save's return value. Example: an
            // existing report with Id 12 yields 12 even if Save returns another number. A new
            // report whose Save returns 30 yields 30 only while _Report.Id is still not positive.
            if (_Report.Id > 0)
            {
                ReportId = _Report.Id;
            }

            // The embedded .rpt is attached under the same flag that controls saving, and only
            // after ReportId is settled, because IdSec links the attachment to that Id. If
            // ReportId were still 0 here, the attachment would be keyed to 0.
            if (_Report.ActualizarPorChk)
            {

                byte[] _archivoDocumento = AuditaNET.Core.Properties.Resources.AuditanetRPT12_06;
                CLS_FileAttach bl = new CLS_FileAttach();
                // The enum member's name, turned into text, is the program key. The same string is
                // used for the lookup and for ProgramSec below, so a later call with the same
                // ReportId finds the record saved now.
                eBook.CLS_FileAttachInfo entity = bl.GetFileAttach(LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ProgramInfo.Programas.dbCONF_REPORTES.ToString(), ReportId, false);
                // A null result, or a result whose Id is 0 or below, means there is no attachment
                // yet, so a new one is created with both keys. Otherwise the found record is
                // updated in place and keeps its own Id when saved.
                if (entity == null || !(entity.Id > 0))
                    entity = new eBook.CLS_FileAttachInfo() { ProgramSec = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ProgramInfo.Programas.dbCONF_REPORTES.ToString(), IdSec = ReportId };
                // ProgramSec and IdSec are assigned again even on a found record, so both branches
                // reach Save with identical key values.
                entity.ProgramSec = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ProgramInfo.Programas.dbCONF_REPORTES.ToString();
                entity.IdSec = ReportId;
                // Every refresh stamps the current local time. It also replaces the file bytes
                // with the resource compiled into this assembly, so the layout shipped in the
                // current build is what gets saved on each call with the flag set.
                entity.AttachDate = System.DateTime.Now;
                entity.FileName = "AuditanetRPT12_06.rpt";
                entity.FileData = _archivoDocumento;

                bl.Save(entity);
            }
            return ReportId;
        }
        /// <summary>
        /// Runs three calls on one new DAL instance, in order: the header alteration, then the Iva
        /// field alteration, then the IEPS field alteration. If one throws, the later ones do not
        /// run, and this method does not undo the earlier ones.
        /// </summary>
        public void AltergComprobanteENC()
        {
            try
            {
                CLS_gComprobanteSAT_DAL gComprobanteSAT = new CLS_gComprobanteSAT_DAL();
                gComprobanteSAT.AltergComprobanteENC();
                gComprobanteSAT.AlterTableFieldIva();
                gComprobanteSAT.AlterTableFieldIEPS();
            }
            catch (Exception ex)
            {
                // Only the message is kept. The original exception type, stack trace and inner
                // exception are not passed on, so callers can tell failures apart only by their
                // text.
                throw new Exception(ex.Message);
            }
        }
        /// <summary>
        /// Inserts or updates a comprobante by UUID and returns its Id. It writes the looked-up Id
        /// back into the passed object before choosing a path, so the caller's entity is changed.
        /// Example: if GetIDByUUID returns 57, Id becomes 57, UpdateMetadata runs and 57 is
        /// returned. If it returns 0, InsertMetadata runs and its return value is returned, while
        /// the entity's Id stays 0.
        /// </summary>
        public int SaveMetadata(CLS_gComprobanteInfo gComprobanteSAT)
        {
            try
            {
                // A null argument is rejected inside the try. The catch below therefore turns it
                // into the message "SaveMetadata: No se recibio entidad para trabajar".
                if (gComprobanteSAT != null)
                {
                    CLS_gComprobanteSAT_DAL _dal = new CLS_gComprobanteSAT_DAL();
                    // Any Id the caller set beforehand is overwritten. Only the UUID decides
                    // between update and insert, so presetting Id cannot force an insert or point
                    // the update at another row.
                    gComprobanteSAT.Id = _dal.GetIDByUUID(gComprobanteSAT.UUID);
                    // Zero or negative is treated as "not found" and leads to the insert branch.
                    if (gComprobanteSAT.Id > 0)
                    {
                        _dal.UpdateMetadata(gComprobanteSAT);
                        return gComprobanteSAT.Id;
                    }
                    else
                        return _dal.InsertMetadata(gComprobanteSAT);
                }
                else
                    throw new Exception("No se recibio entidad para trabajar");
            }
            catch (Exception ex)
            {
                // Every failure, including the null-entity case and any DAL error, is rethrown
                // with the "SaveMetadata: " prefix followed by the original message only.
                throw new Exception(String.Format("SaveMetadata: {0}", ex.Message));
            }
        }

        /// <summary>
        /// The book and its template both take their name from the SAT DAL's BookName. The template
        /// also carries the Version constant and the full field list, so a change to either shows
        /// up in the next structure built.
        /// </summary>
        public override CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_BookInfo book =
                    new LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_BookInfo();
                book.Description = "Tabla de comprobantes";
                book.IsForModule = true;
                book.Name = m_gComprobanteDAL.BookName.ToString();
                CLS_Template _Book_Template = new CLS_Template();
                _Book_Template.Description = m_gComprobanteDAL.BookName.ToString();
                // Calls the override below on this instance, so the structure lists the SAT header
                // and detail fields. An exception raised there is rewrapped by its own catch and
                // again by the catch here, still keeping only the message.
                _Book_Template.Fields = GetTemplateFieldCollection();
                _Book_Template.Version = Version;
                // AssemblyName is passed through unchanged. The text "Tabla de comprobantes"
                // appears twice: as the book's Description and as the structure's own description
                // argument.
                CLS_BookStructure structure = new CLS_BookStructure(AssemblyName, book, "Tabla de comprobantes", _Book_Template);
                return structure;
            }
            catch (Exception ex)
            {
                // Message-only rewrap, the same as in the other methods: callers receive a plain
                // Exception without the original type or stack trace.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Builds a new collection on every call and fills it in a fixed order: header entries
        /// (SectionType 'E') first, then detail entries ('D'). Header entries sit in two columns,
        /// at X 5 and X 300. Detail entries all sit at X 5. Every FieldType is TEXTO, NUMERO or
        /// FECHA.
        /// </summary>
        public override CLS_Template_Field_Collection GetTemplateFieldCollection()
        {
          try
          {
            CLS_Template_Field_Collection collection = new CLS_Template_Field_Collection();

            CLS_Template_Fields field = new CLS_Template_Fields();


            // First left-column header entry, at Y 5 with TabIndex 1. Later left-column entries
            // sit lower by multiples of 20 units, with TabIndex rising as Y does.
            field = new CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 5;
            // On every entry in this collection, Description and FieldName hold the same text.
            // Hide and Read_Only are false on all of them, so no entry is hidden or marked
            // read-only.
            field.Description = "CantidadConLetraSAT";
            field.FieldName = "CantidadConLetraSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            // 'E' marks the header group. Every entry up to ReceptorUsoCFDISAT uses it; the detail
            // group further down switches to 'D'.
            field.SectionType = 'E';
            field.TabIndex = 1;
            field.Width = 112;
            collection.Add(field);
            // A fresh instance is created before each block, so no two entries in the collection
            // share one object. Setting properties without this line would change the entry that
            // was just added.
            field = new CLS_Template_Fields();

            // Length 4000 here, where most text entries in the header use 500 or 255. Width is 112
            // on every entry in the collection.
            field.Coord_X = 5;
            field.Coord_Y = 25;
            field.Description = "CondicionesDePagoSAT";
            field.FieldName = "CondicionesDePagoSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 4000;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 2;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            // Y 65 = 5 + 3 × 20 with TabIndex 4: this entry goes on the fourth 20-unit row of the
            // left column.
            field.Coord_X = 5;
            field.Coord_Y = 65;
            field.Description = "DescuentoSAT";
            field.FieldName = "DescuentoSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 255;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 4;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            // The Emisor entries from here down to EmisorRFCSAT (Y 85 to 245, TabIndex 5 to 13)
            // form one block of TEXTO entries. Each has Length 500 except the postal code, which
            // has 300.
            field.Coord_X = 5;
            field.Coord_Y = 85;
            field.Description = "EmisorCalleSAT";
            field.FieldName = "EmisorCalleSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 5;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 5;
            field.Coord_Y = 105;
            field.Description = "EmisorCodigoPostalSAT";
            field.FieldName = "EmisorCodigoPostalSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 300;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 6;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 5;
            field.Coord_Y = 125;
            field.Description = "EmisorColoniaSAT";
            field.FieldName = "EmisorColoniaSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 7;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 5;
            field.Coord_Y = 145;
            field.Description = "EmisorEstadoSAT";
            field.FieldName = "EmisorEstadoSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 8;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 5;
            field.Coord_Y = 165;
            field.Description = "EmisorMunicipioSAT";
            field.FieldName = "EmisorMunicipioSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 9;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 5;
            field.Coord_Y = 185;
            field.Description = "EmisorNoExteriorSAT";
            field.FieldName = "EmisorNoExteriorSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 10;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 5;
            field.Coord_Y = 205;
            field.Description = "EmisorPaisSAT";
            field.FieldName = "EmisorPaisSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 11;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 5;
            field.Coord_Y = 225;
            field.Description = "EmisorRazonSocialSAT";
            field.FieldName = "EmisorRazonSocialSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 12;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            // Last left-column header entry, at Y 245 = 5 + 12 × 20. The header continues in the
            // right column.
            field.Coord_X = 5;
            field.Coord_Y = 245;
            field.Description = "EmisorRFCSAT";
            field.FieldName = "EmisorRFCSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 13;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            // The right column starts again at Y 5, with X 300, and carries on the TabIndex
            // sequence at 14. This is the only FECHA entry in the whole collection.
            field.Coord_X = 300;
            field.Coord_Y = 5;
            field.Description = "FechaTimbradoSAT";
            field.FieldName = "FechaTimbradoSAT";
            field.FieldType = "FECHA";
            field.Hide = false;
            field.Length = 255;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 14;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 300;
            field.Coord_Y = 25;
            field.Description = "FolioSAT";
            field.FieldName = "FolioSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 255;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 15;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 300;
            field.Coord_Y = 45;
            field.Description = "FormaDePagoSAT";
            field.FieldName = "FormaDePagoSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 16;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            // First NUMERO entry in the header. The NUMERO header entries are IdgMaestraSAT,
            // IvaSAT, SubtotalSAT and TotalSAT, all with Length 255.
            field.Coord_X = 300;
            field.Coord_Y = 65;
            field.Description = "IdgMaestraSAT";
            field.FieldName = "IdgMaestraSAT";
            field.FieldType = "NUMERO";
            field.Hide = false;
            field.Length = 255;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 17;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 300;
            field.Coord_Y = 85;
            field.Description = "IvaSAT";
            field.FieldName = "IvaSAT";
            field.FieldType = "NUMERO";
            field.Hide = false;
            field.Length = 255;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 18;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 300;
            field.Coord_Y = 105;
            field.Description = "SATNoCertificadoSAT";
            field.FieldName = "SATNoCertificadoSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 19;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            // The Receptor entries from here down to ReceptorRFCSAT (Y 125 to 285, TabIndex 20 to
            // 28) match the names of the Emisor block in the left column. Unlike there, the postal
            // code also has Length 500.
            field.Coord_X = 300;
            field.Coord_Y = 125;
            field.Description = "ReceptorCalleSAT";
            field.FieldName = "ReceptorCalleSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 20;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 300;
            field.Coord_Y = 145;
            field.Description = "ReceptorCodigoPostalSAT";
            field.FieldName = "ReceptorCodigoPostalSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 21;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 300;
            field.Coord_Y = 165;
            field.Description = "ReceptorColoniaSAT";
            field.FieldName = "ReceptorColoniaSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 22;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 300;
            field.Coord_Y = 185;
            field.Description = "ReceptorEstadoSAT";
            field.FieldName = "ReceptorEstadoSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 23;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 300;
            field.Coord_Y = 205;
            field.Description = "ReceptorMunicipioSAT";
            field.FieldName = "ReceptorMunicipioSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 24;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 300;
            field.Coord_Y = 225;
            field.Description = "ReceptorNoExteriorSAT";
            field.FieldName = "ReceptorNoExteriorSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 25;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 300;
            field.Coord_Y = 245;
            field.Description = "ReceptorPaisSAT";
            field.FieldName = "ReceptorPaisSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 26;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 300;
            field.Coord_Y = 265;
            field.Description = "ReceptorRazonSocialSAT";
            field.FieldName = "ReceptorRazonSocialSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 27;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 300;
            field.Coord_Y = 285;
            field.Description = "ReceptorRFCSAT";
            field.FieldName = "ReceptorRFCSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 28;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            // SelloCFDSAT, SATSelloSAT and UUIDSAT use Length 4000, as does CondicionesDePagoSAT
            // in the left column.
            field.Coord_X = 300;
            field.Coord_Y = 305;
            field.Description = "SelloCFDSAT";
            field.FieldName = "SelloCFDSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 4000;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 29;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 300;
            field.Coord_Y = 325;
            field.Description = "SATSelloSAT";
            field.FieldName = "SATSelloSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 4000;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 30;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 300;
            field.Coord_Y = 345;
            field.Description = "SerieSAT";
            field.FieldName = "SerieSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 255;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 31;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 300;
            field.Coord_Y = 365;
            field.Description = "SubtotalSAT";
            field.FieldName = "SubtotalSAT";
            field.FieldType = "NUMERO";
            field.Hide = false;
            field.Length = 255;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 32;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 300;
            field.Coord_Y = 385;
            field.Description = "TotalSAT";
            field.FieldName = "TotalSAT";
            field.FieldType = "NUMERO";
            field.Hide = false;
            field.Length = 255;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 33;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 300;
            field.Coord_Y = 405;
            field.Description = "UUIDSAT";
            field.FieldName = "UUIDSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 4000;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 34;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            // From ConfirmacionSAT on, Y keeps growing by 20 (425, 445, 465, 485), but TabIndex
            // stays at 35 for this entry and every later header entry.
            field.Coord_X = 300;
            field.Coord_Y = 425;
            field.Description = "ConfirmacionSAT";
            field.FieldName = "ConfirmacionSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 255;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 35;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 300;
            field.Coord_Y = 445;
            field.Description = "TipoRelacionSAT";
            field.FieldName = "TipoRelacionSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 255;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 35;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            // Length 8001 is the largest value in the collection; every other entry uses 4000 or
            // less.
            field.Coord_X = 300;
            field.Coord_Y = 465;
            field.Description = "CfdiRelacionadoUUIDSAT";
            field.FieldName = "CfdiRelacionadoUUIDSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 8001;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 35;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 300;
            field.Coord_Y = 485;
            field.Description = "ReceptorResidenciafiscalSAT";
            field.FieldName = "ReceptorResidenciafiscalSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 255;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 35;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 300;
            field.Coord_Y = 305;
            field.Description = "ReceptorNumRegIdTribSAT";
            field.FieldName = "ReceptorNumRegIdTribSAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 255;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 35;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 300;
            field.Coord_Y = 325;
            field.Description = "ReceptorUsoCFDISAT";
            field.FieldName = "ReceptorUsoCFDISAT";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 255;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'E';
            field.TabIndex = 35;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();


            // The detail section starts here with SectionType 'D'. Coord_Y and TabIndex start
            // again from 5 and 1, and the X position stays at 5 for every detail entry.
            field.Coord_X = 5;
            field.Coord_Y = 5;
            field.Description = "Cantidad";
            field.FieldName = "Cantidad";
            field.FieldType = "NUMERO";
            field.Hide = false;
            field.Length = 255;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'D';
            field.TabIndex = 1;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            // Descripcion is the only detail entry with Length 2000; the other detail TEXTO
            // entries use 500.
            field.Coord_X = 5;
            field.Coord_Y = 25;
            field.Description = "Descripcion";
            field.FieldName = "Descripcion";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 2000;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'D';
            field.TabIndex = 2;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 5;
            field.Coord_Y = 45;
            field.Description = "Importe";
            field.FieldName = "Importe";
            field.FieldType = "NUMERO";
            field.Hide = false;
            field.Length = 255;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'D';
            field.TabIndex = 3;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 5;
            field.Coord_Y = 65;
            field.Description = "noIdentificacion";
            field.FieldName = "noIdentificacion";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'D';
            field.TabIndex = 4;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 5;
            field.Coord_Y = 85;
            field.Description = "unidad";
            field.FieldName = "unidad";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'D';
            field.TabIndex = 5;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            field.Coord_X = 5;
            field.Coord_Y = 105;
            field.Description = "valorUnitario";
            field.FieldName = "valorUnitario";
            field.FieldType = "NUMERO";
            field.Hide = false;
            field.Length = 255;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'D';
            field.TabIndex = 6;
            field.Width = 112;
            collection.Add(field);
            // From ClaveProducto on, detail entries stop moving down. Most share Y 125 and
            // TabIndex 4. The exceptions are ClaveProdServ at Y 145, and IvaTraslado and
            // IEPSTraslado with TabIndex 8 and 12.
            field = new CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 125;
            field.Description = "ClaveProducto";
            field.FieldName = "ClaveProducto";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'D';
            field.TabIndex = 4;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 145;
            field.Description = "ClaveProdServ";
            field.FieldName = "ClaveProdServ";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'D';
            field.TabIndex = 4;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 125;
            field.Description = "ClaveUnidad";
            field.FieldName = "ClaveUnidad";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'D';
            field.TabIndex = 4;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();
            // DescuentoConcepto is NUMERO like Importe, but with Length 500 instead of 255. Every
            // NUMERO detail entry after it also uses 500.
            field.Coord_X = 5;
            field.Coord_Y = 125;
            field.Description = "DescuentoConcepto";
            field.FieldName = "DescuentoConcepto";
            field.FieldType = "NUMERO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'D';
            field.TabIndex = 4;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();
            // Five Traslado entries follow in this order: Base, Impuesto, TipoFactor, TasaoCuota,
            // Importe. Impuesto and TipoFactor are TEXTO and the other three are NUMERO. The
            // Retencion group further down repeats the same five suffixes with the same types.
            field.Coord_X = 5;
            field.Coord_Y = 125;
            field.Description = "TrasladoBase";
            field.FieldName = "TrasladoBase";
            field.FieldType = "NUMERO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'D';
            field.TabIndex = 4;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 125;
            field.Description = "TrasladoImpuesto";
            field.FieldName = "TrasladoImpuesto";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'D';
            field.TabIndex = 4;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 125;
            field.Description = "TrasladoTipoFactor";
            field.FieldName = "TrasladoTipoFactor";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'D';
            field.TabIndex = 4;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 125;
            field.Description = "TrasladoTasaoCuota";
            field.FieldName = "TrasladoTasaoCuota";
            field.FieldType = "NUMERO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'D';
            field.TabIndex = 4;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 125;
            field.Description = "TrasladoImporte";
            field.FieldName = "TrasladoImporte";
            field.FieldType = "NUMERO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'D';
            field.TabIndex = 4;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();

            // IvaTraslado and IEPSTraslado are the only entries in the collection that set
            // DefaultValue, both to "0". Every other entry keeps whatever DefaultValue a new
            // CLS_Template_Fields starts with.
            field.Coord_X = 5;
            field.Coord_Y = 125;
            field.Description = "IvaTraslado";
            field.FieldName = "IvaTraslado";
            field.FieldType = "NUMERO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.DefaultValue = "0";
            field.SectionType = 'D';
            field.TabIndex = 8;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 125;
            field.Description = "IEPSTraslado";
            field.FieldName = "IEPSTraslado";
            field.FieldType = "NUMERO";
            field.Hide = false;
            field.DefaultValue = "0";
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'D';
            field.TabIndex = 12;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();
            // Final group of the collection. RetencionImporte is the last entry added before the
            // collection is returned.
            field.Coord_X = 5;
            field.Coord_Y = 125;
            field.Description = "RetencionBase";
            field.FieldName = "RetencionBase";
            field.FieldType = "NUMERO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'D';
            field.TabIndex = 4;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 125;
            field.Description = "RetencionImpuesto";
            field.FieldName = "RetencionImpuesto";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'D';
            field.TabIndex = 4;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 125;
            field.Description = "RetencionTipoFactor";
            field.FieldName = "RetencionTipoFactor";
            field.FieldType = "TEXTO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'D';
            field.TabIndex = 4;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 125;
            field.Description = "RetencionTasaoCuota";
            field.FieldName = "RetencionTasaoCuota";
            field.FieldType = "NUMERO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'D';
            field.TabIndex = 4;
            field.Width = 112;
            collection.Add(field);
            field = new CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 125;
            field.Description = "RetencionImporte";
            field.FieldName = "RetencionImporte";
            field.FieldType = "NUMERO";
            field.Hide = false;
            field.Length = 500;
            field.Letter = "";
            field.Read_Only = false;
            field.SectionType = 'D';
            field.TabIndex = 4;
            field.Width = 112;
            collection.Add(field);

            // The collection holds 61 entries in the order they were added: 39 header entries
            // followed by 22 detail entries.
            return collection;
          }
          catch (Exception ex)
          {
            // Message-only rewrap. GetBookStructure, which calls this method, rewraps the result a
            // second time.
            throw new Exception(ex.Message);
          }
        }
    }
}
