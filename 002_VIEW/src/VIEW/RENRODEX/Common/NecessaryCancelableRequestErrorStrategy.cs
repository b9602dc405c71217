/*
 * Handles errors for necessary operations that may be cancelled: while the error count is 3 or
 * less it retries, and above that it opens the retry popup.
 */
namespace VIEW.RENRODEX.Common
{
    public class NecessaryCancelableRequestErrorStrategy : BaseRequestErrorStrategy
    {
        public NecessaryCancelableRequestErrorStrategy(IErrorHandlingServiceInternal service) : base(service)
        {
        }

        public override void HandleError(string operationKey)
        {
            int errorCount = GetErrorCount(operationKey);

            if (errorCount > 3)
            {
                // With a count of 4 or more the popup opens with true, the only shown difference
                // from the non-cancelable strategy.
                OpenRetryPopup(operationKey, true);
            }
            else
            {
                Retry(operationKey);
            }
        }
    } 
}
