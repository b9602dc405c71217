/*
 * Labels a button with a location title and attaches a CommandView that sends map_confirm with the
 * location id, without closing on click.
 */
using UnityEngine;
using UnityEngine.UI;
using VIEW.RENRODEX.Common.Views;

namespace VIEW.RENRODEX.Jug.Manager {
	public class LexiconUILearnedLoc : MonoBehaviour {

		public UIButton LocButton;

		// Use this for initialization
		void Start() {

		}

		// Update is called once per frame
		void Update() {

		}

		public void SetLearnedLocButton(string locTitle, string locID) {
			if(LocButton != null) {
				LocButton.gameObject.GetComponentInChildren<UILabel>().text = locTitle;
				// Repeat calls add further CommandView components to the same button.
				CommandView button = LocButton.gameObject.AddComponent<CommandView>();
				button.command = "map_confirm " + locID;
				button.closeOnClick = false;
			}
		}
	}
}
