// Helper of the replacements for the maker's Guardata.Core data and business layers (stubs/Guardata): not a type of the
// maker's libraries; internal. A small catalogue book of Guardata (gOrigen, gTipoComprobante): its structure, its default
// rows (each written through the host's Functions.InsertinBook when the book has no row of that name) and its help table.
using System.Collections.Generic;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    internal sealed class CLS_GuardataCatalog
    {
        private readonly string book;
        private readonly string description;
        private readonly string help;
        private readonly string[] columns;
        private readonly string[][] rows;

        /// <param name="Columns">Column names; the first is the row's name (Nombre).</param>
        /// <param name="Rows">Default rows, values in the order of the columns.</param>
        internal CLS_GuardataCatalog(string Book, string Description, string Help, string[] Columns, params string[][] Rows)
        {
            book = Book;
            description = Description;
            help = Help;
            columns = Columns;
            rows = Rows;
        }

        internal CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            return CLS_GuardataBooks.Structure(AssemblyName, book, description, "1.0.0.0", CLS_GuardataBooks.TextFields(columns));
        }

        internal void FillDefaulDataBase()
        {
            string connection = CLS_GuardataSql.DefaultConnection;
            string table = CLS_GuardataSql.Table(book, connection);
            foreach (string[] row in rows)
            {
                object found = SqlHelper.ExecuteScalar(string.Format("SELECT COUNT(*) FROM {0} WHERE {1} = {2} AND NUM_DOC > 0", table, columns[0], CLS_GuardataSql.Text(row[0])), connection);
                if (found != null && !(found is System.DBNull) && System.Convert.ToInt32(found) > 0) continue;
                List<CLS_FieldValues> values = columns.Select((c, i) => new CLS_FieldValues(c, row[i], ModEnums.FieldType.String)).ToList();
                Functions.InsertinBook(book, values, null, connection);
            }
        }

        /// <summary>Help table listing the catalogue (name and the last column).</summary>
        internal int GetOrCreateHelp()
        {
            return CLS_GuardataBooks.Help(help, book, columns[0], columns[0], columns[columns.Length - 1], columns[columns.Length - 1]);
        }
    }
}
