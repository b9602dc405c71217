/*
 * Shows or hides the stats window according to the loader model's showStats flag. The flag is
 * applied once on registration and again on each MODEL_STATS_VISIBILITY_CHANGE. The listener is
 * removed in OnRemove.
 */
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Loader
{
    public class StatsWindowMediator : EventMediator
    {
        [Inject]
        public StatsWindowView view{ get; set; }

        [Inject]
        public ILoaderModel model{ get; set; }

        public override void OnRegister()
        {
            view.init();
            model.dispatcher.AddListener("MODEL_STATS_VISIBILITY_CHANGE", onVisibilityChanged);
            onVisibilityChanged();
        }

        public override void OnRemove()
        {
            model.dispatcher.RemoveListener("MODEL_STATS_VISIBILITY_CHANGE", onVisibilityChanged);
        }

        private void onVisibilityChanged()
        {
            bool v = model.showStats;
            view.SetVisible(v);
        }
    }
}
