/*
 * Relays a player touching a script item as SCRIPT_ITEM_TRIGGERED, carrying the item's ID from the
 * view.
 */
using strange.extensions.mediation.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv {
	public class ScriptItemMediator : EventMediator {
		
		[Inject]
		public ScriptItemView view { get; set; }
		
		/// Model for retrieving data.
		[Inject]
		public IAdvModel model { get; set; }
		
		public override void OnRegister() {
			view.dispatcher.AddListener(ScriptItemView.COLLIDE_WITH_PLAYER_EVENT, onViewCollide);
			view.init();
		}
		
		public override void OnRemove() {
			view.dispatcher.RemoveListener(ScriptItemView.COLLIDE_WITH_PLAYER_EVENT, onViewCollide);
		}
		
		private void onViewCollide() {
			// The payload is only the view's itemID string; listeners get no other detail about
			// the collision.
			dispatcher.Dispatch("SCRIPT_ITEM_TRIGGERED", view.itemID);
		}
	}


}
