/*
 * Calls EnterpriseAuthentication.Instance.LoadCreds() whenever the UIButton on this object is
 * clicked.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Common.Views
{
	public class AuthRetryView : MonoBehaviour {

		// Use this for initialization
		void Start () {
			var button = GetComponent<UIButton>();
			EventDelegate.Add(button.onClick, OnButtonClicked);
		}

		private void OnButtonClicked ()
		{
			EnterpriseAuthentication.Instance.LoadCreds();
		}
	}
}
