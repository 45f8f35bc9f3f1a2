// Stand-in for the MINETRA host platform's own store of what a plug-in registers (books and their tables, reports,
// subsets, filters, views, buttons, menus, ribbon items, e-mail templates, folders ...). The real host keeps these in
// its database; this keeps them in memory, one list per kind (the entity's type name), so that the host example and
// the tests can list them. Every GetOrCreate/Find stand-in goes through GetOrAdd/Find: a second call with the same
// name answers the object registered first.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace LORVAVEX.MINETRA.CoreFoundation
{
    public static class CLS_HostRegistry
    {
        private static int lastId;
        private static readonly Dictionary<string, List<KeyValuePair<string, object>>> items =
            new Dictionary<string, List<KeyValuePair<string, object>>>();

        /// <summary>A fresh id, unique in this run.</summary>
        public static int NextId()
        {
            return Interlocked.Increment(ref lastId);
        }

        /// <summary>The object of kind T registered under this name (case-insensitive), or the default.</summary>
        public static T Find<T>(string name) where T : class
        {
            lock (items)
            {
                List<KeyValuePair<string, object>> list;
                if (!items.TryGetValue(typeof(T).Name, out list)) return null;
                return list.Where(p => string.Equals(p.Key, name, StringComparison.OrdinalIgnoreCase))
                           .Select(p => p.Value as T).FirstOrDefault(v => v != null);
            }
        }

        /// <summary>Registers the object under this name and answers it.</summary>
        public static T Add<T>(string name, T value) where T : class
        {
            lock (items)
            {
                List<KeyValuePair<string, object>> list;
                if (!items.TryGetValue(typeof(T).Name, out list))
                    items[typeof(T).Name] = list = new List<KeyValuePair<string, object>>();
                list.Add(new KeyValuePair<string, object>(name ?? string.Empty, value));
                return value;
            }
        }

        /// <summary>The object already registered under this name, or the one create() makes, registered.</summary>
        public static T GetOrAdd<T>(string name, Func<T> create) where T : class
        {
            lock (items)
            {
                return Find<T>(name) ?? Add(name, create());
            }
        }

        /// <summary>Everything registered of kind T, in the order of registration.</summary>
        public static List<T> List<T>() where T : class
        {
            lock (items)
            {
                List<KeyValuePair<string, object>> list;
                return items.TryGetValue(typeof(T).Name, out list) ? list.Select(p => p.Value as T).Where(v => v != null).ToList() : new List<T>();
            }
        }

        /// <summary>Names and kinds of everything registered: kind -> names.</summary>
        public static Dictionary<string, List<string>> Summary()
        {
            lock (items)
            {
                return items.ToDictionary(k => k.Key, k => k.Value.Select(p => p.Key).ToList());
            }
        }

        public static void Clear()
        {
            lock (items) { items.Clear(); }
        }
    }
}
