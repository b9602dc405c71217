/*
 * Formats a '|'-separated string as one trimmed line per part, e.g. "a | b|c" becomes the three
 * lines a, b and c, and in Start caps the label width at the nearest parent panel's width minus
 * 110.
 */
using UnityEngine;
using UnityEngine.UI;

namespace VIEW.RENRODEX.Jug.Manager {
	public class LexiconUIAltForms : MonoBehaviour {
		public UILabel AltFormLabel;

		private void Start() {
			SetDefinitionMaxWidth();
		}

		// Update is called once per frame
		void Update() {

		}

		public void SetAltFormText(string altForm) {

			if(AltFormLabel != null) {
				string[] forms = altForm.Split('|');
				string newLabelText = string.Empty;

				foreach (string s in forms) {
					newLabelText += s.Trim() + '\n';
				}

				// The final Trim drops the newline added after the last part.
				newLabelText = newLabelText.Trim();
				AltFormLabel.text = newLabelText;
			}
		}

		void SetDefinitionMaxWidth() {
			UIPanel targetPanel = null;
			Transform checkTransform = transform;

			while(targetPanel == null) {
				targetPanel = checkTransform.GetComponentInParent<UIPanel>();
				checkTransform = checkTransform.parent;
			}

			if(AltFormLabel != null) {
				AltFormLabel.overflowWidth = Mathf.FloorToInt(targetPanel.width - 110);
			}
		}
	}
}
