/*
 * Provides the shared state and lifecycle for script actions that wait on player input. The chosen
 * answer lives in the script element's actionData and starts at NOT_ANSWERED. Subclasses register
 * event listeners in Execute, react in the virtual handlers and end through CleanUp, which removes
 * listeners, hides the conversation UI, clears the subtitle voice at the end of a run of inputs
 * and optionally calls Finish. getInputIndex and getInputCount place the action among the input
 * elements of the active goal, and both log a fatal event when no goal is set.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using System.Linq;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Tutorial;
using VIEW.RENRODEX.ACC;

namespace VIEW.RENRODEX.Jug.Adv {
    public class ScriptActionInputBase : ScriptActionBase {
        public ScriptActionInputBase(ActorVO actor,
                                     ScriptActionParam p1,
                                     ScriptActionParam p2,
                                     ScriptActionParam p3,
                                     ScriptActionParam p4,
                                     ScriptActionParam p5) : base(actor, p1, p2, p3, p4, p5) {

            // CleanUp checks isInput on the next action to decide whether to clear the subtitle
            // voice.
            isInput = true;
        }

        [Inject]
        public VIEW.RENRODEX.Jug.Common.IGameConfigModel gameConfigModel { get; set; }

        /// <summary>
        /// Sentinel for "no answer yet". Other negative values mean the correct answer was chosen,
        /// and non-negative values index the incorrect answers.
        /// </summary>
        protected const int NOT_ANSWERED = -999;

        /// <summary>
        /// Backed by scriptElement.actionData, so the answer is kept on the script element rather
        /// than the action. The getter unboxes, so actionData must hold an int.
        /// </summary>
        protected int answerIndex {
            get {
                return (int)scriptElement.actionData;
            }
            set {
                scriptElement.actionData = value;
            }
        }

        protected bool isCorrectAnswer {
            get {
                // For example, -1 counts as correct, 0 or 2 as incorrect, and -999 as unanswered.
                return answerIndex < 0 && answerIndex != NOT_ANSWERED;
            }
        }
        protected bool isAnswered {
            get {
                return answerIndex != NOT_ANSWERED;
            }
        }

        protected bool hasQuestion {
            get {
                string question_str = null;
                if(question != null) {
                    // Returns true only if the question exists and has non-empty instructed text
                    // for the current actor and player genders.
                    question_str = question.getContent(ScriptContentMediaType.TEXT_INSTRUCTED, theActorIsMale, gameConfigModel.isMale);
                }
                return !string.IsNullOrEmpty(question_str);
            }
        }

        protected ScriptContentVO question { get; set; }
        protected ScriptContentVO correctAnswer { get; set; }
        protected ScriptContentVO instructions { get; set; }
        protected bool doShuffle { get; set; }
        protected ActorVO theActor { get; set; }

        /// <summary>
        /// Defaults to true. Subclasses overwrite it from theActor in Execute when an actor is set.
        /// </summary>
        protected bool theActorIsMale = true;

        /// <summary>
        /// The visual flag is set between FEEDBACK_BEGIN_EVENT and FEEDBACK_COMPLETE_EVENT, and the
        /// audio flag while response audio plays. The choice action completes once both are false.
        /// </summary>
        protected bool _visualFeedbackWait = false;
        protected bool _audioFeedbackWait = false;

        protected override bool Execute() {
            // Reset first so that an answer left in actionData from an earlier run is not counted.
            answerIndex = NOT_ANSWERED;
            RegisterListeners();
            return true;
        }

        /// <summary>
        /// Each add is guarded by HasListener, so repeated calls leave one subscription per event.
        /// RESPONSE_AUDIO_COMPLETE is left to subclasses to add.
        /// </summary>
        protected void RegisterListeners() {
            if (!dispatcher.HasListener("ANSWER_CHOSEN", onAnswered)) {
                dispatcher.AddListener("ANSWER_CHOSEN", onAnswered);
            }
            if (!dispatcher.HasListener("FEEDBACK_BEGIN_EVENT", onFeedbackStartWait)) {
                dispatcher.AddListener("FEEDBACK_BEGIN_EVENT", onFeedbackStartWait);
            }
            if (!dispatcher.HasListener("FEEDBACK_COMPLETE_EVENT", onFeedbackEndWait)) {
                dispatcher.AddListener("FEEDBACK_COMPLETE_EVENT", onFeedbackEndWait);
            }
        }

        /// <summary>
        /// Also removes RESPONSE_AUDIO_COMPLETE, so subclasses that add it need no separate
        /// cleanup.
        /// </summary>
        protected void RemoveListeners() {
            if (dispatcher.HasListener("ANSWER_CHOSEN", onAnswered)) {
                dispatcher.RemoveListener("ANSWER_CHOSEN", onAnswered);
            }
            if (dispatcher.HasListener("RESPONSE_AUDIO_COMPLETE", onResponseAudioComplete)) {
                dispatcher.RemoveListener("RESPONSE_AUDIO_COMPLETE", onResponseAudioComplete);
            }

            if (dispatcher.HasListener("FEEDBACK_BEGIN_EVENT", onFeedbackStartWait)) {
                dispatcher.RemoveListener("FEEDBACK_BEGIN_EVENT", onFeedbackStartWait);
            }
            if (dispatcher.HasListener("FEEDBACK_COMPLETE_EVENT", onFeedbackEndWait)) {
                dispatcher.RemoveListener("FEEDBACK_COMPLETE_EVENT", onFeedbackEndWait);
            }
        }

        protected virtual void onAnswered(IEvent evt) { }
        protected virtual void onResponseAudioComplete(IEvent evt) { }

        protected virtual void onFeedbackStartWait(IEvent evt) {
            _visualFeedbackWait = true;
        }

        protected virtual void onFeedbackEndWait(IEvent evt) {
            _visualFeedbackWait = false;
        }

        /// <summary>
        /// Counts only the input elements before this one; for example, [say, inputA, say, inputB]
        /// gives inputB the index 1. Returns -1 if the goal is missing or this action is not among
        /// its elements.
        /// </summary>
        protected int getInputIndex() {
            int index = 0;
            if (model.activeGoal == null) {
                string mod_string = "NORMAL";
                if (model.activityState != null) {
                    mod_string = model.activityState.GetActiveMod();
                }

                string _id_string = "UNKNOWN";
                _id_string = model.id;

                dispatcher.Dispatch("COMMAND_LOG_FATAL", new LogFatalParams {
                    DebugMessage = "Invalid state - active goal is not set",
                    AdventureModType = mod_string,
                    AdventureActivityID = _id_string
                });
                return -1;
            }
            foreach (ScriptElementVO curr in model.activeGoal.scriptElements) {
                if (curr.actionIsInput) {
                    if (this == curr.action) {
                        return index;
                    }
                    index++;
                }

            }
            return -1;
        }

        protected int getInputCount() {
            if (model.activeGoal == null) {
                string mod_string = "NORMAL";
                if (model.activityState != null) {
                    mod_string = model.activityState.GetActiveMod();
                }

                string _id_string = "UNKNOWN";
                _id_string = model.id;

                dispatcher.Dispatch("COMMAND_LOG_FATAL", new LogFatalParams {
                    DebugMessage = "ScriptActionBase::getInputCount: Could not find active goal.  Failsafe, returning 0.",
                    AdventureModType = mod_string,
                    AdventureActivityID = _id_string
                });
                return 0;
            }
            // The total number of input elements in the goal; subclasses pass it to the
            // conversation UI along with getInputIndex.
            return model.activeGoal.scriptElements.Where(x => x.actionIsInput).Count();
        }

        public override void Abort() {
            base.Abort();
            // An aborted input is recorded as a correct last answer, and CleanUp(false) skips
            // Finish.
            globalsService.Set(AdvGlobals.LastCorrectAnswer, true);
            CleanUp(false);
        }

        protected override void Reset() {
            base.Reset();
        }

        protected virtual void CleanUp(bool actuallyCallFinish = true) {
            RemoveListeners();
            dispatcher.Dispatch("HIDE_CONVERSATION_UI");

            bool nextLineIsDifferent = false;
            // When there is no next action, nextLineIsDifferent stays false, so only the
            // last-input test can clear the subtitle.
            ScriptActionBase nextAction = getNextAction(1);
            if (nextAction != null) {
                nextLineIsDifferent = !getNextAction(1).isInput;
            }
            // For example, index 1 of 2 inputs gives true. With no active goal, -1 + 1 == 0 also
            // gives true.
            bool isLastInput = getInputIndex() + 1 == getInputCount();
            if (nextLineIsDifferent || isLastInput) {
                // Clearing is skipped between consecutive inputs, so the subtitle carries over to
                // the next prompt.
                dispatcher.Dispatch("COMMAND_SET_SUBTITLE_VOICE", null);
            }
            if (actuallyCallFinish) {
                Finish();
            }
        }
    }
}
