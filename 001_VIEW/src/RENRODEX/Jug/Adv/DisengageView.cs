/*
 * Wraps an NGUI button so a click is dispatched as CLICKED, and shows or hides the control by
 * toggling its child objects.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Jug.Adv {
	public class DisengageView : View {
		public static readonly string CLICKED = "CLICKED";
		
		[Inject]
		public IEventDispatcher dispatcher { get; set; }
		
		public UIButton button;
		
		public void init() {
			// With no button assigned, init wires nothing and CLICKED is never dispatched.
			if (button != null) {
				EventDelegate.Add(button.onClick, OnButtonPressed);
			}
		}
		
		private void OnButtonPressed() {
			dispatcher.Dispatch(CLICKED);
		}
		
		public void SetVisible(bool visible) {
			// Only direct children are toggled; this object itself stays active.
			foreach (Transform child in this.transform) {
				NGUITools.SetActive(child.gameObject, visible);
			}
		}
	}
}
