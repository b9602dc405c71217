using System;
using System.Collections.Generic;

namespace VIEW.RENRODEX.Common.Views
{
    /// <summary>
    /// A data provider over several paths, chosen by the word after "this": with the map
    /// {"sheet": "sheet.activities.7", "progress": "progress.activities.7"}, "this.sheet.name" is
    /// "sheet.activities.7.name" and "this.progress" is "progress.activities.7". Other keys, and
    /// words the map lacks, are plain Globals keys.
    /// </summary>
    public class UICompositeDataProvider : UIDataProvider
    {
        private readonly Dictionary<string, string> map;

        public UICompositeDataProvider(Dictionary<string, string> map) : base(null)
        {
            this.map = map;
        }

        protected override string Resolve(string key)
        {
            return ResolveIn(map, key);
        }

        /// <summary>
        /// The Globals key that a key stands for, read through the map of words as above.
        /// </summary>
        public static string ResolveIn(Dictionary<string, string> map, string key)
        {
            if (key == null || !key.StartsWith(THIS + ".", StringComparison.Ordinal))
            {
                return key;
            }
            string rest = key.Substring(THIS.Length + 1);
            int dot = rest.IndexOf('.');
            string word = dot < 0 ? rest : rest.Substring(0, dot);
            string target;
            if (!map.TryGetValue(word, out target))
            {
                return key;
            }
            return dot < 0 ? target : target + rest.Substring(dot);
        }
    }
}
