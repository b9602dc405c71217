using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Controller;


namespace VIEW.RENRODEX.Jug.Adv
{
    /// Characters listen to Goal events.  They look at the GoalVO for a dictionary of behavior instructions
    /// targeted at themselves, and adjust their behavior accordingly.
    public class ActorAnimationMediator : EventMediator
    {
        /// The view the Mediator mediates...
        [Inject]
        public ActorAnimationView view { get; set; }

        [Inject]
        public IAdvModel model { get; set; }

        public override void OnRegister()
        {
            view.init();

            view.dispatcher.AddListener(ActorAnimationView.ANIMATION_COMPLETE_EVENT, onAnimationComplete);
            dispatcher.AddListener("ACTOR_ANIMATE", OnAnimate);
            dispatcher.AddListener("MODEL_GOAL_CHANGED", OnEngaged);
            dispatcher.AddListener("GOAL_DISENGAGED", OnDisengaged);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(ActorAnimationView.ANIMATION_COMPLETE_EVENT, onAnimationComplete);
            dispatcher.RemoveListener("ACTOR_ANIMATE", OnAnimate);
            dispatcher.RemoveListener("MODEL_GOAL_CHANGED", OnEngaged);
            dispatcher.RemoveListener("GOAL_DISENGAGED", OnDisengaged);
        }

        // ENGAGE, DISENGAGE PROCEDURE
        // this is the only way characters are brought on or off the stage.
        // as they are engaged and disengaged, they will update their intent
        // as well as their position and facing.

        /// The character listens for engage and disengage events, filtering
        /// by actor id to determine whether it's them.  At this level, the character 
        /// is ignorant of intent, only knowing whether it's supposed to be engaged in this particular goal.
        /// It's still up to the character to understand that intent, though.
        private void OnEngaged(IEvent evt)
        {
            // Nothing to check when no goal is active, such as after a reset.
            if(model.activeGoal == null) { return; }
			ActorVO me = model.getActorByID(view.actorID);
            // Only actors listed in the goal's cast react; others keep their ambient animation.
            if (model.activeGoal.cast.ContainsKey(me))
            {   
                view.onGoalEngaged();
            }
        }

        private void OnDisengaged(IEvent evt)
        {
            // Assumes the event data is a GoalVO; other data would fail on goal.cast.
            GoalVO goal = evt.data as GoalVO;
			ActorVO me = model.getActorByID(view.actorID);
            if (goal.cast.ContainsKey(me))
            {
                view.onGoalDisengaged();
            }
        }

        #region animation control
        private void OnAnimate(IEvent evt)
        {
            ActorAnimateParams animparams = evt.data as ActorAnimateParams;
            if (animparams == null)
            {
                Debug.LogError("ACTOR_ANIMATE params is not ActorAnimateParams");
                return;
            }

            // Every actor receives the broadcast, so each view filters by its own id.
            if (view.actorID == animparams.actor.id)  //filter by me
            {
                if (animparams.type == ActorAnimateType.TRIGGERED)
                {                    
                    view.startTriggeredAnim(animparams.clip, animparams.properties);
                }
                else if(animparams.type == ActorAnimateType.AMBIENT)
                {
                    view.startAmbientAnim(animparams.clip, animparams.actor, animparams.ambientAnimVO);
                }
            }
        }

        // Let anyone listening know i'm done (ends the calling event)
        private void onAnimationComplete(IEvent evt)
        {
            // Completion is always reported as triggered, since only triggered animations are
            // polled for completion.
            ActorAnimateParams animparams = new ActorAnimateParams();
            animparams.type = ActorAnimateType.TRIGGERED;
            animparams.actor = model.getActorByID(view.actorID);
            dispatcher.Dispatch("ACTOR_ANIMATION_COMPLETE", animparams);
        }
        #endregion
    }
}
