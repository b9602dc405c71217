/*
 * Shows the disengage control only while the model has an active goal, and turns its click into a
 * disengage command. Visibility is set once at registration, refreshed on each goal change, and
 * forced off when a goal is disengaged.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Adv {
	public class DisengageMediator : EventMediator {
		[Inject]
		public DisengageView view { get; set; }
		
		[Inject]		
		public IAdvModel model { get; set; }
		
		public override void OnRegister() {
			view.dispatcher.AddListener(DisengageView.CLICKED, OnButtonPressed);
			dispatcher.AddListener("GOAL_DISENGAGED", OnDisengage);
			dispatcher.AddListener("MODEL_GOAL_CHANGED", OnEngage);
			
			view.init();
			// Syncs visibility with the model at startup, so the control is correct before any
			// goal event arrives.
			OnEngage();
		}
		
		public override void OnRemove() {
			view.dispatcher.RemoveListener(DisengageView.CLICKED, OnButtonPressed);
			dispatcher.RemoveListener("GOAL_DISENGAGED", OnDisengage);
			dispatcher.RemoveListener("MODEL_GOAL_CHANGED", OnEngage);
		}
		
		private void OnButtonPressed() {
			// The button does not hide itself; hiding waits for the GOAL_DISENGAGED event.
			dispatcher.Dispatch("COMMAND_DISENGAGE_GOAL");
		}
		
		private void OnDisengage() {
			view.SetVisible(false);
		}
		
		private void OnEngage() {
			view.SetVisible(model.activeGoal != null);
		}
	}
}
