/*
 * Reports a fatal error by showing the user a confirm popup and sending an exception to analytics.
 * LogFatalParams records its creator's method, class, file, line and full stack trace when it is
 * constructed, and the command attaches those as custom params. The popup text is a localized
 * default unless an override is given. Adventure and extra fields are added only when non-empty.
 * Every exception is caught and discarded.
 */
using System;
using System.Collections.Generic;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Common
{
	public class LogFatalParams
	{
		public string DebugMessage { get; set; }
		public string UserMessageOverride { get; set; }

		public string AdventureModType { get; set; }
		public string AdventureActivityID { get; set; }
		public string ExtraData { get; set; }

		public readonly string callerMethod;
		public readonly string callerClass;
		public readonly string callerFileName;
		public readonly string callerLineNumber;
		public readonly string stackTrace;

		/// <summary>
		/// The stack trace is taken at construction, so the params must be created at the point of
		/// failure, not passed through helper methods.
		/// </summary>
		public LogFatalParams()
		{
			var stackTrace = new System.Diagnostics.StackTrace();
			// Frame 0 is this constructor, so frame 1 is the method that created the params.
			var caller = stackTrace.GetFrame(1);
			this.callerMethod = caller.GetMethod().Name;
			this.callerClass = caller.GetMethod().DeclaringType != null ? caller.GetMethod().DeclaringType.Name : null;
			this.callerFileName = caller.GetFileName();
			// Appending "" converts the line number, and below the trace, to strings.
			this.callerLineNumber = caller.GetFileLineNumber() + "";
			this.stackTrace = stackTrace + "";
		}
	}
	
	public class LogFatalCommand : EventCommand
	{
		[Inject(AnalyticsServiceType.ALL)]
		public IAnalyticsService analytics { get; set; }
		
		[Inject]
		public IPopupFactoryService popupFactoryService { get; set; }

		[Inject]
		public IStringIndirectionService stringIndirectionService { get; set; }
	
		public override void Execute ()
		{
			LogFatalParams param = evt.data as LogFatalParams;
			
			try
			{
				if (param == null)
				{
					Debug.LogError("LogFatalParams is required for LogFatalCommand");
					return;
				}

				// Looked up first so that a missing or empty override falls back to the localized
				// default.
				string userMessage = stringIndirectionService.Get("fatal_error_default_msg");

				if (!string.IsNullOrEmpty(param.UserMessageOverride))
				{
					userMessage = param.UserMessageOverride;
				}

				// Show error dialogue
				popupFactoryService.RegisterResource("AdvConfirmWindow");
				// The popup uses hideButton = true with an "ok" label, and the final argument is
				// true.
				popupFactoryService.createAndAddPopup("AdvConfirmWindow", new ConfirmParameters()
				{
					message = userMessage,
					buttonLabel = stringIndirectionService.Get("ok_button"),
					hideButton = true
				}, true);

				// The caller fields are always added, even when null; the optional fields below
				// are added only when they are non-empty.
				Dictionary<string, string> customParams = new Dictionary<string, string>();
				customParams.Add("caller_class", param.callerClass);
				customParams.Add("caller_method", param.callerMethod);
				customParams.Add("caller_filename", param.callerFileName);
				customParams.Add("caller_line_number", param.callerLineNumber);
				customParams.Add("stack_trace", param.stackTrace);

				if (!string.IsNullOrEmpty(param.AdventureModType)) {
					customParams.Add("adv_mod_type", param.AdventureModType);
				}

				if (!string.IsNullOrEmpty(param.AdventureActivityID)) {
					customParams.Add("adv_activity_id", param.AdventureActivityID);
				}

				if (!string.IsNullOrEmpty(param.ExtraData)) {
					customParams.Add("extra", param.ExtraData);
				}

				// The popup is shown before this call, so a failure while logging does not stop
				// the user from seeing the message.
				analytics.LogException(param.DebugMessage, true, customParams);
			}
			catch(Exception)
			{
				// Swallow exceptions from analytics services
			}
		}
	}
}
