/*
 * Declares a store of global values keyed by object, with untyped and typed reads, plain or
 * CompositeVariable writes, and change listeners in three delegate forms.
 */
namespace VIEW.RENRODEX.Common.Model
{
    public interface IGlobalDataProvider
    {
        object Get(object key);
        T Get<T>(object key);
        void Set(object key, object value);
        void Set(object key, Globals.CompositeVariable value, bool polling = true);
        /// <summary>
        /// init defaults to true on every AddListener overload, and each listener form has a
        /// matching RemoveListener.
        /// </summary>
        void AddListener(object key, Globals.OnChange listener, bool init = true);
        void AddListener(object key, Globals.BlindOnChange listener, bool init = true);
        void AddListener<T>(object key, Globals.OnChange<T> listener, bool init = true);
        void RemoveListener(object key, Globals.OnChange onChange);
        void RemoveListener(object key, Globals.BlindOnChange onChange);
        void RemoveListener<T>(object key, Globals.OnChange<T> listener);
    }
}
