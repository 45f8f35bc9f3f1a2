// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks.CLS_ButtonInfo:
// a button added to a host screen (ProgramName/ProgramSectionName, e.g. "Minetra"/"Subconjunto" or
// "Integrador"/"IntegradorPrincipal", of the configuration IdConfiguracion), kept by CLS_Button.
using LORVAVEX.MINETRA.CoreFoundation.Estuder.EntityObjects;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks
{
    public class CLS_ButtonInfo
    {
        public enum eType
        {
            Minetra,
            MinetraStandAlone,
            Procnasa,
            PROCNASA,
            SoftwareExe
        }

        public int Id { get; set; }
        public int IdConfiguracion { get; set; }
        public string ProgramName { get; set; }
        public string ProgramSectionName { get; set; }
        public string Prompt { get; set; }
        public string Description { get; set; }
        public int Order { get; set; }
        public bool Enabled { get; set; }
        public eType ProcessType { get; set; }
        public CLS_OptionTypeInfo.eMinetraElement MinetraOptionType { get; set; }
        public string MinetraParameters { get; set; }
        public string OptionTypeId { get; set; }
        public string ExeFullPath { get; set; }
        public string ExeParameters { get; set; }
        public string IconPath { get; set; }

        /// <summary>The icon uploaded by CLS_Button.UploadIconImageFile.</summary>
        internal byte[] IconData { get; set; }
    }
}
