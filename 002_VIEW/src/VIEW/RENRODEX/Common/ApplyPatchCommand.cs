/*
 * Shell command that downloads a sheet by relative path and loads its text into Globals under
 * "sheet". The command stays retained from the request until the matching download arrives. At
 * that point it unsubscribes, loads the text, logs any load failure and releases itself.
 */
using System;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Common
{
	// apply_patch <sheet path>
	public class ApplyPatchCommand : ShellCommand
	{
		[Inject] public EnvModel envModel {get;set;}
		[Inject] public ISpreadsheetDownloadService service { get; set;}

		MyArgs myArgs;
		public override void ShellExec(string[] args)
		{
			myArgs = ArgParse<MyArgs>(args);
			// Retain keeps the command alive after ShellExec returns, until Release runs in the
			// completion handler.
			Retain();

			service.dispatcher.AddListener("DOWNLOAD_COMPLETE", OnDownloadComplete);
			service.RequestRelativePath(myArgs.sheet, OperationImportance.NECESSARY_CANCELABLE);
		}

		void OnDownloadComplete(IEvent evt)
		{
			DownloadVO vo = evt.data as DownloadVO;
			// The download service broadcasts completions for every request, so only the event
			// whose url matches this sheet is handled. Other events leave the listener attached.
			if(vo != null && myArgs.sheet == vo.url)
			{
				service.dispatcher.RemoveListener("DOWNLOAD_COMPLETE", OnDownloadComplete);
				
				// Load the spreadsheet.
				try
				{
					Globals.Instance.LoadJSON("sheet", vo.www.text);
				}
				catch(Exception e)
				{
					Debug.LogError("PATCH FAIL: " + myArgs.sheet + " " + e.Message);
				}
				// Release runs whether or not the load succeeded, because the catch does not
				// rethrow.
				Release();
			}	
		}
				
		private class MyArgs
		{
			[ShellArg(1)] public string sheet;
		}
	}

}
