/*
 * Handles a widget passed in the event data by removing its highlights from the tutorial service.
 * When the data is not a UIWidget, it logs an error and stops.
 */
using System.Collections.Concurrent;

using UnityEngine;
using strange.extensions.command.impl;

using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Tutorial
{
	public class ButtonPressCommand : EventCommand
	{
        [Inject] public ITutorialService tutorialService { get; set;}
        [Inject] public IWidgetService widgetService { get; set;}

		public override void Execute()
		{
			UIWidget w = evt.data as UIWidget;
			if(w == null)
			{
				Debug.LogError("Must pass a widget to ButtonPressCommand");
				return;
			}

            // The service ignores the style argument, so this clears every highlight on the
            // widget.
            tutorialService.RemoveHighlight(HighlightStyle.PRESS, w);
		}
	}
}
