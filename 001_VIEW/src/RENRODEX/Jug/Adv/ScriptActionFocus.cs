/*
 * Points the camera at an actor's face or at an item, then finishes either at once or after a
 * delay. The constructor takes the target actor from p1 rather than from the action's own actor,
 * the item from p2 and the duration from p3. When both actor and item are set, the actor is used.
 * Execute dispatches CHANGE_FOCUS before checking that a view component was found, so a missing
 * component still moves the focus but ends the action with false.
 */
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using strange.extensions.mediation.api;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.ACC;

namespace VIEW.RENRODEX.Jug.Adv {
	public class ScriptActionFocus : ScriptActionBase {
        public const string ActionKey = "focus";

        public ScriptActionFocus(ActorVO actor,
	                             ScriptActionParam p1,
	                             ScriptActionParam p2,
                                 ScriptActionParam p3,
                                 ScriptActionParam p4,
                                 ScriptActionParam p5) : base(actor, p1, p2, p3, p4, p5){
		
			theActor = p1.Actor;
			theItem = p2.ScriptItem;
            focusTime = p3.Integer;
		}

        /// <summary>
        /// Zero-based slots: 0 is the actor, 1 the item and 2 the integer duration. Slots 3 and 4
        /// are unused.
        /// </summary>
        public static System.Type GetActionParamType(int index) {
            switch (index) {
            case 0: return typeof(ActorVO);
            case 1: return typeof(ScriptItemVO);
            case 2: return typeof(int);
            default: return null;
            }
        }

        private ActorVO theActor { get; set; }
        private ScriptItemVO theItem { get; set; }
        private int focusTime { get; set; }

		/// <summary>
		/// Holds the found view component only to confirm that the target has one; nothing reads it
		/// after the null check.
		/// </summary>
		MonoBehaviour o;
		
		protected override bool ValidateParams() {
            // Zero is allowed and means finish immediately. Negative durations are rejected.
            return (theActor != null || theItem != null) && focusTime >= 0;
		}

		protected override bool Execute() {
			
            if ( theActor != null || theItem != null ) {

                // set the focus
                if (theActor != null) {

                    o = theActor.gameObject.GetComponentInChildren<ActorView>();
                    dispatcher.Dispatch("CHANGE_FOCUS", new FocusParams() { actor = theActor, camType = CamType.FACE });
					
                }
                else if (theItem != null) {

                    o = theItem.gameObject.GetComponentInChildren<ArtCodeContract>();
                    dispatcher.Dispatch("CHANGE_FOCUS", new FocusParams() { item = theItem, camType = CamType.OBJECT });
					
                }
			
                // end if we don't have a valid object to wait on
                if (o == null) {
                    Debug.LogError("ScriptActionFocus: Could not figure out which gameobject to use for waiting coroutine");
                    Finish();
                    return false;
                }

                // Positive values defer Finish through DelayAndFinish. A value of 0 finishes right
                // away and leaves the camera on the target.
                if (focusTime > 0) {
                    DelayAndFinish(focusTime);
                }
                else {
                    Finish();
                }
                
            }
            else {
                // Reached when neither actor nor item was resolved. The action still calls Finish
                // before returning false.
                Debug.LogWarning("ScriptActionFocus: content is not available, not able to do anything, skipping action...");
                Finish();
                return false;
            }

            return true;

        }
    }
}
