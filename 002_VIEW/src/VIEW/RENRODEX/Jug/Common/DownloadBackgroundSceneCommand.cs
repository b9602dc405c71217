/*
 * Event command that creates a background camera. With no scene URL it hands off to
 * COMMAND_DOWNLOAD_BACKGROUND_IMAGE; otherwise it downloads an AssetBundle and stores it and its
 * file name in the model. A failed download or missing bundle logs an error, dispatches the image
 * command and frees one loading-service token.
 */
using System.IO;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
	public class DownloadBackgroundSceneCommand : EventCommand 
	{
		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }
		
		[Inject]
		public IBackgroundSceneModel model { get; set; }
		
		[Inject]
		public IDownloadService service { get; set; }
		
		[Inject]
		public ILoadingService loadingService { get; set; }
		
		string url;

		public override void Execute ()
		{
			// The camera is created first, so it exists on every path, including the image
			// fallback.
			CreateBackgroundCamera();
			
			url = model.backgroundSceneURL;
			if (string.IsNullOrEmpty (url)) {
				dispatcher.Dispatch ("COMMAND_DOWNLOAD_BACKGROUND_IMAGE");
				return;
			}

            Retain();
            service.dispatcher.AddListener ("DOWNLOAD_COMPLETE", OnDownloadComplete);
            service.RequestRelativePath (url, OperationImportance.NECESSARY);
		}

		void OnDownloadComplete (IEvent evt) {
			DownloadVO response = evt.data as DownloadVO;
			// Only the completion for this command's URL is handled; it releases the retained
			// command and unhooks the listener.
			if (response != null && response.url == url)
			{
				Release();
				service.dispatcher.RemoveListener("DOWNLOAD_COMPLETE", OnDownloadComplete);
				if (response.www == null)
				{
					Debug.LogError("Could not download background scene");
					dispatcher.Dispatch("COMMAND_DOWNLOAD_BACKGROUND_IMAGE");
					loadingService.FreeToken(1);
					return;
				}
				AssetBundle scene = response.www.assetBundle;
				if (scene == null)
				{
					Debug.LogError("BG scene URL does not point to valid scene file");
					dispatcher.Dispatch("COMMAND_DOWNLOAD_BACKGROUND_IMAGE");
					loadingService.FreeToken(1);
					return;
				}
				// E.g. a URL ending in scenes/forest.unity3d gives the name forest.
				model.backgroundSceneName = Path.GetFileNameWithoutExtension(url);
				model.backgroundScene = scene;
			}
		}
		
		void CreateBackgroundCamera () {
			GameObject go = new GameObject ();
			// Layer and culling mask both use DynamicSkybox, so this camera renders only objects
			// on that layer.
			go.layer = CommonLayers.Instance.DynamicSkybox_int;
			go.name = "Background Camera";
			
			Camera cam = go.AddComponent<Camera> ();
			go.transform.parent = contextView.transform;
			go.AddComponent<BackgroundCameraView> ();
			
			cam.cullingMask = CommonLayers.Instance.DynamicSkybox_mask;
			cam.depth = -4;	//-- slightly behind the VIEW general camera
			cam.backgroundColor = model.backgroundColor;
		}
	}
}
