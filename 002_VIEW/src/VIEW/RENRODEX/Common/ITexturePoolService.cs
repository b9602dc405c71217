using strange.extensions.dispatcher.eventdispatcher.api;
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
    /**
     * Keeps track of a pool of textures that are referenced counted.
     */
    public interface ITexturePoolService
    {
        /// <summary>
        /// Importance defaults to NECESSARY here, while spreadsheet downloads default to
        /// NECESSARY_CANCELABLE.
        /// </summary>
        void RequestRelativePath(string url, OperationImportance importance = OperationImportance.NECESSARY);
        /// <summary>
        /// Match each request with one Release so the reference count stays balanced.
        /// </summary>
        void Release(Texture texture);
        void Release(string url);

        // use this method to request a Texture that was NOT created here, 
        // but by the framework for example.  You need to let the Texture pool increment
        // it's reference count each time you call this method on a particular texture.
        void Request(Texture texture);

        IEventDispatcher dispatcher { get; set; }
    }
}
