/*
 * Shows the combo as a label such as "3X" and toggles it using model.showMultplier. Both the text
 * and visibility are refreshed once at registration and again on their events.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class MultiplierMediator : EventMediator
	{
		[Inject]
		public MultiplierView view { get; set; }

		[Inject]
		public IScoreModel score { get; set; }

		[Inject]
		public IRhythmModel model { get; set; }

		public override void OnRegister()
		{
			view.init();

			score.dispatcher.AddListener(ScoreEvent.COMBOS_CHANGED, OnComboChanged);
			model.dispatcher.AddListener(RhythmGameEvents.SHOW_MULTIPLIER_CHANGED, OnShow);
			
			OnComboChanged();
			OnShow();
		}

		public override void OnRemove()
		{
			score.dispatcher.RemoveListener(ScoreEvent.COMBOS_CHANGED, OnComboChanged);
			model.dispatcher.RemoveListener(RhythmGameEvents.SHOW_MULTIPLIER_CHANGED, OnShow);
		}

		void OnComboChanged()
		{
			// A zero combo gives an empty label rather than "0X".
			if (score.combo == 0)
			{
				view.SetText(string.Empty);
			}
			else
			{
				view.SetText(score.combo + "X");
			}
		}
		
		void OnShow()
		{
			view.SetVisible(model.showMultplier);
		}
	}
}
