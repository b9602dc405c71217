/*
 * Connects the conversation panel view with the context event bus. OnRegister initializes the view
 * and relays the view's answer, feedback, rating and audio events outward as ANSWER_CHOSEN,
 * FEEDBACK_* and PLAY_LAST_AUDIO. It also listens for the show, hide, pause, answer and goal
 * events that drive the view. Between showings it keeps the last wrong word scramble answer as a
 * pipe-joined index string in the WSCurrentSentenceIndices global and hands it to the view on the
 * next show. View updates are skipped while the model has no active goal or script element.
 */
namespace VIEW.RENRODEX.Jug.Adv
{
	using System.Collections.Generic;
	using UnityEngine;

	using strange.extensions.mediation.impl;
	using strange.extensions.dispatcher.eventdispatcher.api;

	using VIEW.RENRODEX.Common;
	using VIEW.RENRODEX.Common.Model;

	using VIEW.RENRODEX.Jug.Common;

	public class ConversationUIMediator : EventMediator
	{
		[Inject]
		public ConversationUIView view { get; set; }
		[Inject]
		public IAdvModel model { get; set; }
		[Inject]
		public IGlobalVarService globalsService { get; set; }
		[Inject]
		public IGameConfigModel gameConfigModel { get; set; }

		/// <summary>
		/// Ratings are forwarded only while this flag is false.
		/// </summary>
		private bool ratingDispatched = false;

		public override void OnRegister()
		{
			view.init();
			view.dispatcher.AddListener("CORRECT_ANSWER_EVENT", onViewCorrectAnswer);
			view.dispatcher.AddListener("FEEDBACK_BEGIN_EVENT", onFeedbackBegin);
			view.dispatcher.AddListener("FEEDBACK_COMPLETE_EVENT", onFeedbackComplete);
			view.dispatcher.AddListener("INCORRECT_ANSWER_EVENT", onViewIncorrectAnswer);
			view.dispatcher.AddListener("CORRECT_WORD_SCRAMBLE_ANSWER_EVENT", onViewWSCorrectAnswer);
			view.dispatcher.AddListener("INCORRECT_WORD_SCRAMBLE_ANSWER_EVENT", onViewWSIncorrectAnswer);
			view.dispatcher.AddListener("PLAY_LAST_AUDIO_EVENT", onViewPlayLastAudio);
			view.dispatcher.AddListener("RATING_ANSWER_EVENT", onViewRated);

			dispatcher.AddListener("SHOW_CONVERSATION_UI", onShowUI);
			dispatcher.AddListener("HIDE_CONVERSATION_UI", onHideUI);
			dispatcher.AddListener("GOAL_DISENGAGED", onDisengage);
			dispatcher.AddListener("MODEL_READY", onDataLoaded);
			dispatcher.AddListener("ANSWER_RECORDED", onAnswered);
			dispatcher.AddListener("PROMPT_COMPLETE", onPromptComplete);
			dispatcher.AddListener("MODEL_GOAL_COMPLETED", onConversationComplete);
			dispatcher.AddListener("PAUSE_CONVERSATION", onPause);
			dispatcher.AddListener("UNPAUSE_CONVERSATION", onUnpause);
			dispatcher.AddListener("MODEL_TRANSLATES_CHANGED", onTranslatesChanged);

			// Called once directly so the view shows the translate count before any change event
			// arrives.
			onTranslatesChanged();

			// Clears stored word scramble indices so a new conversation starts without a previous
			// wrong answer.
			globalsService.Set("WSCurrentSentenceIndices", string.Empty);
		}

		public override void OnRemove()
		{
			view.dispatcher.RemoveListener("FEEDBACK_BEGIN_EVENT", onFeedbackBegin);
			view.dispatcher.RemoveListener("FEEDBACK_COMPLETE_EVENT", onFeedbackComplete);
			view.dispatcher.RemoveListener("CORRECT_ANSWER_EVENT", onViewCorrectAnswer);
			view.dispatcher.RemoveListener("INCORRECT_ANSWER_EVENT", onViewIncorrectAnswer);
			view.dispatcher.RemoveListener("RATING_ANSWER_EVENT", onViewRated);
			view.dispatcher.RemoveListener("PLAY_LAST_AUDIO_EVENT", onViewPlayLastAudio);

			dispatcher.RemoveListener("SHOW_CONVERSATION_UI", onShowUI);
			dispatcher.RemoveListener("HIDE_CONVERSATION_UI", onHideUI);
			dispatcher.RemoveListener("GOAL_DISENGAGED", onDisengage);
			dispatcher.RemoveListener("MODEL_READY", onDataLoaded);
			dispatcher.RemoveListener("ANSWER_RECORDED", onAnswered);
			dispatcher.RemoveListener("PROMPT_COMPLETE", onPromptComplete);
			dispatcher.RemoveListener("MODEL_GOAL_COMPLETED", onConversationComplete);
			dispatcher.RemoveListener("PAUSE_CONVERSATION", onPause);
			dispatcher.RemoveListener("UNPAUSE_CONVERSATION", onUnpause);
			dispatcher.RemoveListener("MODEL_TRANSLATES_CHANGED", onTranslatesChanged);
		}

