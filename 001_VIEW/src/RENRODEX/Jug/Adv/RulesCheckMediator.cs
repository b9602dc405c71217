/*
 * Runs the scene's art and code rules check on every MODEL_LEVEL_CHANGE and hands the result to
 * the current state of AdvFiniteController.main. The view decides success or failure; this
 * mediator only relays it as RuleCheckComplete(true) or RuleCheckComplete(false).
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Adv {
	public class RulesCheckMediator : EventMediator {
		
		[Inject]
		public RulesCheckView view { get; set; }
		
		/// Model for retrieving data.
		[Inject]
		public IAdvModel model { get; set; }
		
		public override void OnRegister() {
			// The check is not run at registration; it waits for the next level change.
			dispatcher.AddListener("MODEL_LEVEL_CHANGE", OnLoadComplete);
			view.dispatcher.AddListener(RulesCheckView.RULES_CHECK_FAILURE, OnRulesCheckFailure);
			view.dispatcher.AddListener(RulesCheckView.RULES_CHECK_SUCCESS, OnRulesCheckSuccess);
			view.init();
		}
		
		public override void OnRemove() {
			view.dispatcher.RemoveListener(RulesCheckView.RULES_CHECK_SUCCESS, OnRulesCheckSuccess);
			view.dispatcher.RemoveListener(RulesCheckView.RULES_CHECK_FAILURE, OnRulesCheckFailure);
			dispatcher.RemoveListener("MODEL_LEVEL_CHANGE", OnLoadComplete);
		}

		private void OnLoadComplete() {
			view.CheckRules();
		}

		private void OnRulesCheckFailure() {
			AdvFiniteController.main.state.RuleCheckComplete(false);
		}

		private void OnRulesCheckSuccess() {
			AdvFiniteController.main.state.RuleCheckComplete(true);
		}
	}
}
