/*
 * Manages a list of RFCs flagged under article 69B. Most public methods pass straight through to
 * the data-access object in _Articulo69BDAO, while the rest build DataTables in fixed column
 * shapes, render HTML tables, or define the storage book and e-mail templates. The longest path
 * starts at SendEmailResult: it checks company and mail settings, then calls GetEmpresasAuditaNET.
 * That method reads companies and branches from an XML file, opens each branch's database through
 * a license service, and merges that branch's RFC and invoice tables into the shared fields
 * DsConcentrado, DsFacturas and dtConcentrado. One of two SpreadsheetGear exporters then turns
 * those fields into an .xls under a Temp folder, which is mailed and optionally deleted. Because
 * those fields are reset at the start of each GetEmpresasAuditaNET call, the exporters always see
 * only the latest run, so the call order inside SendEmailResult matters.
 */
#region Usings

using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using System.IO;

using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Articulo69;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer.InternalBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.mx.com.dalvatix.www;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.Chk_Net.BusinessLayer;
using LORVAVEX.PROCNASA;
using LORVAVEX.PROCNASA.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using SpreadsheetGear;
using SpreadsheetGear.Data;
using System.Drawing;

#endregion Usings

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69
{
    public class CLS_Articulo69B_BAL
    {
        #region Private Variables

        /// <summary>
        /// Data-access object behind nearly every public method; its ConnectionString backs the
        /// public property of the same name. GetSuppliers, GetSuppliersAndClient and
        /// GetSuppliersOrClient replace it with a fresh instance that copies the current connection
        /// string.
        /// </summary>
        private CLS_Articulo69BDAL _Articulo69BDAO = new CLS_Articulo69BDAL();
        /// <summary>
        /// One row per company/branch pair read from the XML file, with the project id used to
        /// reach that branch's database; CreateTableSucursales rebuilds it on every
        /// GetEmpresasAuditaNET run.
        /// </summary>
        DataTable dtSucursales = new DataTable();
        /// <summary>
        /// Accumulates every branch's RFC rows plus placeholder rows from InsertarRegistroVacio;
        /// GetEmpresasAuditaNET returns it, and SendEmailResult uses its row count to decide
        /// whether anything is exported.
        /// </summary>
        DataTable dtConcentrado = new DataTable();
        /// <summary>
        /// Holds one table per branch company, named by that company's RFC; merging a table whose
        /// name already exists adds its rows to that table, and each table becomes one worksheet in
        /// the exporters.
        /// </summary>
        DataSet DsConcentrado = new DataSet();
        /// <summary>
        /// Invoice tables per branch, named with the same company RFC as the matching DsConcentrado
        /// table so ExportExcelDetails can find a branch's invoices by table name.
        /// </summary>
        DataSet DsFacturas = new DataSet();
        /// <summary>
        /// Holds the invoice table of the branch being processed until it is merged into
        /// DsFacturas.
        /// </summary>
        DataTable dtFACTURAS = new DataTable();

        #endregion Private Variables

        #region Public Functions

        /// <summary>
        /// Reads and writes the DAO's connection string. The object initializer in the GetSuppliers
        /// methods reads this getter before the field is reassigned, so the value carries over to
        /// the new DAO.
        /// </summary>
        public string ConnectionString
        {
            get { return _Articulo69BDAO.ConnectionString; }
            set { _Articulo69BDAO.ConnectionString = value; }
        }

        /// <summary>
        /// Any failure is rethrown as a plain Exception that carries only the original message, so
        /// callers see neither the original exception type nor its inner exception.
        /// </summary>
        public CLS_Articulo69BInfo GetEntityObject(DataRow row)
        {
            try {
                return _Articulo69BDAO.GetEntityObject(row);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// A null row returns 0 without touching the DAO; otherwise the DAO's Insert result is
        /// returned unchanged.
        /// </summary>
        public Int32 Insertar(DataRow Dr)
        {
            if (Dr != null){
              return  _Articulo69BDAO.Insert(Dr);
            }
            return 0;
        }

        /// <summary>
        /// Same wrapping as the DataRow overload: errors come back as a plain Exception holding
        /// only the message text.
        /// </summary>
        public CLS_Articulo69BInfo GetEntityObject(Int32 id)
        {
            try {
                return _Articulo69BDAO.GetEntityObject(id);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// The Id decides between update and insert: for example, Id 15 calls Update, while Id 0 or
        /// any negative Id calls Insert. A null entity skips both and returns 0.
        /// </summary>
        public Int32 Save(CLS_Articulo69BInfo Articulo69Info)
        {
            try
            {
                if (Articulo69Info!=null)
                {
                    if (Articulo69Info.Id>0)
                        return _Articulo69BDAO.Update(Articulo69Info);
                    return _Articulo69BDAO.Insert(Articulo69Info);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
            return 0;
        }

        /// <summary>
        /// Builds a table in the ARTICULO69 shape and fills only ID, RFC and RazonSocial for each
        /// supplier; every other column, including Marcar and IsArticulo69, stays DBNull. A null or
        /// empty supplier list yields an empty table that still has all columns.
        /// </summary>
        public DataTable GetSuppliers()
        {
            try
            {
                DataTable resultTable = CreateDefaultResultTableStructureArticulo69B();
                // The right-hand ConnectionString is evaluated against the old DAO before the
                // assignment, so the new instance starts with the same connection.
                _Articulo69BDAO = new CLS_Articulo69BDAL() { ConnectionString = ConnectionString };

                var Lista = _Articulo69BDAO.GetSuppliers();
                DataRow nRow;
                if (Lista != null && Lista.Count > 0){
                    foreach (var supplier in Lista){
                        nRow = resultTable.NewRow();
                        // The ID column is typed Int64, so the supplier id is widened on
                        // assignment.
                        nRow["ID"] = supplier.Id;
                        nRow["RFC"] = supplier.RFC;
                        nRow["RazonSocial"] = supplier.RazonSocial;
                        resultTable.Rows.Add(nRow);
                    }
                }
                return resultTable;
            }
            catch (Exception ex)
            {
                // The prefix names this method so the caller can tell where the message came from.
                throw new Exception(String.Format("CLS_Articulo69BAL.GetSuppliers: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Validates each row in place through the row overload, making one remote call per row. A
        /// null table is ignored. A failure on one row propagates and stops the loop, leaving
        /// earlier rows already updated.
        /// </summary>
        public void ValidateArticulo69B(DataTable DtProveedores)
        {
            if (DtProveedores!=null)
            {
                foreach (DataRow item in DtProveedores.Rows)
                {
                    ValidateArticulo69B(item);
                }
            }
        }

        /// <summary>
        /// The row must have an RFC column and an IsArticulo69B column. A null response and a
        /// negative answer both write false, so false covers both "not flagged" and "no answer".
        /// </summary>
        public void ValidateArticulo69B(DataRow row)
        {
            if (row!=null)
            {
                Articulo69Bresponse objResponse;
                // A new service proxy is created for every row validated.
                DalvatixService objService = new DalvatixService();
                objResponse = objService.ValidateArticulo69BEx(row["RFC"].ToString());
                if (objResponse!=null && objResponse.IsArticulo69)
                {
                    row["IsArticulo69B"] = true;
                }
                else
                {
                    row["IsArticulo69B"] = false;
                }
            }
        }

        /// <summary>
        /// Pass-through to the DAO; the query and its result columns are defined there.
        /// </summary>
        public DataTable GetRelatedInvoices()
        {
            return _Articulo69BDAO.GetRelatedInvoices();
        }

        public DataTable GetRelatedInvoicesByRFC(string RFC)
        {
            return _Articulo69BDAO.GetRelatedInvoicesByRFC(RFC);
        }

        /// <summary>
        /// Both arguments go to the DAO unchanged; GetEmpresasAuditaNET calls the Articulo69 DAL's
        /// method of the same name with 1 and 0.
        /// </summary>
        public DataTable GetRelatedInvoicesCallBack(Int32 CurrentArticle, Int32 Origin)
        {
            return _Articulo69BDAO.GetRelatedInvoicesCallBack(CurrentArticle, Origin);
        }

        public DataTable GetListaRFC()
        {
            return _Articulo69BDAO.GetListaRFC();
        }

        /// <summary>
        /// JustNew defaults to false and is forwarded unchanged.
        /// </summary>
        public DataTable GetListaRFC2(bool JustNew = false)
        {
            return _Articulo69BDAO.GetListaRFC2(JustNew);
        }

        /// <summary>
        /// The date range, field and origin are forwarded as strings; any parsing or validation
        /// happens in the DAO.
        /// </summary>
        public DataTable GetListaRFC(string FHAINI, string FHAFIN, string Campo, string Origen)
        {
            return _Articulo69BDAO.GetListaRFC(FHAINI, FHAFIN, Campo, Origen);
        }

        /// <summary>
        /// Unlike the other GetListaRFC overloads, this one calls the DAO's GetListaNegraRFC with
        /// the list string.
        /// </summary>
        public DataTable GetListaRFC(string ListaRFCs)
        {
            return _Articulo69BDAO.GetListaNegraRFC(ListaRFCs);
        }

        public DataTable GetListaRFCById(string ListaRFCs)
        {
            return _Articulo69BDAO.GetListaRFCById(ListaRFCs);
        }

        /// <summary>
        /// Returns the DAO's integer result for the RFC and type pair unchanged.
        /// </summary>
        public int ValidarRFC(string RFC, string Tipo)
        {
            return _Articulo69BDAO.ValidarRFC(RFC, Tipo);
        }

        public int Update(DataRow nRow)
        {
            return _Articulo69BDAO.Update(nRow);
        }

        /// <summary>
        /// ListaID is passed as one string, so several ids must already be joined in whatever form
        /// the DAO expects.
        /// </summary>
        public int CambiarEstatusInvestigacion(string ListaID, string Estatus)
        {
            return _Articulo69BDAO.CambiarEstatusInvestigacion(ListaID, Estatus);
        }

        public DataTable ValidarEstatusRFC(string RFC)
        {
            return _Articulo69BDAO.ValidarEstatusRFC(RFC);
        }

        /// <summary>
        /// Overload that also passes an origin code to the DAO.
        /// </summary>
        public DataTable ValidarEstatusRFC(string RFC,int Origen)
        {
            return _Articulo69BDAO.ValidarEstatusRFC(RFC, Origen);
        }

        /// <summary>
        /// Renders a heading, a total equal to dt's row count, and one table row per DataRow. dt
        /// must not be null and must carry every column read below. DataRow lookups by name fall
        /// back to case-insensitive matching, so this also reads the ARTICULO69 table's
        /// InfoSATpresunto column.
        /// </summary>
        public string GetPlantillaArticulo69B(DataTable dt)
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.AppendLine("<p align='center'><strong>Listado de RFC bajo el Articulo 69B</strong></p>");
            strBuilder.AppendLine(string.Format("<p>  <strong>Total de RFC: {0}</strong></p>",  dt.Rows.Count));
            strBuilder.AppendLine("<center><table width='1582' border='1' style='font-size:13px'>");
            strBuilder.AppendLine("  <tr bgcolor='#33CCFF'>");
            strBuilder.AppendLine("    <td width='70' height='23'><b>ID</b></td>");
            strBuilder.AppendLine("    <td width='145'><b>RFC</b></td>");
            strBuilder.AppendLine("    <td width='187'><b>Razon Social</b></td>");
            strBuilder.AppendLine("    <td width='153'><b>Tipo</b></td>");
            strBuilder.AppendLine("    <td width='46'><b>Estado</b></td>");
            strBuilder.AppendLine("    <td width='192'><b>InfoSATPresunto</b></td>");
            strBuilder.AppendLine("    <td width='192'><b><p>InfoDOFPresunto</b></p></td>");
            strBuilder.AppendLine("    <td width='192'><b>InfoDesvirtuaron</b></td>");
            strBuilder.AppendLine("    <td width='190'><b>InfoDefinitivo</b></td>");
            strBuilder.AppendLine("    <td width='151'><b>EstatusInvestigacion</b></td>");
            strBuilder.AppendLine("  </tr>");
            foreach (DataRow item in dt.Rows)
            {
                strBuilder.AppendLine("  <tr>");
                strBuilder.AppendLine(string.Format("    <td width='70' height='23'>{0}</td>", item["ID"].ToString()));
                strBuilder.AppendLine(string.Format("    <td width='145'>{0}</td>", item["RFC"].ToString()));
                strBuilder.AppendLine(string.Format("    <td width='187'>{0}</td>", item["RazonSocial"].ToString()));
                strBuilder.AppendLine(string.Format("    <td width='153'>{0}</td>", item["Tipo"].ToString()));
                // IsArticulo69 shows a check-mark entity only when its text is exactly "True";
                // false or DBNull (which becomes an empty string) shows X.
                strBuilder.AppendLine(string.Format("    <td width='46'>{0}</td>", item["IsArticulo69"].ToString() == "True" ? "&#10003;" : "X"));
                strBuilder.AppendLine(string.Format("    <td width='192'>{0}</td>", item["InfoSATPresunto"].ToString()));
                strBuilder.AppendLine(string.Format("    <td width='192'><p>{0}</p></td>", item["InfoDOFPresunto"].ToString()));
                strBuilder.AppendLine(string.Format("    <td width='192'>{0}</td>", item["InfoDesvirtuaron"].ToString()));
                strBuilder.AppendLine(string.Format("    <td width='190'>{0}</td>", item["InfoDefinitivo"].ToString()));
                strBuilder.AppendLine(string.Format("    <td width='151'>{0}</td>", item["EstatusInvestigacion"].ToString()));
                strBuilder.AppendLine("  </tr>");
            }
            strBuilder.AppendLine("</table>");
            strBuilder.AppendLine("</center>");
            return strBuilder.ToString();
        }

        /// <summary>
        /// Rebuilds the branch and result fields, reads the company/branch XML, then for each
        /// branch opens its database and merges its RFC list and invoices into the shared fields.
        /// It returns dtConcentrado. A failure inside one branch's queries is swallowed and that
        /// branch is skipped, while failures reading the XML or looking up a project abort the
        /// whole run.
        /// </summary>
        private DataTable GetEmpresasAuditaNET()
        {
            DataSet DsXML;
            DataTable dtAuditaNET = new DataTable();
            string Path = string.Empty;

            dtAuditaNET = CreateTableConcentrado();
            // Replaces dtSucursales, so rows from a previous run are dropped.
            CreateTableSucursales();
            // Starts as a table with no columns; its columns come from the first Merge below.
            dtConcentrado = new DataTable();
            DsConcentrado = new DataSet();
            DsFacturas = new DataSet();

            try
            {
                // A relative path, so the file is looked up in the process's current directory.
                Path = "EmpresasAuditaNETConfig.xml";

                DsXML = new DataSet();
                // ReadXml builds a table for each repeated element, such as Empresa and Sucursal,
                // from the file's structure.
                DsXML.ReadXml(Path);

                if (DsXML != null && DsXML.Tables.Count > 0)
                {
                    DataRow drNuevo;
                    // Counts branches added for the current company: the first matching branch
                    // reuses the row created for the company, and later matches get a fresh row.
                    // For a company with two branches, Contador goes 1, then 2, then 3 before
                    // being reset to 1.
                    int Contador = 1;

                    if (DsXML.Tables.Contains("Empresa"))
                    {
                        foreach (DataRow drEmpresas in DsXML.Tables["Empresa"].Rows)
                        {
                            drNuevo = dtSucursales.NewRow();
                            // When the Empresa table has no Descripcion column, the first row's
                            // Empresa stays DBNull.
                            if (DsXML.Tables["Empresa"].Columns.Contains("Descripcion"))
                            {
                                drNuevo["Empresa"] = drEmpresas["Descripcion"];
                            }

                            // A company with no Sucursal rows adds nothing to dtSucursales,
                            // because the row created above is only added inside the branch loop.
                            if (DsXML.Tables.Contains("Sucursal") && DsXML.Tables["Sucursal"].Rows.Count > 0)
                            {
                                // Empresa_Id must be an Int32 column, or the cast throws and the
                                // outer catch aborts the run.
                                int Empresa_Id = (int)drEmpresas["Empresa_Id"];

                                foreach (DataRow drSucursales in DsXML.Tables["Sucursal"].Rows)
                                {
                                    if (Contador > 1)
                                    {
                                        // A fresh row is created for every branch after the first,
                                        // including non-matching branches; such rows are never
                                        // added.
                                        drNuevo = dtSucursales.NewRow();
                                        drNuevo["Empresa"] = drEmpresas["Descripcion"];
                                    }

                                    // Only branches whose Empresa_Id equals the company's id
                                    // become rows for this company.
                                    if ((int)drSucursales["Empresa_Id"] == Empresa_Id)
                                    {
                                        if (DsXML.Tables["Sucursal"].Columns.Contains("Descripcion"))
                                        {
                                            drNuevo["Sucursal"] = drSucursales["Descripcion"];
                                        }
                                        if (DsXML.Tables["Sucursal"].Columns.Contains("Proyecto"))
                                        {
                                            // IdProyect is typed int, so the Proyecto value must
                                            // convert to an integer on assignment.
                                            drNuevo["IdProyect"] = drSucursales["Proyecto"];
                                        }

                                        if (DsXML.Tables["Sucursal"].Columns.Contains("Division"))
                                        {
                                            drNuevo["Division"] = drSucursales["Division"];
                                        }

                                        dtSucursales.Rows.Add(drNuevo);
                                        Contador++;
                                    }
                                } // Fin foreach Sucursales

                                // Resets the counter so the next company's first branch reuses its
                                // company row again.
                                Contador = 1;
                            }
                        }// Fin foreach Empresa
                    }

                    string cadConexionSucursales = string.Empty;

                    if (dtSucursales != null && dtSucursales.Rows.Count > 0)
                    {
                        CLS_LicenseServiceProxy objLicense = null;
                        CLS_ProjectInfo snProyecto = null;
                        CLS_CompaniaBAL objCompania = null;
                        CLS_CompaniaInfo objCompaniaInfo = null;
                        int IdProyecto;
                        DataTable dtSucursalesConsolidado;

                        foreach (DataRow nRow in dtSucursales.Rows)
                        {
                            // A new license proxy is created and activated for every branch before
                            // its project is looked up.
                            objLicense = new CLS_LicenseServiceProxy();
                            objLicense.LicenseServiceActive();
                            snProyecto = new CLS_ProjectInfo();
                            // Casting DBNull throws here, outside the inner try, so a branch
                            // without a Proyecto value aborts the whole run.
                            IdProyecto = (int)nRow["IdProyect"];

                            snProyecto = objLicense.GetProject(IdProyecto);
                            // The connection string is assembled from the project's server,
                            // database, user and password fields in Server/Database/User
                            // Id/Password form.
                            cadConexionSucursales = String.Format("Server = {0}; Database = {1}; User Id = {2}; Password = {3};", snProyecto.EbookServer,
                                            snProyecto.EbookDatabase, snProyecto.EbookUser, snProyecto.EbookPassword);
                            // Any failure from here on is swallowed. If the invoice query fails,
                            // that branch's RFC rows are already merged, but no placeholder row is
                            // added.
                            try
                            {
                                objCompania = new CLS_CompaniaBAL();
                                objCompania.ConnectionString = cadConexionSucursales;
                                objCompaniaInfo = objCompania.GetCompaniaInfo();

                                dtSucursalesConsolidado = GetListaRFCSucursales(cadConexionSucursales, nRow["Empresa"].ToString(), nRow["Division"].ToString());
                                // The table is named by the branch company's RFC, so branches
                                // sharing a company RFC merge into a single table and worksheet.
                                dtSucursalesConsolidado.TableName = objCompaniaInfo.Rfc;
                                // Adds the branch's rows to a same-named table in DsConcentrado,
                                // or a new table, and also appends them to the flat dtConcentrado.
                                DsConcentrado.Merge(dtSucursalesConsolidado);
                                dtConcentrado.Merge(dtSucursalesConsolidado);

                                CLS_Articulo69DAL objArticulo69DAO = new CLS_Articulo69DAL();
                                objArticulo69DAO.ConnectionString = cadConexionSucursales;
                                // Uses the Articulo69 DAL, not the 69B one, with fixed arguments 1
                                // and 0 against the branch's connection.
                                dtFACTURAS = objArticulo69DAO.GetRelatedInvoicesCallBack(1, 0);
                                // Must match the name given to the RFC table so ExportExcelDetails
                                // can find these invoices by table name.
                                dtFACTURAS.TableName = objCompaniaInfo.Rfc;
                                DsFacturas.Merge(dtFACTURAS);

                                // An empty branch still gets one placeholder row in dtConcentrado.
                                // As a result, a run where every branch returns nothing still
                                // passes the row-count check in SendEmailResult.
                                if (dtSucursalesConsolidado == null || dtSucursalesConsolidado.Rows.Count == 0)
                                    InsertarRegistroVacio(nRow["Empresa"].ToString(), nRow["Division"].ToString());
                            }
                            catch
                            {
                            }
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("GetEmpresasAuditaNET: {0} ", ex.Message));
            }
            return dtConcentrado;
        }

        /// <summary>
        /// Schema for the branch list; IdProyect is int so it can be cast directly when looking up
        /// the project.
        /// </summary>
        private void CreateTableSucursales()
        {
            dtSucursales = new DataTable("Sucursales");
            dtSucursales.Columns.Add("Empresa", typeof(string));
            dtSucursales.Columns.Add("Sucursal", typeof(string));
            dtSucursales.Columns.Add("IdProyect", typeof(int));
            dtSucursales.Columns.Add("Division", typeof(string));
        }

        /// <summary>
        /// The local variable shadows the field of the same name, so the dtConcentrado field is not
        /// touched here; the caller receives a new Concentrado-shaped table.
        /// </summary>
        private DataTable CreateTableConcentrado()
        {
            DataTable dtConcentrado = new DataTable();
            dtConcentrado = new DataTable("Concentrado");
            dtConcentrado.Columns.Add("ID", typeof(Int32));
            dtConcentrado.Columns.Add("RFC", typeof(string));
            dtConcentrado.Columns.Add("RazonSocial", typeof(string));
            dtConcentrado.Columns.Add("Tipo", typeof(string));
            dtConcentrado.Columns.Add("Origen", typeof(string));
            dtConcentrado.Columns.Add("Empresa", typeof(string));
            dtConcentrado.Columns.Add("EstatusInvestigacion", typeof(string));
            dtConcentrado.Columns.Add("Usuario", typeof(string));
            dtConcentrado.Columns.Add("FechaCambio", typeof(DateTime));
            dtConcentrado.Columns.Add("Division", typeof(string));

            return dtConcentrado;
        }

        /// <summary>
        /// Adds a row that carries only the company and division, with blank text elsewhere and ID
        /// and FechaCambio left null. It relies on dtConcentrado already having these columns,
        /// which only a prior Merge provides.
        /// </summary>
        private void InsertarRegistroVacio(string empresa, string division)
        {
            DataRow drNuevo = dtConcentrado.NewRow();
            drNuevo["RFC"] = "";
            drNuevo["RazonSocial"] = "";
            drNuevo["Tipo"] = "";
            drNuevo["Origen"] = "";
            drNuevo["Empresa"] = empresa;
            drNuevo["EstatusInvestigacion"] = "";
            drNuevo["Usuario"] = "";
            drNuevo["Division"] = division;
            dtConcentrado.Rows.Add(drNuevo);
        }

        /// <summary>
        /// The flags are strings: WithDetails "0" picks the detailed export and the D file prefix,
        /// and any other value picks the flat export and C. SendMail "1" sends the mail, and
        /// DeleteFile "1" removes the file afterwards. The configuration checks run before any
        /// branch is queried, and an empty result returns without creating a file or sending mail.
        /// </summary>
        public void SendEmailResult(string WithDetails, string SendMail, string DeleteFile)
        {
            try
            {
                //Obtenemos Configuración de la compañia
                CLS_CompaniaBAL objCompany = new CLS_CompaniaBAL();
                // Stored in the CompanyInfo field; a missing company record stops the run with a
                // message.
                CompanyInfo = objCompany.GetCompaniaInfo();
                if (CompanyInfo == null)
                    throw new Exception("No se ha configurado los datos de la compañia.");

                //Obtenemos configuración de Compras o Ventas
                CLS_ClientConfiguration objConfig = new CLS_ClientConfiguration();
                CLS_EstuderConfigurationInfo snConfig = objConfig.GetConfig();
                if (snConfig == null)
                    throw new Exception("No se encontró la configuración general de MINETRA (F5).");

                // SmtpLogin serves as both login and sender below, so it must be a valid address
                // before anything else runs.
                if (string.IsNullOrWhiteSpace(snConfig.SmtpLogin) || !CLS_Email.IsValidEmailAddress(snConfig.SmtpLogin))
                    throw new Exception("No se ha configurado el correo de salida (F5).");

                // Besides returning dtConcentrado, this call refills DsConcentrado and DsFacturas,
                // which the exporters read below.
                DataTable resultTable = GetEmpresasAuditaNET();
                if (resultTable == null || resultTable.Rows.Count <= 0)
                    return;

                //Obtenemos la plantilla de correo
                CLS_EmailTemplate objTemplate = new CLS_EmailTemplate();
                // The template must already exist, and VerifyMailTemplate creates it when missing;
                // otherwise this throws.
                CLS_EmailTemplateInfo objTemplateInfo = objTemplate.GetEmailTemplate(EmailTemplateNames.EnvioCorreoListaNegra);
                if (objTemplateInfo == null)
                    throw new Exception(String.Format("No se encontró la plantilla de correo: {0}", EmailTemplateNames.EnvioCorreoListaNegra));

                DataSet DsXls = new DataSet();
                DsXls.Tables.Add(resultTable);

                //Generamos el archivo a partir del dataset dinámico
                string path = Path.Combine(Environment.CurrentDirectory, "Temp");
                if (!Directory.Exists(path))
                    Directory.CreateDirectory(path);

                // The name is LN69B_, then D or C, then a 17-digit yyyyMMddHHmmssfff stamp, so
                // runs within the same millisecond are the only ones that collide.
                string fileName = String.Format("LN69B_{0}_{1}.xls",  WithDetails == "0" ? "D" : "C", DateTime.Now.ToString("yyyyMMddHHmmssfff"));
                string xlsFileName = Path.Combine(path, fileName);

               
                try
                {
                    #region Exportar Excel
                    // The file is attached only if its exporter returned true. ExportExcelDetails
                    // turns any error into false, so the mail then goes out without an attachment.
                    // ExportarExcel rethrows, which skips the mail and runs the finally block.
                    List<string> filesPath = new List<string>();
                    if (WithDetails == "0") {
                        // Exporters receive the folder and the name without extension and rebuild
                        // the full path themselves with mod_path_ and ".xls"; filesPath assumes
                        // that path equals xlsFileName.
                        if (ExportExcelDetails(DsConcentrado, DsFacturas, path, Path.GetFileNameWithoutExtension(fileName)))
                            filesPath.Add(xlsFileName);                       
                    }
                    else {
                        if (ExportarExcel(DsConcentrado, path, Path.GetFileNameWithoutExtension(fileName)))
                        filesPath.Add(xlsFileName);
                    }
                    #endregion

                    #region EnviarCorreo

                    //Listado de correos que recibirán el resultado
                    string strFileCorreos = "Correos_ANEK.txt";
                    string strCorreos = string.Empty;
                    List<string> addressList = new List<string>();

                    // Lines are split on the platform newline, and invalid addresses are dropped.
                    // If no valid line remains, the SMTP login becomes the only recipient.
                    if (File.Exists(strFileCorreos) && !String.IsNullOrEmpty(File.ReadAllText(strFileCorreos)))
                    {
                        strCorreos = File.ReadAllText(strFileCorreos);
                        string[] arrCorreos = strCorreos.Split(new string[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
                        foreach (string sCorreo in arrCorreos)
                        {
                            if (!string.IsNullOrWhiteSpace(sCorreo) && CLS_Email.IsValidEmailAddress(sCorreo))
                            {
                                addressList.Add(sCorreo.Trim());
                            }
                        } 

                        if (addressList.Count == 0) addressList.Add(snConfig.SmtpLogin.ToString());
                    }
                    else
                    {
                        // Without the recipients file, the administrator addresses are split on
                        // ';'. If that setting is empty, the SMTP login is used instead; if it is
                        // non-empty but every entry is invalid, the list stays empty.
                        if (!String.IsNullOrEmpty(snConfig.AdministratorEmail.ToString()))
                        {
                            string[] arrCorreos = snConfig.AdministratorEmail.ToString().Split(new string[] { ";" }, StringSplitOptions.RemoveEmptyEntries);
                            foreach (string sCorreo in arrCorreos)
                            {
                                if (!string.IsNullOrWhiteSpace(sCorreo) && CLS_Email.IsValidEmailAddress(sCorreo))
                                {
                                    addressList.Add(sCorreo.Trim());
                                }
                            }
                        }
                        else addressList.Add(snConfig.SmtpLogin.ToString());
                    }
                    #endregion

                    //Enviar correo 
                    if (SendMail == "1")
                          CLS_Email.SendEmailMessage(
                              snConfig.SmtpServer,
                              snConfig.SmtpPort,
                              snConfig.SmtpLogin,
                              snConfig.SmtpPass,
                              snConfig.SmtpLogin,
                              objTemplateInfo.Subject,
                              addressList,
                              objTemplateInfo.Subject,
                              objTemplateInfo.Body,
                              false, true, filesPath, snConfig.SmtpSSL);
                }
                finally
                {
                    //Borrar el archivo excel generado
                    try
                    {
                        // Runs whether or not sending succeeded; the file is kept unless
                        // DeleteFile is "1", and any error while deleting is ignored.
                        if (File.Exists(xlsFileName) && DeleteFile == "1")
                            File.Delete(xlsFileName);
                    }
                    catch { }
                }
            }//try
            catch (Exception ex)
            {
                // Every failure, including configuration messages thrown above, reaches the caller
                // with this method's prefix.
                throw new Exception(String.Format("SendEmailResult: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Writes one sheet per DsProveedores table. For each provider it places a header plus the
        /// provider's row, then, when that RFC has invoices in the same-named DsFacturas table, a
        /// header plus the invoice rows starting one column to the right. It returns false on
        /// missing arguments or on any exception, so callers get no error text.
        /// </summary>
        private Boolean ExportExcelDetails(DataSet DsProveedores, DataSet DsFacturas, string Path, string FileName)
        {
            try
            {
                if (DsProveedores != null && DsFacturas != null && Path != null && FileName != null && FileName.Trim() != "")
                {
                    string strArchivoExcelFinal = "";
                    IWorkbook objLibro = Factory.GetWorkbook(System.Globalization.CultureInfo.CurrentCulture);
                    int sheetNumber = 0;
                    int r = 0;
                    // Maps a zero-based column index to a letter; only 26 letters exist, so a
                    // table wider than 26 columns throws and the method returns false.
                    char[] abc = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
                    string tableName;
                    int startProv = 0;
                    int lenProveedor = 0;

                    // Clone copies only the schema; these one-block staging tables are filled and
                    // cleared for each provider. Both data sets need at least one table, or
                    // indexing Tables[0] throws.
                    DataTable OnlyProviders = DsProveedores.Tables[0].Clone();
                    OnlyProviders.TableName = "Proveedores";
                    DataTable tmp = DsFacturas.Tables[0].Clone();
                    tmp.TableName = "Facturas";

                    foreach (DataTable table in DsProveedores.Tables)
                    {
                        tableName = table.TableName;
                        // A new workbook already has one sheet, so sheets are added only from the
                        // second table on, and each new sheet is taken by its position.
                        if (sheetNumber != 0)  objLibro.Worksheets.Add();

                        IWorksheet ws = objLibro.Worksheets[sheetNumber];

                        // An empty table still gets a named, empty sheet so every branch appears
                        // in the workbook.
                        if (!(table.Rows.Count > 0))
                        {
                            ws.UsedRange.Columns.AutoFit();
                            ((SpreadsheetGear.ISheet)ws).Name = table.TableName;
                            r = 0;
                            sheetNumber++;
                            continue;
                        }

                        #region Agregar Proveedores
                       
                        foreach (DataRow row in table.Rows)
                        {                            
                            // Staging a single row lets CopyFromDataTable write the column header
                            // and that row as one block. For the first provider, r becomes 1, so
                            // the header is in row 1 and the data in row 2.
                            OnlyProviders.ImportRow(row);
                            IRange rc = ws.Cells[String.Format("A{0}", ++r)];
                            rc.CopyFromDataTable(OnlyProviders, SetDataFlags.None);
                            // OnlyProviders holds one row per pass, so startProv is 0 here and the
                            // bold gray range is A1 through the last column letter, addressed
                            // through the block's range.
                            rc[String.Format("A{0}:{1}{0}", startProv + 1, abc[OnlyProviders.Columns.Count - 1].ToString())].Font.Bold = true;
                            rc[String.Format("A{0}:{1}{0}", startProv + 1, abc[OnlyProviders.Columns.Count - 1].ToString())].Interior.Color = Color.LightGray;
                            // The number format is applied to the entire column, so the row
                            // numbers in the address do not limit it.
                            rc[String.Format("I{0}:I{1}", startProv + 2, OnlyProviders.Rows.Count.ToString())].EntireColumn.NumberFormat = "DD/MM/YYYY";

                            lenProveedor = startProv;
                            
                        #endregion

                        #region Agregar Facturas
                            // Looks up the provider's invoices in the sheet's matching invoice
                            // table. If DsFacturas has no table with this name, indexing returns
                            // null, the call throws, and the export returns false.
                            DataRow[] Facturas = DsFacturas.Tables[tableName].Select("RFC = '" + row["RFC"] + "'");

                            if (Facturas != null && Facturas.Length > 0)
                            {
                                // Copies only this provider's invoices into the staging table so
                                // the block holds just them.
                                tmp.Merge(Facturas.CopyToDataTable());
                                // The invoice block starts two rows below r, in column B. With r
                                // at 1, the header lands in B3 and the invoices start in B4.
                                IRange rcF = ws.Cells[String.Format("B{0}", r = r + 2)];
                                rcF.CopyFromDataTable(tmp, SetDataFlags.None);
                                rcF[String.Format("A{0}:{1}{0}", lenProveedor + 1, abc[tmp.Columns.Count - 1].ToString())].Font.Bold = true;
                                rcF[String.Format("A{0}:{1}{0}", lenProveedor + 1, abc[tmp.Columns.Count - 1].ToString())].Interior.Color = Color.LightGray;

                                rc[String.Format("G{0}:G{1}", startProv + 2, OnlyProviders.Rows.Count.ToString())].EntireColumn.NumberFormat = "DD/MM/YYYY";
                                rc[String.Format("H{0}:H{1}", startProv + 2, OnlyProviders.Rows.Count.ToString())].EntireColumn.NumberFormat = "DD/MM/YYYY";
                                // Moves r to the last invoice row: with two invoices starting from
                                // r 3, r becomes 5, so the next provider's header goes to row 6.
                                r += tmp.Rows.Count;


                                startProv = OnlyProviders.Rows.Count - 1;
                                lenProveedor = tmp.Rows.Count - 1;
                          
                                // Clearing both staging tables keeps the next provider's block
                                // from repeating earlier rows.
                                OnlyProviders.Clear();
                                tmp.Clear();
                            }
                            else {
                                // With no invoices, r moves to the provider's data row, so the
                                // next header goes to the row right after it.
                                r++;
                                startProv = OnlyProviders.Rows.Count - 1;
                                OnlyProviders.Clear();
                                tmp.Clear();
                            }
                        #endregion

                        }


                        ws.UsedRange.Columns.AutoFit();
                        ((SpreadsheetGear.ISheet)ws).Name = table.TableName;
                        // Row positions restart at the top for the next sheet.
                        r = 0;
                        sheetNumber++;
                    }

                    //// Guardar el archivo de Excel
                    strArchivoExcelFinal = Funciones.mod_path_(Path) + FileName + ".xls";
                    // Excel8 writes the older binary .xls format, matching the extension in the
                    // file name.
                    objLibro.SaveAs(strArchivoExcelFinal, FileFormat.Excel8);
                    objLibro.Close();

                    return true;
                }
                return false;
            }
            catch (Exception)
            {
                // Any error, including a missing invoice table or a too-wide table, becomes false.
                return false;
            }
        }

        private Boolean ExportarExcel(DataSet dsXls, string Path, string FileName)
        {
            try
            {
                if (dsXls != null && Path != null && FileName != null && FileName.Trim() != "")
                {
                    string strArchivoExcelFinal = "";

                    IWorkbook objLibro = Factory.GetWorkbook(System.Globalization.CultureInfo.CurrentCulture);
                    int sheetNumber = 0;
                    char[] abc = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();

                    foreach (DataTable table in dsXls.Tables)
                    {
                        if (sheetNumber != 0) objLibro.Worksheets.Add();

                        IWorksheet ws = objLibro.Worksheets[sheetNumber];

                        // An empty table still yields a named, empty sheet.
                        if (!(table.Rows.Count > 0))
                        {
                            ws.UsedRange.Columns.AutoFit();
                            ((SpreadsheetGear.ISheet)ws).Name = table.TableName;
                            sheetNumber++;
                            continue;
                        }

                        IRange rc = ws.Cells["A1"];
                        rc.CopyFromDataTable(table, SetDataFlags.None);
                        // The column letter comes from the table's width, so a table with more
                        // than 26 columns throws here.
                        rc[String.Format("A1:{0}1", abc[table.Columns.Count - 1].ToString())].Font.Bold = true;
                        rc[String.Format("A1:{0}1", abc[table.Columns.Count - 1].ToString())].Interior.Color = Color.LightGray;

                        // Each date format covers the entire column; the row span in the address
                        // does not restrict it.
                        rc[String.Format("I2:I{0}", table.Rows.Count.ToString())].EntireColumn.NumberFormat = "DD/MM/YYYY";
                        rc[String.Format("O2:O{0}", table.Rows.Count.ToString())].EntireColumn.NumberFormat = "DD/MM/YYYY";
                        rc[String.Format("P2:P{0}", table.Rows.Count.ToString())].EntireColumn.NumberFormat = "DD/MM/YYYY";
                        rc[String.Format("Q2:Q{0}", table.Rows.Count.ToString())].EntireColumn.NumberFormat = "DD/MM/YYYY";
                        rc[String.Format("R2:R{0}", table.Rows.Count.ToString())].EntireColumn.NumberFormat = "DD/MM/YYYY";
                        rc[String.Format("S2:S{0}", table.Rows.Count.ToString())].EntireColumn.NumberFormat = "DD/MM/YYYY";
                        rc[String.Format("T2:T{0}", table.Rows.Count.ToString())].EntireColumn.NumberFormat = "DD/MM/YYYY";
                        rc[String.Format("U2:U{0}", table.Rows.Count.ToString())].EntireColumn.NumberFormat = "DD/MM/YYYY";
                        rc[String.Format("V2:V{0}", table.Rows.Count.ToString())].EntireColumn.NumberFormat = "DD/MM/YYYY";


                        ws.UsedRange.Columns.AutoFit();
                        ((SpreadsheetGear.ISheet)ws).Name = table.TableName;
                        sheetNumber++;
                    }

                    //// Guardar el archivo de Excel
                    strArchivoExcelFinal = Funciones.mod_path_(Path) + FileName + ".xls";
                    objLibro.SaveAs(strArchivoExcelFinal, FileFormat.Excel8);
                    objLibro.Close();
                   
                    return true;
                }
                return false;
            }
            catch (Exception ex)
            {
                Console.WriteLine(String.Format("ExportarExcel: {0}", ex.ToString()));
                // Rethrowing means SendEmailResult skips sending and reports the error.
                throw ex;
            }
        }

        /// <summary>
        /// Creates the template SendEmailResult looks up, with fixed sender, display name, subject
        /// and body, but only when it is missing; an existing template is left untouched.
        /// </summary>
        public void VerifyMailTemplate()
        {
            try
            {
                CLS_EmailTemplate objTemplate = new CLS_EmailTemplate();
                CLS_EmailTemplateInfo templateInfo = objTemplate.GetEmailTemplate(EmailTemplateNames.EnvioCorreoListaNegra);

                if (templateInfo == null)
                {
                    templateInfo = new CLS_EmailTemplateInfo();
                    templateInfo.Name = EmailTemplateNames.EnvioCorreoListaNegra;
                    templateInfo.EmailSender = "avisos@servicio.example";
                    templateInfo.DisplayName = "DALVATIX";
                    templateInfo.Subject = "Resumen Consolidado Lista Negra";
                    templateInfo.Body = "<P><FONT face=Arial>El proceso autómatico para la verificación del Art. 69B se ha ejecutado. El resultado lo puede ver en el archivo adjunto.</FONT></P>";
                    objTemplate.Save(templateInfo);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("VerifyMailTemplate: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Uses the connection string passed in, not the DAO's own, so a single DAO can query every
        /// branch database.
        /// </summary>
        public DataTable GetListaRFCSucursales(string ConexionSucursales, string Empresa, string Division)
        {
            return _Articulo69BDAO.GetRFCSListaNegra(ConexionSucursales, Empresa, Division);
        }

        /// <summary>
        /// Suppliers are added first, then clients, each tagged in Origen; an RFC that is both
        /// supplier and client appears twice. Errors carry the same GetSuppliers prefix as
        /// GetSuppliers.
        /// </summary>
        public DataTable GetSuppliersAndClient()
        {
            try
            {
                DataTable resultTable = CreateDefaultResultTableStructureArticulo69B();
                _Articulo69BDAO = new CLS_Articulo69BDAL() { ConnectionString = ConnectionString };

                var Proveedores = _Articulo69BDAO.GetSuppliers();
                var Clientes = _Articulo69BDAO.GetClients();
                DataRow nRow;
                if (Proveedores != null && Proveedores.Count > 0)
                {
                    foreach (var proveedor in Proveedores)
                    {
                        nRow = resultTable.NewRow();
                        nRow["ID"] = proveedor.Id;
                        nRow["RFC"] = proveedor.RFC;
                        nRow["RazonSocial"] = proveedor.RazonSocial;
                        nRow["Origen"] = "Proveedores";
                        resultTable.Rows.Add(nRow);
                    }
                }

                if (Clientes != null && Clientes.Count > 0)
                {
                    foreach (var cliente in Clientes)
                    {
                        nRow = resultTable.NewRow();
                        nRow["ID"] = cliente.Id;
                        nRow["RFC"] = cliente.RFC;
                        nRow["RazonSocial"] = cliente.RazonSocial;
                        nRow["Origen"] = "Clientes";
                        resultTable.Rows.Add(nRow);
                    }
                }

                return resultTable;
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("CLS_Articulo69BAL.GetSuppliers: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Origen must be exactly "Proveedores" or "Clientes" (case-sensitive); any other value
        /// runs no query and returns an empty table with the full column set.
        /// </summary>
        public DataTable GetSuppliersOrClient(string Origen)
        {
            try
            {
                DataTable resultTable = CreateDefaultResultTableStructureArticulo69B();
                _Articulo69BDAO = new CLS_Articulo69BDAL() { ConnectionString = ConnectionString };

                var Proveedores = Origen == "Proveedores" ? _Articulo69BDAO.GetSuppliers() : null;
                var Clientes = Origen == "Clientes" ? _Articulo69BDAO.GetClients() : null;
                DataRow nRow;
                if (Proveedores != null && Proveedores.Count > 0)
                {
                    foreach (var proveedor in Proveedores)
                    {
                        nRow = resultTable.NewRow();
                        nRow["ID"] = proveedor.Id;
                        nRow["RFC"] = proveedor.RFC;
                        nRow["RazonSocial"] = proveedor.RazonSocial;
                        nRow["Origen"] = "Proveedores";
                        resultTable.Rows.Add(nRow);
                    }
                }

                if (Clientes != null && Clientes.Count > 0)
                {
                    foreach (var cliente in Clientes)
                    {
                        nRow = resultTable.NewRow();
                        nRow["ID"] = cliente.Id;
                        nRow["RFC"] = cliente.RFC;
                        nRow["RazonSocial"] = cliente.RazonSocial;
                        nRow["Origen"] = "Clientes";
                        resultTable.Rows.Add(nRow);
                    }
                }

                return resultTable;
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("CLS_Articulo69BAL.GetSuppliers: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Returns the DAO's origin string for the RFC unchanged.
        /// </summary>
        public String ValidarOrigenRFC(String RFC)
        {
            return _Articulo69BDAO.ValidarOrigenRFC(RFC);
        }

        /// <summary>
        /// Same as the four-argument overload, plus a list of RFCs forwarded as one string.
        /// </summary>
        public DataTable GetListaRFC(string FHAINI, string FHAFIN, string Campo, string Origen, String ListaRFCs)
        {
            return _Articulo69BDAO.GetListaRFC(FHAINI, FHAFIN, Campo, Origen, ListaRFCs);
        }
        #endregion

        /// <summary>
        /// Returns the DAO's integer result for deleting the given RFC.
        /// </summary>
        public Int32 DeleteByRFC(String RFC)
        {
            return _Articulo69BDAO.DeleteByRFC(RFC);
        }

        /// <summary>
        /// Errors are rethrown with this method's name as prefix, keeping only the message.
        /// </summary>
        public DataTable GetBoletinados(Int32 tipo)
        {
            try
            {
                return _Articulo69BDAO.GetBoletinados(tipo);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetBoletinados: {0}", ex.Message));
            }
        }

        public DataTable GetBoletinadosRFC(string RFCS)
        {
            try
            {
                return _Articulo69BDAO.GetBoletinadosRFC(RFCS);
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("GetBoletinadosRFC: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Forwards the DAO's answer; errors come back prefixed with this method's name.
        /// </summary>
        public Boolean isVerifiedToday()
        {
            try
            {
                return _Articulo69BDAO.isVerifiedToday();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("isVerifiedToday: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Forwards to the DAO's parameterless delete and returns its integer result.
        /// </summary>
        public int DeleteRFC()
        {
            try
            {
                return _Articulo69BDAO.DeleteRFC();
            }
            catch (Exception ex)
            {
                throw new Exception(string.Format("DeleteRFC: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Shape shared by the supplier and client loaders. Marcar is a selection flag and ID is
        /// Int64, while every Fecha column is typed string, so dates are held as text.
        /// </summary>
        public DataTable CreateDefaultResultTableStructureArticulo69B()
        {
            DataTable resultTable = new DataTable("ARTICULO69");
            resultTable.Columns.Add("Marcar", typeof(Boolean));
            resultTable.Columns.Add("ID", typeof(Int64));
            resultTable.Columns.Add("RFC", typeof(string));
            resultTable.Columns.Add("RazonSocial", typeof(string));
            resultTable.Columns.Add("Tipo", typeof(string));
            resultTable.Columns.Add("InfoSATpresunto", typeof(string));
            resultTable.Columns.Add("InfoDOFpresunto", typeof(string));
            resultTable.Columns.Add("InfoDesvirtuaron", typeof(string));
            resultTable.Columns.Add("InfoDefinitivo", typeof(string));
            resultTable.Columns.Add("FechaSATpresunto", typeof(string));
            resultTable.Columns.Add("FechaDOFpresunto", typeof(string));
            resultTable.Columns.Add("FechaSATdesvirtuaron", typeof(string));
            resultTable.Columns.Add("FechaDOFdesvirtuaron", typeof(string));
            resultTable.Columns.Add("FechaSATdefinitivo", typeof(string));
            resultTable.Columns.Add("FechaDOFdefinitivo", typeof(string));
            resultTable.Columns.Add("FechaListaSAT", typeof(string));
            resultTable.Columns.Add("FechaActualizacionLista", typeof(string));
            resultTable.Columns.Add("FechaValidacionRFC", typeof(string));
            resultTable.Columns.Add("IsArticulo69", typeof(Boolean));
            resultTable.Columns.Add("EstatusInvestigacion", typeof(string));
            resultTable.Columns.Add("Origen", typeof(string));

            return resultTable;
        }

        /// <summary>
        /// ID is Int16, so any id above 32767 fails on assignment.
        /// </summary>
        public DataTable CreateDefaultResultTableStructureRelatedInvoices()
        {
            DataTable resultTable = new DataTable("ARTICULO69_DETAIL");
            resultTable.Columns.Add("ID", typeof(Int16));
            resultTable.Columns.Add("RFC", typeof(string));
            resultTable.Columns.Add("RazonSocial", typeof(string));
            resultTable.Columns.Add("Serie", typeof(string));
            resultTable.Columns.Add("Folio", typeof(string));
            resultTable.Columns.Add("UUID", typeof(string));
            resultTable.Columns.Add("Fecha", typeof(Decimal));
            resultTable.Columns.Add("Subtotal", typeof(Decimal));
            resultTable.Columns.Add("Descuento", typeof(Decimal));
            resultTable.Columns.Add("IVA", typeof(Decimal));
            resultTable.Columns.Add("Total", typeof(Decimal));
            resultTable.Columns.Add("Cancelado", typeof(Boolean));
            return resultTable;
        }

        /// <summary>
        /// An unnamed invoice table; NUM_DOC is Int16 and the two dates are kept as text.
        /// </summary>
        public DataTable CreateDefaulFacturas()
        {
            DataTable dt = new DataTable();
            dt.Columns.Add("Marcar", typeof(Boolean));
            dt.Columns.Add("IsAuditaNet", typeof(Boolean));
            dt.Columns.Add("IsGuardata", typeof(Boolean));
            dt.Columns.Add("NUM_DOC", typeof(Int16));
            dt.Columns.Add("SerieSAT", typeof(String));
            dt.Columns.Add("FolioSAT", typeof(String));
            dt.Columns.Add("FechaFacturacionSAT", typeof(String));
            dt.Columns.Add("FechaTimbradoSAT", typeof(String));
            dt.Columns.Add("RFC", typeof(String));
            dt.Columns.Add("RazonSocialEmisorSAT", typeof(String));
            dt.Columns.Add("UUIDSAT", typeof(String));
            dt.Columns.Add("DescuentoSAT", typeof(Decimal));
            dt.Columns.Add("TotalSAT", typeof(Decimal));
            dt.Columns.Add("VersionSAT", typeof(String));
            dt.Columns.Add("FormaDePagoSAT", typeof(String));
            dt.Columns.Add("MetodoDePagoSAT", typeof(String));
            dt.Columns.Add("Origen", typeof(String));
            dt.Columns.Add("Estatus", typeof(Boolean));
            dt.Columns.Add("TipoComprobante", typeof(String));
            return dt;
        }

        /// <summary>
        /// Defines the book's fields in a single column at X 5, with Y growing by 20 from 20 to 380
        /// and every field 112 wide in section 'E'. Types are TEXTO, SINO or FECHA. Tab indexes run
        /// from 1 to 16 and give 19 to three of the date fields, so those three share the last tab
        /// stop.
        /// </summary>
        public CLS_Template_Field_Collection GetFieldCollectionStructure()
        {
            CLS_Template_Field_Collection FieldCollection = new CLS_Template_Field_Collection();            
                        
            CLS_Template_Fields templateField = new CLS_Template_Fields();
            templateField = new CLS_Template_Fields();
            templateField.Coord_X = 5;
            templateField.Coord_Y = 20;
            templateField.Description = "RFC";
            templateField.Documentation = "";
            templateField.FieldName = "RFC";
            templateField.FieldType = "TEXTO";
            templateField.Length = 50;
            templateField.Width = 112;
            templateField.SectionType = 'E';
            templateField.TabIndex = 1;
            FieldCollection.Add(templateField);

            templateField = new CLS_Template_Fields();
            templateField.Coord_X = 5;
            templateField.Coord_Y = 40;
            templateField.Description = "RazonSocial";
            templateField.Documentation = "";
            templateField.FieldName = "RazonSocial";
            templateField.FieldType = "TEXTO";
            templateField.Length = 1000;
            templateField.Width = 112;
            templateField.SectionType = 'E';
            templateField.TabIndex = 2;
            FieldCollection.Add(templateField);

            templateField = new CLS_Template_Fields();
            templateField.Coord_X = 5;
            templateField.Coord_Y = 60;
            templateField.Description = "IsArticulo69";
            templateField.Documentation = "";
            templateField.FieldName = "IsArticulo69";
            templateField.FieldType = "SINO";
            templateField.Length = 2;
            templateField.Width = 112;
            templateField.SectionType = 'E';
            templateField.TabIndex = 3;
            FieldCollection.Add(templateField);

            templateField = new CLS_Template_Fields();
            templateField.Coord_X = 5;
            templateField.Coord_Y = 80;
            templateField.Description = "Tipo";
            templateField.Documentation = "";
            templateField.FieldName = "Tipo";
            templateField.FieldType = "TEXTO";
            templateField.Length = 50;
            templateField.Width = 112;
            templateField.SectionType = 'E';
            templateField.TabIndex = 4;
            FieldCollection.Add(templateField);

            templateField = new CLS_Template_Fields();
            templateField.Coord_X = 5;
            templateField.Coord_Y = 100;
            templateField.Description = "InfoSATPresunto";
            templateField.Documentation = "";
            templateField.FieldName = "InfoSATPresunto";
            templateField.FieldType = "TEXTO";
            templateField.Length = 500;
            templateField.Width = 112;
            templateField.SectionType = 'E';
            templateField.TabIndex = 5;
            FieldCollection.Add(templateField);

            templateField = new CLS_Template_Fields();
            templateField.Coord_X = 5;
            templateField.Coord_Y = 120;
            templateField.Description = "InfoDOFPresunto";
            templateField.Documentation = "";
            templateField.FieldName = "InfoDOFPresunto";
            templateField.FieldType = "TEXTO";
            templateField.Length = 500;
            templateField.Width = 112;
            templateField.SectionType = 'E';
            templateField.TabIndex = 6;
            FieldCollection.Add(templateField);

            templateField = new CLS_Template_Fields();
            templateField.Coord_X = 5;
            templateField.Coord_Y = 140;
            templateField.Description = "InfoDesvirtuaron";
            templateField.Documentation = "";
            templateField.FieldName = "InfoDesvirtuaron";
            templateField.FieldType = "TEXTO";
            templateField.Length = 500;
            templateField.Width = 112;
            templateField.SectionType = 'E';
            templateField.TabIndex = 7;
            FieldCollection.Add(templateField);

            templateField = new CLS_Template_Fields();
            templateField.Coord_X = 5;
            templateField.Coord_Y = 160;
            templateField.Description = "InfoDefinitivo";
            templateField.Documentation = "";
            templateField.FieldName = "InfoDefinitivo";
            templateField.FieldType = "TEXTO";
            templateField.Length = 500;
            templateField.Width = 112;
            templateField.SectionType = 'E';
            templateField.TabIndex = 8;
            FieldCollection.Add(templateField);

            templateField = new CLS_Template_Fields();
            templateField.Coord_X = 5;
            templateField.Coord_Y = 180;
            templateField.Description = "FechaSATPresunto";
            templateField.Documentation = "";
            templateField.FieldName = "FechaSATPresunto";
            templateField.FieldType = "FECHA";
            templateField.Length = 1100;
            templateField.Width = 112;
            templateField.SectionType = 'E';
            templateField.TabIndex = 9;
            FieldCollection.Add(templateField);

            templateField = new CLS_Template_Fields();
            templateField.Coord_X = 5;
            templateField.Coord_Y = 200;
            templateField.Description = "FechaDOFPresunto";
            templateField.Documentation = "";
            templateField.FieldName = "FechaDOFPresunto";
            templateField.FieldType = "FECHA";
            templateField.Length = 100;
            templateField.Width = 112;
            templateField.SectionType = 'E';
            templateField.TabIndex = 10;
            FieldCollection.Add(templateField);

            templateField = new CLS_Template_Fields();
            templateField.Coord_X = 5;
            templateField.Coord_Y = 220;
            templateField.Description = "FechaSATDesvirtuaron";
            templateField.Documentation = "";
            templateField.FieldName = "FechaSATDesvirtuaron";
            templateField.FieldType = "FECHA";
            templateField.Length = 100;
            templateField.Width = 112;
            templateField.SectionType = 'E';
            templateField.TabIndex = 11;
            FieldCollection.Add(templateField);

            templateField = new CLS_Template_Fields();
            templateField.Coord_X = 5;
            templateField.Coord_Y = 240;
            templateField.Description = "FechaDOFDesvirtuaron";
            templateField.Documentation = "";
            templateField.FieldName = "FechaDOFDesvirtuaron";
            templateField.FieldType = "FECHA";
            templateField.Length = 100;
            templateField.Width = 112;
            templateField.SectionType = 'E';
            templateField.TabIndex = 12;
            FieldCollection.Add(templateField);

            templateField = new CLS_Template_Fields();
            templateField.Coord_X = 5;
            templateField.Coord_Y = 260;
            templateField.Description = "FechaSATDefinitivo";
            templateField.Documentation = "";
            templateField.FieldName = "FechaSATDefinitivo";
            templateField.FieldType = "FECHA";
            templateField.Length = 100;
            templateField.Width = 112;
            templateField.SectionType = 'E';
            templateField.TabIndex = 13;
            FieldCollection.Add(templateField);

            templateField = new CLS_Template_Fields();
            templateField.Coord_X = 5;
            templateField.Coord_Y = 280;
            templateField.Description = "FechaDOFDefinitivo";
            templateField.Documentation = "";
            templateField.FieldName = "FechaDOFDefinitivo";
            templateField.FieldType = "FECHA";
            templateField.Length = 100;
            templateField.Width = 112;
            templateField.SectionType = 'E';
            templateField.TabIndex = 14;
            FieldCollection.Add(templateField);

            templateField = new CLS_Template_Fields();
            templateField.Coord_X = 5;
            templateField.Coord_Y = 300;
            templateField.Description = "FechaListaSAT";
            templateField.Documentation = "";
            templateField.FieldName = "FechaListaSAT";
            templateField.FieldType = "FECHA";
            templateField.Length = 100;
            templateField.Width = 112;
            templateField.SectionType = 'E';
            templateField.TabIndex = 19;
            FieldCollection.Add(templateField);

            templateField = new CLS_Template_Fields();
            templateField.Coord_X = 5;
            templateField.Coord_Y = 320;
            templateField.Description = "FechaActualizacionLista";
            templateField.Documentation = "";
            templateField.FieldName = "FechaActualizacionLista";
            templateField.FieldType = "FECHA";
            templateField.Length = 100;
            templateField.Width = 112;
            templateField.SectionType = 'E';
            templateField.TabIndex = 19;
            FieldCollection.Add(templateField);

            templateField = new CLS_Template_Fields();
            templateField.Coord_X = 5;
            templateField.Coord_Y = 340;
            templateField.Description = "FechaValidacionRFC";
            templateField.Documentation = "";
            templateField.FieldName = "FechaValidacionRFC";
            templateField.FieldType = "FECHA";
            templateField.Length = 100;
            templateField.Width = 112;
            templateField.SectionType = 'E';
            templateField.TabIndex = 19;
            FieldCollection.Add(templateField);

            templateField = new CLS_Template_Fields();
            templateField.Coord_X = 5;
            templateField.Coord_Y = 360;
            templateField.Description = "EstatusInvestigacion";
            templateField.Documentation = "";
            templateField.FieldName = "EstatusInvestigacion";
            templateField.FieldType = "TEXTO";
            templateField.Length = 500;
            templateField.Width = 112;
            templateField.SectionType = 'E';
            templateField.TabIndex = 15;
            FieldCollection.Add(templateField);

            templateField = new CLS_Template_Fields();
            templateField.Coord_X = 5;
            templateField.Coord_Y = 380;
            templateField.Description = "Origen";
            templateField.Documentation = "";
            templateField.FieldName = "Origen";
            templateField.FieldType = "TEXTO";
            templateField.Length = 50;
            templateField.Width = 112;
            templateField.SectionType = 'E';
            templateField.TabIndex = 16;
            FieldCollection.Add(templateField);

            return FieldCollection;
        }

        /// <summary>
        /// Builds the storage book and its template. The book and header table both use BookName,
        /// folios start at 1, and the template carries TemplateVersion and the field list above.
        /// LastUser comes from the global logged-in user, so that global must be set before
        /// calling.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            string sDescription = "Book para almacenar RFC del Articulo 69B Auditanet.";
            CLS_BookInfo bookInfo = new CLS_BookInfo();
            bookInfo.ActualFolio = 1;
            bookInfo.InitialFolio = 1;
            bookInfo.LastUser = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
            bookInfo.Name = BookName;
            bookInfo.Description = "Tabla para almacenar RFC del Articulo 69B.";
            bookInfo.HeaderTableName = BookName;
            bookInfo.Status = CLS_BookInfo.eStatus.Enabled;

            CLS_Template templateInfo = new CLS_Template();
            templateInfo.Description = BookName;
            templateInfo.Version = TemplateVersion;
            templateInfo.Fields = GetFieldCollectionStructure();
            
            return new CLS_BookStructure(AssemblyName, bookInfo, sDescription, templateInfo);
        }

        /// <summary>
        /// Holds the template name that VerifyMailTemplate creates and SendEmailResult looks up;
        /// both must use this constant to find the same record.
        /// </summary>
        public struct EmailTemplateNames
        {

            public const string EnvioCorreoListaNegra = "EnvioCorreoArt69B";
        }

        /// <summary>
        /// Used as the book name, its header table name and its template description.
        /// </summary>
        public const string BookName = "RFCArticulo69B";
        public const string TemplateVersion = "4.2.1.8";
        /// <summary>
        /// Set by SendEmailResult from the company configuration before the run proceeds.
        /// </summary>
        CLS_CompaniaInfo CompanyInfo;
        /// <summary>
        /// Names of the two notification templates that the GetOrCreate methods below look up or
        /// create.
        /// </summary>
        public const string PlantillaArticulo69B = "Notificacion De Estatus Articulo69B";
        public const string PlantillaArticulo69BIncidencias = "Notificacion de Incidencias De Estatus Articulo69B";

        public string GetBodyArticulo69B()
        {
            StringBuilder strBuilder = new StringBuilder();
            strBuilder.AppendLine("<p align='center'><strong>Listado de RFC bajo el Articulo 69B</strong></p>");
            strBuilder.AppendLine("<p><strong>Total de RFC: @TOTAL </strong></p>");
            strBuilder.AppendLine("<p>@TABLA</p>");
            return strBuilder.ToString();
        }

        /// <summary>
        /// Builds the same table as GetPlantillaArticulo69B but without the heading or total. A
        /// null or empty table produces a single paragraph saying nothing was found.
        /// </summary>
        public string GetBodyPlantillaArticulo69(DataTable dt)
        {
            try
            {
                StringBuilder strBuilder = new StringBuilder();
                if (dt != null && dt.Rows.Count > 0)
                {
                    strBuilder.AppendLine("<center><table width='1582' border='1' style='font-size:13px'>");
                    strBuilder.AppendLine("  <tr bgcolor='#33CCFF'>");
                    strBuilder.AppendLine("    <td width='70' height='23'><b>ID</b></td>");
                    strBuilder.AppendLine("    <td width='145'><b>RFC</b></td>");
                    strBuilder.AppendLine("    <td width='187'><b>Razon Social</b></td>");
                    strBuilder.AppendLine("    <td width='153'><b>Tipo</b></td>");
                    strBuilder.AppendLine("    <td width='46'><b>Estado</b></td>");
                    strBuilder.AppendLine("    <td width='192'><b>InfoSATPresunto</b></td>");
                    strBuilder.AppendLine("    <td width='192'><b><p>InfoDOFPresunto</b></p></td>");
                    strBuilder.AppendLine("    <td width='192'><b>InfoDesvirtuaron</b></td>");
                    strBuilder.AppendLine("    <td width='190'><b>InfoDefinitivo</b></td>");
                    strBuilder.AppendLine("    <td width='151'><b>EstatusInvestigacion</b></td>");
                    strBuilder.AppendLine("  </tr>");
                    foreach (DataRow item in dt.Rows)
                    {
                        strBuilder.AppendLine("  <tr>");
                        strBuilder.AppendLine(string.Format("    <td width='70' height='23'>{0}</td>", item["ID"].ToString()));
                        strBuilder.AppendLine(string.Format("    <td width='145'>{0}</td>", item["RFC"].ToString()));
                        strBuilder.AppendLine(string.Format("    <td width='187'>{0}</td>", item["RazonSocial"].ToString()));
                        strBuilder.AppendLine(string.Format("    <td width='153'>{0}</td>", item["Tipo"].ToString()));
                        // As in GetPlantillaArticulo69B, only the exact text "True" shows the
                        // check mark; DBNull shows X.
                        strBuilder.AppendLine(string.Format("    <td width='46'>{0}</td>", item["IsArticulo69"].ToString() == "True" ? "&#10003;" : "X"));
                        strBuilder.AppendLine(string.Format("    <td width='192'>{0}</td>", item["InfoSATPresunto"].ToString()));
                        strBuilder.AppendLine(string.Format("    <td width='192'><p>{0}</p></td>", item["InfoDOFPresunto"].ToString()));
                        strBuilder.AppendLine(string.Format("    <td width='192'>{0}</td>", item["InfoDesvirtuaron"].ToString()));
                        strBuilder.AppendLine(string.Format("    <td width='190'>{0}</td>", item["InfoDefinitivo"].ToString()));
                        strBuilder.AppendLine(string.Format("    <td width='151'>{0}</td>", item["EstatusInvestigacion"].ToString()));
                        strBuilder.AppendLine("  </tr>");
                    }
                    strBuilder.AppendLine("</table>");
                    strBuilder.AppendLine("</center>");
                }
                else {
                    strBuilder.AppendLine("<p>No se encontraron clientes/proveedores con incidencias.</p>");
                }
                return strBuilder.ToString();
            }
            catch (Exception ex)
            {
                // The error prefix differs from the method name, so search for GetTableArticulo69
                // when tracing this message.
                throw new Exception(String.Format("GetTableArticulo69: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Returns 0 without saving when no company is configured. Otherwise it creates the
        /// template if missing, or overwrites only the body of an existing one, keeping its subject
        /// and sender. It returns whatever Save returns.
        /// </summary>
        public Int32 GetOrCreateTemplateArticulo69B()
        {
            try
            {
                //Obtenemos Configuración de la compañia
                CLS_CompaniaBAL objCompany = new CLS_CompaniaBAL();
                CLS_CompaniaInfo objCompanyInfo = objCompany.GetCompaniaInfo();
                if (objCompanyInfo == null)
                    return 0;

                //Obtenemos configuración de Compras o Ventas
                CLS_ClientConfiguration objConfig = new CLS_ClientConfiguration();
                // The configuration is used only for a new template's sender; a null configuration
                // makes that step throw, and the error is wrapped below.
                CLS_EstuderConfigurationInfo snConfig = objConfig.GetConfig();

                CLS_EmailTemplate objTemplate = new CLS_EmailTemplate();
                CLS_EmailTemplateInfo templateInfo = objTemplate.GetEmailTemplate(PlantillaArticulo69B);

                if (templateInfo == null)
                {
                    templateInfo = new CLS_EmailTemplateInfo();
                    templateInfo.Name = PlantillaArticulo69B;
                    templateInfo.DisplayName = "Artículo 69B";
                    templateInfo.Body = GetBodyArticulo69B();
                    templateInfo.EmailSender = "notificaciones@correo.example";
                    // The fixed default sender stays only when SmtpLogin is empty or equal to it;
                    // otherwise the SMTP login becomes the sender.
                    if (!string.IsNullOrEmpty(snConfig.SmtpLogin) && snConfig.SmtpLogin != "notificaciones@correo.example") templateInfo.EmailSender = snConfig.SmtpLogin;
                    templateInfo.Subject = "Reporte de Estados de RFCs bajo el Articulo 69B";
                }
                else {
                    // Refreshing the body on every call keeps the stored template in step with
                    // GetBodyArticulo69B.
                    templateInfo.Body = GetBodyArticulo69B();
                }
 
                return objTemplate.Save(templateInfo);
            }
            catch (Exception ex)
            {
                // Both template methods share this error prefix.
                throw new Exception(String.Format("CreateERPTemplates: {0}", ex.Message));
            }
        }

        /// <summary>
        /// Same create-or-refresh flow as GetOrCreateTemplateArticulo69B, using the same body but a
        /// different template name and subject.
        /// </summary>
        public Int32 GetOrCreateTemplateArticulo69BIncidencias()
        {
            try
            {
                //Obtenemos Configuración de la compañia
                CLS_CompaniaBAL objCompany = new CLS_CompaniaBAL();
                CLS_CompaniaInfo objCompanyInfo = objCompany.GetCompaniaInfo();
                if (objCompanyInfo == null)
                    return 0;

                //Obtenemos configuración de Compras o Ventas
                CLS_ClientConfiguration objConfig = new CLS_ClientConfiguration();
                CLS_EstuderConfigurationInfo snConfig = objConfig.GetConfig();

                CLS_EmailTemplate objTemplate = new CLS_EmailTemplate();
                CLS_EmailTemplateInfo templateInfo = objTemplate.GetEmailTemplate(PlantillaArticulo69BIncidencias);

                if (templateInfo == null)
                {
                    templateInfo = new CLS_EmailTemplateInfo();
                    templateInfo.Name = PlantillaArticulo69BIncidencias;
                    templateInfo.DisplayName = "Artículo 69B";
                    templateInfo.Body = GetBodyArticulo69B();
                    templateInfo.EmailSender = "notificaciones@correo.example";
                    // Same sender rule: the SMTP login replaces the default sender whenever it is
                    // set and differs from it.
                    if (!string.IsNullOrEmpty(snConfig.SmtpLogin) && snConfig.SmtpLogin != "notificaciones@correo.example") templateInfo.EmailSender = snConfig.SmtpLogin;
                    templateInfo.Subject = "Reporte de Incidencias de Estados de RFCs bajo el Articulo 69B";
                }
                else
                {
                    // An existing template keeps its subject and sender; only the body is
                    // replaced.
                    templateInfo.Body = GetBodyArticulo69B();
                }

                return objTemplate.Save(templateInfo);
            }
            catch (Exception ex)
            {
                throw new Exception(String.Format("CreateERPTemplates: {0}", ex.Message));
            }
        }

    }
}
