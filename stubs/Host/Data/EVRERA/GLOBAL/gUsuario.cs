// Stand-in for the MINETRA host platform's LORVAVEX.EVRERA.GLOBAL.gUsuario: hands on to LORVAVEX.PROCNASA.GLOBAL.gUsuario.
namespace LORVAVEX.EVRERA.GLOBAL
{
    public static class gUsuario
    {
        public static string Iniciales
        {
            get { return LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales; }
            set { LORVAVEX.PROCNASA.GLOBAL.gUsuario.Iniciales = value; }
        }
    }
}
