using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Common
{
    /**
     * JSON download service for pulling down JSON based patches files.
     */
    public interface IJSONBlobPatchesDownloadService
    {
        /// <summary>
        /// Several urls share one id and one completion callback. Importance defaults to
        /// NECESSARY_CANCELABLE.
        /// </summary>
        void Request(string[] urls, string id, JSONBlobPatchesDownloadService.OnCompleteCallback onComplete, OperationImportance importance = OperationImportance.NECESSARY_CANCELABLE);
        void Cleanup();
        IEventDispatcher dispatcher { get; set; } 
    }
}
