// The MINETRA host's part of starting AuditaNET, and no more: it sets the host configuration the plug-in reads,
// loads the plug-in assembly, finds its CLS_AssemblyStructure classes as the host does, calls their Get* methods and
// ExecuteAssemblyBookStructure, and prints what the install did (books, registrations, folders, statements).
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using LORVAVEX.MINETRA.CoreFoundation;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer;
using LORVAVEX.PROCNASA.DataAccess;
using LORVAVEX.PROCNASA.GLOBAL;

namespace AuditaNETHost
{
    internal static class Program
    {
        private const string PluginFile = "LORVAVEX.MINETRA.Satelites.AuditaNET.Core.dll";

        private static int Main(string[] args)
        {
            string plugin = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, PluginFile);
            string workDir = args.Length > 0 ? Path.GetFullPath(args[0]) : Path.Combine(Path.GetTempPath(), "AuditaNETHost");
            Directory.CreateDirectory(workDir);
            Directory.SetCurrentDirectory(workDir);

            // Host configuration: the stand-in database, the session's user, and the licence the host holds (none:
            // the demo serial).
            CONFIG.SystemConnectionString = "Data Source=localhost;Initial Catalog=AuditaNET;Integrated Security=True";
            CONFIG.CONN_STRING_BOOK = CONFIG.SystemConnectionString;
            CONFIG.EstuderConnectionString = "Data Source=localhost;Initial Catalog=Estuder;Integrated Security=True";
            CONFIG.LicenseSerial = "DEMO-0000-0000-0000";
            gUsuario.Login = "ADMIN";
            gUsuario.Iniciales = "ADM";

            // The company of the session, as the host's company book holds it.
            DataTable company = new DataTable();
            company.Columns.Add("NUM_DOC", typeof(int));
            company.Columns.Add("RFC");
            company.Columns.Add("RazonSocial");
            company.Rows.Add(1, "AAA010101AAA", "Empresa de ejemplo SA de CV");
            for (int read = 0; read < 20; read++) SqlHelper.QueueResult("[eCompany]", company);
            // A fresh ERP configuration book: empty when the install looks, then the row the install saved.
            SqlHelper.QueueResult("FROM ConfigERP WHERE", new DataTable());
            DataTable configErp = new DataTable();
            foreach (string column in "NUM_DOC TxtPath ErroresPath ExitososPath DiferenciaCantidades FechaEntradaVigor ToleranciaEntregaPendiente FechaInicioValidacion".Split(' '))
                configErp.Columns.Add(column);
            configErp.Rows.Add(1, Path.Combine("Pagos ERP", "Archivos TXT"), Path.Combine("Pagos ERP", "Importados con Errores"),
                Path.Combine("Pagos ERP", "Importados Exitosamente"), 0, new DateTime(2018, 9, 1), 0, new DateTime(2000, 1, 1));
            SqlHelper.QueueResult("FROM ConfigERP WHERE", configErp);

            Assembly assembly = Assembly.LoadFrom(plugin);
            int failed = 0;
            foreach (Type type in assembly.GetTypes().Where(t => typeof(CLS_AssemblyStructure).IsAssignableFrom(t) && !t.IsAbstract))
            {
                CLS_AssemblyStructure structure = (CLS_AssemblyStructure)Activator.CreateInstance(type);
                Console.WriteLine("== {0}", type.FullName);
                Console.WriteLine("Name: {0}", structure.GetAssemblyName());
                Console.WriteLine("Description: {0}", structure.GetAssemblyDescription());
                Console.WriteLine("Icon: {0}", structure.GetAssemblyIcon() != null ? structure.GetAssemblyIcon().Size.ToString() : "none");
                Console.WriteLine("Url: {0}", structure.GetAssemblyUrl());

                Dictionary<string, List<string>> before = CLS_HostRegistry.Summary();
                string[] foldersBefore = Directory.GetDirectories(workDir, "*", SearchOption.AllDirectories);
                int statementsBefore = SqlHelper.Log.Count;

                Console.WriteLine("Books:");
                foreach (var book in structure.GetDefaultBookStruct())
                    Console.WriteLine("  {0} ({1} fields)", book.BookInfo.Name, book.Template != null && book.Template.Fields != null ? book.Template.Fields.Count : 0);

                try
                {
                    int result = structure.ExecuteAssemblyBookStructure();
                    Console.WriteLine("Install: ended ({0})", result);
                }
                catch (Exception ex)
                {
                    failed++;
                    Console.WriteLine("Install: failed: {0}", ex.Message);
                }

                Console.WriteLine("Registered:");
                foreach (var kind in CLS_HostRegistry.Summary())
                {
                    List<string> old;
                    var added = before.TryGetValue(kind.Key, out old) ? kind.Value.Skip(old.Count).ToList() : kind.Value;
                    if (added.Count > 0)
                        Console.WriteLine("  {0} ({1}): {2}", kind.Key, added.Count, string.Join(", ", added));
                }
                Console.WriteLine("Folders created:");
                foreach (string folder in Directory.GetDirectories(workDir, "*", SearchOption.AllDirectories).Except(foldersBefore))
                    Console.WriteLine("  {0}", folder.Substring(workDir.Length).TrimStart(Path.DirectorySeparatorChar));
                var statements = SqlHelper.Log.Skip(statementsBefore).ToList();
                Console.WriteLine("Statements sent to the database: {0}", statements.Count);
                foreach (var entry in statements)
                {
                    string first = (entry.CommandText ?? string.Empty).Trim().Split('\n')[0].Trim();
                    Console.WriteLine("  {0}", first.Length > 110 ? first.Substring(0, 110) + "..." : first);
                }
                Console.WriteLine();
            }
            return failed == 0 ? 0 : 1;
        }
    }
}
