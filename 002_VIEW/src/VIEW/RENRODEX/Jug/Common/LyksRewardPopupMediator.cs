/*
 * Closes the reward popup by running its rewards. When the view reports the close button along
 * with its reward list, each reward is executed in turn and any failure is logged. The view is
 * then closed whatever happened.
 */
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
    public class LyksRewardPopupMediator : EventMediator
    {
        [Inject]
        public LyksRewardPopupView view { get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(LyksRewardPopupView.CLOSE_PRESSED, onClose);

            view.init();
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(LyksRewardPopupView.CLOSE_PRESSED, onClose);
        }

        private void onClose(IEvent evt)
        {
            List<LyksRewardVO> rewards = evt.data as List<LyksRewardVO>;
            // A null or empty list only logs a warning; the popup still closes below.
            if (rewards == null
                || rewards.Count == 0)
            {
                Debug.LogWarning("LyksRewardPopupMediator::onClose() - rewards is null or empty");
            }
            else
            {
                foreach (LyksRewardVO reward in rewards)
                {
                    if (reward == null)
                    {
                        Debug.LogWarning("LyksRewardPopupMediator::onClose() - got null reward object");
                        // A null entry or a failed Execute is logged and skipped, so later rewards
                        // still run.
                        continue;
                    }

                    bool result = reward.Execute();
                    if (result == false)
                    {
                        // A missing ID or expression appears as an empty string in the warning.
                        string idStr = string.Empty;
                        string exprStr = string.Empty;
                        if (string.IsNullOrEmpty(reward.ID) == false) idStr = reward.ID;
                        if (string.IsNullOrEmpty(reward.Expression) == false) exprStr = reward.Expression;
                        Debug.LogWarning("LyksRewardPopup: onClose: tried to execute reward expression with ID " + idStr + " (expr " + exprStr + ") and it failed");
                    }
                }
            }

            view.CloseMe();
        }
    }

    /// <summary>
    /// Parameter object passed to the popup view via its SetParams() method
    /// </summary>
    public class LyksRewardPopupParameters
    {
        /// <summary>
        /// The view shows this list as labels and sends the same list back on close for execution.
        /// </summary>
        public List<LyksRewardVO> rewards;
    }
}
