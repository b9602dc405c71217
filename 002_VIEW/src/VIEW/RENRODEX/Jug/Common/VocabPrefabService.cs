using System.Collections.Generic;
using System.IO;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// Gets the object pack that holds vocabulary prefabs. The download and unpacking are done by
    /// COMMAND_GET_OBJECT_PACK; when its OBJECT_PACKS_DOWNLOADED arrives (and the vocab prefabs
    /// have been updated from it) the service reports DOWNLOAD_SUCCESS, or DOWNLOAD_FAILURE when the
    /// pack held nothing, with the pack url as data.
    /// </summary>
    public class VocabPrefabService : IVocabPrefabService
    {
        private Dictionary<string, string> pending = new Dictionary<string, string>();

        public VocabPrefabService()
        {
            dispatcher = new EventDispatcher();
        }

        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher contextDispatcher { get; set; }

        [Inject]
        public IObjectPacksModel objectPacksModel { get; set; }

        public IEventDispatcher dispatcher { get; set; }

        /// <summary>
        /// The pack is unpacked under the context view, which is the root every caller passes.
        /// </summary>
        public void RequestRelativePath(string urls, Transform root)
        {
            string name = Path.GetFileNameWithoutExtension(urls);
            if (objectPacksModel.packs.ContainsKey(name) && objectPacksModel.packs[name] != null)
            {
                dispatcher.Dispatch(VocabPrefabEvent.DOWNLOAD_SUCCESS, urls);
                return;
            }

            if (pending.Count == 0)
            {
                contextDispatcher.AddListener("OBJECT_PACKS_DOWNLOADED", OnPackDownloaded);
            }
            pending[name] = urls;
            contextDispatcher.Dispatch("COMMAND_GET_OBJECT_PACK", new string[] { "get_object_pack", urls });
        }

        private void OnPackDownloaded(IEvent evt)
        {
            string name = evt.data as string;
            string url;
            if (name == null || !pending.TryGetValue(name, out url))
            {
                return;
            }

            pending.Remove(name);
            if (pending.Count == 0)
            {
                contextDispatcher.RemoveListener("OBJECT_PACKS_DOWNLOADED", OnPackDownloaded);
            }

            Dictionary<string, GameObject> pack;
            bool ok = objectPacksModel.packs.TryGetValue(name, out pack) && pack != null;
            dispatcher.Dispatch(ok ? VocabPrefabEvent.DOWNLOAD_SUCCESS : VocabPrefabEvent.DOWNLOAD_FAILURE, url);
        }
    }
}
