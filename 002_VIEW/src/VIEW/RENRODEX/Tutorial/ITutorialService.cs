using strange.extensions.dispatcher.eventdispatcher.api;
using System.Collections.Generic;

namespace VIEW.RENRODEX.Tutorial
{
	public enum HighlightStyle
	{
		ARROW,
		PARTICLES,
		MODAL,
		LABEL,
		PRESS,
		// Marks a NEW/UPDATED quest icon until it is pressed; no effect view draws it.
		QUEST_INDICATOR
	}

	public interface ITutorialService
	{
		IEventDispatcher dispatcher { get; }
		/// <summary>
		/// data defaults to null.
		/// </summary>
		void AddHighlight(HighlightStyle style, UIWidget button, object data = null);
		void RemoveHighlight(HighlightStyle style, UIWidget button);
		void RemoveHighlight(UIWidget button);
		bool blockClicks { get; set; }
		void Clear();
		/// <summary>
		/// Highlights are grouped by style, then by widget, each with its optional data.
		/// </summary>
		Dictionary<HighlightStyle, Dictionary<UIWidget, object>> highlights { get; }
	}
}
