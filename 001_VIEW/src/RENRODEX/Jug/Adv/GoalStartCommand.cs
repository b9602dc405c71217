/*
 * Starts a goal by its id after checking that the id and the goal are valid, and logs a play-start
 * event once per session. A goal with no location becomes active at once. For a goal with a
 * location, the player's entry in the goal's cast gives a location label, and an ActorPosition art
 * contract must exist for that label. The goal is then parked in model.nextGoal and a NAVIGATE
 * event sends the player there, so engagement waits until GoalEnteredCommand sees the player
 * arrive.
 */
using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Quest;
using VIEW.RENRODEX.ACC;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class GoalStartCommand : strange.extensions.command.impl.EventCommand
    {
        [Inject]
        public IAdvModel model { get; set; }

        [Inject]
        public IQuestModel questModel { get; set; }

        [Inject]
        public IAdvAnalyticsService analytics { get; set; }

        public override void Execute()
        {
            string goalID = evt.data as string;

            if (string.IsNullOrEmpty(goalID))
            {
                Debug.LogError("Please pass a goal id string to GoalStartCommand");
                return;
            }
            GoalVO goal = model.getGoalByID(goalID);
            if(goal == null)
            {
                Debug.LogError("PCould not find goal with id: " + goalID);
                return;
            }
            // Analytics are logged before any location check, so a goal that fails further down
            // still marks the session as started.
            LogAnalytics();

            // With no location there is nothing to walk to, so the quest icon is hidden and the
            // goal becomes active immediately, without any navigation.
            if (string.IsNullOrEmpty(goal.location))
            {
                questModel.questIconVisible = false;
                model.activeGoal = goal;

            }
            else
            {
                ActorVO actor = model.getActorByID(model.playerActorId);
                if (!goal.cast.ContainsKey(actor))
                {
                    Debug.LogError("Could not find " + model.playerActorId + " in cast for " + goal.location);
                    return;
                }
                // The cast maps each actor to the label of the spot where that actor stands for
                // this goal; this label becomes the navigation destination.
                string locationLabel = goal.cast[actor];

                // This lookup uses the same cast entry and serves only as an existence check; the
                // contract found is not read further.
                ArtCodeContract label = ArtCodeContractLibrary.Instance.FindOne(ArtLabels.ActorPosition, goal.cast[model.getActorByID(model.playerActorId)]);
                if (label == null)
                {
                    Debug.LogError("Could not find ArtCodeContract goal player position for " + goal.location);
                    return;
                }
                model.nextGoal = null;
                model.nextGoal = goal;
                NavigateParams navParams = new NavigateParams();
                navParams.actorID = model.playerActorId;
                navParams.destinationLocationLabel = locationLabel;
                dispatcher.Dispatch(AdvEvents.NAVIGATE, navParams);
            }
        }

        /// <summary>
        /// Sends PLAY_START only while the session flag is unset. The flag is set afterwards in
        /// every case, so later goals in the same session log nothing.
        /// </summary>
        private void LogAnalytics()
        {
            if (!model.sessionFirstGoalEngaged)
            {
                analytics.LogEvent("ADVENTURE", "PLAY_START", model.id);
            }
            model.sessionFirstGoalEngaged = true;
        }
    }
}
