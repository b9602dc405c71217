/*
 * Keeps the view's skybox matching the model's, on level change and on skybox change.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Adv {
	public class SkyboxMediator : EventMediator {
		[Inject]
		public SkyboxView view { get; set; }
		
		[Inject]
		public IAdvModel model {get; set;}
		
		public override void OnRegister() {
			view.init ();
			dispatcher.AddListener("MODEL_LEVEL_CHANGE", OnSkyboxChanged);
			// The skybox change comes from the model's own dispatcher, not the context one, so
			// both subscriptions must be removed in OnRemove.
			model.dispatcher.AddListener("MODEL_SKYBOX_CHANGED", OnSkyboxChanged);
			
			// Applies the current skybox at once instead of waiting for the first event.
			OnSkyboxChanged();
		}
		
		public override void OnRemove() {
			dispatcher.RemoveListener("MODEL_LEVEL_CHANGE", OnSkyboxChanged);
			model.dispatcher.RemoveListener("MODEL_SKYBOX_CHANGED", OnSkyboxChanged);
		}
		
		private void OnSkyboxChanged() {
			view.SetSkybox(model.skybox);
		}
	}
}
