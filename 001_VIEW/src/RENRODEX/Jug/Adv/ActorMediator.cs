/*
 * Connects one actor's view to the adventure model and to app-wide events. Registration waits
 * until the view signals its first frame; then listeners for look-at, gender and movement are
 * attached, and the actor's current model record is applied. Model changes arrive as ActorVO
 * payloads, are filtered by matching the view's actorID, and are turned into view calls. The
 * view's own navigation events are re-dispatched on the shared dispatcher as NAVIGATION_COMPLETE
 * and ACTOR_ENTERED_GOAL. The viewInitialized flag records which set of listeners is live, so
 * removal detaches the right one.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.ACC;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core;
using VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Controller;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class ActorMediator : EventMediator
    {
        [Inject]
        public ActorView view { get; set; }

        [Inject]
        public IAdvModel model { get; set; }

        [Inject]
        public IAudioDownloadService audioService { get; set; }

        [Inject]
        public IGameConfigModel gameConfigModel { get; set; }

        /// <summary>
        /// Set once DelayedRegister has run; OnRemove uses it to choose between removing the full
        /// listener set and removing only the DELAYED_INIT listener.
        /// </summary>
        bool viewInitialized;

        public override void OnRegister()
        {
            // Delayed Registration so that the view has run its first Update before the mediator Register is called.
            view.dispatcher.AddListener(ActorView.DELAYED_INIT, DelayedRegister);
            // init fetches the view's movement components. DELAYED_INIT is only dispatched later,
            // from the view's first Update, so adding the listener first cannot miss it.
            view.init();
        }

        void DelayedRegister()
        {
            viewInitialized = true;

            // The view dispatches DELAYED_INIT only once, guarded by its own flag, so the listener
            // is dropped right away.
            view.dispatcher.RemoveListener(ActorView.DELAYED_INIT, DelayedRegister);
            view.dispatcher.AddListener(ActorView.NAVIGATION_COMPLETE, OnNavComplete);
            view.dispatcher.AddListener(ActorView.NAVIGATION_WITHIN_GOAL_DISTANCE, OnWithinGoalRange);

            dispatcher.AddListener("LOOK_AT", onLookAt);
            // Gender changes can come from three sources: the untyped MODEL_GENDER_CHANGED event,
            // the global prefs.gender value, and ActorEvents.GENDER_CHANGED carrying an ActorVO.
            dispatcher.AddListener("MODEL_GENDER_CHANGED", onGenderChanged);
            Globals.Instance.AddListener("prefs.gender", new Globals.BlindOnChange(onGenderChanged), true);

            dispatcher.AddListener(ActorEvents.GENDER_CHANGED, OnNewGenderChanged);
            // All four movement-related events go to one handler, which re-applies the whole
            // movement state rather than only the flag that changed.
            dispatcher.AddListener(ActorEvents.FOLLOW_CHANGED, OnMoveParamsChanged);
            dispatcher.AddListener(ActorEvents.NAV_CHANGED, OnMoveParamsChanged);
            dispatcher.AddListener(ActorEvents.MOVE_CHANGED, OnMoveParamsChanged);
            dispatcher.AddListener(ActorEvents.ENGAGED_CHANGED, OnMoveParamsChanged);

            // Read initial actor values. Set male/female and any move values.
            ActorVO actor = model.getActorByID(view.actorID);
            // An actor ID with no model record leaves the view's gender and movement as they were.
            if (actor != null)
            {
                ChangeGender(actor);
                UpdateMovement(actor);
            }
        }

        public override void OnRemove()
        {
            // Only remove listeners if view was initialized previously.
            // Otherwise, the listeners might not have been added.
            if (viewInitialized)
            {
                view.dispatcher.RemoveListener(ActorView.NAVIGATION_COMPLETE, OnNavComplete);
                view.dispatcher.RemoveListener(ActorView.NAVIGATION_WITHIN_GOAL_DISTANCE, OnWithinGoalRange);

                dispatcher.RemoveListener("LOOK_AT", onLookAt);
                dispatcher.RemoveListener("MODEL_GENDER_CHANGED", onGenderChanged);
                Globals.Instance.RemoveListener("prefs.gender", new Globals.BlindOnChange(onGenderChanged));

                dispatcher.RemoveListener(ActorEvents.GENDER_CHANGED, OnNewGenderChanged);
                dispatcher.RemoveListener(ActorEvents.FOLLOW_CHANGED, OnMoveParamsChanged);
                dispatcher.RemoveListener(ActorEvents.NAV_CHANGED, OnMoveParamsChanged);
                dispatcher.RemoveListener(ActorEvents.MOVE_CHANGED, OnMoveParamsChanged);
                dispatcher.RemoveListener(ActorEvents.ENGAGED_CHANGED, OnMoveParamsChanged);
            }
            else
            {
                view.dispatcher.RemoveListener(ActorView.DELAYED_INIT, DelayedRegister);
            }
        }

        void onLookAt(IEvent evt)
        {
            FollowParams followParams = evt.data as FollowParams;
            // LOOK_AT reaches every actor mediator; each one compares the payload's actor id with
            // its own view and ignores the others.
            if (followParams == null || followParams.actor == null)
            {
                Debug.LogError("ActorMediator: Error: Look at data missing");
                return;
            }

            if (view.actorID == followParams.actor.id)
            {
                view.LookAt(followParams.actorFollowTarget);
            }
        }

        void OnNavComplete(IEvent evt)
        {
            // Re-dispatches on the shared dispatcher so listeners outside this view hear it;
            // evt.data is the actorID that the view sent.
            this.dispatcher.Dispatch("NAVIGATION_COMPLETE", evt.data);
        }

        void OnWithinGoalRange(IEvent evt)
        {
            // The view fires this once per pose-based NavigateTo, when nav's remaining distance
            // first drops under goal_engage_distance.
            this.dispatcher.Dispatch("ACTOR_ENTERED_GOAL", evt.data);
        }

        void onGenderChanged()
        {
            // These untyped events carry no actor, so the actor is looked up by the view's own ID.
            ActorVO actor = model.getActorByID(view.actorID);
            ChangeGender(actor);
        }

        void OnNewGenderChanged(IEvent evt)
        {
            ActorVO actor = evt.data as ActorVO;
            if (view.actorID == actor.id)
            {
                ChangeGender(actor);
            }
        }

        /// <summary>
        /// Picks maleObject or femaleObject from the global isMale setting. On a switch,
        /// controller, pose and navigation state are copied from the current object before the new
        /// one is activated and stored as actor.gameObject. Each mediator then shows its view only
        /// if the view's GameObject is the actor's current one, so when both gender objects carry
        /// an ActorView, one is shown and the other hidden.
        /// </summary>
        void ChangeGender(ActorVO actor)
        {
            GameObject genderObject;
            if (gameConfigModel.isMale)
                genderObject = actor.maleObject;
            else
                genderObject = actor.femaleObject;

            // When the chosen object is already current, no transfer happens and only the
            // visibility step below runs.
            if (genderObject != actor.gameObject)
            {
                ActorView.TransferStateToNewGender(actor.gameObject, genderObject);

                genderObject.SetActive(true);

                actor.gameObject = genderObject;
            }

            if (view.gameObject != actor.gameObject)
            {
                view.gameObject.SetActive(false);
            }
            else
            {
                view.gameObject.SetActive(true);
            }
        }

        void OnMoveParamsChanged(IEvent evt)
        {
            ActorVO actor = evt.data as ActorVO;
            if (view.actorID == actor.id)
            {
                UpdateMovement(actor);
            }
        }

        void NoInteraction(ActorVO actor)
        {
            // Falls back to the idle state only when none of moveTo, navigate, engaged or follow
            // is set.
            if (actor.moveTo || actor.navigate || actor.engaged || actor.follow)
                return;

            view.NoInteraction();
        }

        void Follow(ActorVO actor)
        {
            // Follow applies only when moveTo, navigate and engaged are all false; with follow off
            // or no leader, following is stopped.
            if (actor.moveTo || actor.navigate || actor.engaged)
                return;

            if (actor.follow && actor.leader != null)
                view.startFollowing(actor.leader);
            else
                view.stopFollowing();
        }

        void Engage(ActorVO actor)
        {
            // Clearing engaged does nothing here; if no other flag is set, the later NoInteraction
            // call handles the idle case.
            if (actor.moveTo || actor.navigate)
                return;

            if (actor.engaged)
            {
                view.GoalEngaged();
            }
        }

        void Navigate(ActorVO actor)
        {
            if (actor.moveTo)
                return;

            if (actor.navigate == false)
            {
                view.StopNavigation();
            }
            else
            {
                // The target is an ActorPosition art marker named by actor.currentPosition; the
                // facing is the marker's forward, with up opposite to gravity.
                ArtCodeContract actorPosition = ArtCodeContractLibrary.Instance.FindOne(ArtLabels.ActorPosition, actor.currentPosition);
                if (actorPosition != null)
                {
                    view.NavigateTo(actorPosition.transform.position, Quaternion.LookRotation(actorPosition.transform.forward, -Physics.gravity));
                }
                else
                {
                    Debug.LogError("Could not find position: " + actor.currentPosition);
                }
            }
        }

        /// <summary>
        /// Called on every UpdateMovement whatever moveTo says. The single-argument NavigateTo puts
        /// the view in MOVE mode toward moveTarget, and the later steps may replace that mode.
        /// </summary>
        void Move(ActorVO actor)
        {
            view.NavigateTo(actor.moveTarget);
        }

        /// <summary>
        /// Steps run in order of rising guards: Move, then Navigate (skipped if moveTo), Engage
        /// (skipped if moveTo or navigate), Follow (skipped if any of those or engaged), and
        /// finally NoInteraction, only if no flag is set. For example, an actor with navigate and
        /// follow both true ends in NAVIGATE mode and its follow flag is ignored.
        /// </summary>
        void UpdateMovement(ActorVO actor)
        {
            view.SetRunDistance(actor.runDistance);
            view.SetMaxSpeed(actor.maxSpeed);

            Move(actor);
            Navigate(actor);
            Engage(actor);
            Follow(actor);

            NoInteraction(actor);

        }

    }
}
