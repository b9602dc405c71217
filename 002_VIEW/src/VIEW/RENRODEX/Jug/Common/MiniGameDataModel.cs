using UnityEngine;

namespace VIEW.RENRODEX.Jug.Common
{
    /// <summary>
    /// What the map hands to the mini-game module it starts (the activity, its label, background
    /// and parameters) and what the module hands back (stars).
    /// </summary>
    public class MiniGameDataModel : IMiniGameDataModel
    {
        public string activity { get; set; }
        public string label { get; set; }
        public int stars { get; set; }
        public Texture background { get; set; }
        public float backgroundAspect { get; set; }
        public string parameters { get; set; }
        public string backgroundURL { get; set; }
    }
}
