using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// QA state: whether the QA tools are allowed (from the environment settings' allowQATools,
    /// or after the QA password from the settings' qaPassword is entered), whether the QA UI is
    /// shown, and whether the staging manifest is forced. Each change dispatches its *_CHANGED
    /// event.
    /// </summary>
    public class QAModel : IQAModel
    {
        public const string ALLOW_QA_TOOLS_CHANGED = "ALLOW_QA_TOOLS_CHANGED";
        public const string QA_UI_VISIBLE_CHANGED = "QA_UI_VISIBLE_CHANGED";
        public const string FORCE_STAGING_CHANGED = "FORCE_STAGING_CHANGED";

        [Inject]
        public IEventDispatcher dispatcher { get; set; }

        [Inject]
        public EnvModel env { get; set; }

        private bool allowTools;
        private bool uiVisible;
        private bool forceStaging;

        [PostConstruct]
        public void PostConstruct()
        {
            allowTools = env.allowQATools;
        }

        public bool allowQATools
        {
            get { return allowTools; }
        }

        public bool qaUIVisible
        {
            get { return uiVisible; }
            set
            {
                if (uiVisible != value)
                {
                    uiVisible = value;
                    dispatcher.Dispatch(QA_UI_VISIBLE_CHANGED);
                }
            }
        }

        public bool ForceStagingManifest
        {
            get { return forceStaging; }
        }

        /// <summary>
        /// A wrong or empty password, or no password in the settings, leaves the tools locked.
        /// </summary>
        public void UnlockQA(string password)
        {
            string expected = env.qaPassword;
            if (allowTools || string.IsNullOrEmpty(password) || string.IsNullOrEmpty(expected) || password != expected)
            {
                return;
            }
            allowTools = true;
            dispatcher.Dispatch(ALLOW_QA_TOOLS_CHANGED);
        }

        public void SetStagingManifest(bool forceStaging)
        {
            if (this.forceStaging != forceStaging)
            {
                this.forceStaging = forceStaging;
                dispatcher.Dispatch(FORCE_STAGING_CHANGED);
            }
        }
    }
}
