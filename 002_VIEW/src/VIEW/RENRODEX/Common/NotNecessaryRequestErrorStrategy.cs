/*
 * Allows a single retry for operations that are not necessary, then fails them without showing any
 * popup.
 */
namespace VIEW.RENRODEX.Common
{
    public class NotNecessaryRequestErrorStrategy : BaseRequestErrorStrategy
    {
        public NotNecessaryRequestErrorStrategy(IErrorHandlingServiceInternal service) : base(service)
        {
        }

        public override void HandleError(string operationKey)
        {
            int errorCount = GetErrorCount(operationKey);

            // For example, a count of 1 leads to Retry, while a count of 2 leads to Fail.
            if (errorCount > 1)
            {
                Fail(operationKey);
            }
            else
            {
                Retry(operationKey);
            }
        }
    } 
}
