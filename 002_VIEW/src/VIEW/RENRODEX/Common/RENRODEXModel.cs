using UnityEngine;

namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// Holds the root MonoBehaviour (the Loader's context view) that shared code runs its
    /// coroutines on.
    /// </summary>
    public class RENRODEXModel : IVCTModel
    {
        public MonoBehaviour root { get; set; }
    }
}
