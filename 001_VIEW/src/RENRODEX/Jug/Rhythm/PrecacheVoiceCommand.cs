/*
 * Downloads one voice clip per vocabulary id, stores each in the vocab audio model, and then
 * dispatches MODEL_VOICES_PRECACHED, one of the events the start barrier waits for. Execute sends
 * every request and records it in reqs. OnDownloadComplete removes entries as responses arrive,
 * and once reqs is empty Finish fires the completion event, detaches the listener and releases the
 * retained command. A failed or invalid clip still counts as answered, so the round can start
 * without it.
 */
using System;
using System.Collections.Generic;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.api;
using strange.extensions.mediation.api;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class PrecacheVoiceCommand : EventCommand
	{
		/// <summary>
		/// Maps each requested path to its vocabulary id; an empty map means no request is still
		/// outstanding.
		/// </summary>
		private Dictionary<string, string> reqs = new Dictionary<string, string>();

		public PrecacheVoiceCommand() : base()
		{
		}

		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		[Inject]
		public IRhythmModel model { get; set; }

		[Inject]
		public IAudioDownloadService service { get; set; }

		[Inject]
		public IObjectivesModel objectivesModel { get; set; }

		[Inject]
		public IVocabAudioModel vocabAudioModel { get; set; }

		[Inject]
		public IConfigDataService configDataService { get; set; }

        public override void Execute()
        {
            var basePath = configDataService.Get("vocab_audio_path");
            if (String.IsNullOrEmpty(basePath))
            {
                Debug.LogError("Could not find the base path for vocab audio.");
                // The round goes on without voice clips.
                dispatcher.Dispatch(RhythmEvent.MODEL_VOICES_PRECACHED);
                return;
            }

            // The listener is attached and the command retained before any request goes out, so
            // the command outlives Execute and stays subscribed for the replies.
            service.dispatcher.AddListener("DOWNLOAD_COMPLETE", OnDownloadComplete);
            Retain();

			foreach (string id in model.ids)
			{
                string path = basePath + '/' + id;
                service.RequestRelativePath(path, null, OperationImportance.NECESSARY);
                // Paths are dictionary keys, so a repeated id makes Add throw.
                reqs.Add(path, id);
            }

			//In case there is no audio, just go back right now
			Finish();
		}

		private void Finish()
		{
			if(reqs.Count == 0)
			{
                dispatcher.Dispatch(RhythmEvent.MODEL_VOICES_PRECACHED);
				service.dispatcher.RemoveListener("DOWNLOAD_COMPLETE", OnDownloadComplete);
                Release();
			}
		}

        private void OnDownloadComplete(IEvent evt)
        {
            var vo = evt.data as DownloadVO;
            // Replies for other paths share the service dispatcher and are ignored here.
            if (vo != null && reqs.ContainsKey(vo.url))
            {
                var voiceId = reqs[vo.url];
                reqs.Remove(vo.url);

                if (vo.www == null)
                {
                    Debug.LogError("Could not download voice clip");
                    this.Finish();
                    return;
                }

                var clip = vo.www.GetAudioClip(false, false);
                if (clip == null)
                {
                    Debug.LogError("Voice clip URL does not point to valid audio file");
                    this.Finish();
                    return;
                }

                vocabAudioModel.Add(voiceId, clip);
                this.Finish();
            }
        }
    }
}
