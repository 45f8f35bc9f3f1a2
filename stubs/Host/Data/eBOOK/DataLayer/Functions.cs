// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer.Functions: writes a row of a
// book. Builds a real INSERT / UPDATE over the book's tables (CLS_MAESTRA's naming rule; the key column is NUM_DOC,
// detail rows carry their header's NUM_DOC) and sends it through SqlHelper, so it shows in the database log. Values:
// text quoted with quotes doubled; a number / yes-no field unquoted when its text is one; an empty number, yes-no or date
// NULL. A new row's id comes from CLS_HostRegistry.NextId().
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Reflection;
using LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer;
using LORVAVEX.PROCNASA.DataAccess;

namespace LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer
{
    public static class Functions
    {
        public const string KeyField = "NUM_DOC";

        /// <summary>Inserts the header row (and its detail rows) of a book; answers the new row's id.</summary>
        public static int InsertinBook(string BookName, List<CLS_FieldValues> HeaderValues, List<List<CLS_FieldValues>> DetailValues, string ConnectionString)
        {
            var maestra = new CLS_MAESTRA { ConnectionString = ConnectionString };
            int id = CLS_HostRegistry.NextId();
            SqlHelper.ExecuteNonQuery(Insert(maestra.GetHeaderTableName(BookName), id, HeaderValues), ConnectionString);
            InsertDetails(maestra.GetDetailTableName(BookName), id, DetailValues, ConnectionString);
            return id;
        }

        /// <summary>Updates the header row with this id (and replaces its detail rows when given); answers the id.</summary>
        public static int UpdateinBook(string BookName, List<CLS_FieldValues> HeaderValues, List<List<CLS_FieldValues>> DetailValues, long Id, string ConnectionString)
        {
            var maestra = new CLS_MAESTRA { ConnectionString = ConnectionString };
            List<CLS_FieldValues> fields = Usable(HeaderValues);
            if (fields.Count > 0)
                SqlHelper.ExecuteNonQuery(string.Format("UPDATE {0} SET {1} WHERE {2} = {3}", maestra.GetHeaderTableName(BookName),
                    string.Join(", ", fields.Select(f => f.FieldName + " = " + SqlValue(f))), KeyField, Id), ConnectionString);
            if (DetailValues != null)
            {
                string detail = maestra.GetDetailTableName(BookName);
                SqlHelper.ExecuteNonQuery(string.Format("DELETE FROM {0} WHERE {1} = {2}", detail, KeyField, Id), ConnectionString);
                InsertDetails(detail, Id, DetailValues, ConnectionString);
            }
            return (int)Id;
        }

        /// <summary>The live rows of a book (NUM_DOC &gt; 0) read through SqlHelper, each column set on the property of
        /// the same name (NUM_DOC on Id). Used by the default-book DALs.</summary>
        internal static List<T> ReadBook<T>(string BookName, string ConnectionString) where T : new()
        {
            string table = new CLS_MAESTRA { ConnectionString = ConnectionString }.GetHeaderTableName(BookName);
            DataTable rows = SqlHelper.ExecuteDatatable(string.Format("SELECT * FROM {0} WHERE {1} > 0", table, KeyField), ConnectionString);
            var list = new List<T>();
            foreach (DataRow row in rows.Rows)
            {
                var item = new T();
                foreach (DataColumn column in rows.Columns)
                {
                    string name = string.Equals(column.ColumnName, KeyField, StringComparison.OrdinalIgnoreCase) ? "Id" : column.ColumnName;
                    PropertyInfo property = typeof(T).GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
                    if (property == null || !property.CanWrite || row[column] is DBNull) continue;
                    Type type = Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
                    try { property.SetValue(item, type.IsInstanceOfType(row[column]) ? row[column] : Convert.ChangeType(row[column], type, CultureInfo.InvariantCulture)); }
                    catch (Exception e) when (e is InvalidCastException || e is FormatException || e is OverflowException) { }
                }
                list.Add(item);
            }
            return list;
        }

        #region Statements

        private static void InsertDetails(string table, long id, List<List<CLS_FieldValues>> rows, string connectionString)
        {
            if (rows == null) return;
            foreach (List<CLS_FieldValues> row in rows)
                if (row != null) SqlHelper.ExecuteNonQuery(Insert(table, id, row), connectionString);
        }

        private static string Insert(string table, long id, List<CLS_FieldValues> values)
        {
            List<CLS_FieldValues> fields = Usable(values).Where(f => !string.Equals(f.FieldName, KeyField, StringComparison.OrdinalIgnoreCase)).ToList();
            return string.Format("INSERT INTO {0} ({1}) VALUES ({2})", table,
                string.Join(", ", new[] { KeyField }.Concat(fields.Select(f => f.FieldName))),
                string.Join(", ", new[] { id.ToString(CultureInfo.InvariantCulture) }.Concat(fields.Select(SqlValue))));
        }

        private static List<CLS_FieldValues> Usable(List<CLS_FieldValues> values)
        {
            return values == null ? new List<CLS_FieldValues>() : values.Where(f => f != null && !string.IsNullOrEmpty(f.FieldName)).ToList();
        }

        /// <summary>The value as a T-SQL literal for its field type.</summary>
        private static string SqlValue(CLS_FieldValues field)
        {
            string value = field.FieldValue;
            if (value == null) return "NULL";
            string trimmed = value.Trim();
            decimal number;
            bool yes;
            switch (field.FieldType)
            {
                case ModEnums.FieldType.Number: case ModEnums.FieldType.Numeric: case ModEnums.FieldType.NUMERIC:
                case ModEnums.FieldType.INTEGER: case ModEnums.FieldType.Int: case ModEnums.FieldType.Int_Field:
                case ModEnums.FieldType.FldTypeInt: case ModEnums.FieldType.Decimal: case ModEnums.FieldType.Double:
                case ModEnums.FieldType.CURRENCY: case ModEnums.FieldType.MONETARY: case ModEnums.FieldType.clsNumeric:
                    if (trimmed.Length == 0) return "NULL";
                    if (decimal.TryParse(trimmed, NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.InvariantCulture, out number) ||
                        decimal.TryParse(trimmed, NumberStyles.Number | NumberStyles.AllowExponent, CultureInfo.CurrentCulture, out number))
                        return number.ToString(CultureInfo.InvariantCulture);
                    break;
                case ModEnums.FieldType.Bool: case ModEnums.FieldType.Boolean: case ModEnums.FieldType.BOOLEAN:
                case ModEnums.FieldType.FldTypeBool:
                    if (trimmed.Length == 0) return "NULL";
                    if (bool.TryParse(trimmed, out yes)) return yes ? "1" : "0";
                    if (trimmed == "0" || trimmed == "1") return trimmed;
                    break;
                case ModEnums.FieldType.Date: case ModEnums.FieldType.DATE: case ModEnums.FieldType.DateTime:
                case ModEnums.FieldType.DATETIME: case ModEnums.FieldType.DateTime_Field: case ModEnums.FieldType.clsDatetime:
                    if (trimmed.Length == 0) return "NULL";
                    break;
            }
            return "'" + value.Replace("'", "''") + "'";
        }

        #endregion
    }
}
