using System;
using LORVAVEX.MINETRA.CoreFoundation.eBook.BusinessLayer;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects;
using LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks;
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.DataLayer.Paper;
using LORVAVEX.MINETRA.Satelites.AuditaNET.Core.EntityObjects.Paper;

namespace LORVAVEX.MINETRA.Satelites.AuditaNET.Core.BusinessLayer.Paper
{
    /// <summary>
    /// Book Bitacora_UpdateAndExclude_Paper: bitácora de las modificaciones de registros SAP y de las exclusiones de pagos
    /// de Paper; sus reportes y los subconjuntos de IPaper.
    /// </summary>
    public class CLS_Bitacora_UpdateAndExclude_PaperBAL
    {
        #region Constantes
        /// <summary>
        /// The book name is the DAL's constant, so the name registered here and the name the DAL
        /// queries always hold the same value.
        /// </summary>
        public const string BookName = CLS_Bitacora_UpdateAndExclude_PaperDAL.BookName;
        public const string TemplateVersion = "4.2.1.8";

        // Reportes que registra CLS_Reports_BAL (getOrCreateReportBitacora...)
        public const string ReportBitacoraExclusiones = "ReporteBitacoraExclusiones";
        public const string ReportBitacoraModificaciones = "BitacoradeModificacionesInterfaseSAP";

        // Books de los catálogos de Paper
        public const string BookProveedoresPaper = "PProveedor";
        public const string BookContactosPaper = "PContacto";

        /// <summary>
        /// These codes are the keys GetSubSetConfiguration looks up. If one is renamed, the next
        /// call no longer finds the saved subset and creates another under the new code.
        /// </summary>
        public const string SubsetBitacoraExclusiones = "Subset-BitacoraExclusionesPaper";
        public const string SubsetBitacoraModificaciones = "Subset-BitacoraModificacionesPaper";
        public const string SubsetProveedoresPaper = "Subset-ProveedoresPaper";
        public const string SubsetContactosPaper = "Subset-ContactosPaper";
        #endregion

        #region Variables Privadas
        private CLS_Bitacora_UpdateAndExclude_PaperDAL m_BitacoraDAL = new CLS_Bitacora_UpdateAndExclude_PaperDAL();
        #endregion

        #region Scripts de Reportes

