/*
 * Connects the loader's log window view to the log service and the loader model. The mediator
 * rebuilds the view's text from the full log on each MODEL_LOG_CHANGED. It shows or hides the
 * window when the model's visibility flag changes. On the view's REFRESH request it clears the
 * text and redraws. OnRegister initializes the view before attaching listeners, then syncs once so
 * the window matches the current state.
 */
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Common;


namespace VIEW.RENRODEX.Jug.Loader
{
    public class LogWindowMediator : EventMediator
    {
       

        [Inject]
        public LogWindowView view{ get; set; }

        [Inject]
        public ILoaderModel model{ get; set; }

        [Inject]
        public IVCTLog log{ get; set; }

        public override void OnRegister()
        {
            view.dispatcher.AddListener(LogWindowView.REFRESH, Refresh);
            view.init();
            log.dispatcher.AddListener("MODEL_LOG_CHANGED", onLog);
            model.dispatcher.AddListener("MODEL_LOG_WINDOW_VISIBILITY_CHANGE", onVisibilityChanged);
            onLog();
            onVisibilityChanged ();
        }

        public override void OnRemove()
        {
            log.dispatcher.RemoveListener("MODEL_LOG_CHANGED", onLog);
            model.dispatcher.RemoveListener("MODEL_LOG_WINDOW_VISIBILITY_CHANGE", onVisibilityChanged);
            view.dispatcher.RemoveListener(LogWindowView.REFRESH, Refresh);
        }

        private void onLog()
        {
            // Logs are pushed only while the window is shown. AddLogs replaces the whole text, so
            // skipping updates while hidden loses nothing.
            if (model.showLogWindow)
            {
                view.AddLogs(log.getLogs());
            }
        }

        private void onVisibilityChanged()
        {
            bool v = model.showLogWindow;
            view.SetVisible(v);

            if (v)
            {
                onLog();
            }
		}

        /// <summary>
        /// Clearing first and then running onVisibilityChanged refills the text only when the
        /// window is visible.
        /// </summary>
        private void Refresh()
        {
            view.Clear();
            onVisibilityChanged();
        }
    }

}
