/*
 * Feeds the health view with the fraction of health left and with the bar's visibility. Both are
 * applied once on registration and again on their events.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class HealthMediator : EventMediator
	{
		[Inject]
		public HealthView view { get; set; }

		[Inject]
		public IScoreModel score { get; set; }

		[Inject]
		public IRhythmModel model { get; set; }

		public override void OnRegister()
		{
			view.init();
			
			score.dispatcher.AddListener(ScoreEvent.HEALTH_CHANGED, OnHealthChanged);
			model.dispatcher.AddListener(RhythmGameEvents.SHOW_HEALTH_BAR_CHANGED, OnShow);
			
			OnHealthChanged();
			OnShow();
		}
		
		public override void OnRemove()
		{
			score.dispatcher.RemoveListener(ScoreEvent.HEALTH_CHANGED, OnHealthChanged);
			model.dispatcher.RemoveListener(RhythmGameEvents.SHOW_HEALTH_BAR_CHANGED, OnShow);
		}
		
		void OnHealthChanged()
		{
			// For example, health 30 and maxHealth 120 give 0.25. A maxHealth of 0 gives Infinity
			// or NaN, since float division does not throw.
			float perc = (float)score.health/(float)score.maxHealth;
			view.SetHealth(perc);
		}
		
		void OnShow()
		{
			view.SetVisible(model.showHealthBar);
		}
	}
}
