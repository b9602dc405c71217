/*
 * Starts the rhythm minigame for one activity. The payload pairs an activity name with a parameter
 * string. The name must exist among the objectives model's activities, and both values are then
 * stored in the minigame data model with a screenshot of the current view. The screenshot also
 * serves as the loading-screen background, and the Rhythm module starts between showing and hiding
 * that screen. The screenshot is built by rendering the skybox camera, when an art contract
 * provides one, and then the main camera into one render texture, whose pixels are read back.
 */
using UnityEngine;
using System.Collections.Generic;
using VIEW.RENRODEX.Jug.Common;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.ACC;

namespace VIEW.RENRODEX.Jug.Adv
{
    public class LaunchRhythmCommand : strange.extensions.command.impl.EventCommand
    {
        [Inject]
        public IMiniGameDataModel minigame { get; set; }

        [Inject]
        public IObjectivesModel objectivesModel { get; set; }

        [Inject]
        public IExpressionEngine ee { get; set; }

        [Inject]
        public IPopupFactoryService popupFactoryService { get; set; }

        [Inject]
        public IStringIndirectionService stringIndirectionService { get; set; }

        [Inject]
        public ILoadingService loadingService { get; set; }

        public override void Execute()
        {
            // This is a cast rather than 'as' because KeyValuePair is a struct, so a payload of
            // any other type throws here. Key holds the activity name and Value holds the
            // parameters.
            KeyValuePair<string, string> data = (KeyValuePair<string, string>)evt.data;
            if (string.IsNullOrEmpty(data.Key))
            {
                Debug.LogError("Must pass a valid activity name to LaunchRhythmCommand");
                return;
            }

            if (!objectivesModel.activities.ContainsKey(data.Key))
            {
                Debug.LogError("Could not find activity: " + data.Key + " to start rhythm action");
                return;
            }
            // The screenshot is taken before the module switch, so it shows the scene as it was at
            // launch.
            minigame.background = TakeScreenShot();
            minigame.activity = data.Key;
            minigame.parameters = data.Value;
            loadingService.fitScreen = true;
            dispatcher.Dispatch(CommonEvent.COMMAND_SHOW_LOADING_SCREEN, 
                                new ShowLoadingScreenParams() { key = "rhythm", backgroundTexture = minigame.background});
            // The array repeats the event name as its first element, followed by the module name.
            dispatcher.Dispatch(CommonEvent.COMMAND_START_MODULE, new string[] { CommonEvent.COMMAND_START_MODULE, "Rhythm" });
            dispatcher.Dispatch(CommonEvent.COMMAND_HIDE_LOADING_SCREEN);
        }

        private Texture2D TakeScreenShot()
        {
            // The capture is full-screen, and the render texture gets a 24-bit depth buffer.
            int width = Screen.width;
            int height = Screen.height;
            RenderTexture oldTarget = RenderTexture.active;
            RenderTexture rt = new RenderTexture(width, height, 24);

            Camera mainCam = GetScreenShotCamera(Camera.main.gameObject);
            Camera skyboxCam = GetDynamicSkyboxCamera();

            // Order matters here: the skybox camera renders into the texture before the main
            // camera does.
            if (skyboxCam != null)
            {
                RenderCameraToTexture(skyboxCam, rt);
            }
            RenderCameraToTexture(mainCam, rt);

            // ReadPixels copies from the active render texture, so rt must be active at this
            // point; the previous target is restored afterwards.
            RenderTexture.active = rt;
            Texture2D tx = new Texture2D(width, height, TextureFormat.RGB24, false, false);
            tx.ReadPixels(new Rect(0, 0, width, height), 0, 0);
            tx.Apply();

            RenderTexture.active = oldTarget;
            // Only the temporary render texture is destroyed; the returned Texture2D lives on in
            // the minigame model.
            Object.Destroy(rt);

            return tx;
        }

        /// <summary>
        /// Points the camera at the texture for one manual Render, then clears targetTexture so the
        /// camera goes back to drawing to the screen.
        /// </summary>
        private void RenderCameraToTexture(Camera camera, RenderTexture rt)
        {
            camera.targetTexture = rt;
            camera.Render();
            camera.targetTexture = null;
        }

        /// <summary>
        /// Returns the first camera found among the object's children, in transform order, after
        /// copying the parent camera's settings onto it. It never returns the parent's own camera,
        /// and it returns null when no child has a camera.
        /// </summary>
        private Camera GetScreenShotCamera(GameObject main)
        {
            Camera tempCamera = main.GetComponent<Camera>();
            Camera ssCamera = null;

            foreach (Transform child in main.transform)
            {
                Camera cam = child.GetComponentInChildren<Camera>();
                if (cam != null)
                {
                    ssCamera = cam;
                    ssCamera.CopyFrom(tempCamera);
                    break;
                }
            }
            return ssCamera;
        }

        /// <summary>
        /// Returns null when no SkyboxCamera contract exists or its object has no child camera; in
        /// that case the screenshot has no skybox pass.
        /// </summary>
        private Camera GetDynamicSkyboxCamera()
        {
            ArtCodeContract skyboxHome = ArtCodeContractLibrary.Instance.FindOne(CommonArtLabels.SkyboxCamera);
            Camera skyboxCamera = null;

            if (skyboxHome != null)
            {
                skyboxCamera = GetScreenShotCamera(skyboxHome.gameObject);
            }
            return skyboxCamera;
        }
    }
}
