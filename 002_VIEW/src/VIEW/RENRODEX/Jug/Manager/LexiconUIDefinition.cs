/*
 * Holds one definition line in the lexicon info table; SetupDefinitionObject sets its text and
 * Start caps the label's overflow width at the nearest parent panel's width minus 110.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VIEW.RENRODEX.Jug.Manager {
	public class LexiconUIDefinition : MonoBehaviour {
		public UILabel DefinitionLabel;
		
		void Start() {
			SetDefinitionMaxWidth();
		}

		// Update is called once per frame
		void Update() {

		}

		public void SetDefinition(string def) {

			if(DefinitionLabel != null) {
				DefinitionLabel.text = def;
			}
		}

		public void SetupDefinitionObject(string def) {
			SetDefinition(def);
		}

		void SetDefinitionMaxWidth() {
			UIPanel targetPanel = null;
			Transform checkTransform = transform;

			// Without any parent panel the walk ends on a null transform and throws.
			while(targetPanel == null) {
				targetPanel = checkTransform.GetComponentInParent<UIPanel>();
				checkTransform = checkTransform.parent;
			}

			if(DefinitionLabel != null) {
				DefinitionLabel.overflowWidth = Mathf.FloorToInt(targetPanel.width - 110);
			}
		}
	}
}
