/*
 * Defines the download-complete event name and an empty component.
 */
using strange.extensions.command.impl;

using UnityEngine;
using UnityEngine.Networking;

namespace VIEW.RENRODEX.Common {
	public class DownloadEvent {
		public const string DOWNLOAD_COMPLETE = "DOWNLOAD_COMPLETE";
	}

	public class Downloader : MonoBehaviour {
	}
}
