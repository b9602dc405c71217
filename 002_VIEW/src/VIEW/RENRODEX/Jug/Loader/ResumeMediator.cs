/*
 * Turns the view's application pause and resume notifications into COMMAND_PAUSE and
 * COMMAND_RESUME on the mediator's own dispatcher. Anything bound to those events then runs on app
 * focus changes. Listeners are added after init and removed in OnRemove.
 */
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Loader
{
    public class ResumeMediator : EventMediator
    {
        [Inject]
        public ResumeView view{ get; set; }

        public override void OnRegister()
        {
            view.init();
            view.dispatcher.AddListener(ResumeView.RESUME, OnResumeEvent);
            view.dispatcher.AddListener(ResumeView.PAUSE, OnPauseEvent);
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(ResumeView.RESUME, OnResumeEvent);
            view.dispatcher.RemoveListener(ResumeView.PAUSE, OnPauseEvent);
        }

        private void OnResumeEvent()
        {
            dispatcher.Dispatch("COMMAND_RESUME");
        }

        private void OnPauseEvent()
        {
            dispatcher.Dispatch("COMMAND_PAUSE");
        }
    }
}
