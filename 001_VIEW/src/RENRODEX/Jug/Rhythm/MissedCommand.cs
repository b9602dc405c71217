/*
 * Records a missed note: it counts the miss, requests damagePerMiss through COMMAND_DAMAGE, resets
 * the correct streak and lowers combo by comboLossPerMiss, clamped at minCombo.
 */
using strange.extensions.command.api;
using strange.extensions.command.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class MissedCommand : EventCommand
	{
		public MissedCommand() : base()
		{

		}


		[Inject]
		public IScoreModel score { get; set; }

		public override void Execute()
		{
			score.misses++;

			dispatcher.Dispatch(RhythmEvent.COMMAND_DAMAGE, score.damagePerMiss);

			score.consecutiveCorrect = 0;
			int currentCombo = score.combo;
			// Example: combo 3, loss 2 and min 2 give 1, which is clamped up to 2.
			currentCombo -= score.comboLossPerMiss;
			if(currentCombo < score.minCombo)
			{
				currentCombo = score.minCombo;
			}
			score.combo = currentCombo;
		}
	}
}
