using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper
{
    /// <summary>
    /// Book BitacoraPaper: bitácora de las importaciones de archivos Paper (encabezado por archivo, detalle por línea).
    /// </summary>
    public class CLS_BitacoraPaper_BAL
    {
        #region Constantes
        public const string BookName = "BitacoraPaper";
        public const string TemplateVersion = "4.2.1.8";
        #endregion

        #region Métodos del Book

        /// <summary>
        /// Header fields (section 'E', one record per imported file) and detail fields (section
        /// 'D', one per line) each number TabIndex from 0. The same index therefore appears once in
        /// each section.
        /// </summary>
        public CLS_Template_Field_Collection GetFieldCollectionStructure()
        {
            CLS_BitacoraPaper_Info.FielNames Encabezado = new CLS_BitacoraPaper_Info.FielNames();
            CLS_BitacoraPaperDet_Info.FielNames Detalle = new CLS_BitacoraPaperDet_Info.FielNames();
            CLS_Template_Field_Collection FieldCollection = new CLS_Template_Field_Collection();

            // Encabezado: un registro por archivo importado
            FieldCollection.Add(NuevoCampo(Encabezado.FileName, "Archivo", "TEXTO", 500, 0, 'E'));
            FieldCollection.Add(NuevoCampo(Encabezado.FechaImportacion, "Fecha de Importación", "FECHA", 50, 1, 'E'));
            FieldCollection.Add(NuevoCampo(Encabezado.UsuarioPaper, "Usuario", "TEXTO", 100, 2, 'E'));
            FieldCollection.Add(NuevoCampo(Encabezado.Procesado, "Procesado", "SINO", 50, 3, 'E'));
            FieldCollection.Add(NuevoCampo(Encabezado.ErrorImportacion, "Error de Importación", "TEXTO", 4000, 4, 'E'));

            // Detalle: una línea por registro del archivo
            FieldCollection.Add(NuevoCampo(Detalle.Linea, "Línea", "NUMERO", 50, 0, 'D'));
            FieldCollection.Add(NuevoCampo(Detalle.Origen, "Origen", "TEXTO", 50, 1, 'D'));
            FieldCollection.Add(NuevoCampo(Detalle.CfdiUUID, "CFDI UUID", "TEXTO", 50, 2, 'D'));
            FieldCollection.Add(NuevoCampo(Detalle.Importado, "Importado", "SINO", 50, 3, 'D'));
            FieldCollection.Add(NuevoCampo(Detalle.ErrorPaper, "Error", "TEXTO", 4000, 4, 'D'));
            FieldCollection.Add(NuevoCampo(Detalle.PaymentNumRegistroSAP, "PaymentNumRegistroSAP", "TEXTO", 50, 5, 'D'));
            FieldCollection.Add(NuevoCampo(Detalle.CFDINumRegistroSAP, "CFDINumRegistroSAP", "TEXTO", 50, 6, 'D'));

            return FieldCollection;
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            string BookComments = "Book para la bitácora de importaciones Paper Auditanet.";

            CLS_BookInfo BookInfo = new CLS_BookInfo();
            // The folio counter starts at 1 for a newly created book.
            BookInfo.ActualFolio = 1;
            BookInfo.InitialFolio = 1;
            // LastUser is taken from the global session user's login when the structure is built.
            BookInfo.LastUser = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
            BookInfo.Name = BookName;
            BookInfo.Description = "Bitácora de Importaciones Paper.";
            BookInfo.HeaderTableName = BookName;
            BookInfo.Status = CLS_BookInfo.eStatus.ACTIVO;

            CLS_Template Template = new CLS_Template();
            Template.Description = BookName;
            Template.Version = TemplateVersion;
            Template.Fields = this.GetFieldCollectionStructure();

            return new CLS_BookStructure(AssemblyName, BookInfo, BookComments, Template);
        }

        /// <summary>
        /// Shared factory for this book's fields. The caller supplies type, length, tab order and
        /// section; width and left edge are fixed.
        /// </summary>
        private static CLS_Template_Fields NuevoCampo(string FieldName, string Description, string FieldType, int Length, int TabIndex, char SectionType)
        {
            CLS_Template_Fields Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            // Vertical position follows tab order: index 0 goes at Y=20, index 4 at Y=100 and
            // index 6 at Y=140.
            Campo.Coord_Y = 20 * (TabIndex + 1);
            Campo.Description = Description;
            Campo.Documentation = "";
            Campo.FieldName = FieldName;
            Campo.FieldType = FieldType;
            Campo.Length = Length;
            Campo.Width = 112;
            Campo.SectionType = SectionType;
            Campo.TabIndex = TabIndex;
            return Campo;
        }

        #endregion
    }
}
