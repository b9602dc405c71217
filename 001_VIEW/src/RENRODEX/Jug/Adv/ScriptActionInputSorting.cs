/*
 * Runs a sorting exercise in which the player places words into named categories, then records
 * whether the sort was right. The constructor pairs each category with the word group at the same
 * index, keyed by the category's text, and then adds the distractors under a fixed key. Execute
 * passes that map, the flat list of accepted words and the distractors to the conversation UI, and
 * voices the question. When an answer arrives, onAnswered scores it and builds a summary of the
 * right groupings. On a correct answer it also grants the words, then calls
 * onResponseAudioComplete, which writes history, reports the result, unpauses and cleans up.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
	public class ScriptActionInputSorting : ScriptActionInputBase
	{
		public const string ActionKey = "input_sorting";
		/// <summary>
		/// Dictionary key that holds the distractor words. onAnswered writes this key into the
		/// answer summary but leaves its words out of it.
		/// </summary>
		public const string DISTRACTOR = "distractors";
		public const string SORTING_CORRECT_WORDS = "adventure.correctlySortedWords";
		
		public ScriptActionInputSorting(ActorVO actor, 
		                                  ScriptActionParam p1, ScriptActionParam p2, ScriptActionParam p3, ScriptActionParam p4, ScriptActionParam p5) 
			: base(actor, p1, p2, p3, p4, p5) 
		{
			theActor = actor;

			// Parameters map by position to the types GetActionParamType reports: question,
			// category labels, one word list per category, distractors and instructions.
			question = p1.ScriptContent;				
			categories = p2.ScriptContents;
			groupedWords = p3.categories;
			distractors = p4.ScriptContents;
			instructions = p5.ScriptContent;
			
			// For ordering the words - user gets a chance to select in any order, but it gets shuffled in the Conversation UI.
			doShuffle = true;
			// Flat list of the words of every accepted category, handed to the UI as the correct
			// answers.
			words = new List<ScriptContentVO>();
			// A count mismatch only logs a warning. The loop keeps only the categories that have a
			// word group at the same index, so with 3 categories and 2 groups the third category
			// is dropped.
			if (categories.Count != groupedWords.Count)
			{
				Debug.LogWarning("Sorting categories (" + categories.Count + ") does not match word groups (" + groupedWords.Count + ")");
			}
			sortedWords = new Dictionary<string, List<ScriptContentVO>>();
			for (int i = 0; i < categories.Count; i++)
			{
				//limit number of groups to length of words groups list
				if (i < groupedWords.Count)
				{
					// Categories are keyed by their text rendered with both gender flags true. A
					// later category with the same text is skipped with a warning, so its words
					// reach neither the map nor the flat list.
					if (!sortedWords.ContainsKey(categories[i].textInstructed(true, true)))
					{
						words.AddRange(groupedWords[i]);
						sortedWords.Add(categories[i].textInstructed(true, true), groupedWords[i]);
					}
					else
					{
						Debug.LogWarning("Two sorting categories are the same");
					}
				}
			}
			//add distractors
			sortedWords.Add(DISTRACTOR, p4.ScriptContents);
		}		
		
		/// <summary>
		/// Gives the expected type of each constructor parameter by position; any index outside 0
		/// to 4 yields null.
		/// </summary>
		public static Type GetActionParamType(int index)
		{
			switch(index)
			{
			case 0:
				return typeof(ScriptContentVO);
			case 1:
				return typeof(List<ScriptContentVO>);
			case 2:
				return typeof(List<List<ScriptContentVO>>);
			case 3:
				return typeof(List<ScriptContentVO>);
			case 4:
				return typeof(ScriptContentVO);
			}
			return null;
		}

		// Parameters
		private List<ScriptContentVO> categories {get; set;}
		private List<List<ScriptContentVO>> groupedWords {get; set;}
		private Dictionary<string, List<ScriptContentVO>> sortedWords {get; set;}
		private List<ScriptContentVO> words {get; set;}
		private List<ScriptContentVO> distractors { get; set; }

		private string correctAnswers {get; set;}
		
		protected override bool ValidateParams() 
		{
			// Needs a question plus at least one category and one word group; distractors and
			// instructions may be absent.
			return (question != null && categories != null && categories.Count > 0 && groupedWords != null && groupedWords.Count > 0);
		}
		
		protected override bool Execute() 
		{
			base.Execute();
			
			if (theActor != null)
			{
				// Without an actor, theActorIsMale keeps whatever value it already holds.
				theActorIsMale = theActor.isMale;
			}
			
			// Writes the question to the conversation history, with the actor's name as speaker or
			// a null speaker when there is no actor.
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
			conversationParams.mode = ConversationUIMode.SORTING;
			conversationParams.question = question;
			conversationParams.sortingAnswers = sortedWords;
			conversationParams.correctAnswers = words;
			conversationParams.incorrectAnswers = distractors;
			conversationParams.inputIndex = getInputIndex();
			conversationParams.inputCount = getInputCount();
			conversationParams.speaker = theActor;
			conversationParams.playerIsMale = gameConfigModel.isMale;
			conversationParams.shuffle = doShuffle;
			conversationParams.instructions = instructions;

			// log prompt
			LogPrompt(question.id);

			dispatcher.Dispatch (ControllerEvent.SHOW_CONVERSATION_UI, conversationParams);

			// play question
			if (question != null)
			{
				// Audio, face animation and subtitle all render the question with the actor's
				// gender flag first and the player's second.
				string audioUrl = GetAudioUrl(question, theActorIsMale, gameConfigModel.isMale);
				string animUrl = GetFaceAnimUrl(question, theActorIsMale, gameConfigModel.isMale);
				string subtitleText = question.textInstructed (theActorIsMale, gameConfigModel.isMale);
				dispatcher.Dispatch(ControllerEvent.SET_SUBTITLE_VOICE, new SubtitleVO(){text = subtitleText, url = audioUrl, faceAnimActor = theActor, faceAnimURL = animUrl});
			}
			
			return true;
		}

		protected override void onAnswered(IEvent evt)
		{
			int ind = (int)evt.data;
			
			// While questions are frozen, the answer is dropped without pausing, scoring or
			// recording anything.
			if(model.freezeQuestions)
			{
				return;
			}
			answerIndex = ind;
			
			//Pause conversation immediately after pressing a button
			dispatcher.Dispatch(ControllerEvent.PAUSE_CONVERSATION);

			scriptElement.DoAccuracyScore(isCorrectAnswer);

			//Check if the sorting order is correct against the data set
			correctAnswers = string.Empty;
			// wordsOutput collects every word in the map, distractors included, each followed by a
			// space. Here the player's gender flag is passed first. correctAnswers lists each
			// group as key, colon and its words joined by commas, with distractors giving only
			// their key. Example: Fruit {apple, pear} with no distractors produces the entries
			// "Fruit:apple,pear" and "distractors:", joined by a semicolon.
			string wordsOutput = string.Empty;
			foreach (KeyValuePair<string,List<ScriptContentVO>> group in sortedWords)
			{
				correctAnswers += group.Key + ":";
				//Build string of all words in correct group
				if(group.Value != null)
				{
					foreach (ScriptContentVO word in group.Value)
					{

						wordsOutput += word.textInstructed(gameConfigModel.isMale,theActorIsMale) + " ";
						if(group.Key != DISTRACTOR)
						{
							correctAnswers += word.textInstructed(gameConfigModel.isMale,theActorIsMale) + ",";
						}
					}
				}
				// Removes the group's trailing comma and appends a separator. The TrimEnd after
				// the loop removes only the final semicolon.
				correctAnswers = correctAnswers.TrimEnd(',');
				correctAnswers += ";";
			}
			correctAnswers = correctAnswers.TrimEnd(';');

			//Grants the words if we got all the categories right
			if (isCorrectAnswer && !string.IsNullOrEmpty(correctAnswers))
			{
				// On a correct sort, the question text and the full word string go to grant_words,
				// then play_words runs.
				ShellExecuter.Instance.Execute("grant_words " + question.textInstructed(gameConfigModel.isMale, theActorIsMale), null);
				ShellExecuter.Instance.Execute("grant_words " + wordsOutput, null);
				ShellExecuter.Instance.Execute("play_words", null);
			}
			// No response audio is played for this action, so completion is called at once. It
			// still returns early while visual feedback is pending.
			onResponseAudioComplete(null);

		}
		
		protected override void onFeedbackEndWait(IEvent evt)
		{
			// Visual and audio feedback each clear their own flag. Completion proceeds only when
			// both are false, so whichever ends last triggers it.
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
				// Shows the summary built in onAnswered, so this depends on onAnswered having run
				// first.
				historyParams.text = correctAnswers;;
				dispatcher.Dispatch(ControllerEvent.ADD_MESSAGE_TO_HISTORY, historyParams);
				
				dispatcher.Dispatch(ControllerEvent.ANSWER_RECORDED, true);
			}
			else
			{
				dispatcher.Dispatch(ControllerEvent.ANSWER_RECORDED, false);			
			}

			// Completion code 1 marks a correct answer and 2 an incorrect one.
			LogComplete(isCorrectAnswer ? 1 : 2, question.id);
			
			globalsService.Set(AdvGlobals.LastCorrectAnswer, isCorrectAnswer);
			
			// Could unpause when we give feedback (start response_audio),
			// but seems sluggish, so we'll unpause when feedback is over (don't wait for response_audio).
			dispatcher.Dispatch(ControllerEvent.UNPAUSE_CONVERSATION);
			
			CleanUp(true);
		}
	}

}
