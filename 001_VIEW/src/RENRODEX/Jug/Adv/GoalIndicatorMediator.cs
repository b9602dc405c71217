/*
 * Drives one in-world goal marker: it picks the marker's past, present or future look from the
 * adventure model and decides whether the marker may be shown at all. The marker is visible only
 * when the model's showGoalIndicators flag is set and the player has closed the quest status panel
 * at least once. That second fact is stored per activity in PersistenceModel. State and visibility
 * are computed at registration and again on SHOW_GOAL_INDICATORS_CHANGED. Clicking the marker logs
 * analytics and dispatches COMMAND_START_GOAL with the marker's goal ID.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Jug.Quest;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Adv {
	public class GoalIndicatorMediator : EventMediator {
		
		[Inject] 
		public GoalIndicatorView view { get; set; }
		
		[Inject] 
		public IAdvModel model { get; set; }
		
		[Inject] 
		public IQuestModel questModel { get; set; }
		
		[Inject] 
		public IAdvAnalyticsService analytics { get; set; }
		
		/// <summary>
		/// Suffix appended to the activity's persistence prefix, so the seen flag is kept
		/// separately for each activity.
		/// </summary>
		internal const string PERSISTENCE_SHOWN_QUEST_UI_BOOL = "_shownQuestStatusUI";
		
		public override void OnRegister() {
			//hook in to view-only events here OR events you don't expect to be triggered from an outside source.
			view.dispatcher.AddListener(GoalIndicatorView.CLICKED, OnClicked);
			
			//hook in to events that can be fired from an outside source here.
			dispatcher.AddListener("SHOW_GOAL_INDICATORS_CHANGED", OnVisibilityChanged);
			
			//don't early show if we haven't seen the quest ui yet...
			questModel.dispatcher.AddListener("QUEST_STATUS_UI_VISIBLE_CHANGED", OnQuestUIVisibilityChanged);
			
			view.init();
			DetermineState();
			CheckVisibility();	
		}
		
		public override void OnRemove() {
			//always clean these up to prevent memory leaks or mysterious behavior.
			view.dispatcher.RemoveListener(GoalIndicatorView.CLICKED, OnClicked);
			
			
			dispatcher.RemoveListener("SHOW_GOAL_INDICATORS_CHANGED", OnVisibilityChanged);
			
			if (questModel != null && questModel.dispatcher != null) {
				questModel.dispatcher.RemoveListener("QUEST_STATUS_UI_VISIBLE_CHANGED", OnQuestUIVisibilityChanged);
			}
		}
		
		private void DetermineState() {
			bool isPresent = false;
			// A marker counts as present if its goal ID matches either the active goal or the
			// current goal; present wins over past even when the goal is also completed.
			if (model.activeGoal != null) {
				isPresent = model.activeGoal.id == view.goalID;
			}
			
			if (!isPresent && model.currentGoal != null) {
				isPresent = model.currentGoal.id == view.goalID;
			}
			
			GoalVO thisVO = model.getGoalByID(view.goalID);
			// If the ID is not in the model, the error is logged and the marker keeps whatever
			// state it had.
			if (thisVO == null) {
				Debug.LogError("Could not find goal for: " + view.goalID);
				return;
			}
			
			bool pastState = model.completedGoals.Contains(thisVO);			
			GoalIndicatorState newState = GoalIndicatorState.FUTURE;
			
			if (isPresent) {
				newState = GoalIndicatorState.PRESENT;
			} else if (pastState) {
				newState = GoalIndicatorState.PAST;
			}
			
			view.SwitchState(newState);
		}
		
		private void OnQuestUIVisibilityChanged() {
			// Only the panel closing counts: the first time it becomes hidden, the flag is stored
			// and visibility is rechecked, and later changes do nothing.
			if (!questModel.questStatusVisible) {
				if (!SeenQuestUI) {
					SeenQuestUI = true;
					CheckVisibility();
				}
			}
		}
		
		private bool SeenQuestUI {
			get {
				// Without an activity state the getter reports false and the setter stores
				// nothing, so the marker stays hidden.
				return model.activityState != null ? PersistenceModel.main.getBool(model.activityState.GetPersistencePrefix() + PERSISTENCE_SHOWN_QUEST_UI_BOOL) : false;
			}
			set {
				if (model.activityState != null) {
					PersistenceModel.main.setBool(model.activityState.GetPersistencePrefix() + PERSISTENCE_SHOWN_QUEST_UI_BOOL, value);	
				}
			}
		}
		
		private void CheckVisibility() {
			view.setVisible(SeenQuestUI && model.showGoalIndicators);
		}
		
		private void OnVisibilityChanged() {
			DetermineState();
			CheckVisibility();
		}
		
		private void OnClicked() {
			// The label joins the goal ID and the model id with an underscore, so goal g1 in model
			// m2 gives g1_m2.
			analytics.LogEvent("GOAL", "CLICK_IN", view.goalID + "_" + model.id, 2, new Dictionary<string, string>{ { "GOAL_ID", view.goalID}	});
			analytics.LogScreen("indicator");
			dispatcher.Dispatch("COMMAND_START_GOAL", view.goalID);
		}
	}
}
