// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks.CLS_Button
// (the button business class): keeps buttons in CLS_HostRegistry under
// "<ProgramName>/<ProgramSectionName>/<IdConfiguracion>/<Prompt>".
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.InternalBooks
{
    public class CLS_Button
    {
        private static string Key(CLS_ButtonInfo b)
        {
            return string.Format("{0}/{1}/{2}/{3}", b.ProgramName, b.ProgramSectionName, b.IdConfiguracion, b.Prompt);
        }

        /// <summary>The buttons kept that match every criterion set (screen, section, configuration, prompt); null when none.</summary>
        public List<CLS_ButtonInfo> FindBy(CLS_ButtonInfo Criteria)
        {
            List<CLS_ButtonInfo> found = CLS_HostRegistry.List<CLS_ButtonInfo>()
                .Where(b => (Criteria.IdConfiguracion <= 0 || b.IdConfiguracion == Criteria.IdConfiguracion)
                         && (string.IsNullOrEmpty(Criteria.ProgramName) || b.ProgramName == Criteria.ProgramName)
                         && (string.IsNullOrEmpty(Criteria.ProgramSectionName) || b.ProgramSectionName == Criteria.ProgramSectionName)
                         && (string.IsNullOrEmpty(Criteria.Prompt) || b.Prompt == Criteria.Prompt))
                .Select(b => CLS_eBookStore.Copy(b)).ToList();
            return found.Count > 0 ? found : null;
        }

        /// <summary>Keeps the button and answers its Id.</summary>
        public int Save(CLS_ButtonInfo Button)
        {
            return CLS_eBookStore.Save(Key(Button), Button, b => b.Id, (b, id) => b.Id = id);
        }

        /// <summary>Reads the image file into the kept button with this Id as its icon.</summary>
        public void UploadIconImageFile(int ButtonId, string FileFullPath, string User)
        {
            CLS_ButtonInfo button = CLS_HostRegistry.List<CLS_ButtonInfo>().FirstOrDefault(b => b.Id == ButtonId);
            if (button == null || string.IsNullOrEmpty(FileFullPath) || !File.Exists(FileFullPath))
                return;
            button.IconPath = FileFullPath;
            button.IconData = File.ReadAllBytes(FileFullPath);
        }
    }
}
