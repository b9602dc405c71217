/*
 * Shows a whole-second countdown while model.resumeTime is positive and hides the label otherwise.
 * Each time the shown number changes, it restarts every child tweener. init gathers those
 * tweeners, so a restart has nothing to play until init has run.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
public class CountDownView : View
	{
		[Inject]
		public IEventDispatcher dispatcher { get; set; }

		[Inject]
		public IRhythmModel model {get; set; }

		public static readonly string FINISHED = "FINISHED";
		public UILabel label;

		private UITweener[] tweens;
		private int last;

		public void init ()
		{
			if (label == null) {
				Debug.LogError ("Must provide a label refernce to " + GetType ());
				return;
			}

			tweens = GetComponentsInChildren<UITweener>();
		}

		void Update ()
		{
			if (model.resumeTime > 0) {
				if (!label.enabled) {
					label.enabled = true;
				}
				// Rounds up, so 2.3 shows 3 and 0.4 shows 1. The label never reads 0, because it
				// is hidden once resumeTime is no longer positive.
				int current = Mathf.CeilToInt((float)model.resumeTime);
				// last starts at 0, which no shown value can equal. The first visible number
				// therefore always restarts the tweens.
				if (current != last){
					ResetTweens();
				}
				// update text
				label.text = "" + current;
				last = current;
			} else {
				if (label.enabled) {
					label.enabled = false;
				}
			}
		}

		void ResetTweens()
		{
			if (tweens == null)
			{
				return;
			}

			foreach (UITweener twen in tweens)
			{
				// Rewinding and re-enabling replays each tween from its start for every new
				// number.
				twen.ResetToBeginning();
				twen.enabled = true;
			}
		}
	}
}
