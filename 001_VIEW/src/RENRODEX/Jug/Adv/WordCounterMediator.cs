/*
 * Routes word-meter events to WordCounterView. INCREMENT_WORD_METER advances the tally by one, and
 * CHECK_WORD_METER passes the stored progress.words.dict so the view can correct its count to that
 * dictionary's size.
 */
using UnityEngine;
using VIEW.RENRODEX.Common.Model;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class WordCounterMediator : EventMediator
	{
		private bool voiceOn = true;

		[Inject]
		public WordCounterView view{ get; set; }

		public override void OnRegister()
		{
			dispatcher.AddListener("INCREMENT_WORD_METER", OnIncrementScore);
			dispatcher.AddListener("CHECK_WORD_METER", OnFixScore);
			view.init();
		}

		public override void OnRemove()
		{
			dispatcher.RemoveListener("INCREMENT_WORD_METER", OnIncrementScore);
			dispatcher.RemoveListener("CHECK_WORD_METER", OnFixScore);
		}

		private void OnIncrementScore(IEvent evt)
		{
			view.IncrementTally();
		}

		private void OnFixScore(IEvent evt)
		{
			view.SetTallyToNumber(Globals.Instance.Get<System.Collections.Generic.Dictionary<string, int>>("progress.words.dict"));
		}
	}
}
