/*
 * Downloads the object packs named by the activity's script items and unpacks each asset bundle
 * under the context view. Each script item is then given the prefab whose ArtCodeContract id
 * matches its itemLabel. Execute requests every distinct pack URL at once at NECESSARY_CANCELABLE
 * importance and tracks them in currentRequests. Each matching DOWNLOAD_COMPLETE removes its URL,
 * unpacks the bundle or logs a failure, and calls Finish. Finish ends the command only when no
 * requests remain, by removing the listener, dispatching MODEL_PRECACHE_OBJECTS_COMPLETE and
 * releasing the command.
 */
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using System.Collections.Generic;
using UnityEngine;
using VIEW.RENRODEX.ACC;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using System.IO;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class PrecacheObjectsCommand : EventCommand
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }
        [Inject]
        public IAdvModel model { get; set; }
        [Inject]
        public IDownloadService service { get; set; }

        /// <summary>
        /// Maps each requested pack URL to the transform its objects are parented under; the key
        /// also stops the same pack from being requested twice.
        /// </summary>
        private Dictionary<string, Transform> currentRequests = new Dictionary<string, Transform>();

        public PrecacheObjectsCommand() : base() { }

        public override void Execute()
        {
            service.dispatcher.AddListener("DOWNLOAD_COMPLETE", OnDownloadComplete);
            // Retain comes before any request so the command outlives Execute while downloads are
            // pending.
            Retain();

            foreach (ScriptItemVO item in model.scriptItems)
            {
                string url = item.objectPackURL;

                if (string.IsNullOrEmpty(url))
                {
                    Debug.LogError("PrecacheObjectsCommand: Could not find object pack URL for script item: " + item.id);
                    continue;
                }

                // Several script items can share a pack; only the first item with a given URL
                // triggers a download.
                if (!currentRequests.ContainsKey(url))
                {
                    Transform root = contextView.transform;
                    currentRequests.Add(url, root);
                    service.RequestRelativePath(url, OperationImportance.NECESSARY_CANCELABLE);
                }
            }

            // This ends at once if no pack was requested, for example when every item lacks a URL;
            // otherwise it does nothing and completions drive the ending.
            Finish();
        }

        private void Finish()
        {
            if (currentRequests.Count == 0)
            {
                service.dispatcher.RemoveListener("DOWNLOAD_COMPLETE", OnDownloadComplete);
                dispatcher.Dispatch(AdvEvents.MODEL_PRECACHE_OBJECTS_COMPLETE);
                Release();
            }
        }

        private void OnDownloadComplete(IEvent evt)
        {
            DownloadVO result = evt.data as DownloadVO;
            if (result == null)
            {
                return;
            }

            string url = result.url;
            if (currentRequests.ContainsKey(url) == false)
            {
                return;
            }

            // The URL is removed before unpacking, so Finish below sees the true remaining count
            // even when this pack failed to load.
            Transform root = currentRequests[url];

            currentRequests.Remove(url);

            if( result.www != null && result.www.assetBundle != null)
            {
                // The file name without its extension links the pack to script items through
                // objectPackFileName; for "packs/kitchen.unity3d" it is "kitchen".
                string filename = Path.GetFileNameWithoutExtension(url);
                Unpack(result.www.assetBundle, filename, root);
                Debug.Log("Object pack loaded : " + url);
            }
            else
            {
                Debug.LogError("Object pack failed to load. Url: " + url);
            }

            Finish();
        }

        private void Unpack(AssetBundle bundle, string filename, Transform root)
        {
            if (bundle != null)
            {
                // Every asset is instantiated, but only those that are GameObjects are kept and
                // wired up. The bundle is then unloaded with false, which leaves the created
                // instances in place.
                var arr = bundle.LoadAllAssets();
                foreach (var obj in arr)
                {
                    GameObject go = GameObject.Instantiate(obj) as GameObject;
                    if (go != null)
                    {
                        AddObject(go, filename, root);
                    }
                }

                bundle.Unload(false);
            }
        }

        private void AddObject(GameObject bundleGO, string filename, Transform root)
        {
            bundleGO.transform.parent = root;

            // Collects prefabs by ArtCodeContract id across the whole instance hierarchy; for a
            // repeated id, the first object found is kept and an error is logged.
            ArtCodeContract[] matchingComponents = bundleGO.GetComponentsInChildren<ArtCodeContract>();
            Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();
            foreach (ArtCodeContract c in matchingComponents)
            {
                GameObject gameObj = c.gameObject;
                string prefabName = c.id;

                if (!prefabs.ContainsKey(prefabName))
                {
                    prefabs.Add(prefabName, gameObj);
                }
                else
                {
                    Debug.LogError("Pack: " + filename + " has multiple definitions for: " + prefabName);
                }
            }

            // Deactivated after indexing, so the whole unpacked hierarchy stays hidden in the
            // scene.
            bundleGO.SetActive(false);

            SetPrefabsInPlace(filename, prefabs);
        }

        private void SetPrefabsInPlace(string filename, Dictionary<string, GameObject> prefabs)
        {
            foreach (ScriptItemVO item in model.scriptItems)
            {
                // Only items whose pack file name matches get a prefab, looked up by itemLabel. A
                // label with no matching id logs an error and leaves item.prefab unchanged.
                if (item.objectPackFileName == filename)
                {
                    string currentPrefabName = item.itemLabel;
                    if (prefabs == null)
                    {
                        Debug.LogError("Could not find pack: " + filename);
                    }
                    else if (prefabs.ContainsKey(currentPrefabName))
                    {
                        item.prefab = prefabs[currentPrefabName];
                    }
                    else
                    {
                        Debug.LogError("Prefab missing from pack: " + filename);
                    }
                }
            }
        }
    }
}
