/*
 * Drives the actor's Animator from an AnimatorContext: LateUpdate copies the context's flags and
 * damped move values into Animator parameters every frame, and SetContext lets the crossbar swap
 * in another controller's context and apply it at once. Custom clips are installed by rebuilding
 * an AnimatorOverrideController over the original controller, with every layer's playing state
 * restored afterwards. OnAnimationFrame ends a triggered clip early by crossfading to locomotion.
 * Start must run first, since it fetches the Animator and keeps the original controller.
 */
using System.Collections.Generic;
using UnityEngine;


namespace VIEW.RENRODEX.Jug.Adv.Avatar.Movment.Core
{
    public class ActorAnimation : MonoBehaviour
    {
        /// <summary>
        /// The crossbar hands the same instance to a controller and to SetContext, so a
        /// controller's writes reach the Animator on the next LateUpdate; transitionToIdleDuration
        /// below zero or customAnimTriggerDuration of zero mean timing is not yet known.
        /// </summary>
        public class AnimatorContext
        {
            public float speedDampTime = 0.2f;
            public float angularSpeedDampTime = 0.5f;
            public bool grounded = true;
            public bool raiseHand = false;
            public bool jump = false;
            public bool fly = false;
            public bool sitOnGround = false;
            public bool sitOnChair = false;
            public bool customAnimTrigger = false;
            public bool customAnimAmbient = false;
            public bool enableCustomAnimations = false;
            public AnimationClip customAnimTriggerClip;
            public AnimationClip customAnimAmbientClip;
            public float customAnimTriggerDuration = 0;
            public float transitionToIdleDuration = 0.22f;
            public int invalidatedFrameCounter = 0;
            public float moveX = 0;
            public float moveY = 0;
            public float spin = 0;
            public float footStep = 0;
            
            public void Merge(AnimatorContext other)
            {
                AdvUtils.CopyPropertiesTo(other, this);
                AdvUtils.CopyFieldsTo(other, this);
                
            }
        }

        private Animator anim;
        
        private RuntimeAnimatorController originalAnimatorController;
        private AnimatorOverrideController animOverride;
        
        [HideInInspector]
        public AnimationClip lastCustomAnimTriggerClip;
        [HideInInspector]
        public AnimationClip lastCustomAnimAmbientClip;

        /// <summary>
        /// Starts as a default context so SetVariables has values before any controller is set.
        /// </summary>
        private AnimatorContext context = new AnimatorContext();

        public float defaultTransitionDurationToIdle = 0.22f;

        void Start ()
        {
            anim = GetComponentInChildren<Animator>();
            // The map is static and shared by every actor; the key check keeps the first
            // GameObject registered for an Animator and avoids Add throwing on a duplicate.
            if (!ActorGameObjectsByAnimator.ContainsKey(anim))
            {
                ActorGameObjectsByAnimator.Add(anim, gameObject);
            }
            
            originalAnimatorController = anim.runtimeAnimatorController;
            CreateOverrideController();
            
            ActorHashIDs.GenerateNames();
        }

        void CreateOverrideController()
        {
            // The Animator now runs through an override that replaces no clips yet, so it behaves
            // like the original controller.
            animOverride = new AnimatorOverrideController();
            animOverride.runtimeAnimatorController = originalAnimatorController;
            anim.runtimeAnimatorController = animOverride;
        }
        
        void LateUpdate ()
        {
            SetVariables();
        }

        void LogAnimatorState()
        {
            var actorView = gameObject.GetComponent<ActorView>();
            if (actorView == null)
            {
                return;
            }
            var actorID = actorView.actorID;
            if (actorID != "COMPANION")
            {
                return;
            }

            string s = actorID + " Animator: (speed " + anim.speed + ") is currently on ";
            AnimatorStateInfo stateInfo = anim.GetCurrentAnimatorStateInfo(0);
            s += ActorHashIDs.GetNameByHash(stateInfo.fullPathHash);
                
            if (anim.IsInTransition(0))
            {
                AnimatorTransitionInfo transitionInfo = anim.GetAnimatorTransitionInfo(0);
                s += ", transitioning: " + ActorHashIDs.GetNameByHash(transitionInfo.fullPathHash) + " (normalized time " + transitionInfo.normalizedTime + ")";
            }
                
            s.LogOnce();
        }

