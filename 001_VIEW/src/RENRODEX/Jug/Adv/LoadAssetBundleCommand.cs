/*
 * Downloads one asset bundle described by a LoadVO payload and routes it by resource type. A level
 * bundle loads its first scene, either as the first level or additively, and an avatar bundle goes
 * to COMMAND_LOAD_AVATARS. The command stays retained until LEVEL_LOAD_COMPLETE arrives, then
 * unloads the bundle and finishes. Finish releases the command, frees one loading token, and
 * dispatches COMMAND_LOAD_NEXT on success or DIE on failure.
 */
using UnityEngine;
using System.IO;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class LoadAssetBundleCommand : strange.extensions.command.impl.EventCommand
    {
        private LoadVO loadVO;
        private AssetBundle bundle;
        [Inject]
        public IAdvModel model { get; set; }

        [Inject]
        public IDownloadService service { get; set; }

        [Inject]
        public ITimingService timer { get; set; }

        [Inject]
        public ILoadingService loadingService { get; set; }

        public override void Execute()
        {
            loadVO = evt.data as LoadVO;
            // The command is retained before the null check, so the failure path's Finish has a
            // matching retain to release.
            Retain();
            if (loadVO == null)
            {
                Debug.LogError("LoadVO can't be null");
                Finish(false);
                return;
            }

            // The download service reports every download through this one event, and the handler
            // matches on URL.
            service.dispatcher.AddListener("DOWNLOAD_COMPLETE", onDownloadComplete);
            service.RequestRelativePath(loadVO.url);
        }

        private void onDownloadComplete(IEvent evt)
        {
            DownloadVO data = evt.data as DownloadVO;

            // Completions for other URLs are ignored, and the listener stays registered until this
            // one arrives.
            if (data != null && data.url == loadVO.url)
            {
                service.dispatcher.RemoveListener("DOWNLOAD_COMPLETE", onDownloadComplete);

                if (data.www == null)
                {
                    Debug.LogError("World failed to load. Url: " + loadVO.url);
                    Finish(false);
                    return;
                }

                Debug.Log("New world downloaded.");

                // A download can succeed and still hold no bundle, which is checked separately
                // below.
                bundle = data.www.assetBundle;

                if (bundle == null)
                {
                    Debug.LogError("World url did not point to AssetBundle Url: " + loadVO.url);
                    Finish(false);
                    return;
                }

                LoadAssetBundle(bundle);
            }            
        }

        private void LoadAssetBundle(AssetBundle bundle)
        {
            // The listener is registered before the dispatch, so a LEVEL_LOAD_COMPLETE raised
            // during the dispatch itself is still caught and triggers the unload.
            dispatcher.AddListener(EventManager.LEVEL_LOAD_COMPLETE, UnloadBundle);

            if (loadVO.resource == LoadResource.LEVEL_FIRST ||
                loadVO.resource == LoadResource.LEVEL_ADD)
            {
                string[] scenes = bundle.GetAllScenePaths();
                if (scenes.Length == 0)
                {
                    Debug.LogError("AssetBundle doesn't contain scene: " + loadVO.url);
                    // Errors found during routing go through UnloadBundle, which finishes with
                    // success = true, so the load queue continues instead of dispatching DIE.
                    UnloadBundle();
                    return;
                }

                if (scenes.Length > 1)
                {
                    Debug.LogError("AssetBundle contains more than one scene, we'll just load the first: " + loadVO.url);
                    foreach (var scene in scenes)
                    {
                        Debug.LogError("MULTIPLE SCENES: " + scene);
                    }
                }

                // The level name is the scene path's file name without its extension; for example,
                // "Assets/Levels/Town.unity" gives "Town".
                string levelName = Path.GetFileNameWithoutExtension(scenes[0]);

                if (loadVO.resource == LoadResource.LEVEL_FIRST)
                {
                    dispatcher.Dispatch(EventManager.LOAD_LEVEL, levelName);
                }
                else if (loadVO.resource == LoadResource.LEVEL_ADD)
                {
                    dispatcher.Dispatch(EventManager.LOAD_LEVEL_ADDITIVE, levelName);
                }
            }
            else if (loadVO.resource == LoadResource.AVATAR)
            {
                dispatcher.Dispatch(EventManager.COMMAND_LOAD_AVATARS, bundle);
            }
            else
            {
                Debug.LogError("Apparently this command does not load the resource you think: " + loadVO.resource);
                UnloadBundle();
            }
        }

        private void UnloadBundle()
        {
            dispatcher.RemoveListener(EventManager.LEVEL_LOAD_COMPLETE, UnloadBundle);

            if (bundle != null)
            {
                // Unload(false) frees the bundle's data but leaves assets already loaded from it
                // in place.
                bundle.Unload(false);
            }
            else
            {
                Debug.LogError("How did we even get here? check your logic...");
            }
            Finish(true);
        }

        /// <summary>
        /// Release pairs with the Retain in Execute, and one loading token is freed whatever the
        /// outcome.
        /// </summary>
        private void Finish(bool success)
        {
            Release();
            loadingService.FreeToken(1);
            if (success)
            {
                dispatcher.Dispatch(EventManager.COMMAND_LOAD_NEXT);
            }
            else
            {
                dispatcher.Dispatch(EventManager.DIE);
            }
        }
    }
}
