/*
 * Checks a remote version file every hour and flags the build as out of date when the trimmed
 * remote text differs from the local version. Execute retains the command, builds the
 * platform-specific url and registers the hourly timer. Each tick subscribes to download
 * completions and requests the file, guarded by the listening flag. The command removes its timer
 * and releases itself only after a mismatch is found, so a matching version keeps the hourly check
 * running.
 */
using System;
using System.Collections.Generic;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using UnityEngine.Networking;

namespace VIEW.RENRODEX.Common
{
	public class LatestVersionCheckCommand : EventCommand
	{
		[Inject]
		public IDownloadService service { get; set; }
		
		[Inject]
		public IVersionService version { get; set; }
		
		[Inject]
		public IEventTimerService eventTimerService {get; set;}
	
		[Inject]
		public EnvModel env { get; set; }

		private string url;

		private bool listening;
		
		public override void Execute()
		{
			// The command must outlive Execute because the timer calls back into it.
			Retain();

			url = "updates.example/KUJHTGRF/" + env.platform + "/FluentWorldsDev/playerVersion.txt";
			// 60 * 60 = 3600 seconds between checks.
			eventTimerService.Add(CheckLatestVersion, 60 * 60, 0); // 1 hour.			
		}
		
		public void CheckLatestVersion()
		{
			// The flag prevents a second request and listener while an earlier request has not yet
			// completed.
			if(listening)
				return;
			
			listening = true;

			service.dispatcher.AddListener("DOWNLOAD_COMPLETE", OnDownloadComplete);
			service.Request(url, OperationImportance.NOT_NECESSARY_IMMEDIATE);
		}

		public void OnDownloadComplete(IEvent evt)
		{
			DownloadVO vo = evt.data as DownloadVO;
			// Completions for other urls are ignored and leave the listener in place.
			if(vo != null && vo.url == url)
			{
				listening = false;

				service.dispatcher.RemoveListener("DOWNLOAD_COMPLETE", OnDownloadComplete);

				if(vo.www == null)
					return;
				
				string serverVersion = vo.www.text;
				
				if(string.IsNullOrEmpty(serverVersion))
					return;

				// Trimming strips surrounding whitespace such as a trailing newline, so "1.2\n"
				// compares equal to "1.2".
				serverVersion = serverVersion.Trim();
				
				// Any difference counts, not only a higher version; the strings are not compared
				// by order.
				if(version.Version != serverVersion)
				{
					Debug.Log("Detected out of date version. Local version: " + version.Version + " remote version: " + serverVersion);
	
					// There is a new version.
					version.VersionOutOfDate();
					eventTimerService.Remove(CheckLatestVersion);
					Release();
				}
			}
		}
	}
}
