using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// The adventure's flow state machine (IAdvControl). AdvModel hands itself over at
    /// construction through Initialize; from then on the views and commands report the flow's
    /// milestones to main.state (rules checked, world set up, goal completed, exit chosen), and
    /// the state sends the events that move the adventure on.
    /// </summary>
    public class AdvFiniteController : IAdvControl
    {
        private static AdvFiniteController _main;

        /// <summary>
        /// The one controller of the running adventure.
        /// </summary>
        public static AdvFiniteController main
        {
            get
            {
                if (_main == null)
                {
                    _main = new AdvFiniteController();
                }
                return _main;
            }
        }

        public AdvGranularState state { get; set; }

        public AdvModel model { get; private set; }

        /// <summary>
        /// The adventure context's dispatcher, read from the model (it is injected after the
        /// model is built).
        /// </summary>
        public IEventDispatcher dispatcher
        {
            get
            {
                return model != null ? model.dispatcher : null;
            }
        }

        /// <summary>
        /// Starts a new flow for a new model: the adventure is loading.
        /// </summary>
        public void Initialize(AdvModel m)
        {
            model = m;
            state = new AdvGranularState(this);
        }
    }
}
