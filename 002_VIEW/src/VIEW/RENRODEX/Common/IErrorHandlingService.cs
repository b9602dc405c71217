using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Common
{
    /**
     * Interface for Error Handling Service
     * used for retrying operations up to a configured amount of times, then executing a method
     **/
    public interface IErrorHandlingService {
        /**
         * Handle an error event
         */
        void HandleError( string operationKey, OperationImportance importance = OperationImportance.NOT_NECESSARY );
        
        /**
         * Handle a success event
         * Resets known error count on operation
         */
        void HandleSuccess( string operationKey, OperationImportance importance = OperationImportance.NOT_NECESSARY );
        
        IEventDispatcher dispatcher { get; set; }
        
        /// <summary>
        /// Pass the key from here to both HandleError and HandleSuccess so a success resets the
        /// same count the errors built up.
        /// </summary>
        string GetOperationKey();
    }
}
