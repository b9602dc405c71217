/*
 * Stores the gender choice, carried as a bool in the event data, in the game config model and logs
 * a settings-change analytics event.
 */
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.command.impl;

using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using System;

namespace VIEW.RENRODEX.Jug.Manager {
	public class JugUISetGenderCommand : EventCommand {

		// Injects
		[Inject]
		public IGameConfigModel model					{ get; set; }

        [Inject(AnalyticsServiceType.ALL)]
        public IAnalyticsService analyticsA { get; set; }

        // Called when the command is executed
        public override void Execute() {
			// The event data must be a bool, or this cast throws before anything is stored.
			bool isMale = (bool)evt.data;
            model.isMale = isMale;

            // analytics event
            var gender = model.isMale ? "m" : "f";
            var extraParams = new Dictionary<string, string>() 
            {
                { "gender", gender }
            };
            // Example: true is logged as value 1 with gender "m", and false as 0 with "f".
            analyticsA.LogEvent("SETTINGS", "CHANGE", "gender", Convert.ToInt32(isMale), extraParams);
		}
	}
}
