/*
 * Runs a feedback prompt in an adventure script. Execute resets the stored answer, listens for
 * ANSWER_CHOSEN, writes the speaker's question to the history when it has text, and opens the
 * conversation UI in FEEDBACK mode with the question as its sole correct answer. The first
 * accepted answer records the player's line, reports the answer, logs analytics or a fatal state,
 * and starts a one-shot timer. When the timer fires, CleanUp removes the listeners, hides the UI
 * and finishes the action. Only p1 (question) and p5 (instructions) are read from the parameters.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using System.Collections.Generic;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Tutorial;

namespace VIEW.RENRODEX.Jug.Adv {
	public class ScriptActionFeedback : ScriptActionInputBase {
        public const string ActionKey = "feedback";

        public ScriptActionFeedback(ActorVO actor,
                                 ScriptActionParam p1,
                                 ScriptActionParam p2,
                                 ScriptActionParam p3,
                                 ScriptActionParam p4,
                                 ScriptActionParam p5) : base(actor, p1, p2, p3, p4, p5) {

            theActor = actor;
            question = p1.ScriptContent;
            instructions = p5.ScriptContent;
        }

        [Inject]
        public IEventTimerService timer { get; set; }

        [Inject]
        public IConfigDataService configDataService { get; set; }

        /// <summary>
        /// The index is zero-based over p1..p5, so only p1 and p5 carry content; the other slots
        /// have no type.
        /// </summary>
        public static System.Type GetActionParamType(int index) {
            switch (index) {
            case 0: return typeof(ScriptContentVO);
            case 4: return typeof(ScriptContentVO);
            default: return null;
            }
        }
        /// <summary>
        /// Set once the first answer is accepted, so later ANSWER_CHOSEN events during the rating
        /// pause are ignored and history, analytics and the timer run a single time.
        /// </summary>
        private bool timerStarted = false;

        protected override bool ValidateParams() {
            return true;
        }

        protected override bool Execute() {
            // The answer is stored on the script element through the base property. The listener
            // is added only if absent, so running Execute again leaves a single subscription.
            answerIndex = NOT_ANSWERED;

            if(!dispatcher.HasListener("ANSWER_CHOSEN", onAnswered)) {
                dispatcher.AddListener("ANSWER_CHOSEN", onAnswered);
            }

            if(theActor != null) {
                theActorIsMale = theActor.isMale;
            }

            if (hasQuestion) {
                string actorName = null;
                if (theActor != null) {
                    actorName = theActor.name;
                }
                HistoryParams h = new HistoryParams {
                    person = actorName,
                    text = question.textInstructed(theActorIsMale, gameConfigModel.isMale)
                };
                dispatcher.Dispatch("COMMAND_ADD_MESSAGE_TO_HISTORY", h);
            }

            // The question is passed both as the question and as the single correct answer. The
            // input index and count place this prompt among the active goal's input elements.
            ConversationUIParams param = new ConversationUIParams {
                mode = ConversationUIMode.FEEDBACK,
                correctAnswers = new List<ScriptContentVO>() { question },
                question = question,
                inputIndex = getInputIndex(),
                inputCount = getInputCount(),
                speaker = theActor,
                playerIsMale = gameConfigModel.isMale,
                instructions = instructions
            };

            LogPrompt(question.id);
		    
            dispatcher.Dispatch("SHOW_CONVERSATION_UI", param);

            return true;
        }

        protected override void onAnswered(IEvent evt) {
            // The value in evt.data is unboxed to int, so a payload of any other type throws here.
            int i=(int)(evt.data);
            if(!timerStarted) {
                // While questions are frozen, the answer is dropped without setting timerStarted,
                // so a later answer can still be accepted.
                if(model.freezeQuestions) {
                    return;
                }

                // The gender flags are passed player first here, the reverse of Execute, because
                // the player is the one saying the line.
                HistoryParams h = new HistoryParams {
                    person = "You",
                    text = question.isInstructions ? question.textNative(gameConfigModel.isMale, theActorIsMale) : question.textInstructed(gameConfigModel.isMale, theActorIsMale)
                };

                dispatcher.Dispatch("COMMAND_ADD_MESSAGE_TO_HISTORY", h);
                dispatcher.Dispatch("ANSWER_RECORDED", true);
                // Passes 3 where the choice action passes 1 or 2 depending on correctness, and
                // gives no answer id.
                LogComplete(3, question.id, null);

                if (model.activeGoal != null) {
                    Dictionary<string, string> opts = new Dictionary<string, string>();
                    if (hasQuestion) {
                        opts.Add("QUESTION_ID", question.id);
                    }
                    // The chosen index i is sent as the event value. The question id is included
                    // only when the question has text.
                    analytics.LogEvent("FEEDBACK", "PLAY", null, i, opts);
                } else {
                    string mod_string = "NORMAL";
                    if (model.activityState != null) {
                        mod_string = model.activityState.GetActiveMod();
                    }

                    string _id_string = "UNKNOWN";
                    _id_string = model.id;

                    dispatcher.Dispatch("COMMAND_LOG_FATAL",
                        new LogFatalParams {
                            DebugMessage="State seems to be messed up - could not find active goal, but we're in the middle of one.  Bug?",
                            AdventureModType = mod_string,
                            AdventureActivityID = _id_string
                        });
                }

                timerStarted = true;
                // The pause length comes from the rating_pause config entry. CleanUp, and with it
                // Finish, waits until that pause elapses.
                timer.RunOnce(onTimerComplete, configDataService.GetFloat("rating_pause"));
            }
        }

        protected void onTimerComplete() {
            CleanUp();
        }
    }
}
