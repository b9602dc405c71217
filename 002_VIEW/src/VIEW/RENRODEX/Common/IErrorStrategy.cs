namespace VIEW.RENRODEX.Common
{
    /**
     * Handler interface
     */
    public interface IErrorStrategy {
        /**
         * Handle an Error
         */
        void HandleError( string operationKey );
        
        /**
         * Handle a Success
         */
        void HandleSuccess( string operationKey );
    };
}
