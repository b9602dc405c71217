/*
 * Shows one usage example under a definition, with a button tied to an activity location:
 * SetupExampleObject sets the text, labels the button with the location title and adds a
 * CommandView that sends map_confirm with the location id.
 */
using UnityEngine;
using UnityEngine.UI;
using VIEW.RENRODEX.Common.Views;

namespace VIEW.RENRODEX.Jug.Manager {
	public class LexiconUIExample : MonoBehaviour {

		public UILabel ExampleLabel;
		public UIButton ExampleButton;

		public float exampleLabelIndent = 60;

		void Start() {
			SetDefinitionMaxWidth();
		}

		// Update is called once per frame
		void Update() {

		}

		public void SetExampleText(string example) {

			if(ExampleLabel != null) {
				ExampleLabel.text = example;
			}
		}

		public void SetExampleButton(string locTitle, string locID) {
			if(ExampleButton != null) {
				ExampleButton.gameObject.GetComponentInChildren<UILabel>().text = locTitle;

				CommandView button = ExampleButton.gameObject.AddComponent<CommandView>();
				button.command = "map_confirm " + locID;
				button.closeOnClick = false;
				ExampleButton.gameObject.SetActive(false);
			}
		}

		public void SetupExampleObject(string example, string exampleLocTitle, string exampleLocID) {
			SetExampleText(example);
			SetExampleButton(exampleLocTitle, exampleLocID);
		}

		void SetDefinitionMaxWidth() {
			UIPanel targetPanel = null;
			Transform checkTransform = transform;

			while(targetPanel == null) {
				targetPanel = checkTransform.GetComponentInParent<UIPanel>();
				checkTransform = checkTransform.parent;
			}

			if(ExampleLabel != null) {
				// The extra indent keeps example text narrower than definitions; e.g. a 1200-wide
				// panel with the default 60 indent gives 1030.
				ExampleLabel.overflowWidth = Mathf.FloorToInt(targetPanel.width - 110 - exampleLabelIndent);
			}
		}
	}
}
