// Stand-in for the MINETRA host platform's LORVAVEX.EVRERA.BusinessLayer.CLS_FileAccess: hands on to
// LORVAVEX.PROCNASA.BusinessLayer.CLS_FileAccess (real file access).
namespace LORVAVEX.EVRERA.BusinessLayer
{
    public static class CLS_FileAccess
    {
        public static void WriteTextFile(string FileName, string Text)
        {
            LORVAVEX.PROCNASA.BusinessLayer.CLS_FileAccess.WriteTextFile(FileName, Text);
        }
    }
}
