using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper.Catalogos;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper.Catalogos
{
    /// <summary>
    /// Book ExcluirProveedoresAndErrores: proveedores o errores que se excluyen del comparativo de complementos
    /// (TipoExclusion: ExcluirProveedor / ExcluirError).
    /// </summary>
    public class CLS_ExcluirProveedoresAndErroresBAL
    {
        #region Constantes
        public const string BookName = "ExcluirProveedoresAndErrores";
        public const string TemplateVersion = "4.2.1.8";
        #endregion

        #region Métodos del Book

        /// <summary>
        /// Add order sets the layout because NuevoCampo derives Coord_Y from TabIndex: 20 for
        /// NumProveedor up to 140 for MotivoExclusion. No field is marked mandatory. TipoExclusion
        /// is free text up to 50 characters, and nothing here limits it to the two exclusion types.
        /// </summary>
        public CLS_Template_Field_Collection GetFieldCollectionStructure()
        {
            CLS_Template_Field_Collection FieldCollection = new CLS_Template_Field_Collection();
            FieldCollection.Add(NuevoCampo(CLS_ExcluirProveedoresAndErrores_Info.FieldNames.NumProveedor, "Número de Proveedor", 50, 0));
            FieldCollection.Add(NuevoCampo(CLS_ExcluirProveedoresAndErrores_Info.FieldNames.RFCProveedor, "RFC Proveedor", 20, 1));
            FieldCollection.Add(NuevoCampo(CLS_ExcluirProveedoresAndErrores_Info.FieldNames.Proveedor, "Proveedor", 250, 2));
            FieldCollection.Add(NuevoCampo(CLS_ExcluirProveedoresAndErrores_Info.FieldNames.CodigoError, "Código de Error", 50, 3));
            FieldCollection.Add(NuevoCampo(CLS_ExcluirProveedoresAndErrores_Info.FieldNames.DescripcionError, "Descripción del Error", 500, 4));
            FieldCollection.Add(NuevoCampo(CLS_ExcluirProveedoresAndErrores_Info.FieldNames.TipoExclusion, "Tipo de Exclusión", 50, 5));
            FieldCollection.Add(NuevoCampo(CLS_ExcluirProveedoresAndErrores_Info.FieldNames.MotivoExclusion, "Motivo de la Exclusión", 1000, 6));
            return FieldCollection;
        }

        /// <summary>
        /// HeaderTableName and Template.Description reuse BookName. LastUser is the global current
        /// user's login at call time.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            string BookComments = "Book para excluir proveedores y errores del comparativo Paper Auditanet.";

            CLS_BookInfo BookInfo = new CLS_BookInfo();
            BookInfo.ActualFolio = 1;
            BookInfo.InitialFolio = 1;
            BookInfo.LastUser = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
            BookInfo.Name = BookName;
            BookInfo.Description = "Proveedores y Errores excluidos Paper.";
            BookInfo.HeaderTableName = BookName;
            BookInfo.Status = CLS_BookInfo.eStatus.ACTIVO;

            CLS_Template Template = new CLS_Template();
            Template.Description = BookName;
            Template.Version = TemplateVersion;
            Template.Fields = this.GetFieldCollectionStructure();

            return new CLS_BookStructure(AssemblyName, BookInfo, BookComments, Template);
        }

        /// <summary>
        /// Coord_Y = 20 * (TabIndex + 1), so TabIndex 3 lands at 80. Width stays 112 whatever the
        /// Length, Documentation is empty, and isMandatory keeps its default.
        /// </summary>
        private static CLS_Template_Fields NuevoCampo(string FieldName, string Description, int Length, int TabIndex)
        {
            CLS_Template_Fields Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 20 * (TabIndex + 1);
            Campo.Description = Description;
            Campo.Documentation = "";
            Campo.FieldName = FieldName;
            Campo.FieldType = "TEXTO";
            Campo.Length = Length;
            Campo.Width = 112;
            Campo.SectionType = 'E';
            Campo.TabIndex = TabIndex;
            return Campo;
        }

        #endregion
    }
}
