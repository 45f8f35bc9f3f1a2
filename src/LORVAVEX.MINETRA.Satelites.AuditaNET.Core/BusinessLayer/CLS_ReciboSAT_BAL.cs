/*
 * Sets up the gRecibosSAT receipt book for the SAT data layer. The constructor points the
 * inherited gReciboDAL at CLS_ReciboSAT_DAL, and FindBy and both index methods go through it.
 * VerifyDefaultStored prepares the database: it recreates stored procedures from embedded scripts
 * and recomputes three folio counters. GetOrCreateDefaultFormatPrint registers or refreshes the
 * print report and its attached .rpt file. GetBookStructure packages the field list from
 * GetTemplateFieldCollection with the Version constant. Beyond gReciboDAL, the methods share only
 * m_fieldName and the inherited ConnectionString.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using System.Text;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Fixes the book name, field-name set, data layer and template of the shared receipt business
    /// class. Callers reach this behaviour through the base type's overridden members.
    /// </summary>
    public class CLS_ReciboSAT_BAL : LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_ReciboBAL
    {
        private System.Data.DataTable dt;
        /// <summary>
        /// Stamped onto the template in GetBookStructure, so the book structure reports whatever
        /// value this constant holds.
        /// </summary>
        private const string Version = "4.2.0.4";

        /// <summary>
        /// Identifies the book. GetBookStructure uses it both as the book's Name and as the
        /// template Description, so changing it renames both together.
        /// </summary>
        public override string BookName
        {
            get { return "gRecibosSAT"; }
        }
        /// <summary>
        /// Returns the CLS_RecbioSATFieldNames instance, typed as the base FieldNames. Every
        /// field-name string in GetTemplateFieldCollection is read through this property, so the
        /// template's names come from that instance.
        /// </summary>
        public override LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_ReciboInfo.FieldNames FieldName
        {
            get { return m_fieldName; }
        }

        /// <summary>
        /// Created once per business object and not reassigned here, so FieldName hands back the
        /// same instance for the object's lifetime.
        /// </summary>
        private CLS_RecbioSATFieldNames m_fieldName = new CLS_RecbioSATFieldNames();

        /// <summary>
        /// Replaces the inherited gReciboDAL with the SAT data-access object. FindBy,
        /// CreateIdComprobanteIndex and CreateClaveNominaIndex reach CLS_ReciboSAT_DAL only because
        /// of this assignment.
        /// </summary>
        public CLS_ReciboSAT_BAL()
        {
            gReciboDAL = new CLS_ReciboSAT_DAL();
        }
        /// <summary>
        /// Brings the database to the state this book expects. Each call re-runs the five procedure
        /// scripts and recomputes the three folio counters, so a repeated call repeats that work
        /// instead of skipping it.
        /// </summary>
        public override void VerifyDefaultStored()
        {
            // AUDITANET_GET_GMAESTRA is created only when no object of that name exists. An
            // existing one is left in place rather than replaced.
            if (!verifyIfStoredExists("AUDITANET_GET_GMAESTRA"))
                SqlHelper.ExecuteNonQuery(Properties.Resources.GetgMaestra_Auditanet, ConnectionString);

            //VERIFICAMOS SI EXISTE EL PROCEDIMIENTO PARA ELIMINARLO EN CASO QUE EXISTA
            if (verifyIfStoredExists("AUDITANET_GET_COMPROBANTE"))
                SqlHelper.ExecuteNonQuery("DROP PROC AUDITANET_GET_COMPROBANTE", ConnectionString);
            // Each drop is guarded by its own existence check. A procedure that is absent is
            // simply skipped, instead of letting DROP PROC raise an error for a missing object.
            if (verifyIfStoredExists("AUDITANET_GET_RECIBOS_DEDUCCION"))
                SqlHelper.ExecuteNonQuery("DROP PROC AUDITANET_GET_RECIBOS_DEDUCCION", ConnectionString);
            if (verifyIfStoredExists("AUDITANET_GET_RECIBOS_PERCEPCION"))
                SqlHelper.ExecuteNonQuery("DROP PROC AUDITANET_GET_RECIBOS_PERCEPCION", ConnectionString);
            if (verifyIfStoredExists("GUARDATA_GET_RECIBOS_DEDUCCION"))
                SqlHelper.ExecuteNonQuery("DROP PROC GUARDATA_GET_RECIBOS_DEDUCCION", ConnectionString);
            if (verifyIfStoredExists("GUARDATA_GET_RECIBOS_PERCEPCION"))
                SqlHelper.ExecuteNonQuery("DROP PROC GUARDATA_GET_RECIBOS_PERCEPCION", ConnectionString);

            // These five scripts run unconditionally and only after all of the drops. On every
            // call they therefore execute against a database from which the five procedure names
            // above have just been removed.
            SqlHelper.ExecuteNonQuery(Properties.Resources.GetComprobante_Auditanet, ConnectionString);
            SqlHelper.ExecuteNonQuery(Properties.Resources.GetDeducciones_Auditanet, ConnectionString);
            SqlHelper.ExecuteNonQuery(Properties.Resources.GetPercepciones_Auditanet, ConnectionString);
            SqlHelper.ExecuteNonQuery(Properties.Resources.GetDeducciones_Guardata, ConnectionString);
            SqlHelper.ExecuteNonQuery(Properties.Resources.GetPercepciones_Guardata, ConnectionString);

            // Sets the next folio of the active gmaestraSAT block to one more than the highest
            // NUM_DOC. With a top NUM_DOC of 41, FOL_ACT becomes 42. On an empty table, isnull
            // turns the missing maximum into 0, giving 1. Rows whose ESTATUS is not 'A' are left
            // alone.
            SqlHelper.ExecuteNonQuery ("UPDATE DBCONF_BLOQ SET FOL_ACT = (SELECT isnull(MAX(NUM_DOC), 0) FROM gmaestraSAT) + 1 WHERE DES_BLOQ = 'gmaestraSAT' AND ESTATUS = 'A'", ConnectionString);
            // Same rule for Aud_ImpuestosTraslados: FOL_ACT becomes MAX(NUM_DOC) + 1, or 1 when
            // the table has no rows.
            SqlHelper.ExecuteNonQuery ( "UPDATE DBCONF_BLOQ SET FOL_ACT = (SELECT isnull(MAX(NUM_DOC), 0) FROM Aud_ImpuestosTraslados) + 1 WHERE DES_BLOQ = 'Aud_ImpuestosTraslados' AND ESTATUS = 'A'",ConnectionString );
            // Same rule for Aud_ImpuestosRetenciones. All three counters are recomputed on each
            // call, so they follow the NUM_DOC values the tables hold at that moment.
            SqlHelper .ExecuteNonQuery ("UPDATE DBCONF_BLOQ SET FOL_ACT = (SELECT isnull(MAX(NUM_DOC),0) FROM Aud_ImpuestosRetenciones) + 1 WHERE DES_BLOQ = 'Aud_ImpuestosRetenciones' AND ESTATUS = 'A'",ConnectionString);
            
        }
        /// <summary>
        /// Finds the GetRecibosSAT report by name or starts a new one, then overwrites its name,
        /// description, type and SQL. When the report's ActualizarPorChk flag is set, it also saves
        /// the report with its single question and attaches the embedded .rpt file. Returns the
        /// existing or saved report Id, or 0 when nothing supplies one.
        /// </summary>
        public override int GetOrCreateDefaultFormatPrint()
        {
            // Stays 0 unless Save or an Id already on the report supplies a value. In that case 0
            // is what the method returns.
            int reportId = 0;

            // The report runs this stored procedure with one parameter. Its name, @gMaestraIds,
            // must match the FilterName of the question built below for the value to reach the
            // procedure.
            string sql = "EXEC [DBO].[RPT_USP_GetReciboAuditaNET] @gMaestraIds";

            CLS_ReportBAL reportBAL = new CLS_ReportBAL();
            string reportName = "GetRecibosSAT";
            // Looked up by the same fixed name that is written back onto the report object a few
            // steps later.
            CLS_ReportInfo reportInfo = reportBAL.GetReport(reportName);
            // A null result and one whose Id is 0 or less are both treated as not found, and both
            // are replaced by a fresh CLS_ReportInfo.
            if (reportInfo == null || !(reportInfo.Id > 0))
            {
                reportInfo = new CLS_ReportInfo();
            }

            // These four properties are overwritten even on an existing report. Any other value
            // stored for them is replaced once the report is saved again.
            reportInfo.Name = reportName;
            reportInfo.Description = "Formato de impresion de recibos de nómina";
            reportInfo.ReportType = CLS_ReportInfo.eReportType.Sql;
            reportInfo.SQLStatement = sql;

            List<CLS_ReportQuestionInfo> questions = new List<CLS_ReportQuestionInfo>();
            CLS_ReportQuestionInfo question;

            // The only question supplies @gMaestraIds as a TEXTO value compared with '='. Its
            // FilterName is the same string as the parameter in the SQL statement.
            question = new CLS_ReportQuestionInfo();
            question.FilterName = "@gMaestraIds";
            question.FilterPrompt = "Maestras Id";
            question.FieldType = "TEXTO";
            question.CompareOperator = "=";
            questions.Add(question);

            // The report and its question list are saved only when ActualizarPorChk is set on the
            // report object. Otherwise the list is built but not stored.
            if (reportInfo.ActualizarPorChk) reportId = reportBAL.Save(reportInfo, questions);
            // An Id already on the report object takes precedence over Save's return value. For a
            // new report with ActualizarPorChk false, both checks fail and reportId stays 0.
            if (reportInfo.Id > 0) reportId = reportInfo.Id;

            // The .rpt binary is attached under the same ActualizarPorChk condition. It is keyed
            // by the table name dbCONF_REPORTES and reportId, which ties it to the report handled
            // above.
            if (reportInfo.ActualizarPorChk)
            {

                byte[] binData = Properties.Resources.ReciboAuditanetRPT_V12_8;
                CLS_FileAttach fileAttach = new CLS_FileAttach();
                // Looks for an attachment already stored for this report so that the save can
                // reuse it. A null result or one with Id not above 0 leads to a new attachment
                // object.
                CLS_FileAttachInfo fileAttachInfo = fileAttach.GetFileAttach("dbCONF_REPORTES", reportId, false);
                if (fileAttachInfo == null || !(fileAttachInfo.Id > 0))
                    fileAttachInfo = new CLS_FileAttachInfo() { ProgramSec = "dbCONF_REPORTES", IdSec = reportId };
                // Set again here so that an attachment found by the lookup also carries these
                // keys, not only a newly created one.
                fileAttachInfo.ProgramSec = "dbCONF_REPORTES";
                fileAttachInfo.IdSec = reportId;
                // On every refresh the attachment gets the local time and the embedded file, so
                // the stored report file follows the resource built into this assembly.
                fileAttachInfo.AttachDate = DateTime.Now;
                fileAttachInfo.FileName = "ReciboAuditanetRPT_V12_8.rpt";
                fileAttachInfo.FileData = binData;
                fileAttach.Save(fileAttachInfo);

            }
            if (reportInfo.Description.CompareTo("Formato de impresion de recibos de nómina") != 0)
            {
                reportInfo.Description = "Formato de impresion de recibos de nómina";
                CLS_ReportQuestionInfo rqi = new CLS_ReportQuestionInfo();
                rqi.ReportId = reportInfo.Id;
                CLS_ReportQuestionDAL qDAL = new CLS_ReportQuestionDAL();
                List<CLS_ReportQuestionInfo>qInfoList= qDAL.FindBy(rqi);
                CLS_ReportQuestionInfo qInfo=qInfoList.First();
                qInfo.FilterName = "@gMaestraIds";
                qInfo.FieldType = "TEXTO";
                if (reportInfo.ActualizarPorChk)
                {
                    qDAL.Update(qInfo);
                
                }
            }

            return reportId;
        }

        /// <summary>
        /// Uses its own new CLS_ReciboSAT_DAL rather than gReciboDAL. Both are that same type, so
        /// the update reaches the same data-access class the rest of this object uses.
        /// </summary>
        public  void ActualizarComprobanteIdXUUID(string claveNomina, string uuid)
        {
            CLS_ReciboSAT_DAL reciboSATDAL = new CLS_ReciboSAT_DAL();
            reciboSATDAL.ActualizarComprobanteIdXUUID(claveNomina, uuid);
        }
        /// <summary>
        /// Passes the filter object straight to gReciboDAL, which the constructor set to
        /// CLS_ReciboSAT_DAL, and returns its list as received.
        /// </summary>
        public override List<CLS_ReciboInfo> FindBy(CLS_ReciboInfo ReciboInfo)
        {
            return gReciboDAL.FindBy(ReciboInfo);
        }
        /// <summary>
        /// Delegates to the SAT data layer set up in the constructor and returns its result
        /// unchanged.
        /// </summary>
        public override bool CreateIdComprobanteIndex()
        {
            return gReciboDAL.CreateIdComprobanteIndex();
        }

        /// <summary>
        /// Same delegation as CreateIdComprobanteIndex, here for the ClaveNomina index.
        /// </summary>
        public override bool CreateClaveNominaIndex()
        {
            return gReciboDAL.CreateClaveNominaIndex();
        }
        /// <summary>
        /// Returns true when sysobjects holds any object with exactly this name, whatever its kind.
        /// A table or view with the same name also counts. Used by VerifyDefaultStored before each
        /// create or drop.
        /// </summary>
        private bool verifyIfStoredExists(string StoredName)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // The name is embedded as a string literal with each single quote doubled, and
                // null becomes an empty string. For example, A'B is written as 'A''B'.
                sb.AppendLine("IF EXISTS (SELECT * FROM sysobjects WHERE name='" + (StoredName ?? string.Empty).Replace("'", "''") + "') BEGIN");
                sb.AppendLine("SELECT 1");
                sb.AppendLine("END");
                sb.AppendLine("ELSE BEGIN");
                sb.AppendLine("SELECT 0");
                sb.AppendLine("END");
                // The batch yields 1 or 0, which Convert.ToBoolean turns into true or false
                // respectively.
                return Convert.ToBoolean( SqlHelper.ExecuteScalar(sb.ToString(), ConnectionString));


            }
            catch (Exception ex)
            {
                // Any failure reaches the caller as a plain Exception carrying the same message,
                // not as the original exception type.
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Builds the book record and its template, then wraps them together with the caller's
        /// AssemblyName. The fields come from GetTemplateFieldCollection, so a field change shows
        /// up here without editing this method.
        /// </summary>
        public override CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                CLS_BookInfo BookInfo = new CLS_BookInfo();
                BookInfo.Description = "Recibos importados";
                BookInfo.IsForModule = true;
                BookInfo.Name = BookName;
                CLS_Template Template = new CLS_Template();
                // BookName is reused as the template Description, so the book and its template
                // always carry the same name.
                Template.Description = BookName;
                Template.Fields = GetTemplateFieldCollection();
                // Ties the template to the Version constant, so the structure returned reports the
                // value declared at the top of the class.
                Template.Version = Version;
                // Passes a separate fixed label alongside the book record and the template. That
                // label differs from the BookInfo Description set above.
                CLS_BookStructure Structure = new CLS_BookStructure(AssemblyName, BookInfo, "Recibos emitidas", Template);
                return Structure;
            }
            catch (Exception ex)
            {
                // A failure while building is rethrown with the text 'GetBookStructure: ' in front
                // of the original message, so the method name appears in the error text.
                throw new Exception(string.Format("GetBookStructure: {0}", ex.Message));
            }
        }
        /// <summary>
        /// Builds the template's field list, one field per block, and hands it to GetBookStructure.
        /// In every block Description equals FieldName, SectionType is 'E', Width is 112 and
        /// Read_Only is false. Two columns are laid out: Coord_X 300, descending from Coord_Y 745,
        /// and Coord_X 5, descending from Coord_Y 665.
        /// </summary>
        public override CLS_Template_Field_Collection GetTemplateFieldCollection()
        {
            try
            {
                CLS_Template_Field_Collection FieldCollection = new CLS_Template_Field_Collection();
                // One variable is reused for every field. Each block points it at a new object
                // before filling it in, so every Add stores a distinct object.
                CLS_Template_Fields Field;
                // First field of the Coord_X 300 column, which starts at Coord_Y 745 and mostly
                // steps down by 20 per field. IsInGuardata is a hidden NUMERO field of length 100
                // with TabIndex 66.
                Field = new CLS_Template_Fields();
                //****************************FIELD**************************   
                Field.Coord_X = 300;
                Field.Coord_Y = 745;
                Field.Description = FieldName.IsInGuardata;
                Field.FieldName = FieldName.IsInGuardata;
                Field.FieldType = "NUMERO";
                Field.Hide = true;
                Field.Length = 100;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 66;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // Version is hidden like IsInGuardata and has the same Coord_Y 745 and TabIndex
                // 66, but is typed TEXTO.
                Field = new CLS_Template_Fields();
                //****************************FIELD**************************   
                Field.Coord_X = 300;
                Field.Coord_Y = 745;
                Field.Description = FieldName.Version;
                Field.FieldName = FieldName.Version;
                Field.FieldType = "TEXTO";
                Field.Hide = true;
                Field.Length = 100;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 66;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // Series_Folios is the first visible field. It is also at 745 with TabIndex 66, so
                // three fields use that row before the column moves down.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************   
                Field.Coord_X = 300;
                Field.Coord_Y = 745;
                Field.Description = FieldName.Series_Folios;
                Field.FieldName = FieldName.Series_Folios;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 100;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 66;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // IsCanceled starts the downward steps: 745 − 20 = 725, with TabIndex lowered to
                // 65.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************   
                Field.Coord_X = 300;
                Field.Coord_Y = 725;
                Field.Description = FieldName.IsCanceled;
                Field.FieldName = FieldName.IsCanceled;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 100;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 65;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // ComprobanteBookId is one step lower, 725 − 20 = 705, and keeps TabIndex 65.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************   
                Field.Coord_X = 300;
                Field.Coord_Y = 705;
                Field.Description = FieldName.ComprobanteBookId;
                Field.FieldName = FieldName.ComprobanteBookId;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 100;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 65;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // ComprobanteId is at 705 − 20 = 685 with TabIndex 64. Like the two fields before
                // it, it is a NUMERO field of length 100.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************   
                Field.Coord_X = 300;
                Field.Coord_Y = 685;
                Field.Description = FieldName.ComprobanteId;
                Field.FieldName = FieldName.ComprobanteId;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 100;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 64;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // ConceptoPago at 665 is the first TEXTO field after the numeric ones. Its length
                // is still 100, with TabIndex 63.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 665;
                Field.Description = FieldName.ConceptoPago;
                Field.FieldName = FieldName.ConceptoPago;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 100;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 63;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // ClaveNomina is given length 300, three times the 100 of the fields around it. It
                // sits at 645 with TabIndex 62.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************   
                Field.Coord_X = 300;
                Field.Coord_Y = 645;
                Field.Description = FieldName.ClaveNomina;
                Field.FieldName = FieldName.ClaveNomina;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 300;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 62;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // FormaPago is at 625, a TEXTO field of length 100 with TabIndex 61.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************   
                Field.Coord_X = 300;
                Field.Coord_Y = 625;
                Field.Description = FieldName.FormaPago;
                Field.FieldName = FieldName.FormaPago;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 100;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 61;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // CondicionesDePago steps down to 605 but keeps TabIndex 61, the value FormaPago
                // already uses.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 605;
                Field.Description = FieldName.CondicionesDePago;
                Field.FieldName = FieldName.CondicionesDePago;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 100;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 61;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // MetodoPago is at 585 with TabIndex 60, and is the last of the length-100 fields
                // in this stretch of the column.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************   
                Field.Coord_X = 300;
                Field.Coord_Y = 585;
                Field.Description = FieldName.MetodoPago;
                Field.FieldName = FieldName.MetodoPago;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 100;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 60;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // ErrorMessage gets the largest length in the template, 4000, against 100 for its
                // neighbours. It sits at 565 with TabIndex 59.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************   
                Field.Coord_X = 300;
                Field.Coord_Y = 565;
                Field.Description = FieldName.ErrorMessage;
                Field.FieldName = FieldName.ErrorMessage;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 4000;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 59;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // NoInterior is the shortest field, length 30. It sits at 565 − 20 = 545 and keeps
                // TabIndex 59, the value ErrorMessage uses.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 545;
                Field.Description = FieldName.NoInterior;
                Field.FieldName = FieldName.NoInterior;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 30;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 59;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // IdBitacora is a NUMERO field of length 70 with Letter 'S'. From here on, most
                // fields in this column use length 70 instead of 100.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 525;
                Field.Description = FieldName.IdBitacora;
                Field.FieldName = FieldName.IdBitacora;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "S";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 57;
                Field.Width = 112;
                FieldCollection.Add(Field);


                // IdOperation is TEXTO with Letter 'V'. It uses Coord_Y 525 and TabIndex 57, the
                // same values as IdBitacora.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 525;
                Field.Description = FieldName.IdOperation;
                Field.FieldName = FieldName.IdOperation;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "V";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 57;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // Folio moves to 505 with TabIndex 56. It is TEXTO with an empty Letter.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 505;
                Field.Description = FieldName.Folio;
                Field.FieldName = FieldName.Folio;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 56;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // Procesado is the only field given a DefaultValue here, the string "0". It is a
                // NUMERO field with Letter 'R', at 485 with TabIndex 55.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 485;
                Field.Description = FieldName.Procesado;
                Field.FieldName = FieldName.Procesado;
                Field.FieldType = "NUMERO";
                Field.DefaultValue = "0";

                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "R";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 55;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // Total is at 465 with Letter 'Q' and TabIndex 53. Going down this column, the
                // Letters of the numeric fields run Q, P, N, M, L, K.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 465;
                Field.Description = FieldName.Total;
                Field.FieldName = FieldName.Total;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "Q";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 53;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // TipoRegimen is at 445 and keeps TabIndex 53, the value Total uses.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 445;
                Field.Description = FieldName.TipoRegimen;
                Field.FieldName = FieldName.TipoRegimen;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 53;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // TipoPercepcion_Deduccion is at 425 with TabIndex 52, a TEXTO field of length 70.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 425;
                Field.Description = FieldName.TipoPercepcion_Deduccion;
                Field.FieldName = FieldName.TipoPercepcion_Deduccion;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 52;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // TipoMovimiento is at 405 with TabIndex 51, one step below
                // TipoPercepcion_Deduccion.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 405;
                Field.Description = FieldName.TipoMovimiento;
                Field.FieldName = FieldName.TipoMovimiento;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 51;
                Field.Width = 112;
                FieldCollection.Add(Field);


                // TipoJornada is at 385 with TabIndex 50. Coord_Y keeps dropping by 20 per field
                // down this column.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 385;
                Field.Description = FieldName.TipoJornada;
                Field.FieldName = FieldName.TipoJornada;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 50;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // TipoIncapacidad is a NUMERO field with Letter 'P', at 365 with TabIndex 49.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 365;
                Field.Description = FieldName.TipoIncapacidad;
                Field.FieldName = FieldName.TipoIncapacidad;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "P";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 49;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // TipoHorasExtra has Hide assigned twice. The later assignment, true, is the one
                // that holds, so this field ends up hidden like IsInGuardata and Version.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 345;
                Field.Description = FieldName.TipoHorasExtra;
                Field.FieldName = FieldName.TipoHorasExtra;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Hide = true;
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 48;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // TipodeCambio is at 325, a NUMERO field with Letter 'N' and TabIndex 47.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 325;
                Field.Description = FieldName.TipodeCambio;
                Field.FieldName = FieldName.TipodeCambio;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "N";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 47;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // TipoContrato is at 305 with TabIndex 46, a TEXTO field of length 70.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 305;
                Field.Description = FieldName.TipoContrato;
                Field.FieldName = FieldName.TipoContrato;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 46;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // Sucursal is at 285 with TabIndex 45.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 285;
                Field.Description = FieldName.Sucursal;
                Field.FieldName = FieldName.Sucursal;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 45;
                Field.Width = 112;
                FieldCollection.Add(Field);

                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 265;
                Field.Description = FieldName.Sucursal;
                Field.FieldName = FieldName.Sucursal;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 45;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // Subtotal is at 245, a NUMERO field with Letter 'M' and TabIndex 44.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 245;
                Field.Description = FieldName.Subtotal;
                Field.FieldName = FieldName.Subtotal;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "M";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 44;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // Serie is at 225 with TabIndex 43. Series_Folios near the top of the column is a
                // separate field with its own name.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 225;
                Field.Description = FieldName.Serie;
                Field.FieldName = FieldName.Serie;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 43;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // SalarioDiarioIntegrado is at 205, a NUMERO field with Letter 'L' and TabIndex
                // 42.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 205;
                Field.Description = FieldName.SalarioDiarioIntegrado;
                Field.FieldName = FieldName.SalarioDiarioIntegrado;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "L";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 42;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // SalarioBaseCotApor is at 185, a NUMERO field with Letter 'K' and TabIndex 41. It
                // is the last Letter in this column's descending run.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 185;
                Field.Description = FieldName.SalarioBaseCotApor;
                Field.FieldName = FieldName.SalarioBaseCotApor;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "K";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 41;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // RiesgoPuesto is at 165 with TabIndex 40, a TEXTO field of length 70.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 165;
                Field.Description = FieldName.RiesgoPuesto;
                Field.FieldName = FieldName.RiesgoPuesto;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 40;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // RFC is at 145 with TabIndex 39, a TEXTO field of length 70.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 145;
                Field.Description = FieldName.RFC;
                Field.FieldName = FieldName.RFC;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 39;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // RegistroPatronal is at 125 with TabIndex 38.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 125;
                Field.Description = FieldName.RegistroPatronal;
                Field.FieldName = FieldName.RegistroPatronal;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 38;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // RfcPatronOrigen uses Coord_Y 125 and TabIndex 38, the same values as
                // RegistroPatronal.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 125;
                Field.Description = FieldName.RfcPatronOrigen;
                Field.FieldName = FieldName.RfcPatronOrigen;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 38;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // Referencia is at 105 with TabIndex 37.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 105;
                Field.Description = FieldName.Referencia;
                Field.FieldName = FieldName.Referencia;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 37;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // RazonSocial gets length 200 instead of 70. It sits at 85 with TabIndex 36.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 85;
                Field.Description = FieldName.RazonSocial;
                Field.FieldName = FieldName.RazonSocial;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 200;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 36;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // Puesto also has length 200, at 65 with TabIndex 35.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 65;
                Field.Description = FieldName.Puesto;
                Field.FieldName = FieldName.Puesto;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 200;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 35;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // PeriodicidadPago is at 45 with TabIndex 34.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 45;
                Field.Description = FieldName.PeriodicidadPago;
                Field.FieldName = FieldName.PeriodicidadPago;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 34;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // Pais ends the Coord_X 300 column at Coord_Y 25 with TabIndex 33. From 745 down
                // to 25 is 720, which is 36 steps of 20.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 300;
                Field.Coord_Y = 25;
                Field.Description = FieldName.Pais;
                Field.FieldName = FieldName.Pais;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 33;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // NumSeguridadSocial opens the second column at Coord_X 5, starting at Coord_Y 665
                // rather than 745. TabIndex continues downward from the first column, here 32.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 665;
                Field.Description = FieldName.NumSeguridadSocial;
                Field.FieldName = FieldName.NumSeguridadSocial;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 32;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // NumEmpleado is at 665 − 20 = 645 with TabIndex 31.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 645;
                Field.Description = FieldName.NumEmpleado;
                Field.FieldName = FieldName.NumEmpleado;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 31;
                Field.Width = 112;
                FieldCollection.Add(Field);


                // NumDiasPagados is a NUMERO field with Letter 'J', at 625 with TabIndex 30. Going
                // down this column, the numeric Letters run J, H, G, F, E, D, C, B, A.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 625;
                Field.Description = FieldName.NumDiasPagados;
                Field.FieldName = FieldName.NumDiasPagados;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "J";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 30;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // NoExterior is at 605 with TabIndex 29.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 605;
                Field.Description = FieldName.NoExterior;
                Field.FieldName = FieldName.NoExterior;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 29;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // NoControl is the one field whose Letter is never assigned, so it keeps whatever
                // value a new CLS_Template_Fields starts with. It has length 100, at 585 with
                // TabIndex 28.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 585;
                Field.Description = FieldName.NoControl;
                Field.FieldName = FieldName.NoControl;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 100;
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 28;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // Municipio is at 565 with TabIndex 27.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 565;
                Field.Description = FieldName.Municipio;
                Field.FieldName = FieldName.Municipio;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 27;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // Moneda is at 545 with TabIndex 26.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 545;
                Field.Description = FieldName.Moneda;
                Field.FieldName = FieldName.Moneda;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 26;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // Localidad is at 525 with TabIndex 25.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 525;
                Field.Description = FieldName.Localidad;
                Field.FieldName = FieldName.Localidad;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 25;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // IVAImporte is at 505, a NUMERO field with Letter 'H' and TabIndex 24.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 505;
                Field.Description = FieldName.IVAImporte;
                Field.FieldName = FieldName.IVAImporte;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "H";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 24;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // ImportePagadoHorasExtra is at 485 with Letter 'G' and TabIndex 23.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 485;
                Field.Description = FieldName.ImportePagadoHorasExtra;
                Field.FieldName = FieldName.ImportePagadoHorasExtra;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "G";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 23;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // ImporteGravado is at 465 with Letter 'F' and TabIndex 22.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 465;
                Field.Description = FieldName.ImporteGravado;
                Field.FieldName = FieldName.ImporteGravado;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "F";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 22;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // ImporteExento is at 445 with Letter 'E' and TabIndex 21.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 445;
                Field.Description = FieldName.ImporteExento;
                Field.FieldName = FieldName.ImporteExento;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "E";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 21;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // HorasExtra is at 425, a NUMERO field with Letter 'D' and TabIndex 20.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 425;
                Field.Description = FieldName.HorasExtra;
                Field.FieldName = FieldName.HorasExtra;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "D";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 20;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // FechaPago is the first FECHA field, at 405 with TabIndex 19.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 405;
                Field.Description = FieldName.FechaPago;
                Field.FieldName = FieldName.FechaPago;
                Field.FieldType = "FECHA";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 19;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // FechaInicioRelLaboral is a FECHA field at 385 with TabIndex 18.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 385;
                Field.Description = FieldName.FechaInicioRelLaboral;
                Field.FieldName = FieldName.FechaInicioRelLaboral;
                Field.FieldType = "FECHA";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 18;
                Field.Width = 112;
                FieldCollection.Add(Field);

                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 365;
                Field.Description = FieldName.FechaInicioRelLaboral;
                Field.FieldName = FieldName.FechaInicioRelLaboral;
                Field.FieldType = "FECHA";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 17;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // FechaInicialPago is a FECHA field at 345 with TabIndex 16.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 345;
                Field.Description = FieldName.FechaInicialPago;
                Field.FieldName = FieldName.FechaInicialPago;
                Field.FieldType = "FECHA";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 16;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // FechaFinalPago is a FECHA field at 345 − 20 = 325 with TabIndex 15.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 325;
                Field.Description = FieldName.FechaFinalPago;
                Field.FieldName = FieldName.FechaFinalPago;
                Field.FieldType = "FECHA";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 15;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // Estado is at 305 with TabIndex 14.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 305;
                Field.Description = FieldName.Estado;
                Field.FieldName = FieldName.Estado;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 14;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // Email is the only field with IsEmail set to true. It is a TEXTO field of length
                // 70 at 285 with TabIndex 13.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 285;
                Field.Description = FieldName.Email;
                Field.FieldName = FieldName.Email;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.IsEmail = true;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 13;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // DiasIncapacidad is at 265, a NUMERO field with Letter 'C' and TabIndex 12.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 265;
                Field.Description = FieldName.DiasIncapacidad;
                Field.FieldName = FieldName.DiasIncapacidad;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "C";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 12;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // DiasHorasExtra is at 245 with Letter 'B' and keeps TabIndex 12, the value
                // DiasIncapacidad uses.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 245;
                Field.Description = FieldName.DiasHorasExtra;
                Field.FieldName = FieldName.DiasHorasExtra;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "B";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 12;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // DescuentoIncapacidad is at 225 with Letter 'A', the last letter of this column's
                // descending run, and TabIndex 11.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 225;
                Field.Description = FieldName.DescuentoIncapacidad;
                Field.FieldName = FieldName.DescuentoIncapacidad;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "A";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 11;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // Departamento has length 200 and sits at 205 with TabIndex 10.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 205;
                Field.Description = FieldName.Departamento;
                Field.FieldName = FieldName.Departamento;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 200;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 10;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // CURP is at 185 with TabIndex 9, a TEXTO field of length 70.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 185;
                Field.Description = FieldName.CURP;
                Field.FieldName = FieldName.CURP;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 9;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // Concepto has length 200 and sits at 165 with TabIndex 8. ConceptoPago and
                // OtroPagoConcepto are separate fields.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 165;
                Field.Description = FieldName.Concepto;
                Field.FieldName = FieldName.Concepto;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 200;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 8;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // Colonia is at 145 with TabIndex 7.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 145;
                Field.Description = FieldName.Colonia;
                Field.FieldName = FieldName.Colonia;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 7;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // CodigoPostal is typed TEXTO rather than NUMERO, with length 70. It sits at 125
                // with TabIndex 6.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 125;
                Field.Description = FieldName.CodigoPostal;
                Field.FieldName = FieldName.CodigoPostal;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 6;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // Clave is at 105 with TabIndex 5.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 105;
                Field.Description = FieldName.Clave;
                Field.FieldName = FieldName.Clave;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 5;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // CLABE is at 85 with TabIndex 4, a TEXTO field of length 70.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 85;
                Field.Description = FieldName.CLABE;
                Field.FieldName = FieldName.CLABE;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 4;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // Calle is at 65 with TabIndex 3.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 65;
                Field.Description = FieldName.Calle;
                Field.FieldName = FieldName.Calle;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 3;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // Banco is at 45 with TabIndex 2.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 45;
                Field.Description = FieldName.Banco;
                Field.FieldName = FieldName.Banco;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 2;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // CuentaBancaria uses Coord_Y 45 and TabIndex 2, the same values as Banco.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 45;
                Field.Description = FieldName.CuentaBancaria;
                Field.FieldName = FieldName.CuentaBancaria;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 2;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // Antiguedad is TEXTO at Coord_Y 25 with TabIndex 1, the bottom row of the second
                // column.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.Antiguedad;
                Field.FieldName = FieldName.Antiguedad;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 70;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // From TipoNomina on, every remaining field uses Coord_X 5, Coord_Y 25 and
                // TabIndex 1. All have length 50 except two TEXTO fields of length 500. TipoNomina
                // is the first CLAVE field.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.TipoNomina;
                Field.FieldName = FieldName.TipoNomina;
                Field.FieldType = "CLAVE";
                Field.Hide = false;
                Field.Length = 50;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // EmisorCurp is another CLAVE field of length 50 with an empty Letter.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.EmisorCurp;
                Field.FieldName = FieldName.EmisorCurp;
                Field.FieldType = "CLAVE";
                Field.Hide = false;
                Field.Length = 50;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // OrigenRecurso is TEXTO with length 500, one of the two long fields in this
                // trailing group.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.OrigenRecurso;
                Field.FieldName = FieldName.OrigenRecurso;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 500;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);


                // MontoRecursoPropio is a NUMERO field with Letter 'T'. Letters in this trailing
                // group go on from T and U up to Z, then to two-letter codes.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.MontoRecursoPropio;
                Field.FieldName = FieldName.MontoRecursoPropio;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 50;
                Field.Letter = "T";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);


                // Sindicalizado is a CLAVE field of length 50 with an empty Letter.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.Sindicalizado;
                Field.FieldName = FieldName.Sindicalizado;
                Field.FieldType = "CLAVE";
                Field.Hide = false;
                Field.Length = 50;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // ClaveEntFed is a CLAVE field of length 50 with an empty Letter.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.ClaveEntFed;
                Field.FieldName = FieldName.ClaveEntFed;
                Field.FieldType = "CLAVE";
                Field.Hide = false;
                Field.Length = 50;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // SubRFCLabora is a CLAVE field of length 50 with an empty Letter.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.SubRFCLabora;
                Field.FieldName = FieldName.SubRFCLabora;
                Field.FieldType = "CLAVE";
                Field.Hide = false;
                Field.Length = 50;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);


                // SubPorcentajeTiempo is a NUMERO field with Letter 'U'.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.SubPorcentajeTiempo;
                Field.FieldName = FieldName.SubPorcentajeTiempo;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 50;
                Field.Letter = "U";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // AccionValorMercado is a NUMERO field of length 50.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.AccionValorMercado;
                Field.FieldName = FieldName.AccionValorMercado;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 50;
                Field.Letter = "V";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // AccionPrecioAlOtorgarse is a NUMERO field with Letter 'W'.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.AccionPrecioAlOtorgarse;
                Field.FieldName = FieldName.AccionPrecioAlOtorgarse;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 50;
                Field.Letter = "W";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // JubilacionTotalPagado takes Letter 'X'. The five Jubilacion fields take X, Y, Z,
                // AA and AB in the order they are added.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.JubilacionTotalPagado;
                Field.FieldName = FieldName.JubilacionTotalPagado;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 50;
                Field.Letter = "X";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // JubilacionTotalPacialidad takes Letter 'Y'.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.JubilacionTotalPacialidad;
                Field.FieldName = FieldName.JubilacionTotalPacialidad;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 50;
                Field.Letter = "Y";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // JubilacionMontoDiario takes 'Z', the last single-letter code.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.JubilacionMontoDiario;
                Field.FieldName = FieldName.JubilacionMontoDiario;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 50;
                Field.Letter = "Z";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // JubilacionIngresoAcumulable starts the two-letter codes with 'AA'. After Z the
                // codes continue AA, AB, AC and so on.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.JubilacionIngresoAcumulable;
                Field.FieldName = FieldName.JubilacionIngresoAcumulable;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 50;
                Field.Letter = "AA";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // JubilacionIngresoNoAcumulable takes Letter 'AB'.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.JubilacionIngresoNoAcumulable;
                Field.FieldName = FieldName.JubilacionIngresoNoAcumulable;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 50;
                Field.Letter = "AB";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // SeparacionTotalPagado takes Letter 'AC'. The five Separacion fields take AC
                // through AG in order.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.SeparacionTotalPagado;
                Field.FieldName = FieldName.SeparacionTotalPagado;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 50;
                Field.Letter = "AC";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // SeparacionNumAniosServicio takes Letter 'AD'.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.SeparacionNumAniosServicio;
                Field.FieldName = FieldName.SeparacionNumAniosServicio;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 50;
                Field.Letter = "AD";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // SeparacionUltimoSueldoMensOrd takes Letter 'AE'.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.SeparacionUltimoSueldoMensOrd;
                Field.FieldName = FieldName.SeparacionUltimoSueldoMensOrd;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 50;
                Field.Letter = "AE";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // SeparacionIngresoAcumulable takes Letter 'AF'.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.SeparacionIngresoAcumulable;
                Field.FieldName = FieldName.SeparacionIngresoAcumulable;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 50;
                Field.Letter = "AF";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // SeparacionIngresoNoAcumulable takes Letter 'AG'.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.SeparacionIngresoNoAcumulable;
                Field.FieldName = FieldName.SeparacionIngresoNoAcumulable;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 50;
                Field.Letter = "AG";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // TipoOtroPago is a CLAVE field with an empty Letter.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.TipoOtroPago;
                Field.FieldName = FieldName.TipoOtroPago;
                Field.FieldType = "CLAVE";
                Field.Hide = false;
                Field.Length = 50;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // OtroPagoClave is a CLAVE field of length 50 with an empty Letter.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.OtroPagoClave;
                Field.FieldName = FieldName.OtroPagoClave;
                Field.FieldType = "CLAVE";
                Field.Hide = false;
                Field.Length = 50;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);


                // OtroPagoConcepto is TEXTO with length 500, the same length as OrigenRecurso.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.OtroPagoConcepto;
                Field.FieldName = FieldName.OtroPagoConcepto;
                Field.FieldType = "TEXTO";
                Field.Hide = false;
                Field.Length = 500;
                Field.Letter = "";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // OtroPagoImporte takes 'AH'. The numeric codes continue AH through AN to the end
                // of the list.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.OtroPagoImporte;
                Field.FieldName = FieldName.OtroPagoImporte;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 50;
                Field.Letter = "AH";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // OtroPagoSubsidioCausado takes Letter 'AI'.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.OtroPagoSubsidioCausado;
                Field.FieldName = FieldName.OtroPagoSubsidioCausado;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 50;
                Field.Letter = "AI";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // CompensacionSaldoAFavor takes Letter 'AJ'.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.CompensacionSaldoAFavor;
                Field.FieldName = FieldName.CompensacionSaldoAFavor;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 50;
                Field.Letter = "AJ";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // CompensacionAnio is a NUMERO field with Letter 'AK'.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.CompensacionAnio;
                Field.FieldName = FieldName.CompensacionAnio;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 50;
                Field.Letter = "AK";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // CompensacionRemanenteSalFav takes Letter 'AL'.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.CompensacionRemanenteSalFav;
                Field.FieldName = FieldName.CompensacionRemanenteSalFav;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 50;
                Field.Letter = "AL";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // DeduccionImporte takes Letter 'AM'.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.DeduccionImporte;
                Field.FieldName = FieldName.DeduccionImporte;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 50;
                Field.Letter = "AM";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);

                // ImporteMonetario is the last field added and takes 'AN'.
                Field = new CLS_Template_Fields();
                //**FIELD************************************************
                Field.Coord_X = 5;
                Field.Coord_Y = 25;
                Field.Description = FieldName.ImporteMonetario;
                Field.FieldName = FieldName.ImporteMonetario;
                Field.FieldType = "NUMERO";
                Field.Hide = false;
                Field.Length = 50;
                Field.Letter = "AN";
                Field.Read_Only = false;
                Field.SectionType = 'E';
                Field.TabIndex = 1;
                Field.Width = 112;
                FieldCollection.Add(Field);
                // GetBookStructure stores this collection as the template's Fields.
                return FieldCollection;
            }
            catch (Exception ex)
            {
                // Rethrown as a plain Exception with the same message. Unlike GetBookStructure, no
                // method name is added in front.
                throw new Exception(ex.Message);
            }
        }



    }

}
