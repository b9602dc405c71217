using UnityEngine;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Controller;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// Characters listen to Goal events.  They look at the GoalVO for a dictionary of behavior instructions
    /// targeted at themselves, and adjust their behavior accordingly.

    public class ActorAnimationView : View
    {
        internal const string ANIMATION_COMPLETE_EVENT = "ANIMATION_COMPLETE_EVENT";

		public bool isEngaged;
		private EngagedInPlace engagedInPlace;
		private MovementDisabled movementDisabled;
		private AmbientAnimationVO ambientAnimVO;
		private AnimationClip ambientClip;
		private ActorVO ambientActor;

		public string actorID;
        /// I need to talk to the outside...
        [Inject]
        public IEventDispatcher dispatcher { get; set; }

        [Inject]
        public IAdvModel model { get; set; }

		public void init() {
			engagedInPlace = GetComponent<EngagedInPlace>();
			movementDisabled = GetComponent<MovementDisabled>();
		}

        #region DISPATCH EVENTS

        bool waitingForTriggeredAnimation = false;
        void Update()
        {
            // we need to wait for the triggered animation to complete, so we need
            // to poll this bool repeatedly until the character movement component tells us it's done.
            if (waitingForTriggeredAnimation && engagedInPlace.TriggeredAnimationDone) {
                waitingForTriggeredAnimation = false;
                dispatcher.Dispatch(ANIMATION_COMPLETE_EVENT);
            }
        }
        
        #endregion
        #region BEHAVIOR

        /// The Goal has been loaded, and I've been cast in it.  Hi!
        public void onGoalEngaged()
        {
			// we don't have to disable ambient animations - they will override when engaged.
            engagedInPlace.SetAmbientAnim(null);
        }

        public void onGoalDisengaged()
        {
            // Resumes only if startAmbientAnim has supplied a clip and settings earlier.
            if (ambientAnimVO != null && ambientClip != null) {
                attemptResumeAmbientAnim();
            }
        }

        /// <summary>
        /// Attempt to resume the ambient animation set in startAmbientAnim,
        /// but only if I'm still in the valid location.
        /// </summary>
        private void attemptResumeAmbientAnim() {
            // a blank string means i'm in bypass mode and should just play the clip.
            bool isValidLocation = true;
            if(!string.IsNullOrEmpty(ambientAnimVO.actorLocation) &&
                ambientActor.currentPosition != ambientAnimVO.actorLocation) {
                isValidLocation = false;
            }

            // Both the goal condition and the location must hold; otherwise EngagedInPlace plays
            // nothing while MovementDisabled still gets the clip.
            if (ambientAnimVO.isValid && isValidLocation)
            {
                engagedInPlace.SetAmbientAnim(ambientClip);
                movementDisabled.SetAmbientAnim(ambientClip);
            }
            else {
                Debug.Log("Not resuming ambient animation " + ambientClip.name + " for actor " + ambientActor.name + " because actor isn't in the right place or conditional failed");
                engagedInPlace.SetAmbientAnim(null);
                movementDisabled.SetAmbientAnim(ambientClip);
            }
        }

        public void startTriggeredAnim(AnimationClip clip, AnimationProperties props = null) {
            // Set before starting so Update begins polling on the next frame.
            waitingForTriggeredAnimation = true;
            engagedInPlace.SetTriggeredAnim(clip, props);
        }

        /// start ambient anim -> to play while disengaged - set the animation
        /// stop ambient anim -> pause while... disengaged...? -> unset the animation.  
        public void startAmbientAnim(AnimationClip clip, ActorVO actor, AmbientAnimationVO vo)
        {
            // Stored so onGoalDisengaged can try again after a goal ends.
            ambientAnimVO = vo;
            ambientClip = clip;
            ambientActor = actor;
            attemptResumeAmbientAnim();
        }

        #endregion
    }
}
