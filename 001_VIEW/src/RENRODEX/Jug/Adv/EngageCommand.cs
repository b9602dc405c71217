/*
 * Brings the cast of a goal to its marked positions and then makes it the active goal. Execute
 * reads each actor's target from ArtCodeContractLibrary, marks the actors engaged, sends NAVIGATE
 * for each, retains the command and listens for NAVIGATION_COMPLETE while Watchdog polls once per
 * timer tick. Engagement proceeds when every actor has reported arrival. If an actor is beyond the
 * teleport distance or time runs out, COMMAND_TELEPORT moves everyone instead, and engagement
 * follows TELEPORT_FADE_IN_COMPLETE. ProceedToEngage releases the command, removing the listener
 * and any pending tick.
 */
using System.Collections.Generic;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;
using VIEW.RENRODEX.ACC;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Jug.Manager;
using VIEW.RENRODEX.Jug.Quest;

namespace VIEW.RENRODEX.Jug.Adv
{

    public class EngageCommand : EventCommand
    {
        [Inject]
        public IAdvModel model { get; set; }

        [Inject]
        public IQuestModel questModel { get; set; }

        [Inject]
        public IManagerConfigModel managerConfigModel { get; set; }

        [Inject]
        public IEventTimerService eventTimerService { get; set; }

        [Inject]
        public IAdvAnalyticsService analytics { get; set; }

        [Inject]
        public IVocabLabelModel vocabLabelModel { get; set; }

        [Inject]
        public IGameConfigModel gameConfigModel { get; set; }




        /// <summary>
        /// The goal taken from the event; it is set before any helper runs, since they all read it.
        /// </summary>
        private GoalVO goal;
        /// <summary>
        /// Ticks left before teleporting, starting at goal_engage_time_limit.
        /// </summary>
        private float timeRemaining;
        /// <summary>
        /// Set by ProceedToEngage so a tick that still arrives does nothing.
        /// </summary>
        bool completed = false;
        /// <summary>
        /// True while a WatchDogEvent is scheduled, so Release knows to remove it.
        /// </summary>
        bool outstandingEvent = false;

        /// <summary>
        /// Where one cast actor must end up: the position label, world position and facing, with
        /// the actor's id and GameObject.
        /// </summary>
        private class EngageActorParams
        {
            public string actor;
            public GameObject obj;
            public Vector3 position;
            public Quaternion direction;
            public string positionName;
        }

        private List<EngageActorParams> actorParams = new List<EngageActorParams>();

        /// <summary>
        /// Ids of actors that have not reported NAVIGATION_COMPLETE; an empty set means all are in
        /// place.
        /// </summary>
        private HashSet<string> actorsRemainingOutOfPosition = new HashSet<string>();

        public override void Execute()
        {
            goal = evt.data as GoalVO;

            if (goal == null)
            {
                Debug.LogError("Pass a goal to the engage command please");
                return;
            }

            // Tutorial buttons are enabled during the goal only when
            // questModel.showGoalStatusAsGreyUntilAGoalisComplete is set.
            managerConfigModel.enableTutorialButtonViews = questModel.showGoalStatusAsGreyUntilAGoalisComplete;

            model.nextGoal = null;
            timeRemaining = model.configValues.goal_engage_time_limit;

            // Targets must exist before engaging and navigating, and Retain keeps the command
            // alive across the wait. DisableUserControls runs last, after Watchdog, so it applies
            // even when Watchdog engages at once.
            GetActors();
            SetEngaged();
            IssueNavigate();
            Retain();
            dispatcher.AddListener("NAVIGATION_COMPLETE", OnNavigationComplete);
            Watchdog();
            DisableUserControls();
        }

        private void DisableUserControls()
        {
            questModel.questIconVisible = false;
            questModel.questStatusVisible = false;
            model.showGoalIndicators = false;
            managerConfigModel.enableGenderButton = false;
            model.freeNavEnabled = false;
            vocabLabelModel.ShowButton = false;
            vocabLabelModel.ShowLabels = false;
        }

        /// <summary>
        /// Checks run in order: any actor too far teleports, then an expired limit teleports, then
        /// full arrival engages; otherwise one tick is used and another is scheduled. With a limit
        /// of 3 the checks see 3, 2, 1 and 0, so the third scheduled tick teleports. Teleporting
        /// schedules no further tick.
        /// </summary>
        private void Watchdog()
        {
            if (completed)
            {
                return;
            }

            if (ActorsTooFarOut())
            {
                Teleport();
            }
            else if (timeRemaining <= 0)
            {
                Teleport();
            }
            else if (ActorsInPosition())
            {
                ProceedToEngage();
            }
            else
            {
                float t = 1f;
                timeRemaining = timeRemaining - t;
                eventTimerService.RunOnce(WatchDogEvent, t);
                outstandingEvent = true;
            }

        }

        void WatchDogEvent()
        {
            outstandingEvent = false;
            Watchdog();
        }

