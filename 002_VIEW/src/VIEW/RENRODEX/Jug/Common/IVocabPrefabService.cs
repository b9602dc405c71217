/*
 * Declares a request that takes a relative path string and a Transform root, plus a settable
 * dispatcher.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Common
{
    public interface IVocabPrefabService
    {
        void RequestRelativePath(string urls, Transform root);

        IEventDispatcher dispatcher { get; set; }
    }
}
