/*
 * Runs a multiple-choice prompt: p1 is the question, p2 the correct answer, p3 the incorrect
 * answers, p4 the shuffle flag and p5 the instructions. Execute registers listeners, records the
 * question in the history, publishes the option texts to Globals, shows the conversation UI in
 * CHOICE mode and voices the question. An answer pauses the conversation, scores it, grants words
 * on a correct pick and plays the matching response audio. Completion waits until both that audio
 * and any visual feedback have ended; onBothComplete then records and logs the result, unpauses,
 * and calls CleanUp, which finishes the action.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Tutorial;

namespace VIEW.RENRODEX.Jug.Adv {
	public class ScriptActionInputChoice : ScriptActionInputBase {
        public const string ActionKey = "input_choice";
        public ScriptActionInputChoice(ActorVO actor,
                                 ScriptActionParam p1,
                                 ScriptActionParam p2,
                                 ScriptActionParam p3,
                                 ScriptActionParam p4,
                                 ScriptActionParam p5) : base(actor, p1, p2, p3, p4, p5) {

            theActor = actor;
            question = p1.ScriptContent;
            correctAnswer = p2.ScriptContent;
            incorrectAnswers = p3.ScriptContents;
            doShuffle = p4.Boolean;
            instructions = p5.ScriptContent;
        }

        [Inject]
        public IAdvModel advModel { get; set; }

        public static System.Type GetActionParamType(int index) {
            switch (index) {
            case 0: return typeof(ScriptContentVO);
            case 1: return typeof(ScriptContentVO);
            case 2: return typeof(List<ScriptContentVO>);
            case 3: return typeof(bool);
            case 4: return typeof(ScriptContentVO);
            default: return null;
            }
        }

        private List<ScriptContentVO> incorrectAnswers { get; set; }

        protected override bool ValidateParams() {
            // The question is optional, but there must be a correct answer and at least one
            // incorrect one.
            return correctAnswer != null && incorrectAnswers != null && incorrectAnswers.Count > 0;
        }

        protected override bool Execute() {
            base.Execute();

            // Added here rather than in RegisterListeners; RemoveListeners still clears it during
            // CleanUp.
            if (!dispatcher.HasListener("RESPONSE_AUDIO_COMPLETE", onResponseAudioComplete)) {
                dispatcher.AddListener("RESPONSE_AUDIO_COMPLETE", onResponseAudioComplete);
            }

            if (theActor != null) {
                theActorIsMale = theActor.isMale;
            }

            if (hasQuestion) {
                string actorName = null;
                if (theActor != null) {
                    actorName = theActor.name;
                }
                HistoryParams h = new HistoryParams() {
                    person = actorName,
                    text = question.isInstructions ? question.textNative(theActorIsMale, gameConfigModel.isMale) : question.textInstructed(theActorIsMale, gameConfigModel.isMale)
                };

                dispatcher.Dispatch("COMMAND_ADD_MESSAGE_TO_HISTORY", h);
            }
            ConversationUIParams param = new ConversationUIParams {
                mode = ConversationUIMode.CHOICE,
                question = question,
                correctAnswers = new List<ScriptContentVO> { correctAnswer },
                incorrectAnswers = incorrectAnswers,
                inputIndex = getInputIndex(),
                inputCount = getInputCount(),
                speaker = theActor,
                playerIsMale = gameConfigModel.isMale,
                shuffle = doShuffle,
                instructions = instructions
            };

            // When there is an activity with no active mod, the seed is this action's hash code;
            // otherwise it is the params object's hash code.
            if (model.activityState != null && !model.activityState.IsModActive()) {
                param.randomSeed = GetHashCode();
            } else {
                param.randomSeed = param.GetHashCode();
            }

            // Logs the prompt only when a question is set, like the guarded block below.
            if (question != null) {
                LogPrompt(question.id);
            }

            List<string> textVals = new List<string>();
            // The correct answer comes first, then the incorrect answers in list order, regardless
            // of the shuffle flag.
            textVals.Add(correctAnswer.textInstructed(theActorIsMale, gameConfigModel.isMale));
            foreach (ScriptContentVO c in incorrectAnswers) {
                textVals.Add(c.textInstructed(theActorIsMale, gameConfigModel.isMale));
            }

            Globals.Instance.Set("runtime.adv.mode", "choice");
            Globals.Instance.Set("runtime.adv.options", textVals);

            dispatcher.Dispatch("SHOW_CONVERSATION_UI", param);

            if (question != null) {
                // The gender flags are actor first because the actor voices the question. The
                // answer handlers reverse them.
                string subtitle_url = GetAudioUrl(question, theActorIsMale, gameConfigModel.isMale);
                string face_url = GetFaceAnimUrl(question, theActorIsMale, gameConfigModel.isMale);
                string text = question.isInstructions ? question.textNative(theActorIsMale, gameConfigModel.isMale) : question.textInstructed(theActorIsMale, gameConfigModel.isMale);

                dispatcher.Dispatch("COMMAND_SET_SUBTITLE_VOICE", new SubtitleVO {
                    text = text,
                    url = subtitle_url,
                    faceAnimActor = theActor,
                    faceAnimURL = face_url
                });
            }
            return true;
        }

        protected override void onAnswered(IEvent evt) {
            int i=(int)(evt.data);
			if(model.freezeQuestions) {
				return;
			}
            // Frozen answers are dropped before this point, so answerIndex stays NOT_ANSWERED and
            // onBothComplete ignores them.
            answerIndex = i;

            dispatcher.Dispatch("PAUSE_CONVERSATION");

            string subtitle_url = null;
            string face_url = null;

            //The action can't set it's own data, it could have happened before the player responded, 
            //But it needs the index == 0 to tell the player if they picked the right thing, so we set it here
            scriptElement.DoAccuracyScore(isCorrectAnswer);

            if (isCorrectAnswer && correctAnswer != null) {
                subtitle_url = GetAudioUrl(correctAnswer, gameConfigModel.isMale, theActorIsMale);
                face_url = GetFaceAnimUrl(correctAnswer, gameConfigModel.isMale, theActorIsMale);
                if (question != null) {
                    ShellExecuter.Instance.Execute("grant_words " + question.textInstructed(gameConfigModel.isMale, theActorIsMale));
                }
                ShellExecuter.Instance.Execute("grant_words " + correctAnswer.textInstructed(gameConfigModel.isMale, theActorIsMale));
                ShellExecuter.Instance.Execute("play_words");
            } else if (!isCorrectAnswer && incorrectAnswers != null && incorrectAnswers.Count > i && incorrectAnswers[i] != null) {
                subtitle_url = GetAudioUrl(incorrectAnswers[i], gameConfigModel.isMale, theActorIsMale);
                face_url = GetFaceAnimUrl(incorrectAnswers[i], gameConfigModel.isMale, theActorIsMale);
            }

            // The audio wait is set only when a URL exists. Otherwise completion is checked
            // immediately, as if the audio had already ended.
            _audioFeedbackWait = false;
            if (!string.IsNullOrEmpty(subtitle_url)) {
                _audioFeedbackWait = true;
                dispatcher.Dispatch("COMMAND_PLAY_AUDIO", subtitle_url);
            }else {
                onResponseAudioComplete(null);
            }

        }

        /// <summary>
        /// Either this handler or the audio handler may run last; whichever clears the final wait
        /// flag calls onBothComplete.
        /// </summary>
        protected override void onFeedbackEndWait(IEvent evt) {
            _visualFeedbackWait = false;
            if(!_audioFeedbackWait && !_visualFeedbackWait ) {
                onBothComplete();
            }
        }

        protected override void onResponseAudioComplete(IEvent evt) {
            _audioFeedbackWait = false;
            if(!_audioFeedbackWait && !_visualFeedbackWait ) {
                onBothComplete();
            }
        }

        private void onBothComplete() {
            // Guards against feedback or audio completion arriving before any answer has been
            // chosen.
            if(answerIndex == NOT_ANSWERED) {
                return;
            }

			if (isCorrectAnswer) {
				HistoryParams h = new HistoryParams() {
					person = "You",
					text = correctAnswer.isInstructions ? correctAnswer.textNative(gameConfigModel.isMale, theActorIsMale) : correctAnswer.textInstructed(gameConfigModel.isMale, theActorIsMale)
				};

				dispatcher.Dispatch("COMMAND_ADD_MESSAGE_TO_HISTORY", h);

                dispatcher.Dispatch("ANSWER_RECORDED", true);

                Globals.Instance.Set("runtime.adv.error", AdvVoiceRecorder.ButtonVisibility.enabled);
			} else {
				dispatcher.Dispatch("ANSWER_RECORDED", false);
                // Stores the incorrect index, for example 1 for incorrectAnswers[1].
                globalsService.Set(AdvGlobals.LastIncorrectAnswerIndex, answerIndex);
			}

            if (model.activeGoal != null) {
                // Passes 1 for a correct and 2 for an incorrect answer, along with the chosen
                // answer's id. An index beyond incorrectAnswers gives a null id.
                LogComplete(isCorrectAnswer ? 1 : 2, question != null ? question.id : null, ((isCorrectAnswer) ? correctAnswer.id : (answerIndex < incorrectAnswers.Count) ? incorrectAnswers[answerIndex].id : null));
            } else {
                string mod_string = "NORMAL";
                if (model.activityState != null) {
                    mod_string = model.activityState.GetActiveMod();
                }

                string _id_string = "UNKNOWN";
                _id_string = model.id;

                dispatcher.Dispatch("COMMAND_LOG_FATAL", new LogFatalParams {
                    DebugMessage = "State seems to be messed up - could not find active goal, but we're in the middle of one.  Bug?",
                    AdventureModType = mod_string,
                    AdventureActivityID = _id_string
                });
            }
            globalsService.Set(AdvGlobals.LastCorrectAnswer, isCorrectAnswer);

            dispatcher.Dispatch("UNPAUSE_CONVERSATION");

            // Listeners are removed and the UI hidden here, so later events no longer reach this
            // action.
            CleanUp(true);
        }
    }
}
