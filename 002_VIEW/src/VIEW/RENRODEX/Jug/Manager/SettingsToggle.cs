/*
 * Inspector-set references to a button and its on and off objects.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Manager {
	public class SettingsToggle : MonoBehaviour {
		public UIButton button;
		public GameObject on;
		public GameObject off;
	}
}
