/*
 * Drives one actor's movement by choosing which movement component the ActorControllerCrossbar
 * lets control the body, according to a current command mode. Public calls from the mediator set
 * the mode and the controller, and Update advances the mode each frame. Navigation hands over from
 * the path navigator to a final-position mover and then to a resting controller. Follow mode looks
 * for goal spots near the player to redirect the target. Completion is reported through the
 * injected dispatcher. The first Update fires DELAYED_INIT so the mediator can attach, and the
 * first FixedUpdate parks the actor. A static helper copies controller and movement state when one
 * actor body replaces another.
 */
using UnityEngine;
using strange.extensions.injector;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using System.Collections.Generic;
using VIEW.RENRODEX.ACC;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core;
using VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Controller;
using UnityEngine.Assertions;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class ActorView : View
    {
        /// <summary>
        /// Event names sent on the injected dispatcher. NAVIGATION_COMPLETE and
        /// NAVIGATION_WITHIN_GOAL_DISTANCE carry actorID as data; NAVIGATE_PROGRESS_EVENT carries a
        /// NavigateParams.
        /// </summary>
        internal const string DELAYED_INIT             = "DELAYED_INIT";
        internal const string NAVIGATE_PROGRESS_EVENT  = "NAVIGATE_PROGRESS_EVENT";
        internal const string NAVIGATION_COMPLETE      = "NAVIGATION_COMPLETE";
        internal const string NAVIGATION_WITHIN_GOAL_DISTANCE    = "NAVIGATION_WITHIN_GOAL_DISTANCE";

        /// <summary>
        /// Current command mode. Update reads it each frame to decide what to check; NONE means
        /// nothing is tracked.
        /// </summary>
        MoveCMD moveCMD = MoveCMD.NONE;

        public bool isCompanion;
        public string actorID;
        public Transform companionPosition;

        /// <summary>
        /// FOLLOW_OVERRIDE is follow mode temporarily redirected to a goal spot near the player.
        /// ENGAGED is set by GoalEngaged, but Update has no branch for it.
        /// </summary>
        enum MoveCMD {
            NONE,
            NAVIGATE,
            FOLLOW,
            MOVE,
            ENGAGED,
            FOLLOW_OVERRIDE,
        }
#pragma warning disable 649
        [Inject]        public IEventDispatcher    dispatcher { get; set; }

        [Inject]        public IAdvModel       model { get; set; }

        NavHybrid                   nav;
        NavMoveToFinalPosition      engage;
        NavFollow                   follow;
        EngagedInPlace              engagedInPlace;
        MovementDisabled            movementDisabled;

        /// <summary>
        /// Set to nav while a path is in progress and cleared on every controller switch, so Update
        /// watches nav's completion only until the hand-off.
        /// </summary>
        INav                        currentNavAi;

        /// <summary>
        /// initStandStill makes the first FixedUpdate park the actor. sentGoalEarlyEngage limits
        /// the within-goal-distance event to once per navigation.
        /// </summary>
        bool initStandStill = true;
        bool genderIntitialized;
        bool sentGoalEarlyEngage;

        ActorControllerCrossbar crossbar;

        /// <summary>
        /// Called from the mediator's OnRegister, and must run before Update reads crossbar or nav.
        /// Every component is taken from this same GameObject; nav.speedLimit stays at 1 until
        /// SetMaxSpeed changes it.
        /// </summary>
        public void init ()
        {
            crossbar = GetComponent<ActorControllerCrossbar>();
            nav = GetComponent<NavHybrid>();
            nav.speedLimit = 1f;
            engage = GetComponent<NavMoveToFinalPosition>();
            engagedInPlace = GetComponent<EngagedInPlace>();
            movementDisabled = GetComponent<MovementDisabled>();
            follow = GetComponent<NavFollow>();
            // When touch tag becomes enabled, the player actor stops navigating (see
            // OnTouchTagEnable).
            Globals.Instance.AddListener<bool>("runtime.touchtag.enabled", new Globals.OnChange<bool>(OnTouchTagEnable), true);
        }

        void Update()
        {
            // Follow mode re-scans the goals every frame; finding one switches to FOLLOW_OVERRIDE
            // through OverrideNavTarget.
            if (moveCMD == MoveCMD.FOLLOW)
            {
                FollowGoalPositionOverride();
            }

            // Overridden follow goes from nav to the final-position mover to movement-disabled.
            // Each frame, RestoreFollow returns to plain follow once the player is farther than
            // goal_reposition_follower_distance from the overriding goal spot.
            if (moveCMD == MoveCMD.FOLLOW_OVERRIDE)
            {
                if (currentNavAi != null && currentNavAi.navInfo.complete)
                {
                    SwitchToMoveToFinalPosition();
                }
                else if (crossbar.IsController(engage) && engage.complete)
                {
                    SwitchToMovementDisabled();
                }
                RestoreFollow();
            }

            if (moveCMD == MoveCMD.NAVIGATE)
            {
                // Two-stage hand-off: when nav reports complete, the engage mover takes over the
                // final approach and rotation. Once that completes, the actor rests,
                // NAVIGATION_COMPLETE is sent and the mode resets.
                if (currentNavAi != null && currentNavAi.navInfo.complete)
                {
                    SwitchToMoveToFinalPosition();
                }
                else if (crossbar.IsController(engage) && engage.complete)
                {
                    SwitchToMovementDisabled();
                    dispatcher.Dispatch(NAVIGATION_COMPLETE, actorID);
                    moveCMD = MoveCMD.NONE;
                }

                // Checked every frame in NAVIGATE. For example, with goal_engage_distance 2 the
                // event fires on the first frame nav's distance falls below 2; the flag then
                // blocks repeats until the next NavigateTo.
                if (nav.navInfo.distance < model.configValues.goal_engage_distance && !sentGoalEarlyEngage)
                {
                    dispatcher.Dispatch(NAVIGATION_WITHIN_GOAL_DISTANCE, actorID);
                    sentGoalEarlyEngage = true;
                }
            }

            // MOVE mode has no final-position step; it completes as soon as nav does.
            if (moveCMD == MoveCMD.MOVE && nav.navInfo.complete)
            {
                moveCMD = MoveCMD.NONE;
                dispatcher.Dispatch(NAVIGATION_COMPLETE, actorID);
            }

            // Fires DELAYED_INIT on the first frame only, after that frame's mode checks have run.
            InitGender();
        }

        void FixedUpdate()
        {
            if (initStandStill)
            {
                // Done in the first FixedUpdate, so the crossbar starts with the movement-disabled
                // controller.
                crossbar.SetController(movementDisabled);
                initStandStill = false;
            }
        }

        /// <summary>
        /// Navigation toward a pose: leaves follow, resets the early-engage flag, and starts both
        /// nav and the engage mover on the same target.
        /// </summary>
        public void NavigateTo(Vector3 position, Quaternion direction)
        {
            stopFollowing();
            moveCMD = MoveCMD.NAVIGATE;
            sentGoalEarlyEngage = false;
            navigateToInternal(position, direction);
        }

        /// <summary>
        /// Position-only move: uses nav alone, with no final rotation or engage step, and finishes
        /// in Update's MOVE branch.
        /// </summary>
        public void NavigateTo(Vector3 position)
        {
            stopFollowing();
            moveCMD = MoveCMD.MOVE;
            crossbar.SetController(nav);
            nav.navInfo.NavigateTo(position);
        }

        public void StopNavigation()
        {
            moveCMD = MoveCMD.NONE;
            SwitchToMovementDisabled();
        }

        void navigateToInternal(Vector3 position, Quaternion direction)
        {
            currentNavAi = nav;
            crossbar.SetController(nav);
            nav.navInfo.NavigateTo(position, direction);
            // The engage mover gets the same target now, so it is ready when Update hands over
            // from nav.
            engage.navInfo.NavigateTo(position, direction);
            engage.Engage();
        }

        void SwitchToMoveToFinalPosition()
        {
            currentNavAi = null;
            engage.Engage();
            crossbar.SetController(engage);
            dispatcher.Dispatch(NAVIGATE_PROGRESS_EVENT, new NavigateParams { actorID = actorID, progress = 100f });
        }

        void SwitchToEngagedInPlace()
        {
            currentNavAi = null;
            crossbar.SetController(engagedInPlace);
        }

        /// <summary>
        /// Looks up the adventure's ambient animation table. An actor named as the actor of any
        /// entry gets movementDisabled; any other actor gets engagedInPlace. Keys are built from
        /// model.id: sheet.adventure_activities.&lt;id&gt;.data.AmbientAnimations, plus
        /// .&lt;animationId&gt;.actor@Actors for each entry.
        /// </summary>
        void SwitchToMovementDisabled()
        {
            currentNavAi = null;

            string animationsKey = "sheet.adventure_activities." + model.id + ".data.AmbientAnimations";
            HashSet<string> animationIds = Globals.Instance.Get<HashSet<string>>(animationsKey);
            bool hasAmbientAnimation = false;
            foreach (string animationId in animationIds)
            {
                string animatedActor = Globals.Instance.Get<string>(animationsKey + "." + animationId + ".actor@Actors");
                if (actorID == animatedActor)
                {
                    hasAmbientAnimation = true;
                    break;
                }
            }

            if (hasAmbientAnimation)
                crossbar.SetController(movementDisabled);
            else
                crossbar.SetController(engagedInPlace);
        }

        public void startFollowing(ActorVO followTarget = null)
        {
            // Does nothing if this GameObject has no NavFollow component.
            if (follow != null)
            {
                follow.Follow(followTarget);
                moveCMD = MoveCMD.FOLLOW;
                currentNavAi = null;
                crossbar.SetController(follow);
            }
        }

        public void RestoreFollow()
        {
            // Measures the player's distance to navOverrideGoalPosition, the player-side spot of
            // the goal chosen by FollowGoalPositionOverride.
            float followerDistance = model.configValues.goal_reposition_follower_distance;
            Vector3 playerPosition = model.getActorByID(model.playerActorId).gameObject.transform.position;
            float distance = Vector3.Distance(playerPosition, navOverrideGoalPosition);
            if (distance > followerDistance)
            {
                moveCMD = MoveCMD.FOLLOW;
                crossbar.SetController(follow);
            }
        }

        public void OverrideNavTarget(Vector3 position, Quaternion direction)
        {
            // Unlike NavigateTo, this does not stop following or reset sentGoalEarlyEngage; the
            // FOLLOW_OVERRIDE mode set afterwards decides which branch Update takes.
            navigateToInternal(position, direction);
            moveCMD = MoveCMD.FOLLOW_OVERRIDE;
        }

        public void stopFollowing()
        {
            // Only FOLLOW mode is cleared and other modes are kept; the controller is swapped only
            // if follow currently holds it.
            if (moveCMD == MoveCMD.FOLLOW)
                moveCMD = MoveCMD.NONE;

            if (crossbar.IsController(follow))
                crossbar.SetController(engagedInPlace);
        }

        public void LookAt(ActorVO lookAtTarget = null)
        {
            GameObject target = lookAtTarget.gameObject;
            engagedInPlace.LookAt(target.transform.position);
        }

        public void GoalEngaged()
        {
            // The actor stays in place under the engagedInPlace controller; Update has no branch
            // for ENGAGED.
            moveCMD = MoveCMD.ENGAGED;
            SwitchToEngagedInPlace();
        }

        public void NoInteraction()
        {
            moveCMD = MoveCMD.NONE;
            SwitchToMovementDisabled();
        }

        public void onGenderChanged()
        {
        }

        public void SetRunDistance(float minDistance)
        {
            nav.SetRunDistance(minDistance);
        }

        public void SetMaxSpeed(float maxSpeed)
        {
            nav.speedLimit = maxSpeed;
        }

        /// <summary>
        /// For each goal, finds the art marker where the player stands in that goal. Goals whose
        /// marker is within goal_reposition_follower_distance of the player, and that include this
        /// actor, are candidates. The closest wins, and this actor is sent to its own marker for
        /// that goal. For example, with a follower distance of 5, player spots 3 and 4 away both
        /// qualify, and the one at 3 is chosen.
        /// </summary>
        void FollowGoalPositionOverride()
        {
            float followerDistance = model.configValues.goal_reposition_follower_distance;
            Vector3 playerPosition = model.getActorByID(model.playerActorId).gameObject.transform.position;
            ActorVO self = model.getActorByID(actorID);

            bool found = false;
            Transform bestTarget = null;
            float bestDistance = 0f;

            foreach (GoalVO goal in model.goals)
            {
                ArtCodeContract playerGoalPosition = ArtCodeContractLibrary.Instance.FindOne(ArtLabels.ActorPosition, goal.cast[model.getActorByID(model.playerActorId)]);
                if (playerGoalPosition == null)
                    continue;

                float distance = Vector3.Distance(playerPosition, playerGoalPosition.transform.position);
                if (distance < followerDistance && goal.cast.ContainsKey(self))
                {
                    ArtCodeContract actorGoalPosition = ArtCodeContractLibrary.Instance.FindOne(ArtLabels.ActorPosition, goal.cast[self]);
                    if (actorGoalPosition != null)
                    {
                        // bestTarget == null admits the first candidate, since bestDistance starts
                        // at 0.
                        if (bestTarget == null || distance < bestDistance)
                        {
                            bestDistance = distance;
                            bestTarget = actorGoalPosition.transform;
                            navOverrideGoalPosition = playerGoalPosition.transform.position;
                            found = true;
                        }
                    }
                }
            }

            // If nothing qualifies, the actor keeps following and the scan repeats next frame.
            if (found)
            {
                OverrideNavTarget(bestTarget.position, Quaternion.LookRotation(bestTarget.forward, -Physics.gravity));
            }
        }

        void InitGender()
        {
            if (!genderIntitialized)
            {
                genderIntitialized = true;
                dispatcher.Dispatch(DELAYED_INIT);
            }
        }

        /// <summary>
        /// Player-side goal spot of the current override; set by FollowGoalPositionOverride and
        /// read by RestoreFollow.
        /// </summary>
        Vector3 navOverrideGoalPosition;

        /// <summary>
        /// Makes newPlayer take over from oldPlayer. It gets the same controller type by name, the
        /// same position and rotation, and a reset of its hidden meshes. Then, for each
        /// IActorBehavior and INav component on the new object, the animator, movement and
        /// navigation state of the same-named component on the old object is merged in. Matching
        /// components are looked up by type name on the old object.
        /// </summary>
        public static void TransferStateToNewGender(GameObject oldPlayer, GameObject newPlayer)
        {
            ActorControllerCrossbar newCrossbar = newPlayer.GetComponent<ActorControllerCrossbar>();
            ActorControllerCrossbar oldCrossbar = oldPlayer.GetComponent<ActorControllerCrossbar>();

            string controllerName = oldCrossbar.GetControllerName();
            IActorBehavior controller = null;
            // A null controller name leaves controller null, and that null is still passed to
            // SetController.
            if (controllerName != null)
                controller = newCrossbar.GetComponent(controllerName) as IActorBehavior;
            newCrossbar.SetController(controller);

            newPlayer.transform.position = oldPlayer.transform.position;
            newPlayer.transform.rotation = oldPlayer.transform.rotation;
            newPlayer.GetComponent<HideSkinnedMeshes>().Reset();

            List<IActorBehavior> behaviors = new List<IActorBehavior>();
            List<INav> navs = new List<INav>();
            MonoBehaviour[] components = newPlayer.GetComponents<MonoBehaviour>();
            foreach (MonoBehaviour component in components)
            {
                if (component is INav)
                    navs.Add(component as INav);
                if (component is IActorBehavior)
                    behaviors.Add(component as IActorBehavior);
            }

            string typeName = null;
            foreach (IActorBehavior behavior in behaviors)
            {
                typeName = behavior.GetType().Name;
                IActorBehavior oldBehavior = oldPlayer.GetComponent(typeName) as IActorBehavior;
                behavior.MergeAnimatorContext(oldBehavior.GetAnimatorContext());
                behavior.MergeMovementContext(oldBehavior.GetMovementContext());
            }

            foreach (INav newNav in navs)
            {
                typeName = newNav.GetType().Name;
                INav oldNav = oldPlayer.GetComponent(typeName) as INav;
                newNav.MergeNavCommon(oldNav.navInfo);
            }
        }

        void OnTouchTagEnable(bool enabled)
        {
            // Only the actor with ID PLAYER reacts, and only when touch tag is enabled; disabling
            // it does nothing.
            if (enabled && actorID == "PLAYER")
            {
                StopNavigation();
            }
        }
    }
}
