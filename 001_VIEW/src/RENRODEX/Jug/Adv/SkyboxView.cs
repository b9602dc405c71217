/*
 * Builds a skybox material from a SkyboxVO's six face textures and installs it as the scene
 * skybox; init is empty, and SetSkybox is the only working method.
 */
using strange.extensions.context.impl;
using strange.extensions.command.api;
using strange.extensions.command.impl;
using strange.extensions.injector.api;
using VIEW.RENRODEX.Common.Model;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Jug.Common;
using strange.extensions.mediation.impl;

using strange.extensions.dispatcher.eventdispatcher.api;


namespace VIEW.RENRODEX.Jug.Adv {
    public class SkyboxView : View {
        [Inject]
        public IEventDispatcher dispatcher { get; set; }

        public void init() {
        }

        public void SetSkybox(SkyboxVO skybox) {
            // A null or not-ready skybox is ignored, so whatever RenderSettings.skybox already
            // holds stays in place.
            if (skybox != null && skybox.Ready) {
                Debug.Log("Loading new skybox");
                // Each accepted call builds a fresh Material from the RenderFX/Skybox shader
                // instead of reusing the previous one.
                Material mat = new Material(Shader.Find("RenderFX/Skybox"));
                mat.SetColor("_Tint", new Color(0.5f, 0.5f, 0.5f, 1.0f));
                // Front and back take the +Z and -Z faces, left and right take +X and -X, and up
                // and down take +Y and -Y.
                mat.SetTexture("_FrontTex", skybox.GetFace(SkyboxVO.Face.POSZ));
                mat.SetTexture("_BackTex", skybox.GetFace(SkyboxVO.Face.NEGZ));
                mat.SetTexture("_LeftTex", skybox.GetFace(SkyboxVO.Face.POSX));
                mat.SetTexture("_RightTex", skybox.GetFace(SkyboxVO.Face.NEGX));
                mat.SetTexture("_UpTex", skybox.GetFace(SkyboxVO.Face.POSY));
                mat.SetTexture("_DownTex", skybox.GetFace(SkyboxVO.Face.NEGY));
                // Assigning RenderSettings.skybox changes the skybox for the whole active scene.
                RenderSettings.skybox = mat;
            }
        }
    }
}
