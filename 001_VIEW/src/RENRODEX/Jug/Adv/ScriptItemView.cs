/*
 * Dispatches COLLIDE_WITH_PLAYER_EVENT when an object tagged Player enters this item's trigger
 * collider.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Jug.Adv {
	public class ScriptItemView : View {
		[Inject]
		public IEventDispatcher dispatcher { get; set; }
	
		internal const string COLLIDE_WITH_PLAYER_EVENT = "COLLIDE_WITH_PLAYER_EVENT";
		
		public string itemID;
			
		public void init() {
			
		}
		
		void OnTriggerEnter (Collider other) {
			// Each new entry fires again; other tags are ignored.
			if (other.gameObject.tag == "Player") {
				dispatcher.Dispatch(COLLIDE_WITH_PLAYER_EVENT);
			}
		}
		
	}
}
