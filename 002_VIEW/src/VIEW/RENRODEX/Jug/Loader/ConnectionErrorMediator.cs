/*
 * Keeps the connection error view in step with the manifest service and the loader model, and
 * turns the view's button clicks into a service call or context commands. Every change event from
 * either source runs the same Refresh, which recomputes all three panels from current state, so
 * the order events arrive in does not matter. OnRemove takes off each listener OnRegister adds, so
 * a removed mediator stops refreshing its view.
 */
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Loader
{
    /// <summary>
    /// Shows the manifest service's failure and update states on the connection error view:
    /// Retry downloads the manifest again, Update opens the update page, Confirm goes on with a
    /// suggested (not forced) update, which releases the boot.
    /// </summary>
    public class ConnectionErrorMediator : EventMediator
    {
        [Inject]
        public ConnectionErrorView view { get; set; }

        [Inject]
        public IManifestService manifestService { get; set; }

        [Inject]
        public ILoaderModel model { get; set; }

        public override void OnRegister()
        {
            view.init();
            view.dispatcher.AddListener(ConnectionErrorView.RETRY, OnRetry);
            view.dispatcher.AddListener(ConnectionErrorView.UPDATE, OnUpdate);
            view.dispatcher.AddListener(ConnectionErrorView.CONFIRM, OnConfirm);
            manifestService.dispatcher.AddListener(ManifestServiceEvents.CONNECTION_FAILURE_CHANGED, Refresh);
            manifestService.dispatcher.AddListener(ManifestServiceEvents.FORCE_UPDATE_CHANGED, Refresh);
            manifestService.dispatcher.AddListener(ManifestServiceEvents.SUGGEST_UPDATE_CHANGED, Refresh);
            model.dispatcher.AddListener("MODEL_SUGGEST_UPDATE_CONFIRM_CHANGE", Refresh);
            // Refresh once now, because the service's flags may already be set before any change
            // event reaches this mediator.
            Refresh();
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(ConnectionErrorView.RETRY, OnRetry);
            view.dispatcher.RemoveListener(ConnectionErrorView.UPDATE, OnUpdate);
            view.dispatcher.RemoveListener(ConnectionErrorView.CONFIRM, OnConfirm);
            manifestService.dispatcher.RemoveListener(ManifestServiceEvents.CONNECTION_FAILURE_CHANGED, Refresh);
            manifestService.dispatcher.RemoveListener(ManifestServiceEvents.FORCE_UPDATE_CHANGED, Refresh);
            manifestService.dispatcher.RemoveListener(ManifestServiceEvents.SUGGEST_UPDATE_CHANGED, Refresh);
            model.dispatcher.RemoveListener("MODEL_SUGGEST_UPDATE_CONFIRM_CHANGE", Refresh);
        }

        private void Refresh()
        {
            // A forced update outranks both other panels. For example, failure=true and force=true
            // leave the failure panel hidden, the force panel shown and the suggest panel hidden.
            bool force = manifestService.ForceUpdate;
            view.SetConnectionFailure(manifestService.ConnectionFailure && !force);
            view.SetForceUpdate(force);
            view.SetSuggestUpdate(!force && manifestService.SuggestUpdate && !model.suggestUpdateConfirmed);
        }

        private void OnRetry()
        {
            manifestService.Retry();
        }

        private void OnUpdate()
        {
            dispatcher.Dispatch("COMMAND_OPEN_UPDATE_PAGE");
        }

        private void OnConfirm()
        {
            dispatcher.Dispatch("COMMAND_CONFIRM_SUGGEST_UPDATE");
        }
    }
}
