// Helper of the replacements for the maker's Guardata.Core data and business layers (stubs/Guardata): not a type of the
// maker's libraries; internal. The plain SQL pieces every Guardata DAL uses: the table of a book (the host's CLS_MAESTRA
// naming rule), literals (text quoted with quotes doubled, numbers invariant, dates ISO, out-of-range dates NULL), guarded
// DDL (add a column / create an index only when missing) and reading a DataRow by column name.
using System;
using System.Data;
using System.Globalization;
using System.Linq;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer
{
    internal static class CLS_GuardataSql
    {
        /// <summary>Key column of every book table.</summary>
        internal const string Key = "NUM_DOC";

        internal static string DefaultConnection
        {
            get { return CONFIG.SystemConnectionString; }
        }

        internal static string Table(string Book, string ConnectionString)
        {
            return new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(Book);
        }

        internal static string DetailTable(string Book, string ConnectionString)
        {
            return new CLS_MAESTRA { ConnectionString = ConnectionString }.GetDetailTableName(Book);
        }

        #region Literals

        internal static string Text(object Value)
        {
            return Value == null ? "NULL" : "'" + Convert.ToString(Value, CultureInfo.InvariantCulture).Replace("'", "''") + "'";
        }

        internal static string Date(DateTime Value)
        {
            return Value.Year < 1753 ? "NULL" : "'" + Value.ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture) + "'";
        }

        /// <summary>A value as an SQL literal by its type.</summary>
        internal static string Value(object Value)
        {
            if (Value == null || Value is DBNull) return "NULL";
            if (Value is DateTime) return Date((DateTime)Value);
            if (Value is bool) return (bool)Value ? "1" : "0";
            if (Value is string || Value is char || Value is Enum) return Text(Value);
            return Convert.ToString(Value, CultureInfo.InvariantCulture);
        }

        /// <summary>A value as the text of a CLS_FieldValues (dates ISO, numbers invariant, min dates null).</summary>
        internal static string FieldText(object Value)
        {
            if (Value == null) return null;
            if (Value is DateTime) return ((DateTime)Value).Year < 1753 ? null : ((DateTime)Value).ToString("yyyy-MM-dd HH:mm:ss", CultureInfo.InvariantCulture);
            if (Value is bool) return (bool)Value ? "1" : "0";
            return Convert.ToString(Value, CultureInfo.InvariantCulture);
        }

        internal static CLS_FieldValues Field(string Name, object Value)
        {
            ModEnums.FieldType type = Value is DateTime ? ModEnums.FieldType.DateTime
                : Value is bool ? ModEnums.FieldType.Boolean
                : Value is int || Value is long || Value is double || Value is decimal || Value is float ? ModEnums.FieldType.Number
                : ModEnums.FieldType.String;
            return new CLS_FieldValues(Name, FieldText(Value), type);
        }

        #endregion

        #region Statements

        internal static string AddColumns(string Table, params string[] ColumnDefinitions)
        {
            return string.Join(Environment.NewLine, ColumnDefinitions.Select(c =>
            {
                string column = c.Split(' ')[0];
                return string.Format("IF COL_LENGTH('{0}', '{1}') IS NULL ALTER TABLE [{0}] ADD [{1}] {2} NULL;", Table, column, c.Substring(column.Length).Trim());
            }));
        }

        internal static string CreateIndex(string Table, string Index, params string[] Columns)
        {
            return string.Format("IF NOT EXISTS (SELECT 1 FROM sys.indexes WHERE name = '{1}' AND object_id = OBJECT_ID('{0}')) CREATE NONCLUSTERED INDEX [{1}] ON [{0}] ({2});",
                Table, Index, string.Join(", ", Columns.Select(c => "[" + c + "]")));
        }

        /// <summary>Creates a procedure or function when the database has none of that name.</summary>
        internal static string CreateObject(string Name, string Definition)
        {
            return string.Format("IF OBJECT_ID('{0}') IS NULL EXEC('{1}');", Name, Definition.Replace("'", "''"));
        }

        internal static int Execute(string Sql, string ConnectionString)
        {
            return SqlHelper.ExecuteNonQuery(Sql, ConnectionString);
        }

        internal static DataTable Query(string Sql, string ConnectionString)
        {
            return SqlHelper.ExecuteDatatable(Sql, ConnectionString) ?? new DataTable();
        }

        #endregion

        #region Reading rows

        internal static object Read(DataRow Row, params string[] Columns)
        {
            foreach (string column in Columns)
                if (!string.IsNullOrEmpty(column) && Row.Table.Columns.Contains(column) && !(Row[column] is DBNull))
                    return Row[column];
            return null;
        }

        internal static string Str(DataRow Row, params string[] Columns)
        {
            object value = Read(Row, Columns);
            return value == null ? null : Convert.ToString(value, CultureInfo.InvariantCulture).Trim();
        }

        internal static decimal Dec(DataRow Row, params string[] Columns)
        {
            object value = Read(Row, Columns);
            decimal result;
            if (value == null) return 0;
            if (value is IConvertible && !(value is string)) return Convert.ToDecimal(value, CultureInfo.InvariantCulture);
            return decimal.TryParse(Convert.ToString(value), NumberStyles.Any, CultureInfo.InvariantCulture, out result) ? result : 0;
        }

        internal static int Int(DataRow Row, params string[] Columns)
        {
            return (int)Dec(Row, Columns);
        }

        internal static bool Bool(DataRow Row, params string[] Columns)
        {
            object value = Read(Row, Columns);
            bool yes;
            if (value == null) return false;
            if (value is bool) return (bool)value;
            return bool.TryParse(Convert.ToString(value), out yes) ? yes : Dec(Row, Columns) != 0;
        }

        internal static DateTime Time(DataRow Row, params string[] Columns)
        {
            object value = Read(Row, Columns);
            DateTime result;
            if (value is DateTime) return (DateTime)value;
            return value != null && DateTime.TryParse(Convert.ToString(value), CultureInfo.InvariantCulture, DateTimeStyles.None, out result) ? result : DateTime.MinValue;
        }

        #endregion
    }
}
