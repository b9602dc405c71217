/*
 * A popup listing reward texts in a scrolling grid. SetParams adds one row per reward from the
 * prefab. The close button sends the stored reward list as CLOSE_PRESSED so the mediator can run
 * the rewards and close the popup.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
    public class LyksRewardPopupView : BaseMenuView
    {
        #region Params

        private LyksRewardPopupParameters p;

        #endregion Params

        #region PrefabMembers

        public UIButton closeButton;
        public UIScrollView scrollView;
        public UIGrid grid;
        public GameObject rewardPrefab;

        #endregion PrefabMembers

        #region Events

        public static readonly string CLOSE_PRESSED = "CLOSE_PRESSED";

        #endregion Events

        #region Special methods

        public override void init()
        {
            base.init();

            Show();

            // Close is wired after Show; the rewards themselves are not executed in the view.
            EventDelegate.Add(closeButton.onClick, onClose);
        }

        public override void SetParams(object parameters)
        {
            p = parameters as LyksRewardPopupParameters;
            if (p != null)
            {
                if (p.rewards != null
                    && p.rewards.Count > 0)
                {
                    foreach (LyksRewardVO reward in p.rewards)
                    {
                        GameObject rewardGo = NGUITools.AddChild(grid.gameObject, rewardPrefab);
                        if (rewardGo != null)
                        {
                            // The text goes to the row's first UILabel, inactive ones included. A
                            // null reward or empty Text still makes a row, just with an empty
                            // label.
                            UILabel rewardLabel = rewardGo.GetComponentsInChildren<UILabel>(true)[0];
                            string rewardText = string.Empty;
                            if (reward != null
                                && string.IsNullOrEmpty(reward.Text) == false)
                            {
                                rewardText = reward.Text;
                            }

                            if (rewardLabel != null)
                            {
                                rewardLabel.text = rewardText;
                            }
                        }
                    }

                    // Rows are placed at once, and the scroll view is returned to its start
                    // position.
                    grid.repositionNow = true;
                    grid.Reposition();
                    scrollView.ResetPosition();
                }
            }
        }

        private void onClose()
        {
            dispatcher.Dispatch(CLOSE_PRESSED, p.rewards);
        }

        #endregion Special methods
    }
}
