// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer.CLS_AssemblyStructure:
// the base class of a plug-in's install entry (ChkAuditaNET, ChkPaper). The host finds the subclasses, asks them who
// they are and runs ExecuteAssemblyBookStructure; the base part installs the books of GetDefaultBookStruct() by
// recording each book (its CLS_BookInfo, its CLS_BookStructure and its template with the fields) in CLS_HostRegistry.
using System.Collections.Generic;
using System.Drawing;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer
{
    public abstract class CLS_AssemblyStructure
    {
        /// <summary>Modes the host knows for a plug-in's log (bitácora) subsets.</summary>
        public static class Knowledge
        {
            public enum eBitacoraMode
            {
                Empresa = 1,
                Satelite = 2
            }
        }

        protected CLS_AssemblyStructure()
        {
        }

        public abstract string GetAssemblyName();

        public abstract string GetAssemblyDescription();

        public abstract Image GetAssemblyIcon();

        public abstract string GetAssemblyUrl();

        /// <summary>The books (tables) the plug-in needs.</summary>
        public abstract List<CLS_BookStructure> GetDefaultBookStruct();

        /// <summary>Installs the books of GetDefaultBookStruct(); answers how many books are installed.</summary>
        public virtual int ExecuteAssemblyBookStructure()
        {
            int installed = 0;
            List<CLS_BookStructure> books = GetDefaultBookStruct();
            if (books == null) return 0;

            foreach (CLS_BookStructure structure in books)
            {
                if (structure == null || structure.BookInfo == null || string.IsNullOrEmpty(structure.BookInfo.Name)) continue;
                InstallBook(structure);
                installed++;
            }
            return installed;
        }

        /// <summary>Records the book under its name: a new book gets a fresh Id, its table and its template name default to
        /// the book name and its template (the fields) is kept under that template name; a book already installed keeps
        /// its Id and takes the new fields.</summary>
        private static void InstallBook(CLS_BookStructure structure)
        {
            CLS_BookInfo book = structure.BookInfo;
            string name = book.Name;

            CLS_BookInfo installedBook = CLS_HostRegistry.Find<CLS_BookInfo>(name);
            if (installedBook == null)
            {
                if (book.Id <= 0) book.Id = CLS_HostRegistry.NextId();
                if (string.IsNullOrEmpty(book.HeaderTableName)) book.HeaderTableName = name;
                if (string.IsNullOrEmpty(book.TemplateId)) book.TemplateId = name;
                installedBook = CLS_HostRegistry.Add(name, book);
                CLS_HostRegistry.Add(name, structure);
            }
            book.Id = installedBook.Id;

            CLS_Template template = structure.Template;
            if (template == null) return;
            CLS_Template installedTemplate = CLS_HostRegistry.Find<CLS_Template>(installedBook.TemplateId);
            if (installedTemplate == null)
            {
                if (template.Id <= 0) template.Id = CLS_HostRegistry.NextId();
                template.BookId = installedBook.Id;
                CLS_HostRegistry.Add(installedBook.TemplateId, template);
            }
            else if (!ReferenceEquals(installedTemplate, template) && template.Fields != null)
            {
                installedTemplate.Fields = template.Fields;
            }
        }
    }
}
