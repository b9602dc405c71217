
/*
 * Fills the resource view once objectives data is ready and keeps individual resources updated
 * afterwards. Readiness comes from the objectives model's own dispatcher, while resource changes
 * arrive on the context dispatcher.
 */
namespace VIEW.RENRODEX.Jug.Common
{
    public class PopupResourceMediator : strange.extensions.mediation.impl.EventMediator
    {
        [Inject]
        public PopupResourceView view { get; set; }

        [Inject]
        public IResourceModel resourceModel { get; set; }

        [Inject]
        public IObjectivesModel objectivesModel { get; set; }

        public override void OnRegister()
        {
            view.init();

            objectivesModel.dispatcher.AddListener(VIEW.RENRODEX.Common.Jug.ModelEvents.READY, onDataLoaded);
            dispatcher.AddListener(VIEW.RENRODEX.Common.Jug.ModelEvents.MODEL_RESOURCE_CHANGED, onResourceChanged);

            // If the data was already ready before registration, the READY event has already
            // passed, so the handler runs directly.
            if (objectivesModel.ready == true)
            {
                onDataLoaded();
            }
        }

        public override void OnRemove()
        {
            objectivesModel.dispatcher.RemoveListener(VIEW.RENRODEX.Common.Jug.ModelEvents.READY, onDataLoaded);
            dispatcher.RemoveListener(VIEW.RENRODEX.Common.Jug.ModelEvents.MODEL_RESOURCE_CHANGED, onResourceChanged);
        }

        private void onResourceChanged(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
        {
            ResourceVO resource = evt.data as ResourceVO;
            // Event data that is not a ResourceVO is ignored.
            if (resource != null)
            {
                view.UpdateResource(resource);
            }
        }

        private void onDataLoaded()
        {
            UnityEngine.Debug.Log("Jug UI data loaded");
            view.SetResources(resourceModel.resources);
        }
    }
}
