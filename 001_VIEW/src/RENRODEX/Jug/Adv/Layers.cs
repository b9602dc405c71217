using UnityEngine;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// The adventure's own layers, beside the shared ones of CommonLayers.
    /// </summary>
    public class Layers : CommonLayers
    {
        private static Layers instance = new Layers();

        public static new Layers Instance
        {
            get
            {
                return instance;
            }
        }

        public int Actor_int { get; private set; }
        public int Actor_mask { get; private set; }

        public Layers()
        {
            Actor_int = LayerMask.NameToLayer("Actor");
            Actor_mask = 1 << Actor_int;
        }
    }
}
