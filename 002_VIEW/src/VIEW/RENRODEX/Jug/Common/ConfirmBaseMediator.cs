/*
 * Shared mediator logic for confirm dialogs. Subclasses pass in their injected view, and this
 * class listens for its PRESSED event, forwards the chosen event across contexts and closes the
 * dialog.
 */
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Common
{
    public class ConfirmBaseMediator : strange.extensions.mediation.impl.EventMediator
    {
        private ConfirmView confirmView;

        [Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
        public IEventDispatcher crossDispatcher { get; set; }

        public void OnRegister(ConfirmView view)
        {
            confirmView = view;
            view.init();
            view.dispatcher.AddListener(ConfirmView.PRESSED, OnButtonPressed);
        }

        public void OnRemove(ConfirmView view)
        {
            view.dispatcher.RemoveListener(ConfirmView.PRESSED, OnButtonPressed);
        }

        protected void OnButtonPressed(IEvent evt)
        {
            ConfirmView.EventInfo info = evt.data as ConfirmView.EventInfo;
            // A null type is not forwarded, but the dialog is closed either way.
            if (info != null && info.eventType != null)
            {
                crossDispatcher.Dispatch(info.eventType, info.eventData);
            }
            confirmView.Close();
        }
    }
}
