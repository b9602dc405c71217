/*
 * Tallies, per run, how often each vocabulary moment was attempted, logs an accuracy line per run,
 * and stores the star count on the mini-game data model. Each SWITCH moment starts a run keyed by
 * its id. Vocab moments before the first switch are skipped, and runs with the same id merge.
 */
using System.Collections.Generic;
using System.Text;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using VIEW.RENRODEX.Jug.Common;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class RhythmStatsCommand : EventCommand
	{
		/// <summary>
		/// Holds the count of vocab moments seen and of those marked attempted.
		/// </summary>
		private class Stats 
		{
			public int total;
			public int hit;
		}

		public RhythmStatsCommand () : base()
		{
		}

		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		[Inject]
		public IRhythmModel model { get; set; }

		[Inject]
		public ISequenceModel sequence { get; set; }

		[Inject]
		public IMiniGameDataModel miniGameDataModel { get; set; }

		[Inject]
		public IScoreModel score { get; set; }

		public override void Execute ()
		{
			SequenceCrawler crawl = sequence.GetIterator();

			Dictionary<string, Dictionary<string, Stats >> runs = new Dictionary<string, Dictionary<string, Stats>>();

			string currentRun = null;
			Dictionary<string, Stats> currentDictionary = null;

			while (crawl.moment != null) 
			{

				if (crawl.moment.category == MomentVO.Category.SWITCH) 
				{	
					currentRun = crawl.moment.id;
					if (!runs.ContainsKey (currentRun)) 
					{
						runs.Add (currentRun, new Dictionary<string, Stats> ());
					}
					currentDictionary = runs [currentRun];
				}
				else if(crawl.moment.category == MomentVO.Category.VOCAB && currentDictionary != null ) 
				{
					string s = crawl.moment.id;
					if(!currentDictionary.ContainsKey(s)) currentDictionary.Add(s, new Stats());

					Stats stats = currentDictionary[s];

					stats.total++;
					if(crawl.moment.attempted) 
					{
						stats.hit++;
					}


				}
				crawl.Advance ();
			}


			StringBuilder sb = new StringBuilder();

			sb.Append( "Final Stats:\n" );

			foreach (KeyValuePair<string, Dictionary<string, Stats>> run in runs) 
			{


				// Only the vocab entry whose id equals the run id is reported. Accuracy is hit
				// over total, and total is at least 1 for any stored entry: an entry seen 4 times
				// with 3 attempts prints 0.75.
				if (!run.Value.ContainsKey (run.Key)) 
				{
					sb.Append (run.Key + " had no correct respones\n");
				}
				else 
				{
					Stats s = run.Value[run.Key];
					float accuracy = (float)s.hit / (float)s.total;
					sb.Append (run.Key + ": " + accuracy + "\n");
				}
			}

			// Same star count as RhythmEndCommand: thresholds are counted from the first until the
			// first one the score does not reach.
			int starCount;
			for(starCount = 0; starCount < score.stars.Length; starCount++)
			{
				if(score.score < score.stars[starCount])
				{
					break;
				}
			}
			miniGameDataModel.stars = starCount;
			Debug.Log (sb.ToString ());
		}


	}
}