        private void Teleport()
        {
            // The listener is added before the dispatch so a completion raised during it is not
            // missed.
            dispatcher.AddListener("TELEPORT_FADE_IN_COMPLETE", OnTeleportComplete);
            List<TeleportParams> tps = new List<TeleportParams>();
            foreach (EngageActorParams p in actorParams)
            {

                tps.Add(new TeleportParams()
                {
                    gameObject = p.obj,
                    position = p.position,
                    direction = p.direction
                });

                ActorVO avo = model.getActorByID(p.actor);

                //things will get more complicated if we have script elements waiting for
                //all actors to navigate to a spot (we'd have to issue navigation commands)
                avo.moveTo = false;
                avo.navigate = false;
            }
            dispatcher.Dispatch("COMMAND_TELEPORT", tps);
        }

        void OnTeleportComplete()
        {
            dispatcher.RemoveListener("TELEPORT_FADE_IN_COMPLETE", OnTeleportComplete);
            ProceedToEngage();
        }

        /// <summary>
        /// Also called directly by ProceedToEngage. base.Release ends the Retain from Execute, and
        /// a scheduled tick is removed so Watchdog is not called on a released command.
        /// </summary>
        public override void Release()
        {
            dispatcher.RemoveListener("NAVIGATION_COMPLETE", OnNavigationComplete);
            base.Release();
            if (outstandingEvent)
            {
                eventTimerService.Remove(WatchDogEvent);
            }
            outstandingEvent = false;
        }

        /// <summary>
        /// Reached from Watchdog, OnNavigationComplete or OnTeleportComplete; it sets the goal
        /// active and logs PLAY_START with a screen view for the goal.
        /// </summary>
        private void ProceedToEngage()
        {
            completed = true;
            dispatcher.Dispatch("FADE_OUT_AMBIENT");
            //reset since we're actually about to engage in a goal
            AdvVoiceRecorder.Instance.Reset();
            model.activeGoal = goal;

            Release();
            SendAnalytics();
        }

        /// <summary>
        /// Each cast entry maps an actor to a position label. The matching ActorPosition contract
        /// gives the target position and a facing along its forward, with up opposite to gravity.
        /// </summary>
        private void GetActors()
        {
            foreach (KeyValuePair<ActorVO, string> p in goal.cast)
            {
                EngageActorParams aep = new EngageActorParams()
                {
                    actor = p.Key.id,
                    obj = p.Key.gameObject,
                };

                ArtCodeContract ac = ArtCodeContractLibrary.Instance.FindOne(ArtLabels.ActorPosition, p.Value);
                aep.position = ac.transform.position;
                aep.direction = Quaternion.LookRotation(ac.transform.forward, -Physics.gravity);
                aep.positionName = p.Value;
                actorParams.Add(aep);
            }

            // Every actor starts out of position; the HashSet keeps each id once.
            foreach (EngageActorParams p in actorParams)
            {
                actorsRemainingOutOfPosition.Add(p.actor);
            }
        }

        private void SetEngaged()
        {
            foreach (EngageActorParams aep in actorParams)
            {
                ActorVO avo = model.getActorByID(aep.actor);
                avo.engaged = true;
                dispatcher.Dispatch(ActorEvents.ENGAGED_CHANGED, avo);
            }
        }

        private void IssueNavigate()
        {
            foreach (EngageActorParams aep in actorParams)
            {
                NavigateParams np = new NavigateParams()
                {
                    actorID = aep.actor,
                    position = aep.position,
                    direction = aep.direction,
                    destinationLocationLabel= aep.positionName 
                };

                dispatcher.Dispatch("NAVIGATE", np);
            }
        }

        private void OnNavigationComplete(IEvent evt)
        {
            // Ids not in the set are ignored, and engagement waits until the set is empty.
            string actor = evt.data as string;
            if (actorsRemainingOutOfPosition.Contains(actor))
            {
                actorsRemainingOutOfPosition.Remove(actor);
            }

            if (ActorsInPosition())
            {
                ProceedToEngage();
            }
        }

        private bool ActorsInPosition()
        {
            return actorsRemainingOutOfPosition.Count == 0;
        }

        /// <summary>
        /// An actor without a GameObject throws with the activity, mod, goal and gender for
        /// diagnosis. Distance is measured straight from the current to the target position: with
        /// goal_engage_actor_teleport_distance 10, one actor 12 away is enough to teleport all.
        /// </summary>
        private bool ActorsTooFarOut()
        {
            foreach (EngageActorParams aep in actorParams)
            {
                if( aep.obj == null )
                {
                    throw new System.Exception("Engage Command: Actor " + aep.actor + " state is corrupt or not set up correctly.) activity: "+ model.id + " mod: " + model.activityState.GetActiveMod() + " goal: " + goal.id + " gender: "+ (gameConfigModel.isMale? "male" : "female"));
                }
                float distance = Vector3.Distance(aep.obj.transform.position, aep.position);
                if (distance > model.configValues.goal_engage_actor_teleport_distance)
                {
                    return true;
                }
            }

            return false;
        }

        void SendAnalytics()
        {
            analytics.LogEvent("GOAL", "PLAY_START", goal.id, 0, null);
            analytics.LogScreen( goal.id, null );
        }
    }
}
