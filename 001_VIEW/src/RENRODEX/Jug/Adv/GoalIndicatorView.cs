using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Jug.Adv {
	/// <summary>
	/// A world-space goal marker. It shrinks its clickable widget with camera distance and dims
	/// when geometry blocks the camera's line of sight to it.
	/// </summary>
	public class GoalIndicatorView : View {
		
		[Inject]
		public IEventDispatcher dispatcher { get; set; }
		
		internal const string CLICKED = "CLICKED";
		
		public string goalID;
		private UIWidget wid;
		
		public GameObject pastStateGameObject;
		public GameObject presentStateGameObject;
		public GameObject futureStateGameObject;

		/// <summary>
		/// Remembers the active state widget so its width can be restored when the state changes.
		/// </summary>
		private UIWidget buttonWid;	//these widgets are the "state" widgets, above. these are the ones whose pixel size we should change over distance
		private Transform cam;
		private bool shouldBeVisible = true;
		
		/// <summary>
		/// Beyond this distance the button width scales by startScaleAt/dist.
		/// </summary>
		public float startScaleAt = 10;									//start scaling the clickable button at this distance

		private Vector2 origButtonWidSize = Vector2.one;		//This will be set for us based on the current button widget

		public void init() {
			// Needs a main camera at init time. Update reads this transform every frame.
			cam = Camera.main.transform;
			wid = GetComponentInChildren<UIWidget>();
			
			// If init returns early here, wid stays null and Update and setVisible will fail.
			if (wid == null) {
				Debug.LogError("Could not find widget component on Goal Indicator");
				return;
			}
			
			UIButton[] buttons = GetComponentsInChildren<UIButton>();
			if (buttons == null || buttons.Length == 0) {
				Debug.LogError("Could not find button components on Goal Indicator or children");
				return;
			}
			
			foreach(UIButton button in buttons) {
				// Set replaces any earlier onClick delegates, so calling init again does not add
				// duplicate handlers.
				EventDelegate.Set(button.onClick, onClick);
			}
		}
		
		public void SwitchState(GoalIndicatorState newState) {			
			//First deactivate all the states
			NGUITools.SetActive(pastStateGameObject, false);
			NGUITools.SetActive(presentStateGameObject, false);
			NGUITools.SetActive(futureStateGameObject, false);
			
			//Activate the state we want, and set our scale reference widget appropriately
			switch(newState) {
				case GoalIndicatorState.PAST:
					NGUITools.SetActive(pastStateGameObject, true);
					SetScaleReference(pastStateGameObject);
					break;
				case GoalIndicatorState.PRESENT:
					NGUITools.SetActive(presentStateGameObject, true);
					SetScaleReference(presentStateGameObject);
					break;
				case GoalIndicatorState.FUTURE:
					NGUITools.SetActive(futureStateGameObject, true);
					SetScaleReference(futureStateGameObject);
					break;
			}			
		}
	
		/// <summary>
		/// Only the width is restored. The height is recorded but never scaled.
		/// </summary>
		private void SetScaleReference(GameObject stateGO) {
			//reset the old buttonWid, if it exists, to its original size
			if (buttonWid != null) {
				buttonWid.width = Mathf.RoundToInt(origButtonWidSize.x);
			}
			
			buttonWid = stateGO.GetComponent<UIWidget>();
			if (buttonWid != null) {
				origButtonWidSize = new Vector2(buttonWid.width, buttonWid.height);
			}
		}
		
		void Update() {
			if (shouldBeVisible) {
				// The top anchor of the widget must have a target, or this line fails.
				Transform topPoint = wid.topAnchor.target;
				float dist = Vector3.Distance(cam.position, topPoint.position);
				// Any collider between the camera and the anchor counts as blocking, including the
				// marker's own collider if it has one.
				bool linecastBlocked = Physics.Linecast(cam.position, topPoint.position);
				
				//potentially change the size of the collider to work better against max-zoomed-out value.
				if (buttonWid != null) {
					if (dist > startScaleAt) {
						// For example, with startScaleAt 10 and dist 25 the factor is 0.4, so a
						// 100 px button becomes 40 px.
						float percentZoom = startScaleAt/dist;
						buttonWid.width = Mathf.RoundToInt(origButtonWidSize.x * percentZoom);
					} else {
						buttonWid.width = Mathf.RoundToInt(origButtonWidSize.x);
					}
				}
				
				if (linecastBlocked) {
					wid.alpha = 0.1f;
				} else {
					wid.alpha = 1;
				}
			}
		}
		
		/// <summary>
		/// When hidden, Update stops, so the alpha stays 0 until the marker is shown again.
		/// </summary>
		public void setVisible(bool v) {
			shouldBeVisible = v;
			wid.alpha = v ? 1 : 0;
		}	
		
		private void onClick() {
			dispatcher.Dispatch(CLICKED);
		}
	}
}
