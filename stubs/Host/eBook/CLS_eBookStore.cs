// Helper of the stand-ins for the MINETRA host platform's eBook library (not a type of the platform): the one rule by
// which every eBook stand-in keeps what the plug-in saves in CLS_HostRegistry. An entity is kept under a name (its key)
// as a copy: Get answers a copy of the one kept (null when nothing is kept under that name, as the platform answers
// when the row is not in its tables); Save keeps a new one with a fresh Id, or updates the one already kept under that
// name and hands its Id back to the caller's object.
using System;
using System.Reflection;

namespace LORVAVEX.MINETRA.CoreFoundation.eBook
{
    internal static class CLS_eBookStore
    {
        private static readonly MethodInfo cloneMethod =
            typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

        /// <summary>A shallow copy of the entity (null stays null).</summary>
        internal static T Copy<T>(T item) where T : class
        {
            return item == null ? null : (T)cloneMethod.Invoke(item, null);
        }

        /// <summary>Copies every public read/write property of T from one entity to another.</summary>
        internal static void CopyInto<T>(T from, T to) where T : class
        {
            if (from == null || to == null || ReferenceEquals(from, to)) return;
            foreach (PropertyInfo p in typeof(T).GetProperties(BindingFlags.Instance | BindingFlags.Public))
                if (p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
                    p.SetValue(to, p.GetValue(from));
        }

        /// <summary>A copy of the entity kept under this name, or null.</summary>
        internal static T Get<T>(string key) where T : class
        {
            return Copy(CLS_HostRegistry.Find<T>(key));
        }

        /// <summary>Keeps a copy of the entity under this name, or updates the one kept there; answers the kept one.</summary>
        internal static T Keep<T>(string key, T item) where T : class
        {
            T stored = CLS_HostRegistry.Find<T>(key);
            if (stored == null)
                return CLS_HostRegistry.Add(key, Copy(item));
            CopyInto(item, stored);
            return stored;
        }

        /// <summary>Keeps the entity under this name (fresh Id when new, the kept Id otherwise) and answers its Id.</summary>
        internal static int Save<T>(string key, T item, Func<T, int> getId, Action<T, int> setId) where T : class
        {
            T stored = CLS_HostRegistry.Find<T>(key);
            if (stored != null)
                setId(item, getId(stored));
            else if (getId(item) <= 0)
                setId(item, CLS_HostRegistry.NextId());
            Keep(key, item);
            return getId(item);
        }
    }
}