		private void onDataLoaded()
		{
			view.isLoading = false;
		}

		private void onShowUI(IEvent evt)
		{
			if (model.activeGoal == null)
			{
				// With no active goal, the fatal log carries the active mod (or NORMAL when no
				// activity state exists) plus the model id, and the panel is not shown.
				string adventureType = "NORMAL";
				if (model.activityState != null)
				{
					adventureType = model.activityState.GetActiveMod();
				}
				string activityId = "UNKNOWN";
				activityId = model.id;
				dispatcher.Dispatch("COMMAND_LOG_FATAL", new LogFatalParams() { DebugMessage = "Could not determine active goal", AdventureModType = adventureType, AdventureActivityID = activityId });
				return;
			}

			//Get the data
			ConversationUIParams data = evt.data as ConversationUIParams;
			// Previous wrong word scramble indices ride along in the params so the view gets them
			// with the rest of the data; audio plays on this first fill.
			GlobalVar tempVar = globalsService.Get("WSCurrentSentenceIndices");
			if (tempVar != null)
			{
				data.wordScramblePreviousAnswerIndices = tempVar.stringVar;
			}

			view.visible = true;
			SetViewData(data, true);
		}
		private void onHideUI()
		{
			view.reset();
			view.visible = false;
		}

		private void onDisengage()
		{
			// Leaving the goal drops any stored indices before hiding.
			globalsService.Set("WSCurrentSentenceIndices", string.Empty);
			onHideUI();
		}

		public void onViewPlayLastAudio(IEvent evt)
		{
			dispatcher.Dispatch("PLAY_LAST_AUDIO");
		}

		public void onViewCorrectAnswer(IEvent evt)
		{
			// A correct answer is sent as the fixed choice -1, while wrong answers and ratings
			// pass the view's event data through.
			dispatcher.Dispatch("ANSWER_CHOSEN", -1);
		}

		public void onFeedbackBegin(IEvent evt)
		{
			// Re-dispatches the view's event under the same name on the context dispatcher.
			dispatcher.Dispatch("FEEDBACK_BEGIN_EVENT");
		}

		public void onFeedbackComplete(IEvent evt)
		{
			dispatcher.Dispatch("FEEDBACK_COMPLETE_EVENT");
		}

		public void onViewIncorrectAnswer(IEvent evt)
		{
			dispatcher.Dispatch("ANSWER_CHOSEN", evt.data);
		}

		public void onViewWSCorrectAnswer(IEvent evt)
		{
			globalsService.Set("WSCurrentSentenceIndices", string.Empty);
		}

		public void onViewRated(IEvent evt)
		{
			if (!ratingDispatched)
			{
				dispatcher.Dispatch("ANSWER_CHOSEN", evt.data);
			}
		}

		public void onViewWSIncorrectAnswer(IEvent evt)
		{
			List<int> indices = evt.data as List<int>;
			if (indices == null)
			{
				Debug.LogError("Could not get WS incorrect sentence indices from ConversationUIView");
				return;
			}
			// For indices [2, 0, 3] the stored string is 2|0|3. Assessments store an empty string
			// instead, so no previous answer carries into the next showing.
			string indicesStr = string.Join("|", indices.ConvertAll<string>(i => { return i.ToString(); }).ToArray());

			//Handle previous indices
			if (!model.activity.is_assesment)
			{
				globalsService.Set("WSCurrentSentenceIndices", indicesStr);
			}
			else
			{
				globalsService.Set("WSCurrentSentenceIndices", string.Empty);
			}
		}

		public void onPromptComplete()
		{
			// Refreshes the view with null params and no audio once the prompt finishes.
			SetViewData(null, false);
		}

		public void onAnswered(IEvent evt)
		{
			SetViewData(null, false);
		}

		public void onConversationComplete()
		{
			onDisengage();
		}
		private void onPause()
		{
			// Pausing disables the panel's buttons; unpausing re-enables them.
			view.SetButtonsEnabled(false);
		}

		private void onUnpause()
		{
			view.SetButtonsEnabled(true);
		}


		private void onAddHistory(IEvent evt)
		{
			// Only non-empty strings reach the history; null or other data types are dropped by
			// the as cast.
			string str = evt.data as string;
			if (!string.IsNullOrEmpty(str))
			{
				view.AddMessageToHistory(str);
			}

		}

		private void SetViewData(ConversationUIParams cParams, bool playAudio)
		{
			// Both the goal and the current script element must exist, otherwise the view is left
			// as it is; the cheat setting goes along to the view.
			if (model.activeGoal == null || model.activeScriptElement == null)
			{
				return;
			}

			view.setData(cParams, playAudio, gameConfigModel.cheat);
		}

		private void onTranslatesChanged()
		{
			view.SetTranslates(model.remainingTranslates);
		}
	}
}
