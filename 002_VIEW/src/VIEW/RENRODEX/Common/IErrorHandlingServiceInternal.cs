using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// Internal side of error handling; shares the dispatcher property with IErrorHandlingService
    /// but exposes dispatch and cleanup.
    /// </summary>
    public interface IErrorHandlingServiceInternal {

        IEventDispatcher dispatcher { get; set; }

        /**
         * Dispatch to the proper strategy handler
         */
        void Dispatch( string operationKey, bool isRetry );

        /**
         * Cleanup internal operations
         */
        void Cleanup();
    }
}
