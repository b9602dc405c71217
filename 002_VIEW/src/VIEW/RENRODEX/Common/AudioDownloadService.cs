/*
 * Fetches audio assets through the general download service, adding the environment's audio
 * extension to each relative path. Requests are merged by full URL, so only the first caller
 * starts a download and later callers just add their callbacks to the pending entry. When the
 * download service reports a finished URL that is pending, the entry is removed and a new
 * DownloadVO carrying the extensionless name is built. That DownloadVO goes to the queued
 * callbacks and is then dispatched again on this service's own dispatcher. The completion listener
 * is attached in PostConstruct, so injection must run before any download can be matched.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Common {
	public class AudioDownloadService : IAudioDownloadService {

		public AudioDownloadService() {
			// Each construction overwrites the static Instance, so it refers to the most recently
			// built service.
			Instance = this;
		}

		[Inject]
		public IEventDispatcher dispatcher { get; set; }

		[Inject]
		public EnvModel env {get; set;}

		[Inject]
		public IDownloadService service {get; set;}

		public static AudioDownloadService Instance {get; private set;}


		/// <summary>
		/// Keyed by the URL with the extension, which is what the download service reports back in
		/// DownloadVO.url.
		/// </summary>
		private Dictionary<string, AudioRequest> currentRequests = new Dictionary<string, AudioRequest>();

		private class AudioRequest {
			public string filename;
			public DownloadService.FullCallback callback;
		}


		[PostConstruct]
		public void PostConstruct() {

			service.dispatcher.AddListener(DownloadEvent.DOWNLOAD_COMPLETE, OnDownloadComplete);
		}

		public void RequestRelativePath(string asset, DownloadService.FullCallback callback = null , OperationImportance importance = OperationImportance.NOT_NECESSARY) {

			// Add the audio ending to it
			string url = asset + env.audioFileExtension;
			// A second request for the same asset while the first is pending starts no new
			// download; its callback joins the multicast delegate instead.
			if(!currentRequests.ContainsKey(url)) {
				AudioRequest req = new AudioRequest();
				req.filename = asset;
				req.callback += callback;
				currentRequests.Add(url, req);

				service.RequestRelativePath(url, importance);

			}
			else {
				currentRequests[url].callback += callback;
			}
		}
		private void OnDownloadComplete(IEvent evt) {

			DownloadVO data = evt.data as DownloadVO;
			if (data != null && currentRequests.ContainsKey(data.url)) {
				AudioRequest req = currentRequests[data.url];
				// The entry is removed before the callbacks run, so a callback that requests the
				// same asset again starts a fresh download.
				currentRequests.Remove(data.url);
				// The copy uses req.filename, so listeners see the path without the extension, for
				// example "voice/hello" rather than "voice/hello" plus the audio extension.
				DownloadVO duplicate = new DownloadVO(req.filename, data.www);
				if(req.callback != null) {
					req.callback(duplicate);
				}
				dispatcher.Dispatch(DownloadEvent.DOWNLOAD_COMPLETE, duplicate);

			}

		}

	}
}
