using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace VIEW.RENRODEX.Common.Model
{
    /// <summary>
    /// The game's shared value store. Values live under dotted key paths ("prefs.sfxEnabled",
    /// "sheet.strings.title.text"); listeners on a key hear every Set of that key, and its current
    /// value on being added only when asked (init). Reads convert
    /// the stored value to the asked type (a value typed in the console is a string, read back as
    /// a bool, int or float), and a missing key reads as the type's default.
    /// </summary>
    public class Globals : IGlobalDataProvider, IGlobalStringDataProvider
    {
        public delegate void OnChange(object value);
        public delegate void OnChange<T>(T value);
        public delegate void BlindOnChange();
        /// <summary>
        /// A value worked out by code each time it is needed instead of being stored.
        /// </summary>
        public delegate object CompositeVariable();

        private static Globals instance;

        public static Globals Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new Globals();
                }
                return instance;
            }
        }

        private class Composite
        {
            public CompositeVariable variable;
            public bool polling;
            public object cached;
        }

        private class Listener
        {
            public Delegate original;
            public Action<Globals, string> call;
        }

        private readonly Dictionary<string, object> values = new Dictionary<string, object>();
        private readonly Dictionary<string, List<Listener>> listeners = new Dictionary<string, List<Listener>>();

        /// <summary>
        /// Every key that holds a value, for the lookup helpers.
        /// </summary>
        internal ICollection<string> Keys
        {
            get { return values.Keys; }
        }

        internal bool Has(string key)
        {
            return key != null && values.ContainsKey(key);
        }

        internal void Delete(string key)
        {
            values.Remove(key);
        }

        private static string KeyOf(object key)
        {
            return key == null ? null : key.ToString();
        }

        public object Get(object key)
        {
            string k = KeyOf(key);
            object value;
            if (k == null || !values.TryGetValue(k, out value))
            {
                return null;
            }
            Composite composite = value as Composite;
            if (composite != null)
            {
                return composite.polling ? composite.variable() : composite.cached;
            }
            return value;
        }

        public T Get<T>(object key)
        {
            return Convert<T>(Get(key));
        }

        public object Get(string key)
        {
            return Get((object)key);
        }

        public T Get<T>(string key)
        {
            return Get<T>((object)key);
        }

        /// <summary>
        /// A composite given here is a polled one, as from the overload that takes it.
        /// </summary>
        public void Set(object key, object value)
        {
            CompositeVariable composite = value as CompositeVariable;
            if (composite != null)
            {
                Set(key, composite, true);
                return;
            }
            string k = KeyOf(key);
            values[k] = value;
            Notify(k);
        }

        public void Set(string key, object value)
        {
            Set((object)key, value);
        }

        public void Set<T>(string key, T value)
        {
            Set((object)key, (object)value);
        }

        /// <summary>
        /// A polled composite is worked out on every read; otherwise it is worked out now, kept,
        /// and worked out again only when it is Set again. A null one clears the key (as
        /// Set(key, null, true) does in the lexicon).
        /// </summary>
        public void Set(object key, CompositeVariable value, bool polling = true)
        {
            if (value == null)
            {
                Set(key, (object)null);
                return;
            }
            string k = KeyOf(key);
            Composite composite = new Composite();
            composite.variable = value;
            composite.polling = polling;
            if (!polling)
            {
                composite.cached = value();
            }
            values[k] = composite;
            Notify(k);
        }

        public void Set(string key, CompositeVariable value, bool polling = true)
        {
            Set((object)key, value, polling);
        }

        /// <summary>
        /// Loads a JSON text under the prefix; see GlobalsJSONX.LoadJSON.
        /// </summary>
        public void LoadJSON(string prefix, string json)
        {
            GlobalsJSONX.LoadJSON(this, prefix, json);
        }

        public void AddListener(object key, OnChange listener, bool init = false)
        {
            Add(KeyOf(key), listener, (g, k) => listener(g.Get(k)), init);
        }

        public void AddListener(object key, BlindOnChange listener, bool init = false)
        {
            Add(KeyOf(key), listener, (g, k) => listener(), init);
        }

        public void AddListener<T>(object key, OnChange<T> listener, bool init = false)
        {
            Add(KeyOf(key), listener, (g, k) => listener(g.Get<T>(k)), init);
        }

        public void AddListener(string key, OnChange listener, bool init = false)
        {
            AddListener((object)key, listener, init);
        }

        public void AddListener(string key, BlindOnChange listener, bool init = false)
        {
            AddListener((object)key, listener, init);
        }

        public void AddListener<T>(string key, OnChange<T> listener, bool init = false)
        {
            AddListener<T>((object)key, listener, init);
        }

        public void RemoveListener(object key, OnChange onChange)
        {
            Remove(KeyOf(key), onChange);
        }

        public void RemoveListener(object key, BlindOnChange onChange)
        {
            Remove(KeyOf(key), onChange);
        }

        public void RemoveListener<T>(object key, OnChange<T> listener)
        {
            Remove(KeyOf(key), listener);
        }

        public void RemoveListener(string key, OnChange onChange)
        {
            Remove(key, onChange);
        }

        public void RemoveListener(string key, BlindOnChange onChange)
        {
            Remove(key, onChange);
        }

        public void RemoveListener<T>(string key, OnChange<T> listener)
        {
            Remove(key, listener);
        }

        private void Add(string key, Delegate original, Action<Globals, string> call, bool init)
        {
            List<Listener> list;
            if (!listeners.TryGetValue(key, out list))
            {
                list = new List<Listener>();
                listeners[key] = list;
            }
            Listener l = new Listener();
            l.original = original;
            l.call = call;
            list.Add(l);
            if (init)
            {
                call(this, key);
            }
        }

        private void Remove(string key, Delegate original)
        {
            List<Listener> list;
            if (key == null || !listeners.TryGetValue(key, out list))
            {
                return;
            }
            int index = list.FindIndex(l => l.original.Equals(original));
            if (index >= 0)
            {
                list.RemoveAt(index);
            }
            if (list.Count == 0)
            {
                listeners.Remove(key);
            }
        }

        /// <summary>
        /// Listeners added or removed by a listener take effect from the next change. A listener
        /// whose object (a view) has been destroyed is dropped: views add theirs and never remove them.
        /// </summary>
        private void Notify(string key)
        {
            List<Listener> list;
            if (!listeners.TryGetValue(key, out list))
            {
                return;
            }
            foreach (Listener l in list.ToArray())
            {
                if (OwnerDestroyed(l.original))
                {
                    list.Remove(l);
                    continue;
                }
                l.call(this, key);
            }
        }

        /// <summary>
        /// Whether the listener belongs to a Unity object (a view) that has been destroyed.
        /// </summary>
        internal static bool OwnerDestroyed(Delegate listener)
        {
            UnityEngine.Object owner = listener.Target as UnityEngine.Object;
            return !ReferenceEquals(owner, null) && owner == null;
        }

        /// <summary>
        /// Converts a stored value to the type asked for: the value itself when it already is one,
        /// strings and numbers between each other (invariant culture), names or numbers to enums,
        /// and any sequence to an array, List or HashSet of the asked element type. What cannot be
        /// converted reads as the default.
        /// </summary>
        internal static T Convert<T>(object value)
        {
            object converted = Convert(value, typeof(T));
            return converted == null ? default(T) : (T)converted;
        }

        private static object Convert(object value, Type type)
        {
            if (value == null)
            {
                return null;
            }
            if (type.IsInstanceOfType(value))
            {
                return value;
            }
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            try
            {
                if (target == typeof(string))
                {
                    IFormattable formattable = value as IFormattable;
                    return formattable != null ? formattable.ToString(null, CultureInfo.InvariantCulture) : value.ToString();
                }
                if (target.IsEnum)
                {
                    string name = value as string;
                    if (name != null)
                    {
                        return Enum.Parse(target, name, true);
                    }
                    return Enum.ToObject(target, value);
                }
                if (target == typeof(bool) && value is string)
                {
                    string s = ((string)value).Trim();
                    bool b;
                    if (bool.TryParse(s, out b))
                    {
                        return b;
                    }
                    double d;
                    if (double.TryParse(s, NumberStyles.Float, CultureInfo.InvariantCulture, out d))
                    {
                        return d != 0;
                    }
                    return null;
                }
                if (typeof(IConvertible).IsAssignableFrom(target) && value is IConvertible && !(value is IEnumerable && !(value is string)))
                {
                    if (value.GetType().IsEnum)
                    {
                        value = System.Convert.ChangeType(value, Enum.GetUnderlyingType(value.GetType()), CultureInfo.InvariantCulture);
                    }
                    return System.Convert.ChangeType(value, target, CultureInfo.InvariantCulture);
                }
                IEnumerable sequence = value as IEnumerable;
                if (sequence != null && !(value is string))
                {
                    return ConvertSequence(sequence, target);
                }
            }
            catch (FormatException)
            {
            }
            catch (InvalidCastException)
            {
            }
            catch (OverflowException)
            {
            }
            catch (ArgumentException)
            {
            }
            return null;
        }

        private static object ConvertSequence(IEnumerable sequence, Type target)
        {
            Type element = null;
            if (target.IsArray)
            {
                element = target.GetElementType();
            }
            else if (target.IsGenericType && (target.GetGenericTypeDefinition() == typeof(List<>) || target.GetGenericTypeDefinition() == typeof(HashSet<>)))
            {
                element = target.GetGenericArguments()[0];
            }
            if (element == null)
            {
                return null;
            }
            Type listType = typeof(List<>).MakeGenericType(element);
            IList items = (IList)Activator.CreateInstance(listType);
            foreach (object item in sequence)
            {
                object converted = Convert(item, element);
                items.Add(converted == null && element.IsValueType ? Activator.CreateInstance(element) : converted);
            }
            if (target.IsArray)
            {
                Array array = Array.CreateInstance(element, items.Count);
                items.CopyTo(array, 0);
                return array;
            }
            if (target == listType)
            {
                return items;
            }
            return Activator.CreateInstance(target, items);
        }
    }
}
