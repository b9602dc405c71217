/*
 * Connects the word list view to the app's events and supplies its chime sound. ADD_WORD_TO_LIST
 * and PLAY_WORD_METER_LIST feed and start the view. The view's per-word and finished events are
 * re-dispatched as INCREMENT_WORD_METER and CHECK_WORD_METER, which WordCounterMediator handles.
 * When a chime URL is configured, registration also requests that audio and waits for the matching
 * DOWNLOAD_COMPLETE.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class WordMeterWordListMediator : EventMediator
	{
		[Inject]
		public WordMeterWordListView view{ get; set;}
		[Inject]
		public IAudioDownloadService audioService { get; set;}

		public override void OnRegister()
		{
			dispatcher.AddListener("ADD_WORD_TO_LIST", OnAddWord);
			dispatcher.AddListener("PLAY_WORD_METER_LIST", OnPlayWordList);
			view.dispatcher.AddListener(WordMeterWordListView.WORD_SCORED, WordScored);
			view.dispatcher.AddListener(WordMeterWordListView.WORDS_FINISHED, WordsFinished);
			// Added before the request, so the completion is caught even if it is dispatched
			// during the request call.
			audioService.dispatcher.AddListener("DOWNLOAD_COMPLETE", SetChime);
			if(!string.IsNullOrEmpty(Globals.Instance.Get<string>("sheet.config.word_meter_chime_url.value")))
			{
				audioService.RequestRelativePath(Globals.Instance.Get<string>("sheet.config.word_meter_chime_url.value"), null, OperationImportance.NOT_NECESSARY);
			}
			view.init();
		}
		
		public override void OnRemove()
		{
			dispatcher.RemoveListener("ADD_WORD_TO_LIST", OnAddWord);
			dispatcher.RemoveListener("PLAY_WORD_METER_LIST", OnPlayWordList);
			view.dispatcher.RemoveListener(WordMeterWordListView.WORD_SCORED, WordScored);
			view.dispatcher.RemoveListener(WordMeterWordListView.WORDS_FINISHED, WordsFinished);
			view.DestroyChime();
		}

		private void SetChime(IEvent evt)
		{
			var data = evt.data as DownloadVO;
			// DOWNLOAD_COMPLETE can come from any download, so only the one whose url equals the
			// configured chime URL is handled; the listener is then removed whether or not that
			// download succeeded.
			if(data != null && data.url == Globals.Instance.Get<string>("sheet.config.word_meter_chime_url.value"))
			{
				audioService.dispatcher.RemoveListener("DOWNLOAD_COMPLETE", SetChime);
				if(data.www == null)
				{
					UnityEngine.Debug.LogError("Could not download chime");
					return;
				}
				// Decoded as a non-3D, non-streamed clip; a null result means the data was not
				// usable audio.
				var clip = data.www.GetAudioClip(false, false);
				if(clip == null)
				{
					UnityEngine.Debug.LogError("Chime URL does not point to valid audio file");
					return;
				}
				view.SetChime(clip);
			}
		}

		private void OnAddWord(IEvent evt)
		{
			string word = evt.data as string;
			view.AddWordToList(word);
		}

		private void OnPlayWordList(IEvent evt)
		{
			view.PublishList();
		}

		private void WordScored()
		{
			dispatcher.Dispatch("INCREMENT_WORD_METER");
		}

		private void WordsFinished()
		{
			dispatcher.Dispatch("CHECK_WORD_METER");
		}
	}
}
