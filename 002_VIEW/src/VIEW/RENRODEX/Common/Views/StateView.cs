/*
 * Activates the one child whose name equals the value of variable and deactivates the rest. When
 * no child matches, the child named defaultState is activated. With precharge set, Start activates
 * every child and subscribes only in the first LateUpdate, so all children are active before the
 * first state applies.
 */
using System;
using UnityEngine;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Common.Views
{
	public class StateView : MonoBehaviour, IDataListener
	{
		public String variable;

		public string defaultState = "default";

		public bool precharge;

		private bool precharging;

		void Start () {
			Util.InjectProvider(this);
			if (!precharge) {
				dataProvider.AddListener<string>(variable, Listener, true);
			} else {
				foreach (Transform child in transform) {
					NGUITools.SetActive(child.gameObject, true);
				}
				precharging = true;
			}
		}
			
		void LateUpdate() {
			if (precharging) {
				dataProvider.AddListener<string>(variable, Listener, true);
				precharging = false;
			}
		}
			
		void Listener(string data) {
			bool noMatch = true;
			foreach (Transform child in transform) {
				if (child.gameObject.name == data) {
					NGUITools.SetActive(child.gameObject, true);
					noMatch = false;
				} else {
					NGUITools.SetActive(child.gameObject, false);
				}
			}
			// For example, with children "idle" and "busy" and the value "x", both are deactivated
			// and then "default" is activated if such a child exists.
			if (noMatch) {
				foreach (Transform child in transform) {
					if (child.gameObject.name == defaultState) {
						NGUITools.SetActive(child.gameObject, true);
					}
				}
			}
		}


		public UIDataProvider dataProvider
		{
			get; set;
		}
	}
}
