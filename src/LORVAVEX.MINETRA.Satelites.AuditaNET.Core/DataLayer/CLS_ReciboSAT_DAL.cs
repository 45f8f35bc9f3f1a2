/*
 * Maps a parsed payroll receipt and its invoice into a one-row DataTable, and links stored receipt
 * rows to their invoice rows by UUID. FillRecibo12SAT reads a version 1.2 payroll complement and
 * FillRecibo11SAT reads a version 1.1 payroll entity. Both start from CreateStructTableRecibo, so
 * their rows share one column layout. ActualizarComprobanteIdXUUID is separate from the fill
 * methods: it resolves physical table names through CLS_MAESTRA and then runs two UPDATE
 * statements in a single batch. The connection string comes from the base class unless a
 * system-wide one is configured.
 */
using System;
using System.Data;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_2;
using LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer
{
    /// <summary>
    /// Reuses the receipt data layer from the base class. It swaps in its own book name and
    /// field-name set, so base members that read BookName or FieldName work against the SAT receipt
    /// book.
    /// </summary>
    public class CLS_ReciboSAT_DAL : LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_ReciboDAL
    {


        /// <summary>
        /// ActualizarComprobanteIdXUUID passes this book name to CLS_MAESTRA.GetHeaderTableName to
        /// find the header table it updates.
        /// </summary>
        public override string BookName
        {
            get { return "gRecibosSAT"; }
        }

        /// <summary>
        /// A single instance is created with the object and handed out through the FieldName
        /// override. Every read of FieldName returns this same object, typed as the base FieldNames
        /// class.
        /// </summary>
        private CLS_RecbioSATFieldNames _FieldNames = new CLS_RecbioSATFieldNames();
        public override Guardata.Core.EntityObjects.CLS_ReciboInfo.FieldNames FieldName
        {
            get { return _FieldNames; }
        }

        /// <summary>
        /// Holds an empty string until ActualizarComprobanteIdXUUID resolves it. It is overwritten
        /// on every call to that method.
        /// </summary>
        private string HeaderTableName = string.Empty;

        /// <summary>
        /// The base constructor runs first. Its connection string is replaced only when the global
        /// system connection string is non-null and non-empty; otherwise the base value stays.
        /// </summary>
        public CLS_ReciboSAT_DAL()
            : base()
        {
            if (!string.IsNullOrEmpty(LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString))
                this.ConnectionString = LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString;
        }

        /// <summary>
        /// Doubles every single quote so a value can sit inside a quoted SQL literal. For example,
        /// O'Neil becomes O''Neil. A null input returns null.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Links payroll receipts to their invoice. Every receipt row whose CLAVENOMINASAT equals
        /// claveNomina and whose NUM_DOC is positive gets the invoice book id and the invoice
        /// NUM_DOC found by uuid. The gMaestraSAT rows carrying that uuid are then stamped with the
        /// same payroll key.
        /// </summary>
        public void ActualizarComprobanteIdXUUID(String claveNomina, String uuid)
        {
            LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA oComp = new CoreFoundation.eBOOK.DataLayer.CLS_MAESTRA() { ConnectionString = this.ConnectionString };
            // All three table names are looked up at call time from book names, so this method
            // depends on CLS_MAESTRA knowing gRecibosSAT, gMaestraSAT and gComprobanteSATENC.
            this.HeaderTableName = oComp.GetHeaderTableName(this.BookName);
            String tablaMaestraSAT = oComp.GetHeaderTableName("gMaestraSAT");
            String tablaComprobante = oComp.GetHeaderTableName("gComprobanteSATENC");
            // The numeric id of the invoice book is written into COMPROBANTEBOOKIDSAT, so a
            // receipt row records which book its linked document lives in.
            int iCompBook = oComp.GetBookIdbyTableName(tablaComprobante);
            String claveNominaSql = EscapeSqlLiteral(claveNomina);
            String uuidSql = EscapeSqlLiteral(uuid);

            // Placeholders are {0} receipt table, {1} invoice table, {2} book id, {3} escaped
            // payroll key, {4} escaped uuid. The subquery takes TOP 1 NUM_DOC among invoice rows
            // with a positive NUM_DOC. When no row matches, COMPROBANTEIDSAT is set to NULL while
            // the book id is still written.
            String SQL = String.Format(
            "UPDATE {0} SET {0}.COMPROBANTEBOOKIDSAT={2}, {0}.COMPROBANTEIDSAT=(SELECT TOP 1 {1}.NUM_DOC FROM {1} WHERE {1}.UUIDSAT='{4}' AND {1}.NUM_DOC > 0) " +
            "WHERE {0}.NUM_DOC > 0 AND {0}.CLAVENOMINASAT='{3}';",
            this.HeaderTableName, tablaComprobante, iCompBook, claveNominaSql, uuidSql);
            // Appended after a newline so both statements travel in one batch and one
            // ExecuteNonQuery call.
            SQL += "\n" + String.Format("UPDATE {0} SET ClaveNominaSAT='{1}' WHERE UUIDSAT='{2}' ;", tablaMaestraSAT, claveNominaSql, uuidSql);

            LORVAVEX.PROCNASA.DataAccess.SqlHelper.ExecuteNonQuery(SQL, this.ConnectionString);
        }

        /// <summary>
        /// Builds a one-row table from a version 1.2 payroll complement. Null Emisor, EntidadSNCF
        /// or Receptor sections are filled with empty strings and zeros instead.
        /// Comprobante.Conceptos must hold at least one element, because element 0 supplies both
        /// ConceptoPagoSAT and the tail of ClaveNominaSAT.
        /// </summary>
        public DataTable FillRecibo12SAT(CFDLib.Entities.Complementos.Nomina12.NominaEntity Nomina, Comprobante Comprobante, String UUID)
        {
            DataTable dt = CreateStructTableRecibo();
            DataRow dr = dt.NewRow();

            //NOMINA
            dr["VersionSAT"] = Nomina.Version;
            dr["TipoNominaSAT"] = Nomina.TipoNomina;
            // Pay dates with a year below 1753 are replaced by DateTime.MinValue. Dates in 1753 or
            // later pass through unchanged.
            dr["FechaPagoSAT"] = ((Nomina.FechaPago.Year < 1753 ? DateTime.MinValue : Nomina.FechaPago));
            dr["FechaInicialPagoSAT"] = ((Nomina.FechaInicialPago.Year < 1753 ? DateTime.MinValue : Nomina.FechaInicialPago));
            dr["FechaFinalPagoSAT"] = ((Nomina.FechaFinalPago.Year < 1753 ? DateTime.MinValue : Nomina.FechaFinalPago));
            dr["NumDiasPagadosSAT"] = (Nomina.NumDiasPagados);

            if (Nomina.Emisor != null)
            {

                // Each optional text field follows the same pattern: null or empty becomes
                // string.Empty. The column therefore never receives a null from these assignments.
                dr["EmisorCurpSAT"] = (string.IsNullOrEmpty(Nomina.Emisor.Curp) ? string.Empty : Nomina.Emisor.Curp);
                dr["RegistroPatronalSAT"] = (string.IsNullOrEmpty(Nomina.Emisor.RegistroPatronal) ? string.Empty : Nomina.Emisor.RegistroPatronal);
                dr["RfcPatronOrigenSAT"] = (string.IsNullOrEmpty(Nomina.Emisor.RfcPatronOrigen) ? string.Empty : Nomina.Emisor.RfcPatronOrigen);

                if (Nomina.Emisor.EntidadSNCF != null)
                {
                    dr["OrigenRecursoSAT"] = (string.IsNullOrEmpty(Nomina.Emisor.EntidadSNCF.OrigenRecurso) ? string.Empty : Nomina.Emisor.EntidadSNCF.OrigenRecurso);

                    // The cast to object lets both branches of the conditional share one type. A
                    // null MontoRecursoPropio is then stored as the integer 0.
                    dr["MontoRecursoPropioSAT"] = ((Nomina.Emisor.EntidadSNCF.MontoRecursoPropio != null) ? Nomina.Emisor.EntidadSNCF.MontoRecursoPropio : (object)0);
                }
                else
                {
                    dr["OrigenRecursoSAT"] = string.Empty;
                    dr["MontoRecursoPropioSAT"] = 0;
                }
            }
            else
            {
                dr["EmisorCurpSAT"] = string.Empty;
                dr["RegistroPatronalSAT"] = string.Empty;
                dr["RfcPatronOrigenSAT"] = string.Empty;
                dr["OrigenRecursoSAT"] = string.Empty;
                dr["MontoRecursoPropioSAT"] = 0;
            }

            if (Nomina.Receptor != null)
            {
                dr["CURPSAT"] = (string.IsNullOrEmpty(Nomina.Receptor.Curp) ? string.Empty : Nomina.Receptor.Curp);
                dr["NumSeguridadSocialSAT"] = (string.IsNullOrEmpty(Nomina.Receptor.NumSeguridadSocial) ? string.Empty : Nomina.Receptor.NumSeguridadSocial);
                // Only the default DateTime, year 1, is replaced here, and it becomes 1754-01-01
                // at midnight. Any other year, even one below 1753, is kept as is, unlike the pay
                // dates above.
                dr["FechaInicioRelLaboralSAT"] = (Nomina.Receptor.FechaInicioRelLaboral.Year == 1 ? new DateTime(1754, 01, 01) : Nomina.Receptor.FechaInicioRelLaboral);
                dr["AntiguedadSAT"] = (string.IsNullOrEmpty(Nomina.Receptor.Antigüedad) ? string.Empty : Nomina.Receptor.Antigüedad);
                dr["TipoContratoSAT"] = (string.IsNullOrEmpty(Nomina.Receptor.TipoContrato) ? string.Empty : Nomina.Receptor.TipoContrato);
                dr["SindicalizadoSAT"] = (string.IsNullOrEmpty(Nomina.Receptor.Sindicalizado) ? string.Empty : Nomina.Receptor.Sindicalizado);
                dr["TipoJornadaSAT"] = (string.IsNullOrEmpty(Nomina.Receptor.TipoJornada) ? string.Empty : Nomina.Receptor.TipoJornada);
                dr["TipoRegimenSAT"] = (string.IsNullOrEmpty(Nomina.Receptor.TipoRegimen) ? string.Empty : Nomina.Receptor.TipoRegimen);
                dr["NumEmpleadoSAT"] = (string.IsNullOrEmpty(Nomina.Receptor.NumEmpleado) ? string.Empty : Nomina.Receptor.NumEmpleado);
                dr["DepartamentoSAT"] = (string.IsNullOrEmpty(Nomina.Receptor.Departamento) ? string.Empty : Nomina.Receptor.Departamento);
                dr["PuestoSAT"] = (string.IsNullOrEmpty(Nomina.Receptor.Puesto) ? string.Empty : Nomina.Receptor.Puesto);
                dr["RiesgoPuestoSAT"] = (string.IsNullOrEmpty(Nomina.Receptor.RiesgoPuesto) ? string.Empty : Nomina.Receptor.RiesgoPuesto);
                dr["PeriodicidadPagoSAT"] = (string.IsNullOrEmpty(Nomina.Receptor.PeriodicidadPago) ? string.Empty : Nomina.Receptor.PeriodicidadPago);
                dr["BancoSAT"] = (string.IsNullOrEmpty(Nomina.Receptor.Banco) ? string.Empty : Nomina.Receptor.Banco);
                dr["CuentaBancariaSAT"] = (string.IsNullOrEmpty(Nomina.Receptor.CuentaBancaria) ? string.Empty : Nomina.Receptor.CuentaBancaria);
                // A null salary is written as 0; otherwise the value itself is stored.
                dr["SalarioBaseCotAporSAT"] = (Nomina.Receptor.SalarioBaseCotApor != null ? Nomina.Receptor.SalarioBaseCotApor : (object)0);
                dr["SalarioDiarioIntegradoSAT"] = (Nomina.Receptor.SalarioDiarioIntegrado != null ? Nomina.Receptor.SalarioDiarioIntegrado : (object)0);
                dr["ClaveEntFedSAT"] = (string.IsNullOrEmpty(Nomina.Receptor.ClaveEntFed) ? string.Empty : Nomina.Receptor.ClaveEntFed);

                //SUBCONTRATACION
                dr["SubRFCLaboraSAT"] = string.Empty;
                // This version never reads subcontracting data. These two columns are always the
                // empty string and 0, whichever branch runs.
                dr["SubPorcentajeTiempoSAT"] = 0;
            }
            else
            {
                // With no Receptor, each employee column gets an empty string, a zero or
                // DateTime.MinValue. No column in this block is left unset.
                dr["CURPSAT"] = string.Empty;
                dr["NumSeguridadSocialSAT"] = string.Empty;
                dr["FechaInicioRelLaboralSAT"] = DateTime.MinValue;
                dr["AntiguedadSAT"] = string.Empty;
                dr["TipoContratoSAT"] = string.Empty;
                dr["SindicalizadoSAT"] = string.Empty;
                dr["TipoJornadaSAT"] = string.Empty;
                dr["TipoRegimenSAT"] = string.Empty;
                dr["NumEmpleadoSAT"] = string.Empty;
                dr["DepartamentoSAT"] = string.Empty;
                dr["PuestoSAT"] = string.Empty;
                dr["RiesgoPuestoSAT"] = string.Empty;
                dr["PeriodicidadPagoSAT"] = string.Empty;
                dr["BancoSAT"] = string.Empty;
                dr["CuentaBancariaSAT"] = string.Empty;
                dr["SalarioBaseCotAporSAT"] = 0;
                dr["SalarioDiarioIntegradoSAT"] = 0;
                dr["ClaveEntFedSAT"] = string.Empty;

                //SUBCONTRATACION
                dr["SubRFCLaboraSAT"] = string.Empty;
                dr["SubPorcentajeTiempoSAT"] = 0;

                dr["SalarioDiarioIntegradoSAT"] = 0;
                dr["ClaveEntFedSAT"] = string.Empty;
            }

            // Series_FoliosSAT is the plain concatenation of serie and folio. For example, serie A
            // and folio 123 give A123.
            dr["Series_FoliosSAT"] = Comprobante.serie + Comprobante.folio;
            dr["FolioSAT"] = Comprobante.folio;
            dr["SerieSAT"] = Comprobante.serie;
            dr["SucursalSAT"] = 1;
            dr["MonedaSAT"] = Comprobante.Moneda;
            // TipoCambio is converted with Convert.ToDecimal when present and defaults to 0 when
            // null.
            dr["TipodeCambioSAT"] = (Comprobante.TipoCambio != null ? Convert.ToDecimal(Comprobante.TipoCambio) : 0);
            dr["NoControlSAT"] = string.Empty;
            // Free-text invoice fields go through PROCNASA.Funciones.sqlEscape before storage.
            // RFC, exterior and interior numbers, state, country and postal code are copied as
            // read.
            dr["MetodoPagoSAT"] = PROCNASA.Funciones.sqlEscape(Comprobante.metodoDePago);
            dr["CondicionesDePagoSAT"] = PROCNASA.Funciones.sqlEscape(Comprobante.condicionesDePago);
            dr["FormaPagoSAT"] = PROCNASA.Funciones.sqlEscape(Comprobante.formaDePago);
            dr["RFCSAT"] = Comprobante.Receptor.rfc;
            dr["RazonSocialSAT"] = PROCNASA.Funciones.sqlEscape(Comprobante.Receptor.nombre);
            dr["CalleSAT"] = PROCNASA.Funciones.sqlEscape(Comprobante.Receptor.Domicilio.calle);
            dr["NoExteriorSAT"] = Comprobante.Receptor.Domicilio.noExterior;
            dr["NoInteriorSAT"] = Comprobante.Receptor.Domicilio.noInterior;
            dr["ReferenciaSAT"] = PROCNASA.Funciones.sqlEscape(Comprobante.Receptor.Domicilio.referencia);
            dr["ColoniaSAT"] = PROCNASA.Funciones.sqlEscape(Comprobante.Receptor.Domicilio.colonia);
            dr["LocalidadSAT"] = PROCNASA.Funciones.sqlEscape(Comprobante.Receptor.Domicilio.localidad);
            dr["MunicipioSAT"] = PROCNASA.Funciones.sqlEscape(Comprobante.Receptor.Domicilio.municipio);
            dr["EstadoSAT"] = Comprobante.Receptor.Domicilio.estado;
            dr["PaisSAT"] = Comprobante.Receptor.Domicilio.pais;
            dr["CodigoPostalSAT"] = Comprobante.Receptor.Domicilio.codigoPostal;
            dr["EmailSAT"] = string.Empty;
            // Subtotal adds perceptions and other payments. For example, TotalPercepciones 1000
            // and TotalOtrosPagos 50 give 1050.
            dr["SubtotalSAT"] = Nomina.TotalPercepciones + Nomina.TotalOtrosPagos;
            dr["IVAImporteSAT"] = 0;
            dr["ErrorMessageSAT"] = "Importado OK";
            // Continuing the example with TotalDeducciones 200: 1000 - 200 + 50 gives 850.
            // IVAImporteSAT above is fixed at 0.
            dr["TotalSAT"] = Nomina.TotalPercepciones - Nomina.TotalDeducciones + Nomina.TotalOtrosPagos;
            dr["ConceptoPagoSAT"] = PROCNASA.Funciones.sqlEscape(Comprobante.Conceptos[0].descripcion);
            // The payroll key joins six parts with no separators: receiver RFC, employee number,
            // start date as yyyyMMdd, end date as yyyyMMdd, the UUID with hyphens removed, and the
            // first concept description with spaces removed. For example, UUID A1-B2 and
            // description Pago nomina contribute A1B2 and Pagonomina. ActualizarComprobanteIdXUUID
            // matches rows by this same key.
            dr["ClaveNominaSAT"] = string.Format("{0}{1}{2}{3}{4}{5}", Comprobante.Receptor.rfc, Nomina.Receptor.NumEmpleado, Nomina.FechaInicialPago.ToString("yyyyMMdd"), Nomina.FechaFinalPago.ToString("yyyyMMdd"), UUID.Replace("-", ""), Comprobante.Conceptos[0].descripcion.Replace(" ", ""));

            // Overtime and incapacity columns are always the text "0" here. No values are read
            // from the complement for them.
            dr["DiasHorasExtraSAT"] = "0";
            dr["HorasExtraSAT"] = "0";
            dr["ImportePagadoHorasExtraSAT"] = "0";
            dr["TipoHorasExtraSAT"] = "0";


            dr["DescuentoIncapacidadSAT"] = "0";
            dr["DiasIncapacidadSAT"] = "0";
            dr["TipoIncapacidadSAT"] = "0";

            // The row stays detached until this Add. The returned table always holds exactly one
            // row, and its columns are the ones CreateStructTableRecibo defines.
            dt.Rows.Add(dr);
            return dt;
        }

        /// <summary>
        /// Builds the same one-row layout from a version 1.1 payroll entity. Several columns are
        /// never assigned here and stay DBNull, such as TipoNominaSAT, SindicalizadoSAT,
        /// CuentaBancariaSAT, ClaveEntFedSAT, SubRFCLaboraSAT and TipoPercepcion_DeduccionSAT. Like
        /// the 1.2 version, it needs at least one element in Comprobante.Conceptos.
        /// </summary>
        public DataTable FillRecibo11SAT(CFDLib.Entities.NominaEntity Nomina11, Comprobante Comprobante, String UUID)
        {
            DataTable dt = CreateStructTableRecibo();
            DataRow dr = dt.NewRow();
            // Replacement value for any date in this method whose year is below 1753. Unlike the
            // 1.2 method, it is 1754-01-01 at noon, not DateTime.MinValue.
            DateTime fechaNull = new DateTime(1754, 1, 1, 12, 0, 0);
            dr["VersionSAT"] = Nomina11.Version;
            dr["Series_FoliosSAT"] = Comprobante.serie + Comprobante.folio;
            dr["FolioSAT"] = Comprobante.folio;
            dr["SerieSAT"] = Comprobante.serie;
            dr["SucursalSAT"] = 1;
            dr["MonedaSAT"] = PROCNASA.Funciones.sqlEscape(Comprobante.Moneda);
            dr["TipodeCambioSAT"] = (Comprobante.TipoCambio != null ? Convert.ToDecimal(Comprobante.TipoCambio) : 0);
            dr["NoControlSAT"] = string.Empty;
            dr["MetodoPagoSAT"] = PROCNASA.Funciones.sqlEscape(Comprobante.metodoDePago);
            dr["CondicionesDePagoSAT"] = PROCNASA.Funciones.sqlEscape(Comprobante.condicionesDePago);
            dr["FormaPagoSAT"] = PROCNASA.Funciones.sqlEscape(Comprobante.formaDePago);
            dr["RFCSAT"] = Comprobante.Receptor.rfc;
            dr["RazonSocialSAT"] = PROCNASA.Funciones.sqlEscape(Comprobante.Receptor.nombre);
            dr["CalleSAT"] = PROCNASA.Funciones.sqlEscape(Comprobante.Receptor.Domicilio.calle);
            dr["NoExteriorSAT"] = Comprobante.Receptor.Domicilio.noExterior;
            dr["NoInteriorSAT"] = Comprobante.Receptor.Domicilio.noInterior;
            dr["ReferenciaSAT"] = PROCNASA.Funciones.sqlEscape(Comprobante.Receptor.Domicilio.referencia);
            dr["ColoniaSAT"] = PROCNASA.Funciones.sqlEscape(Comprobante.Receptor.Domicilio.colonia);
            dr["LocalidadSAT"] = PROCNASA.Funciones.sqlEscape(Comprobante.Receptor.Domicilio.localidad);
            dr["MunicipioSAT"] = PROCNASA.Funciones.sqlEscape(Comprobante.Receptor.Domicilio.municipio);
            dr["EstadoSAT"] = PROCNASA.Funciones.sqlEscape(Comprobante.Receptor.Domicilio.estado);
            dr["PaisSAT"] = PROCNASA.Funciones.sqlEscape(Comprobante.Receptor.Domicilio.pais);
            dr["CodigoPostalSAT"] = Comprobante.Receptor.Domicilio.codigoPostal;
            dr["EmailSAT"] = string.Empty;
            // Subtotal is exempt plus taxed perceptions, and a null PercepcionesEntity counts as
            // 0. For example, exempt 300 and taxed 700 give 1000.
            dr["SubtotalSAT"] = (Nomina11.PercepcionesEntity != null ? Nomina11.PercepcionesEntity.TotalExento : 0) + (Nomina11.PercepcionesEntity != null ? Nomina11.PercepcionesEntity.TotalGravado : 0);
            dr["ErrorMessageSAT"] = "Importado OK";
            // Total is the perception sum minus the deduction sum. Continuing the example with
            // deductions of exempt 50 and taxed 150: 1000 - 200 gives 800. A null
            // DeduccionesEntity subtracts 0.
            dr["TotalSAT"] = ((Nomina11.PercepcionesEntity != null ? Nomina11.PercepcionesEntity.TotalExento : 0) + (Nomina11.PercepcionesEntity != null ? Nomina11.PercepcionesEntity.TotalGravado : 0)) - ((Nomina11.DeduccionesEntity != null ? Nomina11.DeduccionesEntity.TotalExento : 0) + (Nomina11.DeduccionesEntity != null ? Nomina11.DeduccionesEntity.TotalGravado : 0));
            dr["ConceptoPagoSAT"] = PROCNASA.Funciones.sqlEscape(Comprobante.Conceptos[0].descripcion);
            dr["RegistroPatronalSAT"] =  Nomina11.RegistroPatronal;
            dr["NumEmpleadoSAT"] = Nomina11.NumEmpleado;
            dr["CURPSAT"] = Nomina11.Curp;
            dr["TipoRegimenSAT"] = Nomina11.TipoRegimen;
            dr["NumSeguridadSocialSAT"] = Nomina11.NumSeguridadSocial;
            // The three pay dates and the employment start date below all use the same
            // year-below-1753 test and the fechaNull replacement.
            dr["FechaPagoSAT"] = (Nomina11.FechaPago.Year < 1753 ? fechaNull : Nomina11.FechaPago);
            dr["FechaInicialPagoSAT"] = (Nomina11.FechaInicialPago.Year < 1753 ? fechaNull : Nomina11.FechaInicialPago);
            dr["FechaFinalPagoSAT"] = (Nomina11.FechaFinalPago.Year < 1753 ? fechaNull : Nomina11.FechaFinalPago);
            dr["NumDiasPagadosSAT"] = Nomina11.NumDiasPagados;
            dr["DepartamentoSAT"] = Nomina11.Departamento;
            // CLABESAT is filled only by this method. FillRecibo12SAT leaves it DBNull and writes
            // CuentaBancariaSAT instead.
            dr["CLABESAT"] = Nomina11.Clabe;
            dr["BancoSAT"] = Nomina11.Banco;
            dr["FechaInicioRelLaboralSAT"] = (Nomina11.FechaInicioRelLaboral.Year < 1753 ? fechaNull : Nomina11.FechaInicioRelLaboral);
            dr["AntiguedadSAT"] = Nomina11.Antiguedad;
            dr["PuestoSAT"] = Nomina11.Puesto;
            dr["TipoContratoSAT"] = Nomina11.TipoContrato;
            dr["TipoJornadaSAT"] = Nomina11.TipoJornada;
            dr["PeriodicidadPagoSAT"] = Nomina11.PeriodicidadPago;
            // Built exactly as in FillRecibo12SAT, from the 1.1 employee number and pay dates.
            // Both versions therefore produce keys in the same format.
            dr["ClaveNominaSAT"] = string.Format("{0}{1}{2}{3}{4}{5}", Comprobante.Receptor.rfc, Nomina11.NumEmpleado, Nomina11.FechaInicialPago.ToString("yyyyMMdd"), Nomina11.FechaFinalPago.ToString("yyyyMMdd"), UUID.Replace("-", ""), Comprobante.Conceptos[0].descripcion.Replace(" ", ""));

            dr["SalarioBaseCotAporSAT"] = Nomina11.SalarioBaseCotApoor;
            dr["RiesgoPuestoSAT"] = Nomina11.RiesgoPuesto;
            dr["SalarioDiarioIntegradoSAT"] = Nomina11.SalarioDiarioIntegrado;

            // Overtime, incapacity, VAT, own-resource amount and subcontracting percentage are set
            // to the text "0" rather than the integer 0 used in the 1.2 method. In these
            // string-typed columns both end up as "0".
            dr["DiasHorasExtraSAT"] = "0";
            dr["HorasExtraSAT"] = "0";
            dr["ImportePagadoHorasExtraSAT"] = "0";
            dr["HorasExtraSAT"] = "0";
            dr["TipoHorasExtraSAT"] = "0";
            dr["DescuentoIncapacidadSAT"] = "0";
            dr["DiasIncapacidadSAT"] = "0";
            dr["TipoIncapacidadSAT"] = "0";
            dr["IVAImporteSAT"] = "0";
            dr["MontoRecursoPropioSAT"] = "0";
            // SUBCONTRATACION
            dr["SubPorcentajeTiempoSAT"] = "0";
        
            dt.Rows.Add(dr);
            return dt;
        }


        /// <summary>       
        /// Obtiene estructura vacia para estructura de Recibos
        /// </summary>       
        /// <value>estructura.</value>
        private DataTable CreateStructTableRecibo()
        {
            // Each column is added by name only, so DataTable gives it the default string type.
            // Every value the fill methods assign is therefore stored as its string form: numbers,
            // dates and the boxed zeros alike.
            DataTable dt = new DataTable();
            // The fill methods index every column by these exact names. Renaming or removing one
            // makes their assignments throw, and a new column stays DBNull unless a fill method
            // sets it.
            dt.Columns.Add("VersionSAT");
            dt.Columns.Add("TipoNominaSAT");
            dt.Columns.Add("FechaPagoSAT");
            dt.Columns.Add("FechaInicialPagoSAT");
            dt.Columns.Add("FechaFinalPagoSAT");
            dt.Columns.Add("NumDiasPagadosSAT");
            dt.Columns.Add("EmisorCurpSAT");
            dt.Columns.Add("RegistroPatronalSAT");
            dt.Columns.Add("RfcPatronOrigenSAT");
            dt.Columns.Add("OrigenRecursoSAT");
            dt.Columns.Add("MontoRecursoPropioSAT");
            dt.Columns.Add("CURPSAT");
            dt.Columns.Add("NumSeguridadSocialSAT");
            dt.Columns.Add("FechaInicioRelLaboralSAT");
            dt.Columns.Add("AntiguedadSAT");
            dt.Columns.Add("TipoContratoSAT");
            dt.Columns.Add("SindicalizadoSAT");
            dt.Columns.Add("TipoJornadaSAT");
            dt.Columns.Add("TipoRegimenSAT");
            dt.Columns.Add("NumEmpleadoSAT");
            dt.Columns.Add("DepartamentoSAT");
            dt.Columns.Add("PuestoSAT");
            dt.Columns.Add("RiesgoPuestoSAT");
            dt.Columns.Add("PeriodicidadPagoSAT");
            dt.Columns.Add("BancoSAT");
            dt.Columns.Add("CuentaBancariaSAT");
            dt.Columns.Add("SalarioBaseCotAporSAT");
            dt.Columns.Add("SalarioDiarioIntegradoSAT");
            dt.Columns.Add("ClaveEntFedSAT");
            dt.Columns.Add("SubRFCLaboraSAT");
            dt.Columns.Add("Series_FoliosSAT");
            dt.Columns.Add("FolioSAT");
            dt.Columns.Add("SerieSAT");
            dt.Columns.Add("SucursalSAT");
            dt.Columns.Add("MonedaSAT");
            dt.Columns.Add("TipodeCambioSAT");
            dt.Columns.Add("NoControlSAT");
            dt.Columns.Add("MetodoPagoSAT");
            dt.Columns.Add("CondicionesDePagoSAT");
            dt.Columns.Add("FormaPagoSAT");
            dt.Columns.Add("RFCSAT");
            dt.Columns.Add("RazonSocialSAT");
            dt.Columns.Add("CalleSAT");
            dt.Columns.Add("NoExteriorSAT");
            dt.Columns.Add("NoInteriorSAT");
            dt.Columns.Add("ReferenciaSAT");
            dt.Columns.Add("ColoniaSAT");
            dt.Columns.Add("LocalidadSAT");
            dt.Columns.Add("MunicipioSAT");
            dt.Columns.Add("EstadoSAT");
            dt.Columns.Add("PaisSAT");
            dt.Columns.Add("CodigoPostalSAT");
            dt.Columns.Add("EmailSAT");
            dt.Columns.Add("SubtotalSAT");
            dt.Columns.Add("IVAImporteSAT");
            dt.Columns.Add("ErrorMessageSAT");
            dt.Columns.Add("CLABESAT");
            dt.Columns.Add("TotalSAT");
            dt.Columns.Add("ConceptoPagoSAT");
            dt.Columns.Add("ClaveNominaSAT");
            dt.Columns.Add("DiasHorasExtraSAT");
            dt.Columns.Add("HorasExtraSAT");
            dt.Columns.Add("ImportePagadoHorasExtraSAT");
            dt.Columns.Add("TipoHorasExtraSAT");
            dt.Columns.Add("DescuentoIncapacidadSAT");
            dt.Columns.Add("DiasIncapacidadSAT");
            dt.Columns.Add("TipoIncapacidadSAT");
            // The column added after this one, TipoPercepcion_DeduccionSAT, is not written by
            // either fill method, so it stays DBNull in their results.
            dt.Columns.Add("SubPorcentajeTiempoSAT");
            //TIPO PERCEPCION O DEDUCCION
            dt.Columns.Add("TipoPercepcion_DeduccionSAT");
            return dt;
        }

    }
}
