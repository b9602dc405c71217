/*
 * Bridges teleport fade requests to the fade view and reports back when each tween ends.
 * TELEPORT_FADE_OUT drives the screen to solid and answers with TELEPORT_FADE_OUT_COMPLETE, while
 * TELEPORT_FADE_IN drives it transparent and answers with TELEPORT_FADE_IN_COMPLETE.
 */
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Adv {
	public class FadeMediator : EventMediator {
		[Inject]
		public FadeView view { get; set; }
		
		[Inject]
		public IAdvModel model { get; set; }
		
		public override void OnRegister() {
			// init looks up the Fade component and starts a fade-in, so the screen begins clearing
			// as soon as the mediator registers.
			view.init();
			dispatcher.AddListener("TELEPORT_FADE_OUT", FadeToSolid);
			dispatcher.AddListener("TELEPORT_FADE_IN", FadeToTransparent);
			
			view.dispatcher.AddListener(FadeView.FADE_SOLID, OnFadeToSolidComplete);
			view.dispatcher.AddListener(FadeView.FADE_TRANSPARENT, OnFadeToTransparentComplete);
		}
		
		public override void OnRemove() {
			dispatcher.RemoveListener("TELEPORT_FADE_OUT", FadeToSolid);
			dispatcher.RemoveListener("TELEPORT_FADE_IN", FadeToTransparent);
			
			view.dispatcher.RemoveListener(FadeView.FADE_SOLID, OnFadeToSolidComplete);
			view.dispatcher.RemoveListener(FadeView.FADE_TRANSPARENT, OnFadeToTransparentComplete);
		}
		
		private void FadeToSolid() {
			view.FadeToSolid();
		}
		
		private void FadeToTransparent() {
			view.FadeToTransparent();
		}
		
		private void OnFadeToSolidComplete() {
			dispatcher.Dispatch("TELEPORT_FADE_OUT_COMPLETE");
		}
		
		private void OnFadeToTransparentComplete() {
			dispatcher.Dispatch("TELEPORT_FADE_IN_COMPLETE");
		}
	}
}
