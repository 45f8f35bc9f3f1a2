// Replacement for the maker's Guardata.Core LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_gMaestraBAL: the
// business layer of the master book of CFDIs (gMaestra). AuditaNET's CLS_gMaestraSAT_BAL derives from it (and sets
// gMaestraDAL to its own DAL); AuditaNET's install also uses it as is to register Guardata's book and the generic
// reports, which take the column names of the books to read (AuditaNET hands its SAT field names: the reports then read
// the satellite's books gMaestraSAT, gComprobanteSATENC, gRecibosSAT ..., see CLS_GuardataBooks.Flavor).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.PROCNASA.DataAccess;
using B = LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_GuardataBooks;
using CLS_ReciboInfo = LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_ReciboInfo;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    public class CLS_gMaestraBAL
    {
        private const string TemplateVersion = "1.0.0.0";
        private const string AnioQuestion = "@ANIO|Año|NUMERO";
        private static readonly string[] Meses = { "Enero", "Febrero", "Marzo", "Abril", "Mayo", "Junio", "Julio", "Agosto", "Septiembre", "Octubre", "Noviembre", "Diciembre" };

        public CLS_gMaestraBAL()
        {
            gMaestraDAL = new CLS_gMaestraDAL();
        }

        public CLS_gMaestraDAL gMaestraDAL { get; set; }

        public string ConnectionString
        {
            get { return gMaestraDAL.ConnectionString; }
            set { gMaestraDAL.ConnectionString = value; }
        }

        #region Records

        public virtual int Save(CLS_gMaestraInfo gMaestraInfo, string FullFileName, CLS_SqlCommandWithTransaction Transaction)
        {
            if (gMaestraInfo == null) return 0;
            if (gMaestraInfo.ID > 0)
            {
                gMaestraDAL.Update(gMaestraInfo);
                return gMaestraInfo.ID;
            }
            return gMaestraDAL.Insert(gMaestraInfo, gMaestraDAL.FieldName);
        }

        public virtual int Delete(int Id) { return gMaestraDAL.Delete(Id); }

        public virtual bool DesmarcarPoliza(List<string> Ids) { return gMaestraDAL.DesmarcarPoliza(Ids); }

        public virtual bool ExistComprobante(string UUID) { return gMaestraDAL.ExistComprobante(UUID); }

        public virtual List<CLS_gMaestraInfo> GetEntityObjects() { return gMaestraDAL.GetEntityObjects(); }

        public virtual CLS_gMaestraInfo GetEntityObjects(int Id) { return gMaestraDAL.GetEntityObjects(Id); }

        public virtual List<CLS_gMaestraInfo> GetEntityObjectsNoContablilizadas() { return gMaestraDAL.GetEntityObjectsNoContablilizadas(); }

        /// <summary>Vouchers of a month by origin and voucher type: count and amounts (cancelled ones only when asked).</summary>
        public virtual DataTable GetResumenMensual(int Anio, int Mes, bool MostrarCancelados, string Origen)
        {
            return Resumen(Anio, Mes, Origen, MostrarCancelados ? null : "0", "ResumenMensual");
        }

        /// <summary>The cancelled vouchers of a month by origin and voucher type; the table is named after the report.</summary>
        public virtual DataTable GetResumenMensualCancelados(int Anio, int Mes, string Origen, string NombreReporte)
        {
            return Resumen(Anio, Mes, Origen, "1", string.IsNullOrEmpty(NombreReporte) ? "ResumenMensualCancelados" : NombreReporte);
        }

        private DataTable Resumen(int Anio, int Mes, string Origen, string Cancelado, string Name)
        {
            CLS_gMaestraInfo.FieldNames f = gMaestraDAL.FieldName;
            string where = string.Format("{0} > 0 AND {1} = {2} AND {3} = {4}", CLS_GuardataSql.Key, f.Año, Anio, f.Mes, CLS_GuardataSql.Text(Mes >= 1 && Mes <= 12 ? Meses[Mes - 1] : Mes.ToString()));
            if (Cancelado != null) where += string.Format(" AND {0} = {1}", f.Cancelado, Cancelado);
            if (!string.IsNullOrEmpty(Origen) && Origen != "Todos") where += string.Format(" AND {0} = {1}", f.Origen, CLS_GuardataSql.Text(Origen));
            DataTable table = SqlHelper.ExecuteDatatable(string.Format(
                "SELECT {0} AS Origen, {1} AS TipoComprobante, COUNT(*) AS Comprobantes, SUM({2}) AS Subtotal, SUM({3}) AS Iva, SUM({4}) AS Total FROM {5} WHERE {6} GROUP BY {0}, {1} ORDER BY {0}, {1}",
                f.Origen, f.TipoComprobante, f.Subtotal, f.Iva, f.Total, B.Table(gMaestraDAL.BookName), where), ConnectionString) ?? new DataTable();
            table.TableName = Name;
            return table;
        }

        #endregion

        #region Book structure, columns, indexes and functions

        public virtual CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return B.Structure(AssemblyName, gMaestraDAL.BookName, "Maestra de comprobantes", TemplateVersion, GetTemplateFieldCollection());
        }

        public virtual CLS_Template_Field_Collection GetTemplateFieldCollection()
        {
            return B.Fields(null, 'E', gMaestraDAL.FieldName, typeof(CLS_gMaestraInfo));
        }

        public virtual void AltergMaestra() { gMaestraDAL.AltergMaestra(); }

        public virtual bool CreateAnioMesOrigenIndex() { return gMaestraDAL.CreateAnioMesOrigenIndex(); }
        public virtual string BuidQueryAnioMesOrigenIndex() { return gMaestraDAL.BuidQueryAnioMesOrigenIndex(); }
        public virtual bool CreateResumenAnualIndex() { return gMaestraDAL.CreateResumenAnualIndex(); }
        public virtual string BuildQueryResumenAnualIndex() { return gMaestraDAL.BuildQueryResumenAnualIndex(); }
        public virtual bool CreateComprobantesImportadosIndex() { return gMaestraDAL.CreateComprobantesImportadosIndex(); }
        public virtual string BuildQueryComprobantesImportadosIndex() { return gMaestraDAL.BuildQueryComprobantesImportadosIndex(); }
        public virtual bool CreateComprobantesConPagoIndex() { return gMaestraDAL.CreateComprobantesConPagoIndex(); }
        public virtual string BuildQueryComprobantesConPagoIndex() { return gMaestraDAL.BuildQueryComprobantesConPagoIndex(); }

        /// <summary>Creates the database function the reports use to order the month names of the book (Enero = 1 ...).</summary>
        public void VerifyDefaultFunctions()
        {
            string cases = string.Join(" ", Meses.Select((m, i) => string.Format("WHEN '{0}' THEN {1}", m, i + 1)));
            SqlHelper.ExecuteNonQuery(CLS_GuardataSql.CreateObject("dbo.fn_Guardata_MesNumero",
                "CREATE FUNCTION dbo.fn_Guardata_MesNumero(@Mes varchar(20)) RETURNS int AS BEGIN RETURN CASE LTRIM(RTRIM(@Mes)) " + cases + " ELSE 0 END END"),
                ConnectionString);
        }

        #endregion

        #region Generic reports

        /// <summary>The tables a generic report reads, by the flavour of the field names handed (Guardata's or a satellite's).</summary>
        private sealed class Books
        {
            internal readonly string Flavor, M, C, D, R, P, DR, IdgMaestra;

            internal Books(object MaestraFieldNames)
            {
                Flavor = B.Flavor(MaestraFieldNames, typeof(CLS_gMaestraInfo.FieldNames));
                M = B.Table("gMaestra" + Flavor);
                C = B.Table("gComprobante" + Flavor + "ENC");
                D = B.DetailTable("gComprobante" + Flavor + "ENC");
                R = B.Table("gRecibos" + Flavor);
                P = B.Table("ComplementosPagosPago" + Flavor);
                DR = B.Table("ComplementosPagosDoctoRelacionado" + Flavor);
                IdgMaestra = "IdgMaestra" + Flavor;
            }
        }

        private static string Year(CLS_gMaestraInfo.FieldNames m, string Alias)
        {
            return string.Format("{0}.NUM_DOC > 0 AND {0}.{1} = @ANIO AND {0}.{2} = 0", Alias, m.Año, m.Cancelado);
        }

        private static string Party(CLS_gMaestraInfo.FieldNames m, string Origen)
        {
            return Origen == "Proveedores" ? string.Format("m.{0} AS RFC, m.{1} AS RazonSocial", m.RFCEmisor, m.RazonSocialEmisor)
                : string.Format("m.{0} AS RFC, m.{1} AS RazonSocial", m.RFCReceptor, m.RazonSocialReceptor);
        }

        /// <summary>Share of each group in the year's total and its running share (Pareto 80-20: class A up to 80 %).</summary>
        private static string Share(string Select, string GroupBy, string Amount, string From, string Where, bool Pareto)
        {
            string inner = string.Format("SELECT {0}, SUM({1}) AS Total FROM {2} WHERE {3} GROUP BY {4}", Select, Amount, From, Where, GroupBy);
            string percent = "t.Total * 100.0 / NULLIF(SUM(t.Total) OVER (), 0)";
            if (!Pareto)
                return string.Format("SELECT t.*, {0} AS Porcentaje FROM ({1}) t ORDER BY t.Total DESC", percent, inner);
            string running = "SUM(t.Total) OVER (ORDER BY t.Total DESC ROWS UNBOUNDED PRECEDING) * 100.0 / NULLIF(SUM(t.Total) OVER (), 0)";
            return string.Format("SELECT t.*, {0} AS Porcentaje, {1} AS Acumulado, CASE WHEN {1} <= 80 THEN 'A' ELSE 'B' END AS Clase FROM ({2}) t ORDER BY t.Total DESC",
                percent, running, inner);
        }

        public void GetOrCreateGetGenericPayments(int ReportMode)
        {
            CLS_gMaestraInfo.FieldNames m = gMaestraDAL.FieldName;
            B.Report("GetGenericPayments", "Comprobantes de pago del año", string.Format(
                "SELECT m.{0} AS UUID, m.{1} AS Serie, m.{2} AS Folio, m.{3} AS FechaTimbrado, m.{4} AS RFCEmisor, m.{5} AS RazonSocialEmisor, m.{6} AS RFCReceptor, m.{7} AS RazonSocialReceptor, m.{8} AS MontoPago, m.{9} AS Origen FROM {10} m WHERE {11} AND m.{12} = 'pago'",
                m.uuid, m.Serie, m.Folio, m.FechaTimbrado, m.RFCEmisor, m.RazonSocialEmisor, m.RFCReceptor, m.RazonSocialReceptor, m.MontoPago,
                m.Origen, B.Table(gMaestraDAL.BookName), Year(m, "m"), m.TipoComprobante), AnioQuestion);
        }

        public void GerCreateGenericComprobantes(int ReportMode, CLS_gMaestraInfo.FieldNames m, CLS_gComprobanteInfo.FieldNames c)
        {
            var b = new Books(m);
            B.Report("GetGenericComprobantes" + b.Flavor, "Comprobantes del año con su encabezado", string.Format(
                "SELECT m.{0} AS UUID, m.{1} AS Origen, m.{2} AS TipoComprobante, m.{3} AS Serie, m.{4} AS Folio, m.{5} AS FechaTimbrado, c.{6} AS EmisorRFC, c.{7} AS EmisorRazonSocial, c.{8} AS ReceptorRFC, c.{9} AS ReceptorRazonSocial, c.{10} AS FormaDePago, c.{11} AS CondicionesDePago, c.{12} AS Subtotal, c.{13} AS Descuento, c.{14} AS Iva, c.{15} AS Total FROM {16} m INNER JOIN {17} c ON c.{18} = m.NUM_DOC WHERE {19}",
                m.uuid, m.Origen, m.TipoComprobante, m.Serie, m.Folio, m.FechaTimbrado, c.EmisorRFC, c.EmisorRazonSocial, c.ReceptorRFC,
                c.ReceptorRazonSocial, c.FormaDePago, c.CondicionesDePago, c.Subtotal, c.Descuento, c.Iva, c.Total, b.M, b.C, c.IdgMaestra, Year(m, "m")), AnioQuestion);
        }

        public void GetOrCreateGetGenericRecibosDuplicados(int ReportMode, CLS_gMaestraInfo.FieldNames m, CLS_gComprobanteInfo.FieldNames c, CLS_ReciboInfo.FieldNames r)
        {
            var b = new Books(m);
            B.Report("GetRecibosDuplicados" + b.Flavor, "Recibos de nómina duplicados (mismo empleado y periodo)", string.Format(
                "SELECT r.{0} AS NumEmpleado, r.{1} AS RFC, r.{2} AS Nombre, r.{3} AS FechaInicialPago, r.{4} AS FechaFinalPago, COUNT(*) AS Recibos, MIN(m.{5}) AS PrimerUUID, MAX(m.{5}) AS UltimoUUID FROM {6} m INNER JOIN {7} c ON c.{8} = m.NUM_DOC INNER JOIN {9} r ON r.{10} = c.NUM_DOC WHERE {11} GROUP BY r.{0}, r.{1}, r.{2}, r.{3}, r.{4} HAVING COUNT(*) > 1",
                r.NumEmpleado, r.RFC, r.RazonSocial, r.FechaInicialPago, r.FechaFinalPago, m.uuid, b.M, b.C, c.IdgMaestra, b.R, r.ComprobanteId, Year(m, "m")), AnioQuestion);
        }

        public void GetOrCreateGetGenericGetNominaExcel(int ReportMode, CLS_gMaestraInfo.FieldNames m, CLS_gComprobanteInfo.FieldNames c, CLS_ReciboInfo.FieldNames r)
        {
            var b = new Books(m);
            B.Report("GetNominaExcel" + b.Flavor, "Recibos de nómina del año", string.Format(
                "SELECT m.{0} AS UUID, m.{1} AS FechaTimbrado, c.{2} AS EmisorRFC, r.{3} AS NumEmpleado, r.{4} AS RFC, r.{5} AS Nombre, r.{6} AS CURP, r.{7} AS Departamento, r.{8} AS Puesto, r.{9} AS TipoNomina, r.{10} AS FechaPago, r.{11} AS FechaInicialPago, r.{12} AS FechaFinalPago, r.{13} AS NumDiasPagados, r.{14} AS Subtotal, r.{15} AS Total FROM {16} m INNER JOIN {17} c ON c.{18} = m.NUM_DOC INNER JOIN {19} r ON r.{20} = c.NUM_DOC WHERE {21}",
                m.uuid, m.FechaTimbrado, c.EmisorRFC, r.NumEmpleado, r.RFC, r.RazonSocial, r.CURP, r.Departamento, r.Puesto, r.TipoNomina, r.FechaPago,
                r.FechaInicialPago, r.FechaFinalPago, r.NumDiasPagados, r.Subtotal, r.Total, b.M, b.C, c.IdgMaestra, b.R, r.ComprobanteId, Year(m, "m")), AnioQuestion);
        }

        public void GetOrCreateGenericPagosProveedoresClientes(int ReportMode, string Origen, CLS_gMaestraInfo.FieldNames m, CLS_Pago.FieldNames p, CLS_DoctoRelacionado.FieldNames d)
        {
            var b = new Books(m);
            B.Report("GetPagos" + Origen + b.Flavor, "Pagos de " + Origen, string.Format(
                "SELECT m.{0} AS UUIDPago, {1}, p.{2} AS FechaPago, p.{3} AS FormaDePago, p.{4} AS Moneda, p.{5} AS Monto, d.{6} AS UUIDFactura, d.{7} AS Serie, d.{8} AS Folio, d.{9} AS NumParcialidad, d.{10} AS SaldoAnterior, d.{11} AS Pagado, d.{12} AS SaldoInsoluto FROM {13} m INNER JOIN {14} p ON p.{15} = m.NUM_DOC LEFT JOIN {16} d ON d.{17} = p.NUM_DOC WHERE {18} AND m.{19} = {20}",
                m.uuid, Party(m, Origen), p.FechaPago, p.FormaDePagoP, p.MonedaP, p.Monto, d.IdDocumento, d.Serie, d.Folio, d.NumParcialidad,
                d.ImpSaldoAnt, d.ImpPagado, d.ImpSaldoInsoluto, b.M, b.P, p.OperacionId, b.DR, d.OperacionId, Year(m, "m"), m.Origen, CLS_GuardataSql.Text(Origen)), AnioQuestion);
        }

        public void GetOrCreateGenericFacturasPagosProveedoresClientes(int ReportMode, string Origen, CLS_gMaestraInfo.FieldNames m, CLS_Pago.FieldNames p, CLS_DoctoRelacionado.FieldNames d)
        {
            var b = new Books(m);
            B.Report("GetFacturasPagos" + Origen + b.Flavor, "Facturas de " + Origen + " en parcialidades y lo pagado de ellas", string.Format(
                "SELECT m.{0} AS UUID, m.{1} AS Serie, m.{2} AS Folio, m.{3} AS FechaFacturacion, {4}, m.{5} AS Total, ISNULL(SUM(CAST(d.{6} AS decimal(18,6))), 0) AS Pagado, m.{5} - ISNULL(SUM(CAST(d.{6} AS decimal(18,6))), 0) AS Saldo, COUNT(d.NUM_DOC) AS Pagos FROM {7} m LEFT JOIN {8} d ON d.{9} = m.{0} WHERE {10} AND m.{11} = {12} AND m.{13} = 'PPD' GROUP BY m.{0}, m.{1}, m.{2}, m.{3}, m.{14}, m.{15}, m.{5}",
                m.uuid, m.Serie, m.Folio, m.FechaFacturacion, Party(m, Origen), m.Total, d.ImpPagado, b.M, b.DR, d.IdDocumento, Year(m, "m"), m.Origen,
                CLS_GuardataSql.Text(Origen), m.MetodoDePago, Origen == "Proveedores" ? m.RFCEmisor : m.RFCReceptor,
                Origen == "Proveedores" ? m.RazonSocialEmisor : m.RazonSocialReceptor), AnioQuestion);
        }

        public void GetOrCreateGetReporteFacturasDetallado(int ReportMode, CLS_gMaestraInfo.FieldNames m, CLS_gComprobanteInfo.FieldNames c, CLS_gComprobanteDetalleInfo.FieldNames d)
        {
            var b = new Books(m);
            B.Report("GetReporteFacturasDetallado" + b.Flavor, "Facturas del año con sus conceptos", string.Format(
                "SELECT m.{0} AS UUID, m.{1} AS Origen, m.{2} AS Serie, m.{3} AS Folio, m.{4} AS FechaFacturacion, c.{5} AS EmisorRFC, c.{6} AS ReceptorRFC, d.{7} AS Cantidad, d.{8} AS Unidad, d.{9} AS NoIdentificacion, d.{10} AS Descripcion, d.{11} AS ValorUnitario, d.{12} AS Importe FROM {13} m INNER JOIN {14} c ON c.{15} = m.NUM_DOC INNER JOIN {16} d ON d.NUM_DOC = c.NUM_DOC WHERE {17} AND m.{18} = @ORIGEN",
                m.uuid, m.Origen, m.Serie, m.Folio, m.FechaFacturacion, c.EmisorRFC, c.ReceptorRFC, d.Cantidad, d.Unidad, d.NoIdentificacion, d.Descripcion,
                d.ValorUnitario, d.Importe, b.M, b.C, c.IdgMaestra, b.D, Year(m, "m"), m.Origen), AnioQuestion, "@ORIGEN|Origen|TEXTO");
        }

        public void GetOrCreateGetReporteFacturasResumen(int ReportMode, CLS_gMaestraInfo.FieldNames m, CLS_gComprobanteInfo.FieldNames c)
        {
            var b = new Books(m);
            B.Report("GetReporteFacturasResumen" + b.Flavor, "Facturas del año con sus importes", string.Format(
                "SELECT m.{0} AS UUID, m.{1} AS Serie, m.{2} AS Folio, m.{3} AS FechaFacturacion, c.{4} AS EmisorRFC, c.{5} AS EmisorRazonSocial, c.{6} AS ReceptorRFC, c.{7} AS ReceptorRazonSocial, c.{8} AS Subtotal, c.{9} AS Descuento, c.{10} AS Iva, c.{11} AS Total, m.{12} AS Moneda, m.{13} AS TipoDeCambio FROM {14} m INNER JOIN {15} c ON c.{16} = m.NUM_DOC WHERE {17} AND m.{18} = @ORIGEN",
                m.uuid, m.Serie, m.Folio, m.FechaFacturacion, c.EmisorRFC, c.EmisorRazonSocial, c.ReceptorRFC, c.ReceptorRazonSocial, c.Subtotal, c.Descuento,
                c.Iva, c.Total, m.Moneda, m.TipoDeCambio, b.M, b.C, c.IdgMaestra, Year(m, "m"), m.Origen), AnioQuestion, "@ORIGEN|Origen|TEXTO");
        }

        public void GetOrCreateGetReporteGetFacturasDuplicadas(int ReportMode, CLS_gMaestraInfo.FieldNames m)
        {
            var b = new Books(m);
            B.Report("GetFacturasDuplicadas" + b.Flavor, "Facturas con la misma serie y folio del mismo emisor", string.Format(
                "SELECT m.{0} AS RFCEmisor, m.{1} AS RazonSocialEmisor, m.{2} AS Serie, m.{3} AS Folio, COUNT(*) AS Comprobantes, SUM(m.{4}) AS Total FROM {5} m WHERE {6} GROUP BY m.{0}, m.{1}, m.{2}, m.{3} HAVING COUNT(*) > 1",
                m.RFCEmisor, m.RazonSocialEmisor, m.Serie, m.Folio, m.Total, b.M, Year(m, "m")), AnioQuestion);
        }

        public void GetOrCreateGetReporteGetVentasCliente_100(int ReportMode, CLS_gMaestraInfo.FieldNames m, CLS_gComprobanteInfo.FieldNames c)
        {
            var b = new Books(m);
            B.Report("GetVentasCliente_100" + b.Flavor, "Ventas por cliente y su porcentaje del total", Share(
                string.Format("c.{0} AS RFC, c.{1} AS RazonSocial", c.ReceptorRFC, c.ReceptorRazonSocial), string.Format("c.{0}, c.{1}", c.ReceptorRFC, c.ReceptorRazonSocial),
                "m." + m.Subtotal, string.Format("{0} m INNER JOIN {1} c ON c.{2} = m.NUM_DOC", b.M, b.C, c.IdgMaestra),
                string.Format("{0} AND m.{1} = 'Clientes' AND m.{2} = 'ingreso'", Year(m, "m"), m.Origen, m.TipoComprobante), false), AnioQuestion);
        }

        public void GetOrCreateGetReporteGetComprasProveedor_100(int ReportMode, CLS_gMaestraInfo.FieldNames m, CLS_gComprobanteInfo.FieldNames c)
        {
            var b = new Books(m);
            B.Report("GetComprasProveedor_100" + b.Flavor, "Compras por proveedor y su porcentaje del total", Share(
                string.Format("c.{0} AS RFC, c.{1} AS RazonSocial", c.EmisorRFC, c.EmisorRazonSocial), string.Format("c.{0}, c.{1}", c.EmisorRFC, c.EmisorRazonSocial),
                "m." + m.Subtotal, string.Format("{0} m INNER JOIN {1} c ON c.{2} = m.NUM_DOC", b.M, b.C, c.IdgMaestra),
                string.Format("{0} AND m.{1} = 'Proveedores' AND m.{2} = 'ingreso'", Year(m, "m"), m.Origen, m.TipoComprobante), false), AnioQuestion);
        }

        public void GetOrCreateGetReporteGetComprasProducto_100(int ReportMode, CLS_gMaestraInfo.FieldNames m, CLS_gComprobanteInfo.FieldNames c, CLS_gComprobanteDetalleInfo.FieldNames d)
        {
            ProductShare("GetComprasProducto_100", "Compras por producto y su porcentaje del total", "Proveedores", m, c.IdgMaestra, d, false);
        }

        public void GetOrCreateGetReporteGetVentasProducto_100(int ReportMode, CLS_gMaestraInfo.FieldNames m)
        {
            ProductShare("GetVentasProducto_100", "Ventas por producto y su porcentaje del total", "Clientes", m, null, null, false);
        }

        public void GetOrCreateReportComprasProductos8020Generic(int ReportMode, CLS_gMaestraInfo.FieldNames m, CLS_gComprobanteInfo.FieldNames c, CLS_gComprobanteDetalleInfo.FieldNames d)
        {
            ProductShare("GetComprasProductos8020", "Compras por producto 80-20", "Proveedores", m, c.IdgMaestra, d, true);
        }

        public void GetOrCreateReportVentasProducto8020Generic(int ReportMode, CLS_gMaestraInfo.FieldNames m, CLS_gComprobanteDetalleInfo.FieldNames d)
        {
            ProductShare("GetVentasProducto8020", "Ventas por producto 80-20", "Clientes", m, null, d, true);
        }

        /// <summary>Amount of each product (concept) of the year's vouchers of an origin; the voucher link column is the
        /// book's own when not given (IdgMaestra, IdgMaestraSAT), the concept columns Guardata's when not given.</summary>
        private void ProductShare(string Name, string Description, string Origen, CLS_gMaestraInfo.FieldNames m, string IdgMaestra, CLS_gComprobanteDetalleInfo.FieldNames d, bool Pareto)
        {
            var b = new Books(m);
            d = d ?? new CLS_gComprobanteDetalleInfo.FieldNames();
            B.Report(Name + b.Flavor, Description, Share(
                string.Format("d.{0} AS NoIdentificacion, d.{1} AS Descripcion, SUM(d.{2}) AS Cantidad", d.NoIdentificacion, d.Descripcion, d.Cantidad),
                string.Format("d.{0}, d.{1}", d.NoIdentificacion, d.Descripcion), "d." + d.Importe,
                string.Format("{0} m INNER JOIN {1} c ON c.{2} = m.NUM_DOC INNER JOIN {3} d ON d.NUM_DOC = c.NUM_DOC", b.M, b.C, IdgMaestra ?? b.IdgMaestra, b.D),
                string.Format("{0} AND m.{1} = {2}", Year(m, "m"), m.Origen, CLS_GuardataSql.Text(Origen)), Pareto), AnioQuestion);
        }

        public void GetOrCreateReportVentasCliente8020Generic(int ReportMode, CLS_gMaestraInfo.FieldNames m)
        {
            var b = new Books(m);
            B.Report("GetVentasCliente8020" + b.Flavor, "Ventas por cliente 80-20", Share(Party(m, "Clientes"), string.Format("m.{0}, m.{1}", m.RFCReceptor, m.RazonSocialReceptor),
                "m." + m.Subtotal, b.M + " m", string.Format("{0} AND m.{1} = 'Clientes' AND m.{2} = 'ingreso'", Year(m, "m"), m.Origen, m.TipoComprobante), true), AnioQuestion);
        }

        public void GetOrCreateReportComprasProveedores8020Generic(int ReportMode, CLS_gMaestraInfo.FieldNames m, CLS_gComprobanteInfo.FieldNames c)
        {
            var b = new Books(m);
            B.Report("GetComprasProveedores8020" + b.Flavor, "Compras por proveedor 80-20", Share(
                string.Format("c.{0} AS RFC, c.{1} AS RazonSocial", c.EmisorRFC, c.EmisorRazonSocial), string.Format("c.{0}, c.{1}", c.EmisorRFC, c.EmisorRazonSocial),
                "m." + m.Subtotal, string.Format("{0} m INNER JOIN {1} c ON c.{2} = m.NUM_DOC", b.M, b.C, c.IdgMaestra),
                string.Format("{0} AND m.{1} = 'Proveedores' AND m.{2} = 'ingreso'", Year(m, "m"), m.Origen, m.TipoComprobante), true), AnioQuestion);
        }

        public void GetOrCreateGetReporteVentasAnualGeneric(int ReportMode, CLS_gMaestraInfo.FieldNames m, CLS_gComprobanteInfo.FieldNames c)
        {
            Annual("GetReporteVentasAnual", "Ventas del año por mes", "Clientes", m, c);
        }

        public void GetOrCreateGetReporteComprasAnualGeneric(int ReportMode, CLS_gMaestraInfo.FieldNames m, CLS_gComprobanteInfo.FieldNames c)
        {
            Annual("GetReporteComprasAnual", "Compras del año por mes", "Proveedores", m, c);
        }

        private void Annual(string Name, string Description, string Origen, CLS_gMaestraInfo.FieldNames m, CLS_gComprobanteInfo.FieldNames c)
        {
            var b = new Books(m);
            string sign = string.Format("CASE WHEN m.{0} = 'egreso' THEN -1 ELSE 1 END * CASE WHEN m.{1} > 0 THEN m.{1} ELSE 1 END", m.TipoComprobante, m.TipoDeCambio);
            B.Report(Name + b.Flavor, Description, string.Format(
                "SELECT m.{0} AS Mes, COUNT(*) AS Comprobantes, SUM(m.{1} * {2}) AS Subtotal, SUM(c.{3} * {2}) AS Descuento, SUM(m.{4} * {2}) AS Iva, SUM(m.{5} * {2}) AS Total FROM {6} m INNER JOIN {7} c ON c.{8} = m.NUM_DOC WHERE {9} AND m.{10} = {11} AND m.{12} IN ('ingreso', 'egreso') GROUP BY m.{0} ORDER BY dbo.fn_Guardata_MesNumero(m.{0})",
                m.Mes, m.Subtotal, sign, c.Descuento, m.Iva, m.Total, b.M, b.C, c.IdgMaestra, Year(m, "m"), m.Origen, CLS_GuardataSql.Text(Origen), m.TipoComprobante), AnioQuestion);
        }

        public void GetOrCreateReportProductsAnual2Generic(int ReportMode, CLS_gMaestraInfo.FieldNames m, CLS_gComprobanteInfo.FieldNames c, CLS_gComprobanteDetalleInfo.FieldNames d)
        {
            var b = new Books(m);
            B.Report("GetProductsAnual2" + b.Flavor, "Productos del año por mes y origen", string.Format(
                "SELECT m.{0} AS Origen, m.{1} AS Mes, d.{2} AS NoIdentificacion, d.{3} AS Descripcion, SUM(d.{4}) AS Cantidad, SUM(d.{5}) AS Importe FROM {6} m INNER JOIN {7} c ON c.{8} = m.NUM_DOC INNER JOIN {9} d ON d.NUM_DOC = c.NUM_DOC WHERE {10} GROUP BY m.{0}, m.{1}, d.{2}, d.{3} ORDER BY m.{0}, dbo.fn_Guardata_MesNumero(m.{1})",
                m.Origen, m.Mes, d.NoIdentificacion, d.Descripcion, d.Cantidad, d.Importe, b.M, b.C, c.IdgMaestra, b.D, Year(m, "m")), AnioQuestion);
        }

        public void GetOrCreateReportIngresosVsEgresosGeneric(int ReportMode)
        {
            CLS_gMaestraInfo.FieldNames m = gMaestraDAL.FieldName;
            B.Report("GetIngresosVsEgresos", "Ingresos (ventas) contra egresos (compras) del año por mes", string.Format(
                "SELECT m.{0} AS Mes, SUM(CASE WHEN m.{1} = 'Clientes' THEN m.{2} ELSE 0 END) AS Ingresos, SUM(CASE WHEN m.{1} = 'Proveedores' THEN m.{2} ELSE 0 END) AS Egresos, SUM(CASE WHEN m.{1} = 'Clientes' THEN m.{2} WHEN m.{1} = 'Proveedores' THEN -m.{2} ELSE 0 END) AS Diferencia FROM {3} m WHERE {4} AND m.{5} = 'ingreso' GROUP BY m.{0} ORDER BY dbo.fn_Guardata_MesNumero(m.{0})",
                m.Mes, m.Origen, m.Subtotal, B.Table(gMaestraDAL.BookName), Year(m, "m"), m.TipoComprobante), AnioQuestion);
        }

        /// <summary>The company's vouchers (Guardata's book) against the SAT's (the satellite's book, columns with the SAT
        /// suffix) by month: count, amount and the vouchers missing on either side.</summary>
        public void GetOrCreateReportDashBoardEmpresasVsSATAnual()
        {
            CLS_gMaestraInfo.FieldNames e = gMaestraDAL.FieldName;
            string sat = B.Table("gMaestraSAT");
            B.Report("GetDashBoardEmpresasVsSATAnual", "Comprobantes de la empresa contra los del SAT por mes", string.Format(
                "SELECT MONTH(ISNULL(e.{0}, s.{0}SAT)) AS Mes, COUNT(e.NUM_DOC) AS Empresa, COUNT(s.NUM_DOC) AS SAT, SUM(ISNULL(e.{1}, 0)) AS TotalEmpresa, SUM(ISNULL(s.{1}SAT, 0)) AS TotalSAT, SUM(CASE WHEN s.NUM_DOC IS NULL THEN 1 ELSE 0 END) AS FaltanEnSAT, SUM(CASE WHEN e.NUM_DOC IS NULL THEN 1 ELSE 0 END) AS FaltanEnEmpresa FROM (SELECT * FROM {2} WHERE NUM_DOC > 0 AND YEAR({0}) = @ANIO AND {3} = 0) e FULL OUTER JOIN (SELECT * FROM {4} WHERE NUM_DOC > 0 AND YEAR({0}SAT) = @ANIO AND {3}SAT = 0) s ON s.{5}SAT = e.{5} GROUP BY MONTH(ISNULL(e.{0}, s.{0}SAT)) ORDER BY 1",
                e.FechaTimbrado, e.Total, B.Table(gMaestraDAL.BookName), e.Cancelado, sat, e.uuid), AnioQuestion);
        }

        /// <summary>OLAP cube over the year's amounts by client / supplier (its source is a report of the same data).</summary>
        public void GetCreateClientSupplierCube(int ReportMode, CLS_gMaestraInfo.FieldNames m)
        {
            var b = new Books(m);
            string name = "ResumenAnualClientSupplier" + b.Flavor;
            var cubes = new CLS_OLAPCube();
            List<CLS_OLAPCubeInfo> found = cubes.FindBy(new CLS_OLAPCubeInfo { Name = name });
            if (found != null && found.Count > 0) return;
            int report = B.Report("GetResumenClientSupplier" + b.Flavor, "Resumen anual de clientes y proveedores", string.Format(
                "SELECT m.{0} AS TipoComprobante, m.{1} AS Origen, CASE WHEN m.{1} = 'Proveedores' THEN m.{2} ELSE m.{3} END AS RFC, CASE WHEN m.{1} = 'Proveedores' THEN m.{4} ELSE m.{5} END AS RazonSocial, m.{6} AS Mes, m.{7} AS Anio, m.{8} AS Subtotal, m.{9} AS Iva, m.{10} AS Total FROM {11} m WHERE {12}",
                m.TipoComprobante, m.Origen, m.RFCEmisor, m.RFCReceptor, m.RazonSocialEmisor, m.RazonSocialReceptor, m.Mes, m.Año, m.Subtotal, m.Iva,
                m.Total, b.M, Year(m, "m")), AnioQuestion);
            cubes.Save(new CLS_OLAPCubeInfo { Name = name, Description = name, ReportSourceId = report, AllowExportExcel = true, AllowPrintPreview = true });
        }

        #endregion
    }
}
