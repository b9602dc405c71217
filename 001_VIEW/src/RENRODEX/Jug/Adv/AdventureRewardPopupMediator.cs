/*
 * Runs an adventure reward popup. On register, it gives the view the replay energy cost, the
 * activity id and the player's XP count, and listens for the replay and return buttons. Replay
 * spends energy and exits with true; if the energy cannot be spent, it exits with false and opens
 * the energy purchase. Return logs an analytics event and exits with false.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class AdventureRewardPopupMediator : EventMediator
    {
        [Inject]
        public AdventureRewardPopupView view { get; set; }

        [Inject]
        public IAdvModel model { get; set; }

        [Inject]
        public IAdvAnalyticsService analytics { get; set; }

        [Inject]
        public IConfigDataService configDataService { get; set; }

        [Inject]
        public IResourceModel resourceModel { get; set; }

        [Inject]
        public IConsoleService consoleService { get; set; }

        public override void OnRegister()
        {
            // The cost is assigned before view.init runs; activityID and xpCount are assigned only
            // after it.
            view.cost = GetCost();

            view.dispatcher.AddListener(AdventureRewardPopupView.REPLAY_PRESSED, OnReplayPressed);
            view.dispatcher.AddListener(AdventureRewardPopupView.RETURN_PRESSED, OnReturnPressed);

            view.init();
            view.activityID = model.id;
            view.xpCount = model.resourceModel.getResourceValue(ResourceVO.ResourceType.XP.ToString());
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(AdventureRewardPopupView.RETURN_PRESSED, OnReturnPressed);
        }

        /// <summary>
        /// The cost is read from config again at press time, so the charge follows the current
        /// adv_energy_replay value.
        /// </summary>
        void OnReplayPressed()
        {
            // Try to use the amount
            if (resourceModel.Energy.use(GetCost()))
            {
                view.Close();
                AdvFiniteController.main.state.CompleteExit(true);
            }
            else
            {
                view.Close();
                AdvFiniteController.main.state.CompleteExit(false);
                ShellExecuter.Instance.Execute("BuyEnergy", null);
            }
        }

        void OnReturnPressed()
        {
            analytics.LogEvent("MAP", "CLICK_OUT", null, 0L, null);
            AdvFiniteController.main.state.CompleteExit(false);
            view.Close();
        }

        public int GetCost()
        {
            // int.Parse throws if the config value is null or not an integer.
            return int.Parse(configDataService.Get("adv_energy_replay"));
        }

    }
}
