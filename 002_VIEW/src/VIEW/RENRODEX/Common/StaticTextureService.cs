using System.Collections;
using System.Collections.Generic;

using strange.extensions.dispatcher.eventdispatcher.api;

using UnityEngine;

namespace VIEW.RENRODEX.Common
{
	/* Static Class for accessing remote files without the hassle of wiring
	 * 	ITexturePoolService
	 */
	public sealed class StaticTextureService {

		public delegate void OnTextureReady(string url, Texture texture);

		/// <summary>
		/// Set by TexturePoolService.PostConstruct. While it is null, requests wait in queue.
		/// </summary>
		public TexturePoolService tps;
		private Queue<KeyValuePair<string, OnTextureReady>> queue = new Queue<KeyValuePair<string, OnTextureReady>> ();
		private Dictionary<string, List<OnTextureReady>> downloads = new Dictionary<string, List<OnTextureReady>>();
		private StaticTextureService () {}

		private static StaticTextureService instance = new StaticTextureService();
		public static StaticTextureService Instance {
			get {
				return instance;
			}
		}

		/* This method does not follow the basic Pool request/cancel dynamic
		 *  */
		public void Request(string url, OnTextureReady onTextureReady) {
			// Every call adds one reference in the pool, so each delivered texture needs a
			// matching Release. The listener is added only once.
			if (tps != null) {
				if (!tps.dispatcher.HasListener (TexturePoolEvent.DOWNLOAD_COMPLETE, OnTextureDownload)) {
					tps.dispatcher.AddListener (TexturePoolEvent.DOWNLOAD_COMPLETE, OnTextureDownload);
				}
				if (!downloads.ContainsKey (url)) {
					downloads.Add (url, new List<OnTextureReady> ());
				}
				downloads [url].Add (onTextureReady);

				tps.RequestRelativePath(url, OperationImportance.NOT_NECESSARY_IMMEDIATE);
			} else {
				queue.Enqueue(new KeyValuePair<string, OnTextureReady>(url, onTextureReady));
			}
		}

		public void ProcessQueue() {
			// Copy, then clear, so requests re-queued while tps is still null are not replayed
			// again in this pass.
			var q = new Queue<KeyValuePair<string, OnTextureReady>>(queue);
			queue.Clear ();
			while (q.Count > 0) {
				var item = q.Dequeue ();
				Request(item.Key, item.Value);
			}
		}

		public void Release(Texture texture) {
			tps.Release (texture);
		}

		/* Deliberately only notify appropriate subscribers. (avoid spam) */
		private void OnTextureDownload(IEvent evt) {
			var result = evt.data as TextureResult;

			/* we only care about our requested textures  */
			if (result != null && downloads.ContainsKey(result.url)) {
				var callbacks = downloads [result.url];
				// The whole list goes on the first result for a URL: every callback registered so
				// far is served once, and later results for that URL are ignored. On failure the
				// callbacks are dropped uncalled.
				downloads.Remove (result.url);
				if (result.texture == null) {
					UnityEngine.Debug.LogError ("Could not download icon");
					return;
				}
				var tex = result.texture;
				foreach (OnTextureReady cb in callbacks) {
					var target = cb.Target;
					// Destroyed Unity components compare equal to null, so callbacks whose target
					// was destroyed are skipped and their reference released.
					if (target is Component == false || (Component)target != null) {
						cb (result.url, tex);
					} else {
						tps.Release (tex);
					}
				}
			}
		}

	}

}
