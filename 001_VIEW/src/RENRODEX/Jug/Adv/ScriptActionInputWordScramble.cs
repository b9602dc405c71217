/*
 * Runs a word scramble in which the player builds a target answer from word tiles mixed with
 * distractors. Execute writes the question to history and hands the words, distractors and target
 * to the conversation UI. Through the shared Globals store it also publishes the mode, the option
 * texts and the correct answer text. onAnswered scores the answer and, when it is correct, grants
 * words and plays the correct answer's audio while listening for RESPONSE_AUDIO_COMPLETE.
 * onResponseAudioComplete then records history and the result, unpauses and cleans up once visual
 * feedback has also ended.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class ScriptActionInputWordScramble : ScriptActionInputBase
	{
		public const string ActionKey = "input_wordscramble";
		
		public ScriptActionInputWordScramble(ActorVO actor, 
		                                   ScriptActionParam p1, ScriptActionParam p2, ScriptActionParam p3, ScriptActionParam p4, ScriptActionParam p5) 
			: base(actor, p1, p2, p3, p4, p5) 
		{
			theActor = actor;

			// Parameters map by position to GetActionParamType: question, target answer, words,
			// distractors and instructions.
			question = p1.ScriptContent;
			correctAnswer = p2.ScriptContent;
			words = p3.ScriptContents;
			distractors = p4.ScriptContents;
			instructions = p5.ScriptContent;
			
			// Passed to the UI as its shuffle flag.
			doShuffle = true;
		}		
		
		/// <summary>
		/// Gives the expected type of each constructor parameter by position; indices outside 0 to
		/// 4 give null.
		/// </summary>
		public static Type GetActionParamType(int index)
		{
			switch(index)
			{
			case 0:
				return typeof(ScriptContentVO);
			case 1:
				return typeof(ScriptContentVO);
			case 2:
				return typeof(List<ScriptContentVO>);
			case 3:
				return typeof(List<ScriptContentVO>);
			case 4:
				return typeof(ScriptContentVO);
			}
			return null;
		}

		// Parameters
		private List<ScriptContentVO> words {get; set;}
		private List<ScriptContentVO> distractors {get; set;}
		
		/// <summary>
		/// A question is not required by this check; later code skips what needs one.
		/// </summary>
		protected override bool ValidateParams() 
		{
			//check for valid question
			return (correctAnswer != null) && (words != null && words.Count > 0);
		}
		
		protected override bool Execute() 
		{
			base.Execute();
			
			if (theActor != null)
			{
				theActorIsMale = theActor.isMale;
			}
			
			// The question is optional here. With one, it is logged to history under the actor's
			// name, or a null speaker when there is no actor.
			if (hasQuestion)
			{
				string speakerName = null;
				if (theActor != null)
				{
					speakerName = theActor.name;
				}
				HistoryParams historyParams = new HistoryParams();
				historyParams.person = speakerName;
				historyParams.text = question.textInstructed(theActorIsMale, gameConfigModel.isMale);
				dispatcher.Dispatch(ControllerEvent.ADD_MESSAGE_TO_HISTORY, historyParams);
			}
			
			ConversationUIParams conversationParams = new ConversationUIParams();
			conversationParams.mode = ConversationUIMode.WORDSCRAMBLE;
			conversationParams.question = question;
			conversationParams.wordScrambleCorrectAnswer = correctAnswer;
			// The tile words go in as correct answers and the distractors as incorrect ones, while
			// the target sentence is passed in its own field.
			conversationParams.correctAnswers = words;
			conversationParams.incorrectAnswers = distractors;
			conversationParams.inputIndex = getInputIndex();
			conversationParams.inputCount = getInputCount();
			conversationParams.speaker = theActor;
			conversationParams.playerIsMale = gameConfigModel.isMale;
			conversationParams.shuffle = doShuffle;
			conversationParams.instructions = instructions;

			// log prompt
			if (question != null)
			{
				// Both prompt logging and question playback are guarded because a question may be
				// missing.
				LogPrompt(question.id);
			}

			//Set the global scramble flag
			if (model.activity.is_assesment)
			{
				// Assessment activities publish a different mode string from regular ones.
				VIEW.RENRODEX.Common.Model.Globals.Instance.Set("runtime.adv.mode", "scrambleAssessment");
			}
			else
			{
				VIEW.RENRODEX.Common.Model.Globals.Instance.Set("runtime.adv.mode", "scramble");
			}

			//Build the scramble word string
			List<string> optionsList = new List<string>();
			// Options are the words followed by any distractors, each rendered with the actor's
			// gender first. For example, words {the, cat} and distractors {dog} give [the, cat,
			// dog].
			foreach (ScriptContentVO optionContent in words)
			{
				optionsList.Add(optionContent.textInstructed(theActorIsMale, gameConfigModel.isMale));
			}
			// Distractors may be null, in which case the options hold only the words.
			if(distractors != null)
			{
				foreach (ScriptContentVO optionContent in distractors)
				{
					optionsList.Add(optionContent.textInstructed(theActorIsMale, gameConfigModel.isMale));
				}
			}
			VIEW.RENRODEX.Common.Model.Globals.Instance.Set("runtime.adv.options", optionsList);

			//Sets the correct answer
			VIEW.RENRODEX.Common.Model.Globals.Instance.Set("runtime.adv.scrambleCorrect", correctAnswer.textInstructed(theActorIsMale, gameConfigModel.isMale));
			

			dispatcher.Dispatch (ControllerEvent.SHOW_CONVERSATION_UI, conversationParams);
			
			// play question
			if (question != null)
			{
				string audioUrl = GetAudioUrl(question, theActorIsMale, gameConfigModel.isMale);
				string animUrl = GetFaceAnimUrl(question, theActorIsMale, gameConfigModel.isMale);
				string subtitleText = question.textInstructed (theActorIsMale, gameConfigModel.isMale);
				dispatcher.Dispatch(ControllerEvent.SET_SUBTITLE_VOICE, 
				                    new SubtitleVO(){text = subtitleText, url = audioUrl, faceAnimActor = theActor, faceAnimURL = animUrl});
			}
			
			return true;
		}

		
		
		protected override void onAnswered(IEvent evt)
		{
			int ind = (int)evt.data;
			
			// While questions are frozen, the answer is ignored before any pause or scoring.
			if(model.freezeQuestions)
			{
				return;
			}
			answerIndex = ind;
			
			//Pause conversation immediately after pressing a button
			dispatcher.Dispatch(ControllerEvent.PAUSE_CONVERSATION);
			
			string audioUrl = null;
			string animUrl = null;
			
			scriptElement.DoAccuracyScore(isCorrectAnswer);

			// Feedback audio is looked up only for a correct answer. Here the player's gender flag
			// is passed first.
			if (isCorrectAnswer && correctAnswer != null)
			{
				audioUrl = GetAudioUrl(correctAnswer, gameConfigModel.isMale, theActorIsMale);       
				animUrl = GetFaceAnimUrl(correctAnswer, gameConfigModel.isMale, theActorIsMale);
				
				//Grants the words
				if (question != null)
				{
					ShellExecuter.Instance.Execute("grant_words " + question.textInstructed(gameConfigModel.isMale, theActorIsMale), null);
				}
				ShellExecuter.Instance.Execute("grant_words " + correctAnswer.textInstructed(gameConfigModel.isMale, theActorIsMale), null);
				ShellExecuter.Instance.Execute("play_words", null);
			}
			// With a URL, completion waits for RESPONSE_AUDIO_COMPLETE; the HasListener check
			// keeps repeated answers from adding the handler twice. With no URL, including every
			// incorrect answer, completion runs at once.
			if(!string.IsNullOrEmpty(audioUrl))
			{
				_audioFeedbackWait = true;
				
				if (!dispatcher.HasListener (ControllerEvent.RESPONSE_AUDIO_COMPLETE, onResponseAudioComplete))
				{
					dispatcher.AddListener (ControllerEvent.RESPONSE_AUDIO_COMPLETE, onResponseAudioComplete);
				}
				
				dispatcher.Dispatch (ControllerEvent.PLAY_AUDIO, audioUrl);
			}
			else
			{
				onResponseAudioComplete (null);
			}
		}
		
		protected override void onFeedbackEndWait(IEvent evt)
		{
			// Clearing this flag ends the visual wait; completion runs now only if audio feedback
			// has already ended.
			_visualFeedbackWait = false;
			
			if (!_audioFeedbackWait)
			{
				onResponseAudioComplete(null);
			}
		}
		
		protected override void onResponseAudioComplete(IEvent evt)
		{
			_audioFeedbackWait = false;
			
			if (_visualFeedbackWait)
			{
				return;
			}
			
			if (isCorrectAnswer)
			{
				HistoryParams historyParams = new HistoryParams();
				historyParams.person = "You";
				historyParams.text = correctAnswer.textInstructed(gameConfigModel.isMale, theActorIsMale);
				dispatcher.Dispatch(ControllerEvent.ADD_MESSAGE_TO_HISTORY, historyParams);
				
				dispatcher.Dispatch(ControllerEvent.ANSWER_RECORDED, true);
				
				// A correct answer also sets the error button visibility global to enabled.
				VIEW.RENRODEX.Common.Model.Globals.Instance.Set("runtime.adv.error", AdvVoiceRecorder.ButtonVisibility.enabled);
			}
			else
			{
				dispatcher.Dispatch(ControllerEvent.ANSWER_RECORDED, false);			
			}
			// The question id may be null here, while the correct answer id is always passed.
			LogComplete(isCorrectAnswer ? 1 : 2, question != null ? question.id : null, correctAnswer.id);
			
			globalsService.Set(AdvGlobals.LastCorrectAnswer, isCorrectAnswer);
			
			// Could unpause when we give feedback (start response_audio),
			// but seems sluggish, so we'll unpause when feedback is over (don't wait for response_audio).
			dispatcher.Dispatch(ControllerEvent.UNPAUSE_CONVERSATION);
			
			CleanUp(true);
		}
	}
}
