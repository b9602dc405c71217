/*
 * Declares a relative-path audio request with an optional full callback, defaulting to
 * NOT_NECESSARY importance, plus a settable event dispatcher.
 */
using strange.extensions.dispatcher.eventdispatcher.api;


namespace VIEW.RENRODEX.Common
{
    public interface IAudioDownloadService
    {
        void RequestRelativePath(string url, DownloadService.FullCallback callback = null, OperationImportance importance = OperationImportance.NOT_NECESSARY);
        
        IEventDispatcher dispatcher { get; set; }
    }
}
