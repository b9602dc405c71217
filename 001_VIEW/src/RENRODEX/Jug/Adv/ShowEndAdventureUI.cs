/*
 * Reads the finished run from the injected model, copies it into one
 * AdventureRewardPopupParameters object and hands that to the popup factory. Activity fields and
 * score fields are filled only when their source exists, and the parameter fields not set here
 * keep the values the object starts with.
 */
using strange.extensions.command.impl;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// MODEL_ALL_GOALS_COMPLETED (also adv_fail and the advrewardpopup console command): opens the
    /// reward popup with the run's results. An adventure whose goals are not all complete (a fail)
    /// shows as failed. Its buttons lead to AdvFiniteController's CompleteExit.
    /// </summary>
    public class ShowEndAdventureUI : EventCommand
    {
        public const string POPUP = "AdventureRewardPopup";

        [Inject]
        public IAdvModel model { get; set; }

        [Inject]
        public IPopupFactoryService popupFactoryService { get; set; }

        public override void Execute()
        {
            AdventureRewardPopupParameters p = new AdventureRewardPopupParameters();
            p.failed = !model.complete;
            // A null completedGoals list counts as zero conversations.
            p.conversationsNum = model.completedGoals != null ? model.completedGoals.Count : 0;

            if (model.activity != null)
            {
                p.newWordsNum = model.activity.unique_word_count;
                p.iconURL = model.activity.iconURL;
            }

            ActivityState state = model.activityState;
            // Without an activity state, none of the show flags, stars or timing are set.
            if (state != null)
            {
                p.showAccuracy = state.IsAccActive();
                p.showSpeed = state.IsSpeedActive();
                p.showMods = state.IsModActive();
                p.showTrophy = state.IsModActive();
                p.accuracyPercentage = state.GetAccuracyPerc();
                p.speedElapsedTime = state.GetTimeFormat(state.GetRecordedTime());
                // Each star count is clamped to 0..3: an achievement of 5 shows 3 stars, and -1
                // shows 0.
                p.accuracyStarsCount = System.Math.Min(System.Math.Max(state.GetAchievementAcc(), 0), 3);
                p.speedStarsCount = System.Math.Min(System.Math.Max(state.GetAchievementSpeed(), 0), 3);
                p.trophyLevel = System.Math.Min(System.Math.Max(state.GetAchievementTotal(), 0), 3);
            }

            Debug.Log("Adventure " + model.id + (p.failed ? " failed" : " complete") + ": " + p.conversationsNum + " conversations");
            // The popup is registered under its name first, and the next call then creates it by
            // that same name.
            popupFactoryService.RegisterResource(POPUP);
            popupFactoryService.createAndAddPopup(POPUP, p, true);
        }
    }
}
