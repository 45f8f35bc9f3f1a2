using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper.Catalogos;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper.Catalogos
{
    /// <summary>
    /// Book PContacto: directorio de contactos de Paper (nivel de escalación por centro de beneficio y planta).
    /// </summary>
    public class CLS_PDirectorio_BAL
    {
        #region Constantes
        public const string BookName = "PContacto";
        public const string TemplateVersion = "4.2.1.8";
        #endregion

        #region Métodos del Book

        public CLS_Template_Field_Collection GetFieldCollectionStructure()
        {
            CLS_Template_Field_Collection FieldCollection = new CLS_Template_Field_Collection();
            // Layout follows TabIndex: Coord_Y runs from 20 for NivelDeEscalacion to 140 for
            // Correo. No field is mandatory, and every type is TEXTO, including Telefono and
            // Correo.
            FieldCollection.Add(NuevoCampo(CLS_PDirectorio_Info.FielNames.NivelDeEscalacion, "Nivel de Escalación", "TEXTO", 50, 0));
            FieldCollection.Add(NuevoCampo(CLS_PDirectorio_Info.FielNames.ProfitCenterMX20, "Profit Center MX20", "TEXTO", 50, 1));
            FieldCollection.Add(NuevoCampo(CLS_PDirectorio_Info.FielNames.ProfitCenterMX16, "Profit Center MX16", "TEXTO", 50, 2));
            FieldCollection.Add(NuevoCampo(CLS_PDirectorio_Info.FielNames.Planta, "Planta", "TEXTO", 100, 3));
            FieldCollection.Add(NuevoCampo(CLS_PDirectorio_Info.FielNames.Contacto, "Contacto", "TEXTO", 200, 4));
            FieldCollection.Add(NuevoCampo(CLS_PDirectorio_Info.FielNames.Telefono, "Teléfono", "TEXTO", 100, 5));
            FieldCollection.Add(NuevoCampo(CLS_PDirectorio_Info.FielNames.Correo, "Correo", "TEXTO", 200, 6));
            return FieldCollection;
        }

        /// <summary>
        /// HeaderTableName and Template.Description reuse BookName, so the table is named
        /// PContacto. LastUser is read from the global current user at call time.
        /// </summary>
        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            string BookComments = "Book para el directorio de contactos Paper Auditanet.";

            CLS_BookInfo BookInfo = new CLS_BookInfo();
            BookInfo.ActualFolio = 1;
            BookInfo.InitialFolio = 1;
            BookInfo.LastUser = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
            BookInfo.Name = BookName;
            BookInfo.Description = "Directorio de Contactos Paper.";
            BookInfo.HeaderTableName = BookName;
            BookInfo.Status = CLS_BookInfo.eStatus.ACTIVO;

            CLS_Template Template = new CLS_Template();
            Template.Description = BookName;
            Template.Version = TemplateVersion;
            Template.Fields = this.GetFieldCollectionStructure();

            return new CLS_BookStructure(AssemblyName, BookInfo, BookComments, Template);
        }

        /// <summary>
        /// Same layout rule as the other Paper books: Coord_Y = 20 * (TabIndex + 1), so TabIndex 6
        /// lands at 140. Width is fixed at 112, and isMandatory keeps its default. FieldType is
        /// taken from the caller.
        /// </summary>
        private static CLS_Template_Fields NuevoCampo(string FieldName, string Description, string FieldType, int Length, int TabIndex)
        {
            CLS_Template_Fields Campo = new CLS_Template_Fields();
            Campo.Coord_X = 5;
            Campo.Coord_Y = 20 * (TabIndex + 1);
            Campo.Description = Description;
            Campo.Documentation = "";
            Campo.FieldName = FieldName;
            Campo.FieldType = FieldType;
            Campo.Length = Length;
            Campo.Width = 112;
            Campo.SectionType = 'E';
            Campo.TabIndex = TabIndex;
            return Campo;
        }

        #endregion
    }
}
