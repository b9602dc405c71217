/*
 * Keeps the background effect groups in step with the current combo. On registration it
 * initializes the view and subscribes to combo changes on the score model's dispatcher and to
 * "MODEL_EFFECTS_CHANGED" on the context dispatcher. Both events call OnComboChange. It then
 * applies the current combo at once, so the view is correct before any event fires. OnRemove drops
 * both listeners.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class BackgroundEffectsMediator : EventMediator
	{
		[Inject]
		public BackgroundEffectsView view { get; set; }

		[Inject]
		public IScoreModel score { get; set; }

		public override void OnRegister()
		{
			view.init();

			score.dispatcher.AddListener(ScoreEvent.COMBOS_CHANGED, OnComboChange);

			dispatcher.AddListener("MODEL_EFFECTS_CHANGED", OnComboChange);


			OnComboChange();
		}

		public override void OnRemove()
		{
			score.dispatcher.RemoveListener(ScoreEvent.COMBOS_CHANGED, OnComboChange);

			dispatcher.RemoveListener("MODEL_EFFECTS_CHANGED", OnComboChange);
		}

		void OnComboChange()
		{
			view.SetEffects(score.combo);
		}
	}
}
