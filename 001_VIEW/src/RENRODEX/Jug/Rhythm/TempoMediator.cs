/*
 * Forwards DISPLAY_TEMPO events to TempoView, passing the time of the moment carried as event
 * data.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using VIEW.RENRODEX.Jug.Rhythm;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class TempoMediator : EventMediator
	{
		
		[Inject]
		public TempoView view{ get; set; }
		
		[Inject]
		public IRhythmModel model{ get; set; }
		
		public override void OnRegister()
		{
			view.init();
			
			dispatcher.AddListener("DISPLAY_TEMPO", OnDisplayTempo);
		}
		
		public override void OnRemove()
		{
			dispatcher.RemoveListener("DISPLAY_TEMPO", OnDisplayTempo);
		}
		
		private void OnDisplayTempo(IEvent evt)
		{
			MomentVO moment = evt.data as MomentVO;
			// Events whose data is not a MomentVO are ignored.
			if ( moment == null ) return;
			
			view.DisplayTempo(moment.time);
		}
	}
}
