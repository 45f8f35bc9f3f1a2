// Stand-in for the MINETRA host platform's LORVAVEX.PROCNASA.Funciones: small string helpers, doing what their names say.
using System.IO;

namespace LORVAVEX.PROCNASA
{
    public static class Funciones
    {
        /// <summary>The text made safe inside a T-SQL string literal: each quote doubled ("" for null).</summary>
        public static string sqlEscape(this string Text)
        {
            return Text == null ? string.Empty : Text.Replace("'", "''");
        }

        /// <summary>The text cut to at most Length characters; when cut, its end is replaced by Suffix.</summary>
        public static string StringLimit(string Text, int Length, string Suffix)
        {
            if (Text == null) return string.Empty;
            if (Length < 0) Length = 0;
            if (Text.Length <= Length) return Text;
            Suffix = Suffix ?? string.Empty;
            if (Suffix.Length >= Length) return Text.Substring(0, Length);
            return Text.Substring(0, Length - Suffix.Length) + Suffix;
        }

        /// <summary>The folder path ending in a directory separator, so that a file name can be appended.</summary>
        public static string mod_path_(string Path)
        {
            if (string.IsNullOrEmpty(Path)) return string.Empty;
            char last = Path[Path.Length - 1];
            if (last == '\\' || last == '/' || last == System.IO.Path.DirectorySeparatorChar) return Path;
            return Path + System.IO.Path.DirectorySeparatorChar;
        }
    }
}
