/*
 * Static helpers that build or reconfigure a viewboard Material: one creates a fresh material on
 * the Unlit/Texture shader, two copy the downloading or error template from the ViewboardMaterials
 * component on the GameController-tagged object, and two swap in an unlit or gamma unlit shader
 * found by name, leaving other properties as they are.
 */
using UnityEngine;

namespace VIEW.Viewboards
{
    public class DecoderUtils
    {
        
        private static DecoderUtils instance = new DecoderUtils();
        private DecoderUtils() {}
        public static DecoderUtils Instance { get { return instance; }}
        
        public static Material CreateMaterial()
        {
            Shader shader = Shader.Find("Unlit/Texture");
            Material material = new Material(shader);
            return material;
        }

        public static void SetupLoadingShader(Material material)
        {
            // The GameController lookup repeats on every call; if no such object exists, or it
            // lacks ViewboardMaterials, the following lines throw NullReferenceException.
            GameObject g = GameObject.FindGameObjectWithTag("GameController");
            ViewboardMaterials vm = g.GetComponent<ViewboardMaterials>();

            // The shader is assigned before CopyPropertiesFromMaterial so the template's property
            // values land on a material using the same shader.
            material.shader = vm.downloading.shader;
            material.CopyPropertiesFromMaterial(vm.downloading);
        }
        
        public static void SetupErrorShader(Material material)
        {
            GameObject g = GameObject.FindGameObjectWithTag("GameController");
            ViewboardMaterials vm = g.GetComponent<ViewboardMaterials>();

            Material error = vm.error;
            material.shader = error.shader;
            material.CopyPropertiesFromMaterial(error);
        }

        public static void SetupUnlitTexture(Material material)
        {
            Shader shader = Shader.Find("Unlit/Texture");
            material.shader = shader;
        }
        
        public static void SetupUnlitGammaTexture(Material material)
        {
            Shader shader = Shader.Find("VIEW/Viewboard/UnlitTextureGamma");
            material.shader = shader;
        }
    }
}
