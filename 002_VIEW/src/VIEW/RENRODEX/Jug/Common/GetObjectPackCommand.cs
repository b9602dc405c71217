using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using VIEW.RENRODEX.ACC;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
    //  This command is a client for AssetService (using an EventCallback) that will download an AssetBundle (Unity3D) representing an Object Pack project.
    //  The AssetBundle will be unpacked, the prefabs will be put into a dictionary with the key equal to the Object Pack "sub_id", and that dictionary will be added
    //  to a dictionary with the key equal to the name of the downloaded file.  i.e. the main mapping here is a mapping of sub_id => prefab where prefab is a Unity Prefab for
    //  an animation.

    public class GetObjectPackCommand : EventCommand
    {
        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        [Inject]
        public IObjectPacksModel model { get; set; }
        [Inject]
        public IDownloadService assetService { get; set; }

        /// <summary>
        /// url matches the completion event to this request, and filename becomes the model key.
        /// </summary>
        private string url;
        private string filename;
        private AssetBundle bundle;
        private Dictionary<string, GameObject> prefabs;

        public override void Execute()
        {

            string[] split = evt.data as string[];
            if (split == null || split.Length == 0)
            {
                Debug.LogError("Must provide args to " + this.GetType().ToString());
                return;
            }

            //  data[0] will be the command string
            if (split.Length != 2)
            {
                // Exactly two entries are accepted: the command name and the url.
                Debug.LogError("Incorrect number of args\nUsage: " + split[0] + " [url]");
                return;
            }

            url = split[1];

            Debug.Log("Getting asset: " + url);

            //  construct a new object pack
            Retain();

            //  listen to asset service for asset return
            assetService.dispatcher.AddListener("DOWNLOAD_COMPLETE", onDownloadComplete);

            // The key is the bare file name, so ".../a/pack.unity3d" and ".../b/pack.unity3d"
            // share the key "pack". Only the first one stored is kept.
            filename = Path.GetFileNameWithoutExtension(url);
            //  dispatch request for asset
            assetService.RequestRelativePath(url,OperationImportance.NECESSARY);

        }

        private void Finish()
        {

            // Release is issued first, and Unpack and the model update still run synchronously in
            // this call.
            Release();

            //  unpack the bundle and get the prefabs
            Unpack();

            //  store into model
            if (prefabs != null && !model.packs.ContainsKey(filename))
            {
                // A failed download or unpack stores nothing, yet OBJECT_PACKS_DOWNLOADED is still
                // dispatched with the filename.
                model.packs.Add(filename, prefabs);
            }

            dispatcher.Dispatch("OBJECT_PACKS_DOWNLOADED", filename);
        }

        /// <summary>
        /// Every download completion reaches this handler. Completions for other urls are ignored,
        /// and the listener stays until this url reports.
        /// </summary>
        private void onDownloadComplete(IEvent evt)
        {
            DownloadVO vo = evt.data as DownloadVO;
            if (vo != null)
            {
                if (vo.url == url)
                {
                    // Removing the listener first means this command handles at most one
                    // completion.
                    assetService.dispatcher.RemoveListener("DOWNLOAD_COMPLETE", onDownloadComplete);
                    if (vo.www != null)
                    {
                        bundle = vo.www.assetBundle;
                        Debug.Log("Object pack loaded.");
                    }
                    else
                    {
                        Debug.LogError("Object pack failed to load. Url: " + url);
                    }
                    // Finish runs on failure too, so the command is released once its url reports
                    // back.
                    Finish();
                }
            }
        }

        /// <summary>
        /// This method will unpack the bundle (object pack) into a dictionary
        /// where the key is the original object pack project's "sub_id" value
        /// </summary>
        private void Unpack()
        {
            if (bundle != null)
            {
                // The instantiated copy is parented under contextView, and its children become the
                // stored prefabs.
                GameObject mainAsset = Object.Instantiate(bundle.mainAsset) as GameObject;

                if (mainAsset != null)
                {
                    mainAsset.transform.parent = contextView.transform;

                    //  get all the ArtCodeContracts in the project
                    ArtCodeContract[] prefabArray = mainAsset.GetComponentsInChildren<ArtCodeContract>();

                    //  create a new mapping of "subpack" id to a prefab
                    prefabs = new Dictionary<string, GameObject>();

                    //  add each contract prefab into the new mapping
                    foreach (ArtCodeContract prefab in prefabArray)
                    {
                        GameObject go = prefab.gameObject;
                        string id = prefab.id;
                        // Dictionary.Add throws on a repeated key, so each ArtCodeContract id
                        // within a pack must be unique.
                        prefabs.Add(id, go);
                    }

                    // The copy is kept inactive while its children stay referenced in the model.
                    mainAsset.SetActive(false);

                }

                //  unload so we can load again later if needed
                //  this will not destroy the meshes etc of the prefab objects instantiated
                //  unloading them would cause the app to crash because mainAsset within the bundle will
                //  no longer be valid, or will crash if destroyed
                bundle.Unload(false);
            }
        }
    }
}
