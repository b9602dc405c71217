/*
 * Pushes the version, build date and commit strings from the version service into the version
 * view. Each label's visibility comes from an EnvModel flag, and the environment name is prefixed
 * to the colored version. It refreshes on registration and on each COLOR_CHANGED event.
 */
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Loader
{
    public class VersionMediator : EventMediator
    {
        [Inject]
        public VersionView view { get; set; }

        [Inject]
        public VIEW.RENRODEX.Common.IVersionService version { get; set; }

        [Inject]
        public VIEW.RENRODEX.Common.EnvModel env { get; set; }

        public override void OnRegister()
        {
            view.init();
            version.dispatcher.AddListener("COLOR_CHANGED", OnVersionSet);
            OnVersionSet();
        }

        public override void OnRemove()
        {
            version.dispatcher.RemoveListener("COLOR_CHANGED", OnVersionSet);
        }

        private void OnVersionSet()
        {
            view.SetVersion(this.env.name + version.ColoredVersion, this.env.showVersion);
            view.SetDate(version.Date, this.env.showDate);
            view.SetCommit(version.Commit, this.env.showCommit);
        }
    }
}
