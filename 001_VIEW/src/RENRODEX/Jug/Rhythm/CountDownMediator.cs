/*
 * Only initializes the countdown view. The view polls the model every frame, so there are no
 * listeners to add or remove.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
public class CountDownMediator : EventMediator
	{
		[Inject]
		public CountDownView view { get; set; }

		public override void OnRegister()
		{
			view.init ();
		}

		public override void OnRemove ()
		{

		}
	}
}
