/*
 * Event command that gives the background model an image, and each finished path dispatches
 * MODEL_BACKGROUND_READY. A minigame texture is used directly. Otherwise the command downloads
 * from the minigame URL or the model's default, waits for the matching DOWNLOAD_COMPLETE, decodes
 * the bytes and stores the texture. Download or decode failures log an error and still signal
 * ready.
 */
using System;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
	public class DownloadBackgroundImageCommand : EventCommand 
	{
		[Inject]
		public IBackgroundSceneModel model { get; set; }
		
		[Inject]
		public IDownloadService service { get; set; }
		
		[Inject]
		public IMiniGameDataModel minigame { get; set; }
		
		/// <summary>
		/// This is the requested URL, kept so OnDownloadComplete can ignore completions for other
		/// downloads.
		/// </summary>
		string url;
		
		public override void Execute()
		{
			if (minigame.background != null)
			{
				// Overrides the default background and aspect ratio
				model.backgroundAspect = minigame.backgroundAspect;
				SetBackgroundTexture(minigame.background);
			}
			else
			{
				url = model.backgroundImageUrl;
				// A minigame URL takes precedence over the model's default.
				if (!String.IsNullOrEmpty(minigame.backgroundURL))
					url = minigame.backgroundURL;
				if (String.IsNullOrEmpty(url))
				{
					// Background image is optional, this is not an error
					dispatcher.Dispatch("MODEL_BACKGROUND_READY");
                    return;
				}
				// The command is retained until its own download completes, and completions
				// carrying another url fail the check and are ignored.
				Retain();
				service.dispatcher.AddListener("DOWNLOAD_COMPLETE", OnDownloadComplete);
				service.RequestRelativePath(url, OperationImportance.NECESSARY);
			}
		}
		
		void OnDownloadComplete(IEvent evt)
		{
			DownloadVO response = evt.data as DownloadVO;
			if (response != null && response.url == url)
			{
				Release();
				service.dispatcher.RemoveListener("DOWNLOAD_COMPLETE", OnDownloadComplete);
				if (response.www == null)
				{
					Debug.LogError("Could not download background image");
					dispatcher.Dispatch("MODEL_BACKGROUND_READY");
					return;
				}
				// LoadImage resizes the 0x0 placeholder to the decoded size; on failure the
				// texture is destroyed rather than left behind.
				Texture2D image = new Texture2D(0, 0);
				if (!image.LoadImage(response.www.bytes)) // This step is extremely slow
				{
					UnityEngine.Object.Destroy(image);
					image = null;
				}
				if (image == null)
				{
					Debug.LogError("BG Image URL does not point to valid image file");
					dispatcher.Dispatch("MODEL_BACKGROUND_READY");
					return;
				}
				SetBackgroundTexture(image);
			}
		}
		
		void SetBackgroundTexture(Texture bgImage)
		{
			model.backgroundImage = bgImage;
			model.showBackgroundColor = false;
			model.showBackgroundImage = true;
			dispatcher.Dispatch("MODEL_BACKGROUND_READY");
		}
	}
}
