/*
 * Holds four loader flags and announces each write as a named event on the context dispatcher,
 * where mediators such as the connection error and console ones listen. Setters dispatch on every
 * assignment, even an unchanged value, so a listener may refresh twice with the same state.
 */
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.context.api;

namespace VIEW.RENRODEX.Jug.Loader
{
    /// <summary>
    /// The loader's flags; each setter dispatches on the context dispatcher so the loader's views
    /// refresh.
    /// </summary>
    public class LoaderModel : ILoaderModel
    {
        /// <summary>
        /// The context-wide dispatcher lets mediators anywhere in the context hear these events.
        /// </summary>
        [Inject(ContextKeys.CONTEXT_DISPATCHER)]
        public IEventDispatcher dispatcher { get; set; }

        private bool _showLogWindow;
        private bool _showConsole;
        private bool _showStats;
        private bool _suggestUpdateConfirmed;

        public bool showLogWindow
        {
            get { return _showLogWindow; }
            set
            {
                _showLogWindow = value;
                dispatcher.Dispatch("MODEL_LOG_WINDOW_VISIBILITY_CHANGE");
            }
        }

        public bool showConsole
        {
            get { return _showConsole; }
            set
            {
                _showConsole = value;
                dispatcher.Dispatch("MODEL_CONSOLE_VISIBILITY_CHANGE");
            }
        }

        public bool showStats
        {
            get { return _showStats; }
            set
            {
                _showStats = value;
                dispatcher.Dispatch("MODEL_STATS_VISIBILITY_CHANGE");
            }
        }

        public bool suggestUpdateConfirmed
        {
            get { return _suggestUpdateConfirmed; }
            set
            {
                _suggestUpdateConfirmed = value;
                // The field is set before the dispatch, so a listener reading
                // suggestUpdateConfirmed sees the new value.
                dispatcher.Dispatch("MODEL_SUGGEST_UPDATE_CONFIRM_CHANGE");
            }
        }
    }
}
