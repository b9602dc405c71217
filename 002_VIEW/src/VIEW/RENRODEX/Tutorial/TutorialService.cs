/*
 * Keeps one table per highlight style, mapping each widget to its settings object, and dispatches
 * that style's event when a table changes. AddHighlight stores or replaces a widget's entry in one
 * style. Removal clears the widget from every style and signals only the styles it was in. Clear
 * empties all tables, signals every style and resets blockClicks. Mediators read the tables
 * through highlights when these events arrive.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;

using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Tutorial
{
	public class TutorialService : ITutorialService
	{
		[Inject]
		public IEventDispatcher dispatcher { get; set; }

		public Dictionary<HighlightStyle, Dictionary<UIWidget, object>> highlights { get; private set; }

		public TutorialService()
		{
			highlights = new Dictionary<HighlightStyle, Dictionary<UIWidget, object>>();

			// A table exists for each enum value from construction, so mediators can index
			// highlights[style] without checking for the key.
			foreach(HighlightStyle style in Enum.GetValues(typeof(HighlightStyle)))
			{
				highlights.Add(style, new Dictionary<UIWidget, object>());
			}
		}

        public void AddHighlight(HighlightStyle style, UIWidget button, object data = null)
        {
            if (button == null)
            {
                Debug.LogError("Trying to highlight null widget");
                return;
            }

            Add(style, button, data);
            Signal(style);
        }

        /// <summary>
        /// The style is ignored; the widget loses every highlight it has in any style.
        /// </summary>
        public void RemoveHighlight(HighlightStyle style, UIWidget button)
        {
            RemoveHighlight(button);
        }

        public void RemoveHighlight(UIWidget button)
        {
            Remove(button);
        }

        bool _blockClicks;
        public bool blockClicks
		{
			get
			{
				return _blockClicks;
			}
			set
			{
				// Dispatches even when the value is unchanged, so setting the same value again
				// still refreshes listeners.
				_blockClicks = value;

				dispatcher.Dispatch(TutorialServiceEvent.BLOCK_CLICKS_CHANGED);
			}
		}

        public void Clear()
		{
			foreach(KeyValuePair<HighlightStyle, Dictionary<UIWidget, object>> pair in highlights)
			{
				pair.Value.Clear();
			}

			// Every style is signalled, including styles whose tables were already empty.
			foreach(HighlightStyle style in Enum.GetValues(typeof(HighlightStyle)))
			{
				Signal(style);
			}

			blockClicks = false;
		}


		private void Add(HighlightStyle style, UIWidget button, object data)
		{
			if(!highlights.ContainsKey(style))
			{
				highlights.Add(style, new Dictionary<UIWidget, object>());
			}

			Dictionary<UIWidget, object> highlight = highlights[style];

			// A second AddHighlight for the same widget and style replaces its data, so a widget
			// holds at most one entry per style.
			if(highlight.ContainsKey(button))
			{
				highlight[button] = data;
			}
			else
			{
				highlight.Add(button, data);
			}
		}

		private void Remove(UIWidget button)
		{
			foreach(KeyValuePair<HighlightStyle, Dictionary<UIWidget, object>> pair in highlights)
			{
				if(pair.Value.ContainsKey(button))
				{
					// Removing from an inner table is allowed here because only the outer table is
					// being enumerated.
					pair.Value.Remove(button);
                    Signal(pair.Key);
				}
			}
		}

        void Signal(HighlightStyle style)
        {
            // A style without a case here dispatches nothing.
            switch(style)
            {
                case HighlightStyle.ARROW:
                    dispatcher.Dispatch(TutorialServiceEvent.ARROW);
                    break;
                case HighlightStyle.PARTICLES:
                    dispatcher.Dispatch(TutorialServiceEvent.PARTICLES);
                    break;
                case HighlightStyle.MODAL:
                    dispatcher.Dispatch(TutorialServiceEvent.MODAL);
                    break;
                case HighlightStyle.LABEL:
                    dispatcher.Dispatch(TutorialServiceEvent.LABEL);
                    break;
                case HighlightStyle.PRESS:
                    dispatcher.Dispatch(TutorialServiceEvent.PRESS);
                    break;
            }
        }
    }
}
