// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer.CLS_Excel: reads a CSV file
// (the SAT's lists) into a DataTable for real. Every line is a row (a heading line too: the callers skip it); columns
// are text, named Column1, Column2 ..., as many as the longest line has. Fields may be quoted ("..." with "" for a
// quote, commas and line breaks inside). The file is read as UTF-8, or as Windows-1252 when it is not valid UTF-8.
// Only CSV is needed by src/; reading .xls/.xlsx workbooks is not part of this stand-in.
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Text;

namespace LORVAVEX.MINETRA.CoreFoundation.Common.DataLayer
{
    public static class CLS_Excel
    {
        public static DataTable GetCSVFileData(string FilePath)
        {
            List<List<string>> lines = Parse(ReadText(FilePath));
            var table = new DataTable(Path.GetFileNameWithoutExtension(FilePath));
            foreach (List<string> fields in lines)
            {
                while (table.Columns.Count < fields.Count) table.Columns.Add("Column" + (table.Columns.Count + 1), typeof(string));
                table.Rows.Add(fields.ToArray());
            }
            return table;
        }

        private static string ReadText(string path)
        {
            byte[] bytes = File.ReadAllBytes(path);
            try
            {
                string text = new UTF8Encoding(false, true).GetString(bytes);
                return text.Length > 0 && text[0] == '\uFEFF' ? text.Substring(1) : text;
            }
            catch (DecoderFallbackException)
            {
                return Encoding.GetEncoding(1252).GetString(bytes);
            }
        }

        /// <summary>Splits CSV text into lines of fields (RFC 4180 quoting); empty lines are left out.</summary>
        private static List<List<string>> Parse(string text)
        {
            var lines = new List<List<string>>();
            var fields = new List<string>();
            var field = new StringBuilder();
            bool quoted = false, any = false;
            for (int i = 0; i < text.Length; i++)
            {
                char c = text[i];
                if (quoted)
                {
                    if (c != '"') field.Append(c);
                    else if (i + 1 < text.Length && text[i + 1] == '"') { field.Append('"'); i++; }
                    else quoted = false;
                }
                else if (c == '"') { quoted = true; any = true; }
                else if (c == ',') { fields.Add(field.ToString()); field.Clear(); any = true; }
                else if (c == '\r' || c == '\n')
                {
                    if (c == '\r' && i + 1 < text.Length && text[i + 1] == '\n') i++;
                    EndLine(lines, ref fields, field, ref any);
                }
                else { field.Append(c); any = true; }
            }
            EndLine(lines, ref fields, field, ref any);
            return lines;
        }

        private static void EndLine(List<List<string>> lines, ref List<string> fields, StringBuilder field, ref bool any)
        {
            if (any)
            {
                fields.Add(field.ToString());
                lines.Add(fields);
            }
            fields = new List<string>();
            field.Clear();
            any = false;
        }
    }
}
