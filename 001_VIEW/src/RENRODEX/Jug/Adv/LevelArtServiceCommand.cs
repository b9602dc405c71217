/*
 * Gathers a level's art, which is a world scene bundle, an optional dynamic skybox bundle and an
 * avatar bundle, and hands it to the adventure model once all three are ready. Execute retains the
 * command and starts each download through the shared download service. That service reports every
 * completion through one DOWNLOAD_COMPLETE event, so each handler filters on its own URL, removes
 * itself, sets its ready flag and calls Finish. Finish acts only when all three flags are true, so
 * the parts may arrive in any order. A null world URL switches to a test level whose avatars come
 * from a local bundle loaded in a coroutine.
 */
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common;
using System.Collections;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class LevelArtServiceCommand : strange.extensions.command.impl.EventCommand
    {
        private LevelVO level;
        private AssetBundle avatars;
        /// <summary>
        /// Each flag is set when its part completes, even on failure, so a failed download still
        /// lets Finish go ahead with that bundle missing.
        /// </summary>
        private bool worldArtReady = false;
        private bool dynamicSkyboxReady = false;
        private bool avatarsReady = false;
        /// <summary>
        /// The URLs are copied from the config at start so that each handler can recognise the
        /// completion event for its own request.
        /// </summary>
        private string worldUrl;
        private string skyboxUrl;
        private string avatarsUrl;
        [Inject]
        public IAdvModel model { get; set; }
        [Inject]
        public IDownloadService service { get; set; }
        [Inject]
        public ITimingService timer { get; set; }
        [Inject]
        public ILoadingService loadingService { get; set; }
        [Inject]
        public IVCTModel renrodexModel { get; set; }

        public override void Execute()
        {
            timer.Start("Level Art Service");
            worldUrl = model.configValues.level_url;
            skyboxUrl = model.configValues.skybox_dynamic_url;
            avatarsUrl = model.configValues.avatar_url;

            level = new LevelVO();
            level.url = worldUrl;

            // The command is retained before any request starts, which keeps it alive until Finish
            // calls Release.
            Retain();
            // Test path: there is no world download, and the isTest flag set here also decides how
            // avatars are loaded below.
            if (worldUrl == null)
            {
                level.name = "AdventureTest";
                level.isTest = true;
                worldArtReady = true;
            }
            else
            {
                timer.Start("World Download");
                service.dispatcher.AddListener("DOWNLOAD_COMPLETE", onWorldDownloadComplete);
                service.RequestRelativePath(worldUrl);
            }

            // The skybox needs both a URL and a name; without either, it counts as ready with
            // nothing loaded.
            if (!string.IsNullOrEmpty(skyboxUrl) && !string.IsNullOrEmpty(model.configValues.skybox_dynamic_name))
            {
                timer.Start("Dynamic Skybox Download");
                service.dispatcher.AddListener("DOWNLOAD_COMPLETE", onDynamicSkyboxDownloadComplete);
                service.RequestRelativePath(skyboxUrl);
            }
            else
            {
                dynamicSkyboxReady = true;
            }

            // isTest is set only when worldUrl is null, so every real level downloads its avatars
            // from avatarsUrl.
            if (!level.isTest)
            {
                timer.Start("Avatar Download");
                service.dispatcher.AddListener("DOWNLOAD_COMPLETE", onAvatarsDownloadComplete);
                service.RequestRelativePath(avatarsUrl);
            }
            else
            {
                timer.Start("LocalAvatars Load");
                TextAsset localAvatars = AdventureTestLocalAvatars.localAvatars;

                if (localAvatars != null)
                {
                    byte[] bytes = localAvatars.bytes.Clone() as byte[];
                    AssetBundleCreateRequest request = AssetBundle.LoadFromMemoryAsync(bytes);
                    // The command is not a MonoBehaviour, so the coroutine runs on the model's
                    // root object.
                    renrodexModel.root.StartCoroutine(WaitForLocalAvatars(request));
                }
            }
        }

        /// <summary>
        /// Waits until the in-memory bundle load finishes; avatarsReady is set and Finish is called
        /// only for a non-null bundle.
        /// </summary>
        private IEnumerator WaitForLocalAvatars(AssetBundleCreateRequest request)
        {
            yield return request;
            avatars = request.assetBundle;
            timer.Stop("LocalAvatars Load");
            if (avatars != null)
            {
                Debug.Log("Avatars loaded.");
                avatarsReady = true;
                Finish();
            }
        }

        /// <summary>
        /// Called after each part completes, and does nothing until all three flags are set.
        /// Release then ends the retention begun in Execute.
        /// </summary>
        private void Finish()
        {
            if (worldArtReady && dynamicSkyboxReady && avatarsReady)
            {
                model.avatars = avatars;
                model.level = level;
                Release();

                timer.Stop("Level Art Service");
            }
        }

        /// <summary>
        /// All three handlers listen to the same event, so each one ignores payloads whose url is
        /// not its own and stays registered until its own arrives.
        /// </summary>
        private void onWorldDownloadComplete(IEvent evt)
        {
            DownloadVO data = evt.data as DownloadVO;
            if (data != null && data.url == worldUrl)
            {
                service.dispatcher.RemoveListener("DOWNLOAD_COMPLETE", onWorldDownloadComplete);
                worldArtReady = true;

                if (data.www != null)
                {
                    level.name = model.configValues.level_name;
                    level.bundle = data.www.assetBundle;
                    Debug.Log("New world downloaded.");
                }
                else
                {
                    Debug.LogError("World failed to load. Url: " + worldUrl);
                    // On failure one loading-service token is freed here, and the level keeps no
                    // world bundle.
                    loadingService.FreeToken(1);
                }
                timer.Stop("World Download");
                Finish();
            }
        }

        private void onDynamicSkyboxDownloadComplete(IEvent evt)
        {
            DownloadVO data = evt.data as DownloadVO;
            if (data != null && data.url == skyboxUrl)
            {
                service.dispatcher.RemoveListener("DOWNLOAD_COMPLETE", onDynamicSkyboxDownloadComplete);
                dynamicSkyboxReady = true;

                if (data.www != null)
                {
                    level.dynamicSkyboxName = model.configValues.skybox_dynamic_name;
                    level.dynamicSkybox = data.www.assetBundle;
                    Debug.Log("New dynamic skybox loaded.");
                }
                else
                {
                    Debug.LogError("Dynamic skybox failed to load. Url: " + skyboxUrl);
                    loadingService.FreeToken(1);
                }
                timer.Stop("Dynamic Skybox Download");
                Finish();
            }
        }

        /// <summary>
        /// Follows the same pattern as the world handler. On failure the avatars field stays null,
        /// and Finish still stores it in the model.
        /// </summary>
        private void onAvatarsDownloadComplete(IEvent evt)
        {
            DownloadVO data = evt.data as DownloadVO;
            if (data != null && data.url == avatarsUrl)
            {
                service.dispatcher.RemoveListener("DOWNLOAD_COMPLETE", onAvatarsDownloadComplete);
                avatarsReady = true;

                if (data.www != null)
                {
                    avatars = data.www.assetBundle;
                    Debug.Log("Avatars loaded.");
                }
                else
                {
                    Debug.LogError("Avatars failed to load. Url: " + avatarsUrl);
                    loadingService.FreeToken(1);
                }
                timer.Stop("Avatar Download");
                Finish();
            }
        }
    }
}
