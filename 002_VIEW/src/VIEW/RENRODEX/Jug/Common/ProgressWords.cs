using System.Collections.Generic;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common.Progress
{
    /// <summary>
    /// The word meter kept across restarts: "progress.words.dict" counts, per root word, how often
    /// the player has met it. Persisted by name when the object is made (see QA).
    /// </summary>
    public class Words
    {
        public const string DICT = "progress.words.dict";

        public Words()
        {
            PersistenceShim.Instance.Persist(DICT, new Dictionary<string, int>(), false);
        }
    }
}
