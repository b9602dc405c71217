/*
 * Only initializes the view. The view captures its widget's starting color and then polls the
 * models each frame, so nothing needs unregistering.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class ImmortalMediator : EventMediator
	{
		[Inject]
		public ImmortalView view { get; set; }

		public override void OnRegister()
		{
			view.init();
		}

		public override void OnRemove()
		{

		}
	}
}