        public void SetContext(AnimatorContext animatorContext)
        {
            // Setting the same context again does nothing; any other context replaces the current
            // one and is pushed to the Animator now rather than at LateUpdate.
            if (context == animatorContext)
            {
                return;
            }
            
            context = animatorContext;
            SetVariables();
        }
            
        void SetVariables()
        {
            // Skips while Start has not run or the Animator is inactive, which also covers
            // SetContext called before Start.
            if (anim == null || !anim.isActiveAndEnabled)
            {
                return;
            }
        
            anim.SetBool(ActorHashIDs.raiseHandBool, context.raiseHand);
            anim.SetBool(ActorHashIDs.jumpBool, context.jump);
            anim.SetBool(ActorHashIDs.groundedBool, context.grounded);
            anim.SetBool(ActorHashIDs.flyBool, context.fly);
            anim.SetBool(ActorHashIDs.sitOnGroundBool, context.sitOnGround);
            anim.SetBool(ActorHashIDs.sitOnChairBool, context.sitOnChair);
            // Damped set: each call moves the parameter a step toward its target, so with
            // speedDampTime 0.2 MoveX eases toward moveX over about that long instead of jumping.
            anim.SetFloat(ActorHashIDs.moveXFloat, context.moveX, context.speedDampTime, Time.deltaTime);
            anim.SetFloat(ActorHashIDs.moveYFloat, context.moveY, context.speedDampTime, Time.deltaTime);
            anim.SetFloat(ActorHashIDs.spinFloat, context.spin, context.angularSpeedDampTime, Time.deltaTime);

            if (context.enableCustomAnimations)
            {
                if (context.customAnimTrigger)
                {
                    CheckForNewCustomAnims();
                    anim.SetTrigger(ActorHashIDs.customAnimTrigger);
                    // Cleared after firing so one request fires the Animator trigger once, not
                    // every frame.
                    context.customAnimTrigger = false;
                }
            
                // Compared against the Animator's own value, so clips are checked and the bool
                // written only when the requested ambient state changes.
                var isAmbientPlaying = anim.GetBool(ActorHashIDs.customAnimAmbientBool);
                if (isAmbientPlaying != context.customAnimAmbient)
                {
                    CheckForNewCustomAnims();
                    anim.SetBool(ActorHashIDs.customAnimAmbientBool, context.customAnimAmbient);
                }
            }
        }
        
        void CheckForNewCustomAnims()
        {
            var nextTriggerClip = context.customAnimTriggerClip;
            var nextAmbientClip = context.customAnimAmbientClip;
            // True when either requested clip differs from the one last installed; only then are
            // layer states saved and restored.
            bool switchingAnimations = lastCustomAnimTriggerClip != nextTriggerClip || lastCustomAnimAmbientClip != nextAmbientClip;
            var layers = anim.layerCount;

            AnimatorStateInfo[] states = null;
            if (switchingAnimations)
            {
                // Assigning a new runtime controller restarts the Animator's state machines, so
                // each layer's current state and normalized time are captured first.
                states = new AnimatorStateInfo[layers];
                for (int i = 0; i < layers; i++)
                {
                    states[i] = anim.GetCurrentAnimatorStateInfo(i);
                }
            }
            
            if (lastCustomAnimTriggerClip != nextTriggerClip)
            {
                AnimatorOverrideController overrideController = new AnimatorOverrideController();
                overrideController.runtimeAnimatorController = originalAnimatorController;
                overrideController["CustomTriggeredAnim"] = nextTriggerClip;
                overrideController["CustomAmbientAnim"] = lastCustomAnimAmbientClip;
                lastCustomAnimTriggerClip = nextTriggerClip;
                // Each new override is built on the original controller and carries both current
                // custom clips.
                anim.runtimeAnimatorController = overrideController;
            }
                
            // When both clips change, this second rebuild sees the trigger clip already updated
            // above, so the final override carries both new clips.
            if (lastCustomAnimAmbientClip != nextAmbientClip)
            {
                AnimatorOverrideController overrideController = new AnimatorOverrideController();
                overrideController.runtimeAnimatorController = originalAnimatorController;
                overrideController["CustomAmbientAnim"] = nextAmbientClip;
                overrideController["CustomTriggeredAnim"] = lastCustomAnimTriggerClip;
                lastCustomAnimAmbientClip = nextAmbientClip;
                anim.runtimeAnimatorController = overrideController;
            }
            
            if (switchingAnimations)
            {
                for (int i = 0; i < layers; i++)
                {   
                    anim.Play(states[i].fullPathHash, i, states[i].normalizedTime);
                }
                
                // A negative duration, which OnAnimationFrame treats as timing not yet received,
                // is replaced by defaultTransitionDurationToIdle.
                if (context.transitionToIdleDuration < 0)
                {
                    context.transitionToIdleDuration = defaultTransitionDurationToIdle;
                }
                
                // A zero-length update applies the restored states at once instead of on the next
                // frame.
                anim.Update(0);
            }
        }

