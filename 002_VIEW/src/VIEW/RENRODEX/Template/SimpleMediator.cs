/*
 * Wires SimpleView to the template model and commands. A press dispatches COMMAND_SET_LABEL with
 * "Pressed", and quit dispatches COMMAND_QUIT. Each LABEL_CHANGED from the model pushes the model
 * label into the view; every listener added here is removed in OnRemove.
 */
using strange.extensions.mediation.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Template {
	public class SimpleMediator : EventMediator {

	    [Inject]
	    public SimpleView view { get; set; }

		[Inject]
		public ITemplateModel model { get; set; }
		

	    public override void OnRegister() {
	        view.init();
	        view.dispatcher.AddListener(SimpleView.PRESSED , OnPress);
	        view.dispatcher.AddListener(SimpleView.QUIT , OnQuit);
	        model.dispatcher.AddListener(TemplateModelEvent.LABEL_CHANGED , OnLabelChanged);


	        // Called once directly so the view shows the label the model already holds, since no
	        // change event has fired for it yet.
	        OnLabelChanged();
		}

		public override void OnRemove()
		{
	        view.dispatcher.RemoveListener(SimpleView.PRESSED , OnPress);
	        view.dispatcher.RemoveListener(SimpleView.QUIT , OnQuit);
	        model.dispatcher.RemoveListener(TemplateModelEvent.LABEL_CHANGED , OnLabelChanged);
	    }

	    private void OnPress() {
	    	dispatcher.Dispatch(TemplateEvent.COMMAND_SET_LABEL, "Pressed");;
	    }

	    private void OnQuit() {
	    	dispatcher.Dispatch(TemplateEvent.COMMAND_QUIT);
	    }

	    private void OnLabelChanged() {
	    	view.SetText(model.label);
	    }
	}
}
