using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// Volumes of an ambient audio source: the level's own volume and the volume it plays at
    /// while the loading screen is up.
    /// </summary>
    public class SoundProperties : MonoBehaviour
    {
        public float originalVolume;
        public float loadingVolume;
    }
}
