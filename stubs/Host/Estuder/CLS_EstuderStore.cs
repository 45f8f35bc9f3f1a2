// Stand-in helper for the MINETRA host platform's Estuder stand-ins (no counterpart on the platform): copies the values
// of an entity handed to a Save onto the entity already kept in CLS_HostRegistry, since the registry keeps the object
// registered first under a name.
using System.Linq;

namespace LORVAVEX.MINETRA.CoreFoundation.Estuder
{
    internal static class CLS_EstuderStore
    {
        /// <summary>Copies every public read/write property of source onto target (same type).</summary>
        internal static void CopyInto<T>(T source, T target) where T : class
        {
            if (source == null || target == null || ReferenceEquals(source, target)) return;
            foreach (var p in typeof(T).GetProperties().Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0))
                p.SetValue(target, p.GetValue(source));
        }
    }
}
