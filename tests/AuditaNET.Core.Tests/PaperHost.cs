using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;

namespace AuditaNET.Core.Tests
{
    /// <summary>Small shared fixtures: the host's book install, a working folder, and the column values of a statement
    /// built by the book functions.</summary>
    internal class PaperHost : CLS_AssemblyStructure
    {
        private readonly List<CLS_BookStructure> books;

        private PaperHost(CLS_BookStructure[] books) { this.books = books.ToList(); }

        /// <summary>Installs the books as the host does with a plug-in's GetDefaultBookStruct().</summary>
        public static void Install(params CLS_BookStructure[] books) { new PaperHost(books).ExecuteAssemblyBookStructure(); }

        /// <summary>
        /// This is the same name the plug-ins report, so the books install under that assembly.
        /// </summary>
        public override string GetAssemblyName() { return "AuditaNET"; }
        public override string GetAssemblyDescription() { return ""; }
        public override System.Drawing.Image GetAssemblyIcon() { return null; }
        public override string GetAssemblyUrl() { return ""; }
        public override List<CLS_BookStructure> GetDefaultBookStruct() { return books; }

        /// <summary>Runs the job with the current folder set to dir, as the program runs from its own folder.</summary>
        public static void InFolder(string dir, Action job)
        {
            string old = Environment.CurrentDirectory;
            Environment.CurrentDirectory = dir;
            // The old folder is restored even when the job throws, so later tests do not start in
            // dir.
            try { job(); } finally { Environment.CurrentDirectory = old; }
        }

        /// <summary>Column -> SQL value of an INSERT (columns) VALUES (values) or UPDATE ... SET a = x, b = y WHERE.</summary>
        public static Dictionary<string, string> Fields(string statement)
        {
            // The lazy group stops at the first ")", which closes the column list. The greedy
            // group runs to the last ")", which must end the statement. Example: "INSERT INTO T
            // (a, b) VALUES (1, 'x')" gives a -> 1 and b -> 'x'.
            Match insert = Regex.Match(statement, @"\((.*?)\) VALUES \((.*)\)$");
            if (insert.Success)
                return Split(insert.Groups[1].Value).Zip(Split(insert.Groups[2].Value), (c, v) => new { c, v }).ToDictionary(p => p.c, p => p.v);
            // Each pair is split at its first " = " only, so a value holding " = " stays whole. A
            // statement of neither shape throws here.
            return Split(Regex.Match(statement, @" SET (.*) WHERE ").Groups[1].Value)
                .Select(p => p.Split(new[] { " = " }, 2, StringSplitOptions.None)).ToDictionary(p => p[0], p => p[1]);
        }

        /// <summary>
        /// A value holding ", " splits into two, which shifts the column and value pairing.
        /// </summary>
        private static string[] Split(string list) { return list.Split(new[] { ", " }, StringSplitOptions.None); }
    }
}
