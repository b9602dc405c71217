using System;
using System.Collections.Generic;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Common.Views
{
    /// <summary>
    /// The Globals seen from one place in the UI. A key beginning with "this" is read below the
    /// provider's path ("this.name" under "sheet.languages.French" is
    /// "sheet.languages.French.name"); any other key is a plain Globals key. The provider keeps the
    /// listeners added through it, so they can be moved to another provider when the view is bound
    /// elsewhere (TransferFrom) and all be taken off Globals at once (RemoveAll).
    /// </summary>
    public class UIDataProvider
    {
        protected const string THIS = "this";

        private class Entry
        {
            public Action<UIDataProvider> attach;
            public Action detach;
        }

        private readonly string path;
        private readonly List<Entry> entries = new List<Entry>();

        public UIDataProvider(string path)
        {
            this.path = path;
        }

        /// <summary>
        /// The Globals key that a key given to this provider stands for.
        /// </summary>
        protected virtual string Resolve(string key)
        {
            if (key == THIS)
            {
                return path;
            }
            if (key != null && key.StartsWith(THIS + ".", StringComparison.Ordinal))
            {
                string rest = key.Substring(THIS.Length + 1);
                return string.IsNullOrEmpty(path) ? rest : path + "." + rest;
            }
            return key;
        }

        public T Get<T>(string key)
        {
            return Globals.Instance.Get<T>(Resolve(key));
        }

        public void Set(string key, object value)
        {
            Globals.Instance.Set(Resolve(key), value);
        }

        public void AddListener(string key, Globals.BlindOnChange listener, bool init = true)
        {
            string resolved = Resolve(key);
            Globals.Instance.AddListener(resolved, listener, init);
            Entry entry = new Entry();
            entry.attach = provider => provider.AddListener(key, listener, true);
            entry.detach = () => Globals.Instance.RemoveListener(resolved, listener);
            entries.Add(entry);
        }

        public void AddListener<T>(string key, Globals.OnChange<T> listener, bool init = true)
        {
            string resolved = Resolve(key);
            Globals.Instance.AddListener<T>(resolved, listener, init);
            Entry entry = new Entry();
            entry.attach = provider => provider.AddListener<T>(key, listener, true);
            entry.detach = () => Globals.Instance.RemoveListener<T>(resolved, listener);
            entries.Add(entry);
        }

        /// <summary>
        /// Adds here every listener added through the other provider, each called at once with its
        /// value as this provider sees it. The other provider keeps its own until RemoveAll.
        /// </summary>
        public void TransferFrom(UIDataProvider other)
        {
            foreach (Entry entry in other.entries.ToArray())
            {
                entry.attach(this);
            }
        }

        /// <summary>
        /// Takes every listener added through this provider off Globals.
        /// </summary>
        public void RemoveAll()
        {
            foreach (Entry entry in entries)
            {
                entry.detach();
            }
            entries.Clear();
        }
    }
}
