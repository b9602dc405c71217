/*
 * Reference-counted texture cache keyed by url. RequestRelativePath either serves an already
 * loaded texture at once or starts a single download per url through IDownloadService.
 * OnDownloadComplete decodes the bytes into a Texture2D and dispatches DOWNLOAD_COMPLETE with a
 * TextureResult, whose texture is null on failure. Release decrements the shared count and
 * destroys the texture once the count reaches zero and no download is pending. PostConstruct hands
 * this instance to StaticTextureService and replays that class's queued requests.
 */
using strange.extensions.dispatcher.eventdispatcher.api;

using System;
using System.Collections.Generic;

using UnityEngine;

namespace VIEW.RENRODEX.Common
{
	public class TexturePoolService : ITexturePoolService
	{

		/// <summary>
		/// Urls whose download is in flight; this set guarantees one download per url.
		/// </summary>
		private HashSet<string> currentRequests = new HashSet<string>();
		/// <summary>
		/// For a loaded url, textureToRefCount and urlToRefCount hold the same RefCount object, so
		/// a change through either map updates both.
		/// </summary>
		private Dictionary<Texture, RefCount> textureToRefCount = new Dictionary<Texture, RefCount>();
		private Dictionary<string, RefCount> urlToRefCount = new Dictionary<string, RefCount>();
		private Dictionary<string, Texture> urlToTexture = new Dictionary<string, Texture>();
		private Dictionary<Texture, string> textureToUrl = new Dictionary<Texture, string>();

		public TexturePoolService() {
		}

		[Inject] public IEventDispatcher dispatcher{ get; set;}
		[Inject] public IDownloadService service { get; set; }

		[PostConstruct]
		public void PostConstruct() {
			service.dispatcher.AddListener (DownloadEvent.DOWNLOAD_COMPLETE, OnDownloadComplete);
			StaticTextureService.Instance.tps = this;
			StaticTextureService.Instance.ProcessQueue ();
		}

		public void RequestRelativePath(string url, OperationImportance importance = OperationImportance.NECESSARY) {
			if (urlToTexture.ContainsKey(url)) {
				Texture texture = urlToTexture[url];
				// Cache hit: the count rises and the event is dispatched synchronously within this
				// call, so listeners must already be registered.
				++textureToRefCount[texture].count;
				TextureResult textureResult = new TextureResult(url, texture);
				dispatcher.Dispatch (TexturePoolEvent.DOWNLOAD_COMPLETE, textureResult);
			}
			else {
				bool isCurrentRequest = false;
				if (!currentRequests.Contains(url))
				{
					currentRequests.Add(url);
					urlToRefCount.Add(url, new RefCount());
					isCurrentRequest = true;
				}
				// Each request adds one reference even while the download is pending. Two requests
				// before completion give a count of 2 and still one download.
				urlToRefCount[url].count++;
				if (isCurrentRequest) {
					// An empty url gets a blank texture created synchronously instead of a
					// download.
					if (url != String.Empty) {
						// Urls starting with "http" go to the absolute Request; all other urls are
						// resolved relative.
						if (url.StartsWith ("http")) {
							service.Request (url, importance);
						} else {
							service.RequestRelativePath (url, importance);
						}
					} else {
						CreateEmptyTexture();
					}
				}
			}
		}

		public void Request(Texture texture) {
			if (texture == null) {
				Debug.LogError ("TexturePoolService: requesting null Texture");
				return;
			}
			if (!textureToRefCount.ContainsKey(texture)) {
				UnityEngine.Debug.LogError ("Trying to ref texture that is not registered.");
			} else {
				++textureToRefCount [texture].count;
			}
		}

		public void Release(string url) {
			if (!urlToRefCount.ContainsKey(url)) {
				UnityEngine.Debug.LogError ("Trying to free a url that is not registered: " + url);
			} else {
				urlToRefCount[url].count--;

				// At zero with a download still pending the entry is kept; OnDownloadComplete
				// later sees the count of 0, drops the entry and creates no texture.
				if (urlToRefCount[url].count == 0 && !currentRequests.Contains(url)) {
					urlToRefCount.Remove(url);
					if (urlToTexture.ContainsKey(url))
					{
						Texture texture = urlToTexture[url];
						urlToTexture.Remove(url);
						textureToRefCount.Remove(texture);
						textureToUrl.Remove(texture);
						UnityEngine.Object.Destroy(texture);
					}
				}
			}
		}

		public void Release (Texture texture) {
			if (!textureToRefCount.ContainsKey(texture)) {
				UnityEngine.Debug.LogError ("Trying to free a texture that is not registered");
			} else {
				// Maps the texture back to its url so that both Release overloads share one
				// counter.
				string url = textureToUrl[texture];
				Release(url);
			}
		}

		private void OnDownloadComplete(IEvent evt)
		{
			DownloadVO result = evt.data as DownloadVO;

			if (result != null) {

				// The download dispatcher is shared, so completions this pool did not request are
				// ignored.
				if (!currentRequests.Contains(result.url)) {
					return;
				}

				currentRequests.Remove(result.url);

				if (!urlToRefCount.ContainsKey(result.url))
				{
					return;
				}
				// Every requester released before the download finished, so no texture is built
				// and no event is sent.
				if(urlToRefCount[result.url].count == 0) {
					urlToRefCount.Remove(result.url);
					return;
				}

				Texture2D texture = null;
				if (result.www == null) {
					UnityEngine.Debug.LogError("Could not download texture");
					// On failure the entry is dropped, but the event is still dispatched below
					// with a null texture so that waiters are notified.
					urlToRefCount.Remove(result.url);
				} else {

					// Created at 0x0; LoadImage resizes the texture to the decoded image and
					// returns false for data it cannot read.
					texture = new Texture2D (0, 0, TextureFormat.RGBA32, false);
					if (!texture.LoadImage (result.www.bytes)) {
						UnityEngine.Object.Destroy(texture);
						texture = null;
					}
					if (texture == null) {
						UnityEngine.Debug.LogError("Texture URL does not point to valid image file: " + result.url);
						urlToRefCount.Remove(result.url);
					}
					else {
						// The new texture adopts the url's existing RefCount, so references taken
						// during the download carry over.
						textureToRefCount.Add(texture, urlToRefCount[result.url]);
						urlToTexture.Add(result.url, texture);
						textureToUrl.Add(texture, result.url);
					}
				}

				TextureResult textureResult = new TextureResult(result.url, texture);
				dispatcher.Dispatch (TexturePoolEvent.DOWNLOAD_COMPLETE, textureResult);
			}
		}



		void CreateEmptyTexture() {
			var texture = new Texture2D (0, 0);
			// Reuses the RefCount that RequestRelativePath just created for the empty url.
			textureToRefCount.Add (texture, urlToRefCount[string.Empty]);
			urlToTexture.Add (string.Empty, texture);
			textureToUrl.Add (texture, string.Empty);
			TextureResult result = new TextureResult(String.Empty, texture);
			dispatcher.Dispatch (TexturePoolEvent.DOWNLOAD_COMPLETE, result);
		}
	}
}
