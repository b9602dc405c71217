/*
 * Stores the voice on/off flag, carried as a bool in the event data, under the global
 * prefs.voiceEnabled setting and reports it to analytics as 1 for on or 0 for off.
 */
using System;
using UnityEngine;
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Manager {
	public class JugUISetVoiceCommand : EventCommand {

        [Inject(AnalyticsServiceType.ALL)]
        public IAnalyticsService analyticsA { get; set; }

        // Called when the command is executed
        public override void Execute() {
			bool enabled = (bool)evt.data;
			Globals.Instance.Set("prefs.voiceEnabled", enabled);

            // analytics event
            analyticsA.LogEvent("SETTINGS", "CHANGE", "VOICE", Convert.ToInt32(enabled));
		}
	}
}
