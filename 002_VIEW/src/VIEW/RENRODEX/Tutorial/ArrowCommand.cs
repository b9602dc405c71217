/*
 * Adds an arrow highlight to a named widget from shell-style arguments. args[0] is the command
 * name and args[1] the widget, followed by an optional angle in degrees and an optional offset;
 * fields not given keep their ArrowVO defaults.
 */
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.context.api;
using UnityEngine;

namespace VIEW.RENRODEX.Tutorial {
	public class ArrowCommand : EventCommand {

		[Inject]
		public ITutorialService tutorialService {get;set;}

		[Inject]
		public IWidgetService widgetService {get;set;}

		public override void Execute() {
			var args = evt.data as string[];

			if(args == null || args.Length == 0) {
				Debug.LogError("Must provide args to "+GetType());
				return;
			}

			if(args.Length < 2 || args.Length > 4){
				Debug.LogError("Incorrect number of args\nUsage: "+args[0]+" [widget name] [angle degrees] [offset]");
				return;
			}

			var name = args[1];
			
			var aVO = new ArrowVO();

			if(args.Length >= 3){
				// Parsed with invariant culture, so decimals use a dot in every locale. A value of
				// 90 becomes about 1.5708 radians, and unparsable text throws a FormatException.
				aVO.angle = ((float)System.Convert.ToDouble(args[2], System.Globalization.CultureInfo.InvariantCulture)) * Mathf.Deg2Rad;
			}

			if(args.Length >= 4){
				aVO.offset = (float)System.Convert.ToDouble(args[3], System.Globalization.CultureInfo.InvariantCulture);
			}

			tutorialService.AddHighlight(HighlightStyle.ARROW, widgetService.Get(name), aVO);
		}
	}
}
