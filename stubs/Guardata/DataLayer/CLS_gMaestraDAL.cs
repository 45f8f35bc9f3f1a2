// Replacement for the maker's Guardata.Core LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_gMaestraDAL: the data
// layer of the master book of CFDIs (gMaestra; AuditaNET's CLS_gMaestraSAT_DAL derives from it and names its own book and
// columns through BookName / FieldName). Statements are built from the entity and the field names and handed to the host's
// SqlHelper or Functions.InsertinBook / UpdateinBook; rows read back are turned into entities by the field names.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text;
using CFDLib.Entities;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using cfdv3_2 = LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_2;
using Nomina12 = CFDLib.Entities.Complementos.Nomina12;
using S = LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_GuardataSql;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    public class CLS_gMaestraDAL
    {
        private readonly CLS_gMaestraInfo.FieldNames fieldNames = new CLS_gMaestraInfo.FieldNames();

        public CLS_gMaestraDAL()
        {
            ConnectionString = S.DefaultConnection;
        }

        #region Properties

        public virtual string BookName
        {
            get { return "gMaestra"; }
        }

        public virtual CLS_gMaestraInfo.FieldNames FieldName
        {
            get { return fieldNames; }
        }

        public string ConnectionString { get; set; }

        private string TableName
        {
            get { return S.Table(BookName, ConnectionString); }
        }

        #endregion

        #region Save

        public int Insert(CLS_gMaestraInfo gMaestraInfo, CLS_gMaestraInfo.FieldNames FieldNames)
        {
            if (gMaestraInfo == null) return 0;
            gMaestraInfo.ID = Functions.InsertinBook(BookName, Values(gMaestraInfo, FieldNames ?? FieldName), null, ConnectionString);
            return gMaestraInfo.ID;
        }

        public virtual int Update(CLS_gMaestraInfo gMaestraInfo, CLS_gMaestraInfo.FieldNames FieldNames)
        {
            if (gMaestraInfo == null || gMaestraInfo.ID <= 0) return 0;
            return Functions.UpdateinBook(BookName, Values(gMaestraInfo, FieldNames ?? FieldName), null, gMaestraInfo.ID, ConnectionString);
        }

        /// <summary>Updates the record with this DAL's own field names.</summary>
        public int Update(CLS_gMaestraInfo gMaestraInfo)
        {
            return Update(gMaestraInfo, FieldName);
        }

        public int Delete(int Id)
        {
            return S.Execute(string.Format("DELETE FROM {0} WHERE {1} = {2}", TableName, S.Key, Id), ConnectionString);
        }

        public bool DesmarcarPoliza(List<string> Ids)
        {
            List<int> ids = (Ids ?? new List<string>()).Select(i => { int n; return int.TryParse(i, out n) ? n : 0; }).Where(n => n > 0).ToList();
            if (ids.Count == 0) return false;
            S.Execute(string.Format("UPDATE {0} SET {1} = 0, {2} = NULL WHERE {3} IN ({4})", TableName, FieldName.PolizaGenerada,
                FieldName.FechaGeneracionPoliza, S.Key, string.Join(", ", ids)), ConnectionString);
            return true;
        }

        private static List<CLS_FieldValues> Values(CLS_gMaestraInfo i, CLS_gMaestraInfo.FieldNames f)
        {
            var values = new List<KeyValuePair<string, object>>
            {
                Pair(f.uuid, i.uuid), Pair(f.VersionCFDI, i.VersionCFDI), Pair(f.TipoComprobante, i.TipoComprobante),
                Pair(f.Serie, i.Serie), Pair(f.Folio, i.Folio), Pair(f.FechaTimbrado, i.FechaTimbrado),
                Pair(f.FechaFacturacion, i.FechaFacturacion), Pair(f.FechaPago, i.FechaPago), Pair(f.Año, i.Año), Pair(f.Mes, i.Mes),
                Pair(f.RFCEmisor, i.RFCEmisor), Pair(f.RazonSocialEmisor, i.RazonSocialEmisor), Pair(f.RFCReceptor, i.RFCReceptor),
                Pair(f.RazonSocialReceptor, i.RazonSocialReceptor), Pair(f.Subtotal, i.Subtotal), Pair(f.Descuento, i.Descuento),
                Pair(f.Iva, i.Iva), Pair(f.Total, i.Total), Pair(f.ISHPorcentaje, i.ISHPorcentaje), Pair(f.ISHImporte, i.ISHImporte),
                Pair(f.Moneda, i.Moneda), Pair(f.TipoDeCambio, i.TipoDeCambio), Pair(f.FormaDePago, i.FormaDePago),
                Pair(f.MetodoDePago, i.MetodoDePago), Pair(f.LugarExpedicion, i.LugarExpedicion), Pair(f.MontoPago, i.MontoPago),
                Pair(f.Origen, i.Origen), Pair(f.AgrupacionId, i.AgrupacionId), Pair(f.Cancelado, i.Cancelado),
                Pair(f.CanceladoContabilizado, i.CanceladoContabilizado), Pair(f.AcuseCancelado, i.AcuseCancelado),
                Pair(f.FechaCancelacion, i.FechaCancelacion), Pair(f.IsValid, i.IsValid), Pair(f.Informacion, i.Informacion),
                Pair(f.Observaciones1, i.Observaciones1), Pair(f.PeriodicidadPago, i.PeriodicidadPago),
                Pair(f.ClaveNomina, i.ClaveNomina), Pair(f.TipoNomina, i.TipoNomina), Pair(f.IdPDF, i.IdPDF), Pair(f.XML, i.XML)
            };
            return values.Select(v => S.Field(v.Key, v.Value)).ToList();
        }

        private static KeyValuePair<string, object> Pair(string Field, object Value)
        {
            return new KeyValuePair<string, object>(Field, Value);
        }

        #endregion

        #region Read

        public List<CLS_gMaestraInfo> GetEntityObjects()
        {
            return Select(string.Format("{0} > 0", S.Key), ConnectionString);
        }

        public CLS_gMaestraInfo GetEntityObjects(int Id)
        {
            return Select(string.Format("{0} = {1}", S.Key, Id), ConnectionString).FirstOrDefault();
        }

        /// <summary>Turns a row of the book into an entity, reading each column by the given field names.</summary>
        public CLS_gMaestraInfo GetEntityObjects(DataRow Row, CLS_gMaestraInfo.FieldNames FieldNames)
        {
            if (Row == null) return null;
            CLS_gMaestraInfo.FieldNames f = FieldNames ?? FieldName;
            return new CLS_gMaestraInfo
            {
                ID = S.Int(Row, f.ID, S.Key), IdPDF = S.Int(Row, f.IdPDF), uuid = S.Str(Row, f.uuid), VersionCFDI = S.Str(Row, f.VersionCFDI),
                TipoComprobante = S.Str(Row, f.TipoComprobante), Serie = S.Str(Row, f.Serie), Folio = S.Str(Row, f.Folio),
                FechaTimbrado = S.Time(Row, f.FechaTimbrado), FechaFacturacion = S.Time(Row, f.FechaFacturacion),
                FechaPago = S.Time(Row, f.FechaPago), FechaCancelacion = S.Time(Row, f.FechaCancelacion), Año = S.Int(Row, f.Año),
                Mes = S.Str(Row, f.Mes), RFCEmisor = S.Str(Row, f.RFCEmisor), RazonSocialEmisor = S.Str(Row, f.RazonSocialEmisor),
                RFCReceptor = S.Str(Row, f.RFCReceptor), RazonSocialReceptor = S.Str(Row, f.RazonSocialReceptor),
                Subtotal = (double)S.Dec(Row, f.Subtotal), Descuento = (double)S.Dec(Row, f.Descuento), Iva = (double)S.Dec(Row, f.Iva),
                Total = (double)S.Dec(Row, f.Total), ISHPorcentaje = (double)S.Dec(Row, f.ISHPorcentaje),
                ISHImporte = (double)S.Dec(Row, f.ISHImporte), Moneda = S.Str(Row, f.Moneda), TipoDeCambio = (double)S.Dec(Row, f.TipoDeCambio),
                FormaDePago = S.Str(Row, f.FormaDePago), MetodoDePago = S.Str(Row, f.MetodoDePago), LugarExpedicion = S.Str(Row, f.LugarExpedicion),
                MontoPago = S.Dec(Row, f.MontoPago), Origen = S.Str(Row, f.Origen), AgrupacionId = S.Str(Row, f.AgrupacionId),
                Cancelado = S.Bool(Row, f.Cancelado), CanceladoContabilizado = S.Bool(Row, f.CanceladoContabilizado),
                AcuseCancelado = S.Str(Row, f.AcuseCancelado), IsValid = S.Bool(Row, f.IsValid), Informacion = S.Str(Row, f.Informacion),
                Observaciones1 = S.Str(Row, f.Observaciones1), PeriodicidadPago = S.Str(Row, f.PeriodicidadPago),
                ClaveNomina = S.Str(Row, f.ClaveNomina), TipoNomina = S.Str(Row, f.TipoNomina), XML = S.Str(Row, f.XML)
            };
        }

        public CLS_gMaestraInfo GetEntityObjectsByUUID(string UUID, string conn)
        {
            return Select(string.Format("{0} = {1} AND {2} > 0", FieldName.uuid, S.Text(UUID), S.Key), Connection(conn)).FirstOrDefault();
        }

        /// <summary>The record of a UUID with its SAT status columns, read by the given field names.</summary>
        public CLS_gMaestraInfo GetEntityObjectsByUUID_Estatus(string UUID, CLS_gMaestraInfo.FieldNames FieldNames, string conn)
        {
            CLS_gMaestraInfo.FieldNames f = FieldNames ?? FieldName;
            DataTable table = S.Query(string.Format("SELECT {0}, {1}, {2}, {3}, {4}, {5}, {6}, {7} FROM {8} WHERE {1} = {9} AND {0} > 0",
                S.Key, f.uuid, f.EstatusSAT, f.Cancelado, f.FechaCancelacion, f.FechaCambioEstatus, f.RFCEmisor, f.RFCReceptor,
                S.Table(BookName, Connection(conn)), S.Text(UUID)), Connection(conn));
            return table.Rows.Count == 0 ? null : GetEntityObjects(table.Rows[0], f);
        }

        public List<CLS_gMaestraInfo> GetEntityObjectsNoContablilizadas()
        {
            return Select(string.Format("ISNULL({0}, 0) = 0 AND {1} > 0", FieldName.PolizaGenerada, S.Key), ConnectionString);
        }

        public DataTable GetEntityObjectsByFechas(DateTime FechaInicial, DateTime FechaFinal, string TipoComprobante, string Rfc)
        {
            var sql = new StringBuilder(string.Format("SELECT * FROM {0} WHERE {1} > 0 AND {2} BETWEEN {3} AND {4}", TableName, S.Key,
                FieldName.FechaTimbrado, S.Date(FechaInicial.Date), S.Date(FechaFinal.Date.AddDays(1).AddSeconds(-1))));
            if (!string.IsNullOrEmpty(TipoComprobante))
                sql.AppendFormat(" AND {0} = {1}", FieldName.TipoComprobante, S.Text(TipoComprobante));
            if (!string.IsNullOrEmpty(Rfc))
                sql.AppendFormat(" AND ({0} = {2} OR {1} = {2})", FieldName.RFCEmisor, FieldName.RFCReceptor, S.Text(Rfc));
            return S.Query(sql.ToString(), ConnectionString);
        }

        /// <summary>CFDIs the company issued to itself (issuer RFC = receiver RFC).</summary>
        public DataTable GetDTComprobantesAutotimbrados()
        {
            return S.Query(string.Format("SELECT * FROM {0} WHERE {1} > 0 AND {2} = {3}", TableName, S.Key, FieldName.RFCEmisor, FieldName.RFCReceptor), ConnectionString);
        }

        public bool ExistComprobante(string UUID)
        {
            object count = LORVAVEX.PROCNASA.DataAccess.SqlHelper.ExecuteScalar(string.Format("SELECT COUNT(*) FROM {0} WHERE {1} = {2} AND {3} > 0",
                TableName, FieldName.uuid, S.Text(UUID), S.Key), ConnectionString);
            return count != null && !(count is DBNull) && Convert.ToInt32(count) > 0;
        }

        private List<CLS_gMaestraInfo> Select(string Where, string Connection)
        {
            DataTable table = S.Query(string.Format("SELECT * FROM {0} WHERE {1}", S.Table(BookName, Connection), Where), Connection);
            return table.Rows.Cast<DataRow>().Select(r => GetEntityObjects(r, FieldName)).ToList();
        }

        private string Connection(string conn)
        {
            return string.IsNullOrEmpty(conn) ? ConnectionString : conn;
        }

        #endregion

        #region Structure and indexes

        /// <summary>Adds to the book's table the columns that later versions of the book have.</summary>
        public void AltergMaestra()
        {
            CLS_gMaestraInfo.FieldNames f = FieldName;
            S.Execute(S.AddColumns(TableName, f.EstatusSAT + " varchar(50)", f.FechaIniSAT + " datetime", f.FechaUltSAT + " datetime",
                f.MontoPago + " decimal(18,6)", f.FechaCancelacion + " datetime", f.FechaCambioEstatus + " datetime",
                f.LugarExpedicion + " varchar(10)", f.VersionCFDI + " varchar(10)", f.FormaDePago + " varchar(100)",
                f.MetodoDePago + " varchar(100)", f.Descuento + " decimal(18,6)", f.ISHPorcentaje + " decimal(18,6)",
                f.ISHImporte + " decimal(18,6)", f.PolizaGenerada + " bit", f.FechaGeneracionPoliza + " datetime",
                f.Observaciones1 + " varchar(4000)", f.Observaciones2 + " varchar(4000)", f.Observaciones3 + " varchar(4000)",
                f.Observaciones4 + " varchar(4000)", f.Observaciones5 + " varchar(4000)"), ConnectionString);
        }

        public string BuidQueryAnioMesOrigenIndex()
        {
            return S.CreateIndex(TableName, "IX_" + BookName + "_AnioMesOrigen", FieldName.Año, FieldName.Mes, FieldName.Origen);
        }

        public string BuildQueryResumenAnualIndex()
        {
            return S.CreateIndex(TableName, "IX_" + BookName + "_ResumenAnual", FieldName.Año, FieldName.Origen, FieldName.TipoComprobante, FieldName.Cancelado);
        }

        public string BuildQueryComprobantesImportadosIndex()
        {
            return S.CreateIndex(TableName, "IX_" + BookName + "_Importados", FieldName.Origen, FieldName.FechaTimbrado, FieldName.uuid);
        }

        public string BuildQueryComprobantesConPagoIndex()
        {
            return S.CreateIndex(TableName, "IX_" + BookName + "_ConPago", FieldName.MetodoDePago, FieldName.FechaPago, FieldName.uuid);
        }

        public bool CreateAnioMesOrigenIndex() { return CreateIndex(BuidQueryAnioMesOrigenIndex()); }

        public bool CreateResumenAnualIndex() { return CreateIndex(BuildQueryResumenAnualIndex()); }

        public bool CreateComprobantesImportadosIndex() { return CreateIndex(BuildQueryComprobantesImportadosIndex()); }

        public bool CreateComprobantesConPagoIndex() { return CreateIndex(BuildQueryComprobantesConPagoIndex()); }

        private bool CreateIndex(string Sql)
        {
            if (string.IsNullOrEmpty(TableName)) return false;
            S.Execute(Sql, ConnectionString);
            return true;
        }

        #endregion

        #region Payroll (nómina) statements

        /// <summary>Statements that insert a payroll 1.1 receipt (header and movements, see CLS_GuardataNomina) into the receipt
        /// table and its detail table, numbered by the book's folio (dbconf_bloq) and linked to the CFDI's voucher header.</summary>
        public string BuildNomina11String(CLS_gMaestraInfo MaestraInfo, string ComprobanteHeaderTableName, NominaEntity Nomina, string gReciboTableName, cfdv3_2.Comprobante Comprobante)
        {
            if (Nomina == null) return string.Empty;
            return NominaStatements(MaestraInfo, ComprobanteHeaderTableName, gReciboTableName,
                CLS_GuardataNomina.From11(Nomina, Comprobante, MaestraInfo == null ? null : MaestraInfo.uuid, null, Suffix(gReciboTableName)));
        }

        /// <summary>As BuildNomina11String, for a payroll 1.2 receipt.</summary>
        public string BuildNomina12String(CLS_gMaestraInfo MaestraInfo, string ComprobanteHeaderTableName, Nomina12.NominaEntity Nomina, string gReciboTableName, cfdv3_2.Comprobante Comprobante)
        {
            if (Nomina == null) return string.Empty;
            return NominaStatements(MaestraInfo, ComprobanteHeaderTableName, gReciboTableName,
                CLS_GuardataNomina.From12(Nomina, Comprobante, MaestraInfo == null ? null : MaestraInfo.uuid, null, Suffix(gReciboTableName)));
        }

        /// <summary>Columns of a satellite's receipt table carry the satellite's suffix ("SAT" for gRecibosSAT).</summary>
        private static string Suffix(string Table)
        {
            return Table != null && Table.EndsWith("SAT", StringComparison.OrdinalIgnoreCase) ? "SAT" : string.Empty;
        }

        private string NominaStatements(CLS_gMaestraInfo MaestraInfo, string HeaderTable, string ReciboTable, CLS_GuardataNomina Recibo)
        {
            if (string.IsNullOrEmpty(ReciboTable)) return string.Empty;
            string suffix = Suffix(ReciboTable);
            string book = S.Text(ReciboTable);
            string folio = string.Format("(SELECT FOL_ACT FROM dbconf_bloq WHERE des_bloq = {0} AND estatus = 'A')", book);
            var header = new List<KeyValuePair<string, object>>(Recibo.Header);
            var sql = new StringBuilder();
            var columns = new List<string> { S.Key, "CVE_BLOQ", "FHA_ALTA", "USUARIO", "CONT_ENC" };
            var values = new List<string> { folio, string.Format("(SELECT cve_bloq FROM dbconf_bloq WHERE des_bloq = {0} AND estatus = 'A')", book),
                "GETDATE()", S.Text(LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales), "1" };
            if (!string.IsNullOrEmpty(HeaderTable) && MaestraInfo != null)
            {
                columns.Add("ComprobanteId" + suffix);
                values.Add(string.Format("(SELECT TOP 1 {0} FROM {1} WHERE UUID{2} = {3} AND {0} > 0)", S.Key, HeaderTable, suffix, S.Text(MaestraInfo.uuid)));
            }
            sql.AppendLine(string.Format("INSERT INTO {0} ({1}) VALUES ({2});", ReciboTable,
                string.Join(", ", columns.Concat(header.Select(v => v.Key)).Select(c => "[" + c + "]")),
                string.Join(", ", values.Concat(header.Select(v => S.Value(v.Value))))));
            string detail = S.DetailTable(ReciboTable, ConnectionString);
            foreach (List<KeyValuePair<string, object>> row in Recibo.Movimientos)
                sql.AppendLine(string.Format("INSERT INTO {0} ([{1}], {2}) VALUES ({3}, {4});", detail, S.Key,
                    string.Join(", ", row.Select(v => "[" + v.Key + "]")), folio, string.Join(", ", row.Select(v => S.Value(v.Value)))));
            sql.AppendLine(string.Format("UPDATE dbconf_bloq SET fol_act = fol_act + 1 WHERE des_bloq = {0} AND estatus = 'A';", book));
            return sql.ToString();
        }

        #endregion
    }
}
