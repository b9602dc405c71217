/*
 * A word button that publishes its child label's name, not its displayed text, to
 * lexicon.active_word on click; on each change of that value it shows states[1] when the value
 * equals that name and states[0] otherwise, the reverse of the letter button's order.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

public class LexiconUIWord : MonoBehaviour {
	public Transform[] states;

	private UILabel myLabel;

	void Start() {
		myLabel = gameObject.GetComponentInChildren<UILabel>();
		Globals.Instance.AddListener("lexicon.active_word", ToggleActiveState);
	}

	public void SetLabel(string newLabel) {
		if(myLabel != null) {
			myLabel.text = newLabel;
		}
	}

	public void OnClick() {
		Globals.Instance.Set("lexicon.active_word", myLabel.name);
	}

	public void ToggleActiveState(object a) {
		if (states.Length > 0) {
			if (a as string == myLabel.name) {
				states[1].gameObject.SetActive(true);
				states[0].gameObject.SetActive(false);
			} else {
				states[1].gameObject.SetActive(false);
				states[0].gameObject.SetActive(true);
			}
		}
	}
}
