/*
 * Scores a correct hit: marks the moment correct, adds points scaled by combo, advances the combo
 * and restores health, then dispatches a particle shower.
 */
using UnityEngine;
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class CorrectCommand : EventCommand
	{
		[Inject]
		public IRhythmModel model { get; set; }

		[Inject]
		public IScoreModel score { get; set; }

        public override void Execute()
        {
            MomentVO moment = evt.data as MomentVO;
            // The correct count and the particle shower happen even when no moment is passed.
            score.correct++;
            if(moment != null)
            {
                moment.status = MomentVO.Status.CORRECT;
                // Points blend minPoints and maxPoints by accuracy, then multiply by combo. For
                // example, accuracy 0.5, maxPoints 100, minPoints 20 and combo 2 give round(50 +
                // 10) * 2 = 120.
                score.score += Mathf.RoundToInt(moment.accuracy * score.maxPoints + (1-moment.accuracy) * score.minPoints) * score.combo;
                score.consecutiveCorrect++;
                // Each run of consecutiveUpgrade correct hits in a row raises the combo by one, up
                // to maxCombo, and the streak count starts over.
                if(score.consecutiveCorrect >= score.consecutiveUpgrade)
                {
                    score.consecutiveCorrect = 0;
                    if(score.combo != score.maxCombo) {
                        int newCombo = score.combo;
                        newCombo ++;
                        if(newCombo > score.maxCombo) newCombo = score.maxCombo;
                        score.combo = newCombo;
                    }
                }
                // Health is added only while it is below maxHealth.
                if(score.health < score.maxHealth) {
                    score.health += score.healthPerCorrect;
                }
            }
            else
            {
                Debug.LogError("Must pass a moment to the correct command");
            }
            dispatcher.Dispatch("MODEL_PARTICLE_SHOWER");
        }
    }
}
