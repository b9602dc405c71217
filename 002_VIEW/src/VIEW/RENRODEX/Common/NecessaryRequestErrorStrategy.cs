/*
 * Handles errors for necessary operations: a count of 3 or less leads to a retry, and above that
 * the retry popup opens.
 */
namespace VIEW.RENRODEX.Common
{
    public class NecessaryRequestErrorStrategy : BaseRequestErrorStrategy
    {
        public NecessaryRequestErrorStrategy(IErrorHandlingServiceInternal service) : base(service)
        {
        }

        public override void HandleError(string operationKey)
        {
            int errorCount = GetErrorCount(operationKey);

            if (errorCount > 3)
            {
                // A count of 4 or more opens the popup with false, where the cancelable strategy
                // passes true.
                OpenRetryPopup(operationKey, false);
            }
            else
            {
                Retry(operationKey);
            }
        }
    } 
}
