/*
 * Answers whether a manifest-listed asset is in the local cache. It builds "/" + platform + "/" +
 * url, resolves that through the manifest service, and asks the Cache singleton about the result.
 * The audio and face-animation checks add the matching environment extension first.
 */
using UnityEngine;

using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Common {
	public class CacheHelperService : ICacheHelperService {

		public CacheHelperService() {

		}

		[Inject]
		public IManifestService manifestService {get; set;}

		[Inject]
		public EnvModel env {get; set;}

		public bool IsCached(string url) {
			if(url==null) {
				return false;
			}
			string getUrl = "/" + env.platform + "/" + url;
			string completeUrl = manifestService.Get(getUrl);
			// An asset the manifest does not know reports false without consulting the cache.
			if(completeUrl == null) {
				return false;
			}
			return Cache.Instance.IsCached(completeUrl);
		}

		public bool IsAudioCached(string url) {
			if(url==null) {
				return false;
			}
			return IsCached(url + env.audioFileExtension);
		}
		public bool IsFaceAnimCached(string url) {
			if(url==null) {
				return false;
			}
			return IsCached(url + env.faceAnimFileExtension);
		}


	}
}
