/*
 * Business layer for the Articulo 69 RFC list. It wraps a data-access object for CRUD and list
 * queries, checks single RFCs against a remote web service, and builds HTML tables, mail templates
 * and the book structure. SendEmailResult drives the batch path. GetEmpresasAuditaNET reads a
 * company/branch XML file and opens each branch database through a license-service project lookup.
 * It fills DsConcentrado and DsFacturas with one table per company RFC, and ExportExcelDetails or
 * ExportarExcel turn those into an .xls attachment. Most methods share the data-access object in
 * _Articulo69DAO, and the supplier/client loaders replace it.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Articulo69;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Articulo69;
using SpreadsheetGear;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Articulo69
{
    /// <summary>
    /// Instances keep per-run results in their DataTable and DataSet fields, so one call leaves
    /// state for the next: SendEmailResult exports what GetEmpresasAuditaNET stored, and each
    /// ValidateRFCProveedor call replaces the tables the previous call left in dsVALIDATIONS.
    /// </summary>
    public class CLS_Articulo69BAL
    {
        #region "Variables & Constantes"

        /// <summary>
        /// GetBookStructure uses these as the book name and the template version; the version
        /// string is passed to the template exactly as written here.
        /// </summary>
        public const string BookName = "RFCArticulo69";
        public const string TemplateVersion = "4.2.1.8";
        /// <summary>
        /// The GetOrCreateTemplate methods look templates up by these exact names and create a new
        /// one when the lookup finds nothing, so a changed name makes them create a fresh template
        /// instead of updating the existing one.
        /// </summary>
        public const string PlantillaArticulo69 = "Notificacion De Estatus Articulo69";
        public const string PlantillaArticulo69Incidencias = "Notificacion de Incidencias De Estatus Articulo69";

        #region "Campos Locales"

        /// <summary>
        /// Shared data-access object. ConnectionString reads and writes through to it.
        /// GetSuppliers, GetSuppliersAndClient and GetSuppliersOrClient replace it with a new
        /// instance that carries the same connection string, so every later delegating call uses
        /// that replacement.
        /// </summary>
        private CLS_Articulo69DAL _Articulo69DAO = new CLS_Articulo69DAL();

        /// <summary>
        /// Filled by SendEmailResult from the company BAL's own connection; a null result stops the
        /// batch run before any export.
        /// </summary>
        private LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.DefaultBooks.CLS_CompaniaInfo CompanyInfo;

        /// <summary>
        /// Batch state: GetEmpresasAuditaNET rebuilds dtSucursales, dtConcentrado, DsConcentrado
        /// and DsFacturas on each call, and SendEmailResult then hands the two DataSets to the
        /// Excel exporters. dtFACTURAS is also reused by ValidateRFCProveedor and read by
        /// GuardarBitacoraVerificacion.
        /// </summary>
        private DataTable dtSucursales = new DataTable();
        private DataTable dtConcentrado = new DataTable();
        private DataSet DsConcentrado = new DataSet();
        private DataTable dtFACTURAS = new DataTable();
        private DataSet DsFacturas = new DataSet();
        /// <summary>
        /// VerifyMailTemplate creates the summary template under this name and SendEmailResult
        /// loads it; SendEmailResult throws when no template with this name exists.
        /// </summary>
        public struct EmailTemplateNames
        {
            public const string EnvioCorreoListaNegra = "EnvioCorreoArt69";
        }
        /// <summary>
        /// False until ValidateRFCProveedor first adds its two tables to dsVALIDATIONS; after that,
        /// each call removes the previous RFCExternos and Facturas tables before adding the new
        /// ones.
        /// </summary>
        private bool ValidarDatatable = false;
        private DataSet dsVALIDATIONS = new DataSet("ARTICULO69");
        /// <summary>
        /// Single-RFC result table; ValidateRFCProveedor rebuilds it on every call with the
        /// CreateDefaultResultTableStructureArticulo69 schema.
        /// </summary>
        private DataTable dtBOLETINADOSIndividual;
        /// <summary>
        /// GuardarBitacoraVerificacion counts RFCs from this table by Origen, so it must hold RFC
        /// and Origen columns when that method runs.
        /// </summary>
        private DataTable dtRFCsInternos;
        /// <summary>
        /// ValidateRFCProveedor resets both of these at the start of every call.
        /// </summary>
        private string Lista_RFCs = string.Empty;
        private string MensajeVerificacion = string.Empty;
        #endregion

        #region "Constructores"

        public CLS_Articulo69BAL()
        {
        }

        #endregion

        #endregion

        #region "CRUD"

        /// <summary>
        /// Reads and writes the current data-access object's connection string; the supplier
        /// loaders copy this value into their replacement object, so it survives those
        /// replacements.
        /// </summary>
        public string ConnectionString
        {
            get
            {
                return _Articulo69DAO.ConnectionString;
            }
            set
            {
                _Articulo69DAO.ConnectionString = value;
            }
        }

        /// <summary>
        /// Converts a row into an entity through the data-access object; any failure reaches the
        /// caller as a plain Exception carrying the original message text.
        /// </summary>
        public CLS_Articulo69Info GetEntityObject(DataRow row)
        {
            try
            {
                return _Articulo69DAO.GetEntityObject(row);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Returns 0 without a database call when Dr is null; otherwise returns whatever the
        /// data-access Insert reports.
        /// </summary>
        public int Insertar(DataRow Dr)
        {             
            if (Dr != null)
            {
                return _Articulo69DAO.Insert(Dr);
            }
            return 0;
        }

        public CLS_Articulo69Info GetEntityObject(int id)
        {
            try
            {
                return _Articulo69DAO.GetEntityObject(id);
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }
        }

        /// <summary>
        /// Chooses between update and insert by Id. A positive Id such as 15 is treated as an
        /// existing record and updated; 0 or a negative Id inserts a new one. A null argument
        /// returns 0 without any database call.
        /// </summary>
        public int Save(CLS_Articulo69Info Articulo69Info)
        {
            try
            {
                if (Articulo69Info != null)
                {
                    if (Articulo69Info.Id > 0)
                        return _Articulo69DAO.Update(Articulo69Info);
                    return _Articulo69DAO.Insert(Articulo69Info);
                }
            }
            catch (Exception ex)
            {
                throw new Exception(ex.Message);
            }

            return 0;
        }
        /// <summary>
        /// Copies each supplier's Id, RFC and RazonSocial into a new ARTICULO69-shaped table; every
        /// other column, such as IsArticulo69 or Origen, stays DBNull. A null or empty supplier
        /// list yields an empty table with the full schema rather than null.
        /// </summary>
        public DataTable GetSuppliers()
        {
            try
            {
                DataTable dt = CreateDefaultResultTableStructureArticulo69();
                DataRow drValidation;
                // The ConnectionString on the right is read from the old object before the
                // assignment completes, so the replacement keeps the same connection.
                _Articulo69DAO = new CLS_Articulo69DAL() { ConnectionString = ConnectionString };
                List<CoreFoundation.eBook.EntityObjects.DefaultBooks.CLS_SupplierInfo> lst = _Articulo69DAO.GetSuppliers();
                if (lst != null && lst.Count > 0)
                {
                    foreach (CoreFoundation.eBook.EntityObjects.DefaultBooks.CLS_SupplierInfo o in lst)
                    {
                        drValidation = dt.NewRow();
                        drValidation["ID"] = o.Id;
                        drValidation["RFC"] = o.RFC;
                        drValidation["RazonSocial"] = o.RazonSocial;
                        
                        
                        dt.Rows.Add(drValidation);
                    }
                }
                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception($"CLS_Articulo69BAL.GetSuppliers: {ex.Message}");
            }
        }

        /// <summary>
        /// Validates every row of the table in place, with one remote call per row; a null table
        /// does nothing.
        /// </summary>
        public void ValidateArticulo69B(DataTable DtProveedores)
        {
            if (DtProveedores != null)
            {
                foreach (DataRow drow in DtProveedores.Rows)
                {
                    ValidateArticulo69B(drow);
                }
            }
        }

        /// <summary>
        /// Writes true or false into the row's IsArticulo69B column from the remote answer for the
        /// row's RFC, so the table must already have RFC and IsArticulo69B columns. A null response
        /// counts as false.
        /// </summary>
        public void ValidateArticulo69B(DataRow row)
        {
            if (row != null)
            {
                mx.com.dalvatix.www.Articulo69Bresponse response;
                mx.com.dalvatix.www.DalvatixService serv = new mx.com.dalvatix.www.DalvatixService();
                
                // Each call creates a new service proxy and waits for the answer. An exception
                // from the service propagates and stops the table loop at that row, while earlier
                // rows keep the values already written.
                response = serv.ValidateArticulo69BEx(row["RFC"].ToString());
                if (response != null && response.IsArticulo69)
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
        /// This and the methods below forward straight to the data-access object without added
        /// checks or wrapping, so their exceptions reach the caller unchanged.
        /// </summary>
        public DataTable GetRelatedInvoices()
        {
            return _Articulo69DAO.GetRelatedInvoices();
        }

        public DataTable GetRelatedInvoicesByRFC(string RFC)
        {
            return _Articulo69DAO.GetRelatedInvoicesByRFC(RFC);
        }

        public DataTable GetRelatedInvoicesCallBack(int CurrentArticle, int Origin)
        {
            return _Articulo69DAO.GetRelatedInvoicesCallBack(CurrentArticle, Origin);
        }

        public DataTable GetListaRFC()
        {
            return _Articulo69DAO.GetListaRFC();
        }

        public DataTable GetLista_RFC()
        {
            return _Articulo69DAO.GetLista_RFC();
        }

        public DataTable GetListaRFC2(Boolean JustNew = false)
        {
            return _Articulo69DAO.GetListaRFC2(JustNew);
        }

        public DataTable GetListaRFC(string FHAINI, string FHAFIN, string Campo, string Origen)
        {
            return _Articulo69DAO.GetListaRFC(FHAINI, FHAFIN, Campo, Origen);
        }

        public DataTable GetListaRFC(string ListaRFCs)
        {
            return _Articulo69DAO.GetListaRFC(ListaRFCs);
        }

        public DataTable GetListaRFCById(string ListaRFCs)
        {
            return _Articulo69DAO.GetListaRFCById(ListaRFCs);
        }

        /// <summary>
        /// ValidateRFCProveedor stores the integer returned here as the ID of a flagged RFC.
        /// </summary>
        public int ValidarRFC(string RFC, string Tipo)
        {
            return _Articulo69DAO.ValidarRFC(RFC, Tipo);
        }

        public int ValidarRFC(string RFC, string Tipo, DateTime FechaInicial)
        {
            return _Articulo69DAO.ValidarRFC(RFC, Tipo, FechaInicial);
        }

        public int Update(DataRow nRow)
        {
            return _Articulo69DAO.Update(nRow);
        }

        public int CambiarEstatusInvestigacion(string ListaID, string Estatus)
        {
            return _Articulo69DAO.CambiarEstatusInvestigacion(ListaID, Estatus);
        }

        /// <summary>
        /// ValidateRFCProveedor reads EstatusInvestigacion from the first row this returns.
        /// </summary>
        public DataTable ValidarEstatusRFC(string RFC)
        {
            return _Articulo69DAO.ValidarEstatusRFC(RFC);
        }

        public DataTable ValidarEstatusRFC(string RFC, int Origen)
        {
            return _Articulo69DAO.ValidarEstatusRFC(RFC, Origen);
        }

        /// <summary>
        /// Builds a complete HTML report: a title, the row count and one table row per DataRow. The
        /// table needs the columns ID, RFC, RazonSocial, Tipo, IsArticulo69, Message, Persona,
        /// FechaInicial, FechaPublicacion and EstatusInvestigacion. With zero rows it still emits
        /// the header row and a total of 0. Unlike GetBodyPlantillaArticulo69, it adds the title
        /// and count itself.
        /// </summary>
        public string GetPlantillaArticulo69(DataTable dt)
        {
            StringBuilder sbPlantilla = new StringBuilder();
            sbPlantilla.AppendLine(@"<p align='center'><strong>Listado de RFC bajo el Articulo 69</strong></p>");
            sbPlantilla.AppendLine($@"<p>  <strong>Total de RFC: {dt.Rows.Count}</strong></p>");
            sbPlantilla.AppendLine(@"<center><table width='1582' border='1' style='font-size:13px'>");
            sbPlantilla.AppendLine(@"  <tr bgcolor='#33CCFF'>");
            sbPlantilla.AppendLine(@"    <td width='70' height='23'><b>ID</b></td>");
            sbPlantilla.AppendLine(@"    <td width='145'><b>RFC</b></td>");
            sbPlantilla.AppendLine(@"    <td width='187'><b>Razon Social</b></td>");
            sbPlantilla.AppendLine(@"    <td width='153'><b>Tipo</b></td>");
            sbPlantilla.AppendLine(@"    <td width='46'><b>Estado</b></td>");
            sbPlantilla.AppendLine(@"    <td width='192'><b>Mensaje</b></td>");
            sbPlantilla.AppendLine(@"    <td width='192'><b><p>Persona</b></p></td>");
            sbPlantilla.AppendLine(@"    <td width='192'><b>Fecha Inicial</b></td>");
            sbPlantilla.AppendLine(@"    <td width='190'><b>Fecha Publicación</b></td>");
            sbPlantilla.AppendLine(@"    <td width='151'><b>EstatusInvestigacion</b></td>");
            sbPlantilla.AppendLine(@"  </tr>");
            foreach (DataRow row in dt.Rows)
            {
                sbPlantilla.AppendLine(@"  <tr>");
                sbPlantilla.AppendLine($@"    <td width='70' height='23'>{row["ID"].ToString()}</td>");
                sbPlantilla.AppendLine($@"    <td width='145'>{row["RFC"].ToString()}</td>");
                sbPlantilla.AppendLine($@"    <td width='187'>{row["RazonSocial"].ToString()}</td>");
                sbPlantilla.AppendLine($@"    <td width='153'>{row["Tipo"].ToString()}</td>");
                // A boolean true prints as "True" and shows the check-mark entity; false and
                // DBNull both show X.
                sbPlantilla.AppendLine($@"    <td width='46'>{(row["IsArticulo69"].ToString() == "True" ? "&#10003;" : "X")}</td>");
                sbPlantilla.AppendLine($@"    <td width='192'>{row["Message"].ToString()}</td>");
                sbPlantilla.AppendLine($@"    <td width='192'>{row["Persona"].ToString()}</td>");
                // In the ARTICULO69 schema the date columns hold strings, so they are parsed with
                // Convert.ToDateTime under the current culture and reprinted as yyyy-MM-dd. A
                // value in the yyyy-MM-dd H:mm:ss form written by ValidateRFCProveedor loses its
                // time part, and DBNull or an empty string gives an empty cell.
                sbPlantilla.AppendLine($@"    <td width='192'>{(string.IsNullOrEmpty(row["FechaInicial"].ToString()) ? "" : Convert.ToDateTime(row["FechaInicial"]).ToString("yyyy-MM-dd"))}</td>");
                sbPlantilla.AppendLine($@"    <td width='190'>{(string.IsNullOrEmpty(row["FechaPublicacion"].ToString()) ? "" : Convert.ToDateTime(row["FechaPublicacion"]).ToString("yyyy-MM-dd"))}</td>");
                sbPlantilla.AppendLine($@"    <td width='151'>{row["EstatusInvestigacion"].ToString()}</td>");
                sbPlantilla.AppendLine(@"  </tr>");
            }
            sbPlantilla.AppendLine(@"</table>");
            sbPlantilla.AppendLine(@"</center>");

            return sbPlantilla.ToString();
        }

        /// <summary>
        /// Metodo para querys las bases de datos de las empresas configuradas en AuditaNET y guardarlas en un concentrado
        /// </summary>
        /// <returns>dtConcentrado</returns>

        private DataTable GetEmpresasAuditaNET()
        {
            // Besides returning the flat concentrate, this method refills DsConcentrado and
            // DsFacturas, each with one table per company RFC, which SendEmailResult passes to the
            // exporters.
            DataSet dsDatosEmpresas;
            DataTable dtInfo = new DataTable();
            string ConexionEmpresa = string.Empty, RutaXml = string.Empty;
            
            // Resets the branch table and the three output containers so a second call does not
            // mix in rows from the previous run.
            dtInfo = CreateTableConcentrado();
            CreateTableSucursales();
            dtConcentrado = new DataTable();
            DsConcentrado = new DataSet();
            DsFacturas = new DataSet();

            try
            {
                #region Capturamos las Rutas donde se encuentran los accesos de los PG_CAPTURA
                // The file is read by relative name, so it resolves against the process's current
                // directory; a missing or malformed file makes ReadXml throw, and the outer catch
                // wraps that error.
                RutaXml = "EmpresasAuditaNETConfig.xml";

                dsDatosEmpresas = new DataSet();
                dsDatosEmpresas.ReadXml(RutaXml);

                #endregion

                // Expects an Empresa table and optionally a Sucursal table, linked by Empresa_Id;
                // the (int) casts below throw unless that column holds integers.
                if (dsDatosEmpresas != null && dsDatosEmpresas.Tables.Count > 0)
                {
                    if (dsDatosEmpresas.Tables.Contains("Empresa"))
                    {
                        //Lista de las Rutas de los accesos de las tablas
                        int contador = 1;
                        DataRow drNewRow;

                        // Turns each company into one dtSucursales row per matching branch.
                        // contador tracks whether the row created before the inner loop has been
                        // used: the first match fills it and later matches get new rows. Example:
                        // branches with Empresa_Id 1, 1, 2 and idEmpresa 1 add two rows. A company
                        // with no matching branch, or a file without a Sucursal table, adds none.
                        foreach (DataRow row in dsDatosEmpresas.Tables["Empresa"].Rows)
                        {
                            drNewRow = dtSucursales.NewRow();

                            if (dsDatosEmpresas.Tables["Empresa"].Columns.Contains("Descripcion"))
                            {
                                drNewRow["Empresa"] = row["Descripcion"];

                            }

                            if (dsDatosEmpresas.Tables.Contains("Sucursal") && dsDatosEmpresas.Tables["Sucursal"].Rows.Count > 0)
                            {

                                int idEmpresa = (int)row["Empresa_Id"];


                                foreach (DataRow rowSucursal in dsDatosEmpresas.Tables["Sucursal"].Rows)
                                {
                                    // After one branch has been added, a fresh row is needed,
                                    // because DataRowCollection.Add rejects a row that already
                                    // belongs to the table.
                                    if (contador > 1)
                                    {
                                        drNewRow = dtSucursales.NewRow();
                                        drNewRow["Empresa"] = row["Descripcion"];
                                    }

                                    if ((int)rowSucursal["Empresa_Id"] == idEmpresa)
                                    {
                                        if (dsDatosEmpresas.Tables["Sucursal"].Columns.Contains("Descripcion"))
                                        {
                                            drNewRow["Sucursal"] = rowSucursal["Descripcion"];


                                        }
                                        if (dsDatosEmpresas.Tables["Sucursal"].Columns.Contains("Proyecto"))
                                        {
                                            drNewRow["IdProyect"] = rowSucursal["Proyecto"];


                                        }
                                        if (dsDatosEmpresas.Tables["Sucursal"].Columns.Contains("Division"))
                                        {
                                            drNewRow["Division"] = rowSucursal["Division"];


                                        }
                                        dtSucursales.Rows.Add(drNewRow);
                                        contador++;

                                    }

                                }
                                // Resets the counter so the next company's first match again uses
                                // the row created for that company.
                                contador = 1;


                            }
                        }
                    }

                    string conexionChk_Net;

                    ConexionEmpresa = string.Empty;
                    if (dtSucursales != null && dtSucursales.Rows.Count > 0)
                    {
                        // For each branch, the license-service proxy maps IdProyect to a project
                        // whose server, database, user and password form the connection string.
                        // This part lies outside the inner try, so a failure here aborts the whole
                        // method through the outer catch; a DBNull IdProyect, for example, fails
                        // the cast.
                        foreach (DataRow rowEmpresa in dtSucursales.Rows)
                        {
                            ConexionEmpresa = string.Empty;
                            CoreFoundation.Chk_Net.BusinessLayer.CLS_LicenseServiceProxy Chk_Net = new CoreFoundation.Chk_Net.BusinessLayer.CLS_LicenseServiceProxy();

                            Chk_Net.LicenseServiceActive();

                            CLS_ProjectInfo getProyect = new CLS_ProjectInfo();

                            int idProyecto = (int)rowEmpresa["IdProyect"];

                            getProyect = Chk_Net.GetProject(idProyecto);


                            // With server S and database D the result reads "Server = S; Database
                            // = D; User Id = ...; Password = ...;", and the values are
                            // concatenated exactly as the project returns them.
                            conexionChk_Net = "Server = " + getProyect.EbookServer + "; Database = " +
                                                       getProyect.EbookDatabase + "; User Id = " +
                                                       getProyect.EbookUser + "; Password = " +
                                                       getProyect.EbookPassword + ";";

                            ConexionEmpresa = conexionChk_Net;

                            // Work for one branch. Any exception is caught and ignored, so an
                            // unreachable branch database leaves its rows out of the report and
                            // the loop continues with the next branch.
                            try
                            {
                                CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL oCompnaiaBAL = new CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL()
                                { ConnectionString = ConexionEmpresa };

                                CoreFoundation.eBook.EntityObjects.DefaultBooks.CLS_CompaniaInfo InfoCompania = oCompnaiaBAL.GetCompaniaInfo();

                                // Loads the branch's list rows through GetListaRFCSucursales,
                                // which hands the branch connection string explicitly to the
                                // data-access method.
                                dtInfo = GetListaRFCSucursales(ConexionEmpresa, rowEmpresa["Empresa"].ToString(), rowEmpresa["Division"].ToString());

                                // Naming the table after the company RFC lets DataSet.Merge treat
                                // it as that company's table. Two branches of the same company
                                // append into one table, which later becomes one worksheet named
                                // after the RFC.
                                dtInfo.TableName = InfoCompania.Rfc;

                                DsConcentrado.Merge(dtInfo);


                                // dtConcentrado collects every branch's rows in one flat table; it
                                // starts with no columns and takes its schema from the first
                                // merge.
                                dtConcentrado.Merge(dtInfo);

                                CLS_Articulo69DAL Articulo69 = new CLS_Articulo69DAL()
                                { ConnectionString = ConexionEmpresa };

                                // Invoices come from a DAL bound to the branch connection, with
                                // both arguments 0. They are stored under the same RFC name so
                                // ExportExcelDetails can pair each company table with its invoice
                                // table by name.
                                dtFACTURAS = Articulo69.GetRelatedInvoicesCallBack(0, 0);

                                dtFACTURAS.TableName = InfoCompania.Rfc;

                                DsFacturas.Merge(dtFACTURAS);



                                // A branch that returned no rows still appears in the concentrate
                                // as a placeholder row that carries only Empresa and Division.
                                if (dtInfo == null || dtInfo.Rows.Count == 0) InsertarRegistroVacio(rowEmpresa["Empresa"].ToString(), rowEmpresa["Division"].ToString());
                            }
                            catch (Exception e)
                            {

                            }
                        }
                    }


                }

            }
            catch (Exception ex)
            {
                throw new Exception($"GetEmpresasAuditaNET: {ex.Message}");
            }


            return dtConcentrado;
        }
        /// <summary>
        /// Schema for branch rows; IdProyect is Int32 so that the later (int) cast succeeds on
        /// filled rows.
        /// </summary>
        private void CreateTableSucursales()
        {
            dtSucursales = new DataTable("Sucursales");
            dtSucursales.Columns.Add("Empresa", System.Type.GetType("System.String"));
            dtSucursales.Columns.Add("Sucursal", System.Type.GetType("System.String"));
            dtSucursales.Columns.Add("IdProyect", System.Type.GetType("System.Int32"));
            dtSucursales.Columns.Add("Division", System.Type.GetType("System.String"));
        }
        /// <summary>
        /// Defines the ten concentrate columns; FechaCambio is the only DateTime column and ID the
        /// only integer one.
        /// </summary>
        private DataTable CreateTableConcentrado()
        {
            DataTable dtInfo = new DataTable();
            dtInfo = new DataTable("Concentrado");
            dtInfo.Columns.Add("ID", System.Type.GetType("System.Int32"));
            dtInfo.Columns.Add("RFC", System.Type.GetType("System.String"));
            dtInfo.Columns.Add("RazonSocial", System.Type.GetType("System.String"));
            dtInfo.Columns.Add("Tipo", System.Type.GetType("System.String"));
            dtInfo.Columns.Add("Origen", System.Type.GetType("System.String"));
            dtInfo.Columns.Add("Empresa", System.Type.GetType("System.String"));
            dtInfo.Columns.Add("EstatusInvestigacion", System.Type.GetType("System.String"));
            dtInfo.Columns.Add("Usuario", System.Type.GetType("System.String"));
            dtInfo.Columns.Add("FechaCambio", System.Type.GetType("System.DateTime"));
            dtInfo.Columns.Add("Division", System.Type.GetType("System.String"));

            return dtInfo;
        }
        /// <summary>
        /// Adds a row with empty strings except Empresa and Division, leaving ID and FechaCambio
        /// DBNull. dtConcentrado must already have these columns, which it gets only from a prior
        /// merge.
        /// </summary>
        private void InsertarRegistroVacio(string empresa, string division)
        {
            DataRow drNewRow = dtConcentrado.NewRow();
            drNewRow["RFC"] = "";
            drNewRow["RazonSocial"] = "";
            drNewRow["Tipo"] = "";
            drNewRow["Origen"] = "";
            drNewRow["Empresa"] = empresa;
            drNewRow["EstatusInvestigacion"] = "";
            drNewRow["Usuario"] = "";
            drNewRow["Division"] = division;
            dtConcentrado.Rows.Add(drNewRow);
        }
        /// <summary>
        /// Runs the batch report end to end: checks the company and mail configuration, gathers all
        /// branches, exports an .xls file under Temp, resolves recipients, then optionally sends
        /// and deletes. The flags are strings: WithDetails "0" picks the detailed export, SendMail
        /// "1" sends and DeleteFile "1" deletes; any other value takes the other branch. An empty
        /// concentrate returns silently before any file or mail work.
        /// </summary>
        public void SendEmailResult(string WithDetails, string SendMail, string DeleteFile)
        {
            try
            {

                // Uses the company BAL's default connection rather than ConnectionString, and
                // keeps the result in the CompanyInfo field.
                CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL oCompnaiaBAL = new CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL();

                CompanyInfo = oCompnaiaBAL.GetCompaniaInfo();

                if (CompanyInfo == null)
                    throw new Exception("No se ha configurado los datos de la compañia.");

                CoreFoundation.Estuder.BusinessLayer.CLS_ClientConfiguration clsEstuderConfig = new CoreFoundation.Estuder.BusinessLayer.CLS_ClientConfiguration();

                CoreFoundation.Estuder.EntityObjects.CLS_EstuderConfigurationInfo EstuderConfigInfo = clsEstuderConfig.GetConfig();

                //Mandamos mensaje si no se ha configurado la compañia en ESTUDER
                if (EstuderConfigInfo == null)
                    throw new Exception("No se encontró la configuración general de MINETRA (F5).");

                //Mandamos mensaje si no se ha configurado correo desde el cual se enviaran correos
                if (string.IsNullOrWhiteSpace(EstuderConfigInfo.SmtpLogin) || !LORVAVEX.PROCNASA.BusinessLayer.CLS_Email.IsValidEmailAddress(EstuderConfigInfo.SmtpLogin))
                    throw new Exception("No se ha configurado el correo de salida (F5).");

                // Besides returning the flat table checked just below, this call fills
                // DsConcentrado and DsFacturas, which the exporters read.
                DataTable dtDatos = GetEmpresasAuditaNET();

                if (dtDatos == null || dtDatos.Rows.Count <= 0)
                    return;




                CoreFoundation.eBook.BusinessLayer.InternalBooks.CLS_EmailTemplate oEmailTemplateBAL = new CoreFoundation.eBook.BusinessLayer.InternalBooks.CLS_EmailTemplate();

                // Loads the template that VerifyMailTemplate creates; its Subject and Body become
                // the mail's subject and body, so a missing template stops the run before any file
                // is written.
                CLS_EmailTemplateInfo oEmailTemplateInfo = oEmailTemplateBAL.GetEmailTemplate(EmailTemplateNames.EnvioCorreoListaNegra);

                if (oEmailTemplateInfo == null)
                    throw new Exception(string.Format("No se encontró la plantilla de correo: {0}", EmailTemplateNames.EnvioCorreoListaNegra));


                DataSet dsXls = new DataSet();
                dsXls.Tables.Add(dtDatos);



                // Files go to a Temp folder under the current directory, which is created on first
                // use.
                string strDirectory = Path.Combine(Environment.CurrentDirectory, "Temp");
                if (!Directory.Exists(strDirectory))
                    Directory.CreateDirectory(strDirectory);

                // The name has the form LN69_{D|C}_{timestamp}: D when WithDetails is "0", C
                // otherwise, with a 17-digit yyyyMMddHHmmssfff stamp. Two runs collide only when
                // they start in the same millisecond.
                string sFileName = String.Format("LN69_{0}_{1}.xls", WithDetails == "0" ? "D" : "C", DateTime.Now.ToString("yyyyMMddHHmmssfff"));
                string sFilePath = Path.Combine(strDirectory, sFileName);





                try
                {
                    List<string> lstAttachments = new List<string>();

                    if (WithDetails == "0")
                    {
                        // The exporters receive the directory and the name without extension and
                        // append .xls themselves. The path is attached only when the export
                        // reports success, so a failed export still sends the mail, without an
                        // attachment.
                        if (ExportExcelDetails(DsConcentrado, DsFacturas, strDirectory, Path.GetFileNameWithoutExtension(sFileName))) lstAttachments.Add(sFilePath);

                    }
                    else
                    {
                        // The summary branch writes DsConcentrado alone, one sheet per company
                        // table, without invoices.
                        if (ExportarExcel(DsConcentrado, strDirectory, Path.GetFileNameWithoutExtension(sFileName))) lstAttachments.Add(sFilePath);


                    }


                    #region Validamos Correos


                    // Recipients come from a text file in the current directory when it exists and
                    // is not empty: one address per line, with blank or invalid lines skipped and
                    // each kept address trimmed. If no line is valid, the sending account itself
                    // receives the mail.
                    string sFile = "Correos_ANEK.txt";
                    string UsersFile = string.Empty;
                    List<string> lstCorreos = new List<string>();



                    //CORREOS DE DESTINO
                    if (File.Exists(sFile) && !string.IsNullOrEmpty(File.ReadAllText(sFile)))
                    {
                        UsersFile = File.ReadAllText(sFile);
                        // Lines split only on the running platform's newline sequence; a file with
                        // other line endings reads as one entry, fails validation and leads to the
                        // fallback below.
                        string[] EmailsArray = UsersFile.Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);

                        foreach (var email in EmailsArray)
                        {
                            if (!string.IsNullOrWhiteSpace(email) && LORVAVEX.PROCNASA.BusinessLayer.CLS_Email.IsValidEmailAddress(email))
                            {
                                lstCorreos.Add(email.Trim());
                            }
                        }
                        if (lstCorreos.Count == 0) lstCorreos.Add(EstuderConfigInfo.SmtpLogin.ToString());



                    }
                    else
                    {
                        // Without the file, AdministratorEmail is split on semicolons and each
                        // valid entry is added; an empty AdministratorEmail sends to the sending
                        // account instead.
                        if (!string.IsNullOrEmpty(EstuderConfigInfo.AdministratorEmail.ToString()))
                        {
                            string[] emailsArray = EstuderConfigInfo.AdministratorEmail.ToString().Split(new[] { ";" }, StringSplitOptions.RemoveEmptyEntries);

                            foreach (string email in emailsArray)
                            {
                                if (!string.IsNullOrWhiteSpace(email) && LORVAVEX.PROCNASA.BusinessLayer.CLS_Email.IsValidEmailAddress(email))
                                {
                                    lstCorreos.Add(email.Trim());
                                }
                            }
                        }
                        else
                            lstCorreos.Add(EstuderConfigInfo.SmtpLogin.ToString());


                    }


                    #endregion



                    // Sends only when SendMail is "1"; otherwise the export and recipient lookup
                    // still run and the file can still be deleted. SmtpLogin serves as both the
                    // login and the sender address.
                    if (SendMail == "1") LORVAVEX.PROCNASA.BusinessLayer.CLS_Email.SendEmailMessage(EstuderConfigInfo.SmtpServer,
                                                   EstuderConfigInfo.SmtpPort,
                                                   EstuderConfigInfo.SmtpLogin,
                                                   EstuderConfigInfo.SmtpPass,
                                                   EstuderConfigInfo.SmtpLogin,
                                                   oEmailTemplateInfo.Subject,
                                                   lstCorreos,
                                                   oEmailTemplateInfo.Subject,
                                                   oEmailTemplateInfo.Body,
                                                   false, true, lstAttachments,
                                                   EstuderConfigInfo.SmtpSSL);


                }
                finally
                {
                    // Cleanup runs even when the export or the send throws. Deletion needs
                    // DeleteFile "1", and any deletion error is ignored so it cannot replace an
                    // exception that is already propagating.
                    try
                    {
                        if (File.Exists(sFilePath) && DeleteFile == "1") File.Delete(sFilePath);
                    }
                    catch
                    {
                    }
                }



            }
            catch (Exception ex)
            {
                // An error from any step reaches the caller as one Exception whose message is
                // prefixed with SendEmailResult.
                throw new Exception($"SendEmailResult: {ex.Message}");
            }
        }
        /// <summary>
        /// Creates the summary template only when none exists under
        /// EmailTemplateNames.EnvioCorreoListaNegra and leaves an existing one untouched, so edits
        /// to it are kept. It must run before SendEmailResult, which throws when the template is
        /// missing.
        /// </summary>
        public void VerifyMailTemplate()
        {
            try
            {
                CoreFoundation.eBook.BusinessLayer.InternalBooks.CLS_EmailTemplate oEmailTemplateBAL = new CoreFoundation.eBook.BusinessLayer.InternalBooks.CLS_EmailTemplate();
                CLS_EmailTemplateInfo oEmailTemplate = oEmailTemplateBAL.GetEmailTemplate(EmailTemplateNames.EnvioCorreoListaNegra);

                if (oEmailTemplate == null)
                {
                    oEmailTemplate = new CLS_EmailTemplateInfo();

                    oEmailTemplate.Name = EmailTemplateNames.EnvioCorreoListaNegra;
                    oEmailTemplate.EmailSender = "notificaciones@emisor.example";
                    oEmailTemplate.DisplayName = "DALVATIX";
                    oEmailTemplate.Subject = "Resumen Consolidado Lista Negra";
                    oEmailTemplate.Body = "<P><FONT face=Arial>El proceso autómatico para la verificación del Art. 69 se ha ejecutado. El resultado lo puede ver en el archivo adjunto.</FONT></P>";

                    oEmailTemplateBAL.Save(oEmailTemplate);

                }
            }
            catch (Exception ex)
            {
                throw new Exception($"VerifyMailTemplate: {ex.Message}");
            }
        }

        /// <summary>
        /// Checks one RFC against the remote service and leaves the result in dsVALIDATIONS as two
        /// tables: RFCExternos, with at most one row, and Facturas. A flagged RFC yields a row that
        /// combines the service data with the stored ID, investigation status and origin. An RFC
        /// that is not flagged has its stored record deleted, and RFCExternos stays empty.
        /// </summary>
        public void ValidateRFCProveedor(string RFCProveedor)
        {
            string RFC = RFCProveedor;
            MensajeVerificacion = "OK";
            int ArticulosEncontrados = 0;
            DataTable dtRFCs = null;
            DataTable dtRFCProveedores = new DataTable();
            Lista_RFCs = string.Empty;
            DataRow drValidation;
            int ID;

            mx.com.dalvatix.www.DalvatixService serv = new mx.com.dalvatix.www.DalvatixService();
            mx.com.dalvatix.www.Articulo69response response = new mx.com.dalvatix.www.Articulo69response();

            try
            {
                // Removes invoice rows left by an earlier call; when this RFC is not flagged, the
                // emptied table is what goes into Facturas.
                if (dtFACTURAS != null)
                    dtFACTURAS.Clear();

                dtBOLETINADOSIndividual = CreateDefaultResultTableStructureArticulo69();
                if (dtBOLETINADOSIndividual != null)
                    dtBOLETINADOSIndividual.Clear();


                // The answer decides the branch: a null response or IsArticulo69 false counts as
                // not flagged.
                response = serv.ValidateArticulo69Ex(RFC);

                if (response != null && response.IsArticulo69)
                {
                    ArticulosEncontrados++;
                    // The ID lookup uses the RFC and type returned by the service, while
                    // ValidarOrigenRFC below uses the RFC as passed in.
                    ID = ValidarRFC(response.RFC, response.Tipo);

                    DataTable EdoRFC = ValidarEstatusRFC(response.RFC);

                    drValidation = dtBOLETINADOSIndividual.NewRow();
                    drValidation["ID"] = ID;
                    drValidation["RFC"] = response.RFC;
                    drValidation["RazonSocial"] = response.RazonSocial;
                    drValidation["Tipo"] = response.Tipo;
                    drValidation["Message"] = response.Message;
                    drValidation["Persona"] = response.Persona;

                    // Dates with a year of 2000 or earlier, including an unset DateTime of year 1,
                    // stay DBNull. Kept dates are stored as text in yyyy-MM-dd H:mm:ss form, which
                    // the HTML builders parse back.
                    if (response.FechaInicial.Year > 2000) drValidation["FechaInicial"] = response.FechaInicial.ToString("yyyy-MM-dd H:mm:ss");
                    if (response.FechaPublicacion.Year > 2000) drValidation["FechaPublicacion"] = response.FechaPublicacion.ToString("yyyy-MM-dd H:mm:ss");

                    drValidation["IsArticulo69"] = response.IsArticulo69;
                    // Takes the status from the first stored row only; no stored row gives an
                    // empty string.
                    drValidation["EstatusInvestigacion"] = EdoRFC != null && EdoRFC.Rows.Count > 0 ? EdoRFC.Rows[0]["EstatusInvestigacion"].ToString() : "";
                    drValidation["Origen"] = ValidarOrigenRFC(RFC);
                    dtBOLETINADOSIndividual.Rows.Add(drValidation);
                }
                else
                {


                    // An RFC the service does not flag has its stored record deleted, so the
                    // stored list keeps only RFCs the service still flags.
                    DeleteByRFC(RFC);
                }

                if (dtBOLETINADOSIndividual != null && dtBOLETINADOSIndividual.Rows.Count > 0)
                {
                    // Invoices are loaded through the shared DAO only when a flagged row exists,
                    // with both arguments 0 as in GetEmpresasAuditaNET.
                    dtFACTURAS = _Articulo69DAO.GetRelatedInvoicesCallBack(0, 0);
                }

                // On later calls the previous tables are removed first. The Facturas relation goes
                // before the tables because a DataSet refuses to remove a table that a relation
                // still uses, and adding a table whose name is already present throws
                // DuplicateNameException.
                if (ValidarDatatable == true)
                {
                    if (dsVALIDATIONS.Relations.Contains("Facturas"))
                        dsVALIDATIONS.Relations.Remove("Facturas");

                    if (dsVALIDATIONS.Tables.Contains("RFCExternos"))
                        dsVALIDATIONS.Tables.Remove("RFCExternos");

                    if (dsVALIDATIONS.Tables.Contains("Facturas"))
                        dsVALIDATIONS.Tables.Remove("Facturas");



                    // The result table is built under the name ARTICULO69, so it is renamed before
                    // joining dsVALIDATIONS, and the invoice table is renamed the same way.
                    dtBOLETINADOSIndividual.TableName = "RFCExternos";

                    dsVALIDATIONS.Tables.Add(dtBOLETINADOSIndividual);

                    dtFACTURAS.TableName = "Facturas";

                    dsVALIDATIONS.Tables.Add(dtFACTURAS);

                }
                else
                {
                    // First call: the DataSet has no tables yet, so both are added directly and
                    // the flag is set for later calls.
                    dtBOLETINADOSIndividual.TableName = "RFCExternos";
                    dsVALIDATIONS.Tables.Add(dtBOLETINADOSIndividual);
                    dtFACTURAS.TableName = "Facturas";
                    dsVALIDATIONS.Tables.Add(dtFACTURAS);

                    ValidarDatatable = true;
                }
                
            }
            catch (Exception ex)
            {
                throw new Exception($"ValidateRFCProveedor: {ex.Message}");
            }
        }
        /// <summary>
        /// Writes one worksheet per company table in DsProveedores, each supplier row followed by
        /// its invoices from the DsFacturas table of the same name, and saves the workbook as .xls.
        /// Returns false when an argument is null or FileName is blank, and also when any step
        /// throws. Both DataSets need at least one table, because their first tables supply the
        /// schemas.
        /// </summary>
        private bool ExportExcelDetails(DataSet DsProveedores, DataSet DsFacturas, String Path, String FileName)
        {

            try
            {
                if (DsProveedores != null && DsFacturas != null && Path != null && FileName != null && FileName.Trim() != "")
                {
                    String UrlFileName;


                    // The first table uses the worksheet at index 0, which the workbook has when
                    // created; each later table adds a sheet and reaches it by contador.
                    var workbook = Factory.GetWorkbook(System.Globalization.CultureInfo.CurrentCulture);




                    int contador = 0, FilasExportar = 0;
                    // Maps a column count to the letter of the last column, so 10 columns gives J;
                    // this assumes no table has more than 26 columns.
                    char[] abecedario = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
                    string sNombre;
                    int resta = 0, restaFacturas = 0;





                    // Empty clones of the first tables' schemas serve as per-supplier buffers so
                    // that each block can be written with CopyFromDataTable; both are cleared
                    // after every supplier.
                    DataTable dtProveedor = DsProveedores.Tables[0].Clone();
                    dtProveedor.TableName = "Proveedores";
                    DataTable dtFacturas = DsFacturas.Tables[0].Clone();
                    dtFacturas.TableName = "Facturas";


                    foreach (DataTable dt in DsProveedores.Tables)
                    {
                        if (contador != 0)
                            workbook.Worksheets.Add();

                        var worksheet = workbook.Worksheets[contador];



                        // An empty company table still gets a sheet named after it, and the loop
                        // moves to the next table with the row counter back at 0.
                        if (dt.Rows.Count <= 0)
                        {
                            worksheet.UsedRange.Columns.AutoFit();
                            worksheet.Name = dt.TableName;
                            FilasExportar = 0;

                            contador++;


                            continue;
                        }


                        sNombre = dt.TableName;





                        #region proveedores

                        // Layout per supplier, with FilasExportar starting at 0: the supplier's
                        // header and row go at A1 and A2. With 2 invoices, their header and rows
                        // go at B3, B4 and B5, FilasExportar ends at 5 and the next supplier
                        // starts at A6. Without invoices FilasExportar ends at 2 and the next
                        // supplier starts at A3.
                        foreach (DataRow dr in dt.Rows)

                        {

                            dtProveedor.ImportRow(dr);


                            // The assignment inside the address advances FilasExportar before it
                            // is used, so the first block lands on row 1.
                            var cell = worksheet.Cells[$"A{FilasExportar = FilasExportar + 1}"];
                            // SetDataFlags.None writes the column names as the first row, followed
                            // by the data, so each block takes one row more than its data.
                            cell.CopyFromDataTable(dtProveedor,
                                SpreadsheetGear.Data.SetDataFlags.None);

                            // Bolds and shades the block's header row within the range addressed
                            // from this block's cell. resta stays 0 after every supplier because
                            // the buffer holds one row, so Rows.Count - 1 is 0.
                            cell[$"A{resta + 1}:{abecedario[dtProveedor.Columns.Count - 1].ToString()}{resta + 1}"].Font.Bold = true;
                            cell[$"A{resta + 1}:{abecedario[dtProveedor.Columns.Count - 1].ToString()}{resta + 1}"].Interior.Color =
                                System.Drawing.Color.LightGray;
                            // Applies a day/month/year number format to entire columns I, M, N, O
                            // and P; because EntireColumn is used, the row bounds in the address
                            // do not limit the effect.
                            cell[$"I{resta + 2}:I{dtProveedor.Rows.Count.ToString()}"].EntireColumn.NumberFormat = "DD/MM/YYYY";
                            cell[$"M{resta + 2}:M{dtProveedor.Rows.Count.ToString()}"].EntireColumn.NumberFormat = "DD/MM/YYYY";
                            cell[$"N{resta + 2}:N{dtProveedor.Rows.Count.ToString()}"].EntireColumn.NumberFormat = "DD/MM/YYYY";
                            cell[$"O{resta + 2}:O{dtProveedor.Rows.Count.ToString()}"].EntireColumn.NumberFormat = "DD/MM/YYYY";
                            cell[$"P{resta + 2}:P{dtProveedor.Rows.Count.ToString()}"].EntireColumn.NumberFormat = "DD/MM/YYYY";
                            restaFacturas = resta;




                            // Finds this supplier's invoices with a Select filter on the quoted
                            // RFC. DsFacturas must hold a table with the company table's name;
                            // otherwise the lookup fails and the method returns false.
                            DataRow[] relatedFacturas = DsFacturas.Tables[sNombre].Select($"RFC = '{dr["RFC"]}'");

                            if (relatedFacturas != null && relatedFacturas.Length > 0)
                            {
                                // CopyToDataTable copies the matches into a new table whose rows
                                // are merged into the cleared buffer, keeping the buffer's column
                                // order on the sheet.
                                dtFacturas.Merge(relatedFacturas.CopyToDataTable());

                                var cellFacturas = worksheet.Cells[$"B{FilasExportar = FilasExportar + 2}"];
                                cellFacturas.CopyFromDataTable(dtFacturas, SpreadsheetGear.Data.SetDataFlags.None);

                                cellFacturas[$"A{restaFacturas + 1}:{abecedario[dtFacturas.Columns.Count - 1].ToString()}{restaFacturas + 1}"].Font.Bold = true;
                                cellFacturas[$"A{restaFacturas + 1}:{abecedario[dtFacturas.Columns.Count - 1].ToString()}{restaFacturas + 1}"].Interior.Color =
                                    System.Drawing.Color.LightGray;
                                // Columns G and H get the date format here; the addresses are
                                // built from the supplier block's cell, but whole columns are
                                // formatted, so every row of the sheet is affected.
                                cell[$"G{resta + 2}:G{dtProveedor.Rows.Count.ToString()}"].EntireColumn.NumberFormat = "DD/MM/YYYY";
                                cell[$"H{resta + 2}:H{dtProveedor.Rows.Count.ToString()}"].EntireColumn.NumberFormat = "DD/MM/YYYY";

                                // The +2 above skips the supplier's data row and lands on the
                                // invoice header; adding the invoice count leaves the counter on
                                // the last invoice row.
                                FilasExportar = FilasExportar + dtFacturas.Rows.Count;

                                resta = dtProveedor.Rows.Count - 1;
                                restaFacturas = dtFacturas.Rows.Count - 1;
                                dtProveedor.Clear();
                                dtFacturas.Clear();
                            }

                            else
                            {
                                // No invoices: the counter moves past the supplier's data row so
                                // that the next block starts directly below it.
                                FilasExportar = FilasExportar + 1;


                                resta = dtProveedor.Rows.Count - 1;



                                dtProveedor.Clear();
                                dtFacturas.Clear();


                            }

                        }

                        // Column widths are fitted after all blocks are written, and the sheet
                        // takes the company table's name, which is the company RFC.
                        worksheet.UsedRange.Columns.AutoFit();

                        worksheet.Name = dt.TableName;



                        FilasExportar = 0;

                        contador++;
                        #endregion
                    }







                    // The saved name is the path helper's result plus FileName and .xls.
                    // SendEmailResult attaches Path.Combine of the same directory and name, so
                    // both must name the same file for the attachment to exist.
                    UrlFileName = LORVAVEX.PROCNASA.Funciones.mod_path_(Path) + FileName + ".xls";

                    // FileFormat.Excel8 is the binary Excel 97-2003 format, matching the .xls
                    // extension.
                    workbook.SaveAs(UrlFileName, FileFormat.Excel8);
                    workbook.Close();




                    return true;
                }
                else return false;
            }
            catch (Exception Ex)
            {
                // Any error while writing or saving yields false, which SendEmailResult treats as
                // no attachment.
                return false;
            }
        }
        /// <summary>
        /// Writes each table of dsXls to its own worksheet starting at A1, with a bold grey header
        /// and a date format on columns I, M, N, O and P, then saves as .xls. It has the same
        /// argument checks and false-on-error rule as ExportExcelDetails, without the invoice
        /// pairing.
        /// </summary>
        private bool ExportarExcel(DataSet dsXls, String Path, String FileName)
        {

            try
            {
                if (dsXls != null && Path != null && FileName != null && FileName.Trim() != "")
                {
                    String UrlFileName;


                    var workbook = Factory.GetWorkbook(System.Globalization.CultureInfo.CurrentCulture);




                    int contador = 0;
                    char[] abecedario = "ABCDEFGHIJKLMNOPQRSTUVWXYZ".ToCharArray();
                    foreach (DataTable dt in dsXls.Tables)
                    {
                        if (contador != 0)
                            workbook.Worksheets.Add();

                        var worksheet = workbook.Worksheets[contador];

                        //continue si datatable tiene 0 rows
                        if (dt.Rows.Count <= 0)
                        {
                            worksheet.UsedRange.Columns.AutoFit();
                            worksheet.Name = dt.TableName;


                            contador++;


                            continue;
                        }


                        var cell = worksheet.Cells["A1"];
                        cell.CopyFromDataTable(dt,
                                               SpreadsheetGear.Data.SetDataFlags.None);
                        // The header sits on row 1, so with 15 columns the shaded range is A1:O1.
                        cell[$"A1:{abecedario[dt.Columns.Count - 1].ToString()}1"].Font.Bold = true;
                        cell[$"A1:{abecedario[dt.Columns.Count - 1].ToString()}1"].Interior.Color = System.Drawing.Color.LightGray;
                        // Whole-column formatting, so the row bound in each address does not limit
                        // it.
                        cell[$"I2:I{dt.Rows.Count.ToString()}"].EntireColumn.NumberFormat = "DD/MM/YYYY";
                        cell[$"M2:M{dt.Rows.Count.ToString()}"].EntireColumn.NumberFormat = "DD/MM/YYYY";
                        cell[$"N2:N{dt.Rows.Count.ToString()}"].EntireColumn.NumberFormat = "DD/MM/YYYY";
                        cell[$"O2:O{dt.Rows.Count.ToString()}"].EntireColumn.NumberFormat = "DD/MM/YYYY";
                        cell[$"P2:P{dt.Rows.Count.ToString()}"].EntireColumn.NumberFormat = "DD/MM/YYYY";

                        worksheet.UsedRange.Columns.AutoFit();

                        worksheet.Name = dt.TableName;

                        contador++;
                    }







                    UrlFileName = LORVAVEX.PROCNASA.Funciones.mod_path_(Path) + FileName + ".xls";

                    workbook.SaveAs(UrlFileName, FileFormat.Excel8);
                    workbook.Close();




                    return true;
                }
                else return false;
            }
            catch (Exception Ex)
            {
                return false;
            }
        }
        /// <summary>
        /// Metodo para Guardar en Bitacora la Verificacion de la Lista de bloqueados Articulo 69
        /// </summary>
        /// <param name="TotalVericacion"></param>
        /// <param name="CantidadEncontrados"></param>
        private void GuardarBitacoraVerificacion(int TotalVericacion, int CantidadEncontrados, string RFCs, string mensaje, string Acccion)
        {
            try
            {
                // Records one verification entry: the totals passed in, plus counts and sums
                // computed from dtRFCsInternos and dtFACTURAS for the RFCs listed in RFCs, saved
                // through the history BAL. Any failure is rethrown with the method name as prefix.
                CLS_HistorialVerificacionArticulo69Info Historial = new CLS_HistorialVerificacionArticulo69Info();
                // Formatting and then reparsing the current time drops the milliseconds, so
                // 10:15:30.456 is stored as 10:15:30.
                string Fecha = DateTime.Now.ToString("yyyy-MM-dd H:mm:ss");
                Historial.FechaVerificacion = Convert.ToDateTime(Fecha);
                Historial.CantidadEncontrados = CantidadEncontrados;
                Historial.TotalVericacion = TotalVericacion;
                Historial.Message = mensaje;
                Historial.Accion = Acccion;
                // RFCs is spliced into an IN (...) filter, so it must be a comma-separated list of
                // quoted values such as 'A','B'. An empty value becomes '' so the filter stays
                // valid and matches only blank RFCs.
                if (string.IsNullOrEmpty(RFCs)) RFCs = "''";
                Historial.Articulo = "69";





                // DataTable.Compute counts the rows that match both the Origen and the RFC list;
                // Origen must be exactly Proveedores or Clientes, the values GetSuppliersAndClient
                // writes.
                object countRFCProveedores = dtRFCsInternos.Compute("count(RFC)", $"Origen = 'Proveedores' and RFC in ({RFCs})");
                if (countRFCProveedores != null && countRFCProveedores != DBNull.Value)
                    Historial.CantidadRFCProveedores = Convert.ToInt32(countRFCProveedores);
                else
                    Historial.CantidadRFCProveedores = 0;

                object countRFCClientes = dtRFCsInternos.Compute("count(RFC)", $"Origen = 'Clientes' and RFC in ({RFCs})");
                if (countRFCClientes != null && countRFCClientes != DBNull.Value)
                    Historial.CantidadRFCClientes = Convert.ToInt32(countRFCClientes);
                else
                    Historial.CantidadRFCClientes = 0;


                // Invoice counts use UUIDSAT and amounts sum TotalSAT, so dtFACTURAS needs RFC,
                // Origen, UUIDSAT and TotalSAT columns. A sum over no matching rows returns
                // DBNull, which is stored as 0.
                object totalComprobantesProveedores = dtFACTURAS.Compute("count(UUIDSAT)", $"Origen = 'Proveedores' and RFC in ({RFCs})");
                if (totalComprobantesProveedores != null && totalComprobantesProveedores != DBNull.Value)
                    Historial.TotalComprobantesProveedores = Convert.ToInt32(totalComprobantesProveedores);
                else
                    Historial.TotalComprobantesProveedores = 0;


                object montoTotalProveedores = dtFACTURAS.Compute("sum(TotalSAT)", $"Origen = 'Proveedores' and RFC in ({RFCs})");
                if (montoTotalProveedores != null && montoTotalProveedores != DBNull.Value)
                    Historial.MontoTotalProveedores = Convert.ToDouble(montoTotalProveedores);
                else
                    Historial.MontoTotalProveedores = 0;



                object totalComprobantesClientes = dtFACTURAS.Compute("count(UUIDSAT)", $"Origen = 'Clientes' and RFC in ({RFCs})");
                if (totalComprobantesClientes != null && totalComprobantesClientes != DBNull.Value)
                    Historial.TotalComprobantesClientes = Convert.ToInt32(totalComprobantesClientes);
                else
                    Historial.TotalComprobantesClientes = 0;


                object montoTotalClientes = dtFACTURAS.Compute("sum(TotalSAT)", $"Origen = 'Clientes' and RFC in ({RFCs})");
                if (montoTotalClientes != null && montoTotalClientes != DBNull.Value)
                    Historial.MontoTotalClientes = Convert.ToDouble(montoTotalClientes);
                else
                    Historial.MontoTotalClientes = 0;



                // The overall totals repeat the same aggregates without the Origen condition, so
                // they also include invoices whose Origen is neither value.
                object totalComprobantes = dtFACTURAS.Compute("count(UUIDSAT)", $"RFC in ({RFCs})");
                if (totalComprobantes != null && totalComprobantes != DBNull.Value)
                    Historial.TotalComprobantes = Convert.ToInt32(totalComprobantes);
                else
                    Historial.TotalComprobantes = 0;


                object montoTotalFacturas = dtFACTURAS.Compute("sum(TotalSAT)", $"RFC in ({RFCs})");
                if (montoTotalFacturas != null && montoTotalFacturas != DBNull.Value)
                    Historial.MontoTotalFacturas = Convert.ToDouble(montoTotalFacturas);
                else
                    Historial.MontoTotalFacturas = 0;

                CLS_HistorialVerificacionArticulo69BAL _historialVerificacion = new CLS_HistorialVerificacionArticulo69BAL();

                _historialVerificacion.Save(Historial);

            }

            catch (Exception ex)
            {
                throw new Exception($"GuardarBitacoraVerificacion: {ex.Message}");
            }
        }
        /// <summary>
        /// Passes the branch connection string explicitly to the data-access method;
        /// GetEmpresasAuditaNET calls this once per branch.
        /// </summary>
        public DataTable GetListaRFCSucursales(string ConexionSucursales, string Empresa, string Division)
        {
            return _Articulo69DAO.GetRFCSListaNegra(ConexionSucursales, Empresa, Division);
        }
        /// <summary>
        /// Builds one table in the wider 69B layout with suppliers first, tagged Origen
        /// Proveedores, then clients tagged Clientes. Either list may be null or empty and then
        /// adds no rows. Like GetSuppliers, it first replaces the shared data-access object.
        /// </summary>
        public DataTable GetSuppliersAndClient()
        {
            try
            {
                DataTable dt = CreateDefaultResultTableStructureArticulo69B();
                DataRow drValidation;
                _Articulo69DAO = new CLS_Articulo69DAL() { ConnectionString = ConnectionString };
                List<CoreFoundation.eBook.EntityObjects.DefaultBooks.CLS_SupplierInfo> lst = _Articulo69DAO.GetSuppliers();
                List<CoreFoundation.eBook.EntityObjects.DefaultBooks.CLS_ClientInfo> lstClient = _Articulo69DAO.GetClients();
                if (lst != null && lst.Count > 0)
                {
                    foreach (CoreFoundation.eBook.EntityObjects.DefaultBooks.CLS_SupplierInfo o in lst)
                    {
                        drValidation = dt.NewRow();
                        drValidation["ID"] = o.Id;
                        drValidation["RFC"] = o.RFC;
                        drValidation["RazonSocial"] = o.RazonSocial;
                        drValidation["Origen"] = "Proveedores";


                        dt.Rows.Add(drValidation);
                    }
                }
                if (lstClient != null && lstClient.Count > 0)
                {
                    foreach (CoreFoundation.eBook.EntityObjects.DefaultBooks.CLS_ClientInfo o in lstClient)
                    {
                        drValidation = dt.NewRow();
                        drValidation["ID"] = o.Id;
                        drValidation["RFC"] = o.RFC;
                        drValidation["RazonSocial"] = o.RazonSocial;
                        drValidation["Origen"] = "Clientes";


                        dt.Rows.Add(drValidation);
                    }
                }

                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception($"CLS_Articulo69BAL.GetSuppliers: {ex.Message}");
            }
        }

        /// <summary>
        /// Loads only the list named by Origen: Proveedores loads suppliers and Clientes loads
        /// clients. Any other value, including different casing, returns an empty table.
        /// </summary>
        public DataTable GetSuppliersOrClient(string Origen)
        {
            try
            {
                DataTable dt = CreateDefaultResultTableStructureArticulo69B();
                DataRow drValidation;
                _Articulo69DAO = new CLS_Articulo69DAL() { ConnectionString = ConnectionString };
                List<CoreFoundation.eBook.EntityObjects.DefaultBooks.CLS_SupplierInfo> lst = Origen == "Proveedores" ? _Articulo69DAO.GetSuppliers() : null;

                List<CoreFoundation.eBook.EntityObjects.DefaultBooks.CLS_ClientInfo> lstClient = Origen == "Clientes" ? _Articulo69DAO.GetClients() : null;
                if (lst != null && lst.Count > 0)
                {
                    foreach (CoreFoundation.eBook.EntityObjects.DefaultBooks.CLS_SupplierInfo o in lst)
                    {
                        drValidation = dt.NewRow();
                        drValidation["ID"] = o.Id;
                        drValidation["RFC"] = o.RFC;
                        drValidation["RazonSocial"] = o.RazonSocial;
                        drValidation["Origen"] = "Proveedores";


                        dt.Rows.Add(drValidation);
                    }
                }
                if (lstClient != null && lstClient.Count > 0)
                {
                    foreach (CoreFoundation.eBook.EntityObjects.DefaultBooks.CLS_ClientInfo o in lstClient)
                    {
                        drValidation = dt.NewRow();
                        drValidation["ID"] = o.Id;
                        drValidation["RFC"] = o.RFC;
                        drValidation["RazonSocial"] = o.RazonSocial;
                        drValidation["Origen"] = "Clientes";


                        dt.Rows.Add(drValidation);
                    }
                }

                return dt;
            }
            catch (Exception ex)
            {
                throw new Exception($"CLS_Articulo69BAL.GetSuppliers: {ex.Message}");
            }
        }

        /// <summary>
        /// ValidateRFCProveedor writes the returned value into the Origen column of a flagged row.
        /// </summary>
        public string ValidarOrigenRFC(string RFC)
        {
            return _Articulo69DAO.ValidarOrigenRFC(RFC);
        }

        public DataTable GetListaRFC(string FHAINI, string FHAFIN, string Campo, string Origen, string ListaRFCs)
        {
            return _Articulo69DAO.GetListaRFC(FHAINI, FHAFIN, Campo, Origen, ListaRFCs);
        }

        /// <summary>
        /// ValidateRFCProveedor calls this for an RFC the service does not flag; it returns the
        /// data-access method's result.
        /// </summary>
        public int DeleteByRFC(string RFC)
        {
            return _Articulo69DAO.DeleteByRFC(RFC);
        }

        /// <summary>
        /// The callback object is handed to the data-access layer unchanged.
        /// </summary>
        public void LoadBlacklistIndividual(LORVAVEX.PROCNASA.BackgroundTask.CLS_BackgroundCallBack CallBack)
        {
            _Articulo69DAO.LoadBlacklistIndividual(CallBack);
        }

        /// <summary>
        /// This and the next wrappers only prefix the method name to the message of any exception
        /// from the data-access object.
        /// </summary>
        public DataTable GetBoletinados(int tipo)
        {
            try
            {
                return _Articulo69DAO.GetBoletinados(tipo);
            }
            catch (Exception ex)
            {
                throw new Exception($"GetBoletinados: {ex.Message}");
            }
        }

        public DataTable GetBoletinadosRFC(string RFCS)
        {
            try
            {
                return _Articulo69DAO.GetBoletinadosRFC(RFCS);
            }
            catch (Exception ex)
            {
                throw new Exception($"GetBoletinadosRFC: {ex.Message}");
            }
        }

        public bool isVerifiedToday()
        {
            try
            {
                return _Articulo69DAO.isVerifiedToday();
            }
            catch (Exception ex)
            {
                throw new Exception($"isVerifiedToday: {ex.Message}");
            }
        }

        /// <summary>
        /// Unlike the wrappers around it, this one lets exceptions pass through unwrapped.
        /// </summary>
        public DateTime FechaActualizacion()
        {
            return _Articulo69DAO.FechaActualizacion();
        }

        public int DeleteRFC()
        {
            try
            {
                return _Articulo69DAO.DeleteRFC();
            }
            catch (Exception ex)
            {
                throw new Exception($"DeleteRFC: {ex.Message}");
            }
        }

        /// <summary>
        /// Schema for related invoice detail rows in a table named ARTICULO69_DETAIL; no method in
        /// this class fills it.
        /// </summary>
        public DataTable CreateDefaultResultTableStructureRelatedInvoices()
        {
            DataTable TransactionsTable = new DataTable("ARTICULO69_DETAIL");
            TransactionsTable.Columns.Add("ID", typeof(short));
            TransactionsTable.Columns.Add("RFC", typeof(string));
            TransactionsTable.Columns.Add("RazonSocial", typeof(string));
            TransactionsTable.Columns.Add("Serie", typeof(string));
            TransactionsTable.Columns.Add("Folio", typeof(string));
            TransactionsTable.Columns.Add("UUID", typeof(string));
            TransactionsTable.Columns.Add("Fecha", typeof(decimal));
            TransactionsTable.Columns.Add("Subtotal", typeof(decimal));
            TransactionsTable.Columns.Add("Descuento", typeof(decimal));
            TransactionsTable.Columns.Add("IVA", typeof(decimal));
            TransactionsTable.Columns.Add("Total", typeof(decimal));
            TransactionsTable.Columns.Add("IsCancelled", typeof(bool));

            return TransactionsTable;

        }

        /// <summary>
        /// Schema for single-RFC results. Its dates are text columns, which is why
        /// ValidateRFCProveedor formats them and the HTML builders parse them back. GetSuppliers
        /// and ValidateRFCProveedor build tables from it.
        /// </summary>
        public DataTable CreateDefaultResultTableStructureArticulo69()
        {
            DataTable TransactionsTable = new DataTable("ARTICULO69");
            TransactionsTable.Columns.Add("Marcar", typeof(bool));
            TransactionsTable.Columns.Add("ID", typeof(long));
            TransactionsTable.Columns.Add("RFC", typeof(string));
            TransactionsTable.Columns.Add("RazonSocial", typeof(string));
            TransactionsTable.Columns.Add("Tipo", typeof(string));
            TransactionsTable.Columns.Add("IsArticulo69", typeof(bool));
            TransactionsTable.Columns.Add("EstatusInvestigacion", typeof(string));
            TransactionsTable.Columns.Add("Message", typeof(string));
            TransactionsTable.Columns.Add("Persona", typeof(string));
            TransactionsTable.Columns.Add("FechaInicial", typeof(string));
            TransactionsTable.Columns.Add("FechaPublicacion", typeof(string));
            TransactionsTable.Columns.Add("FechaListaSAT", typeof(string));
            TransactionsTable.Columns.Add("FechaActualizacionLista", typeof(string));
            TransactionsTable.Columns.Add("FechaValidacionRFC", typeof(string));
            TransactionsTable.Columns.Add("Origen", typeof(string));
            return TransactionsTable;
        }

        /// <summary>
        /// Wider schema with per-stage info and date text columns plus Origen; the supplier/client
        /// loaders fill only ID, RFC, RazonSocial and Origen and leave the rest DBNull.
        /// </summary>
        public DataTable CreateDefaultResultTableStructureArticulo69B()
        {
            DataTable TransactionsTable = new DataTable("ARTICULO69");
            TransactionsTable.Columns.Add("Marcar", typeof(bool));
            TransactionsTable.Columns.Add("ID", typeof(long));
            TransactionsTable.Columns.Add("RFC", typeof(string));
            TransactionsTable.Columns.Add("RazonSocial", typeof(string));
            TransactionsTable.Columns.Add("Tipo", typeof(string));
            TransactionsTable.Columns.Add("InfoSATpresunto", typeof(string));
            TransactionsTable.Columns.Add("InfoDOFpresunto", typeof(string));
            TransactionsTable.Columns.Add("InfoDesvirtuaron", typeof(string));
            TransactionsTable.Columns.Add("InfoDefinitivo", typeof(string));
            TransactionsTable.Columns.Add("FechaSATpresunto", typeof(string));
            TransactionsTable.Columns.Add("FechaDOFpresunto", typeof(string));
            TransactionsTable.Columns.Add("FechaSATdesvirtuaron", typeof(string));
            TransactionsTable.Columns.Add("FechaDOFdesvirtuaron", typeof(string));
            TransactionsTable.Columns.Add("FechaSATdefinitivo", typeof(string));
            TransactionsTable.Columns.Add("FechaDOFdefinitivo", typeof(string));
            TransactionsTable.Columns.Add("FechaListaSAT", typeof(string));
            TransactionsTable.Columns.Add("FechaActualizacionLista", typeof(string));
            TransactionsTable.Columns.Add("FechaValidacionRFC", typeof(string));
            TransactionsTable.Columns.Add("IsArticulo69", typeof(bool));
            TransactionsTable.Columns.Add("EstatusInvestigacion", typeof(string));
            TransactionsTable.Columns.Add("Origen", typeof(string));

            return TransactionsTable;

        }

        /// <summary>
        /// Field list for the book template. Each field sits at X 5, with Y rising by 20 from 20
        /// for RFC to 260 for Origen, width 112, in section E. FieldType is TEXTO, SINO or FECHA,
        /// and Length ranges from 2 up to 8000 for Message. The names match the columns of
        /// CreateDefaultResultTableStructureArticulo69 except Marcar and ID.
        /// </summary>
        public CoreFoundation.eBook.BusinessLayer.CLS_Template_Field_Collection GetFieldCollectionStructure()
        {
            CoreFoundation.eBook.BusinessLayer.CLS_Template_Field_Collection fields = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Field_Collection();
            CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields field;

            field = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 20;
            field.Description = "RFC";
            field.Documentation = "";
            field.FieldName = "RFC";
            field.FieldType = "TEXTO";
            field.Length = 50;
            field.Width = 112;
            field.SectionType = 'E';
            field.TabIndex = 1;
            fields.Add(field);

            field = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 40;
            field.Description = "RazonSocial";
            field.Documentation = "";
            field.FieldName = "RazonSocial";
            field.FieldType = "TEXTO";
            field.Length = 1000;
            field.Width = 112;
            field.SectionType = 'E';
            field.TabIndex = 2;
            fields.Add(field);

            field = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 60;
            field.Description = "IsArticulo69";
            field.Documentation = "";
            field.FieldName = "IsArticulo69";
            field.FieldType = "SINO";
            field.Length = 2;
            field.Width = 112;
            field.SectionType = 'E';
            field.TabIndex = 3;
            fields.Add(field);

            field = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 80;
            field.Description = "Tipo";
            field.Documentation = "";
            field.FieldName = "Tipo";
            field.FieldType = "TEXTO";
            field.Length = 50;
            field.Width = 112;
            field.SectionType = 'E';
            field.TabIndex = 4;
            fields.Add(field);

            field = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 100;
            field.Description = "EstatusInvestigacion";
            field.Documentation = "";
            field.FieldName = "EstatusInvestigacion";
            field.FieldType = "TEXTO";
            field.Length = 500;
            field.Width = 112;
            field.SectionType = 'E';
            field.TabIndex = 15;
            fields.Add(field);

            field = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 120;
            field.Description = "Message";
            field.Documentation = "";
            field.FieldName = "Message";
            field.FieldType = "TEXTO";
            field.Length = 8000;
            field.Width = 112;
            field.SectionType = 'E';
            field.TabIndex = 16;
            fields.Add(field);

            field = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 140;
            field.Description = "Persona";
            field.Documentation = "";
            field.FieldName = "Persona";
            field.FieldType = "TEXTO";
            field.Length = 2;
            field.Width = 112;
            field.SectionType = 'E';
            field.TabIndex = 17;
            fields.Add(field);

            field = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 160;
            field.Description = "FechaInicial";
            field.Documentation = "";
            field.FieldName = "FechaInicial";
            field.FieldType = "FECHA";
            field.Length = 100;
            field.Width = 112;
            field.SectionType = 'E';
            field.TabIndex = 18;
            fields.Add(field);

            field = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 180;
            field.Description = "FechaPublicacion";
            field.Documentation = "";
            field.FieldName = "FechaPublicacion";
            field.FieldType = "FECHA";
            field.Length = 100;
            field.Width = 112;
            field.SectionType = 'E';
            field.TabIndex = 19;
            fields.Add(field);

            field = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 200;
            field.Description = "FechaListaSAT";
            field.Documentation = "";
            field.FieldName = "FechaListaSAT";
            field.FieldType = "FECHA";
            field.Length = 100;
            field.Width = 112;
            field.SectionType = 'E';
            field.TabIndex = 19;
            fields.Add(field);

            field = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 220;
            field.Description = "FechaActualizacionLista";
            field.Documentation = "";
            field.FieldName = "FechaActualizacionLista";
            field.FieldType = "FECHA";
            field.Length = 100;
            field.Width = 112;
            field.SectionType = 'E';
            field.TabIndex = 19;
            fields.Add(field);

            field = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 240;
            field.Description = "FechaValidacionRFC";
            field.Documentation = "";
            field.FieldName = "FechaValidacionRFC";
            field.FieldType = "FECHA";
            field.Length = 100;
            field.Width = 112;
            field.SectionType = 'E';
            field.TabIndex = 19;
            fields.Add(field);

            field = new CoreFoundation.eBook.BusinessLayer.CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 260;
            field.Description = "Origen";
            field.Documentation = "";
            field.FieldName = "Origen";
            field.FieldType = "TEXTO";
            field.Length = 100;
            field.Width = 112;
            field.SectionType = 'E';
            field.TabIndex = 20;
            fields.Add(field);



            return fields;
        }

        /// <summary>
        /// Assembles the book for BookName: folios start at 1, the current user's login is recorded
        /// as LastUser and the status is Available. The template carries TemplateVersion and the
        /// fields from GetFieldCollectionStructure.
        /// </summary>
        public CoreFoundation.eBook.BusinessLayer.CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            string sBookDescription = "Book para almacenar RFC del Articulo 69 Auditanet.";

            CoreFoundation.eBook.EntityObjects.CLS_BookInfo book = new CoreFoundation.eBook.EntityObjects.CLS_BookInfo();
            book.ActualFolio = 1;
            book.InitialFolio = 1;
            book.LastUser = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
            book.Name = BookName;
            book.Description = "Tabla para almacenar RFC del Articulo 69.";
            book.HeaderTableName = BookName;
            book.Status = CoreFoundation.eBook.EntityObjects.CLS_BookInfo.eStatus.Available;

            CoreFoundation.eBook.BusinessLayer.CLS_Template template = new CoreFoundation.eBook.BusinessLayer.CLS_Template();
            template.Description = BookName;
            template.Version = TemplateVersion;
            template.Fields = GetFieldCollectionStructure();

            return new CoreFoundation.eBook.BusinessLayer.CLS_BookStructure(AssemblyName, book, sBookDescription, template);
        }

        public string GetBodyArticulo69()
        {

            StringBuilder sbPlantilla = new StringBuilder();
            sbPlantilla.AppendLine(@"<p align='center'><strong>Listado de RFC bajo el Articulo 69</strong></p>");
            sbPlantilla.AppendLine(@"<p>  <strong>Total de RFC: @TOTAL </strong></p>");
            sbPlantilla.AppendLine(@"<p>@TABLA</p>");


            return sbPlantilla.ToString();
        }

        /// <summary>
        /// Produces only the table markup, without the title and count that GetPlantillaArticulo69
        /// adds. A null or empty table yields a single paragraph saying that no clients or
        /// suppliers have incidents. Errors such as a missing column come back prefixed with
        /// GetTableArticulo69.
        /// </summary>
        public string GetBodyPlantillaArticulo69(DataTable dt)
        {

            try
            {
                StringBuilder sbPlantilla = new StringBuilder();
                if (dt != null && dt.Rows.Count > 0)
                {
                    sbPlantilla.AppendLine(@"<center><table width='1582' border='1' style='font-size:13px'>");
                    sbPlantilla.AppendLine(@"  <tr bgcolor='#33CCFF'>");
                    sbPlantilla.AppendLine(@"    <td width='70' height='23'><b>ID</b></td>");
                    sbPlantilla.AppendLine(@"    <td width='145'><b>RFC</b></td>");
                    sbPlantilla.AppendLine(@"    <td width='187'><b>Razon Social</b></td>");
                    sbPlantilla.AppendLine(@"    <td width='153'><b>Tipo</b></td>");
                    sbPlantilla.AppendLine(@"    <td width='46'><b>Estado</b></td>");
                    sbPlantilla.AppendLine(@"    <td width='192'><b>Mensaje</b></td>");
                    sbPlantilla.AppendLine(@"    <td width='192'><b><p>Persona</b></p></td>");
                    sbPlantilla.AppendLine(@"    <td width='192'><b>Fecha Inicial</b></td>");
                    sbPlantilla.AppendLine(@"    <td width='190'><b>Fecha Publicación</b></td>");
                    sbPlantilla.AppendLine(@"    <td width='151'><b>EstatusInvestigacion</b></td>");
                    sbPlantilla.AppendLine(@"  </tr>");
                    foreach (DataRow row in dt.Rows)
                    {
                        sbPlantilla.AppendLine(@"  <tr>");
                        sbPlantilla.AppendLine($@"    <td width='70' height='23'>{row["ID"].ToString()}</td>");
                        sbPlantilla.AppendLine($@"    <td width='145'>{row["RFC"].ToString()}</td>");
                        sbPlantilla.AppendLine($@"    <td width='187'>{row["RazonSocial"].ToString()}</td>");
                        sbPlantilla.AppendLine($@"    <td width='153'>{row["Tipo"].ToString()}</td>");
                        sbPlantilla.AppendLine($@"    <td width='46'>{(row["IsArticulo69"].ToString() == "True" ? "&#10003;" : "X")}</td>");
                        sbPlantilla.AppendLine($@"    <td width='192'>{row["Message"].ToString()}</td>");
                        sbPlantilla.AppendLine($@"    <td width='192'>{row["Persona"].ToString()}</td>");
                        sbPlantilla.AppendLine($@"    <td width='192'>{(string.IsNullOrEmpty(row["FechaInicial"].ToString()) ? "" : Convert.ToDateTime(row["FechaInicial"]).ToString("yyyy-MM-dd"))}</td>");
                        sbPlantilla.AppendLine($@"    <td width='190'>{(string.IsNullOrEmpty(row["FechaPublicacion"].ToString()) ? "" : Convert.ToDateTime(row["FechaPublicacion"]).ToString("yyyy-MM-dd"))}</td>");
                        sbPlantilla.AppendLine($@"    <td width='151'>{row["EstatusInvestigacion"].ToString()}</td>");
                        sbPlantilla.AppendLine(@"  </tr>");
                    }
                    sbPlantilla.AppendLine(@"</table>");
                    sbPlantilla.AppendLine(@"</center>");
                }
                else
                {
                    sbPlantilla.AppendLine(@"<p>No se encontraron clientes/proveedores con incidencias.</p>");
                }


                return sbPlantilla.ToString();
            }
            catch (Exception ex)
            {
                throw new Exception($"GetTableArticulo69: {ex.Message}");
            }
        }


        /// <summary>
        /// Saves the status template and returns the Save result, or 0 without saving when no
        /// company is configured. An existing template only has its Body reset to
        /// GetBodyArticulo69, so body edits are overwritten on every call while subject and sender
        /// stay as they are.
        /// </summary>
        public int GetOrCreateTemplateArticulo69()
        {
            try
            {
                CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL oCompnaiaBAL = new CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL();
                CoreFoundation.eBook.EntityObjects.DefaultBooks.CLS_CompaniaInfo CompanyInfo = oCompnaiaBAL.GetCompaniaInfo();

                if (CompanyInfo == null)
                    return 0;

                CoreFoundation.Estuder.BusinessLayer.CLS_ClientConfiguration clsEstuderConfig = new CoreFoundation.Estuder.BusinessLayer.CLS_ClientConfiguration();
                CoreFoundation.Estuder.EntityObjects.CLS_EstuderConfigurationInfo EstuderConfigInfo = clsEstuderConfig.GetConfig();

                CoreFoundation.eBook.BusinessLayer.InternalBooks.CLS_EmailTemplate oEmailTemplateBAL = new CoreFoundation.eBook.BusinessLayer.InternalBooks.CLS_EmailTemplate();
                CoreFoundation.eBook.EntityObjects.InternalBooks.CLS_EmailTemplateInfo oEmailTemplate = oEmailTemplateBAL.GetEmailTemplate(PlantillaArticulo69);

                if (oEmailTemplate == null)
                {
                    oEmailTemplate = new CoreFoundation.eBook.EntityObjects.InternalBooks.CLS_EmailTemplateInfo();

                    oEmailTemplate.Name = PlantillaArticulo69;
                    oEmailTemplate.DisplayName = "Artículo 69";
                    oEmailTemplate.Body = GetBodyArticulo69();

                    // The sender starts as a fixed default address and is replaced by SmtpLogin
                    // when that is set and differs from the default.
                    oEmailTemplate.EmailSender = "avisos@remitente.example";

                    if (!string.IsNullOrEmpty(EstuderConfigInfo.SmtpLogin) && EstuderConfigInfo.SmtpLogin != "avisos@remitente.example")
                        oEmailTemplate.EmailSender = EstuderConfigInfo.SmtpLogin;

                    oEmailTemplate.Subject = "Reporte de Estados de RFCs bajo el Articulo 69";
                }
                else
                {
                    oEmailTemplate.Body = GetBodyArticulo69();
                }

                return oEmailTemplateBAL.Save(oEmailTemplate);
            }
            catch (Exception ex)
            {
                throw new Exception($"CreateERPTemplates: {ex.Message}");
            }
        }

        /// <summary>
        /// Same procedure as GetOrCreateTemplateArticulo69 for the incidents template, differing
        /// only in name and subject; both templates get the GetBodyArticulo69 body.
        /// </summary>
        public int GetOrCreateTemplateArticulo69Incidencias()
        {
            try
            {
                CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL oCompnaiaBAL = new CoreFoundation.eBook.BusinessLayer.DefaultBooks.CLS_CompaniaBAL();
                CoreFoundation.eBook.EntityObjects.DefaultBooks.CLS_CompaniaInfo CompanyInfo = oCompnaiaBAL.GetCompaniaInfo();

                if (CompanyInfo == null)
                    return 0;

                CoreFoundation.Estuder.BusinessLayer.CLS_ClientConfiguration clsEstuderConfig = new CoreFoundation.Estuder.BusinessLayer.CLS_ClientConfiguration();
                CoreFoundation.Estuder.EntityObjects.CLS_EstuderConfigurationInfo EstuderConfigInfo = clsEstuderConfig.GetConfig();

                CoreFoundation.eBook.BusinessLayer.InternalBooks.CLS_EmailTemplate oEmailTemplateBAL = new CoreFoundation.eBook.BusinessLayer.InternalBooks.CLS_EmailTemplate();
                CoreFoundation.eBook.EntityObjects.InternalBooks.CLS_EmailTemplateInfo oEmailTemplate = oEmailTemplateBAL.GetEmailTemplate(PlantillaArticulo69Incidencias);

                if (oEmailTemplate == null)
                {
                    oEmailTemplate = new CoreFoundation.eBook.EntityObjects.InternalBooks.CLS_EmailTemplateInfo();

                    oEmailTemplate.Name = PlantillaArticulo69Incidencias;
                    oEmailTemplate.DisplayName = "Artículo 69";
                    oEmailTemplate.Body = GetBodyArticulo69();

                    oEmailTemplate.EmailSender = "avisos@remitente.example";

                    if (!string.IsNullOrEmpty(EstuderConfigInfo.SmtpLogin) && EstuderConfigInfo.SmtpLogin != "avisos@remitente.example")
                        oEmailTemplate.EmailSender = EstuderConfigInfo.SmtpLogin;

                    oEmailTemplate.Subject = "Reporte de Incidencias de Estados de RFCs bajo el Articulo 69";
                }
                else
                {
                    oEmailTemplate.Body = GetBodyArticulo69();
                }

                return oEmailTemplateBAL.Save(oEmailTemplate);
            }
            catch (Exception ex)
            {
                throw new Exception($"CreateERPTemplates: {ex.Message}");
            }
        }


        #endregion
    }

}
