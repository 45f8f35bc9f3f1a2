// Stand-in for the MINETRA host platform's LORVAVEX.PROCNASA.BusinessLayer.CLS_FileAccess: real file access (a relative
// name is taken from the current directory, as on the host).
using System.IO;

namespace LORVAVEX.PROCNASA.BusinessLayer
{
    public static class CLS_FileAccess
    {
        /// <summary>Writes the text to the file, replacing what it held.</summary>
        public static void WriteTextFile(string FileName, string Text)
        {
            CreateFolderOf(FileName);
            File.WriteAllText(FileName, Text ?? string.Empty);
        }

        /// <summary>Writes the bytes to the file, replacing what it held.</summary>
        public static void WriteFile(string FileName, byte[] Data)
        {
            CreateFolderOf(FileName);
            File.WriteAllBytes(FileName, Data ?? new byte[0]);
        }

        private static void CreateFolderOf(string fileName)
        {
            string folder = Path.GetDirectoryName(Path.GetFullPath(fileName));
            if (!string.IsNullOrEmpty(folder)) Directory.CreateDirectory(folder);
        }
    }
}
