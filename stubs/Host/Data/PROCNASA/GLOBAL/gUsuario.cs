// Stand-in for the MINETRA host platform's LORVAVEX.PROCNASA.GLOBAL.gUsuario: the user logged into the host.
namespace LORVAVEX.PROCNASA.GLOBAL
{
    public static class gUsuario
    {
        /// <summary>The user's login name.</summary>
        public static string Login { get; set; } = string.Empty;

        /// <summary>The user's initials, written in the USUARIO / ULTIMOUSR columns.</summary>
        public static string Iniciales { get; set; } = string.Empty;
    }
}
