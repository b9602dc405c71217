/*
 * Drives loading of a background scene from the model and prepares it once loaded. A model change
 * starts an asynchronous load in the view. The view's completion event then triggers gathering the
 * loaded objects under this object, removing their cameras, running the setup command and moving
 * everything onto the skybox layer. A destroy event clears this object's children.
 */
using UnityEngine;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
    public class BackgroundSceneMediator : strange.extensions.mediation.impl.EventMediator
    {
        [Inject]
        public BackgroundSceneView view { get; set; }

        [Inject]
        public IBackgroundSceneModel model { get; set; }

        public override void OnRegister()
        {
            // The listener is added before init and before the first OnLevelChange call, so no
            // completion can be missed.
            view.dispatcher.AddListener(VIEW.RENRODEX.Jug.Common.BackgroundSceneView.LOAD_COMPLETE_EVENT, OnLevelChangeComplete);
            view.init();
            dispatcher.AddListener(VIEW.RENRODEX.Common.Jug.ModelEvents.VIEW_DESTORY_BACKGROUND_OBJECTS, OnClear);
            dispatcher.AddListener(VIEW.RENRODEX.Common.Jug.ModelEvents.MODEL_BACKGOUND_SCENE_CHANGED, OnLevelChange);
            OnLevelChange();
        }

        public override void OnRemove()
        {
            view.dispatcher.RemoveListener(VIEW.RENRODEX.Jug.Common.BackgroundSceneView.LOAD_COMPLETE_EVENT, OnLevelChangeComplete);
            dispatcher.RemoveListener(VIEW.RENRODEX.Common.Jug.ModelEvents.MODEL_BACKGOUND_SCENE_CHANGED, OnLevelChange);
            dispatcher.RemoveListener(VIEW.RENRODEX.Common.Jug.ModelEvents.VIEW_DESTORY_BACKGROUND_OBJECTS, OnClear);
        }

        private void OnLevelChange()
        {
            // Nothing loads unless both the scene and its name are set; otherwise the current
            // background stays.
            if (model.backgroundScene != null  && !string.IsNullOrEmpty(model.backgroundSceneName))
            {
                Destroy(contextView.GetComponent<Rigidbody>());
                view.SetScene(model.backgroundSceneName);
            }
        }

        private void OnLevelChangeComplete(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt)
        {
            string scene = evt.data as string;

            dispatcher.Dispatch(VIEW.RENRODEX.Common.RENRODEXEvent.COMMAND_GATHER_GAMEOBJECTS, new VIEW.RENRODEX.Common.GatherParams() { root = gameObject, scene = scene });
            
            // RemoveCameras and SetSkyboxObjectLayers act only on this object's hierarchy, so they
            // come after the gather command is dispatched.
            view.RemoveCameras();

            dispatcher.Dispatch("COMMAND_SETUP_BACKGROUND_SCENE");
            view.SetSkyboxObjectLayers();
        }

        private void OnClear()
        {
            view.Clear();
        }
    }
}
