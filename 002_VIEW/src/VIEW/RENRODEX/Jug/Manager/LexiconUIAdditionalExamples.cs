/*
 * Shows a block of additional example text in the lexicon info table and, in Start, caps the
 * label's overflow width at the nearest parent UIPanel's width minus 110.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VIEW.RENRODEX.Jug.Manager {
	public class LexiconUIAdditionalExamples : MonoBehaviour {

		public UILabel AdditionalExamplesLabel;

		void Start() {
			SetDefinitionMaxWidth();
		}


		// Update is called once per frame
		void Update() {

		}
		public void SetAdditionalExamplesText(string relExample) {

			if(AdditionalExamplesLabel != null) {
				AdditionalExamplesLabel.text = relExample;
			}
		}

		void SetDefinitionMaxWidth() {
			UIPanel targetPanel = null;
			Transform checkTransform = transform;

			while(targetPanel == null) {
				targetPanel = checkTransform.GetComponentInParent<UIPanel>();
				checkTransform = checkTransform.parent;
			}

			if(AdditionalExamplesLabel != null) {
				// E.g. a 1200-wide panel gives 1090.
				AdditionalExamplesLabel.overflowWidth = Mathf.FloorToInt(targetPanel.width - 110);
			}
		}
	}
}
