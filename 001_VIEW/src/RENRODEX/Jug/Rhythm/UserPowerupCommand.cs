/*
 * Uses a powerup when at least one is held. It dispatches the event that starts its effect, takes
 * one from stock, then presses for the player if the moment in the hit window is a correct target.
 */
using strange.extensions.command.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class UserPowerupCommand : EventCommand
    {
        [Inject]
        public IRhythmModel model { get; set; }

        [Inject]
        public IPowerupModel powerupModel { get; set; }
        [Inject]
        public ISequenceModel sequence { get; set; }

        public override void Execute()
        {
            Powerup powerup = (Powerup) evt.data;

            int count = powerupModel.Count(powerup);

            if (count > 0)
            {
                RunPowerup(powerup);
                powerupModel.Use(powerup);

                SubmitIfCorrect();
            }
        }

        /// <summary>
        /// Only ALL_CORRECT and IMMORTALITY dispatch an event, but any other value is still
        /// consumed by Use.
        /// </summary>
        private void RunPowerup(Powerup p)
        {
            switch (p)
            {
                case Powerup.ALL_CORRECT:
                    dispatcher.Dispatch("POWERUP_ALL_CORRECT");
                    break;
                case Powerup.IMMORTALITY:
                    dispatcher.Dispatch("POWERUP_IMMORTAL");
                    break;
            }
        }

        private void SubmitIfCorrect()
        {
            // this assumes a timeframe inside the hit window covers all we should receive
            MomentVO moment = sequence.Get(model.time, model.hitWindow);

            // This runs after every powerup, not only ALL_CORRECT. A moment whose id equals its
            // subject is the right answer, so VIEW_BUTTON_PRESSED with that id stands in for the
            // press.
            if (moment != null && !moment.attempted && moment.id == moment.subjectId)
            {
                dispatcher.Dispatch("VIEW_BUTTON_PRESSED", moment.id);
            }
        }
    }
}
