/*
 * Wraps a skip button that dispatches SKIP on the injected dispatcher. SetVisible toggles only the
 * child objects, so this object stays active.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class DevToolsView : View
	{
		[Inject]
		public IEventDispatcher dispatcher { get; set; }

		public static string SKIP = "SKIP";

		public UIButton skip;

		public void init()
		{
			EventDelegate.Add(skip.onClick, SkipPressed);
		}

		public void SetVisible(bool visible)
		{
			NGUITools.SetActiveChildren(gameObject, visible);
		}

		void SkipPressed()
		{
			dispatcher.Dispatch(SKIP);
		}
	}
}
