// Stand-in helper for the MINETRA host platform's default books (clients, products, products per supplier, products
// per worker), no counterpart on the platform: builds the CLS_BookStructure of one such book, a header section of
// text fields laid out one under the other.
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder.BusinessLayer
{
    internal static class CLS_DefaultBook
    {
        internal const string TemplateVersion = "1.0.0.0";

        /// <summary>The structure of book bookName (table bookName) with the given text fields.</summary>
        internal static CLS_BookStructure Build(string assemblyName, string bookName, string description, params (string Name, int Length)[] fields)
        {
            CLS_BookInfo book = new CLS_BookInfo();
            book.ActualFolio = 1;
            book.InitialFolio = 1;
            book.Name = bookName;
            book.Description = description;
            book.HeaderTableName = bookName;
            book.Status = CLS_BookInfo.eStatus.Activo;

            CLS_Template template = new CLS_Template();
            template.Description = bookName;
            template.Version = TemplateVersion;
            template.Fields = new CLS_Template_Field_Collection();
            for (int i = 0; i < fields.Length; i++)
            {
                CLS_Template_Fields field = new CLS_Template_Fields();
                field.FieldName = fields[i].Name;
                field.Description = fields[i].Name;
                field.FieldType = "TEXTO";
                field.Length = fields[i].Length;
                field.SectionType = 'E';
                field.TabIndex = 4 * (i + 1);
                field.Coord_X = 10;
                field.Coord_Y = 10 + 22 * i;
                field.Width = 250;
                template.Fields.Add(field);
            }

            return new CLS_BookStructure(assemblyName, book, description, template);
        }
    }
}
