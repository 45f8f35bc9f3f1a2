// Replacement for the maker's Guardata.Core LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_ReciboBAL: the business
// layer of the payroll receipt book (gRecibos: the receipt and, in its detail table, its movements). It reads the payroll
// complement (nómina 1.1 or 1.2, CFDLib) of a CFDI, saves it as a receipt, hands it over as a book dataset and fills the
// master record's payroll columns. AuditaNET's CLS_ReciboSAT_BAL derives from it and sets gReciboDAL to its own DAL.
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.cfdv3_2;
using LORVAVEX.PROCNASA.DataAccess;
using B = LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_GuardataBooks;
using CLS_ReciboInfo = LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects.CLS_ReciboInfo;
using S = LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_GuardataSql;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    public class CLS_ReciboBAL
    {
        private const string TemplateVersion = "1.0.0.0";

        /// <summary>Columns of a movement (detail section of the book); the rest belong to the receipt.</summary>
        private static readonly HashSet<string> MovementFields = new HashSet<string>
        {
            "TipoMovimiento", "TipoPercepcion_Deduccion", "Clave", "Concepto", "ImporteGravado", "ImporteExento", "DeduccionImporte",
            "DiasHorasExtra", "TipoHorasExtra", "HorasExtra", "ImportePagadoHorasExtra", "TipoOtroPago", "OtroPagoClave",
            "OtroPagoConcepto", "OtroPagoImporte", "OtroPagoSubsidioCausado", "CompensacionSaldoAFavor", "CompensacionAnio",
            "CompensacionRemanenteSalFav", "DiasIncapacidad", "TipoIncapacidad", "DescuentoIncapacidad", "ImporteMonetario"
        };

        public CLS_ReciboBAL()
        {
            gReciboDAL = new CLS_ReciboDAL();
        }

        public CLS_ReciboDAL gReciboDAL { get; set; }

        public virtual string BookName
        {
            get { return gReciboDAL.BookName; }
        }

        public virtual CLS_ReciboInfo.FieldNames FieldName
        {
            get { return gReciboDAL.FieldName; }
        }

        public string ConnectionString
        {
            get { return gReciboDAL.ConnectionString; }
            set { gReciboDAL.ConnectionString = value; }
        }

        #region Book, indexes, procedures

        public virtual CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return B.Structure(AssemblyName, BookName, "Recibos de nómina", TemplateVersion, GetTemplateFieldCollection());
        }

        /// <summary>Receipt fields (section E) and movement fields (section D).</summary>
        public virtual CLS_Template_Field_Collection GetTemplateFieldCollection()
        {
            return B.Fields(B.Fields(null, 'E', FieldName, null, n => !MovementFields.Contains(n)), 'D', FieldName, null, MovementFields.Contains);
        }

        /// <summary>The receipts of the book (as the host's receipt entity, see CLS_ReciboDAL.FindBy).</summary>
        public virtual List<LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReciboInfo> FindBy(LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ReciboInfo ReciboInfo) { return gReciboDAL.FindBy(ReciboInfo); }

        public virtual bool CreateIdComprobanteIndex() { return gReciboDAL.CreateIdComprobanteIndex(); }

        public virtual bool CreateClaveNominaIndex() { return gReciboDAL.CreateClaveNominaIndex(); }

        /// <summary>The print format of the receipts: a report over the receipts of the master ids in @gMaestraIds.</summary>
        public virtual int GetOrCreateDefaultFormatPrint()
        {
            return B.Report("GetRecibos", "Formato de impresion de recibos de nómina", ReceiptsStatement(), "@gMaestraIds|Maestras Id|TEXTO");
        }

        private string ReceiptsStatement()
        {
            CLS_ReciboInfo.FieldNames f = FieldName;
            var comprobante = new CLS_gComprobanteDAL();
            return string.Format("SELECT C.{0} AS IdgMaestra, R.* FROM {1} R INNER JOIN {2} C ON C.NUM_DOC = R.{3} AND C.NUM_DOC > 0 WHERE R.NUM_DOC > 0 AND ',' + REPLACE(@gMaestraIds, ' ', '') + ',' LIKE '%,' + CAST(C.{0} AS varchar(20)) + ',%' ORDER BY R.{4}",
                comprobante.FieldName.IdgMaestra, B.Table(BookName), B.Table(comprobante.BookName.ToString()), f.ComprobanteId, f.RazonSocial);
        }

        /// <summary>Creates the procedures that list the perceptions / deductions of the receipts of a master record.</summary>
        public virtual void VerifyDefaultStored()
        {
            foreach (var kind in new[] { new[] { "PERCEPCION", "P" }, new[] { "DEDUCCION", "D" } })
                SqlHelper.ExecuteNonQuery(S.CreateObject("GUARDATA_GET_RECIBOS_" + kind[0], MovementsProcedure("GUARDATA_GET_RECIBOS_" + kind[0], kind[1])), ConnectionString);
        }

        private string MovementsProcedure(string Name, string Kind)
        {
            CLS_ReciboInfo.FieldNames f = FieldName;
            var comprobante = new CLS_gComprobanteDAL();
            return string.Format("CREATE PROCEDURE [dbo].[{0}] @IdgMaestra numeric(18, 0) AS BEGIN SET NOCOUNT ON; SELECT R.NUM_DOC AS IdRecibo, D.{1} AS Tipo, D.{2} AS Clave, D.{3} AS Concepto, D.{4} AS ImporteGravado, D.{5} AS ImporteExento, ISNULL(D.{4}, 0) + ISNULL(D.{5}, 0) AS Importe FROM {6} R INNER JOIN {7} C ON C.NUM_DOC = R.{8} AND C.NUM_DOC > 0 INNER JOIN {9} D ON D.NUM_DOC = R.NUM_DOC WHERE R.NUM_DOC > 0 AND C.{10} = @IdgMaestra AND LEFT(UPPER(LTRIM(D.{11})), 1) = '{12}' ORDER BY R.NUM_DOC, D.{2} END",
                Name, f.TipoPercepcion_Deduccion, f.Clave, f.Concepto, f.ImporteGravado, f.ImporteExento, B.Table(BookName),
                B.Table(comprobante.BookName.ToString()), f.ComprobanteId, B.DetailTable(BookName), comprobante.FieldName.IdgMaestra, f.TipoMovimiento, Kind);
        }

        /// <summary>Creates the function that answers the net amount of a receipt (perceptions and other payments less deductions).</summary>
        public void VerifyDefaultFunctions()
        {
            CLS_ReciboInfo.FieldNames f = FieldName;
            SqlHelper.ExecuteNonQuery(S.CreateObject("dbo.fn_Guardata_NetoRecibo", string.Format(
                "CREATE FUNCTION dbo.fn_Guardata_NetoRecibo(@IdRecibo numeric(18, 0)) RETURNS decimal(18, 6) AS BEGIN RETURN (SELECT ISNULL(SUM(CASE WHEN LEFT(UPPER(LTRIM({0})), 1) = 'D' THEN -1 ELSE 1 END * (ISNULL({1}, 0) + ISNULL({2}, 0))), 0) FROM {3} WHERE NUM_DOC = @IdRecibo) END",
                f.TipoMovimiento, f.ImporteGravado, f.ImporteExento, B.DetailTable(BookName))), ConnectionString);
        }

        #endregion

        #region Receipts of a CFDI

        /// <summary>Saves the payroll receipt of a CFDI (the comprobante, or else the one read from the file) into the book:
        /// the receipt and its movements. Version gets the payroll version (1.1 / 1.2, empty when the CFDI has none);
        /// answers the receipt's key (ClaveNomina).</summary>
        public string Save(string FileName, Comprobante Comprobante, ref string Version, string UUID)
        {
            CLS_GuardataNomina recibo = CLS_GuardataNomina.FromComprobante(Comprobante ?? Load(FileName), UUID, FieldName, string.Empty);
            if (recibo == null)
            {
                Version = string.Empty;
                return string.Empty;
            }
            Version = recibo.Version;
            Functions.InsertinBook(BookName, Values(recibo.Header), recibo.Movimientos.Select(Values).ToList(), ConnectionString);
            return recibo.ClaveNomina;
        }

        public CLS_BookDataset GetNominaBookDataSet(string FileName, Comprobante Comprobante, string UUID)
        {
            return BookDataset(FileName, Comprobante, UUID);
        }

        public CLS_BookDataset GetNomina12BookDataSet(string FileName, Comprobante Comprobante, string UUID)
        {
            return BookDataset(FileName, Comprobante, UUID);
        }

        /// <summary>The receipt as one table: a row per movement with the receipt's values (the book's column names).</summary>
        private CLS_BookDataset BookDataset(string FileName, Comprobante Comprobante, string UUID)
        {
            CLS_GuardataNomina recibo = CLS_GuardataNomina.FromComprobante(Comprobante ?? Load(FileName), UUID, FieldName, string.Empty);
            return new CLS_BookDataset { HeaderTable = recibo == null ? new DataTable() : recibo.ToTable() };
        }

        /// <summary>Fills the master record's payroll columns from the payroll 1.1 complement (or from the CFDI's dataset).</summary>
        public void FillgMaestraObjectWithRecibo(ref CLS_gMaestraInfo gMaestraInfo, Comprobante Comprobante, DataSet DataSet, string UUID)
        {
            Fill(gMaestraInfo, Comprobante, DataSet, UUID);
        }

        /// <summary>Fills the master record's payroll columns from the payroll 1.2 complement (or from the CFDI's dataset).</summary>
        public void FillgMaestraObjectWithRecibo12(ref CLS_gMaestraInfo gMaestraInfo, Comprobante Comprobante, DataSet DataSet)
        {
            Fill(gMaestraInfo, Comprobante, DataSet, gMaestraInfo == null ? null : gMaestraInfo.uuid);
        }

        private void Fill(CLS_gMaestraInfo gMaestraInfo, Comprobante Comprobante, DataSet DataSet, string UUID)
        {
            if (gMaestraInfo == null) return;
            var f = new CLS_ReciboInfo.FieldNames();
            CLS_GuardataNomina recibo = CLS_GuardataNomina.FromComprobante(Comprobante, UUID, f, string.Empty);
            if (Comprobante != null && Comprobante.Conceptos != null && Comprobante.Conceptos.Count > 0)
                gMaestraInfo.TipoNomina = Comprobante.Conceptos[0].descripcion;
            if (recibo != null)
            {
                Func<string, object> value = name => recibo.Header.Where(p => p.Key == name).Select(p => p.Value).FirstOrDefault();
                gMaestraInfo.ClaveNomina = recibo.ClaveNomina;
                gMaestraInfo.PeriodicidadPago = Convert.ToString(value(f.PeriodicidadPago));
                if (value(f.FechaPago) is DateTime) gMaestraInfo.FechaPago = (DateTime)value(f.FechaPago);
            }
            else if (DataSet != null && DataSet.Tables.Contains("Nomina") && DataSet.Tables["Nomina"].Rows.Count > 0)
            {
                DataRow row = DataSet.Tables["Nomina"].Rows[0];
                gMaestraInfo.PeriodicidadPago = S.Str(row, "PeriodicidadPago") ?? gMaestraInfo.PeriodicidadPago;
                if (S.Read(row, "FechaPago") != null) gMaestraInfo.FechaPago = S.Time(row, "FechaPago");
            }
        }

        private static Comprobante Load(string FileName)
        {
            return string.IsNullOrEmpty(FileName) || !System.IO.File.Exists(FileName) ? null : Comprobante.LoadFromFile(FileName);
        }

        private static List<CLS_FieldValues> Values(List<KeyValuePair<string, object>> Row)
        {
            return Row.Select(p => S.Field(p.Key, p.Value)).ToList();
        }

        #endregion
    }
}
