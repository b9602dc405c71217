/*
 * Relays target switches found while the sequence plays. When the model reports that play has
 * started, the view starts scanning; each target it finds is forwarded to the context as a
 * change-target command carrying the view's event data.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.api;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class TargetIDMediator : EventMediator {

		[Inject]
		public TargetIDView view{ get; set; }

		[Inject] 
		public IRhythmModel model { get; set; }

		public override void OnRegister()
		{
			view.init();
			model.dispatcher.AddListener("PLAYING_CHANGED", OnPlayingChanged);
			view.dispatcher.AddListener(TargetIDView.CHANGE_TARGET, OnChange);
		}

		public override void OnRemove()
		{
			model.dispatcher.RemoveListener("PLAYING_CHANGED", OnPlayingChanged);
			view.dispatcher.RemoveListener(TargetIDView.CHANGE_TARGET, OnChange);
		}
		
		private void OnPlayingChanged()
		{
			// Only the change to playing starts the view; a change to stopped triggers nothing
			// here.
			if ( model.playing ) view.Play();
		}
		
		private void OnChange(IEvent evt)
		{
			dispatcher.Dispatch("COMMAND_CHANGE_TARGET", evt.data);
		}
	}
}
