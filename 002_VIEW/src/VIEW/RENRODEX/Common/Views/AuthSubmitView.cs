/*
 * Sends the username and password fields to EnterpriseAuthentication.Submit when this object's
 * button is clicked or its own input is submitted, then clears the password field; either trigger
 * component may be missing.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Common.Views
{
	public class AuthSubmitView : MonoBehaviour {

		public UIInput username;

		public UIInput password;

		// Use this for initialization
		void Start () {
			var button = GetComponent<UIButton>();
			if (button != null) {
				EventDelegate.Add(button.onClick, OnButtonClicked);
			}
				
			var input = GetComponent<UIInput>();
			if (input != null) {
				EventDelegate.Add(input.onSubmit, OnButtonClicked);
			}
		}

		private void OnButtonClicked ()
		{
			EnterpriseAuthentication.Instance.Submit(this.username.value, this.password.value);
			this.password.value = string.Empty;
		}

		void Update () {
			
		}
	}
}
