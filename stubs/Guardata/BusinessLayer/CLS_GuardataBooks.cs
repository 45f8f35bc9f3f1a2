// Helper of the replacements for the maker's Guardata.Core data and business layers (stubs/Guardata): not a type of the
// maker's libraries; internal. What every Guardata business class registers with the host, through the host's stand-ins:
// the structure of a book (a field per column name of the book's FieldNames, typed by the entity's property of that
// name: dates FECHA, numbers NUMERO, yes/no SINO, the rest TEXTO), reports (CLS_ReportBAL), subsets (CLS_SubSet) and help
// tables (CLS_HELP / CLS_TAB_EST), each found again by its name when it already exists.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using LORVAVEX.MINETRA.CoreFoundation.eBOOK.DataLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    internal static class CLS_GuardataBooks
    {
        /// <summary>Name of the program that owns the Guardata books (their module).</summary>
        internal const string Modulo = "Guardata";

        internal static CLS_BookStructure Structure(string AssemblyName, string Book, string Description, string Version, CLS_Template_Field_Collection Fields)
        {
            var book = new CLS_BookInfo
            {
                Name = Book, Description = Description, IsForModule = true, InitialFolio = 1, ActualFolio = 1,
                Status = CLS_BookInfo.eStatus.Active
            };
            var template = new CLS_Template { Description = Book, Version = Version, Fields = Fields };
            return new CLS_BookStructure(AssemblyName, book, Description, template);
        }

        /// <summary>The fields of a book: one per column name that the FieldNames objects give (the key column excluded),
        /// in section E (header) or D (detail).</summary>
        internal static CLS_Template_Field_Collection Fields(CLS_Template_Field_Collection Into, char Section, object FieldNames, Type Entity, Func<string, bool> Include = null)
        {
            CLS_Template_Field_Collection fields = Into ?? new CLS_Template_Field_Collection();
            if (FieldNames == null) return fields;
            var properties = FieldNames.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.PropertyType == typeof(string) && p.GetIndexParameters().Length == 0 && !string.Equals(p.Name, "Id", StringComparison.OrdinalIgnoreCase)
                            && (Include == null || Include(p.Name)))
                .GroupBy(p => p.Name).Select(g => g.First()).OrderBy(p => p.Name, StringComparer.Ordinal);
            foreach (PropertyInfo property in properties)
            {
                string column = property.GetValue(FieldNames) as string;
                if (string.IsNullOrEmpty(column) || string.Equals(column, "NUM_DOC", StringComparison.OrdinalIgnoreCase) ||
                    fields.Any(f => f.SectionType == Section && string.Equals(f.FieldName, column, StringComparison.OrdinalIgnoreCase)))
                    continue;
                string type = FieldType(Entity == null ? null : Entity.GetProperty(property.Name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase));
                int i = fields.Count(f => f.SectionType == Section);
                fields.Add(new CLS_Template_Fields
                {
                    FieldName = column, Description = column, Documentation = string.Empty, FieldType = type, SectionType = Section,
                    Length = type == "TEXTO" ? (column.IndexOf("XML", StringComparison.OrdinalIgnoreCase) >= 0 ? 8000 : 250) : 18,
                    Width = 200, Coord_X = 10 + (i % 2) * 350, Coord_Y = 20 + (i / 2) * 25, TabIndex = 5 * (i + 1),
                    Letter = string.Empty, Hide = false, Read_Only = false
                });
            }
            return fields;
        }

        /// <summary>Text fields of the given column names (books with no entity of their own).</summary>
        internal static CLS_Template_Field_Collection TextFields(params string[] Columns)
        {
            var names = new CLS_Template_Field_Collection();
            for (int i = 0; i < Columns.Length; i++)
                names.Add(new CLS_Template_Fields
                {
                    FieldName = Columns[i], Description = Columns[i], Documentation = string.Empty, FieldType = "TEXTO", SectionType = 'E',
                    Length = 250, Width = 200, Coord_X = 10, Coord_Y = 20 + i * 25, TabIndex = 5 * (i + 1), Letter = string.Empty
                });
            return names;
        }

        private static string FieldType(PropertyInfo Property)
        {
            Type type = Property == null ? typeof(string) : Nullable.GetUnderlyingType(Property.PropertyType) ?? Property.PropertyType;
            if (type == typeof(DateTime)) return "FECHA";
            if (type == typeof(bool)) return "SINO";
            if (type == typeof(int) || type == typeof(long) || type == typeof(short) || type == typeof(decimal) || type == typeof(double) || type == typeof(float))
                return "NUMERO";
            return "TEXTO";
        }

        /// <summary>Registers (or, when the host lets the install update it, refreshes) a report; answers its id.
        /// Each question is "FilterName|Prompt|FieldType".</summary>
        internal static int Report(string Name, string Description, string Sql, params string[] Questions)
        {
            var reports = new CLS_ReportBAL();
            CLS_ReportInfo report = reports.GetReport(Name) ?? new CLS_ReportInfo();
            if (report.Id > 0 && !report.ActualizarPorChk) return report.Id;
            report.Name = Name;
            report.Description = Description;
            report.ReportType = CLS_ReportInfo.eReportType.SQLStatement;
            report.SQLStatement = Sql;
            List<CLS_ReportQuestionInfo> questions = Questions.Select(q => q.Split('|')).Select(q => new CLS_ReportQuestionInfo
            {
                FilterName = q[0], FilterPrompt = q[1], FieldType = q[2], CompareOperator = "=", Obligatorio = true
            }).ToList();
            return reports.Save(report, questions);
        }

        internal static CLS_SubsetInfo Subset(string Code, string Title, CLS_SubsetInfo.eSubSetSourceType SourceType, int SourceId)
        {
            var subsets = new CLS_SubSet();
            CLS_SubsetInfo subset = subsets.GetSubSetConfiguration(Code);
            if (subset != null && subset.Id > 0) return subset;
            subset = new CLS_SubsetInfo
            {
                Code = Code, Title = Title, SourceType = SourceType, SourceId = SourceId, AllowNew = false, AllowEdit = false,
                AllowDelete = false, ReadOnly = true, DisplayExcelButton = true, DisplayPreviewButton = true, DisplayEmailButton = false
            };
            subset.Id = subsets.Save(subset);
            return subset;
        }

        /// <summary>The help table (TAB_EST) over two columns of a book; created when missing. Answers its id.</summary>
        internal static int Help(string Description, string Book, string Field1, string Header1, string Field2, string Header2)
        {
            var help = new LORVAVEX.MINETRA.CoreFoundation.eBook.DataLayer.CLS_HELP();
            List<CLS_TabEstInfo> found = help.FindBy(new CLS_TabEstInfo { Description = Description });
            if (found != null && found.Count > 0) return found[0].Id;
            var maestra = new CLS_MAESTRA();
            string table = maestra.GetHeaderTableName(Book);
            return ((CLS_TAB_EST)help).Insert(new CLS_TabEstInfo
            {
                Description = Description, Code = string.Format("AF4-{0}", maestra.GetBookIdbyTableName(table)), TableName = table,
                Field1 = Field1, Header1 = Header1, Field2 = Field2, Header2 = Header2
            });
        }

        /// <summary>"SAT" when a caller hands field names derived from Guardata's (a satellite's books: gMaestraSAT,
        /// gComprobanteSATENC, gRecibosSAT ...), empty for Guardata's own field names.</summary>
        internal static string Flavor(object FieldNames, Type GuardataFieldNames)
        {
            return FieldNames != null && FieldNames.GetType() != GuardataFieldNames ? "SAT" : string.Empty;
        }

        internal static string Table(string Book)
        {
            return new CLS_MAESTRA().GetHeaderTableName(Book);
        }

        internal static string DetailTable(string Book)
        {
            return new CLS_MAESTRA().GetDetailTableName(Book);
        }
    }
}
