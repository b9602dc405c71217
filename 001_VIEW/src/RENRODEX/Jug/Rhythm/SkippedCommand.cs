/*
 * Applies the penalty for a skipped moment: marks it SKIPPED, counts the skip, requests damage,
 * breaks the correct streak, lowers the combo and records the skip in the results.
 */
using strange.extensions.command.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class SkippedCommand : EventCommand
    {
        [Inject]
        public IRhythmModel model { get; set; }

        [Inject]
        public IScoreModel score { get; set; }

        public override void Execute()
        {
            MomentVO moment = evt.data as MomentVO;
            if (moment != null)
            {
                moment.status = MomentVO.Status.SKIPPED;
            }
            score.skips++;
            dispatcher.Dispatch("COMMAND_DAMAGE", score.damagePerSkip);
            score.consecutiveCorrect = 0;

            // The combo drops by comboLossPerSkip but not below minCombo. For example, 5 with a
            // loss of 2 gives 3, and 1 with a minimum of 1 stays 1.
            int combo = score.combo;
            combo -= score.comboLossPerSkip;
            if (combo < score.minCombo)
            {
                combo = score.minCombo;
            }
            score.combo = combo;

            // Recorded against the skipped moment, whose id is its subject.
            score.results.Add(model.time, moment.id, moment.subjectId, RhythmVocabGuess.SKIPPED_CORRECT);
        }
    }
}
