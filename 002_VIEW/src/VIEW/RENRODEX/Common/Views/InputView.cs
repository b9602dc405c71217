/*
 * Mirrors a UIInput into Globals: each change writes the value under the key in target, and a
 * global RESET_INPUT event empties the field.
 */
using System;
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Common.Views {
	public class InputView : MonoBehaviour {

		public String target;

		// Use this for initialization
		void Start () {
			UIInput input = GetComponent<UIInput>();
			EventDelegate.Add(input.onChange, OnInputChange);
			Dispatcher.Instance.AddListener("RESET_INPUT", OnReset);
		}

		private void OnInputChange() {
			UIInput input = GetComponent<UIInput>();
			Globals.Instance.Set(target, input.value);
		}

		private void OnReset() {
			UIInput input = GetComponent<UIInput>();
			input.value = String.Empty;
		}
	}
}
