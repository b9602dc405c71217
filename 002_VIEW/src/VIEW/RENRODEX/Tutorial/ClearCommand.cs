/*
 * Console command that takes exactly two arguments, the command name and a widget name. It looks
 * the widget up in the widget service and removes every highlight on it.
 */
using System.Collections.Concurrent;

using UnityEngine;
using strange.extensions.command.impl;

using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Tutorial
{
	public class ClearCommand : EventCommand
	{
        [Inject] public ITutorialService tutorialService { get; set;}
		[Inject] public IWidgetService widgetService { get; set;}

		public override void Execute()
		{
			string[] cmd = evt.data as string[];
			if(cmd == null || cmd.Length == 0)
			{
				Debug.LogError("Must provide args to " + GetType().ToString());
				return;
			}

			if(cmd.Length != 2)
			{
				Debug.LogError("Incorrect number of args\n" +
					"Usage: " + cmd[0] + " [widget name]");
				return;
			}

			string name = cmd[1];
			// For an unknown name, Get returns null, and that null is passed on to
			// RemoveHighlight.
			tutorialService.RemoveHighlight(widgetService.Get(name));
		}
	}
}
