using strange.extensions.context.api;
using strange.extensions.context.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.dispatcher.api;
using strange.extensions.injector.api;
using strange.extensions.injector.impl;

using System;
using System.Collections.Generic;

using UnityEngine;

namespace VIEW.RENRODEX.Common
{
/// <summary>
/// Service for downloading patched JSON blobs.
/// </summary>
public class JSONBlobPatchesDownloadService : IJSONBlobPatchesDownloadService {
	public delegate void OnCompleteCallback(JSONBlobVO result);

	private class CurrentRequest{
		public string id;
		/// <summary>
		/// URLs still waiting to download. Duplicate URLs count once.
		/// </summary>
		public HashSet<string> remainingBlobs;

		public string[] urls;
		public string[] blobs;

		public OnCompleteCallback onComplete;
	}

	private Dictionary<string, CurrentRequest> currentRequests;
	/// <summary>
	/// One URL can serve several requests, and all of them are completed from a single download.
	/// </summary>
	private Dictionary<string, HashSet<CurrentRequest>> urlToRequestSet;
	
	public JSONBlobPatchesDownloadService(){
		currentRequests = new Dictionary<string, CurrentRequest>();
		urlToRequestSet = new Dictionary<string, HashSet<CurrentRequest>>();
	}

	#region injections
	[Inject]
	public IEventDispatcher dispatcher{get;set;}

	[Inject]
	public ISpreadsheetDownloadService service {get;set;}

	[Inject]
	public IPatchesService patchesService{get;set;}
	#endregion

	#region API
	[PostConstruct]
	public void PostConstruct() {
		service.dispatcher.AddListener(DownloadEvent.DOWNLOAD_COMPLETE, OnDownloadComplete);
	}

	/// <summary>
	/// Request the specified blobs with certain patches.
	/// </summary>
	/// <param name="urls">URLs.</param>
	/// <param name="id">ID.</param>
	/// <param name="onComplete">On complete.</param>
	public void Request(string[] urls, string id, OnCompleteCallback onComplete, OperationImportance importance = OperationImportance.NECESSARY_CANCELABLE){
		// A duplicate id is rejected, even with the same URL list, until the first request
		// finishes.
		if(!VerifyInput(urls, id)){
			return;
		}

		var urlsSet = new HashSet<string>(urls); // don't dispatch multiple requests
		// create the request
		CurrentRequest cr = new CurrentRequest();
		cr.id = id;
		cr.remainingBlobs = urlsSet;
		cr.urls = (string[])urls.Clone();
		cr.blobs = new string[cr.urls.Length];
		cr.onComplete += onComplete;
		currentRequests.Add(id, cr);
		// The loop covers the original array, so a repeated URL asks the download service more
		// than once. The first completion answers all waiting requests and removes the URL's
		// entry.
		foreach(var url in urls){
			DispatchSingleBlobRequest(url, cr, importance);
		}
	}

	private void DispatchSingleBlobRequest(string url, CurrentRequest req, OperationImportance importance = OperationImportance.NECESSARY_CANCELABLE){
		if(!urlToRequestSet.ContainsKey(url)){
			var hs = new HashSet<CurrentRequest>();
			urlToRequestSet.Add(url, hs);
		}
		var reqSet = urlToRequestSet[url];
		reqSet.Add(req);
		service.RequestRelativePath(url, importance);
	}
	
	/// <summary>
	/// Ons the download complete.
	/// </summary>
	/// <param name="evt">Evt.</param>
	private void OnDownloadComplete(IEvent evt) {
		DownloadVO download = evt.data as DownloadVO;
		if(download != null){
			if(urlToRequestSet.ContainsKey(download.url)){
				// handle blob
				string blob;
				if(download.www != null){
					blob = download.www.text;
				}
				else{
					// A missing www still completes the request, with a null blob.
					blob = null;
				}

				var reqSet = urlToRequestSet[download.url];
				// Removed before the requests complete, so a request their callbacks make for this
				// URL waits for the next download of it.
				urlToRequestSet.Remove(download.url);
				foreach(CurrentRequest req in reqSet){
					JSONBlobReady(download.url, blob, req);
				}
			}
		}
	}

