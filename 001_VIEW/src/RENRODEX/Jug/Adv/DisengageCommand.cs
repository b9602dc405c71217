/*
 * Ends engagement with the active goal and hands control back to the player. When a goal is
 * active, it logs the exit, aborts the running script action, marks the cast as no longer engaged,
 * clears the active goal, turns the click blocker off and announces GOAL_DISENGAGED. Whether or
 * not a goal was active, it refocuses the default camera on the player. It also turns back on the
 * quest icon, goal indicators, free navigation and vocab labels that EngageCommand switched off.
 */
using System;
using System.Collections.Generic;
using strange.extensions.command.impl;
using UnityEngine;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Jug.Manager;
using VIEW.RENRODEX.Jug.Quest;
using Random = UnityEngine.Random;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class DisengageCommand : EventCommand
    {

        [Inject]
        public IAdvModel model { get; set; }

        [Inject]
        public IQuestModel questModel { get; set; }

        [Inject]
        public IManagerConfigModel managerConfigModel { get; set;}

        [Inject]
        public IAdvAnalyticsService analytics { get; set; }

        [Inject]
        public IResourceModel resources { get; set; }

        [Inject]
        public IVocabLabelModel vocabLabelModel { get; set; }

        public override void Execute()
        {
            if (model.activeGoal != null)
            {
                SendAnalytics(model.activeGoal);

                // Kept because model.activeGoal is cleared before GOAL_DISENGAGED is sent with
                // this goal.
                var oldGoal = model.activeGoal;
             
                //make sure all that active action is terminated
               
                if (model.activeScriptElement != null)
                {
                    model.activeScriptElement.action.Abort();
                }

                managerConfigModel.enableTutorialButtonViews = false;

                DisengageActors(model.activeGoal);
                model.activeGoal = null;
                dispatcher.Dispatch("FADE_IN_AMBIENT");

                  GameObject clickBlockerGo = GameObject.FindGameObjectWithTag( Tags.ClickBlocker ) ;

                // A missing blocker is only logged, and disengagement goes on.
                if (clickBlockerGo == null)
                {
                    Debug.LogError("Could not find ClickBlocker game object in UI hierarchy");
                }
                else
                {
                    Collider clickBlocker = clickBlockerGo.GetComponentInChildren<Collider>();
                    clickBlocker.enabled = false;
                }

               dispatcher.Dispatch("GOAL_DISENGAGED", oldGoal);

              

                managerConfigModel.enableGenderButton = true;
            }

            model.activeActor = model.getActorByID(model.playerActorId);

            dispatcher.Dispatch("CHANGE_FOCUS", new FocusParams
            {
                actor = model.getActorByID(model.playerActorId),
                camType = CamType.DEFAULT
            });

            questModel.questIconVisible = true;
            model.showGoalIndicators = true;
            model.freeNavEnabled = true;
            vocabLabelModel.ShowButton = true;
            vocabLabelModel.ShowLabels = true;
        }

        private void DisengageActors(GoalVO goal)
        {
            // Each cast actor gets its own ENGAGED_CHANGED event after its flag is cleared.
            foreach (KeyValuePair<ActorVO, string> kvp in goal.cast)
            {
                kvp.Key.engaged = false;
                dispatcher.Dispatch(ActorEvents.ENGAGED_CHANGED, kvp.Key);
            }
        }

        void SendAnalytics(GoalVO goal)
        {
            // POINTS carries the SOFT resource value; the action is COMPLETE_EXIT for a finished
            // goal and EARLY_EXIT otherwise.
            Dictionary<string, string> parms;

            parms = new Dictionary<string, string>()
            {
                {"POINTS", resources.getResourceValue("SOFT").ToString()}
            };

            if (goal.isComplete)
            {
                analytics.LogEvent("GOAL", "COMPLETE_EXIT", goal.id, 0, parms);
            }
            else
            {
                analytics.LogEvent("GOAL", "EARLY_EXIT", goal.id, 0, parms);
            }
        }
    }
}
