using System.Collections.Generic;

namespace VIEW.RENRODEX.Common.Model
{
    /// <summary>
    /// Searches over the keys of Globals by path.
    /// </summary>
    public static class GlobalsLookupX
    {
        /// <summary>
        /// The keys that begin with the given text, in ordinal order.
        /// </summary>
        public static List<object> StartsWith(Globals globals, string path)
        {
            List<string> keys = new List<string>();
            foreach (string key in globals.Keys)
            {
                if (key.StartsWith(path, System.StringComparison.Ordinal))
                {
                    keys.Add(key);
                }
            }
            keys.Sort(System.StringComparer.Ordinal);
            return keys.ConvertAll(k => (object)k);
        }

        /// <summary>
        /// Removes the key and every key below it ("a.b" removes "a.b" and "a.b.c", not "a.bc").
        /// The name also leaves its parent's set of member names. Listeners stay attached and hear
        /// nothing.
        /// </summary>
        public static void DeleteTree(Globals globals, string path)
        {
            string below = path + ".";
            List<string> doomed = new List<string>();
            foreach (string key in globals.Keys)
            {
                if (key == path || key.StartsWith(below, System.StringComparison.Ordinal))
                {
                    doomed.Add(key);
                }
            }
            foreach (string key in doomed)
            {
                globals.Delete(key);
            }
            int dot = path.LastIndexOf('.');
            if (dot > 0)
            {
                HashSet<string> names = globals.Get(path.Substring(0, dot)) as HashSet<string>;
                if (names != null)
                {
                    names.Remove(path.Substring(dot + 1));
                }
            }
        }
    }
}
