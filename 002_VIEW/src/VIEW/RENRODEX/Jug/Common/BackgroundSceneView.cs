/*
 * Loads a scene asynchronously, reports when it finishes, and offers clean-up helpers for the
 * objects placed under it. SetScene starts the load, and Update polls it each frame, dispatching
 * the scene name once it is done. The mediator follows with RemoveCameras and
 * SetSkyboxObjectLayers, and Clear empties the hierarchy.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
    public class BackgroundSceneView : strange.extensions.mediation.impl.View
    {
        internal const string LOAD_COMPLETE_EVENT = "LOAD_COMPLETE_EVENT";
        public static readonly string LOADING_PROGRESS = "Load Background Scene";

        [Inject]
        public strange.extensions.dispatcher.eventdispatcher.api.IEventDispatcher dispatcher { get; set; }

        [Inject]
        public ILoadingService loadingService { get; set; }

        private AsyncOperation asyncOp;
        private string scene;

        public void init()
        {
        }
        
        void Update()
        {
            if (dispatcher == null)
            {
                return;
            }
            // asyncOp is cleared before dispatching so completion is reported only once; loading
            // token 1 is released at the same moment.
            if (asyncOp != null && asyncOp.isDone)
            {
                asyncOp = null;
                loadingService.FreeToken(1);
                dispatcher.Dispatch(LOAD_COMPLETE_EVENT, scene);
            }
        }

        public void SetScene(string _scene)
        {
            this.scene = _scene;

            // Calling again before the previous load is done replaces asyncOp, so only the newest
            // load is reported.
            asyncOp = SceneManager.LoadSceneAsync(scene);
        }

        public void RemoveCameras()
        {
            // This includes a Camera on this object itself. Destroying a camera's game object also
            // removes that object's children.
            Camera[] cams = this.gameObject.GetComponentsInChildren<Camera>();
            foreach (Camera cam in cams)
            {
                Destroy(cam.gameObject);
            }
        }

        public void SetSkyboxObjectLayers()
        {
            SetSkyboxObjectLayers(gameObject);
        }

        void SetSkyboxObjectLayers(GameObject g)
        {
            g.layer = CommonLayers.Instance.DynamicSkybox_int;
            Light[] lights = g.GetComponents<Light>();
            foreach (Light l in lights)
            {
                // Lights in the tree then light only the dynamic skybox layer, matching the layer
                // set above.
                l.cullingMask = CommonLayers.Instance.DynamicSkybox_mask;
            }
            foreach (Transform t in g.transform)
            {
                SetSkyboxObjectLayers(t.gameObject);
            }
        }

        public void Clear()
        {
            List<GameObject> objects = new List<GameObject>();
            foreach (Transform child in transform)
            {
                objects.Add(child.gameObject);
            }
            objects.ForEach(child => Destroy(child));
        }
    }
}
