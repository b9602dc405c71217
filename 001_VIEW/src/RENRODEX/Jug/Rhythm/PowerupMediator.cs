/*
 * Mediates one powerup button. Presses on the view are forwarded to the context dispatcher as
 * COMMAND_POWERUP carrying the powerup, and powerup-model events refresh the view's count and
 * visibility. The view is initialized and its visibility set from the model before any event
 * arrives, and all three listeners are removed in OnRemove.
 */
using System;
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
    public class PowerupMediator : EventMediator
    {
        [Inject] public PowerupView view { get; set; }
        [Inject] public IScoreModel score { get; set; }
        [Inject] public IPowerupModel powerupModel { get; set; }

        public override void OnRegister()
        {
            view.init();

            view.dispatcher.AddListener(PowerupView.ACTIVATE, OnActivatePowerup);
            powerupModel.dispatcher.AddListener("POWERUP_COUNT_CHANGED", OnPowerupCountChanged);
            powerupModel.dispatcher.AddListener("POWERUP_ENABLED_CHANGED", OnChangeEnabled);

            // Applies the current enabled state at registration, since no change event has fired
            // for this mediator yet.
            OnChangeEnabled();
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(PowerupView.ACTIVATE, OnActivatePowerup);
            powerupModel.dispatcher.RemoveListener("POWERUP_COUNT_CHANGED", OnPowerupCountChanged);
            powerupModel.dispatcher.RemoveListener("POWERUP_ENABLED_CHANGED", OnChangeEnabled);
        }

        private void OnActivatePowerup(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
        {
            dispatcher.Dispatch("COMMAND_POWERUP", evt.data);
        }

        private void OnPowerupCountChanged(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
        {
            // Every count change reaches every powerup mediator, and the cast expects evt.data to
            // be a Powerup; the view ignores powerups other than its own.
            Powerup incoming = (Powerup)evt.data;
            view.SetCount(incoming, powerupModel.Count(incoming));
        }

        private void OnChangeEnabled()
        {
            view.SetVisible(powerupModel.enablePowerups);
        }
    }
}
