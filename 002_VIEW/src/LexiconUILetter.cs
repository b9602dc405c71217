/*
 * Shows one alphabet button labelled with its GameObject name, publishes that name to the shared
 * lexicon.active_letter value on click, and on every change of that value shows states[0] when it
 * matches the name and states[1] otherwise.
 */
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

public class LexiconUILetter : MonoBehaviour {

	public Transform[] states;
	// Use this for initialization
	void Start () {
		UILabel[] labels = gameObject.GetComponentsInChildren<UILabel>(true);
		if(labels.Length > 0) {
			foreach (var label in labels) {
				label.text = name;
			}
		}

		Globals.Instance.AddListener("lexicon.active_letter", ToggleActiveState);

	}

	public void OnClick () {
		Globals.Instance.Set("lexicon.active_letter", name);
	}

	public void ToggleActiveState(object a) {
		if (states.Length > 0) {
			if (a as string == name) {
				states[0].gameObject.SetActive(true);
				states[1].gameObject.SetActive(false);
			} else {
				states[0].gameObject.SetActive(false);
				states[1].gameObject.SetActive(true);
			}
		}
	}
}
