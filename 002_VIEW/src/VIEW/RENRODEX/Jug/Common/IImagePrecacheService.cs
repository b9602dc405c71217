/*
 * Declares image precaching: a url is requested under an id, with importance defaulting to
 * NECESSARY, then read back by that id as a Texture, and the cache can be cleared.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
    public interface IImagePrecacheService
    {
        void RequestPrecache(string url, string id, OperationImportance importance = OperationImportance.NECESSARY);
        Texture Get(string id);
        void Clear();

        IEventDispatcher dispatcher { get; set; }
    }
}
