/*
 * Sends an actor walking to a named position marker and decides when the script moves on. The
 * constructor turns the marker name into a transform through the art-code contract library.
 * Execute may switch the camera to follow the actor, then dispatches NAVIGATE. It finishes after a
 * delay, once a set share of the path is covered, or immediately. onNavProgress watches progress
 * events for this actor, and Finish removes that listener before finishing.
 */
using UnityEngine;
using System;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.ACC;

namespace VIEW.RENRODEX.Jug.Adv {
	public class ScriptActionNavigate : ScriptActionBase {
		public const string ActionKey = "navigate";

		/// <summary>
		/// Percent margin for the distance goal: with a goal of 50, progress of 48 or more
		/// finishes.
		/// </summary>
		private float threshold = 2f; // 2% leeway for where to pick up next action

		public ScriptActionNavigate(ActorVO actor, ScriptActionParam p1, ScriptActionParam p2, ScriptActionParam p3, ScriptActionParam p4, ScriptActionParam p5) : base(actor, p1, p2, p3, p4, p5) {
			theActor = actor;
			destinationLocationStr = p1.String;
			// If no marker matches, destinationLocation stays null and validation fails.
			ArtCodeContract foundContract = ArtCodeContractLibrary.Instance.FindOne (ArtLabels.ActorPosition, destinationLocationStr);

			if (foundContract != null) {
				destinationLocation = foundContract.transform;
			}

			// Parameters by position: the marker name, the follow time, the follow distance as a
			// percentage and whether to focus the camera.
			followTime = p2.Integer;
			followDistancePercentage = p3.Integer;
			focusOnActor = p4.Boolean;
		}
		
		public static Type GetActionParamType(int index) {
			switch (index) {
				case 0:
					return typeof(string);
				case 1:
					return typeof(int);
				case 2:
					return typeof(int);
				case 3:
					return typeof(bool);
			}
			
			return null;
		}
		
		private ActorVO theActor { get; set; }
		private string destinationLocationStr { get; set; }
		private Transform destinationLocation { get; set; }
		private int followTime { get; set; }
		private int followDistancePercentage { get; set; }
		private bool focusOnActor { get; set; }


		protected override bool ValidateParams() {
			return theActor != null && destinationLocation != null;
		}

		protected override bool Execute() {
			if (destinationLocation == null || theActor == null) {
				Debug.LogError("ScriptActionNavigate: actor is null or could not figure out where to go from location: " + destinationLocationStr);
				Finish();
				return false;
			} //end if
			//AddListener
			RegisterListeners();

			if (focusOnActor) {
				FocusParams focusParams = new FocusParams();
				focusParams.actor = theActor;
				focusParams.camType = CamType.FOLLOW;
				dispatcher.Dispatch(ControllerEvent.CHANGE_FOCUS, focusParams);
			} //end if

			//Send positions and what-not, and set "navigating" to yep
			NavigateParams navParams = new NavigateParams();
			navParams.actorID = theActor.id;
			navParams.position = destinationLocation.position;
			// The facing comes from the marker's forward direction, with up taken as opposite to
			// gravity.
			navParams.direction = Quaternion.LookRotation(destinationLocation.forward, -Physics.gravity);
			navParams.destinationLocationLabel = destinationLocationStr;

			dispatcher.Dispatch(ControllerEvent.NAVIGATE, navParams);

			// A positive followTime finishes after a delay. Otherwise a positive percentage waits
			// for progress events. With neither, Finish runs now.
			if (followTime > 0) {
				DelayAndFinish(followTime);
			} else if (followDistancePercentage <= 0) {
				Finish();
			}

			return true;
		}
		
		private void onNavProgress(IEvent evt) {
			// Events for other actors are ignored by comparing actor ids.
			NavigateParams np = evt.data as NavigateParams;

			//Only look at our actors
			if (np.actorID != theActor.id) { return; }

			//Look at our progress!
			float progress = np.progress;

			// Finishes only in distance mode, meaning a positive percentage and no follow time,
			// once progress reaches the goal minus the margin.
			if (progress >= (followDistancePercentage - threshold) && followDistancePercentage > 0 && followTime <= 0) {
				//only call this function once -- will get called a few more times as travelling continues
				Finish();
			} //end if
		}
		
		private void RegisterListeners() {
			if (!dispatcher.HasListener (ControllerEvent.ACTOR_NAVIGATION_PROGRESS, onNavProgress)) {
				dispatcher.AddListener (ControllerEvent.ACTOR_NAVIGATION_PROGRESS, onNavProgress);
			}
		}
		
		private void RemoveListeners() {
			if (dispatcher.HasListener (ControllerEvent.ACTOR_NAVIGATION_PROGRESS, onNavProgress)) {	
				dispatcher.RemoveListener (ControllerEvent.ACTOR_NAVIGATION_PROGRESS, onNavProgress);
			}
		}	

		protected override void Finish() {
			// The listener is removed even when aborted, so later progress events cannot call
			// Finish again.
			RemoveListeners();

			if (!aborted) {
				base.Finish();
			}
		}
	}
}
