/*
 * Runs the ArtCodeRulesInfo component's check with the injected log and reports
 * RULES_CHECK_SUCCESS or RULES_CHECK_FAILURE.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;


namespace VIEW.RENRODEX.Jug.Adv {
	public class RulesCheckView : View {
		
		[Inject]
		public IEventDispatcher dispatcher { get; set; }
		[Inject]
		public VIEW.RENRODEX.Common.IVCTLog log { get; set; }
		
		internal const string RULES_CHECK_SUCCESS = "RULES_CHECK_SUCCESS";
		internal const string RULES_CHECK_FAILURE = "RULES_CHECK_FAILURE";
		
		private ArtCodeRulesInfo artCodeRulesInfo;
		
		
		public void init() {
			artCodeRulesInfo = GetComponent<ArtCodeRulesInfo>();
		}
		
		public void CheckRules() {
			// A missing ArtCodeRulesInfo component, or init not having run, counts as failure
			// rather than being skipped.
			if (artCodeRulesInfo != null && artCodeRulesInfo.CheckRules(log)) {
				dispatcher.Dispatch(RULES_CHECK_SUCCESS);
			} else {
				dispatcher.Dispatch(RULES_CHECK_FAILURE);	
			}
		}
	}
}
