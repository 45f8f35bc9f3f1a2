// Replacement for the maker's Guardata.Core LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_gComprobanteDAL: the data
// layer of the voucher book (gComprobante: header with issuer, receiver and stamp data; detail with the concepts).
// AuditaNET's CLS_gComprobanteSAT_DAL derives from it and names its own books and columns.
using System.Text;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using S = LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_GuardataSql;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    public class CLS_gComprobanteDAL
    {
        private readonly CLS_gComprobanteInfo.FieldNames fieldNames = new CLS_gComprobanteInfo.FieldNames();
        private readonly CLS_gComprobanteDetalleInfo.FieldNames detalleFieldNames = new CLS_gComprobanteDetalleInfo.FieldNames();

        public CLS_gComprobanteDAL()
        {
            ConnectionString = S.DefaultConnection;
        }

        public virtual object BookName
        {
            get { return "gComprobanteENC"; }
        }

        public virtual object BookDetailName
        {
            get { return "gComprobanteDET"; }
        }

        public virtual CLS_gComprobanteInfo.FieldNames FieldName
        {
            get { return fieldNames; }
        }

        public virtual CLS_gComprobanteDetalleInfo.FieldNames DetalleFieldName
        {
            get { return detalleFieldNames; }
        }

        public string ConnectionString { get; set; }

        /// <summary>Script of the print format's statement: header and concepts of the vouchers of the master records
        /// listed in @gMaestraIds (comma separated). Empty when the book has no tables.</summary>
        public virtual string GetStoredProcedureScript()
        {
            string header = S.Table(BookName.ToString(), ConnectionString);
            string detail = S.DetailTable(BookName.ToString(), ConnectionString);
            if (string.IsNullOrEmpty(header) || string.IsNullOrEmpty(detail)) return string.Empty;
            CLS_gComprobanteInfo.FieldNames f = FieldName;
            CLS_gComprobanteDetalleInfo.FieldNames d = DetalleFieldName;
            var script = new StringBuilder();
            script.AppendLine("DECLARE @nQuery nvarchar(max)");
            script.Append("SET @nQuery = N'SELECT ");
            foreach (string column in new[] { f.IdgMaestra, f.UUID, f.Serie, f.Folio, f.FechaTimbrado, f.FormaDePago, f.CondicionesDePago,
                f.Subtotal, f.Descuento, f.Iva, f.Total, f.CantidadConLetra, f.NoCertificadoSAT, f.SelloCFD, f.SelloSAT, f.EmisorRFC,
                f.EmisorRazonSocial, f.ReceptorRFC, f.ReceptorRazonSocial, f.ReceptorUsoCFDI })
                script.AppendFormat("H.{0}, ", column);
            script.AppendFormat("D.{0}, D.{1}, D.{2}, D.{3}, D.{4}, D.{5}, D.{6} ", d.Cantidad, d.Unidad, d.NoIdentificacion, d.Descripcion,
                d.ValorUnitario, d.Importe, d.ClaveProdServ);
            script.AppendFormat("FROM {0} H INNER JOIN {1} D ON D.{2} = H.{2} ", header, detail, S.Key);
            script.AppendFormat("WHERE H.{0} > 0 AND H.{1} IN ('' + @gMaestraIds + '')'", S.Key, f.IdgMaestra);
            script.AppendLine();
            script.AppendLine("EXEC (@nQuery)");
            return script.ToString();
        }
    }
}
