using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Loader
{
    /// <summary>
    /// Hands the loading service's state to the loading view: pops the screen in when it is shown
    /// (with the long-load timer running) and fades it out when hidden; background, hint and the
    /// "Learn English" caption follow the service. A long load is reported.
    /// </summary>
    public class LoadingMediator : EventMediator
    {
        [Inject]
        public LoadingView view { get; set; }

        [Inject]
        public ILoadingService loadingService { get; set; }

        public override void OnRegister()
        {
            view.init();
            view.dispatcher.AddListener(LoadingView.LONG_LOAD, OnLongLoad);
            loadingService.dispatcher.AddListener(LoadingScreenEvents.VISIBILITY_CHANGED, OnVisibilityChanged);
            loadingService.dispatcher.AddListener(LoadingScreenEvents.BACKGROUND_CHANGED, OnBackgroundChanged);
            loadingService.dispatcher.AddListener(LoadingScreenEvents.HINT_CHANGED, OnHintChanged);
            loadingService.dispatcher.AddListener(LoadingScreenEvents.LEARN_ENGLISH_CHANGED, OnLearnEnglishChanged);
            // The service may have changed before this view registered.
            OnBackgroundChanged();
            OnHintChanged();
            OnLearnEnglishChanged();
            OnVisibilityChanged();
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(LoadingView.LONG_LOAD, OnLongLoad);
            loadingService.dispatcher.RemoveListener(LoadingScreenEvents.VISIBILITY_CHANGED, OnVisibilityChanged);
            loadingService.dispatcher.RemoveListener(LoadingScreenEvents.BACKGROUND_CHANGED, OnBackgroundChanged);
            loadingService.dispatcher.RemoveListener(LoadingScreenEvents.HINT_CHANGED, OnHintChanged);
            loadingService.dispatcher.RemoveListener(LoadingScreenEvents.LEARN_ENGLISH_CHANGED, OnLearnEnglishChanged);
        }

        private void OnVisibilityChanged()
        {
            if (loadingService.visible)
            {
                view.LongLoadThreshold = loadingService.LongLoadThreshold;
                view.PopIn();
                view.StartLongLoadTimer();
            }
            else
            {
                view.StopLongLoadTimer();
                view.FadeOut();
            }
        }

        private void OnBackgroundChanged()
        {
            view.SetAspect(loadingService.fitScreen);
            view.SetBackground(loadingService.background);
        }

        private void OnHintChanged()
        {
            view.SetLoadingHint(loadingService.hint);
        }

        private void OnLearnEnglishChanged()
        {
            view.SetLearnLabel(loadingService.learnEnglish);
        }

        private void OnLongLoad()
        {
            dispatcher.Dispatch("COMMAND_REPORT_LONG_LOAD");
        }
    }
}
