// Replacement for the maker's Guardata.Core LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_ReciboDAL: the data layer
// of the payroll receipt book (gRecibos: one receipt per payroll CFDI, its movements in the detail table). AuditaNET's
// CLS_ReciboSAT_DAL derives from it and names its own book and columns.
using System.Collections.Generic;
using System.Data;
using System.Linq;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.EntityObjects;
using eBook = LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using S = LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer.CLS_GuardataSql;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    public class CLS_ReciboDAL
    {
        private readonly CLS_ReciboInfo.FieldNames fieldNames = new CLS_ReciboInfo.FieldNames();

        public CLS_ReciboDAL()
        {
            ConnectionString = S.DefaultConnection;
        }

        public virtual string BookName
        {
            get { return "gRecibos"; }
        }

        public virtual CLS_ReciboInfo.FieldNames FieldName
        {
            get { return fieldNames; }
        }

        public string ConnectionString { get; set; }

        /// <summary>The receipts of the book, as the host's receipt entity (eBook CLS_ReciboInfo, which carries no values
        /// of its own: one object per receipt found).</summary>
        public List<eBook.CLS_ReciboInfo> FindBy(eBook.CLS_ReciboInfo ReciboInfo)
        {
            DataTable table = S.Query(string.Format("SELECT {0} FROM {1} WHERE {0} > 0", S.Key, S.Table(BookName, ConnectionString)), ConnectionString);
            return table.Rows.Cast<DataRow>().Select(r => new eBook.CLS_ReciboInfo()).ToList();
        }

        public bool CreateIdComprobanteIndex()
        {
            return CreateIndex("IdComprobante", FieldName.ComprobanteId);
        }

        public bool CreateClaveNominaIndex()
        {
            return CreateIndex("ClaveNomina", FieldName.ClaveNomina);
        }

        private bool CreateIndex(string Name, string Column)
        {
            string table = S.Table(BookName, ConnectionString);
            if (string.IsNullOrEmpty(table)) return false;
            S.Execute(S.CreateIndex(table, "IX_" + BookName + "_" + Name, Column), ConnectionString);
            return true;
        }
    }
}
