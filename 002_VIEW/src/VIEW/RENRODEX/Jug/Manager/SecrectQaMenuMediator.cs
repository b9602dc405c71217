/*
 * Connects the QA menu view to the QA model. On registration it initializes the view, listens for
 * SUBMIT_PASS and starts hidden; each submitted text is passed to UnlockQA, then the view hides.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Manager {
	public class SecrectQaMenuMediator : EventMediator {

	    [Inject]
	    public SecrectQaMenuView view { get; set; }

		[Inject]
		public IManagerModel model { get; set; }

		[Inject]
		public VIEW.RENRODEX.Common.IQAModel qaModel { get; set; }
		

	    public override void OnRegister() {
	        view.init();
	        view.dispatcher.AddListener(SecrectQaMenuView.SUBMIT_PASS , OnPasswordSubmit);
	        view.SetVisible(false);
		}

		public override void OnRemove()
		{
	        view.dispatcher.RemoveListener(SecrectQaMenuView.SUBMIT_PASS , OnPasswordSubmit);
	    }

	    private void OnPasswordSubmit(IEvent evt) {
	        // evt.data as string yields null when the payload is not a string.
	        qaModel.UnlockQA(evt.data as string);
	        view.Hide();
	    }
	}
}
