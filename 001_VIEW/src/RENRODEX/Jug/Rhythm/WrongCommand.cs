/*
 * Applies the penalty for a wrong press: marks the moment WRONG, adds a strike, requests damage,
 * resets the correct streak and lowers the combo.
 */
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class WrongCommand : EventCommand
    {
        [Inject]
        public IScoreModel score { get; set; }

        public override void Execute()
        {
            MomentVO moment = evt.data as MomentVO;
            if (moment != null)
            {
                moment.status = MomentVO.Status.WRONG;
            }
            score.strikes++;
            dispatcher.Dispatch("COMMAND_DAMAGE", score.damagePerWrong);
            score.consecutiveCorrect = 0;

            // The combo loses comboLossPerWrong, floored at minCombo. For example, 2 with a loss
            // of 3 and a minimum of 1 gives 1.
            int combo = score.combo;
            combo -= score.comboLossPerWrong;
            if (combo < score.minCombo)
            {
                combo = score.minCombo;
            }
            score.combo = combo;
        }
    }
}
