/*
 * Scans the sequence in step with the model's time and dispatches CHANGE_TARGET with the moment id
 * for each switch moment it passes. Play restarts the scan from the first moment and logs an error
 * if the sequence is empty or does not open with a switch, but playing still begins.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.api;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class TargetIDView : View {
		
		public static readonly string CHANGE_TARGET = "CHANGE_TARGET";

		[Inject]
		public IEventDispatcher dispatcher{ get; set; }
		
		[Inject]
		public ISequenceModel sequence { get; set; }

		[Inject] 
		public IRhythmModel model { get; set; }
		
		[Inject] 
		public IObjectivesModel objectivesModel { get; set; }

		private bool playing = false;
		
		private SequenceCrawler crawler = null;
		
		public void init () {
		}
		
		private void Update () {
			if ( playing ) {
				UpdateStream();
			}
		}
		
		public void Play () {
			crawler = sequence.GetIterator();
			playing = true;
			if ( crawler.moment == null ) {
				Debug.LogError("Playing with no sequence!!!");
			}
			else if ( crawler.moment.category != MomentVO.Category.SWITCH ) {
				Debug.LogError("Must start a sequence with a switch!!!");
			}
		}
		
		/// <summary>
		/// Switches are announced up to half a hit window ahead: at time 5 with a hit window of
		/// 0.4, stop is 5.2. If sequence.Get finds a moment for the current time, stop becomes that
		/// moment's time instead.
		/// </summary>
		private void UpdateStream () {
			
			double stop = model.time + model.hitWindow/2;
				
			MomentVO moment = sequence.Get(model.time, model.hitWindow);
			if ( moment != null ) {
				stop = moment.time;
			}
				
			// Several switches can be dispatched in one frame, in sequence order, when the game
			// has jumped ahead.
			while ( crawler.moment != null && crawler.moment.time <= stop ) {
				if ( crawler.moment.category == MomentVO.Category.SWITCH ) {
					dispatcher.Dispatch(CHANGE_TARGET, crawler.moment.id);
				}
				crawler.Advance();
			}
		}
	}
}
