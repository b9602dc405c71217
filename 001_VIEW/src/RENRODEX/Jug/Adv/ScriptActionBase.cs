/*
 * Base class for script actions, each created for one script element of the active goal. DoExecute
 * is the entry point. It stores the dispatcher and model and clears the aborted flag. It resets a
 * previously run action unless told not to, then calls the virtual ValidateParams. On failure it
 * logs and dispatches MODEL_SCRIPT_ELEMENT_COMPLETE with true. Otherwise it sets the
 * disableSpeakup global and calls the virtual Execute, counting runs that return true. Subclasses
 * report completion through Finish, which dispatches the same event with false. The delay helpers
 * run coroutines on contextView's AdvRoot and skip their final step once Abort has set aborted.
 * Helpers also build audio and face-animation URLs and log pass/fail analytics.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.injector.api;
using strange.extensions.context.api;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Jug.Quest;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Adv
{
    /* Base for all script actions */
	public class ScriptActionBase
	{
        /// <summary>
        /// Host for the delay coroutines, fetched from contextView's AdvRoot whenever
        /// DelayAndFinish or DelayAndX starts. The waiting coroutines use it again to start their
        /// inner wait.
        /// </summary>
        private MonoBehaviour o;

        /// <summary>
        /// The body ignores every argument, but the shape matters. ScriptActionFactory.Create
        /// builds actions with Activator.CreateInstance using the element's actor followed by one
        /// ScriptActionParam per parameter string, five when called from ScriptElementVO.action.
        /// Every subclass constructor must therefore accept the same six arguments.
        /// </summary>
        public ScriptActionBase(ActorVO actor, ScriptActionParam p1, ScriptActionParam p2, ScriptActionParam p3, 
            ScriptActionParam p4,  ScriptActionParam p5)
        {
        }

        /// <summary>
        /// True once Execute has returned true at least once; DoExecute uses this to decide whether
        /// to call Reset before running again.
        /// </summary>
        protected bool hasRun { get { return runCount > 0; } }
        protected int runCount { get; set; }
        /// <summary>
        /// Cleared at the start of every DoExecute and by Reset, set by Abort. The delay coroutines
        /// and LogComplete check it to stop work after an abort.
        /// </summary>
        protected bool aborted {get; set;}
        
        /// <summary>
        /// The factory fills these and the following services on creation; DoExecute then
        /// overwrites dispatcher and model with the values its caller passes.
        /// </summary>
        public IEventDispatcher dispatcher { get; set; }
        public IAdvModel model { get; set; }
        public IQuestModel questModel { get; set; }
        public IPopupFactoryService popupFactoryService { get; set; }
        public IGlobalVarService globalsService {get; set;}
        public IObjectScaleService objectScaleService { get; set; }
        public IStringIndirectionService stringIndirectionService { get; set; }

        /// <summary>
        /// Must carry an AdvRoot component, because DelayAndFinish and DelayAndX start their
        /// coroutines on it.
        /// </summary>
        public GameObject contextView { get; set; }

        // Non-serialized data from the script element loaded in code at runtime
        public bool isInput { get; set; }
        /// <summary>
        /// DoExecute reads disableSpeakup from this element, so it must be set before the first
        /// run; ScriptActionFactory.Create assigns it.
        /// </summary>
        public ScriptElementVO scriptElement { get; set; }

        /// <summary>
        /// Filled by the injector that ScriptElementVO.action runs after the factory builds the
        /// action, not by the factory's own wiring.
        /// </summary>
        [Inject] public IAdvAnalyticsService analytics { get; set; }

        // return the type associated with the argument index for this action
        public static System.Type GetActionParamType(int index)
        {
            // ScriptActionFactory.Create looks this method up by reflection on the concrete action
            // type, so each action declares its own static version with new. Returning null tells
            // the factory to leave that parameter as an empty ScriptActionParam.
            return null;
        }

        // Do Execute, wrapper for checking parameters are valid and conditional passes
        public void DoExecute(IAdvModel advModel, IEventDispatcher evtDispatcher, bool dontReset = false)
        {
            // These are replaced on every run, so the services an action uses are those of its
            // latest caller.
            dispatcher = evtDispatcher;
            model = advModel;

            aborted = false;

            // Used only to label the warning messages below.
            var actionName = this.GetType().Name;

            // resets the action if it has been run before
            if (hasRun && !dontReset)
            {
                // Reset clears runCount and aborted, and subclasses may extend it to clear their
                // own state. Passing dontReset as true reruns the action with its counters kept.
                Reset();
            }

            // checking parameters
            if (!ValidateParams())
            {
                // The element number shown is the zero-based index plus one, so the first element
                // of a goal reads as "script element 1".
                Debug.LogWarning ("CONTENT WARNING: Goal " + model.activeGoal.id + " -> script element " + (model.activeGoal.currentScriptElementIndex + 1) + " (action " + actionName + ") says that it has invalid parameters, so it can't run.  Skipping to the next one.");
                // The completion event carries true here, whereas Finish sends false, so listeners
                // can tell a skipped element from one that ran.
                dispatcher.Dispatch("MODEL_SCRIPT_ELEMENT_COMPLETE", true);
                return ;
            }
                
			// Set before Execute so code run during this action sees this element's disableSpeakup
			// value.
			Globals.Instance.Set ("runtime.adv.disableSpeakup", scriptElement.disableSpeakup);
			Boolean executeRes = Execute();

            // runCount only grows when Execute returns true. A false result leaves hasRun
            // unchanged, so the next DoExecute will not call Reset.
            if (executeRes)
            {
                ++runCount;
            }
            else
            {
                Debug.LogWarning(actionName + ": Could not execute action, returned false");
            }
        }

        /// <summary>
        /// Returning true only reports that the action started; completion is signalled separately
        /// through Finish, possibly much later.
        /// </summary>
        protected virtual bool Execute()
        {
            return false;
        }

        protected virtual bool ValidateParams()
        {
            // With this default, an action that does not override validation is always skipped
            // with a content warning.
            return false;
        }

        public virtual void Abort()
        {
            // Only raises the flag. Pending delays notice it and stop, but no completion event is
            // sent; AbortAndFinish does both.
            aborted = true;
        }

        /// <summary>
        /// After time seconds, calls Finish unless the action was aborted during the wait.
        /// </summary>
        protected void DelayAndFinish(float time)
        {
            o = contextView.GetComponent<AdvRoot>();
            o.StartCoroutine(WaitForDelayTimeAndFinish(time));

        }

        /// <summary>
        /// Like DelayAndFinish but runs the given callback instead of Finish; a null callback makes
        /// the wait do nothing at its end.
        /// </summary>
        protected void DelayAndX(float time, System.Action x = null)
        {
            o = contextView.GetComponent<AdvRoot>();
            o.StartCoroutine(WaitForDelayTimeAndX(time, x));

        }

        protected System.Collections.IEnumerator WaitForDelayTimeAndX(float time, System.Action x = null)
        {
            // Waits on the nested coroutine, so an abort ends both the wait and this method
            // without calling x.
            yield return o.StartCoroutine(WaitForSecondsWithCancel(time));

            if (!aborted && x != null)
            {
                x();
            }
        }

        protected System.Collections.IEnumerator WaitForDelayTimeAndFinish(float time)
        {
            // The same wait as WaitForDelayTimeAndX, followed by Finish when not aborted.
            yield return o.StartCoroutine(WaitForSecondsWithCancel(time));

            if (!aborted)
            {
                Finish();
            }
        }

        /// <summary>
        /// Adds Time.deltaTime once per frame until the total exceeds time or the action is
        /// aborted. With deltaTime 0.1 and time 0.25 the total goes 0.1, 0.2, 0.3, which is three
        /// frames. A time of 0 still waits one frame because the check uses &lt;=.
        /// </summary>
        protected System.Collections.IEnumerator WaitForSecondsWithCancel(float time)
        {
            float curTime = 0f;

            while(curTime <= time && !aborted)
            {
                curTime += Time.deltaTime;
                yield return new WaitForEndOfFrame();
            }
        }

        public ScriptActionBase getNextAction(int skip = 1)
        {
            // The action found below is the next element's lazily built action, so reading it may
            // create that action.
            var goal = model.activeGoal;

            if (goal == null)
            {
                return null;
            }

            // With current index 3 in a five-element list, skip 1 returns element 4's action and
            // skip 2 gives 3+2=5, the count, so null.
            if (goal.currentScriptElementIndex + skip == goal.scriptElements.Count)
            {
                return null;
            }

            return goal.scriptElements[goal.currentScriptElementIndex + skip].action;
        }

        protected virtual void Finish()
        {
            // Signals that this element's action ended normally by dispatching the completion
            // event with false.
            dispatcher.Dispatch("MODEL_SCRIPT_ELEMENT_COMPLETE", false);
        }

        public void AbortAndFinish() {
            // Aborting first makes any pending delay coroutine stop, so Finish is not called a
            // second time when that delay would have ended.
            Abort();
            Finish();
        }

        protected virtual void Reset()
        {
            // Subclasses that override this clear their own state too; DoExecute calls it before
            // rerunning an action that has already run.
            runCount = 0;
            aborted = false;
        }

        public string GetAudioUrl(ScriptContentVO content, bool sm, bool am)
        {
            // Instruction content uses its native audio file and the native prefix; other content
            // uses the instructed file and the plain prefix. sm and am go to the content
            // unchanged, and an empty file name yields null.
            if (content.isInstructions)
            {
                string audioURL = content.audioURLNative(sm, am);

                if (!String.IsNullOrEmpty(audioURL))
                {
                    // Prefix and file name are joined with a "/" here.
                    return model.configValues.audio_url_prefix_native + "/" + audioURL;
                }
            }
            else
            {
                string audioURL = content.audioURLInstructed(sm, am);

                if (!String.IsNullOrEmpty(audioURL))
                {
                    return model.configValues.audio_url_prefix + "/" + audioURL;
                }
            }

            return null;
        }

        public string GetFaceAnimUrl(ScriptContentVO content, bool sm, bool am)
        {
            // Chooses native or instructed files the same way GetAudioUrl does, and returns null
            // when the content gives no file name.
            if (content.isInstructions)
            {
                string faceAnimURL = content.faceAnimURLNative(sm, am);

                if (!String.IsNullOrEmpty(faceAnimURL))
                {
                    // Unlike GetAudioUrl, the prefix and file name are joined with no separator,
                    // so any "/" must already be part of the configured prefix.
                    return model.configValues.face_anim_url_prefix_native + faceAnimURL;
                }
            }
            else
            {
                string faceAnimURL = content.faceAnimURLInstructed(sm, am);

                if (!String.IsNullOrEmpty(faceAnimURL))
                {
                    return model.configValues.face_anim_url_prefix + faceAnimURL;
                }
            }

            return null;
        }

        protected void LogPrompt(string questionId = null)
        {
        }

        protected void LogComplete(long value = 0, string questionId = null, string answer = null)
        {
            // Aborted actions log nothing, so a cancelled step never reports a result.
            if (aborted)
            {
                return;
            }

            // PASS OR FAIL ONLY
            if (value != 1 && value != 2)
            {
                return;
            }

            // Question and answer IDs are added only when non-empty, so the event may carry no
            // properties at all.
            var props = new Dictionary<string, string>();

            if (!String.IsNullOrEmpty(questionId))
            {
                props.Add("QUESTION_ID", questionId);
            }

            if (!String.IsNullOrEmpty(answer))
            {
                props.Add("ANSWER_ID", answer);
            }
                
            // The event label joins the active goal's ID and the model's ID with "_".
            analytics.LogEvent("GOAL_STEP", "PLAY_COMPLETE", model.activeGoal.id + "_" + model.id, value, props);
        }
	}
}
