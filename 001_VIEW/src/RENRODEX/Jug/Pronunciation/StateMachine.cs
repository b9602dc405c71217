/*
 * Drives the pronunciation activity through Intro, MicInactive, ChangeFocus, Gameplay, Complete
 * and Error, keeping the current state in the OVERALL_STATE global. A single instance subscribes
 * to dispatcher events sent by buttons and gameplay. Each handler checks that the current state
 * allows the step and logs an error otherwise. Entering gameplay focuses the actor and requests
 * the prompt audio. Finishing gameplay counts the completion and, on the first completion, updates
 * the map and queues the reward.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
	public sealed partial class StateMachine 
	{
		// 1) instance
		private static StateMachine instance = new StateMachine();
		
		public enum State { Intro, Gameplay, Complete, ChangeFocus, Error, MicInactive };

		// Sync non changing referenece values
		private StateMachine()
		{
		// 4) init non changing references
			Dispatcher.Instance.AddListener("INTRO_COMPLETE", OnIntroComplete);
			// These subscriptions, together with INTRO_COMPLETE above, are made once when the
			// static instance is created, and this class never removes them.
			Dispatcher.Instance.AddListener("CHANGE_FOCUS_CONFIRM", OnFocusedPhonemeConfirmed);
			Dispatcher.Instance.AddListener("GAMEPLAY_COMPLETE", OnGameplayComplete);
			Dispatcher.Instance.AddListener("CHANGING_FOCUS_PHONEME", OnFocusedPhonemeChanged);
			Dispatcher.Instance.AddListener("RECOGNIZER_ERROR", OnRecognizerError);
			Dispatcher.Instance.AddListener("INACTIVE_MIC_ACK", OnInactiveMicAcknowledged);
		}
	    
	    public static StateMachine Instance
	    {
		    get
		    {
			    return instance;
		    }
	    }

        public void Reset()
        {
			// Returns the machine to Intro, the only state from which OnIntroComplete proceeds.
			Globals.Instance.Set(PronunciationVars.OVERALL_STATE, StateMachine.State.Intro);
		}

        public void OnIntroComplete()
        {
			if (Globals.Instance.Get<StateMachine.State>(PronunciationVars.OVERALL_STATE) == StateMachine.State.Intro)
			{
				// With no active microphone, the learner must acknowledge it first;
				// INACTIVE_MIC_ACK then resumes through ChangeBasedOnData.
				if(!MicrophoneData.Instance.MicActive)
				{
					Globals.Instance.Set(PronunciationVars.OVERALL_STATE, StateMachine.State.MicInactive);//microphone not active
				}
				else
				{
					ChangeBasedOnData();
				}
			}
			else
			{
				Debug.LogError("Pronunciation: Calling OnIntroComplete while in the wrong state: "+Globals.Instance.Get<StateMachine.State>(PronunciationVars.OVERALL_STATE));
			}
			// Analytics is reported even when the state check above failed.
			PronunciationAnalytics.Instance.PlayStart();
        }


		public void OnFocusedPhonemeChanged()
		{
            if (Globals.Instance.Get<StateMachine.State>(PronunciationVars.OVERALL_STATE) == StateMachine.State.Gameplay)
			{
				Globals.Instance.Set(PronunciationVars.OVERALL_STATE, StateMachine.State.ChangeFocus);
			}
			else
			{
				Debug.LogError("Pronunciation: Calling OnFocusedPhonemeChanged while in the wrong state: "+Globals.Instance.Get<StateMachine.State>(PronunciationVars.OVERALL_STATE));
			}
		}

		public void OnFocusedPhonemeConfirmed()
		{
			if (Globals.Instance.Get<StateMachine.State>(PronunciationVars.OVERALL_STATE) == StateMachine.State.ChangeFocus)
			{
				// Save off progress so the constel black out effect has a way better chance of working
				Data.AppendNextLearnedPhoneme();
				// Advance a step and move on
				Data.Advance();

	            // Runs after the Data calls, so the actor and prompt dispatched there reflect the
	            // data after Advance.
	            MoveToGamePlay();
			}
			else
			{
				Debug.LogError("Pronunciation: Calling OnIntroComplete while in the wrong state: "+Globals.Instance.Get<StateMachine.State>(PronunciationVars.OVERALL_STATE));
			}
		}

		public void OnGameplayComplete()
		{
			if (Globals.Instance.Get<StateMachine.State>(PronunciationVars.OVERALL_STATE) == StateMachine.State.Gameplay)
			{
				// Progress is counted before the state becomes Complete, so listeners on
				// OVERALL_STATE already see the new completion count.
				OnComplete();
				Globals.Instance.Set(PronunciationVars.OVERALL_STATE, StateMachine.State.Complete);
			}
			else
			{
				Debug.LogError("Pronunciation: Calling OnGameplayComplete while in the wrong state: "+Globals.Instance.Get<StateMachine.State>(PronunciationVars.OVERALL_STATE));
			}
			// Also reported when the state check failed.
			PronunciationAnalytics.Instance.PlayComplete();
		}

        private void ChangeBasedOnData()
        {
			Data.Refresh();

			// A phoneme item goes first through the ChangeFocus confirmation; any other item goes
			// straight to Gameplay.
			if (Data.IsPhoneme())
			{
				Globals.Instance.Set(PronunciationVars.OVERALL_STATE, StateMachine.State.ChangeFocus);
			}
			else
			{
				MoveToGamePlay();
			}
		}

		private void MoveToGamePlay()
		{
			// The state is set before the dispatches, so their listeners already observe Gameplay.
			Globals.Instance.Set(PronunciationVars.OVERALL_STATE, StateMachine.State.Gameplay);

			Dispatcher.Instance.Dispatch("FOCUS_ACTOR", Data.Actor);
			Dispatcher.Instance.Dispatch("PLAY_PROMPT_AUDIO");
		}

		public void OnRecognizerError()
		{
            string activityId = Globals.Instance.Get<string>(PronunciationVars.ACTIVITY_ID);

			// Accepted from any state, unlike the other handlers; it then posts map_advance for
			// the current activity to the map.
			Globals.Instance.Set(PronunciationVars.OVERALL_STATE, StateMachine.State.Error);

			PostOffice.Instance.Post("map", "map_advance true " + activityId);
		}

		private void OnInactiveMicAcknowledged()
		{
			if (Globals.Instance.Get<StateMachine.State>(PronunciationVars.OVERALL_STATE) == StateMachine.State.MicInactive)
			{
				ChangeBasedOnData();
			}
			else
			{
				Debug.LogError("Pronunciation: Calling OnInactiveMicAcknowledged while in the wrong state: "+Globals.Instance.Get<StateMachine.State>(PronunciationVars.OVERALL_STATE));
			}
		}


		private void OnComplete()
		{
			Data.UpdateTotalPhonemeCount();

			// Activity global complete 
			string activityId = Globals.Instance.Get<string>(PronunciationVars.ACTIVITY_ID);

			// For example, activity "a1" gives the key "progress.activities.a1.complete_count".
			string progressActivityId = PronunciationVars.ACTIVITY_PROGRESS_PREFIX + activityId + PronunciationVars.ACTIVITY_PROGRESS_COUNT;
			PersistenceShim.Instance.Persist(progressActivityId, null, false);

			// Example: a stored count of 0 becomes 1 and takes the first-time branch below, while
			// a later completion reaching 2 skips it.
			int numCompletions = Globals.Instance.Get<int>(progressActivityId);
			numCompletions++;
			Globals.Instance.Set(progressActivityId, numCompletions);
			
			// Check if this is the first activity we have completed. If so fire off the reward and lock us out
			// Also send a message to the map so we can play the "I completed" bubble since we have locked ourselves out
			if(numCompletions == 1)
			{
				// Posts map_focus with false, queues the sheet's first_time_reward string on a new
				// Shell, then posts map_advance.
				PostOffice.Instance.Post("map", "map_focus " + activityId + " false");

				Shell shell = new Shell();
				string rewardName = PronunciationVars.ACTIVITY_JUG_SHEET_PREFIX + activityId + PronunciationVars.ACTIVITY_JUG_SHEET_REWARD;
				shell.Queue(Globals.Instance.Get<string>(rewardName));

				PostOffice.Instance.Post("map", "map_advance true " + activityId);
			}
		}
    }
}
