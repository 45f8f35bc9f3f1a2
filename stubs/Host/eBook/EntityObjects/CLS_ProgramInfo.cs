// Stand-in for the MINETRA host platform's LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects.CLS_ProgramInfo: only the
// names of the host programs that files are attached to (Programas.dbCONF_REPORTES.ToString() = "dbCONF_REPORTES").
namespace LORVAVEX.MINETRA.CoreFoundation.eBook.EntityObjects
{
    public class CLS_ProgramInfo
    {
        public enum Programas
        {
            dbCONF_REPORTES
        }
    }
}
