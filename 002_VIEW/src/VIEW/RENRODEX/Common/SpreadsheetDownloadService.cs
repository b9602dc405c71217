/*
 * Requests config spreadsheets through the download service and re-dispatches each finished
 * download under the URL the caller passed in. currentRequests maps each full request URL to its
 * caller URL, so a pending request is not sent twice and results can be mapped back. Decache
 * removes a sheet's manifest-resolved file from Cache so that it is downloaded again.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Common
{
	public class SpreadsheetDownloadService : ISpreadsheetDownloadService
	{
		[Inject]
		public IEventDispatcher dispatcher {get; set;}

		[Inject]
		public EnvModel env {get; set;}

		[Inject]
		public IDownloadService service {get; set;}

		[Inject]
		public ILoadingService loadingService {get; set;}

		[Inject]
		public IManifestService manifestService {get; set;}

		Dictionary<string, string> currentRequests;
		System.Random cacheAvoider = new System.Random();

		public SpreadsheetDownloadService()
		{
			currentRequests = new Dictionary<string, string>();
		}

		[PostConstruct]
		public void PostConstruct() {
			service.dispatcher.AddListener("DOWNLOAD_COMPLETE", OnDownloadComplete);
		}

		public void RequestRelativePath (string url, OperationImportance importance = OperationImportance.NECESSARY_CANCELABLE) 
		{
			string config;
			if (env.useSourceSpreadsheets) {
				// The random version query makes every source-mode URL distinct, so such requests
				// are never merged with a pending one.
				config = "http://config-dev.example/config/" + url + "?version=" + cacheAvoider.Next();
			} else {
				config = "config/" + url;
			}
			// An identical URL that is still pending is not requested again; both callers rely on
			// the single DOWNLOAD_COMPLETE sent for it.
			if (!currentRequests.ContainsKey(config)) {
				currentRequests.Add(config, url);
				if (env.useSourceSpreadsheets) {
					service.Request(config, importance);
				} else {
					service.RequestRelativePath(config, importance);
				}
			}
		}

		public void Decache(string url) {
			if (string.IsNullOrEmpty(url)) {
				return;
			}

			string temp = "config/" + url;
			// The manifest key has the form /<platform>/config/<url>, for example
			// /P/config/items.json when env.platform is P.
			string eepath = "/" + env.platform + "/" + temp;
			string path = manifestService.Get(eepath);
			if (path != null) {
				if (Cache.Instance.IsCached(path)) {
					Cache.Instance.Remove(path);
				}
			}
		}

		private void OnDownloadComplete(IEvent evt) {
			// A loading token is freed for every DOWNLOAD_COMPLETE from the shared download
			// service, including downloads this service did not request.
			loadingService.FreeToken(1);
			
			DownloadVO response = evt.data as DownloadVO;
			
			// Only completions whose URL is pending here are forwarded; each is renamed to the
			// caller's path and removed from currentRequests.
			if (response != null && currentRequests.ContainsKey(response.url)) {
				
				// translate url back to the one we got from the initial request
				DownloadVO respVO = new DownloadVO(currentRequests[response.url], response.www);
				currentRequests.Remove(response.url);
				
				dispatcher.Dispatch("DOWNLOAD_COMPLETE", respVO);
			}
		}
	}
}
