/*
 * Exercises the event timer. The command retains itself, adds two repeating callbacks and two
 * one-shot delays, and runs FiveSecondInterval manually from the 7-second callback. The 30-second
 * callback removes both repeating timers and releases the command. Only the command name is
 * accepted as an argument.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Loader {
    public class TestEventTimerCommand : strange.extensions.command.impl.EventCommand
    {
        [Inject]
        public IEventTimerService eventTimerService { get; set; }

        public override void Execute() {

            string[] args = evt.data as string[];

            if (args == null || args.Length == 0)
            {
                Debug.LogError("Must provide args to " + GetType());
                return;
            }

            if (args.Length != 1)
            {
                Debug.LogError("Incorrect number of args\nUsage: " + args[0]);
                return;
            }

            // Retain keeps the command alive for the callbacks. ThirtySecondDelay holds the
            // matching Release.
            Retain();
            eventTimerService.Add(ThreeSecondIntervalDelayed, 3, 2);
            eventTimerService.Add(FiveSecondInterval, 5, 0);
            eventTimerService.RunOnce(SevenSecondDelay, 7);
            eventTimerService.RunOnce(ThirtySecondDelay, 30);
        }

        private void ThreeSecondIntervalDelayed() {
            Debug.Log("3 Seconds");
        }

        private void FiveSecondInterval() {
            Debug.Log("5 Seconds");
        }

        private void SevenSecondDelay() {
            Debug.Log("7 Seconds");
            Debug.Log("Running 5 second manually");
            // RunManually fires the 5-second callback outside its schedule, which shows up as an
            // extra "5 Seconds" log.
            eventTimerService.RunManually(FiveSecondInterval);
        }

        private void ThirtySecondDelay() {
            Debug.Log("30 Seconds");
            Debug.Log("Removing 3 and 5 second timers");
            // Both repeating timers are removed before Release, so neither fires into a released
            // command.
            eventTimerService.Remove(ThreeSecondIntervalDelayed);
            eventTimerService.Remove(FiveSecondInterval);

            Release();
        }
    }
}
