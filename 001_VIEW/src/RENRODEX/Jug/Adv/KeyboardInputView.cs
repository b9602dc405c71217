/*
 * Polls the keyboard each frame and dispatches named events for the mediator to act on.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Jug.Adv {
	public class KeyboardInputView : View {
		
		[Inject]
		public IEventDispatcher dispatcher { get; set; }
		
		public static readonly string LABELS = "LABELS";
		public static readonly string SAVE = "SAVE";
		public static readonly string LOAD = "LOAD";
		public static readonly string FINISH_GOAL = "FINISH_GOAL";
		public static readonly string SHOW_ANSWER = "SHOW_ANSWER";
		
		public void init() {
		}
		
		void Update() {
			// F uses GetKeyDown, so it fires once per press.
			if (Input.GetKeyDown(KeyCode.F)) {
				dispatcher.Dispatch(LABELS);
			}
			
			// T and Y use GetKey, so their events repeat every frame while the key is held.
			if (Input.GetKey(KeyCode.T)) {
				dispatcher.Dispatch(SHOW_ANSWER);
			}
			
			if (Input.GetKey(KeyCode.Y)) {
				dispatcher.Dispatch(FINISH_GOAL);
			}
		}
	}
}
