/*
 * Judges a player press, carried as the pressed id, against the moment the sequence returns for
 * the current clock time and hit window. An unattempted VOCAB moment is correct when its id
 * matches the press and wrong otherwise, and a SWITCH moment absorbs the press. No moment, or one
 * already answered, counts as a miss. A tempo hint then follows for the nearest moment with the
 * pressed id.
 */
using System;
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class SubmitResponseCommand : EventCommand
    {
        [Inject]
        public IRhythmModel model { get; set; }

        [Inject]
        public IScoreModel score { get; set; }

        [Inject]
        public ISequenceModel sequence { get; set; }

        [Inject(AnalyticsServiceType.ALL)]
        public IAnalyticsService analytics { get; set; }

        public override void Execute()
        {
            string id = evt.data as string;
            if (string.IsNullOrEmpty(id))
            {
                return;
            }

            // PLAY_START is logged while the score model reports that play has not started.
            if (!score.PlayStarted())
            {
                analytics.LogEvent("RHYTHM", "PLAY_START", model.label);
            }

            MomentVO moment = sequence.Get(model.time, model.hitWindow);

            if (moment != null && !moment.attempted)
            {
                switch (moment.category)
                {
                    case MomentVO.Category.SWITCH:
                    default:
                        // a switch is a filler for a sequence that has more items than available beats
                        // hit is excused because of this
                        break;

                    case MomentVO.Category.VOCAB:
                        if (moment.id == id)
                        {
                            // Accuracy falls linearly from 1 on the beat to 0 at half the hit
                            // window. For example, with 0.35 s, a press 0.0875 s off scores 0.5.
                            moment.accuracy = (float)(1 - Math.Abs(model.time - moment.time)/(model.hitWindow / 2));
                            dispatcher.Dispatch("COMMAND_CORRECT", moment);
                            score.results.Add(model.time, moment.id, model.currentTargetId, RhythmVocabGuess.CORRECT);
                        }
                        else
                        {
                            moment.accuracy = 0;
                            dispatcher.Dispatch("COMMAND_WRONG", moment);
                            score.results.Add(model.time, moment.id, model.currentTargetId, RhythmVocabGuess.HIT_INCORRECT);
                        }
                        break;
                }
                
                // Marking the moment here sends a second press in the same window to the miss
                // branch, SWITCH moments included.
                moment.attempted = true;
            }
            else
            {
                dispatcher.Dispatch("COMMAND_MISS");
                // With no moment to blame, the miss is recorded against the current target as both
                // id and subject.
                score.results.Add(model.time, model.currentTargetId, model.currentTargetId, RhythmVocabGuess.MISSED_CORRECT);
            }

            MomentVO nearestMoment = sequence.GetNearest(model.time, id, model.tempoHintDistance);
            if (nearestMoment != null)
            {

                if (nearestMoment.category == MomentVO.Category.VOCAB)
                {
                    dispatcher.Dispatch("DISPLAY_TEMPO", nearestMoment);
                }
            }
        }
    }
}
