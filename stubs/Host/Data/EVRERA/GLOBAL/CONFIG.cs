// Stand-in for the MINETRA host platform's LORVAVEX.EVRERA.GLOBAL.CONFIG (the later name of PROCNASA's): hands every
// property on to LORVAVEX.PROCNASA.GLOBAL.CONFIG, so both names see one configuration.
namespace LORVAVEX.EVRERA.GLOBAL
{
    public static class CONFIG
    {
        public static string SystemConnectionString
        {
            get { return LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString; }
            set { LORVAVEX.PROCNASA.GLOBAL.CONFIG.SystemConnectionString = value; }
        }
    }
}
