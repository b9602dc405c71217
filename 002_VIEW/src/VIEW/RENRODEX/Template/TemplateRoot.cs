/*
 * Creates the template context with manual launch in Awake and launches it in Start.
 */
using strange.extensions.context.api;
using strange.extensions.context.impl;

namespace VIEW.RENRODEX.Template {
	public class TemplateRoot : ContextView {

		private void Awake() {
			context = new TemplateContext(this, ContextStartupFlags.MANUAL_LAUNCH) ;
		}

		private void Start() {
			context.Launch();
		}
	}
}
