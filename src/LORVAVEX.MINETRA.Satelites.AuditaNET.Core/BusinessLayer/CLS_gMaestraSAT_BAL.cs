/*
 * Provides the business layer for the SAT master book of CFDI comprobantes. Most reads and writes
 * go to a CLS_gMaestraSAT_DAL, and errors usually come back rewrapped with a method prefix.
 * Imports check a CFDI file, parse it as version 3.3 or 3.2, and save the header, taxes and
 * payments. Payroll receipts also get nómina data, copied into the 3.2 model. A batch path fills
 * shared DataTables with batch-local numbers, which Processdts later rebases onto folios and
 * bulk-inserts. The class also installs, once each, a stored procedure, reports, an origin help
 * list, an OLAP cube and the book's field template.
 */
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Complementos.Pagos;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Complementos.Pagos;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_2;
using LORVAVEX.PROCNASA.DataAccess;
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using System.Xml;
using static LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReportInfo;
using cfdv3_2 = LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_2;
using cfdv3_3 = LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_3;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer
{
    /// <summary>
    /// Specializes the generic master-book business object for the SAT tables. Inherited members
    /// that go through this.gMaestraDAL reach the SAT DAL that the constructor installs. Many other
    /// methods build a fresh CLS_gMaestraSAT_DAL of their own on each call.
    /// </summary>
    public class CLS_gMaestraSAT_BAL : CLS_gMaestraBAL
    {


        #region Properties
        /// <summary>
        /// Version stamped on the template that GetBookStructure builds around the field list from
        /// GetTemplateFieldCollection; no other member reads it.
        /// </summary>
        private string TemplateVersion = "4.5.0.7";
        #endregion


        #region Constructors
        /// <summary>
        /// Swaps the inherited DAL for the SAT one. Inherited calls through gMaestraDAL, and the
        /// FieldName and BookName used when building SQL, then resolve to the SAT tables.
        /// </summary>
        public CLS_gMaestraSAT_BAL()
        {
            // GetEntityObjectsByFechas casts this field back to CLS_gMaestraSAT_DAL with 'as'. If
            // another DAL type were assigned later, that cast would yield null and the call would
            // fail with a wrapped NullReferenceException.
            this.gMaestraDAL = new CLS_gMaestraSAT_DAL();
        }
        #endregion


        #region Methods
        /// <summary>
        /// Forwards to the DAL. The catch builds a plain Exception from the message only, so
        /// callers lose the original type, stack trace and inner exception. The same wrapping
        /// recurs in many methods below.
        /// </summary>
        public override void AltergMaestra()
        {
            try
            {
                this.gMaestraDAL.AltergMaestra();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns whatever int the DAL reports for deleting record Id; its meaning is left to the
        /// DAL.
        /// </summary>
        public override int Delete(int Id)
        {
            try
            {
                return this.gMaestraDAL.Delete(Id);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Unlike its neighbours, this pass-through has no try block, so DAL exceptions reach the
        /// caller with their original type and stack.
        /// </summary>
        public override bool DesmarcarPoliza(List<string> Ids)
        {
            return this.gMaestraDAL.DesmarcarPoliza(Ids);
        }

        /// <summary>
        /// Returns the DAL's answer to whether a comprobante with this UUID is already stored.
        /// </summary>
        public override bool ExistComprobante(string UUID)
        {
            try
            {
                return this.gMaestraDAL.ExistComprobante(UUID);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns every master record the DAL loads, as entity objects.
        /// </summary>
        public override List<CLS_gMaestraInfo> GetEntityObjects()
        {
            try
            {
                return this.gMaestraDAL.GetEntityObjects();
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns rows between the two dates, filtered by comprobante type and RFC. This query
        /// exists only on the SAT DAL, so it is reached through a cast rather than a virtual call.
        /// </summary>
        public DataTable GetEntityObjectsByFechas(DateTime FechaInicial, DateTime FechaFinal, string TipoComprobante, string Rfc)
        {
            try
            {
                return (this.gMaestraDAL as CLS_gMaestraSAT_DAL).GetEntityObjectsByFechas(FechaInicial, FechaFinal, TipoComprobante, Rfc);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Loads one record by its numeric Id.
        /// </summary>
        public override CLS_gMaestraInfo GetEntityObjects(int Id)
        {
            try
            {
                return this.gMaestraDAL.GetEntityObjects(Id);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns the records the DAL selects for this query. There is no try block, so errors
        /// surface unwrapped.
        /// </summary>
        public override List<CLS_gMaestraInfo> GetEntityObjectsNoContablilizadas()
        {
            return this.gMaestraDAL.GetEntityObjectsNoContablilizadas();
        }

        /// <summary>
        /// Inserts or updates one master record and, on insert, attaches a PDF found beside the
        /// XML. An ID above zero means the row exists, so it is updated and the same ID is
        /// returned. Otherwise the new id from Insert is returned.
        /// </summary>
        public override int Save(CLS_gMaestraInfo gMaestraInfo, string FullFileName, CLS_SqlCommandWithTransaction Transaction)
        {
            try
            {
                // A null entity is not an error here: the method returns 0 and touches nothing.
                if (gMaestraInfo == null) return 0;


                if (gMaestraInfo.ID > 0)
                {
                    this.gMaestraDAL.Update(gMaestraInfo, new CLS_gMaestraSATFieldNames());
                    return gMaestraInfo.ID;
                }
                else
                {
                    // Insert returns the new id. A non-positive result skips the PDF step and is
                    // returned as is.
                    int id = this.gMaestraDAL.Insert(gMaestraInfo, new CLS_gMaestraSATFieldNames());

                    // The PDF step and the follow-up Update run only when a source file name was
                    // given and the insert produced an id.
                    if (!string.IsNullOrEmpty(FullFileName))
                    {
                        if (id > 0)
                        {
                            // The id is copied into the entity before the Update below, which
                            // needs it to target the row just inserted.
                            gMaestraInfo.ID = id;

                            // Looks for a PDF with the XML's name: for "C:\in\abc.xml" the
                            // candidate is "C:\in\abc.pdf". Without one, no attachment is made,
                            // but the Update below still runs.
                            if (System.IO.File.Exists(System.IO.Path.ChangeExtension(FullFileName, "pdf")))
                            {
                                // The attachment business object takes this instance's connection
                                // string, so the file is stored through the same database as the
                                // record.
                                CLS_FileAttach BALobj = new CLS_FileAttach { ConnectionString = this.ConnectionString };

                                CLS_FileAttachInfo _objEntidad = new CLS_FileAttachInfo();
                                _objEntidad.AttachDate = DateTime.Now.Date;
                                _objEntidad.IdSec = id;
                                // IdSec together with ProgramSec "AuditaNETPDF" ties the
                                // attachment to this master record. The whole file is read into
                                // memory as FileData, and FileName keeps only the name part, such
                                // as "abc.pdf".
                                _objEntidad.ProgramSec = "AuditaNETPDF";
                                _objEntidad.FileName = System.IO.Path.GetFileName(System.IO.Path.ChangeExtension(FullFileName, "pdf"));
                                _objEntidad.FileData = System.IO.File.ReadAllBytes(System.IO.Path.ChangeExtension(FullFileName, "pdf"));
                                _objEntidad.ContentType = "PDF";

                                int IdFileAttach = BALobj.Save(_objEntidad);

                                // IdPDF is set only when the attachment save returns a positive
                                // id; otherwise it keeps its previous value.
                                if (IdFileAttach > 0)
                                {
                                    gMaestraInfo.IdPDF = IdFileAttach;
                                }
                            }


                            // A second write of the same row, so the stored ID and any IdPDF match
                            // the entity.
                            this.gMaestraDAL.Update(gMaestraInfo, new CLS_gMaestraSATFieldNames());
                        }
                    }

                    return id;
                }


            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            return 0;
        }

        /// <summary>
        /// Upserts by UUID rather than by the caller's ID. The ID is looked up from uuid and
        /// overwritten on the entity before the method chooses update or insert, so any ID the
        /// caller set is ignored.
        /// </summary>
        public int SaveMetadata(CLS_gMaestraInfo gMaestraInfo)
        {
            try
            {
                if (gMaestraInfo == null)
                {
                    // Null input throws here, and the catch below prefixes the message with
                    // "SaveMetadata: ".
                    throw new Exception("No se recibio entidad para trabajar");
                }
                //Se busca determinar la accion a seguir
                CLS_gMaestraSAT_DAL gMaestraSATDAL = new CLS_gMaestraSAT_DAL();
                // A non-positive ID from the lookup means no row carries this UUID yet, which
                // selects the insert branch.
                gMaestraInfo.ID = gMaestraSATDAL.GetIDByUUID(gMaestraInfo.uuid);
                if (gMaestraInfo.ID > 0)
                {
                    gMaestraSATDAL.UpdataMetadata(gMaestraInfo);
                    return gMaestraInfo.ID;
                }
                else
                {
                    // Returns the id from InsertMetadata. The entity's ID keeps the looked-up
                    // value, not the new id.
                    return gMaestraSATDAL.InsertMetadata(gMaestraInfo);
                }

            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("SaveMetadata: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Loads a record by UUID through a fresh DAL, using the connection string passed in conn.
        /// </summary>
        public CLS_gMaestraInfo GetEntityObjectByUUID(string UUID, string conn)
        {
            try
            {
                CLS_gMaestraSAT_DAL gMaestraSATDAL = new CLS_gMaestraSAT_DAL();
                return gMaestraSATDAL.GetEntityObjectsByUUID(UUID, conn);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetEntityObjectByUUID: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Same lookup by UUID, but through the DAL's GetEntityObjectsByUUID_Estatus query.
        /// </summary>
        public CLS_gMaestraInfo GetEntityObjectByUUID_StatusCFDI(string UUID, string conn)
        {
            try
            {
                CLS_gMaestraSAT_DAL gMaestraSATDAL = new CLS_gMaestraSAT_DAL();
                return gMaestraSATDAL.GetEntityObjectsByUUID_Estatus(UUID, conn);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetEntityObjectByUUID_StatusCFDI: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Returns the DataTable from the DAL's GetDTComprobantesAutotimbrados, with errors
        /// prefixed by the method name.
        /// </summary>
        public DataTable GetDTComprobantesAutotimbrados()
        {
            try
            {
                CLS_gMaestraSAT_DAL gMaestraSATDAL = new CLS_gMaestraSAT_DAL();
                return gMaestraSATDAL.GetDTComprobantesAutotimbrados();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetDTComprobantesAutotimbrados: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Hands the entity to the DAL's ActualizarFechaEstatusSAT; errors come back prefixed with
        /// the method name.
        /// </summary>
        public void ActualizarFechaEstatusSAT(CLS_gMaestraInfo gMaestraInfo)
        {
            try
            {
                CLS_gMaestraSAT_DAL gMaestraSATDAL = new CLS_gMaestraSAT_DAL();
                gMaestraSATDAL.ActualizarFechaEstatusSAT(gMaestraInfo);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("ActualizarFechaEstatusSAT: {0}", ex.Message));
            }
        }

        

        /// <summary>
        /// Recomputes a record's Mes and Año period from either its stamping date or its invoicing
        /// date, then saves it. The exact text "Fecha de Timbrado" picks FechaTimbrado; any other
        /// non-empty text picks FechaFacturacion. Returns true after an update. Returns false for
        /// null or empty TipoFecha, and for the stamping branch when ID is not positive.
        /// </summary>
        public bool ChangeDatetype(CLS_gMaestraInfo gMaestraInfo, string TipoFecha)
        {

            try
            {
                // string.Equals here is ordinal and case-sensitive, so "fecha de timbrado" falls
                // to the invoicing branch.
                if (string.Equals(TipoFecha, "Fecha de Timbrado"))
                { //Se cambiará a fecha de timbrado

                    // Only the stamping branch checks for a saved record. With ID 0 nothing is
                    // written and the method ends at the final return false.
                    if (gMaestraInfo.ID > 0)
                    {
                        //Se obtiene el mes indicado
                        gMaestraInfo.Mes = GetMonthName(Convert.ToDateTime(gMaestraInfo.FechaTimbrado));
                        // FechaTimbrado goes through Convert.ToDateTime, so a value it cannot
                        // parse throws and is rethrown with the ChangeDateType prefix. Example:
                        // 2021-03-15 gives Mes "Marzo" and Año 2021.
                        gMaestraInfo.Año = Convert.ToDateTime(gMaestraInfo.FechaTimbrado).Year;

                        this.gMaestraDAL.Update(gMaestraInfo);
                        return true;
                    }
                }
                else
                {
                    // This branch uses FechaFacturacion directly and does not check ID, so the
                    // Update runs for any entity that reaches it.
                    if (!string.IsNullOrEmpty(TipoFecha))
                    {
                        //Se obtiene el mes indicado
                        gMaestraInfo.Mes = GetMonthName(gMaestraInfo.FechaFacturacion);
                        gMaestraInfo.Año = gMaestraInfo.FechaFacturacion.Year;

                        this.gMaestraDAL.Update(gMaestraInfo);
                        return true;
                    }
                    else
                    {
                        return false;
                    }


                }
            }
            catch (Exception ex)
            {
                string message = string.Format("gMaestraSAt_BAL.ChangeDateType: {0}", ex.Message);
                throw new Exception(message);
            }

            return false;
        }

        /// <summary>
        /// Maps a month number to its Spanish name, the form the Mes column holds; for example, 9
        /// gives "Septiembre". DateTime.Month is always 1 to 12, so the empty default is never
        /// returned.
        /// </summary>
        private string GetMonthName(DateTime fecha)
        {
            string NomMonth = "";

            switch (fecha.Month)
            {
                case 1:
                    NomMonth = "Enero";
                    break;
                case 2:
                    NomMonth = "Febrero";
                    break;
                case 3:
                    NomMonth = "Marzo";
                    break;
                case 4:
                    NomMonth = "Abril";
                    break;
                case 5:
                    NomMonth = "Mayo";
                    break;
                case 6:
                    NomMonth = "Junio";
                    break;
                case 7:
                    NomMonth = "Julio";
                    break;
                case 8:
                    NomMonth = "Agosto";
                    break;
                case 9:
                    NomMonth = "Septiembre";
                    break;
                case 10:
                    NomMonth = "Octubre";
                    break;
                case 11:
                    NomMonth = "Noviembre";
                    break;
                case 12:
                    NomMonth = "Diciembre";
                    break;
            }

            return NomMonth;
        }

        /// <summary>
        /// Builds an output file name from the configured FormatOutputName pattern by replacing
        /// bracketed column names with the record's values. The UUID is used when there is no
        /// config, no pattern or no row for this ID, and when any exception occurs.
        /// </summary>
        public string GetMaestraOutputFileName(CLS_gMaestraInfo gMaestraInfo)
        {
            string OutputFileName = gMaestraInfo.uuid;

            try
            {
                CLS_GeneralConfig_BAL sbal = new CLS_GeneralConfig_BAL();
                CLS_GeneralConfig_Info sInfo = sbal.GetGeneralConfigInfo();

                if (sInfo != null)
                {
                    if (!string.IsNullOrEmpty(sInfo.FormatOutputName))
                    {
                        CLS_gMaestraSAT_DAL dal = new CLS_gMaestraSAT_DAL();
                        // Fetches the record's row by ID; only the first row is used for
                        // substitution.
                        DataTable dtdata = dal.GetEntityObject(gMaestraInfo.ID);

                        if (dtdata != null)
                        {
                            if (dtdata.Rows.Count > 0)
                            {
                                // From here the pattern replaces the UUID, even if the pattern
                                // contains no placeholders.
                                OutputFileName = sInfo.FormatOutputName;

                                //Se recorre cada columna del datatable
                                foreach (DataColumn col in dtdata.Columns)
                                {
                                    string colname = string.Format("[{0}]", col.ColumnName);
                                    // DBNull values become empty strings through ToString, so
                                    // tokens for empty columns simply disappear.
                                    string colvalue = dtdata.Rows[0][col.ColumnName].ToString();

                                    // Each token is the column name in brackets, upper-cased, and
                                    // String.Replace is case-sensitive, so the pattern must spell
                                    // tokens in upper case. Example: pattern
                                    // "[SERIESAT]-[FOLIOSAT]" with SerieSAT "A" and FolioSAT "15"
                                    // becomes "A-15".
                                    OutputFileName = OutputFileName.Replace(colname.ToString().Trim().ToUpper(), colvalue.ToString().Trim());
                                }



                            }
                        }
                    }
                }

                return OutputFileName;
            }
            catch
            {
                // Any failure while reading configuration or data falls back to the UUID rather
                // than throwing.
                return gMaestraInfo.uuid;
            }
        }

        public bool getClientSupplierResume()
        {
            try
            {
                // Existence is checked by name only, so an existing procedure is never altered.
                // Changes to the SQL below reach only databases that lack the procedure.
                if (verifyIfStoredExists("AUDITANET_GET_CLIENTSUPPLIER_RESUME"))
                {
                    return true;
                }

                StringBuilder sqlSelect = new StringBuilder();
                sqlSelect.AppendLine("CREATE PROCEDURE [dbo].[AUDITANET_GET_CLIENTSUPPLIER_RESUME]");
                sqlSelect.AppendLine("@ANIO int");
                sqlSelect.AppendLine("AS");

                sqlSelect.AppendLine("BEGIN");
                // Column names come from gMaestraDAL.FieldName and the table from BookName, so the
                // procedure follows whatever the SAT DAL defines. SaveReport, by contrast,
                // hard-codes its names.
                sqlSelect.AppendFormat("select {0} as TipoComprobante,", gMaestraDAL.FieldName.TipoComprobante);
                sqlSelect.AppendFormat("{0} as Origen, ", gMaestraDAL.FieldName.Origen);
                sqlSelect.AppendFormat("RFC = case when {0} = '{1}' then {2} ", gMaestraDAL.FieldName.Origen, "Proveedores", gMaestraDAL.FieldName.RFCEmisor);
                sqlSelect.AppendFormat("else {0} end, RazonSocial = case when {1} = ", gMaestraDAL.FieldName.RFCReceptor, gMaestraDAL.FieldName.Origen);
                sqlSelect.AppendFormat("'{0}' then {1} else {2} end,", "Proveedores", gMaestraDAL.FieldName.RazonSocialEmisor, gMaestraDAL.FieldName.RazonSocialReceptor);
                sqlSelect.AppendFormat("{0} as MES, {1} as AÑO, ", gMaestraDAL.FieldName.Mes, gMaestraDAL.FieldName.Año);

                //IVA
                sqlSelect.AppendFormat("IVA= case when {0} = '{1}' and {2} = 'ingreso' then ", gMaestraDAL.FieldName.Origen, "Clientes", gMaestraDAL.FieldName.TipoComprobante);
                // Each amount is multiplied by TipoDeCambio when that rate is non-zero and kept as
                // is when it is zero. Foreign-currency rows are converted, and rows with no rate
                // pass through unchanged.
                sqlSelect.AppendFormat("case when {0} != 0 then {1} * {0} else {1} end ", gMaestraDAL.FieldName.TipoDeCambio, gMaestraDAL.FieldName.Iva);
                sqlSelect.AppendFormat("when {0} = '{1}' and {2} = 'egreso' then ", gMaestraDAL.FieldName.Origen, "Proveedores", gMaestraDAL.FieldName.TipoComprobante);
                sqlSelect.AppendFormat("case when {0} != 0 then {1} * {0} else {1} end ", gMaestraDAL.FieldName.TipoDeCambio, gMaestraDAL.FieldName.Iva);
                // Sign rule shared by IVA, Subtotal and Total: client ingreso rows and supplier
                // egreso rows stay positive, and every other combination is negated. Example: a
                // supplier ingreso with Total 100 and rate 20 gives -2000; a client ingreso with
                // Total 100 and rate 0 gives 100.
                sqlSelect.AppendFormat("else case when {0} != 0 then {1} *{0} * -1 else {1} *-1 end end,", gMaestraDAL.FieldName.TipoDeCambio, gMaestraDAL.FieldName.Iva);

                //SubTotal
                sqlSelect.AppendFormat("Subtotal = case when {0} = '{1}' and {2} = 'ingreso' then ", gMaestraDAL.FieldName.Origen, "Clientes", gMaestraDAL.FieldName.TipoComprobante);
                sqlSelect.AppendFormat("case when {0} != 0 then {1} * {0} else {1} end ", gMaestraDAL.FieldName.TipoDeCambio, gMaestraDAL.FieldName.Subtotal);
                sqlSelect.AppendFormat("when {0} = '{1}' and {2} = 'egreso' then ", gMaestraDAL.FieldName.Origen, "Proveedores", gMaestraDAL.FieldName.TipoComprobante);
                sqlSelect.AppendFormat("case when {0} != 0 then {1} * {0} else {1} end ", gMaestraDAL.FieldName.TipoDeCambio, gMaestraDAL.FieldName.Subtotal);
                sqlSelect.AppendFormat("else case when {0} != 0 then {1} * {0} * -1  else {1} * -1 end ", gMaestraDAL.FieldName.TipoDeCambio, gMaestraDAL.FieldName.Subtotal);
                sqlSelect.AppendFormat("end, Total= case when {0} = '{1}' and {2} = 'ingreso' then ", gMaestraDAL.FieldName.Origen, "Clientes", gMaestraDAL.FieldName.TipoComprobante);
                sqlSelect.AppendFormat("case when {0} != 0 then {1} * {0} else {1} end ", gMaestraDAL.FieldName.TipoDeCambio, gMaestraDAL.FieldName.Total);
                sqlSelect.AppendFormat("when {0} = '{1}' and {2} = 'egreso' then ", gMaestraDAL.FieldName.Origen, "Proveedores", gMaestraDAL.FieldName.TipoComprobante);
                sqlSelect.AppendFormat("case when {0} != 0 then {1} * {0} else {1} end ", gMaestraDAL.FieldName.TipoDeCambio, gMaestraDAL.FieldName.Total);
                sqlSelect.AppendFormat("else case when {0} != 0 then {1} * {0} * -1 else {1} * -1 end end,", gMaestraDAL.FieldName.TipoDeCambio, gMaestraDAL.FieldName.Total);
                // Unlike SaveReport, this procedure keeps cancelled rows and exposes the Cancelado
                // flag as a column instead of filtering on it.
                sqlSelect.AppendFormat(" {0} as Cancelado from {1} where {2} = @ANIO END", gMaestraDAL.FieldName.Cancelado, gMaestraDAL.BookName, gMaestraDAL.FieldName.Año);

                // The CREATE PROCEDURE batch runs as a non-query on this instance's connection
                // string.
                SqlHelper.ExecuteNonQuery(sqlSelect.ToString(), this.ConnectionString);

                return true;
            }
            catch (Exception ex)
            {
                string message = string.Format("CLS_gMaestraSAT_BAL.GetClientSupplierResume: {0}", ex.Message);
                throw new Exception(message);
            }
        }

        /// <summary>
        /// Returns the id of the GetResumenClientSuplier report, creating it with its SQL and two
        /// filter questions if it is missing. An existing report is returned untouched, SQL
        /// included. CreateClientSupplierCube uses this id as the cube's source report.
        /// </summary>
        private int SaveReport()
        {
            int IdReporte = 0;
            StringBuilder Cadena = new StringBuilder();
            Cadena.Append("SELECT TIPOCOMPROBANTESAT AS TIPOCOMPROBANTE,ORIGENSAT AS ORIGEN, CASE WHEN ");
            Cadena.Append("ORIGENSAT = 'PROVEEDORES' THEN RFCEMISORSAT ELSE RFCRECEPTORSAT END AS RFC, CASE WHEN ORIGENSAT");
            Cadena.Append(" = 'PROVEEDORES' THEN RAZONSOCIALEMISORSAT ELSE RAZONSOCIALRECEPTORSAT END AS RAZONSOCIAL,  ");
            // Month names get a two-digit prefix, so 'MARZO' becomes '03_MARZO' and the months
            // sort in calendar order as text. A value outside the twelve names gives NULL.
            Cadena.Append("CASE WHEN MESSAT='ENERO' THEN '01_ENERO' WHEN MESSAT='FEBRERO' THEN '02_FEBRERO' WHEN MESSAT='MARZO' THEN ");
            Cadena.Append("'03_MARZO' WHEN MESSAT='ABRIL' THEN '04_ABRIL' WHEN MESSAT='MAYO' THEN '05_MAYO' WHEN MESSAT='JUNIO' ");
            Cadena.Append("THEN '06_JUNIO' WHEN MESSAT='JULIO' THEN '07_JULIO' WHEN MESSAT='AGOSTO' THEN '08_AGOSTO' WHEN ");
            Cadena.Append("MESSAT='SEPTIEMBRE' THEN '09_SEPTIEMBRE' WHEN MESSAT='OCTUBRE' THEN '10_OCTUBRE' WHEN MESSAT='NOVIEMBRE' ");
            Cadena.Append("THEN '11_NOVIEMBRE' WHEN MESSAT='DICIEMBRE' THEN '12_DICIEMBRE' END ");
            // The IVA, SUBTOTAL and TOTAL expressions follow the same rate and sign rules as the
            // stored procedure built in getClientSupplierResume.
            Cadena.Append("AS MES, ANIOSAT AS AÑO, CASE WHEN ORIGENSAT = 'CLIENTES' AND TIPOCOMPROBANTESAT = 'INGRESO' THEN ");
            Cadena.Append("CASE WHEN TIPOCAMBIOSAT != 0 THEN IVASAT * TIPOCAMBIOSAT ELSE IVASAT END WHEN ORIGENSAT = 'PROVEEDORES'");
            Cadena.Append(" AND TIPOCOMPROBANTESAT = 'EGRESO' THEN CASE WHEN TIPOCAMBIOSAT != 0 THEN IVASAT * TIPOCAMBIOSAT ELSE ");
            Cadena.Append("IVASAT END ELSE CASE WHEN TIPOCAMBIOSAT != 0 THEN IVASAT *TIPOCAMBIOSAT * -1 ELSE IVASAT *-1 END END AS IVA,");
            Cadena.Append(" CASE WHEN ORIGENSAT = 'CLIENTES' AND TIPOCOMPROBANTESAT = 'INGRESO' THEN CASE WHEN TIPOCAMBIOSAT != 0 THEN");
            Cadena.Append(" SUBTOTALSAT * TIPOCAMBIOSAT ELSE SUBTOTALSAT END  WHEN ORIGENSAT = 'PROVEEDORES' AND TIPOCOMPROBANTESAT = 'EGRESO'");
            Cadena.AppendLine(" THEN CASE WHEN TIPOCAMBIOSAT != 0 THEN SUBTOTALSAT * TIPOCAMBIOSAT ELSE SUBTOTALSAT END ");
            Cadena.AppendLine("ELSE CASE WHEN TIPOCAMBIOSAT != 0 THEN SUBTOTALSAT * TIPOCAMBIOSAT * -1");
            Cadena.Append("ELSE SUBTOTALSAT * -1 END END AS SUBTOTAL,CASE WHEN ORIGENSAT = 'CLIENTES' AND TIPOCOMPROBANTESAT ");
            Cadena.Append("= 'INGRESO' THEN CASE WHEN TIPOCAMBIOSAT != 0 THEN TOTALSAT * TIPOCAMBIOSAT ELSE TOTALSAT END WHEN ORIGENSAT");
            Cadena.Append(" = 'PROVEEDORES' AND TIPOCOMPROBANTESAT = 'EGRESO' THEN CASE WHEN TIPOCAMBIOSAT != 0 THEN TOTALSAT * ");
            Cadena.Append("TIPOCAMBIOSAT ELSE TOTALSAT END ELSE CASE WHEN TIPOCAMBIOSAT != 0 THEN TOTALSAT * TIPOCAMBIOSAT * -1 ELSE");
            Cadena.AppendLine(" TOTALSAT * -1 END END AS TOTAL, CANCELADOSAT AS CANCELADO");
            // Only non-cancelled rows of the requested year are returned. Table and column names
            // are literal here rather than taken from the DAL.
            Cadena.AppendLine("FROM GMAESTRASAT WHERE ANIOSAT = @ANIO AND CANCELADOSAT = 0");
            // A null or empty @ORIGEN compares ORIGENSAT with itself, which keeps every row whose
            // origin is not NULL; any other value filters to that origin.
            Cadena.AppendLine("AND ORIGENSAT = CASE WHEN @ORIGEN IS NULL THEN ORIGENSAT WHEN @ORIGEN ='' THEN ORIGENSAT ELSE @ORIGEN END");

            string Query = Cadena.ToString();


            CLS_ReportBAL ReporteBAl = new CLS_ReportBAL();
            CLS_ReportInfo ReportInfo = ReporteBAl.GetReport("GetResumenClientSuplier");
            // A report counts as missing when the lookup returns null or an Id of 0 or less.
            if (ReportInfo == null || ReportInfo.Id <= 0)
            {
                ReportInfo = new CLS_ReportInfo();
                ReportInfo.Name = "GetResumenClientSuplier";
                ReportInfo.Description = "Reporte resumen anual de clientes y proveedores"; ;
                // This report uses the SelectAlias type; the reports created further below use
                // Select.
                ReportInfo.ReportType = CLS_ReportInfo.eReportType.SelectAlias;
                ReportInfo.SQLStatement = Query;
                List<CLS_ReportQuestionInfo> ReportQuestionInfoCol = new List<CLS_ReportQuestionInfo>();
                CLS_ReportQuestionInfo ReportQuestionInfo = new CLS_ReportQuestionInfo();
                // @ANIO is a required numeric question compared with "="; its FilterName matches
                // the parameter in the SQL text.
                ReportQuestionInfo.FilterName = "@ANIO";
                ReportQuestionInfo.FilterPrompt = "Año";
                ReportQuestionInfo.FieldType = "NUMERO";
                ReportQuestionInfo.CompareOperator = "=";
                ReportQuestionInfo.Obligatorio = true;
                ReportQuestionInfoCol.Add(ReportQuestionInfo);

                ReportQuestionInfo = new CLS_ReportQuestionInfo();
                ReportQuestionInfo.FilterName = "@ORIGEN";
                ReportQuestionInfo.FilterPrompt = "Origen";
                ReportQuestionInfo.FieldType = "TEXTO";
                ReportQuestionInfo.CompareOperator = "=";
                ReportQuestionInfo.Obligatorio = true;
                // The @ORIGEN question gets a help list from GetOrCreateReportHelp, which creates
                // it on demand. A 0 from that call means no help was found or created.
                ReportQuestionInfo.HelpId = GetOrCreateReportHelp();
                ReportQuestionInfoCol.Add(ReportQuestionInfo);
                IdReporte = ReporteBAl.Save(ReportInfo, ReportQuestionInfoCol);
            }
            else
            {
                IdReporte = ReportInfo.Id;
            }

            return IdReporte;
        }

        /// <summary>
        /// Finds or creates the help entry described as "AYUDA-OrigenComprobante", which lists the
        /// gOrigen book. Returns its Id, or 0 when gOrigen has no header table.
        /// </summary>
        private int GetOrCreateReportHelp()
        {
            CLS_Book BookBAl = new CLS_Book();
            int BookId = BookBAl.GetBookId("gOrigen");
            CLS_MAESTRA MaestraDAL = new CLS_MAESTRA();
            string TableName = MaestraDAL.GetHeaderTableName("gOrigen");


            int TabEst = 0;

            if (!string.IsNullOrEmpty(TableName))
            {
                LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer.CLS_HELP HelpDAL = new LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer.CLS_HELP();
                CLS_TabEstInfo TabEstInfo = new CLS_TabEstInfo { Description = "AYUDA-OrigenComprobante" };
                // The search uses only the description, so the first match is reused even if its
                // table or code differ.
                List<CLS_TabEstInfo> TabEstInfoCol = HelpDAL.FindBy(TabEstInfo);

                if (TabEstInfoCol != null && TabEstInfoCol.Count > 0)
                {
                    TabEst = TabEstInfoCol[0].Id;
                }
                else
                {
                    TabEstInfo.Field1 = "Nombre";
                    TabEstInfo.Field2 = "Descripcion";
                    // The code joins "AF4-" with the book id found for the table; a book id of 42
                    // gives "AF4-42".
                    TabEstInfo.Code = string.Format("AF4-{0}", MaestraDAL.GetBookIdbyTableName(TableName));
                    TabEstInfo.Header1 = "Nombre";
                    TabEstInfo.Header2 = "Descripcion";
                    TabEstInfo.TableName = TableName;
                    // The cast to CLS_TAB_EST selects that type's Insert. Its return value becomes
                    // both the entity's Id and the method's result.
                    TabEstInfo.Id = ((CLS_TAB_EST)HelpDAL).Insert(TabEstInfo);
                    TabEst = TabEstInfo.Id;
                }
            }

            return TabEst;
        }

        /// <summary>
        /// Creates the ResumenAnualClientSupplier OLAP cube once; if a cube of that name exists,
        /// nothing happens. Otherwise it ensures the source report exists and saves the cube with
        /// Excel export and print preview allowed. It then stores the layout resource as an
        /// attachment linked to the new cube id.
        /// </summary>
        public void CreateClientSupplierCube()
        {
            try
            {
                CLS_OLAPCubeInfo CLS_OLAPCubeInfo = new CLS_OLAPCubeInfo();
                CLS_OLAPCubeInfo.Name = "ResumenAnualClientSupplier";

                CLS_OLAPCube BALOLAPCube = new CLS_OLAPCube();
                List<CLS_OLAPCubeInfo> OLAPCubeInfoCol = BALOLAPCube.FindBy(CLS_OLAPCubeInfo);

                // The lookup is by name through FindBy; a null or empty result is treated as
                // absent.
                if (OLAPCubeInfoCol == null || OLAPCubeInfoCol.Count <= 0)
                {
                    int IdEntidad = 0;
                    CLS_OLAPCubeInfo = new CLS_OLAPCubeInfo();
                    CLS_OLAPCubeInfo.Name = "ResumenAnualClientSupplier";
                    CLS_OLAPCubeInfo.Description = CLS_OLAPCubeInfo.Name;
                    // SaveReport runs before the cube is saved, so the cube can reference the
                    // report id.
                    CLS_OLAPCubeInfo.ReportSourceId = this.SaveReport();
                    CLS_OLAPCubeInfo.AllowExportExcel = true;
                    CLS_OLAPCubeInfo.AllowPrintPreview = true;
                    IdEntidad = BALOLAPCube.Save(CLS_OLAPCubeInfo);

                    // The saved id is copied back before it is used as the attachment's IdSec. The
                    // two flags are set again but not saved again here.
                    CLS_OLAPCubeInfo.Id = IdEntidad;
                    CLS_OLAPCubeInfo.AllowExportExcel = true;
                    CLS_OLAPCubeInfo.AllowPrintPreview = true;

                    // The layout is stored as an attachment with ProgramSec "OlapCubeLayout" and
                    // FileName "layout", keyed to the cube by IdSec. Its text resource is encoded
                    // as UTF-8 bytes.
                    CLS_FileAttach FileAttachBAl = new CLS_FileAttach();

                    CLS_FileAttachInfo FileAttachInfo = new CLS_FileAttachInfo
                    {
                        ProgramSec = "OlapCubeLayout",
                        IdSec = IdEntidad,
                        AttachDate = DateTime.Now,
                        FileName = "layout",
                        FileData = ASCIIEncoding.UTF8.GetBytes(Properties.Resources.OlapCube20150804171813)
                    };

                    FileAttachBAl.Save(FileAttachInfo);

                }



            }
            catch (Exception ex)
            {
                string message = string.Format("CLS_gMaestraSAT.CreateClientSupplierCube: {0}", ex.Message);
                throw new Exception(message);
            }
        }

        /// <summary>
        /// Returns whether any sysobjects row has this name, whatever the object type. The SQL
        /// answers 1 or 0, and Convert.ToBoolean maps those to true or false.
        /// </summary>
        private bool verifyIfStoredExists(string StoredName)
        {
            try
            {
                StringBuilder sb = new StringBuilder();
                // Single quotes are doubled so a name such as A'B stays inside the string literal;
                // a null name becomes an empty one.
                sb.AppendLine("IF EXISTS (SELECT * FROM sysobjects WHERE name='" + (StoredName ?? string.Empty).Replace("'", "''") + "') BEGIN");
                sb.AppendLine("SELECT 1");
                sb.AppendLine("END");
                sb.AppendLine("ELSE BEGIN");
                sb.AppendLine("SELECT 0");
                sb.AppendLine("END");



                return Convert.ToBoolean(SqlHelper.ExecuteScalar(sb.ToString(), this.ConnectionString));
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

        }

        /// <summary>
        /// Annual summary for a year and origin, computed by the DAL.
        /// </summary>
        public DataTable GetResumenAnual(int Anio, string Origen)
        {
            CLS_gMaestraSAT_DAL MaestraDal = new CLS_gMaestraSAT_DAL();
            return MaestraDal.GetResumenAnual(Anio, Origen);
        }

        /// <summary>
        /// Payment-based annual summary; FechaPago is passed to the DAL as text.
        /// </summary>
        public DataTable GetResumenAnualPagos(int Anio, string Origen, string FechaPago)
        {
            CLS_gMaestraSAT_DAL MaestraDal = new CLS_gMaestraSAT_DAL();
            return MaestraDal.GetResumenAnualPagos(Anio, Origen, FechaPago);
        }
        /// <summary>
        /// A second payment-based annual summary with the same inputs; the difference lies in the
        /// DAL's GetResumenAnualPagos2.
        /// </summary>
        public DataTable GetResumenAnualPagos2(int Anio, string Origen, string FechaPago)
        {
            CLS_gMaestraSAT_DAL MaestraDal = new CLS_gMaestraSAT_DAL();
            return MaestraDal.GetResumenAnualPagos2(Anio, Origen, FechaPago);
        }
        /// <summary>
        /// Monthly summary; MostrarCancelados is forwarded for the DAL to decide whether cancelled
        /// records appear.
        /// </summary>
        public override DataTable GetResumenMensual(int Anio, int Mes, bool MostrarCancelados, string Origen)
        {
            CLS_gMaestraSAT_DAL MaestraDal = new CLS_gMaestraSAT_DAL();
            return MaestraDal.GetResumenMensual(Anio, Mes, MostrarCancelados, Origen);
        }

        /// <summary>
        /// Monthly summary of cancelled records, with NombreReporte forwarded to the DAL.
        /// </summary>
        public override DataTable GetResumenMensualCancelados(int Anio, int Mes, string Origen, string NombreReporte)
        {
            CLS_gMaestraSAT_DAL MaestraDal = new CLS_gMaestraSAT_DAL();
            return MaestraDal.GetResumenMensualCancelados(Anio, Mes, Origen, NombreReporte);
        }

        /// <summary>
        /// Returns "3.3" when the lower-cased XML contains version="3.3", and "3.2" for every other
        /// text. The match needs double quotes and no spaces around '=', and it searches the whole
        /// document, not only the root element.
        /// </summary>
        public string GetVersionComprobante(string XML)
        {
            if (XML.ToLower().Contains("version=\"3.3\""))
            {
                return "3.3";
            }
            else
            {
                return "3.2";
            }
        }

        /// <summary>
        /// Imports one CFDI file: validates it, parses it as 3.3 or 3.2, and saves the master
        /// record with its comprobante, taxes and payments. For payroll receipts it also saves the
        /// nómina data. gMaestraInfo and BitacoraInfo are replaced through ref. Returns false only
        /// when an exception was caught, after writing its message to ResultRow["Resultado"] when a
        /// row was supplied.
        /// </summary>
        public bool ImportComprobante(ref CLS_gMaestraInfo gMaestraInfo, ref CLS_BitacoraInfo BitacoraInfo, CLS_CompaniaInfo CompanyInfo, System.IO.FileInfo file, DataRow ResultRow)
        {
            try
            {
                // The caller's BitacoraInfo is replaced by a fresh object, which is then passed to
                // the parsing calls below.
                BitacoraInfo = new CLS_BitacoraInfo();
                CLS_IoXML_BAL iXMLBAL = new CLS_IoXML_BAL { DalvatixInfo = CompanyInfo };

                // IsValid gates everything; when it is false, nothing is parsed or saved.
                if (iXMLBAL.IsValid(file.FullName))
                {
                    gMaestraInfo.XML = iXMLBAL.ReadTextFile(file.FullName, null);
                    // A comprobante object is seeded from the master entity before parsing. The
                    // version branch below then passes it on to be rebuilt from the parsed XML.
                    CLS_gComprobanteInfo gComprobanteInfo = CLS_IoXMLBAL.CreategComprobanteObject(null, gMaestraInfo, 0);

                    // Both models are created up front so each exists whichever branch runs; the
                    // one the branch does not load stays empty.
                    cfdv3_3.Comprobante Comprobante33 = new cfdv3_3.Comprobante();
                    cfdv3_2.Comprobante Comprobante32 = new cfdv3_2.Comprobante();

                    // The version is read from the XML text already loaded. The file is then
                    // deserialized again into the matching model.
                    string version = GetVersionComprobante(gMaestraInfo.XML);
                    if (version == "3.3")
                    {
                        Comprobante33 = cfdv3_3.Comprobante.LoadFromFile(file.FullName);
                        // GetXMLInfo3_3 returns the entity that replaces the caller's, filled from
                        // the parsed comprobante.
                        gMaestraInfo = iXMLBAL.GetXMLInfo3_3(gMaestraInfo, Comprobante33, BitacoraInfo);

                        iXMLBAL.SetTrasladosLocales33(Comprobante33);

                        gComprobanteInfo = iXMLBAL.CreategComprobanteObject3_3(gComprobanteInfo, Comprobante33, file.FullName);

                    }
                    else
                    {
                        Comprobante32 = cfdv3_2.Comprobante.LoadFromFile(file.FullName);
                        gMaestraInfo = iXMLBAL.GetXMLInfo(gMaestraInfo, Comprobante32, BitacoraInfo);

                        iXMLBAL.SetTrasladosLocales33(Comprobante33);
                        iXMLBAL.SetImpuestoISH(ref gMaestraInfo, Comprobante32);


                        gComprobanteInfo = CLS_IoXMLBAL.CreategComprobanteObject(gComprobanteInfo, Comprobante32, file.FullName);
                    }

                    // These getters take no input, so what they return comes from iXMLBAL's own
                    // state, which the parsing calls above have just used. Keep them after
                    // parsing.
                    List<CLS_ImpuestosTrasladosInfo> ImpuestosTrasladados = iXMLBAL.GetImpuestosTrasladados();
                    List<CLS_ImpuestosRetencionesInfo> impuestosRetenidosInfoCol = iXMLBAL.GetImpuestosRetenidos();


                    List<CLS_PagoSATInfo> PagoSATInfoCol = iXMLBAL.GetPagos();


                    CLS_gMaestraSAT_DAL gMaestraDal = new CLS_gMaestraSAT_DAL();
                    // Save stores the master row with its comprobante, taxes and payments and
                    // returns the id. That id becomes the entity's ID for the payroll step.
                    gMaestraInfo.ID = gMaestraDal.Save(gMaestraInfo, gComprobanteInfo, ImpuestosTrasladados, impuestosRetenidosInfoCol, PagoSATInfoCol);


                    //****************** Peritaje de Nómina ***********************
                    CLS_ReciboSAT_BAL ReciboSATBAL = new CLS_ReciboSAT_BAL();
                    // The payroll step runs only when Origen is exactly "Recibos de Nómina".
                    if (gMaestraInfo.Origen == "Recibos de Nómina")
                    {
                        string Version = "";
                        cfdv3_2.Comprobante cfdv3_2Comprobante = new cfdv3_2.Comprobante();
                        if (version == "3.3")
                        {
                            // CLS_ReciboSAT_BAL works on the 3.2 model, so a 3.3 comprobante is
                            // copied into one. The copy covers complement nodes, issuer and
                            // receiver, an empty receiver address, series, folio, currency,
                            // payment terms and amounts.
                            cfdv3_2Comprobante.Complemento = new ComprobanteComplemento();
                            cfdv3_2Comprobante.Complemento.Any = Comprobante33.Complemento.Any;

                            cfdv3_2Comprobante.Emisor = new ComprobanteEmisor();
                            cfdv3_2Comprobante.Emisor.rfc = Comprobante33.Emisor.Rfc;
                            cfdv3_2Comprobante.Emisor.nombre = Comprobante33.Emisor.Nombre;
                            cfdv3_2Comprobante.Receptor = new ComprobanteReceptor();
                            cfdv3_2Comprobante.Receptor.rfc = Comprobante33.Receptor.Rfc;
                            cfdv3_2Comprobante.Receptor.nombre = Comprobante33.Receptor.Nombre;
                            cfdv3_2Comprobante.Receptor.Domicilio = new t_Ubicacion();
                            cfdv3_2Comprobante.Receptor.Domicilio.calle = "";
                            cfdv3_2Comprobante.Receptor.Domicilio.noExterior = "";
                            cfdv3_2Comprobante.Receptor.Domicilio.noInterior = "";
                            cfdv3_2Comprobante.Receptor.Domicilio.referencia = "";
                            cfdv3_2Comprobante.Receptor.Domicilio.colonia = "";
                            cfdv3_2Comprobante.Receptor.Domicilio.localidad = "";
                            cfdv3_2Comprobante.Receptor.Domicilio.municipio = "";
                            cfdv3_2Comprobante.Receptor.Domicilio.estado = "";
                            cfdv3_2Comprobante.Receptor.Domicilio.pais = "";
                            cfdv3_2Comprobante.Receptor.Domicilio.codigoPostal = "";
                            cfdv3_2Comprobante.serie = Comprobante33.Serie;
                            cfdv3_2Comprobante.folio = Comprobante33.Folio;
                            cfdv3_2Comprobante.Moneda = Comprobante33.Moneda;
                            // TipoCambio is a string in the 3.2 model, so the 3.3 value is
                            // converted with ToString.
                            cfdv3_2Comprobante.TipoCambio = Comprobante33.TipoCambio.ToString();
                            cfdv3_2Comprobante.metodoDePago = Comprobante33.MetodoPago;
                            cfdv3_2Comprobante.condicionesDePago = Comprobante33.CondicionesDePago;
                            cfdv3_2Comprobante.formaDePago = Comprobante33.FormaPago;
                            cfdv3_2Comprobante.subTotal = Comprobante33.SubTotal;
                            cfdv3_2Comprobante.total = Comprobante33.Total;
                            // Each 3.3 concept maps to a 3.2 concept, with ClaveUnidad going into
                            // unidad. Later steps read Conceptos[0], so a comprobante with no
                            // concepts throws and ends in the catch.
                            cfdv3_2Comprobante.Conceptos = new List<ComprobanteConcepto>();
                            foreach (cfdv3_3.ComprobanteConcepto Concepto33 in Comprobante33.Conceptos)
                            {
                                ComprobanteConcepto Concepto = new ComprobanteConcepto();
                                Concepto.cantidad = Concepto33.Cantidad;
                                Concepto.descripcion = Concepto33.Descripcion;
                                Concepto.importe = Concepto33.Importe;
                                Concepto.noIdentificacion = Concepto33.NoIdentificacion;
                                Concepto.unidad = Concepto33.ClaveUnidad;
                                Concepto.valorUnitario = Concepto33.ValorUnitario;
                                cfdv3_2Comprobante.Conceptos.Add(Concepto);
                            }
                            cfdv3_2Comprobante.Conceptos[0].descripcion = Comprobante33.Conceptos[0].Descripcion;
                        }
                        else
                        {
                            cfdv3_2Comprobante = Comprobante32;
                        }

                        // ReciboSATBAL.Save returns the payroll key stored as ClaveNomina. It
                        // reports the nómina complement version through the ref Version, which
                        // picks the fill method below.
                        gMaestraInfo.ClaveNomina = ReciboSATBAL.Save(file.FullName, cfdv3_2Comprobante, ref Version, gMaestraInfo.uuid);
                        // TipoNomina is the description of the first concept.
                        gMaestraInfo.TipoNomina = cfdv3_2Comprobante.Conceptos[0].descripcion;

                        // Version "1.2" uses the 1.2 reader. Any other value, including an empty
                        // one, uses the other reader, which also takes the UUID.
                        if (Version == "1.2")
                            ReciboSATBAL.FillgMaestraObjectWithRecibo12(ref gMaestraInfo, cfdv3_2Comprobante, iXMLBAL.ActualDataSet);
                        else
                            ReciboSATBAL.FillgMaestraObjectWithRecibo(ref gMaestraInfo, cfdv3_2Comprobante, iXMLBAL.ActualDataSet, gMaestraInfo.uuid);
                        // Links the saved receipt to the comprobante through the ClaveNomina key
                        // and the UUID.
                        ReciboSATBAL.ActualizarComprobanteIdXUUID(gMaestraInfo.ClaveNomina, gMaestraInfo.uuid);
                    }
                    //****************** Peritaje de Nómina ***********************
                }

                return true;
            }
            catch (Exception ex)
            {
                // Errors are recorded in the result row instead of thrown. The caller learns of
                // them only from the false return and that row.
                if (ResultRow != null) ResultRow["Resultado"] = ex.Message;
            }

            return false;
        }

        /// <summary>
        /// Batch variant of ImportComprobante. Save3 receives the shared DataTables, and this
        /// method adds receipt rows numbered with batch-local indexes that Processdts later rebases
        /// onto real folios. maestra and comprob are this file's indexes, and the ref counters can
        /// advance as child rows are added. Returns the payroll key for receipts, otherwise an
        /// empty string.
        /// </summary>
        public string ImportComprobante2(ref CLS_gMaestraInfo gMaestraInfo, ref CLS_BitacoraInfo BitacoraInfo, CLS_CompaniaInfo CompanyInfo, System.IO.FileInfo file, DataRow ResultRow
                    , ref DataTable dtGmaestrasat, ref DataTable dtComprobantesH
                    , ref DataTable dtComprobantesD, ref DataTable dtImpuestosTras, ref DataTable dtImpuestosRet
                    , ref DataTable dtPagos, ref DataTable dtPagosDocs, ref DataTable dtPagosImpuestos
                    , ref DataTable dtPagosTraslados, ref DataTable dtPagosRetenciones, ref DataTable dtRecibos,
                        int maestra, int comprob, ref int idimptras, ref int idimpret, ref int idpago, ref int idpagodoc,
                        ref int idpagoimp, ref int idpagoimpret, ref int idpagoimptras, ref int idrecibo)
        {
            // Stays empty unless the payroll branch gets as far as storing the employee key.
            string ClaveNomina = "";
            try
            {
                BitacoraInfo = new CLS_BitacoraInfo();
                CLS_IoXML_BAL iXMLBAL = new CLS_IoXML_BAL { DalvatixInfo = CompanyInfo };

                if (iXMLBAL.IsValid(file.FullName))
                {
                    gMaestraInfo.XML = iXMLBAL.ReadTextFile(file.FullName, null);
                    CLS_gComprobanteInfo gComprobanteInfo = CLS_IoXMLBAL.CreategComprobanteObject(null, gMaestraInfo, 0);

                    cfdv3_3.Comprobante Comprobante33 = new cfdv3_3.Comprobante();
                    cfdv3_2.Comprobante Comprobante32 = new cfdv3_2.Comprobante();
                    string version = GetVersionComprobante(gMaestraInfo.XML);
                    if (version == "3.3")
                    {
                        Comprobante33 = cfdv3_3.Comprobante.LoadFromFile(file.FullName);
                        gMaestraInfo = iXMLBAL.GetXMLInfo3_3(gMaestraInfo, Comprobante33, BitacoraInfo);

                        iXMLBAL.SetTrasladosLocales33(Comprobante33);

                        gComprobanteInfo = iXMLBAL.CreategComprobanteObject3_3(gComprobanteInfo, Comprobante33, file.FullName);

                    }
                    else
                    {
                        Comprobante32 = cfdv3_2.Comprobante.LoadFromFile(file.FullName);
                        gMaestraInfo = iXMLBAL.GetXMLInfo(gMaestraInfo, Comprobante32, BitacoraInfo);

                        iXMLBAL.SetImpuestoISH(ref gMaestraInfo, Comprobante32);

                        iXMLBAL.SetTrasladosLocales33(Comprobante33);
                        gComprobanteInfo = CLS_IoXMLBAL.CreategComprobanteObject(gComprobanteInfo, Comprobante32, file.FullName);
                    }

                    List<CLS_ImpuestosTrasladosInfo> ImpuestosTrasladados = iXMLBAL.GetImpuestosTrasladados();
                    List<CLS_ImpuestosRetencionesInfo> impuestosRetenidosInfoCol = iXMLBAL.GetImpuestosRetenidos();
                    
                    List<CLS_PagoSATInfo> PagoSATInfoCol = iXMLBAL.GetPagos();

                    CLS_gMaestraSAT_DAL gMaestraDal = new CLS_gMaestraSAT_DAL();
                    // Save3 receives the batch tables and child counters by ref. maestra and
                    // comprob go in by value as this file's fixed indexes.
                    gMaestraDal.Save3(gMaestraInfo, gComprobanteInfo, ImpuestosTrasladados, impuestosRetenidosInfoCol,
                        ref dtGmaestrasat, ref dtComprobantesH, ref dtComprobantesD, ref dtImpuestosTras,
                        ref dtImpuestosRet, ref dtPagos, ref dtPagosDocs, ref dtPagosImpuestos, ref dtPagosTraslados,
                        ref dtPagosRetenciones, 
                        
                        maestra, comprob, ref idimptras, ref idimpret,
                         ref idpago, ref idpagodoc, ref idpagoimp, ref idpagoimpret, ref idpagoimptras, PagoSATInfoCol);


                    //****************** Peritaje de Nómina ***********************
                    if (gMaestraInfo.Origen == "Recibos de Nómina")
                    {
                        string Version = string.Empty;
                        string clave = string.Empty;
                        CLS_ReciboSAT_BAL ReciboSATBAL = new CLS_ReciboSAT_BAL();
                        cfdv3_2.Comprobante mm = new cfdv3_2.Comprobante();
                        // Same 3.3-to-3.2 copy as in ImportComprobante, so the receipt helpers
                        // that take the 3.2 model can read it.
                        if (version == "3.3")
                        {
                            mm.Complemento = new ComprobanteComplemento();
                            mm.Complemento.Any = Comprobante33.Complemento.Any;

                            mm.Emisor = new ComprobanteEmisor();
                            mm.Emisor.rfc = Comprobante33.Emisor.Rfc;
                            mm.Emisor.nombre = Comprobante33.Emisor.Nombre;
                            mm.Receptor = new ComprobanteReceptor();
                            mm.Receptor.rfc = Comprobante33.Receptor.Rfc;
                            mm.Receptor.nombre = Comprobante33.Receptor.Nombre;
                            mm.Receptor.Domicilio = new t_Ubicacion();
                            mm.Receptor.Domicilio.calle = "";
                            mm.Receptor.Domicilio.noExterior = "";
                            mm.Receptor.Domicilio.noInterior = "";
                            mm.Receptor.Domicilio.referencia = "";
                            mm.Receptor.Domicilio.colonia = "";
                            mm.Receptor.Domicilio.localidad = "";
                            mm.Receptor.Domicilio.municipio = "";
                            mm.Receptor.Domicilio.estado = "";
                            mm.Receptor.Domicilio.pais = "";
                            mm.Receptor.Domicilio.codigoPostal = "";
                            mm.serie = Comprobante33.Serie;
                            mm.folio = Comprobante33.Folio;
                            mm.Moneda = Comprobante33.Moneda;
                            mm.TipoCambio = Comprobante33.TipoCambio.ToString();
                            mm.metodoDePago = Comprobante33.MetodoPago;
                            mm.condicionesDePago = Comprobante33.CondicionesDePago;
                            mm.formaDePago = Comprobante33.FormaPago;
                            mm.subTotal = Comprobante33.SubTotal;
                            mm.total = Comprobante33.Total;
                            mm.Conceptos = new List<ComprobanteConcepto>();
                            foreach (cfdv3_3.ComprobanteConcepto Concepto33 in Comprobante33.Conceptos)
                            {
                                ComprobanteConcepto Concepto = new ComprobanteConcepto();
                                Concepto.cantidad = Concepto33.Cantidad;
                                Concepto.descripcion = Concepto33.Descripcion;
                                Concepto.importe = Concepto33.Importe;
                                Concepto.noIdentificacion = Concepto33.NoIdentificacion;
                                Concepto.unidad = Concepto33.ClaveUnidad;
                                Concepto.valorUnitario = Concepto33.ValorUnitario;
                                mm.Conceptos.Add(Concepto);
                            }
                            mm.Conceptos[0].descripcion = Comprobante33.Conceptos[0].Descripcion;
                        }
                        else
                        {
                            mm = Comprobante32;
                        }
                        // ds, the employee key, the payment date and the version label Clave start
                        // empty. They stay empty when the file has no Nomina data, and the master
                        // row still receives those empty values.
                        CLS_BookDataset ds = null;
                        string ClaveEmpleado = "";
                        string FechaPago = "";
                        string Clave = "";
                        DataSet dataSet = new DataSet();
                        // The whole CFDI is also loaded as a DataSet. A table named "Nomina"
                        // appears when the XML has Nomina elements, and its first row supplies the
                        // version, the dates and, for 1.1, the employee number.
                        dataSet.ReadXml(file.FullName);
                        if (dataSet != null && dataSet.Tables.Contains("Nomina") && dataSet.Tables["Nomina"].Rows.Count > 0)
                        {
                            // When the Version column exists, exactly "1.2" selects the 1.2 path
                            // and any other value selects the 1.1 path. Without that column
                            // neither path runs and ds stays null.
                            if (dataSet.Tables["Nomina"].Columns.Contains("Version"))
                            {
                                if (dataSet.Tables["Nomina"].Rows[0]["Version"].ToString() == "1.2")
                                {
                                    Clave = "1.2";
                                    ds = ReciboSATBAL.GetNomina12BookDataSet(file.FullName, mm, gMaestraInfo.uuid);

                                    string comr = "";
                                    // For 1.2 the employee number sits in the complement's
                                    // nomina12:Receptor element, so it is read from there. With
                                    // several Nomina elements the last one found wins; with none,
                                    // comr stays empty.
                                    if (mm.Complemento.Any != null && mm.Complemento.Any.Count > 0)
                                    {
                                        foreach (XmlElement elementos in mm.Complemento.Any)
                                        {
                                            if (elementos.Name == "nomina12:Nomina")
                                            {
                                                if (elementos.GetElementsByTagName("nomina12:Receptor").Count > 0)
                                                {
                                                    var receptor = elementos.GetElementsByTagName("nomina12:Receptor");
                                                    XmlNode xmlnode = receptor.Item(0);
                                                    // The receptor node's XML is loaded into its own
                                                    // DataSet so its NumEmpleado attribute can be read
                                                    // from the first row of the first table.
                                                    XmlTextReader reader = new XmlTextReader(xmlnode.OuterXml, XmlNodeType.Element, null);
                                                    DataSet dataSet2 = new DataSet();
                                                    dataSet2.ReadXml(reader);
                                                    DataTable dt = new DataTable();
                                                    dt = dataSet2.Tables[0];
                                                    comr = dt.Rows[0]["NumEmpleado"].ToString();
                                                }
                                            }
                                        }
                                    }

                                    // Employee key = receiver RFC + employee number + start date +
                                    // end date (both yyyyMMdd) + first concept description.
                                    // Example: RFC "R1", number "17", 2021-01-01 to 2021-01-15 and
                                    // description "Nomina" give "R1172021010120210115Nomina".
                                    ClaveEmpleado = string.Format("{0}{1}{2}{3}{4}",
                                        mm.Receptor.rfc,
                                        comr,
                                        Convert.ToDateTime(dataSet.Tables["Nomina"].Rows[0]["FechaInicialPago"]).ToString("yyyyMMdd"),
                                        Convert.ToDateTime(dataSet.Tables["Nomina"].Rows[0]["FechaFinalPago"]).ToString("yyyyMMdd"), mm.Conceptos[0].descripcion
                                       );
                                }
                                else
                                {

                                    // The 1.1 path builds the same key but takes NumEmpleado
                                    // straight from the Nomina table.
                                    Clave = "1.1";
                                    ds = ReciboSATBAL.GetNominaBookDataSet(file.FullName, mm, gMaestraInfo.uuid);

                                    ClaveEmpleado = string.Format("{0}{1}{2}{3}{4}",
                                          mm.Receptor.rfc,
                                          dataSet.Tables["Nomina"].Rows[0]["NumEmpleado"],
                                          Convert.ToDateTime(dataSet.Tables["Nomina"].Rows[0]["FechaInicialPago"]).ToString("yyyyMMdd"),
                                          Convert.ToDateTime(dataSet.Tables["Nomina"].Rows[0]["FechaFinalPago"]).ToString("yyyyMMdd"), mm.Conceptos[0].descripcion
                                         );
                                }
                            }
                        }

                        // One receipt row is added per header row of the nómina book data; without
                        // ds, no receipt row is added.
                        if (ds != null)
                            foreach (DataRow dr in ds.HeaderTable.Rows)
                            {
                                DataRow dtrow = dtRecibos.NewRow();
                                // NUM_DOC is the running batch index idrecibo, which Processdts
                                // rebases later. The bookkeeping columns get fixed values, the add
                                // time as text and the current user's initials.
                                dtrow["NUM_DOC"] = idrecibo;
                                dtrow["CVE_BLOQ"] = 0;
                                dtrow["FHA_ALTA"] = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                                dtrow["USUARIO"] = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales;
                                dtrow["NUMDOCPADRE"] = 0;
                                dtrow["BLQPADRE"] = 0;
                                dtrow["CONT_ENC"] = 1;
                                // Each SAT column is copied only when the header table has it, and
                                // is DBNull otherwise, so data from both nómina versions fits the
                                // same receipt table.
                                dtrow["TipoNominaSAT"] = dr.Table.Columns.Contains("TipoNominaSAT") ? dr["TipoNominaSAT"] : DBNull.Value;
                                dtrow["EmisorCurpSAT"] = dr.Table.Columns.Contains("EmisorCurpSAT") ? dr["EmisorCurpSAT"] : DBNull.Value;
                                dtrow["SindicalizadoSAT"] = dr.Table.Columns.Contains("SindicalizadoSAT") ? dr["SindicalizadoSAT"] : DBNull.Value;
                                dtrow["ClaveEntFedSAT"] = dr.Table.Columns.Contains("ClaveEntFedSAT") ? dr["ClaveEntFedSAT"] : DBNull.Value;
                                dtrow["SubRFCLaboraSAT"] = dr.Table.Columns.Contains("SubRFCLaboraSAT") ? dr["SubRFCLaboraSAT"] : DBNull.Value;
                                dtrow["TipoOtroPagoSAT"] = dr.Table.Columns.Contains("TipoOtroPagoSAT") ? dr["TipoOtroPagoSAT"] : DBNull.Value;
                                dtrow["OtroPagoClaveSAT"] = dr.Table.Columns.Contains("OtroPagoClaveSAT") ? dr["OtroPagoClaveSAT"] : DBNull.Value;
                                dtrow["VersionSAT"] = dr.Table.Columns.Contains("VersionSAT") ? dr["VersionSAT"] : DBNull.Value;
                                dtrow["Series_FoliosSAT"] = dr.Table.Columns.Contains("Series_FoliosSAT") ? dr["Series_FoliosSAT"] : DBNull.Value;
                                dtrow["ConceptoPagoSAT"] = dr.Table.Columns.Contains("ConceptoPagoSAT") ? dr["ConceptoPagoSAT"] : DBNull.Value;
                                // ClaveNominaSAT takes the computed employee key, not a value from
                                // the header row.
                                dtrow["ClaveNominaSAT"] = ClaveEmpleado;
                                dtrow["FormaPagoSAT"] = dr.Table.Columns.Contains("FormaPagoSAT") ? dr["FormaPagoSAT"] : DBNull.Value;
                                dtrow["CondicionesDePagoSAT"] = dr.Table.Columns.Contains("CondicionesDePagoSAT") ? dr["CondicionesDePagoSAT"] : DBNull.Value;
                                dtrow["MetodoPagoSAT"] = dr.Table.Columns.Contains("MetodoPagoSAT") ? dr["MetodoPagoSAT"] : DBNull.Value;
                                dtrow["ErrorMessageSAT"] = dr.Table.Columns.Contains("ErrorMessageSAT") ? dr["ErrorMessageSAT"] : DBNull.Value;
                                dtrow["NoInteriorSAT"] = dr.Table.Columns.Contains("NoInteriorSAT") ? dr["NoInteriorSAT"] : DBNull.Value;
                                dtrow["IdOperationSAT"] = dr.Table.Columns.Contains("IdOperationSAT") ? dr["IdOperationSAT"] : DBNull.Value;
                                dtrow["FolioSAT"] = dr.Table.Columns.Contains("FolioSAT") ? dr["FolioSAT"] : DBNull.Value;
                                dtrow["TipoRegimenSAT"] = dr.Table.Columns.Contains("TipoRegimenSAT") ? dr["TipoRegimenSAT"] : DBNull.Value;
                                dtrow["TipoPercepcion_DeduccionSAT"] = dr.Table.Columns.Contains("TipoPercepcion_DeduccionSAT") ? dr["TipoPercepcion_DeduccionSAT"] : DBNull.Value;
                                dtrow["TipoMovimientoSAT"] = dr.Table.Columns.Contains("TipoMovimientoSAT") ? dr["TipoMovimientoSAT"] : DBNull.Value;
                                dtrow["TipoJornadaSAT"] = dr.Table.Columns.Contains("TipoJornadaSAT") ? dr["TipoJornadaSAT"] : DBNull.Value;
                                dtrow["TipoHorasExtraSAT"] = dr.Table.Columns.Contains("TipoHorasExtraSAT") ? dr["TipoHorasExtraSAT"] : DBNull.Value;
                                dtrow["TipoContratoSAT"] = dr.Table.Columns.Contains("TipoContratoSAT") ? dr["TipoContratoSAT"] : DBNull.Value;
                                dtrow["SucursalSAT"] = dr.Table.Columns.Contains("SucursalSAT") ? dr["SucursalSAT"] : DBNull.Value;
                                dtrow["SerieSAT"] = dr.Table.Columns.Contains("SerieSAT") ? dr["SerieSAT"] : DBNull.Value;
                                dtrow["RiesgoPuestoSAT"] = dr.Table.Columns.Contains("RiesgoPuestoSAT") ? dr["RiesgoPuestoSAT"] : DBNull.Value;
                                dtrow["RFCSAT"] = dr.Table.Columns.Contains("RFCSAT") ? dr["RFCSAT"] : DBNull.Value;
                                dtrow["RegistroPatronalSAT"] = dr.Table.Columns.Contains("RegistroPatronalSAT") ? dr["RegistroPatronalSAT"] : DBNull.Value;
                                dtrow["RfcPatronOrigenSAT"] = dr.Table.Columns.Contains("RfcPatronOrigenSAT") ? dr["RfcPatronOrigenSAT"] : DBNull.Value;
                                dtrow["ReferenciaSAT"] = dr.Table.Columns.Contains("ReferenciaSAT") ? dr["ReferenciaSAT"] : DBNull.Value;
                                dtrow["RazonSocialSAT"] = dr.Table.Columns.Contains("RazonSocialSAT") ? dr["RazonSocialSAT"] : DBNull.Value;
                                dtrow["PuestoSAT"] = dr.Table.Columns.Contains("PuestoSAT") ? dr["PuestoSAT"] : DBNull.Value;
                                dtrow["PeriodicidadPagoSAT"] = dr.Table.Columns.Contains("PeriodicidadPagoSAT") ? dr["PeriodicidadPagoSAT"] : DBNull.Value;
                                Version = dtrow["PeriodicidadPagoSAT"].ToString().Trim();
                                dtrow["PaisSAT"] = dr.Table.Columns.Contains("PaisSAT") ? dr["PaisSAT"] : DBNull.Value;
                                dtrow["NumSeguridadSocialSAT"] = dr.Table.Columns.Contains("NumSeguridadSocialSAT") ? dr["NumSeguridadSocialSAT"] : DBNull.Value;
                                dtrow["NumEmpleadoSAT"] = dr.Table.Columns.Contains("NumEmpleadoSAT") ? dr["NumEmpleadoSAT"] : DBNull.Value;
                                dtrow["NoExteriorSAT"] = dr.Table.Columns.Contains("NoExteriorSAT") ? dr["NoExteriorSAT"] : DBNull.Value;
                                dtrow["NoControlSAT"] = dr.Table.Columns.Contains("NoControlSAT") ? dr["NoControlSAT"] : DBNull.Value;
                                dtrow["MunicipioSAT"] = dr.Table.Columns.Contains("MunicipioSAT") ? dr["MunicipioSAT"] : DBNull.Value;
                                dtrow["MonedaSAT"] = dr.Table.Columns.Contains("MonedaSAT") ? dr["MonedaSAT"] : DBNull.Value;
                                dtrow["LocalidadSAT"] = dr.Table.Columns.Contains("LocalidadSAT") ? dr["LocalidadSAT"] : DBNull.Value;
                                dtrow["EstadoSAT"] = dr.Table.Columns.Contains("EstadoSAT") ? dr["EstadoSAT"] : DBNull.Value;
                                dtrow["EmailSAT"] = dr.Table.Columns.Contains("EmailSAT") ? dr["EmailSAT"] : DBNull.Value;
                                dtrow["DepartamentoSAT"] = dr.Table.Columns.Contains("DepartamentoSAT") ? dr["DepartamentoSAT"] : DBNull.Value;
                                dtrow["CURPSAT"] = dr.Table.Columns.Contains("CURPSAT") ? dr["CURPSAT"] : DBNull.Value;
                                dtrow["ConceptoSAT"] = dr.Table.Columns.Contains("ConceptoSAT") ? dr["ConceptoSAT"] : DBNull.Value;
                                dtrow["ColoniaSAT"] = dr.Table.Columns.Contains("ColoniaSAT") ? dr["ColoniaSAT"] : DBNull.Value;
                                dtrow["CodigoPostalSAT"] = dr.Table.Columns.Contains("CodigoPostalSAT") ? dr["CodigoPostalSAT"] : DBNull.Value;
                                dtrow["ClaveSAT"] = dr.Table.Columns.Contains("ClaveSAT") ? dr["ClaveSAT"] : DBNull.Value;
                                dtrow["CLABESAT"] = dr.Table.Columns.Contains("CLABESAT") ? dr["CLABESAT"] : DBNull.Value;
                                dtrow["CalleSAT"] = dr.Table.Columns.Contains("CalleSAT") ? dr["CalleSAT"] : DBNull.Value;
                                dtrow["BancoSAT"] = dr.Table.Columns.Contains("BancoSAT") ? dr["BancoSAT"] : DBNull.Value;
                                dtrow["CuentaBancariaSAT"] = dr.Table.Columns.Contains("CuentaBancariaSAT") ? dr["CuentaBancariaSAT"] : DBNull.Value;
                                dtrow["AntiguedadSAT"] = dr.Table.Columns.Contains("AntiguedadSAT") ? dr["AntiguedadSAT"] : DBNull.Value;
                                dtrow["OrigenRecursoSAT"] = dr.Table.Columns.Contains("OrigenRecursoSAT") ? dr["OrigenRecursoSAT"] : DBNull.Value;
                                dtrow["OtroPagoConceptoSAT"] = dr.Table.Columns.Contains("OtroPagoConceptoSAT") ? dr["OtroPagoConceptoSAT"] : DBNull.Value;
                                dtrow["FechaPagoSAT"] = dr.Table.Columns.Contains("FechaPagoSAT") ? dr["FechaPagoSAT"] : DBNull.Value;
                                // FechaPago keeps the payment date of the last row; it is written
                                // to the master row after the loop.
                                FechaPago = dtrow["FechaPagoSAT"].ToString().Trim();
                                dtrow["FechaInicioRelLaboralSAT"] = dr.Table.Columns.Contains("FechaInicioRelLaboralSAT") ? dr["FechaInicioRelLaboralSAT"] : DBNull.Value;
                                dtrow["FechaInicialPagoSAT"] = dr.Table.Columns.Contains("FechaInicialPagoSAT") ? dr["FechaInicialPagoSAT"] : DBNull.Value;
                                dtrow["FechaFinalPagoSAT"] = dr.Table.Columns.Contains("FechaFinalPagoSAT") ? dr["FechaFinalPagoSAT"] : DBNull.Value;
                                dtrow["IsInGuardataSAT"] = dr.Table.Columns.Contains("IsInGuardataSAT") ? dr["IsInGuardataSAT"] : DBNull.Value;
                                dtrow["IsCanceledSAT"] = dr.Table.Columns.Contains("IsCanceledSAT") ? dr["IsCanceledSAT"] : DBNull.Value;
                                dtrow["ComprobanteBookIdSAT"] = 0;
                                // ComprobanteIdSAT holds the batch-local comprobante index, to
                                // which Processdts adds the comprobante folio.
                                dtrow["ComprobanteIdSAT"] = comprob;
                                dtrow["IdBitacoraSAT"] = dr.Table.Columns.Contains("IdBitacoraSAT") ? dr["IdBitacoraSAT"] : DBNull.Value;
                                dtrow["ProcesadoSAT"] = dr.Table.Columns.Contains("ProcesadoSAT") ? dr["ProcesadoSAT"] : DBNull.Value;
                                dtrow["TotalSAT"] = dr.Table.Columns.Contains("TotalSAT") ? dr["TotalSAT"] : DBNull.Value;
                                dtrow["TipoIncapacidadSAT"] = dr.Table.Columns.Contains("TipoIncapacidadSAT") ? dr["TipoIncapacidadSAT"] : DBNull.Value;
                                dtrow["TipodeCambioSAT"] = dr.Table.Columns.Contains("TipodeCambioSAT") ? dr["TipodeCambioSAT"] : DBNull.Value;
                                dtrow["SubtotalSAT"] = dr.Table.Columns.Contains("SubtotalSAT") ? dr["SubtotalSAT"] : DBNull.Value;
                                dtrow["SalarioDiarioIntegradoSAT"] = dr.Table.Columns.Contains("SalarioDiarioIntegradoSAT") ? dr["SalarioDiarioIntegradoSAT"] : DBNull.Value;
                                dtrow["SalarioBaseCotAporSAT"] = dr.Table.Columns.Contains("SalarioBaseCotAporSAT") ? dr["SalarioBaseCotAporSAT"] : DBNull.Value;
                                dtrow["NumDiasPagadosSAT"] = dr.Table.Columns.Contains("NumDiasPagadosSAT") ? dr["NumDiasPagadosSAT"] : DBNull.Value;
                                dtrow["IVAImporteSAT"] = dr.Table.Columns.Contains("IVAImporteSAT") ? dr["IVAImporteSAT"] : DBNull.Value;
                                dtrow["ImportePagadoHorasExtraSAT"] = dr.Table.Columns.Contains("ImportePagadoHorasExtraSAT") ? dr["ImportePagadoHorasExtraSAT"] : DBNull.Value;
                                dtrow["ImporteGravadoSAT"] = dr.Table.Columns.Contains("ImporteGravadoSAT") ? dr["ImporteGravadoSAT"] : DBNull.Value;
                                dtrow["ImporteExentoSAT"] = dr.Table.Columns.Contains("ImporteExentoSAT") ? dr["ImporteExentoSAT"] : DBNull.Value;
                                dtrow["HorasExtraSAT"] = dr.Table.Columns.Contains("HorasExtraSAT") ? dr["HorasExtraSAT"] : DBNull.Value;
                                dtrow["DiasIncapacidadSAT"] = dr.Table.Columns.Contains("DiasIncapacidadSAT") ? dr["DiasIncapacidadSAT"] : DBNull.Value;
                                dtrow["DiasHorasExtraSAT"] = dr.Table.Columns.Contains("DiasHorasExtraSAT") ? dr["DiasHorasExtraSAT"] : DBNull.Value;
                                dtrow["DescuentoIncapacidadSAT"] = dr.Table.Columns.Contains("DescuentoIncapacidadSAT") ? dr["DescuentoIncapacidadSAT"] : DBNull.Value;
                                dtrow["MontoRecursoPropioSAT"] = dr.Table.Columns.Contains("MontoRecursoPropioSAT") ? dr["MontoRecursoPropioSAT"] : DBNull.Value;
                                dtrow["SubPorcentajeTiempoSAT"] = dr.Table.Columns.Contains("SubPorcentajeTiempoSAT") ? dr["SubPorcentajeTiempoSAT"] : DBNull.Value;
                                dtrow["AccionValorMercadoSAT"] = dr.Table.Columns.Contains("AccionValorMercadoSAT") ? dr["AccionValorMercadoSAT"] : DBNull.Value;
                                dtrow["AccionPrecioAlOtorgarseSAT"] = dr.Table.Columns.Contains("AccionPrecioAlOtorgarseSAT") ? dr["AccionPrecioAlOtorgarseSAT"] : DBNull.Value;
                                dtrow["JubTotalPagadoSAT"] = dr.Table.Columns.Contains("JubTotalPagadoSAT") ? dr["JubTotalPagadoSAT"] : DBNull.Value;
                                dtrow["JubTotalParcialidadSAT"] = dr.Table.Columns.Contains("JubTotalParcialidadSAT") ? dr["JubTotalParcialidadSAT"] : DBNull.Value;
                                dtrow["JubMontoDiarioSAT"] = dr.Table.Columns.Contains("JubMontoDiarioSAT") ? dr["JubMontoDiarioSAT"] : DBNull.Value;
                                dtrow["JubIngresoAcumulableSAT"] = dr.Table.Columns.Contains("JubIngresoAcumulableSAT") ? dr["JubIngresoAcumulableSAT"] : DBNull.Value;
                                dtrow["JubIngresoNoAcumulableSAT"] = dr.Table.Columns.Contains("JubIngresoNoAcumulableSAT") ? dr["JubIngresoNoAcumulableSAT"] : DBNull.Value;
                                dtrow["SepTotalPagadoSAT"] = dr.Table.Columns.Contains("SepTotalPagadoSAT") ? dr["SepTotalPagadoSAT"] : DBNull.Value;
                                dtrow["SepNumAniosServicioSAT"] = dr.Table.Columns.Contains("SepNumAniosServicioSAT") ? dr["SepNumAniosServicioSAT"] : DBNull.Value;
                                dtrow["SepUltimoSueldoMensOrdSAT"] = dr.Table.Columns.Contains("SepUltimoSueldoMensOrdSAT") ? dr["SepUltimoSueldoMensOrdSAT"] : DBNull.Value;
                                dtrow["SepIngresoAcumulableSAT"] = dr.Table.Columns.Contains("SepIngresoAcumulableSAT") ? dr["SepIngresoAcumulableSAT"] : DBNull.Value;
                                dtrow["SepIngresoNoAcumulableSAT"] = dr.Table.Columns.Contains("SepIngresoNoAcumulableSAT") ? dr["SepIngresoNoAcumulableSAT"] : DBNull.Value;
                                dtrow["OtroPagoImporteSAT"] = dr.Table.Columns.Contains("OtroPagoImporteSAT") ? dr["OtroPagoImporteSAT"] : DBNull.Value;
                                dtrow["OtroPagoSubsidioCausadoSAT"] = dr.Table.Columns.Contains("OtroPagoSubsidioCausadoSAT") ? dr["OtroPagoSubsidioCausadoSAT"] : DBNull.Value;
                                dtrow["CompensacionSaldoAFavorSAT"] = dr.Table.Columns.Contains("CompensacionSaldoAFavorSAT") ? dr["CompensacionSaldoAFavorSAT"] : DBNull.Value;
                                dtrow["CompensacionAnioSAT"] = dr.Table.Columns.Contains("CompensacionAnioSAT") ? dr["CompensacionAnioSAT"] : DBNull.Value;
                                dtrow["CompensacionRemanenteSalFavSAT"] = dr.Table.Columns.Contains("CompensacionRemanenteSalFavSAT") ? dr["CompensacionRemanenteSalFavSAT"] : DBNull.Value;
                                dtrow["DeduccionImporteSAT"] = dr.Table.Columns.Contains("DeduccionImporteSAT") ? dr["DeduccionImporteSAT"] : DBNull.Value;
                                dtrow["ImporteMonetarioSAT"] = dr.Table.Columns.Contains("ImporteMonetarioSAT") ? dr["ImporteMonetarioSAT"] : DBNull.Value;
                                dtRecibos.Rows.Add(dtrow);
                                // Example: idrecibo 5 with two header rows gives NUM_DOC 5 and 6
                                // and leaves the caller's counter at 7.
                                idrecibo++;
                            }
                        // The last row of dtGmaestrasat is taken to be this file's master row.
                        // Save3 must therefore have appended it, and nothing may add rows in
                        // between.
                        dtGmaestrasat.Rows[dtGmaestrasat.Rows.Count - 1]["ClaveNominaSAT"] = ClaveEmpleado;
                        ClaveNomina = ClaveEmpleado;
                        dtGmaestrasat.Rows[dtGmaestrasat.Rows.Count - 1]["TipoNominaSAT"] = mm.Conceptos[0].descripcion;
                        dtGmaestrasat.Rows[dtGmaestrasat.Rows.Count - 1]["FechaPagoSAT"] = FechaPago;
                        // Clave, read from the Nomina table, chooses the fill method here.
                        // ImportComprobante instead uses the version reported by
                        // ReciboSATBAL.Save.
                        if (Clave == "1.2")
                            ReciboSATBAL.FillgMaestraObjectWithRecibo12(ref gMaestraInfo, mm, iXMLBAL.ActualDataSet);
                        else
                            ReciboSATBAL.FillgMaestraObjectWithRecibo(ref gMaestraInfo, mm, iXMLBAL.ActualDataSet, gMaestraInfo.uuid);
                    }
                    //************************************************************

                }

            }
            catch (Exception ex)
            {
                // Failures go into the result row, and the method returns whatever ClaveNomina
                // holds at that point.
                if (ResultRow != null) ResultRow["Resultado"] = ex.Message;
            }

            return ClaveNomina;
        }

        /// <summary>
        /// Finishes a batch built by ImportComprobante2: it turns each table's batch-local numbers
        /// into final ids, then bulk-inserts every table and updates the blocks. Each GetFolio call
        /// receives a table's batch counter, and its result becomes the base added to that table's
        /// NUM_DOC and to every link column pointing into it. If a bulk insert fails, a bitácora
        /// entry naming the table is saved and the exception is rethrown.
        /// </summary>
        public void Processdts(DataTable dtGmaestrasat, DataTable dtComprobantesH
                    , DataTable dtComprobantesD, DataTable dtImpuestosTras, DataTable dtImpuestosRet
                    , DataTable dtPagos, DataTable dtPagosDocs, DataTable dtPagosImpuestos
                    , DataTable dtPagosTraslados, DataTable dtPagosRetenciones, DataTable dtBitacora, DataTable dtRecibos, int idmaestra, int idcomprob, int idimptras, int idimpret, int idpago, int idpagodoc, int idpagoimp, int idpagoimpret, int idpagoimptras, int idbitacora, int idrecibo)
        {
            CLS_gMaestraSAT_DAL gMaestraDal = new CLS_gMaestraSAT_DAL();

            // All bases are obtained before any row is rewritten, since link columns in one table
            // use another table's base.
            idmaestra = gMaestraDal.GetFolio("gmaestraSAT", idmaestra);
            idcomprob = gMaestraDal.GetFolio("gComprobanteSATENC", idcomprob);
            idimptras = gMaestraDal.GetFolio("Aud_ImpuestosTraslados", idimptras);
            idimpret = gMaestraDal.GetFolio("Aud_ImpuestosRetenciones", idimpret);
            idpago = gMaestraDal.GetFolio("ComplementosPagosPagoSAT", idpago);
            idpagodoc = gMaestraDal.GetFolio("ComplementosPagosDoctoRelacionadoSAT", idpagodoc);
            idpagoimp = gMaestraDal.GetFolio("ComplementosPagosImpuestosSAT", idpagoimp);
            idpagoimpret = gMaestraDal.GetFolio("ComplementosPagosRetencionSAT", idpagoimpret);
            idpagoimptras = gMaestraDal.GetFolio("ComplementosPagosTrasladoSAT", idpagoimptras);            
            idbitacora = gMaestraDal.GetFolio("gBitacoraSAT", idbitacora);

            idrecibo = gMaestraDal.GetFolio("gRecibosSAT", idrecibo);

            // Rebasing example: a base of 1000 turns a row with NUM_DOC 3 into 1003. A child row
            // whose link holds 3 also becomes 1003, so links keep pointing at the same parent.
            foreach (DataRow row in dtGmaestrasat.Rows)
            {
                // Every NUM_DOC and link value must be text that parses as an integer. DBNull or
                // other text throws here, before any insert, and no bitácora entry is written.
                row["NUM_DOC"] = idmaestra + Convert.ToInt32(row["NUM_DOC"].ToString());
            }

            foreach (DataRow row in dtComprobantesH.Rows)
            {
                row["NUM_DOC"] = idcomprob + Convert.ToInt32(row["NUM_DOC"].ToString());
                // Comprobante headers link to the master table, so their IdgMaestraSAT uses the
                // master base.
                row["IdgMaestraSAT"] = idmaestra + Convert.ToInt32(row["IdgMaestraSAT"].ToString());
            }

            foreach (DataRow row in dtComprobantesD.Rows)
            {
                // Detail rows use the header base, so each detail keeps pointing at its header's
                // final number.
                row["NUM_DOC"] = idcomprob + Convert.ToInt32(row["NUM_DOC"].ToString());
            }

            foreach (DataRow row in dtImpuestosTras.Rows)
            {
                row["NUM_DOC"] = idimptras + Convert.ToInt32(row["NUM_DOC"].ToString());
                // Transferred and withheld taxes link to the master record, so IdComprobante is
                // rebased with idmaestra, not idcomprob.
                row["IdComprobante"] = idmaestra + Convert.ToInt32(row["IdComprobante"].ToString());
            }

            foreach (DataRow row in dtImpuestosRet.Rows)
            {
                row["NUM_DOC"] = idimpret + Convert.ToInt32(row["NUM_DOC"].ToString());
                row["IdComprobante"] = idmaestra + Convert.ToInt32(row["IdComprobante"].ToString());
            }


            foreach (DataRow row in dtPagos.Rows)
            {
                row["NUM_DOC"] = idpago + Convert.ToInt32(row["NUM_DOC"].ToString());
                // The payment tables chain their bases. Payments link to the master, related
                // documents and payment taxes link to the payment, and transfers and withholdings
                // link to the payment tax row.
                row["OperacionIdSAT"] = idmaestra + Convert.ToInt32(row["OperacionIdSAT"].ToString()); ;
            }

            foreach (DataRow row in dtPagosDocs.Rows)
            {
                row["NUM_DOC"] = idpagodoc + Convert.ToInt32(row["NUM_DOC"].ToString());
                row["OperacionIdSAT"] = idpago + Convert.ToInt32(row["OperacionIdSAT"].ToString()); ;
            }

            foreach (DataRow row in dtPagosImpuestos.Rows)
            {
                row["NUM_DOC"] = idpagoimp + Convert.ToInt32(row["NUM_DOC"].ToString());
                row["OperacionIdSAT"] = idpago + Convert.ToInt32(row["OperacionIdSAT"].ToString()); ;
            }
            
            foreach (DataRow row in dtPagosTraslados.Rows)
            {
                row["NUM_DOC"] = idpagoimptras + Convert.ToInt32(row["NUM_DOC"].ToString());
                row["OperacionIdSAT"] = idpagoimp + Convert.ToInt32(row["OperacionIdSAT"].ToString()); ;
            }

            foreach (DataRow row in dtPagosRetenciones.Rows)
            {
                row["NUM_DOC"] = idpagoimpret + Convert.ToInt32(row["NUM_DOC"].ToString());
                row["OperacionIdSAT"] = idpagoimp + Convert.ToInt32(row["OperacionIdSAT"].ToString()); ;
            }

            foreach (DataRow row in dtBitacora.Rows)
            {
                row["NUM_DOC"] = idbitacora + Convert.ToInt32(row["NUM_DOC"].ToString());
            }

            foreach (DataRow row in dtRecibos.Rows)
            {
                row["NUM_DOC"] = idrecibo + Convert.ToInt32(row["NUM_DOC"].ToString());
                // Receipts link to the comprobante header, so ComprobanteIdSAT takes the
                // comprobante base.
                row["ComprobanteIdSAT"] = idcomprob + Convert.ToInt32(row["ComprobanteIdSAT"].ToString());
            }

            // s records the table being inserted, so a failure can be logged against it.
            string s = "";



            try
            {
                s = "gBitacoraSAT";
                // Inserts run in a fixed order, bitácora first. The second argument is the section
                // passed to the DAL: "3" for the master table and "2" for comprobante details,
                // which go into the gComprobanteSATENC book.
                gMaestraDal.BulkIns("gBitacoraSAT", "1", dtBitacora);

                s = "gmaestraSAT";
                gMaestraDal.BulkIns("gmaestraSAT", "3", dtGmaestrasat);

                s= "gComprobanteSATENC";
                gMaestraDal.BulkIns("gComprobanteSATENC", "1", dtComprobantesH);

                s = "gComprobanteSATDET";
                gMaestraDal.BulkIns("gComprobanteSATENC", "2", dtComprobantesD);

                s = "ImpuestosTraslados";
                gMaestraDal.BulkIns("Aud_ImpuestosTraslados", "1", dtImpuestosTras);

                s = "ImpuestosRetenciones";
                gMaestraDal.BulkIns("Aud_ImpuestosRetenciones", "1", dtImpuestosRet);

                s = "ComplementosPagosPagoSAT";
                gMaestraDal.BulkIns("ComplementosPagosPagoSAT", "1", dtPagos);

                s = "ComplementosPagosDoctoRelacionadoSAT";
                gMaestraDal.BulkIns("ComplementosPagosDoctoRelacionadoSAT", "1", dtPagosDocs);

                s = "ComplementosPagosImpuestosSAT";
                gMaestraDal.BulkIns("ComplementosPagosImpuestosSAT", "1", dtPagosImpuestos);

                s = "ComplementosPagosTrasladoSAT";
                gMaestraDal.BulkIns("ComplementosPagosTrasladoSAT", "1", dtPagosTraslados);
                
                s = "ComplementosPagosRetencionSAT";
                gMaestraDal.BulkIns("ComplementosPagosRetencionSAT", "1", dtPagosRetenciones);
                                
                s = "gRecibosSAT";
                gMaestraDal.BulkIns("gRecibosSAT", "1", dtRecibos);


                // Updbloq runs for each book and section only after every insert has succeeded; a
                // failure during the inserts skips all of these calls.
                gMaestraDal.Updbloq("gBitacoraSAT", "1");
                gMaestraDal.Updbloq("gmaestraSAT", "3");
                gMaestraDal.Updbloq("gComprobanteSATENC", "1");
                gMaestraDal.Updbloq("gComprobanteSATENC", "2");
                gMaestraDal.Updbloq("Aud_ImpuestosTraslados", "1");
                gMaestraDal.Updbloq("Aud_ImpuestosRetenciones", "1");
                gMaestraDal.Updbloq("ComplementosPagosPagoSAT", "1");
                gMaestraDal.Updbloq("ComplementosPagosDoctoRelacionadoSAT", "1");
                gMaestraDal.Updbloq("ComplementosPagosImpuestosSAT", "1");
                gMaestraDal.Updbloq("ComplementosPagosTrasladoSAT", "1");
                gMaestraDal.Updbloq("ComplementosPagosRetencionSAT", "1");
                gMaestraDal.Updbloq("gRecibosSAT", "1");

            }
            catch (Exception)
            {
                // The failure entry carries the table name in Origen, the current user's login and
                // the event "Importación". The bare throw then rethrows the original exception
                // with its stack trace.
                CLS_Bitacora_BAL BALbitacora = new CLS_Bitacora_BAL();
                CLS_BitacoraInfo BitacoraInfo = new CLS_BitacoraInfo();
                BitacoraInfo.FileName = "";
                BitacoraInfo.FechaImportacion = DateTime.Now;
                BitacoraInfo.XML = "";
                BitacoraInfo.FullFileName = "";
                BitacoraInfo.Origen = s;
                BitacoraInfo.FechaDeEvento = DateTime.Now;
                BitacoraInfo.Usuario = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
                BitacoraInfo.Evento = "Importación";
                BALbitacora.Save(BitacoraInfo);
                throw;
            }
        }

        /// <summary>
        /// Passes a SQL string to the DAL's ExecImport unchanged.
        /// </summary>
        public void ExecImport(string sql)
        {
            CLS_gMaestraSAT_DAL gMaestraDal = new CLS_gMaestraSAT_DAL();
            gMaestraDal.ExecImport(sql);
        }

        /// <summary>
        /// Returns the DAL's result from SetCodeToProduct.
        /// </summary>
        public bool SetCodesToProducts()
        {
            CLS_gMaestraSAT_DAL dal = new CLS_gMaestraSAT_DAL();

            return dal.SetCodeToProduct();
        }

        /// <summary>
        /// Returns the DAL's schema DataTable for the given book and tipo.
        /// </summary>
        public DataTable GetTableSchema(string Book, string tipo)
        {
            CLS_gMaestraSAT_DAL dal = new CLS_gMaestraSAT_DAL();
            return dal.GetTableSchema(Book, tipo);
        }

        /// <summary>
        /// Returns the UUIDs the DAL lists for the given date text.
        /// </summary>
        public List<string> getuuids(string fecha)
        {
            CLS_gMaestraSAT_DAL dal = new CLS_gMaestraSAT_DAL();
            return dal.getuuids(fecha);
        }

        /// <summary>
        /// Another payment-based annual summary, computed by the DAL's GetResumenAnualPagosG.
        /// </summary>
        public DataTable GetResumenAnualPagosG(int Anio, string Origen, string FechaPago)
        {
            CLS_gMaestraSAT_DAL MaestraDal = new CLS_gMaestraSAT_DAL();
            return MaestraDal.GetResumenAnualPagosG(Anio, Origen, FechaPago);
        }

        /// <summary>
        /// The index methods below forward to the DAL in pairs: one creates the index and returns a
        /// bool, and the other returns the SQL text that builds it.
        /// </summary>
        public override bool CreateAnioMesOrigenIndex()
        {
            return this.gMaestraDAL.CreateAnioMesOrigenIndex();
        }

        public override string BuidQueryAnioMesOrigenIndex()
        {
            return this.gMaestraDAL.BuidQueryAnioMesOrigenIndex();
        }

        public override bool CreateResumenAnualIndex()
        {
            return this.gMaestraDAL.CreateResumenAnualIndex();
        }

        public override string BuildQueryResumenAnualIndex()
        {
            return this.gMaestraDAL.BuildQueryResumenAnualIndex();
        }

        public override bool CreateComprobantesImportadosIndex()
        {
            return this.gMaestraDAL.CreateComprobantesImportadosIndex();
        }

        public override string BuildQueryComprobantesImportadosIndex()
        {
            return this.gMaestraDAL.BuildQueryComprobantesImportadosIndex();
        }

        public override bool CreateComprobantesConPagoIndex()
        {
            return this.gMaestraDAL.CreateComprobantesConPagoIndex();
        }

        public override string BuildQueryComprobantesConPagoIndex()
        {
            return this.gMaestraDAL.BuildQueryComprobantesConPagoIndex();
        }

        /// <summary>
        /// Returns invoices with their payments for one UUID. The three FieldNames sets tell the
        /// DAL which columns to use for payments, related documents and the master table; satellite
        /// is forwarded as is.
        /// </summary>
        public DataTable GetFacturasPagosGeneric(int satellite, string UUID, CLS_Pago.FieldNames FieldsPagosPago, CLS_DoctoRelacionado.FieldNames FieldsDocRel, CLS_gMaestraInfo.FieldNames FieldsMaestra)
        {
            CLS_gMaestraSAT_DAL dal = new CLS_gMaestraSAT_DAL();

            return dal.GetFacturasPagosGeneric(satellite, UUID, FieldsPagosPago, FieldsDocRel, FieldsMaestra);
        }

        /// <summary>
        /// Rejected comprobantes for a year, month and origin; FILTROFECHA is forwarded to the DAL
        /// unchanged.
        /// </summary>
        public DataTable GetComprobantesRechazados(int ANIO, int MES, int FILTROFECHA, string ORIGEN)
        {
            CLS_gMaestraSAT_DAL dal = new CLS_gMaestraSAT_DAL();
            return dal.GetComprobantesRechazados(ANIO, MES, FILTROFECHA, ORIGEN);
        }

        /// <summary>
        /// Forwards the date range, verification flag, type, company RFC, export connection and
        /// configuration id to the DAL's GetFacturasCanceladasFenreVik.
        /// </summary>
        public DataTable GetFacturasCanceladasFenreVik(string FHAINI, string FHAFIN, bool Verificar, string TipoComprobante, string RFCEmpresa, string ConexionExporacion, int IdConf)
        {
            CLS_gMaestraSAT_DAL dal = new CLS_gMaestraSAT_DAL();
            return dal.GetFacturasCanceladasFenreVik(FHAINI, FHAFIN, Verificar, TipoComprobante, RFCEmpresa, ConexionExporacion, IdConf);
        }

        /// <summary>
        /// Forwards the Oracle connection details, a UUID list, the audit table, a splash screen
        /// manager and the cancellations table name to the DAL's GetCanceladosOracle.
        /// </summary>
        public DataTable GetCanceladosOracle(string m_Servidor, string m_protocolo, string m_puerto, string m_Service_Name, string m_database, string m_usuario, string m_password, string ListaUUIDs, DataTable DT_Aud, DevExpress.XtraSplashScreen.SplashScreenManager SP, string TablaCancelaciones)
        {
            CLS_gMaestraSAT_DAL dal = new CLS_gMaestraSAT_DAL();
            return dal.GetCanceladosOracle(m_Servidor, m_protocolo, m_puerto, m_Service_Name, m_database, m_usuario, m_password, ListaUUIDs, DT_Aud, SP, TablaCancelaciones);
        }

        /// <summary>
        /// Returns the DAL's GetStructureFenreVik table.
        /// </summary>
        public DataTable GetStructureFenreVik()
        {
            CLS_gMaestraSAT_DAL dal = new CLS_gMaestraSAT_DAL();
            return dal.GetStructureFenreVik();
        }

        /// <summary>
        /// Updates payment-calendar data for the record with the entity's UUID, on connection Conn.
        /// Returns its ID, or 0 when no record has that UUID. Null input throws with the method's
        /// prefix.
        /// </summary>
        public int UpdateCalendarioPago(CLS_gMaestraInfo gMaestraInfo, string Conn)
        {
            try
            {
                if (gMaestraInfo == null)
                {
                    throw new Exception("No se recibio entidad para trabajar");
                }
                //Se busca determinar la accion a seguir
                CLS_gMaestraSAT_DAL gMaestraSATDAL = new CLS_gMaestraSAT_DAL { ConnectionString = Conn };
                // The ID comes from the UUID lookup and overwrites whatever the caller set.
                gMaestraInfo.ID = gMaestraSATDAL.GetIDByUUID(gMaestraInfo.uuid);
                if (gMaestraInfo.ID > 0)
                {
                    gMaestraSATDAL.UpdateCalendarioPago(gMaestraInfo, Conn);
                    return gMaestraInfo.ID;
                }
                else
                {
                    // No matching UUID means nothing is updated; 0 signals that to the caller.
                    return 0;
                }

            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("UpdateCalendarioPago: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Loads a record by UUID through the DAL's FenreVik query on conn. Its errors carry the
        /// same "GetEntityObjectByUUID" prefix as the plain lookup.
        /// </summary>
        public CLS_gMaestraInfo GetEntityObjectsByUUIDFenreVik(string UUID, string conn)
        {
            try
            {
                CLS_gMaestraSAT_DAL gMaestraSATDAL = new CLS_gMaestraSAT_DAL();
                return gMaestraSATDAL.GetEntityObjectsByUUIDFenreVik(UUID, conn);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetEntityObjectByUUID: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Returns the id of the AuditaNet_ComprobantesConPagoLineal report, creating it only when
        /// the lookup returns null. A found report's Id is returned even if it is 0.
        /// </summary>
        public int GetOrCreateReporteComprobantesConPagoLineal()
        {
            CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
            CLS_ReportInfo ReportInfo = ReportBAL.GetReport("AuditaNet_ComprobantesConPagoLineal");
            if (ReportInfo == null)
                return CreateReportComprobantes_de_Pago();
            else
                return ReportInfo.Id;
        }

        public int CreateReportComprobantes_de_Pago()
        {
            int IdEntidad = 0;
            CLS_ReportBAL BALObject = new CLS_ReportBAL();

            string QreportName = "AuditaNet_ComprobantesConPagoLineal";
            CLS_ReportInfo ReportInfo = BALObject.GetReport(QreportName);

            // An existing report is updated in place, so its Id is kept; otherwise a new object is
            // used.
            if (ReportInfo == null || !(ReportInfo.Id > 0))
                ReportInfo = new CLS_ReportInfo();

            ReportInfo.Name = "AuditaNet_ComprobantesConPagoLineal";
            ReportInfo.Description = "Reporte que obtiene los comprobantes de pago por año y mes determinado";
            ReportInfo.ReportType = CLS_ReportInfo.eReportType.SelectAlias;


            CLS_Book bo = new CLS_Book();
            // BookName3 is resolved first and checked. A missing book throws with a message asking
            // to verify that AuditaNet is installed in the project.
            CLS_BookInfo b = bo.GetBook(new CLS_ComplementosPagosSATDAL().BookName3);
            if ((b == null)) throw new Exception(string.Format("No fue posible encontrar el book [{0}]. Verifique si tiene instalado AuditaNet en este proyecto.", new CLS_ComplementosPagosSATDAL().BookName3));
            string TableNameDoctoRelacioando = b.HeaderTableName;


            // The payment table name comes from the header table of the BookName2 book.
            string TableNamePago = bo.GetBook(new CLS_ComplementosPagosSATDAL().BookName2).HeaderTableName;


            // Replaces the placeholders @TABLEDOCTORELACIONADO and @TABLEPAGO in the resource text
            // with the real table names before storing it as the report SQL.
            ReportInfo.SQLStatement = Properties.Resources.Auditanet_ComprobanteConPagoLineal.Replace("@TABLEDOCTORELACIONADO", TableNameDoctoRelacioando).Replace("@TABLEPAGO", TableNamePago);

            List<CLS_ReportQuestionInfo> ReportQuestionInfoCol = new List<CLS_ReportQuestionInfo>();


            CLS_ReportQuestionInfo ReportQuestionInfo = new CLS_ReportQuestionInfo();
            ReportQuestionInfo.FilterName = "@ANIO";
            ReportQuestionInfo.FilterPrompt = "ANIO";
            ReportQuestionInfo.FieldType = "NUMERO";
            ReportQuestionInfo.CompareOperator = "=";
            ReportQuestionInfo.Obligatorio = true;
            ReportQuestionInfoCol.Add(ReportQuestionInfo);


            CLS_ReportQuestionInfo ReportQuestionInfo2 = new CLS_ReportQuestionInfo();
            ReportQuestionInfo2.FilterName = "@MES";
            ReportQuestionInfo2.FilterPrompt = "MES";
            ReportQuestionInfo2.FieldType = "NUMERO";
            ReportQuestionInfo2.CompareOperator = "=";
            ReportQuestionInfo2.Obligatorio = true;
            ReportQuestionInfoCol.Add(ReportQuestionInfo2);

            // Save runs only when ActualizarPorChk is true on the report object; otherwise nothing
            // is written.
            if (ReportInfo.ActualizarPorChk)
                IdEntidad = BALObject.Save(ReportInfo, ReportQuestionInfoCol);

            // A positive Id on the object wins over Save's return value. For example, an existing
            // report with Id 12 returns 12 whether or not Save ran.
            if (ReportInfo.Id > 0)
                IdEntidad = ReportInfo.Id;

            return IdEntidad;
        }
        #endregion

        /// <summary>
        /// Returns the field definitions of the master book's template. Each column gets one
        /// CLS_Template_Fields with screen position, type, length, width, tab order, Hide flag and
        /// section. GetBookStructure attaches this list to the template, in the order added below.
        /// </summary>
        public override CLS_Template_Field_Collection GetTemplateFieldCollection()
        {
            try
            {
                CLS_Template_Field_Collection BALCollection = new CLS_Template_Field_Collection();

                CLS_Template_Fields BALInfo;


                // Every field here uses SectionType 'E' and Read_Only false, and the blocks follow
                // one shape. A new column needs a block of its own to appear in the template.
                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 5;
                BALInfo.Coord_Y = 5;
                BALInfo.Description = "AgrupacionIdSAT";
                BALInfo.FieldName = "AgrupacionIdSAT";
                BALInfo.FieldType = "NUMERO";
                BALInfo.Hide = true;
                BALInfo.Length = 100;
                // Letters are set only on AgrupacionIdSAT ("A"), IdPDFSAT ("B"), IvaSAT ("C"),
                // SubtotalSAT ("D") and TotalSAT ("E"); every other field has an empty Letter.
                BALInfo.Letter = "A";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 1;
                BALInfo.Width = 112;
                BALCollection.Add(BALInfo);

                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 5;
                BALInfo.Coord_Y = 5;
                BALInfo.Description = "TipoComprobanteSAT";
                BALInfo.FieldName = "TipoComprobanteSAT";
                BALInfo.FieldType = "TEXTO";
                BALInfo.Hide = true;
                BALInfo.Length = 255;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 1;
                BALInfo.Width = 112;
                BALCollection.Add(BALInfo);


                // FechaTimbradoSAT has type FECHA, matching the DateTime conversion that
                // ChangeDatetype applies to the stamping date.
                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 305;
                BALInfo.Coord_Y = 23;
                BALInfo.Description = "FechaTimbradoSAT";
                BALInfo.FieldName = "FechaTimbradoSAT";
                BALInfo.FieldType = "FECHA";
                BALInfo.Hide = false;
                BALInfo.Length = 100;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 2;
                BALInfo.Width = 112;
                BALCollection.Add(BALInfo);


                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 95;
                BALInfo.Description = "FolioSAT";
                BALInfo.FieldName = "FolioSAT";
                BALInfo.FieldType = "TEXTO";
                BALInfo.Hide = false;
                BALInfo.Length = 100;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 3;
                BALInfo.Width = 112;
                BALCollection.Add(BALInfo);


                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 5;
                BALInfo.Coord_Y = 65;
                BALInfo.Description = "IdPDFSAT";
                BALInfo.FieldName = "IdPDFSAT";
                BALInfo.FieldType = "NUMERO";
                BALInfo.Hide = true;
                BALInfo.Length = 100;
                BALInfo.Letter = "B";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 4;
                BALInfo.Width = 112;
                BALCollection.Add(BALInfo);


                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 306;
                BALInfo.Coord_Y = 118;
                BALInfo.Description = "IvaSAT";
                BALInfo.FieldName = "IvaSAT";
                BALInfo.FieldType = "NUMERO";
                BALInfo.Hide = false;
                BALInfo.Length = 100;
                BALInfo.Letter = "C";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 5;
                BALInfo.Width = 112;
                BALCollection.Add(BALInfo);

                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 25;
                BALInfo.Description = "OrigenSAT";
                BALInfo.FieldName = "OrigenSAT";
                BALInfo.FieldType = "TEXTO";
                BALInfo.Hide = false;
                BALInfo.Length = 100;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 6;
                BALInfo.Width = 112;
                BALCollection.Add(BALInfo);

                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 305;
                BALInfo.Coord_Y = 300;
                BALInfo.Description = "RazonSocialEmisorSAT";
                BALInfo.FieldName = "RazonSocialEmisorSAT";
                BALInfo.FieldType = "TEXTO";
                BALInfo.Hide = false;
                BALInfo.Length = 500;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 7;
                BALInfo.Width = 250;
                BALCollection.Add(BALInfo);

                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 305;
                BALInfo.Coord_Y = 300;
                BALInfo.Description = "RazonSocialReceptorSAT";
                BALInfo.FieldName = "RazonSocialReceptorSAT";
                BALInfo.FieldType = "TEXTO";
                BALInfo.Hide = false;
                BALInfo.Length = 500;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 8;
                BALInfo.Width = 250;
                BALCollection.Add(BALInfo);

                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 47;
                BALInfo.Description = "RFCEmisorSAT";
                BALInfo.FieldName = "RFCEmisorSAT";
                BALInfo.FieldType = "TEXTO";
                BALInfo.Hide = false;
                BALInfo.Length = 300;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 9;
                BALInfo.Width = 170;
                BALCollection.Add(BALInfo);

                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 71;
                BALInfo.Description = "RFCReceptorSAT";
                BALInfo.FieldName = "RFCReceptorSAT";
                BALInfo.FieldType = "TEXTO";
                BALInfo.Hide = false;
                BALInfo.Length = 300;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 10;
                BALInfo.Width = 170;
                BALCollection.Add(BALInfo);


                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 117;
                BALInfo.Description = "SerieSAT";
                BALInfo.FieldName = "SerieSAT";
                BALInfo.FieldType = "TEXTO";
                BALInfo.Hide = false;
                BALInfo.Length = 100;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 12;
                BALInfo.Width = 112;
                BALCollection.Add(BALInfo);


                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 306;
                BALInfo.Coord_Y = 95;
                BALInfo.Description = "SubtotalSAT";
                BALInfo.FieldName = "SubtotalSAT";
                BALInfo.FieldType = "NUMERO";
                BALInfo.Hide = false;
                BALInfo.Length = 100;
                BALInfo.Letter = "D";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 13;
                BALInfo.Width = 112;
                BALCollection.Add(BALInfo);


                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 306;
                BALInfo.Coord_Y = 141;
                BALInfo.Description = "TotalSAT";
                BALInfo.FieldName = "TotalSAT";
                BALInfo.FieldType = "NUMERO";
                BALInfo.Hide = false;
                BALInfo.Length = 100;
                BALInfo.Letter = "E";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 14;
                BALInfo.Width = 112;
                BALCollection.Add(BALInfo);

                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 180;
                BALInfo.Description = "UUIDSAT";
                BALInfo.FieldName = "UUIDSAT";
                BALInfo.FieldType = "TEXTO";
                BALInfo.Hide = false;
                BALInfo.Length = 300;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 15;
                BALInfo.Width = 420;
                BALCollection.Add(BALInfo);


                // XmlSAT gets length 4000, like InformacionSAT and AcuseCanceladoSAT, the largest
                // lengths in this list.
                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 180;
                BALInfo.Description = "XmlSAT";
                BALInfo.FieldName = "XmlSAT";
                BALInfo.FieldType = "TEXTO";
                BALInfo.Hide = true;
                BALInfo.Length = 4000;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 15;
                BALInfo.Width = 420;
                BALCollection.Add(BALInfo);

                // AnioSAT and MesSAT hold the period that ChangeDatetype recomputes. MesSAT is
                // TEXTO because the month is stored as a name, which SaveReport's SQL compares
                // against.
                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 200;
                BALInfo.Description = "AnioSAT";
                BALInfo.FieldName = "AnioSAT";
                BALInfo.FieldType = "NUMERO";
                BALInfo.Hide = true;
                BALInfo.Length = 255;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 15;
                BALInfo.Width = 150;
                BALCollection.Add(BALInfo);

                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 200;
                BALInfo.Description = "MesSAT";
                BALInfo.FieldName = "MesSAT";
                BALInfo.FieldType = "TEXTO";
                BALInfo.Hide = true;
                BALInfo.Length = 255;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 15;
                BALInfo.Width = 150;
                BALCollection.Add(BALInfo);


                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 200;
                BALInfo.Description = "CanceladoSAT";
                BALInfo.FieldName = "CanceladoSAT";
                BALInfo.FieldType = "NUMERO";
                BALInfo.Hide = true;
                BALInfo.Length = 255;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 15;
                BALInfo.Width = 150;
                BALCollection.Add(BALInfo);


                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 200;
                BALInfo.Description = "MonedaSAT";
                BALInfo.FieldName = "MonedaSAT";
                BALInfo.FieldType = "TEXTO";
                BALInfo.Hide = true;
                BALInfo.Length = 500;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 15;
                BALInfo.Width = 150;
                BALCollection.Add(BALInfo);


                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 200;
                BALInfo.Description = "TipoCambioSAT";
                BALInfo.FieldName = "TipoCambioSAT";
                BALInfo.FieldType = "NUMERO";
                BALInfo.Hide = true;
                BALInfo.Length = 255;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 15;
                BALInfo.Width = 150;
                BALCollection.Add(BALInfo);


                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 200;
                BALInfo.Description = "InformacionSAT";
                BALInfo.FieldName = "InformacionSAT";
                BALInfo.FieldType = "TEXTO";
                BALInfo.Hide = true;
                BALInfo.Length = 4000;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 15;
                BALInfo.Width = 150;
                BALCollection.Add(BALInfo);


                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 200;
                BALInfo.Description = "IsValidSAT";
                BALInfo.FieldName = "IsValidSAT";
                BALInfo.FieldType = "NUMERO";
                BALInfo.Hide = true;
                BALInfo.Length = 255;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 15;
                BALInfo.Width = 150;
                BALCollection.Add(BALInfo);


                // ClaveNominaSAT, TipoNominaSAT and FechaPagoSAT are the master-row columns that
                // ImportComprobante2 fills for payroll receipts.
                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 200;
                BALInfo.Description = "ClaveNominaSAT";
                BALInfo.FieldName = "ClaveNominaSAT";
                BALInfo.FieldType = "TEXTO";
                BALInfo.Hide = true;
                BALInfo.Length = 300;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 16;
                BALInfo.Width = 150;
                BALCollection.Add(BALInfo);

                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 200;
                BALInfo.Description = "TipoNominaSAT";
                BALInfo.FieldName = "TipoNominaSAT";
                BALInfo.FieldType = "TEXTO";
                BALInfo.Hide = true;
                BALInfo.Length = 300;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 16;
                BALInfo.Width = 150;
                BALCollection.Add(BALInfo);

                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 200;
                BALInfo.Description = "PeriodicidadPagoSAT";
                BALInfo.FieldName = "PeriodicidadPagoSAT";
                BALInfo.FieldType = "TEXTO";
                BALInfo.Hide = true;
                BALInfo.Length = 300;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 16;
                BALInfo.Width = 150;
                BALCollection.Add(BALInfo);

                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 200;
                BALInfo.Description = "FechaPagoSAT";
                BALInfo.FieldName = "FechaPagoSAT";
                BALInfo.FieldType = "FECHA";
                BALInfo.Hide = true;
                BALInfo.Length = 300;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 16;
                BALInfo.Width = 150;
                BALCollection.Add(BALInfo);




                // PolizaGeneradaSAT is the only field of type SINO.
                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 220;
                BALInfo.Description = "PolizaGeneradaSAT";
                BALInfo.FieldName = "PolizaGeneradaSAT";
                BALInfo.FieldType = "SINO";
                BALInfo.Hide = true;
                BALInfo.Length = 50;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 20;
                BALInfo.Width = 112;
                BALCollection.Add(BALInfo);

                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 240;
                BALInfo.Description = "FechaGeneracionPolizaSAT";
                BALInfo.FieldName = "FechaGeneracionPolizaSAT";
                BALInfo.FieldType = "FECHA";
                BALInfo.Hide = true;
                BALInfo.Length = 50;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 25;
                BALInfo.Width = 112;
                BALCollection.Add(BALInfo);

                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 200;
                BALInfo.Description = "FechaFacturacionSAT";
                BALInfo.FieldName = "FechaFacturacionSAT";
                BALInfo.FieldType = "FECHA";
                BALInfo.Hide = true;
                BALInfo.Length = 300;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 16;
                BALInfo.Width = 150;
                BALCollection.Add(BALInfo);

                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 200;
                BALInfo.Description = "CanceladoContabilizadoSAT";
                BALInfo.FieldName = "CanceladoContabilizadoSAT";
                BALInfo.FieldType = "NUMERO";
                BALInfo.Hide = true;
                BALInfo.Length = 300;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 16;
                BALInfo.Width = 150;
                BALCollection.Add(BALInfo);

                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 220;
                BALInfo.Description = "AcuseCanceladoSAT";
                BALInfo.FieldName = "AcuseCanceladoSAT";
                BALInfo.FieldType = "TEXTO";
                BALInfo.Hide = true;
                BALInfo.Length = 4000;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 17;
                BALInfo.Width = 420;
                BALCollection.Add(BALInfo);

                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 240;
                BALInfo.Description = "DescuentoSAT";
                BALInfo.FieldName = "DescuentoSAT";
                BALInfo.FieldType = "NUMERO";
                BALInfo.Hide = true;
                BALInfo.Length = 250;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 20;
                BALInfo.Width = 50;
                BALCollection.Add(BALInfo);

                // ISHPorcentajeSAT and ISHImporteSAT are numeric and hidden, with width 50 like
                // DescuentoSAT.
                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 260;
                BALInfo.Description = "ISHPorcentajeSAT";
                BALInfo.FieldName = "ISHPorcentajeSAT";
                BALInfo.FieldType = "NUMERO";
                BALInfo.Hide = true;
                BALInfo.Length = 250;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 20;
                BALInfo.Width = 50;
                BALCollection.Add(BALInfo);

                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 280;
                BALInfo.Description = "ISHImporteSAT";
                BALInfo.FieldName = "ISHImporteSAT";
                BALInfo.FieldType = "NUMERO";
                BALInfo.Hide = true;
                BALInfo.Length = 250;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 20;
                BALInfo.Width = 50;
                BALCollection.Add(BALInfo);

                // VersionSAT shares its position and TabIndex 12 with SerieSAT.
                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 117;
                BALInfo.Description = "VersionSAT";
                BALInfo.FieldName = "VersionSAT";
                BALInfo.FieldType = "TEXTO";
                BALInfo.Hide = false;
                BALInfo.Length = 100;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 12;
                BALInfo.Width = 112;
                BALCollection.Add(BALInfo);

                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 138;
                BALInfo.Description = "FormaDePagoSAT";
                BALInfo.FieldName = "FormaDePagoSAT";
                BALInfo.FieldType = "TEXTO";
                BALInfo.Hide = false;
                BALInfo.Length = 500;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 16;
                BALInfo.Width = 112;
                BALCollection.Add(BALInfo);

                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 159;
                BALInfo.Description = "MetodoDePagoSAT";
                BALInfo.FieldName = "MetodoDePagoSAT";
                BALInfo.FieldType = "TEXTO";
                BALInfo.Hide = false;
                BALInfo.Length = 500;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 20;
                BALInfo.Width = 112;
                BALCollection.Add(BALInfo);

                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 180;
                BALInfo.Description = "EstatusSAT";
                BALInfo.FieldName = "EstatusSAT";
                BALInfo.FieldType = "TEXTO";
                BALInfo.Hide = false;
                BALInfo.Length = 50;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 36;
                BALInfo.Width = 112;
                BALCollection.Add(BALInfo);

                // FechaIniSAT and FechaActualizacionSAT are declared TEXTO rather than FECHA, so
                // the template treats them as plain text.
                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 200;
                BALInfo.Description = "FechaIniSAT";
                BALInfo.FieldName = "FechaIniSAT";
                BALInfo.FieldType = "TEXTO";
                BALInfo.Hide = false;
                BALInfo.Length = 50;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 37;
                BALInfo.Width = 112;
                BALCollection.Add(BALInfo);

                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 220;
                BALInfo.Description = "FechaActualizacionSAT";
                BALInfo.FieldName = "FechaActualizacionSAT";
                BALInfo.FieldType = "TEXTO";
                BALInfo.Hide = false;
                BALInfo.Length = 50;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 38;
                BALInfo.Width = 112;
                BALCollection.Add(BALInfo);

                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 240;
                BALInfo.Description = "MontoPagoSAT";
                BALInfo.FieldName = "MontoPagoSAT";
                BALInfo.FieldType = "NUMERO";
                BALInfo.Hide = false;
                BALInfo.Length = 250;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 39;
                BALInfo.Width = 112;
                BALCollection.Add(BALInfo);

                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 260;
                BALInfo.Description = "FechaCancelacionSAT";
                BALInfo.FieldName = "FechaCancelacionSAT";
                BALInfo.FieldType = "FECHA";
                BALInfo.Hide = false;
                BALInfo.Length = 100;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 40;
                BALInfo.Width = 112;
                BALCollection.Add(BALInfo);


                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 260;
                BALInfo.Description = "FechaCambioEstatusSAT";
                BALInfo.FieldName = "FechaCambioEstatusSAT";
                BALInfo.FieldType = "FECHA";
                BALInfo.Hide = false;
                BALInfo.Length = 100;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 41;
                BALInfo.Width = 112;
                BALCollection.Add(BALInfo);

                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 280;
                BALInfo.Description = "LugarExpedicionSAT";
                BALInfo.FieldName = "LugarExpedicionSAT";
                BALInfo.FieldType = "TEXTO";
                BALInfo.Hide = false;
                BALInfo.Length = 500;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 42;
                BALInfo.Width = 112;
                BALCollection.Add(BALInfo);

                // The five observation columns, ObservacionesSAT1 to 5, step down by 20 units each
                // from Y 300, with TabIndex 43 to 47.
                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 300;
                BALInfo.Description = "ObservacionesSAT1";
                BALInfo.FieldName = "ObservacionesSAT1";
                BALInfo.FieldType = "TEXTO";
                BALInfo.Hide = false;
                BALInfo.Length = 500;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 43;
                BALInfo.Width = 112;
                BALCollection.Add(BALInfo);

                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 320;
                BALInfo.Description = "ObservacionesSAT2";
                BALInfo.FieldName = "ObservacionesSAT2";
                BALInfo.FieldType = "TEXTO";
                BALInfo.Hide = false;
                BALInfo.Length = 500;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 44;
                BALInfo.Width = 112;
                BALCollection.Add(BALInfo);

                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 340;
                BALInfo.Description = "ObservacionesSAT3";
                BALInfo.FieldName = "ObservacionesSAT3";
                BALInfo.FieldType = "TEXTO";
                BALInfo.Hide = false;
                BALInfo.Length = 500;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 45;
                BALInfo.Width = 112;
                BALCollection.Add(BALInfo);

                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 360;
                BALInfo.Description = "ObservacionesSAT4";
                BALInfo.FieldName = "ObservacionesSAT4";
                BALInfo.FieldType = "TEXTO";
                BALInfo.Hide = false;
                BALInfo.Length = 500;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 46;
                BALInfo.Width = 112;
                BALCollection.Add(BALInfo);

                BALInfo = new CLS_Template_Fields();
                BALInfo.Coord_X = 0;
                BALInfo.Coord_Y = 380;
                BALInfo.Description = "ObservacionesSAT5";
                BALInfo.FieldName = "ObservacionesSAT5";
                BALInfo.FieldType = "TEXTO";
                BALInfo.Hide = false;
                BALInfo.Length = 500;
                BALInfo.Letter = "";
                BALInfo.Read_Only = false;
                BALInfo.SectionType = 'E';
                BALInfo.TabIndex = 47;
                BALInfo.Width = 112;
                BALCollection.Add(BALInfo);

                // The collection is returned in insertion order; the catch only rewraps the
                // message.
                return BALCollection;
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Describes the SAT master book for installation. Its header table and name both equal the
        /// DAL's BookName, it is marked as a module book, and its template carries the field list
        /// and TemplateVersion.
        /// </summary>
        public override CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            try
            {
                CLS_BookInfo BookInfo = new CLS_BookInfo();
                BookInfo.Description = "Tabla maestra de auditaNET";
                BookInfo.HeaderTableName = this.gMaestraDAL.BookName;
                BookInfo.IsForModule = true;
                BookInfo.Name = this.gMaestraDAL.BookName;

                CLS_Template Template = new CLS_Template();
                Template.Description = this.gMaestraDAL.BookName;
                Template.Fields = GetTemplateFieldCollection();
                Template.Version = TemplateVersion;

                return new CLS_BookStructure(AssemblyName, BookInfo, "Tabla maestra de auditaNET", Template);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetBookStructure: {0}", ex.Message));
            }
        }

        #region Creacion de Ayudas y Reportes
        /// <summary>
        /// Creates the ReporteFacturasResumen report from a resource query when it is absent. The
        /// methods below repeat this pattern: fill in the table placeholders, add the filter
        /// questions, and save only when the new object's ActualizarPorChk is true. An existing
        /// report yields 0 and is left unchanged.
        /// </summary>
        public int GetOrCreateReportReporteFacturaResumen()
        {
            try
            {
                CLS_MAESTRA MAESTRADAL = new CLS_MAESTRA();
                // Both names are header tables: one from the master book, one from the comprobante
                // book.
                string TableName = MAESTRADAL.GetHeaderTableName(gMaestraDAL.BookName);
                CLS_gComprobanteSAT_DAL Comprobante = new CLS_gComprobanteSAT_DAL();
                string TableDetalleNameName = MAESTRADAL.GetHeaderTableName(Comprobante.BookName.ToString());


                string Query = Properties.Resources.scr_ReporteFacturasResumen;
                // Placeholders in angle brackets, such as <GMAESTRASAT>, are replaced with the
                // table names looked up above.
                Query = Query.Replace("<GMAESTRASAT>", TableName).Replace("<GCOMPROBANTESATENC>", TableDetalleNameName);

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("ReporteFacturasResumen");
                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                    ReportInfo.Name = "ReporteFacturasResumen";
                    ReportInfo.Description = "Reporte de facturas";
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.Select;
                    ReportInfo.SQLStatement = Query;
                    List<CLS_ReportQuestionInfo> ReportQuestionInfoCol = new List<CLS_ReportQuestionInfo>();

                    CLS_ReportQuestionInfo ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    // @FECHA_I and @FECHA_F bound the date range with ">=" and "<=", and both are
                    // required.
                    ReportQuestionInfo.FilterName = "@FECHA_I";
                    ReportQuestionInfo.FilterPrompt = "Fecha Inicio";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = ">=";
                    ReportQuestionInfo.Obligatorio = true;
                    ReportQuestionInfoCol.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    ReportQuestionInfo.FilterName = "@FECHA_F";
                    ReportQuestionInfo.FilterPrompt = "Fecha Fin";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = "<=";
                    ReportQuestionInfo.Obligatorio = true;
                    ReportQuestionInfoCol.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    ReportQuestionInfo.FilterName = "@ORIGEN";
                    ReportQuestionInfo.FilterPrompt = "Origen";
                    ReportQuestionInfo.FieldType = "TEXTO";
                    ReportQuestionInfo.CompareOperator = "=";
                    ReportQuestionInfo.Obligatorio = true;
                    // The origin question reuses the help list from GetOrCreateReportHelp, which
                    // creates it on first use.
                    ReportQuestionInfo.HelpId = GetOrCreateReportHelp();
                    ReportQuestionInfoCol.Add(ReportQuestionInfo);
                    // ActualizarPorChk is read from an object created just above, so whether
                    // anything is saved depends on that property's initial value. When it is
                    // false, the Id of the unsaved object is returned.
                    if (ReportInfo.ActualizarPorChk)
                        return ReportBAL.Save(ReportInfo, ReportQuestionInfoCol);
                    else
                        return ReportInfo.Id;
                }
                else
                    return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReporteFacturaResumen: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Same pattern for ReporteFacturasDetallado, but both tables come from the comprobante
        /// book: its header table and its detail table.
        /// </summary>
        public int GetOrCreateReportReporteFacturaDetallado()
        {
            try
            {
                CLS_MAESTRA MAESTRADAL = new CLS_MAESTRA();
                CLS_gComprobanteSAT_DAL Comprobante = new CLS_gComprobanteSAT_DAL();
                string TableName = MAESTRADAL.GetHeaderTableName(Comprobante.BookName.ToString());
                string TableDetalleNameName = MAESTRADAL.GetDetailTableName(Comprobante.BookName.ToString());


                string Query = Properties.Resources.scr_ReporteFacturasDetallado;
                Query = Query.Replace("<GCOMPROBANTESATENC>", TableName).Replace("<GCOMPROBANTESATDET>", TableDetalleNameName);

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("ReporteFacturasDetallado");
                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                    ReportInfo.Name = "ReporteFacturasDetallado";
                    ReportInfo.Description = "Reporte de Facturas";
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.Select;
                    ReportInfo.SQLStatement = Query;
                    List<CLS_ReportQuestionInfo> ReportQuestionInfoCol = new List<CLS_ReportQuestionInfo>();

                    CLS_ReportQuestionInfo ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    ReportQuestionInfo.FilterName = "@FECHA_I";
                    ReportQuestionInfo.FilterPrompt = "Fecha Inicio";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = ">=";
                    ReportQuestionInfo.Obligatorio = true;
                    ReportQuestionInfoCol.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    ReportQuestionInfo.FilterName = "@FECHA_F";
                    ReportQuestionInfo.FilterPrompt = "Fecha Fin";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = "<=";
                    ReportQuestionInfo.Obligatorio = true;
                    ReportQuestionInfoCol.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    ReportQuestionInfo.FilterName = "@ORIGEN";
                    ReportQuestionInfo.FilterPrompt = "Origen";
                    ReportQuestionInfo.FieldType = "TEXTO";
                    ReportQuestionInfo.CompareOperator = "=";
                    ReportQuestionInfo.Obligatorio = true;
                    ReportQuestionInfo.HelpId = GetOrCreateReportHelp();
                    ReportQuestionInfoCol.Add(ReportQuestionInfo);
                    if (ReportInfo.ActualizarPorChk)
                        return ReportBAL.Save(ReportInfo, ReportQuestionInfoCol);
                    else
                        return ReportInfo.Id;
                }
                else
                    return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReporteFacturaDetallado: {0}", ex.Message));
            }
        }

        public int GetOrCreateReportReporteVentasxCliente()
        {
            try
            {
                CLS_MAESTRA MAESTRADAL = new CLS_MAESTRA();
                string TableName = MAESTRADAL.GetHeaderTableName(gMaestraDAL.BookName);
                CLS_gComprobanteSAT_DAL Comprobante = new CLS_gComprobanteSAT_DAL();
                string TableDetalleNameName = MAESTRADAL.GetHeaderTableName(Comprobante.BookName.ToString());


                string Query = Properties.Resources.scr_GetVentasCliente_100;
                Query = Query.Replace("<GMAESTRASAT>", TableName).Replace("<GCOMPROBANTESATENC>", TableDetalleNameName);

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("GetVentasCliente_100");
                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                    ReportInfo.Name = "GetVentasCliente_100";
                    ReportInfo.Description = "Reporte Ventas-Clientes 100";
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.Select;
                    ReportInfo.SQLStatement = Query;
                    List<CLS_ReportQuestionInfo> ReportQuestionInfoCol = new List<CLS_ReportQuestionInfo>();

                    CLS_ReportQuestionInfo ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    ReportQuestionInfo.FilterName = "@FECHAINICIAL";
                    ReportQuestionInfo.FilterPrompt = "Fecha Inicio";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = ">=";
                    ReportQuestionInfo.Obligatorio = true;
                    ReportQuestionInfoCol.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    ReportQuestionInfo.FilterName = "@FECHAFINAL";
                    ReportQuestionInfo.FilterPrompt = "Fecha Fin";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = "<=";
                    ReportQuestionInfo.Obligatorio = true;
                    ReportQuestionInfoCol.Add(ReportQuestionInfo);
                    if (ReportInfo.ActualizarPorChk)
                        return ReportBAL.Save(ReportInfo, ReportQuestionInfoCol);
                    else
                        return ReportInfo.Id;
                }
                else
                    return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReporteVentasxCliente: {0}", ex.Message));
            }
        }

        /// <summary>
        /// GetVentasProducto_100 report; its resource SQL is used as is, with no table
        /// substitution.
        /// </summary>
        public int GetOrCreateReportReporteVentasxProducto()
        {
            try
            {
                string Query = Properties.Resources.scr_GetVentasProducto_100;

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("GetVentasProducto_100");
                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                    ReportInfo.Name = "GetVentasProducto_100";
                    ReportInfo.Description = "Reporte Ventas-Producto 100";
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.Select;
                    ReportInfo.SQLStatement = Query;
                    List<CLS_ReportQuestionInfo> ReportQuestionInfoCol = new List<CLS_ReportQuestionInfo>();

                    CLS_ReportQuestionInfo ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    ReportQuestionInfo.FilterName = "@FECHAINICIAL";
                    ReportQuestionInfo.FilterPrompt = "Fecha Inicio";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = ">=";
                    ReportQuestionInfo.Obligatorio = true;
                    ReportQuestionInfoCol.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    ReportQuestionInfo.FilterName = "@FECHAFINAL";
                    ReportQuestionInfo.FilterPrompt = "Fecha Fin";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = "<=";
                    ReportQuestionInfo.Obligatorio = true;
                    ReportQuestionInfoCol.Add(ReportQuestionInfo);
                    if (ReportInfo.ActualizarPorChk)
                        return ReportBAL.Save(ReportInfo, ReportQuestionInfoCol);
                    else
                        return ReportInfo.Id;
                }
                else
                    return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReporteVentasxProducto: {0}", ex.Message));
            }
        }

        /// <summary>
        /// GetComprasProveedor_100 uses the same tables and date questions as the sales-by-client
        /// report.
        /// </summary>
        public int GetOrCreateReportReporteComprasxProveedor()
        {
            try
            {
                CLS_MAESTRA MAESTRADAL = new CLS_MAESTRA();
                string TableName = MAESTRADAL.GetHeaderTableName(gMaestraDAL.BookName);
                CLS_gComprobanteSAT_DAL Comprobante = new CLS_gComprobanteSAT_DAL();
                string TableDetalleNameName = MAESTRADAL.GetHeaderTableName(Comprobante.BookName.ToString());


                string Query = Properties.Resources.scr_GetComprasProveedor_100;
                Query = Query.Replace("<GMAESTRASAT>", TableName).Replace("<GCOMPROBANTESATENC>", TableDetalleNameName);

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("GetComprasProveedor_100");
                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                    ReportInfo.Name = "GetComprasProveedor_100";
                    ReportInfo.Description = "Reporte Compras-Proveedor 100";
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.Select;
                    ReportInfo.SQLStatement = Query;
                    List<CLS_ReportQuestionInfo> ReportQuestionInfoCol = new List<CLS_ReportQuestionInfo>();

                    CLS_ReportQuestionInfo ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    ReportQuestionInfo.FilterName = "@FECHAINICIAL";
                    ReportQuestionInfo.FilterPrompt = "Fecha Inicio";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = ">=";
                    ReportQuestionInfo.Obligatorio = true;
                    ReportQuestionInfoCol.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    ReportQuestionInfo.FilterName = "@FECHAFINAL";
                    ReportQuestionInfo.FilterPrompt = "Fecha Fin";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = "<=";
                    ReportQuestionInfo.Obligatorio = true;
                    ReportQuestionInfoCol.Add(ReportQuestionInfo);
                    if (ReportInfo.ActualizarPorChk)
                        return ReportBAL.Save(ReportInfo, ReportQuestionInfoCol);
                    else
                        return ReportInfo.Id;
                }
                else
                    return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReporteComprasxProveedor: {0}", ex.Message));
            }
        }

        /// <summary>
        /// GetComprasProducto_100 uses its resource SQL unchanged, like the sales-by-product
        /// report.
        /// </summary>
        public int GetOrCreateReportReporteComprasxProducto()
        {
            try
            {
                string Query = Properties.Resources.scr_GetComprasProducto_100;

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("GetComprasProducto_100");
                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                    ReportInfo.Name = "GetComprasProducto_100";
                    ReportInfo.Description = "Reporte Compras-Producto 100";
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.Select;
                    ReportInfo.SQLStatement = Query;
                    List<CLS_ReportQuestionInfo> ReportQuestionInfoCol = new List<CLS_ReportQuestionInfo>();

                    CLS_ReportQuestionInfo ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    ReportQuestionInfo.FilterName = "@FECHAINICIAL";
                    ReportQuestionInfo.FilterPrompt = "Fecha Inicio";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = ">=";
                    ReportQuestionInfo.Obligatorio = true;
                    ReportQuestionInfoCol.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    ReportQuestionInfo.FilterName = "@FECHAFINAL";
                    ReportQuestionInfo.FilterPrompt = "Fecha Fin";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = "<=";
                    ReportQuestionInfo.Obligatorio = true;
                    ReportQuestionInfoCol.Add(ReportQuestionInfo);
                    if (ReportInfo.ActualizarPorChk)
                        return ReportBAL.Save(ReportInfo, ReportQuestionInfoCol);
                    else
                        return ReportInfo.Id;
                }
                else
                    return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReporteComprasxProducto: {0}", ex.Message));
            }
        }

        /// <summary>
        /// FacturasDuplicadas report over the master table only, saved with an empty question list.
        /// </summary>
        public int GetOrCreateReportReporteFacturasDuplicadas()
        {
            try
            {
                CLS_MAESTRA MAESTRADAL = new CLS_MAESTRA();
                string TableName = MAESTRADAL.GetHeaderTableName(gMaestraDAL.BookName);


                string Query = Properties.Resources.scr_FacturasDuplicadas;
                Query = Query.Replace("<GMAESTRASAT>", TableName);

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("FacturasDuplicadas");
                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                    ReportInfo.Name = "FacturasDuplicadas";
                    ReportInfo.Description = "Reporte Facturas Duplicadas";
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.Select;
                    ReportInfo.SQLStatement = Query;
                    List<CLS_ReportQuestionInfo> ReportQuestionInfoCol = new List<CLS_ReportQuestionInfo>();
                    if (ReportInfo.ActualizarPorChk)
                        return ReportBAL.Save(ReportInfo, ReportQuestionInfoCol);
                    else
                        return ReportInfo.Id;
                }
                else
                    return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReporteFacturasDuplicadas: {0}", ex.Message));
            }
        }

        /// <summary>
        /// HistorialdeSolicitudesXUsuario report over the header table of the SATWSSolicitud book,
        /// with no questions.
        /// </summary>
        public int GetOrCreateReportReporteHistorialdeSolicitudesXUsuario()
        {
            try
            {
                CLS_MAESTRA MAESTRADAL = new CLS_MAESTRA();
                string TableName = MAESTRADAL.GetHeaderTableName("SATWSSolicitud");


                string Query = Properties.Resources.scr_HistorialdeSolicitudesXUsuario;
                Query = Query.Replace("<SATWSSOLICITUD>", TableName);

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("HistorialdeSolicitudesXUsuario");
                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                    ReportInfo.Name = "HistorialdeSolicitudesXUsuario";
                    ReportInfo.Description = "Reporte Historial de Solicitudes X Usuario";
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.Select;
                    ReportInfo.SQLStatement = Query;
                    List<CLS_ReportQuestionInfo> ReportQuestionInfoCol = new List<CLS_ReportQuestionInfo>();
                    if (ReportInfo.ActualizarPorChk)
                        return ReportBAL.Save(ReportInfo, ReportQuestionInfoCol);
                    else
                        return ReportInfo.Id;
                }
                else
                    return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReporteHistorialdeSolicitudesXUsuario: {0}", ex.Message));
            }
        }

        /// <summary>
        /// The RecibosdeNmina report uses three header tables, master, comprobante and receipts,
        /// each substituted into its own placeholder, plus a required date range.
        /// </summary>
        public int GetOrCreateReportReporteRecibosNomina()
        {
            try
            {
                CLS_MAESTRA MAESTRADAL = new CLS_MAESTRA();
                string TableName = MAESTRADAL.GetHeaderTableName(gMaestraDAL.BookName);
                CLS_gComprobanteSAT_DAL Comprobante = new CLS_gComprobanteSAT_DAL();
                string TableDetalleNameName = MAESTRADAL.GetHeaderTableName(Comprobante.BookName.ToString());
                CLS_ReciboSAT_DAL Recibo = new CLS_ReciboSAT_DAL();
                string TableName2 = MAESTRADAL.GetHeaderTableName(Recibo.BookName);


                string Query = Properties.Resources.scr_RecibosdeNmina;
                Query = Query.Replace("<GMAESTRASAT>", TableName).Replace("<GCOMPROBANTESATENC>", TableDetalleNameName).Replace("<GRECIBOSSAT>", TableName2);

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("RecibosdeNmina");
                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                    ReportInfo.Name = "RecibosdeNmina";
                    ReportInfo.Description = "Reporte de Recibos de Nomina";
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.Select;
                    ReportInfo.SQLStatement = Query;
                    List<CLS_ReportQuestionInfo> ReportQuestionInfoCol = new List<CLS_ReportQuestionInfo>();

                    CLS_ReportQuestionInfo ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    ReportQuestionInfo.FilterName = "@FECHA_I";
                    ReportQuestionInfo.FilterPrompt = "Fecha Inicio";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = ">=";
                    ReportQuestionInfo.Obligatorio = true;
                    ReportQuestionInfoCol.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    ReportQuestionInfo.FilterName = "@FECHA_F";
                    ReportQuestionInfo.FilterPrompt = "Fecha Fin";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = "<=";
                    ReportQuestionInfo.Obligatorio = true;
                    ReportQuestionInfoCol.Add(ReportQuestionInfo);

                    if (ReportInfo.ActualizarPorChk)
                        return ReportBAL.Save(ReportInfo, ReportQuestionInfoCol);
                    else
                        return ReportInfo.Id;
                }
                else
                    return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReporteRecibosNomina: {0}", ex.Message));
            }
        }

        /// <summary>
        /// RecibosdeNominaDetallado uses the same three tables and date range as the previous
        /// report, with its own resource query.
        /// </summary>
        public int GetOrCreateReportReporteRecibosdeNominaDetallado()
        {
            try
            {
                CLS_MAESTRA MAESTRADAL = new CLS_MAESTRA();
                string TableName = MAESTRADAL.GetHeaderTableName(gMaestraDAL.BookName);
                CLS_gComprobanteSAT_DAL Comprobante = new CLS_gComprobanteSAT_DAL();
                string TableDetalleNameName = MAESTRADAL.GetHeaderTableName(Comprobante.BookName.ToString());
                CLS_ReciboSAT_DAL Recibo = new CLS_ReciboSAT_DAL();
                string TableName2 = MAESTRADAL.GetHeaderTableName(Recibo.BookName);


                string Query = Properties.Resources.scr_RecibosdeNominaDetallado;
                Query = Query.Replace("<GMAESTRASAT>", TableName).Replace("<GCOMPROBANTESATENC>", TableDetalleNameName).Replace("<GRECIBOSSAT>", TableName2);

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("RecibosdeNominaDetallado");
                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                    ReportInfo.Name = "RecibosdeNominaDetallado";
                    ReportInfo.Description = "Reporte de Recibos de Nomina Detallado";
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.Select;
                    ReportInfo.SQLStatement = Query;
                    List<CLS_ReportQuestionInfo> ReportQuestionInfoCol = new List<CLS_ReportQuestionInfo>();

                    CLS_ReportQuestionInfo ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    ReportQuestionInfo.FilterName = "@FECHA_I";
                    ReportQuestionInfo.FilterPrompt = "Fecha Inicio";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = ">=";
                    ReportQuestionInfo.Obligatorio = true;
                    ReportQuestionInfoCol.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    ReportQuestionInfo.FilterName = "@FECHA_F";
                    ReportQuestionInfo.FilterPrompt = "Fecha Fin";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = "<=";
                    ReportQuestionInfo.Obligatorio = true;
                    ReportQuestionInfoCol.Add(ReportQuestionInfo);

                    if (ReportInfo.ActualizarPorChk)
                        return ReportBAL.Save(ReportInfo, ReportQuestionInfoCol);
                    else
                        return ReportInfo.Id;
                }
                else
                    return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReporteRecibosdeNominaDetallado: {0}", ex.Message));
            }
        }

        /// <summary>
        /// ReporteNomina3 uses the same tables and date range, with the scr_ReporteNomina3 query.
        /// </summary>
        public int GetOrCreateReportReporteNomina3()
        {
            try
            {
                CLS_MAESTRA MAESTRADAL = new CLS_MAESTRA();
                string TableName = MAESTRADAL.GetHeaderTableName(gMaestraDAL.BookName);
                CLS_gComprobanteSAT_DAL Comprobante = new CLS_gComprobanteSAT_DAL();
                string TableDetalleNameName = MAESTRADAL.GetHeaderTableName(Comprobante.BookName.ToString());
                CLS_ReciboSAT_DAL Recibo = new CLS_ReciboSAT_DAL();
                string TableName2 = MAESTRADAL.GetHeaderTableName(Recibo.BookName);


                string Query = Properties.Resources.scr_ReporteNomina3;
                Query = Query.Replace("<GMAESTRASAT>", TableName).Replace("<GCOMPROBANTESATENC>", TableDetalleNameName).Replace("<GRECIBOSSAT>", TableName2);

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("ReporteNomina3");
                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                    ReportInfo.Name = "ReporteNomina3";
                    ReportInfo.Description = "Reporte de Recibos de Nomina 3";
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.Select;
                    ReportInfo.SQLStatement = Query;
                    List<CLS_ReportQuestionInfo> ReportQuestionInfoCol = new List<CLS_ReportQuestionInfo>();

                    CLS_ReportQuestionInfo ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    ReportQuestionInfo.FilterName = "@FECHA_I";
                    ReportQuestionInfo.FilterPrompt = "Fecha Inicio";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = ">=";
                    ReportQuestionInfo.Obligatorio = true;
                    ReportQuestionInfoCol.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    ReportQuestionInfo.FilterName = "@FECHA_F";
                    ReportQuestionInfo.FilterPrompt = "Fecha Fin";
                    ReportQuestionInfo.FieldType = "FECHA";
                    ReportQuestionInfo.CompareOperator = "<=";
                    ReportQuestionInfo.Obligatorio = true;
                    ReportQuestionInfoCol.Add(ReportQuestionInfo);

                    if (ReportInfo.ActualizarPorChk)
                        return ReportBAL.Save(ReportInfo, ReportQuestionInfoCol);
                    else
                        return ReportInfo.Id;
                }
                else
                    return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReporteNomina3: {0}", ex.Message));
            }
        }

        /// <summary>
        /// RecibosDuplicados report over the same three tables, with no questions.
        /// </summary>
        public int GetOrCreateReportReporteRecibosDuplicados()
        {
            try
            {
                CLS_MAESTRA MAESTRADAL = new CLS_MAESTRA();
                string TableName = MAESTRADAL.GetHeaderTableName(gMaestraDAL.BookName);
                CLS_gComprobanteSAT_DAL Comprobante = new CLS_gComprobanteSAT_DAL();
                string TableDetalleNameName = MAESTRADAL.GetHeaderTableName(Comprobante.BookName.ToString());
                CLS_ReciboSAT_DAL Recibo = new CLS_ReciboSAT_DAL();
                string TableName2 = MAESTRADAL.GetHeaderTableName(Recibo.BookName);


                string Query = Properties.Resources.scr_RecibosDuplicados;
                Query = Query.Replace("<GMAESTRASAT>", TableName).Replace("<GCOMPROBANTESATENC>", TableDetalleNameName).Replace("<GRECIBOSSAT>", TableName2);

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("RecibosDuplicados");
                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                    ReportInfo.Name = "RecibosDuplicados";
                    ReportInfo.Description = "Reporte de Recibos Duplicados";
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.Select;
                    ReportInfo.SQLStatement = Query;
                    List<CLS_ReportQuestionInfo> ReportQuestionInfoCol = new List<CLS_ReportQuestionInfo>();

                    if (ReportInfo.ActualizarPorChk)
                        return ReportBAL.Save(ReportInfo, ReportQuestionInfoCol);
                    else
                        return ReportInfo.Id;
                }
                else
                    return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReporteRecibosDuplicados: {0}", ex.Message));
            }
        }

        /// <summary>
        /// The NominasImportadas report asks for year and month as required numbers.
        /// </summary>
        public int GetOrCreateReportReporteNominasImportadas()
        {
            try
            {
                CLS_MAESTRA MAESTRADAL = new CLS_MAESTRA();
                string TableName = MAESTRADAL.GetHeaderTableName(gMaestraDAL.BookName);
                CLS_gComprobanteSAT_DAL Comprobante = new CLS_gComprobanteSAT_DAL();
                string TableDetalleNameName = MAESTRADAL.GetHeaderTableName(Comprobante.BookName.ToString());
                CLS_ReciboSAT_DAL Recibo = new CLS_ReciboSAT_DAL();
                string TableName2 = MAESTRADAL.GetHeaderTableName(Recibo.BookName);


                string Query = Properties.Resources.scr_NominasImportadas;
                Query = Query.Replace("<GMAESTRASAT>", TableName).Replace("<GCOMPROBANTESATENC>", TableDetalleNameName).Replace("<GRECIBOSSAT>", TableName2);

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("NominasImportadas");
                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                    ReportInfo.Name = "NominasImportadas";
                    ReportInfo.Description = "Reporte de Nominas Importadas";
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.Select;
                    ReportInfo.SQLStatement = Query;
                    List<CLS_ReportQuestionInfo> ReportQuestionInfoCol = new List<CLS_ReportQuestionInfo>();

                    CLS_ReportQuestionInfo ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_HELP cjunto = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_HELP();
                    ReportQuestionInfo.FilterName = "@ANIO";
                    ReportQuestionInfo.FilterPrompt = "Año";
                    ReportQuestionInfo.FieldType = "NUMERO";
                    ReportQuestionInfo.CompareOperator = "=";
                    ReportQuestionInfo.Obligatorio = true;
                    // The year and month questions take their help ids from helps named
                    // "AYUDA-Anios-" and "AYUDA-Meses-". Unlike the origin help, these are only
                    // looked up here, never created.
                    ReportQuestionInfo.HelpId = cjunto.GetHelpId("AYUDA-Anios-");
                    ReportQuestionInfoCol.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    ReportQuestionInfo.FilterName = "@MES";
                    ReportQuestionInfo.FilterPrompt = "Mes";
                    ReportQuestionInfo.FieldType = "NUMERO";
                    ReportQuestionInfo.CompareOperator = "=";
                    ReportQuestionInfo.Obligatorio = true;
                    ReportQuestionInfo.HelpId = cjunto.GetHelpId("AYUDA-Meses-");
                    ReportQuestionInfoCol.Add(ReportQuestionInfo);

                    if (ReportInfo.ActualizarPorChk)
                        return ReportBAL.Save(ReportInfo, ReportQuestionInfoCol);
                    else
                        return ReportInfo.Id;
                }
                else
                    return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReporteNominasImportadas: {0}", ex.Message));
            }
        }

        /// <summary>
        /// NominasImportadasSAT uses the same tables and year and month questions, with its own
        /// query.
        /// </summary>
        public int GetOrCreateReportReporteNominasImportadasSAT()
        {
            try
            {
                CLS_MAESTRA MAESTRADAL = new CLS_MAESTRA();
                string TableName = MAESTRADAL.GetHeaderTableName(gMaestraDAL.BookName);
                CLS_gComprobanteSAT_DAL Comprobante = new CLS_gComprobanteSAT_DAL();
                string TableDetalleNameName = MAESTRADAL.GetHeaderTableName(Comprobante.BookName.ToString());
                CLS_ReciboSAT_DAL Recibo = new CLS_ReciboSAT_DAL();
                string TableName2 = MAESTRADAL.GetHeaderTableName(Recibo.BookName);


                string Query = Properties.Resources.scr_NominasImportadasSAT;
                Query = Query.Replace("<GMAESTRASAT>", TableName).Replace("<GCOMPROBANTESATENC>", TableDetalleNameName).Replace("<GRECIBOSSAT>", TableName2);

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("NominasImportadasSAT");
                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                    ReportInfo.Name = "NominasImportadasSAT";
                    ReportInfo.Description = "Reporte de Nominas Importadas SAT";
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.Select;
                    ReportInfo.SQLStatement = Query;
                    List<CLS_ReportQuestionInfo> ReportQuestionInfoCol = new List<CLS_ReportQuestionInfo>();

                    CLS_ReportQuestionInfo ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_HELP cjunto = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_HELP();
                    ReportQuestionInfo.FilterName = "@ANIO";
                    ReportQuestionInfo.FilterPrompt = "Año";
                    ReportQuestionInfo.FieldType = "NUMERO";
                    ReportQuestionInfo.CompareOperator = "=";
                    ReportQuestionInfo.Obligatorio = true;
                    ReportQuestionInfo.HelpId = cjunto.GetHelpId("AYUDA-Anios-");
                    ReportQuestionInfoCol.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    ReportQuestionInfo.FilterName = "@MES";
                    ReportQuestionInfo.FilterPrompt = "Mes";
                    ReportQuestionInfo.FieldType = "NUMERO";
                    ReportQuestionInfo.CompareOperator = "=";
                    ReportQuestionInfo.Obligatorio = true;
                    ReportQuestionInfo.HelpId = cjunto.GetHelpId("AYUDA-Meses-");
                    ReportQuestionInfoCol.Add(ReportQuestionInfo);

                    if (ReportInfo.ActualizarPorChk)
                        return ReportBAL.Save(ReportInfo, ReportQuestionInfoCol);
                    else
                        return ReportInfo.Id;
                }
                else
                    return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReporteNominasImportadasSAT: {0}", ex.Message));
            }
        }

        /// <summary>
        /// ReportePagosDetallado uses its resource SQL unchanged and asks for year, month and
        /// origin, all required.
        /// </summary>
        public int GetOrCreateReportReportePagosDetallado()
        {
            try
            {
                string Query = Properties.Resources.scr_ReportePagosDetallado;

                CLS_ReportBAL ReportBAL = new CLS_ReportBAL();
                CLS_ReportInfo ReportInfo = ReportBAL.GetReport("ReportePagosDetallado");
                if (ReportInfo == null || ReportInfo.Id <= 0)
                {
                    ReportInfo = new CLS_ReportInfo();
                    ReportInfo.Name = "ReportePagosDetallado";
                    ReportInfo.Description = "Reporte Pagos Detallado";
                    ReportInfo.ReportType = CLS_ReportInfo.eReportType.Select;
                    ReportInfo.SQLStatement = Query;
                    List<CLS_ReportQuestionInfo> ReportQuestionInfoCol = new List<CLS_ReportQuestionInfo>();

                    CLS_ReportQuestionInfo ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_HELP cjunto = new LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.CLS_HELP();
                    ReportQuestionInfo.FilterName = "@ANIO";
                    ReportQuestionInfo.FilterPrompt = "Año";
                    ReportQuestionInfo.FieldType = "NUMERO";
                    ReportQuestionInfo.CompareOperator = "=";
                    ReportQuestionInfo.Obligatorio = true;
                    ReportQuestionInfo.HelpId = cjunto.GetHelpId("AYUDA-Anios-"); 
                    ReportQuestionInfoCol.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    ReportQuestionInfo.FilterName = "@MES";
                    ReportQuestionInfo.FilterPrompt = "Mes";
                    ReportQuestionInfo.FieldType = "NUMERO";
                    ReportQuestionInfo.CompareOperator = "=";
                    ReportQuestionInfo.Obligatorio = true;
                    ReportQuestionInfo.HelpId = cjunto.GetHelpId("AYUDA-Meses-");
                    ReportQuestionInfoCol.Add(ReportQuestionInfo);

                    ReportQuestionInfo = new CLS_ReportQuestionInfo();
                    ReportQuestionInfo.FilterName = "@ORIGEN";
                    ReportQuestionInfo.FilterPrompt = "Origen";
                    ReportQuestionInfo.FieldType = "TEXTO";
                    ReportQuestionInfo.CompareOperator = "=";
                    ReportQuestionInfo.Obligatorio = true;
                    // The origin help again comes from GetOrCreateReportHelp, which may create it.
                    ReportQuestionInfo.HelpId = GetOrCreateReportHelp();
                    ReportQuestionInfoCol.Add(ReportQuestionInfo);


                    if (ReportInfo.ActualizarPorChk)
                        return ReportBAL.Save(ReportInfo, ReportQuestionInfoCol);
                    else
                        return ReportInfo.Id;
                }
                else
                    return 0;
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetOrCreateReportReportePagosDetallado: {0}", ex.Message));
            }
        }
        #endregion
    }
}
