/*
 * Holds the downloading and error template materials and a gamma movie shader, and calls
 * ChannelGuide.UpdateChannels every frame.
 */
using UnityEngine;

namespace VIEW.Viewboards
{
    public class ViewboardMaterials : MonoBehaviour
    {
        public Material downloading;
        public Material error;

        public Shader gammaMovieShader;

        void Update()
        {
            ChannelGuide.Instance.UpdateChannels();
        }
    }
}
