/*
 * Walks the song's sequence alongside the clock and reports vocabulary moments that passed without
 * an attempt. Play takes a fresh iterator from the sequence model, and on each later frame
 * UpdateStream advances it past every moment older than the tolerance, dispatching SKIPPED_WORD
 * for the moments that qualify.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class SkipView : View
    {
        public static readonly string SKIPPED_WORD = "SKIPPED_WORD";

        private bool playing = false;
        private SequenceCrawler crawler;

        [Inject] public strange.extensions.dispatcher.eventdispatcher.api.IEventDispatcher dispatcher { get; set; }
        [Inject] public ISequenceModel sequence { get; set; }
        [Inject] public IRhythmModel model { get; set; }
        [Inject] public IObjectivesModel objectivesModel { get; set; }
        
        public void init()
        {
        }

        private void Update()
        {
            if(playing)
            {
                UpdateStream();
            }
        }

        public void Play()
        {
            crawler = sequence.GetIterator();
            playing = true;

            // A sequence is expected to open with a SWITCH moment; any other start, or an empty
            // sequence, only logs an error and playback continues.
            if(crawler.moment != null)
            {
                if(crawler.moment.category != MomentVO.Category.SWITCH)
                {
                    Debug.LogError("Must start a sequence with a switch!!!");    
                }
            }
            else
            {
                Debug.LogError("Playing with no sequence!!!");
            }
        }

        private void UpdateStream()
        {
            // The cutoff trails the clock by half the hit window, so time 10.0 with hitWindow 0.4
            // gives 9.8. If sequence.Get returns a moment later than that, the cutoff moves up to
            // its time, so every moment before it is passed.
            double toleranceTime = model.time - model.hitWindow / 2;
            MomentVO targetMoment = sequence.Get(model.time, model.hitWindow);

            if(targetMoment != null && targetMoment.time > toleranceTime)
            {
                toleranceTime = targetMoment.time;
            }

            while(crawler.moment != null && crawler.moment.time < toleranceTime)
            {
                // Only queue up non-pre-attempted words
                if(crawler.moment.category == MomentVO.Category.VOCAB &&
                   crawler.moment.id == crawler.moment.subjectId &&
                   !crawler.moment.attempted)
                {
                    // Besides the attempt check, only VOCAB moments whose id equals their
                    // subjectId are reported.
                    dispatcher.Dispatch(SKIPPED_WORD, crawler.moment);
                }

                // Advance
                crawler.Advance();
            }
        }
    }
}