        /// <summary>
        /// Example: clip duration 2 and transition 0.22 give an early point of 1.78 seconds; at
        /// normalized time 0.9 the clip time is 1.8, which passes it, so the crossfade to
        /// locomotion lasts 0.22 / 2 = 0.11 of normalized time.
        /// </summary>
        public void OnAnimationFrame(AnimatorStateInfo animatorStateInfo)
        {
            var transitionToIdleDuration = context.transitionToIdleDuration;
            var clipDuration = context.customAnimTriggerDuration;
            
            if (clipDuration == 0 || transitionToIdleDuration < 0)
            {
                // We're in between animations, so don't do anything until time data has been received again
                // Unless we've waited too long (10 frames)
                
                if (context.invalidatedFrameCounter < 10)
                {
                    Debug.Log("ANIM FRAME: Invalidated by new incoming animation.  waiting for next frame...");
                    context.invalidatedFrameCounter += 1;
                    return;
                }
            }
            
            // After ten invalid frames the wait ends: unless a transition is under way the
            // Animator crossfades to locomotion over 0.1 normalized time, and the method returns
            // without the timing check below.
            if (context.invalidatedFrameCounter >= 10)
            {
                if (!anim.IsInTransition(0))
                {
                    Debug.LogWarning("Timed out waiting for new incoming animation data.  Progressing...");
                    anim.CrossFade(ActorHashIDs.locomotionState, 0.1f);
                }
                else
                {
                    Debug.Log("anim: waiting for idle...");
                }
                return;
            }
            context.invalidatedFrameCounter = 0;
            
            float earlyTransitionPoint = clipDuration - transitionToIdleDuration;
            
            // A transition in progress, such as a crossfade started on an earlier frame, blocks
            // starting another.
            if (clipDuration > 0 && !anim.IsInTransition(0))
            {
                float normalizedTime = animatorStateInfo.normalizedTime;
                float clipTime = normalizedTime * clipDuration;
                float fadeNormalizedDuration = transitionToIdleDuration / clipDuration;

                bool shouldTransitionHome = clipTime >= earlyTransitionPoint;
                if (shouldTransitionHome)
                {
                    anim.CrossFade(ActorHashIDs.locomotionState, fadeNormalizedDuration);
                }
            }
        }

        /// <summary>
        /// Reads the Animator's current FootStep parameter; the context's footStep field is not
        /// used here.
        /// </summary>
        public float GetFootStep()
        {
            var footStepFloat = anim.GetFloat(ActorHashIDs.footStepFloat);
            return footStepFloat;
        }

        public static Dictionary<Animator, GameObject> ActorGameObjectsByAnimator = new Dictionary<Animator, GameObject>();
    }
}
