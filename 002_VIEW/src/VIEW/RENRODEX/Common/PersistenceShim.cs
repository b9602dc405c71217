using System;
using System.Collections.Generic;
using System.Reflection;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// Makes Globals keys survive restarts: a persisted key takes its saved value from
    /// PersistenceModel.main (or its default when nothing is saved yet), and every later Set of
    /// the key is saved there with the value's type, so it reads back as the same kind of object.
    /// </summary>
    public class PersistenceShim
    {
        private static PersistenceShim instance;

        public static PersistenceShim Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = new PersistenceShim();
                }
                return instance;
            }
        }

        private readonly PersistenceModel model;
        private readonly Globals globals;
        /// <summary>
        /// Persisted key to its default, kept as saved text so a later reset gives a fresh copy.
        /// </summary>
        private readonly Dictionary<string, string> defaults = new Dictionary<string, string>();
        private bool loading;

        private PersistenceShim()
        {
            model = PersistenceModel.main;
            globals = Globals.Instance;
            model.StateReplaced += ReloadAll;
        }

        /// <summary>
        /// The first call for a key loads its saved value into Globals, or else sets the default
        /// (when one is given and Globals holds nothing, or overwrite is set), and from then on
        /// saves every change. Later calls for the same key change nothing.
        /// </summary>
        public void Persist(string key, object defaultValue = null, bool overwrite = false)
        {
            if (defaults.ContainsKey(key))
            {
                return;
            }
            defaults[key] = defaultValue == null ? null : Write(defaultValue);
            globals.AddListener(key, (Globals.OnChange)(value => Save(key, value)), false);

            if (model.hasValue(key) && !overwrite)
            {
                Load(key);
            }
            else if (defaultValue != null && (overwrite || globals.Get(key) == null))
            {
                globals.Set(key, Read(defaults[key]));
            }
            else if (globals.Get(key) != null)
            {
                Save(key, globals.Get(key));
            }
        }

        /// <summary>
        /// Persists every field of a settings object. The key is the object's class name below
        /// its outer classes, each starting lower case unless written all in capitals, then the
        /// field name; the field's value is the default. Fields of Progress.QA give
        /// "progress.QA.unlock_all", fields of Prefs "prefs.sfxEnabled".
        /// </summary>
        public void PersistAll(object settings)
        {
            Type type = settings.GetType();
            string prefix = KeyName(type.Name);
            for (Type outer = type.DeclaringType; outer != null; outer = outer.DeclaringType)
            {
                prefix = KeyName(outer.Name) + "." + prefix;
            }
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                Persist(prefix + "." + field.Name, field.GetValue(settings), false);
            }
        }

        private static string KeyName(string name)
        {
            if (name == name.ToUpperInvariant())
            {
                return name;
            }
            return char.ToLowerInvariant(name[0]) + name.Substring(1);
        }

        private void Save(string key, object value)
        {
            if (loading)
            {
                return;
            }
            if (value == null)
            {
                model.clearValue(key);
            }
            else
            {
                model.setString(key, Write(value));
            }
        }

        private void Load(string key)
        {
            loading = true;
            try
            {
                globals.Set(key, Read(model.getString(key)));
            }
            finally
            {
                loading = false;
            }
        }

        /// <summary>
        /// After the whole save was replaced, each persisted key takes its saved value again, or
        /// its default when the new save lacks it.
        /// </summary>
        private void ReloadAll()
        {
            foreach (KeyValuePair<string, string> pair in new List<KeyValuePair<string, string>>(defaults))
            {
                if (model.hasValue(pair.Key))
                {
                    Load(pair.Key);
                }
                else
                {
                    globals.Set(pair.Key, Read(pair.Value));
                }
            }
        }

        private static string Write(object value)
        {
            JObject saved = new JObject();
            saved["type"] = value.GetType().AssemblyQualifiedName;
            saved["value"] = JToken.FromObject(value);
            return saved.ToString(Formatting.None);
        }

        /// <summary>
        /// Text that is not a typed value (written some other way) reads as the text itself.
        /// </summary>
        private static object Read(string text)
        {
            if (text == null)
            {
                return null;
            }
            JObject saved;
            try
            {
                saved = JObject.Parse(text);
            }
            catch (JsonReaderException)
            {
                return text;
            }
            Type type = saved["type"] != null ? Type.GetType((string)saved["type"]) : null;
            if (type == null || saved["value"] == null)
            {
                return text;
            }
            return saved["value"].ToObject(type);
        }
    }
}
