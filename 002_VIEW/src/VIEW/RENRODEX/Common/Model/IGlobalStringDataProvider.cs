/*
 * Mirrors IGlobalDataProvider member for member, except that every key is a string rather than an
 * object.
 */
namespace VIEW.RENRODEX.Common.Model
{
    public interface IGlobalStringDataProvider
    {
        object Get(string key);
        T Get<T>(string key);
        void Set(string key, object value);
        /// <summary>
        /// polling defaults to true for CompositeVariable writes, and init defaults to true on each
        /// listener overload.
        /// </summary>
        void Set(string key, Globals.CompositeVariable value, bool polling = true);
        void AddListener(string key, Globals.OnChange listener, bool init = true);
        void AddListener(string key, Globals.BlindOnChange listener, bool init = true);
        void AddListener<T>(string key, Globals.OnChange<T> listener, bool init = true);
        void RemoveListener(string key, Globals.OnChange onChange);
        void RemoveListener(string key, Globals.BlindOnChange onChange);
        void RemoveListener<T>(string key, Globals.OnChange<T> listener);
    }
}
