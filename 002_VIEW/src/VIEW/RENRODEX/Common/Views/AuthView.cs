/*
 * Watches runtime.verification.state in Globals and closes the MenuView on this object once the
 * state is AUTHENTICATED; Start also calls LoadCreds.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Common.Views
{
	using Globals = Model.Globals;

	public class AuthView : MonoBehaviour {

		// Use this for initialization
		void Start () {
			Globals.Instance.AddListener<EnterpriseAuthentication.State>("runtime.verification.state", OnStateChanged, true);
			EnterpriseAuthentication.Instance.LoadCreds();
		}

		void OnStateChanged(EnterpriseAuthentication.State state) {
			if (state == EnterpriseAuthentication.State.AUTHENTICATED) {
				var menu = GetComponent<MenuView>();
				menu.Close();
			}
		}
	}
}
