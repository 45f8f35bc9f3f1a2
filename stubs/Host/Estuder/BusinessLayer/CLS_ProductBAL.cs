// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer.CLS_ProductBAL: the
// host's products book "eProduct" (Clave, Descripcion: the fields AuditaNET reads from it) and its index.
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer
{
    public class CLS_ProductBAL
    {
        private const string BookName = "eProduct";

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_DefaultBook.Build(AssemblyName, BookName, "Productos.", ("Clave", 100), ("Descripcion", 1000));
        }

        /// <summary>Creates, when missing, the index of the products table on (NUM_DOC, Clave).</summary>
        public void CreateIndexProductosNUM_DOCAndClave(string ConnectionString)
        {
            string table = new CLS_MAESTRA().GetHeaderTableName(BookName);
            string index = string.Format("IX_{0}_NUM_DOC_Clave", table);
            string sql = string.Format(
                "IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = '{0}' AND object_id = OBJECT_ID('{1}'))\n" +
                "    CREATE INDEX [{0}] ON [{1}] (NUM_DOC, Clave);", index, table);
            SqlHelper.ExecuteNonQuery(sql, ConnectionString);
        }
    }
}
