using UnityEngine;

namespace VIEW.RENRODEX.Common
{
    /**
     * A generic model containing a reference to MonoBehaviour object
     * that can be set. This allows some generic code to find a given
     * root object to perform actions on.
     */
    public interface IVCTModel
    {
        /// <summary>
        /// This has a setter, so the root can be assigned at runtime.
        /// </summary>
        MonoBehaviour root { get; set; }
    }
}
