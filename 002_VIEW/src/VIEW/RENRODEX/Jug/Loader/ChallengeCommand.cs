/*
 * Shell command that hands the challenge title and message to Redirect objects with the keys
 * runtime.challenge.title and runtime.challenge.message, queues the ChallengePopup through the
 * shell, and logs a CHALLENGE_ISSUED analytics event. Arguments are read by position: title,
 * message, then analytics label.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.mediation.impl;
using UnityEngine.SceneManagement;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Loader {
    public class ChallengeCommand : ShellCommand 
	{
		public class MyArgs
		{
			[ShellArg(1)] public string ChallengeTitle = null;
			[ShellArg(2)] public string ChallengeMessage = null;
			[ShellArg(3)] public string ChallengeAnalyticsLabel;
		}
		
		[Inject(AnalyticsServiceType.ALL)]
		public IAnalyticsService Analytics { get; set; } 
		
		public override void ShellExec(string[] args)
		{
			MyArgs la = ArgParse<MyArgs>(args);
			new Redirect(la.ChallengeTitle, "runtime.challenge.title");
			new Redirect(la.ChallengeMessage, "runtime.challenge.message");
			new VIEW.RENRODEX.Common.Shell().Queue("show_popup ChallengePopup");
			// The event value is fixed at 0, and the label comes from the third argument.
			Analytics.LogEvent("MAP", "CHALLENGE_ISSUED", la.ChallengeAnalyticsLabel, 0);
		}
	}
}
