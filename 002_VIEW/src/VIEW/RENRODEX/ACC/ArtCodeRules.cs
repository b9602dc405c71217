/*
 * A component holding a rules asset; it forwards loading, checking and label listing to the shared
 * enforcer, logging through the Unity debug log. Each call does nothing, or returns an empty list,
 * when no asset is set.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

namespace VIEW.RENRODEX.ACC {
	public class ArtCodeRules : MonoBehaviour {
		public TextAsset rules;

		public void LoadRules() {
			if (rules != null) {
				ArtCodeEnforcer.Instance.LoadRules(rules.text, UnityDebugLog.Instance);
			}
		}

		public void CheckRules() {
			if (rules != null) {
				// The check result is discarded, so failures show only in the log.
				ArtCodeEnforcer.Instance.CheckRules(rules.text, UnityDebugLog.Instance);
			}
		}
		
		public List<string> LabelChoices() {
			if (rules != null) {
			 	return ArtCodeEnforcer.Instance.LabelChoices(rules.text, UnityDebugLog.Instance);
			}
			return new List<string>();
		}

		public static ArtCodeRules GetInstance() {
			ArtCodeRules[] rulesArray = UnityEngine.Object.FindObjectsOfType<ArtCodeRules>();
			if (rulesArray.Length == 0) {
				UnityEngine.Debug.LogError("Could not find rules. Add an ArtInterface to an obejct and specify a rules file");
				return null;
			}
			// More than one is reported as an error, but the first array entry is still returned.
			if (rulesArray.Length > 1) {
				UnityEngine.Debug.LogError("Found multiple ArtInterface objects. You can only have 1.");
			}
			return rulesArray[0];
		}
	}
}
