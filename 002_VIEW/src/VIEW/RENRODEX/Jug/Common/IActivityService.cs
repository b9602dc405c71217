/*
 * Declares per-activity string key/value storage: single or bulk adds, reads of one key or the
 * whole dictionary, a containment check, and an unlock test by activity id.
 */
using System.Collections.Generic;

namespace VIEW.RENRODEX.Jug.Common
{
    public interface IActivityService
    {
        void Add(string activity, string key, string value);
        void AddAll(string activity, object data);
        string Get(string activity, string key);
        Dictionary<string, string> GetAll(string activity);
        bool IsActivityUnlocked(string activityID);
        bool Contains(string activity, string key);
    }
}
