/*
 * Caches one parsed rules set behind a singleton. It uses that set to check the scene's contracts
 * or to list its labels, and it reloads the rules before either.
 */
using System.Collections.Generic;

namespace VIEW.RENRODEX.ACC {
	public class ArtCodeEnforcer {
		static ArtCodeEnforcer instance = new ArtCodeEnforcer();
		int rulesHash;
		RulesParser rulesParser;

		ArtCodeEnforcer() {}

		public static ArtCodeEnforcer Instance {
			get {
				return instance;
			}
		}

		public void LoadRules(string rules, ILog log) {
			if (rules != null) {
				int newRulesHash = rules.GetHashCode();
				// Reparses only when the text's hash changes. Otherwise the existing parser stays
				// in use, together with the log it was built with.
				if (newRulesHash != rulesHash) {
					rulesParser = new RulesParser(log);
					rulesParser.Parse(rules);
					rulesHash = newRulesHash;
				}
			} else {
				rulesHash = 0;
			}

		}

		public bool CheckRules(string rules, ILog log) {
			LoadRules(rules, log);
			// The contract index is rebuilt from the scene on every check.
			ArtCodeContractLibrary.Instance.RegisterAll();
			if (rulesParser != null) {
				return ArtCodeContractLibrary.Instance.CheckRules(rulesParser);
			}
			UnityEngine.Debug.LogError("Could not check rules file.");
			return false;
		}
		
		public List<string> LabelChoices(string rules, ILog log){

			LoadRules(rules, log);
			if (rulesParser != null){
				return rulesParser.Labels();
			}
			return new List<string>();
		}
	}
}
