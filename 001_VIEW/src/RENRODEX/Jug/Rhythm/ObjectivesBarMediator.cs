/*
 * Initializes the objectives bar view on registration. No listeners are added, so OnRemove has
 * nothing to undo.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class ObjectivesBarMediator : EventMediator
	{
		[Inject]
		public ObjectivesBarView view { get; set; }

		[Inject]
		public IObjectivesModel model { get; set; }

		[Inject]
		public VIEW.RENRODEX.Common.ISongListModel listModel { get; set; }

		[Inject]
		public VIEW.RENRODEX.Common.IQAModel qaModel { get; set;}

		public override void OnRegister()
		{
			view.init();
		}

		public override void OnRemove ()
		{
			
		}
	}
}
