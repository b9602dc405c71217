/*
 * An intro panel that init hides and ShowIntro reveals. Its OK button dispatches FINISHED before
 * calling Close, so listeners react while the panel is still open.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class IntroRhythmView : BaseMenuView
	{
		public static string FINISHED = "FINISHED";

		public UIButton okButton;

		public override void init ()
		{
			base.init ();
			EventDelegate.Add(okButton.onClick, OKPressed);
			SetVisible(false);
		}

		float startTime;
		public void ShowIntro()
		{
			
			SetVisible(true);
		}

		void OKPressed()
		{
			dispatcher.Dispatch(FINISHED);
			Close ();
		}
	}
}
