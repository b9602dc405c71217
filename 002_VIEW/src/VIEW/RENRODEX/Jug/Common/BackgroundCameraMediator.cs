/*
 * Keeps a background camera in step with the injected background scene model. On registration it
 * readies the view, subscribes to the model's change events, and then runs each of the four model
 * handlers once, so the view shows the current state without waiting for a change. Each handler
 * reads the relevant model values and pushes them into the view. A destroy event removes the whole
 * game object, and the same listeners are taken off again on removal.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Common
{
    public class BackgroundCameraMediator : strange.extensions.mediation.impl.EventMediator
    {
        [Inject]
        public BackgroundCameraView view { get; set; }

        [Inject]
        public IBackgroundSceneModel model { get; set; }

        public override void OnRegister()
        {
            // init must come first because it fetches the Camera that SetColorVisible and the
            // skybox check write to.
            view.init();
            dispatcher.AddListener(VIEW.RENRODEX.Common.Jug.ModelEvents.MODEL_PATH_CHANGED, OnPathChange);
            dispatcher.AddListener(VIEW.RENRODEX.Common.Jug.ModelEvents.MODEL_BACKGOUND_COLOR_VISIBILITY_CHANGED, OnBackgroundColorVisibilityChange);
            dispatcher.AddListener(VIEW.RENRODEX.Common.Jug.ModelEvents.MODEL_BACKGOUND_IMAGE_VISIBILITY_CHANGED, OnBackgroundImageVisibilityChange);
            dispatcher.AddListener(VIEW.RENRODEX.Common.Jug.ModelEvents.MODEL_BACKGOUND_IMAGE_CHANGED, OnBackgroundImageChange);
			dispatcher.AddListener(VIEW.RENRODEX.Common.Jug.ModelEvents.VIEW_DESTORY_BACKGROUND_OBJECTS, OnDestroyBackground);

            // Image visibility goes before the image itself because SetImage builds the renderer
            // and enables it from the stored flag. It also goes before colour visibility because
            // the skybox check reads that flag.
            OnBackgroundImageVisibilityChange();
            OnBackgroundColorVisibilityChange();
            OnBackgroundImageChange();
            OnPathChange();
        }

        public override void OnRemove()
        {
            dispatcher.RemoveListener(VIEW.RENRODEX.Common.Jug.ModelEvents.MODEL_PATH_CHANGED, OnPathChange);
            dispatcher.RemoveListener(VIEW.RENRODEX.Common.Jug.ModelEvents.MODEL_BACKGOUND_COLOR_VISIBILITY_CHANGED, OnBackgroundColorVisibilityChange);
            dispatcher.RemoveListener(VIEW.RENRODEX.Common.Jug.ModelEvents.MODEL_BACKGOUND_IMAGE_VISIBILITY_CHANGED, OnBackgroundImageVisibilityChange);
			dispatcher.RemoveListener(VIEW.RENRODEX.Common.Jug.ModelEvents.MODEL_BACKGOUND_IMAGE_CHANGED, OnBackgroundImageChange);
			dispatcher.RemoveListener(VIEW.RENRODEX.Common.Jug.ModelEvents.VIEW_DESTORY_BACKGROUND_OBJECTS, OnDestroyBackground);
		}

        private void OnPathChange()
        {
            view.SetPath(model.path, model.camLoop);
        }

        private void OnBackgroundImageVisibilityChange()
        {
            view.SetImageVisible(model.showBackgroundImage);
        }

        private void OnBackgroundColorVisibilityChange()
        {
            view.SetColorVisible(model.showBackgroundColor);
        }

        private void OnBackgroundImageChange()
        {
            view.SetImage(model.backgroundImage, model.backgroundImageTint, model.backgroundAspect);
        }

        private void OnDestroyBackground()
        {
            Object.Destroy(gameObject);
        }
    }
}
