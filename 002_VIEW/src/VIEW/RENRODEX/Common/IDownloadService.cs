/*
 * Declares download requests by URL in several forms: with a per-request callback, with none, with
 * a WWWForm body, by relative path with or without a full callback, or under a custom cache name,
 * alongside a settable event dispatcher.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
	public interface IDownloadService
    {
		void Request(string url, DownloadService.callback method, OperationImportance importance = OperationImportance.NECESSARY);

		void Request(string url, OperationImportance importance = OperationImportance.NECESSARY);

		void Request(string url, WWWForm form, OperationImportance importance = OperationImportance.NECESSARY);

		void RequestRelativePath (string url, OperationImportance importance = OperationImportance.NECESSARY);

		/// <summary>
		/// Unlike IAudioDownloadService, this full-callback overload gives the callback no default,
		/// and every request here defaults to NECESSARY importance.
		/// </summary>
		void RequestRelativePath(string url, DownloadService.FullCallback callback, OperationImportance importance = OperationImportance.NECESSARY);

        void RequestCustomCached (string url, string cacheName, OperationImportance importance = OperationImportance.NECESSARY);

    	IEventDispatcher dispatcher { get; set; }
    };
}
