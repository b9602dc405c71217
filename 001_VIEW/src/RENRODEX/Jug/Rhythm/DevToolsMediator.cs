/*
 * Shows the QA tools only when the QA model allows them. The skip button becomes a COMMAND_LOSE
 * dispatched on the mediator's dispatcher. The listener on the view's dispatcher is removed in
 * OnRemove.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;

namespace VIEW.RENRODEX.Jug.Rhythm
{
	public class DevToolsMediator : EventMediator
	{
		[Inject]
		public DevToolsView view { get; set; }

		[Inject]
		public VIEW.RENRODEX.Common.IQAModel qaModel {get; set; }

		public override void OnRegister()
		{
			view.init();
			view.dispatcher.AddListener(DevToolsView.SKIP, OnSkip);

			view.SetVisible(qaModel.allowQATools);
		}

		public override void OnRemove()
		{
			view.dispatcher.RemoveListener(DevToolsView.SKIP, OnSkip);
		}

		void OnSkip()
		{
			dispatcher.Dispatch(RhythmGameEvents.COMMAND_LOSE);
		}
	}
}
