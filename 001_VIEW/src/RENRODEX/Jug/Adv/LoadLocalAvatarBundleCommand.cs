/*
 * Loads the avatar asset bundle from a local text asset instead of downloading it. It then follows
 * the downloaded avatar route: dispatch COMMAND_LOAD_AVATARS with the bundle, wait for
 * LEVEL_LOAD_COMPLETE, unload the bundle and finish. The command is retained in Execute. Error
 * paths call Finish directly, and the success path calls it after unloading. Finish releases the
 * command, frees one loading token and dispatches COMMAND_LOAD_NEXT.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.context.api;
using System.Collections;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class LoadLocalAvatarBundleCommand : strange.extensions.command.impl.EventCommand
    {
        private LoadVO loadVO;
        private AssetBundle bundle;

        [Inject]
        public ILoadingService loadingService { get; set; }

        [Inject(ContextKeys.CONTEXT_VIEW)]
        public GameObject contextView { get; set; }

        public override void Execute()
        {
            loadVO = evt.data as LoadVO;
            Retain();
            if (loadVO == null)
            {
                Debug.LogError("LoadVO can't be null");
                Finish();
                return;
            }

            TextAsset localAvatars = AdventureTestLocalAvatars.localAvatars;

            if (localAvatars != null)
            {
                byte[] bytes = localAvatars.bytes.Clone() as byte[];
                AssetBundleCreateRequest request = AssetBundle.LoadFromMemoryAsync(bytes);
                // The command cannot host a coroutine itself, so it runs on the first
                // MonoBehaviour found on the context view.
                contextView.GetComponent<MonoBehaviour>().StartCoroutine(WaitForAssetBundle(request));
            }
            else
            {
                Debug.LogError("Could not find avatar text asset for load.");
                Finish();
            }
        }

        private IEnumerator WaitForAssetBundle(AssetBundleCreateRequest request)
        {
            yield return request;
            bundle = request.assetBundle;
            if (bundle != null)
            {
                LoadAssetBundle(bundle);
            }
            else
            {
                Debug.LogError("Could not load asset bundle from text asset");
                Finish();
            }
        }

        private void LoadAssetBundle(AssetBundle bundle)
        {
            // The listener goes on before the dispatch, so LEVEL_LOAD_COMPLETE is caught even when
            // avatar setup completes within the dispatch call.
            dispatcher.AddListener(EventManager.LEVEL_LOAD_COMPLETE, UnloadBundle);

            dispatcher.Dispatch(EventManager.COMMAND_LOAD_AVATARS, bundle);
        }

        private void UnloadBundle()
        {
            dispatcher.RemoveListener(EventManager.LEVEL_LOAD_COMPLETE, UnloadBundle);

            if (bundle != null)
            {
                bundle.Unload(false);
            }
            else
            {
                Debug.LogError("How did we even get here? check your logic...");
            }
            Finish();
        }

        /// <summary>
        /// Unlike LoadAssetBundleCommand, failures here still dispatch COMMAND_LOAD_NEXT rather
        /// than DIE.
        /// </summary>
        private void Finish()
        {
            Release();
            loadingService.FreeToken(1);
            dispatcher.Dispatch(EventManager.COMMAND_LOAD_NEXT);
        }
    }
}
