using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper.Catalogos;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper.Catalogos
{
    /// <summary>
    /// Book ExcluirComplementosPaper: documentos de pago (DoctoPago39) que se excluyen del comparativo de complementos.
    /// </summary>
    public class CLS_ExcluirComplementosPaper_BAL
    {
        #region Constantes
        public const string BookName = "ExcluirComplementosPaper";
        public const string TemplateVersion = "4.2.1.8";
        #endregion

        #region Métodos del Book

        /// <summary>
        /// Two fields at Coord_Y 20 and 40. Only DoctoPago39 is mandatory; Motivo may be left
        /// empty.
        /// </summary>
        public CLS_Template_Field_Collection GetFieldCollectionStructure()
        {
            CLS_Template_Field_Collection FieldCollection = new CLS_Template_Field_Collection();
            CLS_Template_Fields field;

            field = new CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 20;
            field.Description = "Documento de Pago";
            field.Documentation = "Número de registro SAP del pago a excluir";
            field.FieldName = CLS_ExcluirComplementosPaper_Info.FieldNames.DoctoPago39;
            field.FieldType = "TEXTO";
            field.isMandatory = true;
            // The SAP payment document number is limited to 50 characters.
            field.Length = 50;
            field.Width = 112;
            field.SectionType = 'E';
            field.TabIndex = 0;
            FieldCollection.Add(field);

            field = new CLS_Template_Fields();
            field.Coord_X = 5;
            field.Coord_Y = 40;
            field.Description = "Motivo";
            field.Documentation = "Motivo de la exclusión";
            field.FieldName = CLS_ExcluirComplementosPaper_Info.FieldNames.Motivo;
            field.FieldType = "TEXTO";
            field.Length = 1000;
            field.Width = 400;
            field.SectionType = 'E';
            field.TabIndex = 1;
            FieldCollection.Add(field);

            return FieldCollection;
        }

        /// <summary>
        /// Folios start at 1, and LastUser is read from the global current user at call time.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            string BookComments = "Book para excluir complementos de pago del comparativo Paper Auditanet.";

            CLS_BookInfo BookInfo = new CLS_BookInfo();
            BookInfo.ActualFolio = 1;
            BookInfo.InitialFolio = 1;
            BookInfo.LastUser = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
            BookInfo.Name = BookName;
            BookInfo.Description = "Complementos de Pago excluidos Paper.";
            // The header table takes the book name, so changing BookName changes the table too.
            BookInfo.HeaderTableName = BookName;
            BookInfo.Status = CLS_BookInfo.eStatus.ACTIVO;

            CLS_Template Template = new CLS_Template();
            Template.Description = BookName;
            Template.Version = TemplateVersion;
            Template.Fields = this.GetFieldCollectionStructure();

            return new CLS_BookStructure(AssemblyName, BookInfo, BookComments, Template);
        }

        #endregion
    }
}
