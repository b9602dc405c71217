/*
 * Fills the username input from the prefs.verification.username global and moves focus to the
 * password input on submit or Tab. The username is deselected first, and the password is selected
 * 0.1 seconds later.
 */
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Common.Views
{
	public class AuthUsernameView : MonoBehaviour {

		public UIInput password;

		private UIInput username;

		// Use this for initialization
		void Start () {
			username = GetComponent<UIInput>();

			if (username != null) {
				var u = Globals.Instance.Get<string>("prefs.verification.username");
				username.value = u;
				EventDelegate.Add(username.onSubmit, OnInputSubmitted);
			}
		}

		void Update() {
			if (username != null && username.isSelected && Input.GetKeyDown(KeyCode.Tab)) {
				OnInputSubmitted();
			}
		}

		private void OnInputSubmitted() {
			username.isSelected = false;
			// Invoke looks the method up by name, so renaming DelayedSelect breaks the focus move.
			Invoke("DelayedSelect", 0.1f);
		}

		private void DelayedSelect() {
			password.isSelected = true;
		}
	}
}
