/*
 * Builds SQL over the employee, client, supplier and SAT payroll book tables and runs it against
 * CONFIG.CONN_STRING_BOOK. Each method first turns a book name such as "eEmployee" into its header
 * table through a new CLS_MAESTRA, then formats that table name into the statement. The read
 * methods return a DataTable. One method only returns query text that holds an @RFC placeholder.
 * The Importa methods fill company, branch, department, position and cost-center keys.
 * MarcaEmployeeEspirit sets EstatusMigracionEspirit to 1, and most employee reads use that flag to
 * hide rows already marked.
 */
using System;
using System.Linq;
using System.Data;
using LORVAVEX.PROCNASA.GLOBAL;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// Holds no fields, and every method creates its own CLS_MAESTRA. Call order matters only where
    /// one update matches a key that an earlier update writes.
    /// </summary>
    public class CLS_EmployeeSAT_DAL
    {
        /// <summary>
        /// Convierte un valor a texto y duplica sus comillas simples para usarlo dentro de una literal SQL.
        /// </summary>
        /// <param name="value">valor a escapar</param>
        /// <returns>texto escapado</returns>
        private static string EscapeSqlText(object value)
        {
            // Convert.ToString turns a null or DBNull cell into an empty string, so the updates
            // write '' instead of NULL.
            string text = Convert.ToString(value);
            return text == null ? null : text.Replace("'", "''");
        }

        #region Métodos Sobrecargados
        public string GetConsultaReporteNominaXTrabajador()
        {
            string strHeaderNomina = string.Empty;
            string strHeaderComprobante = string.Empty;
            string strQuery = "";
            try
            {
                CLS_gMaestraInfo vData = new CLS_gMaestraInfo();
                CLS_MAESTRA dalMinetra = new CLS_MAESTRA();
                strHeaderNomina = dalMinetra.GetHeaderTableName("gRecibosSAT");
                strHeaderComprobante = dalMinetra.GetHeaderTableName("gComprobanteSATENC");
                if (string.IsNullOrEmpty(strHeaderNomina) == false && string.IsNullOrEmpty(strHeaderComprobante) == false)
                {
                    // {0} is the voucher header table and {1} the payroll header table. Vouchers
                    // joined to gMaestraSAT are copied into #COMPROBANTES and then matched to
                    // payroll receipts by CLAVENOMINASAT. GROUP BY merges receipts that repeat the
                    // same values, and the temporary table is dropped at the end of the same
                    // batch.
                    strQuery = string.Format("SELECT C.NUM_DOC AS [IDCOMPROBANTE], M.NUM_DOC AS [IDMAESTRA],C.EmisorRazonSocialSAT AS [NOMBRE_EMPRESA], C.EmisorRFCSAT AS [RFC_EMPRESA],C.SerieSAT AS [SERIE],C.FOLIOSAT AS [FOLIO],C.FechaTimbradoSAT AS [FECHATIMBRADO],C.UUIDSAT AS [UUID], C.SATNoCertificadoSAT AS [CERTIFICADOSAT], C.SelloCFDSAT AS [SELLODIGITAL], C.SATSelloSAT AS [SELLOSAT], M.CLAVENOMINASAT AS [CLAVENOMINASAT], EmisorCalleSAT AS [CALLE_EXP], EmisorNoExteriorSAT AS [NOEXTERIOR_EXP], EmisorColoniaSAT AS [COLONIA_EXP], EmisorMunicipioSAT AS [MUNICIPIO_EXP], EmisorCodigoPostalSAT AS [CP_EXP], EmisorEstadoSAT AS [ESTADO_EXP], EmisorPaisSAT AS [PAIS_EXP], C.CANTIDADCONLETRASAT AS [TOTALENLETRAS], C.TotalSAT AS [TOTAL] INTO #COMPROBANTES FROM {0} C INNER JOIN gMaestraSAT M ON C.IDGMAESTRASAT=M.NUM_DOC  WHERE C.NUM_DOC > 0 SELECT C.IDMAESTRA AS [ID], R.NumEmpleadoSAT AS [No EMPLEADO], R.RazonSocialSAT AS [NOMBRE], R.ConceptoPagoSAT AS [CONCEPTO PAGO], R.FechaPagoSAT AS [FECHA PAGO] , C.TOTAL, C.CLAVENOMINASAT AS [CLAVE NOMINA], R.NumDiasPagadosSAT AS [No DIAS PAGADOS], R.FechaInicialPagoSAT AS [FECHA INICIAL PAGO], R.FechaFinalPagoSAT AS [FECHA FINAL PAGO] FROM #COMPROBANTES C INNER JOIN {1} R ON C.CLAVENOMINASAT=R.CLAVENOMINASAT WHERE R.NUM_DOC>0 AND R.RFCSAT IN (@RFC) GROUP BY C.IDMAESTRA, R.NumEmpleadoSAT,R.RazonSocialSAT, R.ConceptoPagoSAT, R.FechaPagoSAT, C.TOTAL, C.CLAVENOMINASAT, R.NumDiasPagadosSAT, R.FechaInicialPagoSAT, R.FechaFinalPagoSAT DROP TABLE #COMPROBANTES;", strHeaderComprobante, strHeaderNomina);
                }
            }
            catch (Exception e)
            {
                // Only the message is kept; the original exception type is lost.
                throw new Exception(e.Message);
            }
            return strQuery;
        }

        /// <summary>
        /// Returns five columns for every employee row with num_doc &gt; 0. Unlike the other
        /// employee reads, it has no EstatusMigracionEspirit filter. The columns match the employee
        /// part of GetRFCsFromBooks.
        /// </summary>
        public DataTable GetEmployees()
        {
            CLS_MAESTRA dalMinetra = new CLS_MAESTRA();

            String strEmployeesHeader = dalMinetra.GetHeaderTableName("eEmployee");

            string strQuery = string.Format("select {0}, ", "RFC");
            strQuery += string.Format("{0}, ", "Nombre");
            strQuery += string.Format("{0}, ", "NumEmpleado");
            strQuery += string.Format("{0}, ", "NumSeguridadSocial");
            strQuery += string.Format("{0} ", "Departamento");
            strQuery += string.Format(" from {0} where num_doc>0 ;", strEmployeesHeader);

            return SqlHelper.ExecuteDatatable(strQuery, CONFIG.CONN_STRING_BOOK);
        }

        public DataTable GetEmployeesAll()
        {
            CLS_MAESTRA dalMinetra = new CLS_MAESTRA();

            String strEmployeesHeader = dalMinetra.GetHeaderTableName("eEmployee");

            // Rows with a null status are treated the same as 0, so only rows already marked 1 are
            // left out.
            string strQuery = string.Format("select * from {0} where (num_doc > 0) and ((EstatusMigracionEspirit is null) or (EstatusMigracionEspirit = 0)) ;", strEmployeesHeader);

            return SqlHelper.ExecuteDatatable(strQuery, CONFIG.CONN_STRING_BOOK);
        }

        public DataTable GetTopEmployeesAll(int Registros)
        {
            CLS_MAESTRA dalMinetra = new CLS_MAESTRA();

            String strEmployeesHeader = dalMinetra.GetHeaderTableName("eEmployee");

            // Registros goes straight into TOP. A count of 0 returns no rows, and a negative count
            // is rejected by SQL Server. There is no ORDER BY, so the server chooses which rows
            // come back.
            string strQuery = string.Format("select Top {0} RazonSocial, RFCEmpresa, NumEmpleado, RegistroPatronal, Departamento, Puesto, Sindicalizado, TipoContrato, FechaInicioRelLaboral, PeriodicidadPago, Nombre, SalarioBaseCotApor, SalarioDiarioIntegrado, CuentaBancaria, NumSeguridadSocial, Rfc, Curp, CLAVE_EMPRESA, CLAVE_SUCURSAL, CLAVE_DEPARTAMENTO, CLAVE_PUESTO, CLAVE_CENTROC from {1} where (num_doc > 0) and ((EstatusMigracionEspirit is null) or (EstatusMigracionEspirit = 0)) ;", Registros, strEmployeesHeader);

            return SqlHelper.ExecuteDatatable(strQuery, CONFIG.CONN_STRING_BOOK);
        }

        public DataTable GetCountEmployees()
        {
            CLS_MAESTRA dalMinetra = new CLS_MAESTRA();
            String strEmployeesHeader = dalMinetra.GetHeaderTableName("eEmployee");
            // Returns one row with a column named NumEmpleado that holds the count. COUNT skips
            // rows whose NumEmpleado is null.
            string strQuery = string.Format("select COUNT(NumEmpleado) as NumEmpleado from {0} where (num_doc > 0) and ((EstatusMigracionEspirit is null) or (EstatusMigracionEspirit = 0)) ;", strEmployeesHeader);

            return SqlHelper.ExecuteDatatable(strQuery, CONFIG.CONN_STRING_BOOK);
        }

        public DataTable GetCatalogos()
        {
            CLS_MAESTRA dalMinetra = new CLS_MAESTRA();
            String strEmployeesHeader = dalMinetra.GetHeaderTableName("eEmployee");
            // Returns each distinct company, employer-registration, department, position and union
            // combination, written in uppercase. Unlike the other employee reads, this query has
            // no num_doc > 0 condition.
            string strQuery = string.Format("select UPPER(RazonSocial) as RazonSocial, UPPER(RFCEmpresa) as RFCEmpresa, UPPER(RegistroPatronal) as RegistroPatronal, UPPER(Departamento) as Departamento, UPPER(Puesto) as Puesto, UPPER(Sindicalizado) as Sindicalizado from {0} where ((EstatusMigracionEspirit = 0) or (EstatusMigracionEspirit is null)) group by RazonSocial, RFCEmpresa, RegistroPatronal, Departamento, Puesto, Sindicalizado ;", strEmployeesHeader);

            return SqlHelper.ExecuteDatatable(strQuery, CONFIG.CONN_STRING_BOOK);
        }

        public int MarcaEmployeeEspirit(string CveTrabajador)
        {
            CLS_MAESTRA dalMinetra = new CLS_MAESTRA();
            String strEmployeesHeader = dalMinetra.GetHeaderTableName("eEmployee");
            // Marks every row with this employee number, including duplicates. This removes them
            // from GetEmployeesAll, GetTopEmployeesAll, GetCountEmployees and GetCatalogos.
            string strQuery = string.Format("update {0} set EstatusMigracionEspirit = 1 where (num_doc > 0) and (NumEmpleado = '{1}') ;", strEmployeesHeader, EscapeSqlText(CveTrabajador));
            SqlHelper.ExecuteNonQuery(strQuery, CONFIG.CONN_STRING_BOOK);

            // Returns 0 whatever number of rows changed.
            return 0;
        }

        public int ImportaClaveEmpresa(DataRow row)
        {
            // A null row does nothing and still returns 0.
            if (row != null)
            {
                CLS_MAESTRA dalMinetra = new CLS_MAESTRA();
                String strEmployeesHeader = dalMinetra.GetHeaderTableName("eEmployee");
                // Sets the company key for all employees of that company RFC. Rows change only
                // when EstatusMigracionEspirit is exactly 0; rows where it is null are left alone,
                // even though the read methods treat null like 0.
                string strQuery = string.Format("update {0} set CLAVE_EMPRESA = '{1}' where (RFCEmpresa = '{2}') and (EstatusMigracionEspirit = 0) ;", strEmployeesHeader, EscapeSqlText(row["clave_empresa"]), EscapeSqlText(row["rfc"]));
                SqlHelper.ExecuteNonQuery(strQuery, CONFIG.CONN_STRING_BOOK);
            }

            return 0;
        }

        public int ImportaClaveSucursal(DataRow row)
        {
            if (row != null)
            {
                CLS_MAESTRA dalMinetra = new CLS_MAESTRA();
                String strEmployeesHeader = dalMinetra.GetHeaderTableName("eEmployee");
                // The row's nombre is compared with RazonSocial. The match also needs
                // clave_empresa, which ImportaClaveEmpresa writes, so the company keys have to be
                // imported before the branch keys or no rows change.
                string strQuery = string.Format("update {0} set CLAVE_SUCURSAL = '{1}' where (RazonSocial = '{2}') and (clave_empresa = '{3}') and (RFCEmpresa = '{4}') and (EstatusMigracionEspirit = 0) ;", strEmployeesHeader, EscapeSqlText(row["clave_sucursal"]), EscapeSqlText(row["nombre"]), EscapeSqlText(row["clave_empresa"]), EscapeSqlText(row["rfc"]));
                SqlHelper.ExecuteNonQuery(strQuery, CONFIG.CONN_STRING_BOOK);
            }

            return 0;
        }

        public int ImportaClaveDeptoPuesto(DataRow row)
        {
            if (row != null)
            {
                CLS_MAESTRA dalMinetra = new CLS_MAESTRA();
                String strEmployeesHeader = dalMinetra.GetHeaderTableName("eEmployee");
                // The employee columns are uppercased before the comparison, but nom_depto and
                // nom_pue are used as given. They match the uppercase names that GetCatalogos
                // returns.
                string strQuery = string.Format("update {0} set CLAVE_DEPARTAMENTO = '{1}', CLAVE_PUESTO = '{2}', CLAVE_CENTROC = '{3}' where (upper(departamento) = '{4}') and (upper(puesto) = '{5}') and (RFCEmpresa = '{6}') and (EstatusMigracionEspirit = 0) ;",
                    strEmployeesHeader,
                    EscapeSqlText(row["clave_depto"]),
                    EscapeSqlText(row["cve_pue"]),
                    EscapeSqlText(row["clave_centroc"]),
                    EscapeSqlText(row["nom_depto"]),
                    EscapeSqlText(row["nom_pue"]),
                    EscapeSqlText(row["rfc"]));

                SqlHelper.ExecuteNonQuery(strQuery, CONFIG.CONN_STRING_BOOK);
            }

            return 0;
        }

        /// <summary>
        /// Only the first true flag is used: clients come before suppliers, and suppliers before
        /// employees. If all three flags are false, strQuery stays empty and is still sent to
        /// SqlHelper.
        /// </summary>
        public DataTable GetRFCsFromBooks(bool GetClients, bool GetSuppliers, bool GetEmployees)        {
            CLS_MAESTRA dalMinetra = new CLS_MAESTRA();
            string strQuery = string.Empty;

            if (GetClients)
            {
                String strClientsHeader = dalMinetra.GetHeaderTableName("eClient");
                String strEmployeesHeader = dalMinetra.GetHeaderTableName("eEmployee");

                strQuery = string.Format("select {0}, ", "RFC");
                strQuery += string.Format("{0} as [Nombre], ", "RazonSocial");
                // Client rows get blank employee columns so the two selects have the same shape
                // for the UNION, which also removes duplicate rows.
                strQuery += string.Format("'' as {0}, ", "NumEmpleado");
                strQuery += string.Format("'' as {0}, ", "NumSeguridadSocial");
                strQuery += string.Format("'' as {0} ", "Departamento");
                strQuery += string.Format(" from {0} where num_doc>0 ", strClientsHeader);
                // With no format arguments, this adds just the word UNION.
                strQuery += string.Format(" UNION ", new object[] { });
                strQuery += string.Format("select {0}, ", "RFC");
                strQuery += string.Format("{0}, ", "Nombre");
                strQuery += string.Format("{0}, ", "NumEmpleado");
                strQuery += string.Format("{0}, ", "NumSeguridadSocial");
                strQuery += string.Format("{0} ", "Departamento");
                strQuery += string.Format(" from {0} where num_doc>0 ", strEmployeesHeader);
            }
            else if (GetSuppliers)
            {
                String strSuppliersHeader = dalMinetra.GetHeaderTableName("eSupplier");

                // The supplier result has only RFC and RazonSocial, unlike the five columns of the
                // other two branches.
                strQuery = string.Format("select {0}, ", "RFC");
                strQuery += string.Format("{0} ", "RazonSocial");
                strQuery += string.Format(" from {0} where num_doc>0 ;", strSuppliersHeader);
            }
            else if (GetEmployees)
            {
                String strEmployeesHeader = dalMinetra.GetHeaderTableName("eEmployee");

                strQuery = string.Format("select {0}, ", "RFC");
                strQuery += string.Format("{0}, ", "Nombre");
                strQuery += string.Format("{0}, ", "NumEmpleado");
                strQuery += string.Format("{0}, ", "NumSeguridadSocial");
                strQuery += string.Format("{0} ", "Departamento");
                strQuery += string.Format(" from {0} where num_doc>0 ;", strEmployeesHeader);
            }

            return SqlHelper.ExecuteDatatable(strQuery, CONFIG.CONN_STRING_BOOK);
        }

        #endregion Métodos Sobrecargados        
    }
}
