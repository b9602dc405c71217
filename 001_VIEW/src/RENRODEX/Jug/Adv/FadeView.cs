/*
 * Drives a Fade component's out and in tweens and turns each tween's finish callback into
 * FADE_SOLID or FADE_TRANSPARENT on the view dispatcher.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Jug.Adv {
	public class FadeView : View {
		
		
		[Inject]
		public IEventDispatcher dispatcher { get; set; }
		
		public static readonly string FADE_SOLID = "FADE_SOLID";
		public static readonly string FADE_TRANSPARENT = "FADE_TRANSPARENT";
		private Fade fade;
		
		public void init() {
			// Needs a Fade component on the same object, and init must run before FadeToSolid or
			// FadeToTransparent, since both use the component found here.
			fade = GetComponent<Fade>();
			EventDelegate.Add(fade.fadeOutTween.onFinished, FadeToSolidComplete);
			EventDelegate.Add(fade.fadeInTween.onFinished, FadeToTransparentComplete);
			
			fade.FadeIn();
		}
		
		public void FadeToSolid() {
			fade.FadeOut();
		}
		
		public void FadeToTransparent() {
			fade.FadeIn();
		}
		
		public void FadeToSolidComplete() {
			dispatcher.Dispatch(FADE_SOLID);
		}
		
		public void FadeToTransparentComplete() {
			dispatcher.Dispatch(FADE_TRANSPARENT);
		}
	}
}
