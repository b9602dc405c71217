/*
 * Links the score model's change events to StrikeView: a strike flashes the strike colour, and
 * both misses and skips flash the miss colour. The listeners are added on register and removed on
 * removal.
 */
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Jug.Rhythm;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class StrikeMediator : EventMediator
	{
		[Inject]
		public StrikeView view{ get; set; }
		
		[Inject]
		public IScoreModel score{ get; set; }
		
		/// <summary>
		/// The view is initialised before any score listener can fire.
		/// </summary>
		public override void OnRegister()
		{
			view.init();
			score.dispatcher.AddListener("STRIKES_CHANGED", OnStrike);
			score.dispatcher.AddListener("MISSES_CHANGED", OnMiss);
			score.dispatcher.AddListener("SKIPS_CHANGED", OnSkip);
		}
		
		public override void OnRemove()
		{
			score.dispatcher.RemoveListener("STRIKES_CHANGED", OnStrike);
			score.dispatcher.RemoveListener("MISSES_CHANGED", OnMiss);
			score.dispatcher.RemoveListener("SKIPS_CHANGED", OnSkip);
		}
		
		private void OnStrike()
		{
			view.Strike();
		}
		
		private void OnMiss()
		{
			view.Miss();
		}
		
		/// <summary>
		/// Skips reuse the miss flash, so the player cannot tell them apart on screen.
		/// </summary>
		private void OnSkip()
		{
			view.Miss();
		}
	}
}
