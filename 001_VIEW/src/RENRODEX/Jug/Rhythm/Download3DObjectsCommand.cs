/*
 * Makes sure every 3D prefab pack or image the round's vocabulary needs is downloaded before
 * dispatching MODEL_3D_OBJECTS_READY. Execute keeps the command alive, listens on both services
 * and records each requested URL in a set. Each completion or failure event removes its URL from
 * the set. Once the set is empty and no more requests are being issued, Finish releases the
 * command and unhooks the listeners. If a pack fails, the vocabulary falls back to its image.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class Download3DObjectsCommand : EventCommand
	{
		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }
		[Inject]
		public IRhythmModel model { get; set; }
		[Inject]
		public IObjectivesModel objectivesModel { get; set; }
		[Inject]
		public IVocabPrefabService vocabPrefabService { get; set; }
		[Inject]
		public IImagePrecacheService imagePrecacheService { get; set; }
		
		/// <summary>
		/// Holds the URLs still awaited from either service; the set being empty is the completion
		/// test.
		/// </summary>
		private HashSet<string> remaining;
		/// <summary>
		/// Stays true while Execute issues requests, so a completion that arrives during the loop
		/// can't finish the command before later URLs are added.
		/// </summary>
		private bool loading = true;

		public override void Execute()
		{
			remaining = new HashSet<string>();

			// if straightTextMode is specified, then early exit
			if(model.straightTextMode)
			{
				// Nothing to load: remaining is empty, so Finish reports the objects ready.
				loading = false;
				Finish();
				return;
			}

			// Retain keeps the command alive after Execute returns, until Finish calls Release.
			Retain();
			vocabPrefabService.dispatcher.AddListener(VocabPrefabEvent.DOWNLOAD_SUCCESS, OnDownloadComplete);
			vocabPrefabService.dispatcher.AddListener(VocabPrefabEvent.DOWNLOAD_FAILURE, OnPrefabDownloadFailure);
			imagePrecacheService.dispatcher.AddListener("DOWNLOAD_COMPLETE", OnDownloadComplete);

			foreach(string id in model.ids)
			{
				if(objectivesModel.vocab.ContainsKey(id))
				{
					VocabVO vocab = objectivesModel.vocab[id];
	
					// vocab has prefab
					if(!model.straightImageMode && !string.IsNullOrEmpty(vocab.packURL))
					{
						// Ensure packURL has not been added yet
						if(!remaining.Contains(vocab.packURL))
						{
							remaining.Add(vocab.packURL);
							vocabPrefabService.RequestRelativePath(vocab.packURL, contextView.transform);
						}
					}
					// vocab only has image representation
					else if(!string.IsNullOrEmpty(vocab.imageURL))
					{
						remaining.Add(vocab.imageURL);
						imagePrecacheService.RequestPrecache(vocab.imageURL, vocab.id, OperationImportance.NECESSARY);
					}
				}
			}
			// All requests have now been issued; if every one has already completed, this Finish
			// call ends the command.
			loading = false;
			Finish();
		}

		private void Finish()
		{
			if(remaining.Count == 0 && !loading)
			{
				Release();
				vocabPrefabService.dispatcher.RemoveListener(VocabPrefabEvent.DOWNLOAD_SUCCESS, OnDownloadComplete);
				vocabPrefabService.dispatcher.RemoveListener(VocabPrefabEvent.DOWNLOAD_FAILURE, OnPrefabDownloadFailure);
				imagePrecacheService.dispatcher.RemoveListener("DOWNLOAD_COMPLETE", OnDownloadComplete);
				dispatcher.Dispatch("MODEL_3D_OBJECTS_READY");
			}
		}

		private void OnDownloadComplete(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
		{
			string url = evt.data as string;
			// Ignores events whose data isn't a string or isn't an awaited URL, so events for
			// other requests on these dispatchers pass through.
			if(url != null && remaining.Contains(url))
			{
				OnComplete(url);
			}
		}

		private void OnPrefabDownloadFailure(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
		{
			string url = evt.data as string;
			if(url != null && remaining.Contains(url))
			{
				foreach(string id in model.ids)
				{
					if(objectivesModel.vocab.ContainsKey(id))
					{
						VocabVO vocab = objectivesModel.vocab[id];
						// Each vocabulary that uses the failed pack falls back to its image. The
						// image is added to the set before the pack URL is removed, so the set
						// can't become empty in between.
						if(vocab.packURL == url && !string.IsNullOrEmpty(vocab.imageURL))
						{
							imagePrecacheService.RequestPrecache(vocab.imageURL, vocab.id, OperationImportance.NECESSARY);
							remaining.Add(vocab.imageURL);
						}
					}
				}

				OnComplete(url);
			}
		}

		private void OnComplete(string url)
		{
			remaining.Remove(url);
			Finish();
		}
	}
}
