/*
 * Lets one activity's code use short keys against Globals. The constructor builds a prefix map
 * once; every read, write and listener call then passes its key through Resolve and forwards it,
 * with its other arguments unchanged, to the matching Globals call.
 */
using System.Collections.Generic;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Common.Views;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// The Globals seen from one activity (AdvModel.dataProvider): a key "this.WORD.rest" is read
    /// under WORD.activities.ID, e.g. for activity 7 "this.runtime.reset_on_start" is
    /// "runtime.activities.7.reset_on_start" (words: sheet, progress, state, runtime, as the map's
    /// adventure buttons use them). Other keys are plain Globals keys.
    /// </summary>
    public class ActivityDataProvider : IGlobalStringDataProvider
    {
        private static readonly string[] WORDS = { "sheet", "progress", "state", "runtime" };

        private readonly Globals globals;
        /// <summary>
        /// Maps each word to its prefix. For example, with activityId "7" the entry for "state" is
        /// "state.activities.7". The map is filled only in the constructor.
        /// </summary>
        private readonly Dictionary<string, string> map = new Dictionary<string, string>();

        public ActivityDataProvider(Globals globals, string activityId)
        {
            this.globals = globals;
            foreach (string word in WORDS)
            {
                // This is plain concatenation, so a null or empty activityId still gives a prefix
                // such as "sheet.activities.", because C# concatenates null as empty.
                map[word] = word + ".activities." + activityId;
            }
        }

        private string Resolve(string key)
        {
            return UICompositeDataProvider.ResolveIn(map, key);
        }

        public object Get(string key) { return globals.Get(Resolve(key)); }

        public T Get<T>(string key) { return globals.Get<T>(Resolve(key)); }

        public void Set(string key, object value) { globals.Set(Resolve(key), value); }

        public void Set(string key, Globals.CompositeVariable value, bool polling = true) { globals.Set(Resolve(key), value, polling); }

        /// <summary>
        /// Listeners are stored under the resolved key. A later RemoveListener only matches when it
        /// is made through a provider for the same activity, or directly with the full resolved
        /// key.
        /// </summary>
        public void AddListener(string key, Globals.OnChange listener, bool init = true) { globals.AddListener(Resolve(key), listener, init); }

        public void AddListener(string key, Globals.BlindOnChange listener, bool init = true) { globals.AddListener(Resolve(key), listener, init); }

        public void AddListener<T>(string key, Globals.OnChange<T> listener, bool init = true) { globals.AddListener<T>(Resolve(key), listener, init); }

        public void RemoveListener(string key, Globals.OnChange onChange) { globals.RemoveListener(Resolve(key), onChange); }

        public void RemoveListener(string key, Globals.BlindOnChange onChange) { globals.RemoveListener(Resolve(key), onChange); }

        public void RemoveListener<T>(string key, Globals.OnChange<T> listener) { globals.RemoveListener<T>(Resolve(key), listener); }
    }
}