	/// <summary>
	/// Verifies the input.
	/// </summary>
	/// <returns><c>true</c>, if input was verified, <c>false</c> otherwise.</returns>
	/// <param name="urls">URLs.</param>
	/// <param name="id">Identifier.</param>
	private bool VerifyInput(string[] urls, string id){
		// id must be specified
		if (string.IsNullOrEmpty (id)) {
			Debug.LogError("Please pass a non-null non-empty id to the JSON blob patch service");
			return false;
		}

		// sets must be the same
		else if (urls == null || urls.Length == 0){
			Debug.LogError("Please pass a non-null non-empty url list to the JSON blob patch service. id: " + id);
			return false;
		}
		else {
			foreach(string url in urls){
				if(string.IsNullOrEmpty(url)){
					Debug.LogError("Please pass non-null non-empty urls to the JSON blob patch service. id: " + id);
					return false;
				}
			}
		}

		// repeated calls with a different set (bad)
		if(currentRequests.ContainsKey(id)){
			Debug.LogWarning("Patched JSON blob already requested with id: " + id);
			var req = currentRequests[id];
			if(req.urls.Length != urls.Length){
				Debug.LogError ("Patched JSON blob request with different patch set. id: " + id);
			}
			else{
				for(int i = 0; i < urls.Length; i++){
					// URLs are compared in order, so the same URLs in another order count as a
					// different set.
					if(req.urls[i] != urls[i]){
						Debug.LogError ("Patched JSON blob request with different patch set. id: " + id);
						break;
					}
				}
			}
			return false;
		}
		return true;
	}

	/// <summary>
	/// Cleanup this instance.
	/// </summary>
	public void Cleanup(){
		// Only the id table is cleared. Pending URL mappings still complete and call their
		// callbacks.
		if(currentRequests != null){
			currentRequests.Clear();
		}
	}
	

	/// <summary>
	/// JSON blob ready.
	/// </summary>
	/// <param name="blob">Blob.</param>
	/// <param name="idx">Index.</param>
	private void JSONBlobReady(string url, string blob, CurrentRequest req){
		if(!req.remainingBlobs.Contains(url)){
			Debug.LogError("We got a blob that we don't need anymore?");
		}
		else{
			req.remainingBlobs.Remove(url);
		}

		// need to use ordering!
		for(int i = 0; i < req.urls.Length; i++){
			// Every slot with this URL is filled, so a repeated URL gets the same blob in each
			// slot.
			if(req.urls[i] == url){
				req.blobs[i] = blob;
			}
		}

		if(req.remainingBlobs.Count == 0){
			// All blobs are here
			Patch(req);
		}
	}
	

	/// <summary>
	/// Patch the current request set.
	/// </summary>
	private void Patch(CurrentRequest req){
		if(req.remainingBlobs.Count != 0){
			Debug.LogError("You need to download all blobs before patching can happen");
		}
		// Blobs are passed in the same order as the requested URLs.
		string patched = patchesService.Patch(req.blobs, req.urls);
		Finish(req, patched);
	}
	

	/// <summary>
	/// Finish the specified operation.
	/// </summary>
	/// <param name="results">Results.</param>
	private void Finish(CurrentRequest req, string blob) {
		var patchedResults = new JSONBlobVO(req.id, blob);
		// Removed before the callback runs, so the callback can request the same id again.
		currentRequests.Remove(req.id);
		if(req.onComplete != null){
			req.onComplete(patchedResults);
		}

		dispatcher.Dispatch(DownloadEvent.DOWNLOAD_COMPLETE, patchedResults); // dispatch for those who listen to any download complete for what ever reason
	}
	#endregion
}
}