        /// <summary>
        /// Consulta del reporte de la bitácora de modificaciones de registros SAP.
        /// </summary>
        public string ScriptsBitacoraModificaciones()
        {
            // Rethrowing keeps only the message; the original exception type and stack trace are
            // lost. ScriptsBitacoraExclusiones does the same.
            try { return m_BitacoraDAL.ScriptsBitacoraModificaciones(); }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        /// <summary>
        /// Consulta del reporte de la bitácora de exclusiones de pagos.
        /// </summary>
        public string ScriptsBitacoraExclusiones()
        {
            try { return m_BitacoraDAL.ScriptsBitacoraExclusiones(); }
            catch (Exception ex) { throw new Exception(ex.Message); }
        }

        #endregion

        #region Subconjuntos

        /// <summary>
        /// Obtiene o crea el subconjunto del reporte de la bitácora de exclusiones.
        /// </summary>
        public CLS_SubsetInfo GetSubsetBitacoraExclusiones()
        {
            // Returns null when the report ReportBitacoraExclusiones is not registered yet, so
            // callers must handle a missing subset.
            return GetOrCreateReportSubset(SubsetBitacoraExclusiones, "Bitácora de Exclusiones Paper", ReportBitacoraExclusiones);
        }

        /// <summary>
        /// Obtiene o crea el subconjunto del reporte de la bitácora de modificaciones.
        /// </summary>
        public CLS_SubsetInfo GetSubsetBitacoraModificaciones()
        {
            return GetOrCreateReportSubset(SubsetBitacoraModificaciones, "Bitácora de Modificaciones SAP Paper", ReportBitacoraModificaciones);
        }

        /// <summary>
        /// Obtiene o crea el subconjunto del catálogo de proveedores Paper (book PProveedor).
        /// </summary>
        public CLS_SubsetInfo GetSubsetProveedoresPaper()
        {
            // Returns null when the PProveedor book is not installed.
            return GetOrCreateBookSubset(SubsetProveedoresPaper, "Proveedores Paper", BookProveedoresPaper);
        }

        /// <summary>
        /// Obtiene o crea el subconjunto del directorio de contactos Paper (book PContacto).
        /// </summary>
        public CLS_SubsetInfo GetSubsetContactosPaper()
        {
            return GetOrCreateBookSubset(SubsetContactosPaper, "Directorio de Contactos Paper", BookContactosPaper);
        }

        /// <summary>
        /// Subconjunto de solo lectura sobre un reporte; null cuando el reporte no existe.
        /// </summary>
        private CLS_SubsetInfo GetOrCreateReportSubset(string Code, string Title, string ReportName)
        {
            CLS_SubSet Subset_BAL = new CLS_SubSet();
            CLS_SubsetInfo Subset_Info = Subset_BAL.GetSubSetConfiguration(Code);
            if (Subset_Info != null) return Subset_Info;

            CLS_ReportBAL Report_BAL = new CLS_ReportBAL();
            CLS_ReportInfo Report_Info = Report_BAL.GetReport(ReportName);
            // If the report is missing or its Id is 0 or less, nothing is saved and null is
            // returned. A later call tries to create the subset again.
            if (Report_Info == null || Report_Info.Id <= 0) return null;

            Subset_Info = new CLS_SubsetInfo();
            // Report subsets are fully read-only: no new, edit or delete. Only Excel export and
            // preview are offered.
            Subset_Info.AllowDelete = false;
            Subset_Info.AllowEdit = false;
            Subset_Info.AllowNew = false;
            Subset_Info.ReadOnly = true;
            Subset_Info.Code = Code;
            Subset_Info.Title = Title;
            Subset_Info.SourceType = CLS_SubsetInfo.eSubSetSourceType.Report;
            Subset_Info.SourceId = Report_Info.Id;
            Subset_Info.DisplayEmailButton = false;
            Subset_Info.DisplayExcelButton = true;
            Subset_Info.DisplayPreviewButton = true;

            // The Id returned by Save is written back so the caller gets a complete object without
            // a second lookup.
            Subset_Info.Id = Subset_BAL.Save(Subset_Info);
            return Subset_Info;
        }

        /// <summary>
        /// Subconjunto editable sobre un book de catálogo; null cuando el book no está instalado.
        /// </summary>
        private CLS_SubsetInfo GetOrCreateBookSubset(string Code, string Title, string Book)
        {
            CLS_SubSet Subset_BAL = new CLS_SubSet();
            CLS_SubsetInfo Subset_Info = Subset_BAL.GetSubSetConfiguration(Code);
            if (Subset_Info != null) return Subset_Info;

            CLS_Book Book_BAL = new CLS_Book();
            int BookId = Book_BAL.GetId(Book);
            // An Id of 0 or less from GetId means the catalog book is absent, and null is returned
            // without saving.
            if (BookId <= 0) return null;

            Subset_Info = new CLS_SubsetInfo();
            // Catalog subsets allow adding, editing and deleting records. Preview is off, unlike
            // report subsets.
            Subset_Info.AllowDelete = true;
            Subset_Info.AllowEdit = true;
            Subset_Info.AllowNew = true;
            Subset_Info.ReadOnly = false;
            Subset_Info.Code = Code;
            Subset_Info.Title = Title;
            Subset_Info.SourceType = CLS_SubsetInfo.eSubSetSourceType.eBook;
            Subset_Info.SourceId = BookId;
            Subset_Info.DisplayEmailButton = false;
            Subset_Info.DisplayExcelButton = true;
            Subset_Info.DisplayPreviewButton = false;

            Subset_Info.Id = Subset_BAL.Save(Subset_Info);
            return Subset_Info;
        }

        #endregion

        #region Métodos del Book

        /// <summary>
        /// Every field of this book is text in the header section. Tab order 0–5 places them at
        /// Y=20 through Y=120.
        /// </summary>
        public CLS_Template_Field_Collection GetFieldCollectionStructure()
        {
            CLS_Template_Field_Collection FieldCollection = new CLS_Template_Field_Collection();
            FieldCollection.Add(NuevoCampo(CLS_Bitacora_UpdateAndExclude_Paper_Info.FieldNames.UUID, "UUID", 50, 0));
            FieldCollection.Add(NuevoCampo(CLS_Bitacora_UpdateAndExclude_Paper_Info.FieldNames.CfdiNumRegistroSAP, "CfdiNumRegistroSAP", 20, 1));
            FieldCollection.Add(NuevoCampo(CLS_Bitacora_UpdateAndExclude_Paper_Info.FieldNames.PaymentNumRegistroSAP, "PaymentNumRegistroSAP", 20, 2));
            FieldCollection.Add(NuevoCampo(CLS_Bitacora_UpdateAndExclude_Paper_Info.FieldNames.Motivo_Cambio, "Motivo del Cambio", 4000, 3));
            FieldCollection.Add(NuevoCampo(CLS_Bitacora_UpdateAndExclude_Paper_Info.FieldNames.Accion, "Acción", 50, 4));
            FieldCollection.Add(NuevoCampo(CLS_Bitacora_UpdateAndExclude_Paper_Info.FieldNames.Proceso, "Proceso", 50, 5));
            return FieldCollection;
        }

        public CLS_BookStructure GetBookStructure(string AssemblyName)
        {
            string BookComments = "Book para la bitácora de modificaciones y exclusiones Paper Auditanet.";

            CLS_BookInfo BookInfo = new CLS_BookInfo();
            BookInfo.ActualFolio = 1;
            BookInfo.InitialFolio = 1;
            // Stamps the book with the global session user's login.
            BookInfo.LastUser = LORVAVEX.PROCNASA.GLOBAL.gUsuario.Login;
            BookInfo.Name = BookName;
            BookInfo.Description = "Bitácora de Modificaciones y Exclusiones Paper.";
            BookInfo.HeaderTableName = BookName;
            BookInfo.Status = CLS_BookInfo.eStatus.ACTIVO;

            CLS_Template Template = new CLS_Template();
            Template.Description = BookName;
            Template.Version = TemplateVersion;
            Template.Fields = this.GetFieldCollectionStructure();

            return new CLS_BookStructure(AssemblyName, BookInfo, BookComments, Template);
        }

        /// <summary>
        /// Unlike the factory in CLS_BitacoraPaper_BAL, the type is fixed to "TEXTO" and the
        /// section to 'E'. Only name, description, length and tab order vary.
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
