/*
 * Keeps a sliding buffer of sequence moments around the current rhythm time, and when Effect is
 * called it spawns the effect prefab at the stream position of each buffered moment that is a
 * correct vocab moment. Play creates the crawler and starts the per-frame buffer updates, so
 * Effect does nothing before Play.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using System.Collections.Generic;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class AllCorrectEffectsView : View
	{

		[Inject]
		public IEventDispatcher dispatcher{ get; set; }

		[Inject]
		public ISequenceModel sequence { get; set; }

		[Inject]
		public IStreamModel streamModel{ get; set; }

		[Inject]
		public IRhythmModel model{ get; set; }

		[Inject]
		public VIEW.RENRODEX.Jug.Common.IObjectivesModel objectivesModel { get; set; }

		bool playing;
		SequenceCrawler crawler;
		List<MomentVO> moments = new List<MomentVO>();

		public GameObject effectPrefab;

		public void init ()
		{
		}

		void Update ()
		{
			if (playing) {
				UpdateStream ();
			}
		}



		public void Play ()
		{
			crawler = sequence.GetIterator ();
			playing = true;
		}

		/// <summary>
		/// The window spans model.time plus or minus half of streamVisibleWindow; at time 10 with a
		/// window of 4, moments before 12 are pulled in and moments before 8 are dropped, and
		/// trimming only ever checks the front entry.
		/// </summary>
		void UpdateStream ()
		{
			float start = (float)(model.time - model.streamVisibleWindow / 2f);
			while (crawler.moment != null && crawler.moment.time < start + model.streamVisibleWindow) {
				moments.Add (crawler.moment);
				crawler.Advance ();

			}
			while (moments.Count > 0 && moments [0].time < start) {
				moments.RemoveAt (0);
			}

		}


		public void Effect ()
		{
			foreach (MomentVO m in moments) {
				if (m.status == MomentVO.Status.CORRECT && m.category == MomentVO.Category.VOCAB) {
					Vector3 position;
					streamModel.GetPosition (m.time, out position);
					CreateEffect (position);
				}
			}

		}

		private void CreateEffect (Vector3 position)
		{
			// Without a prefab assigned, effects are silently skipped; spawned effects are
			// parented under this view.
			if (effectPrefab != null) {
				GameObject obj = Instantiate (effectPrefab);
				obj.transform.parent = transform;
				obj.transform.position = position;
			}
		}





	}
}
