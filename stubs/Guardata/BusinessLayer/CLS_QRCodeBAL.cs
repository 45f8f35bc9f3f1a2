// Replacement for the maker's Guardata.Core LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer.CLS_QRCodeBAL: the book of
// the QR code images of the CFDIs (eFact_QRCode: UUID, the SAT verification text and the image), which AuditaNET's print
// formats join by UUID.
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.Satelites.Guardata.Core.DataLayer;

namespace LORVAVEX.MINETRA.Satelites.Guardata.Core.BusinessLayer
{
    public class CLS_QRCodeBAL
    {
        private const string BookName = "eFact_QRCode";

        public CLS_QRCodeBAL()
        {
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            CLS_Template_Field_Collection fields = CLS_GuardataBooks.TextFields("UUID", "TextoQR", "QRCode");
            fields[2].FieldType = "ARCHIVO";
            return CLS_GuardataBooks.Structure(AssemblyName, BookName, "Códigos QR de los comprobantes", "1.0.0.0", fields);
        }

        /// <summary>Makes the image column of the book's table binary of any length.</summary>
        public static void AlterTableFieldQRCode()
        {
            string connection = CLS_GuardataSql.DefaultConnection;
            string table = CLS_GuardataSql.Table(BookName, connection);
            if (string.IsNullOrEmpty(table)) return;
            CLS_GuardataSql.Execute(string.Format("IF COL_LENGTH('{0}', 'QRCode') IS NOT NULL ALTER TABLE [{0}] ALTER COLUMN [QRCode] varbinary(max) NULL;", table), connection);
        }
    }
}
