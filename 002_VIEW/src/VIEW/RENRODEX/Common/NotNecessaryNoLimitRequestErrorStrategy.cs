/*
 * Retries on every error with no count check, so each call to HandleError retries the operation
 * again.
 */
namespace VIEW.RENRODEX.Common
{
    public class NotNecessaryNoLimitRequestErrorStrategy : BaseRequestErrorStrategy
    {
        public NotNecessaryNoLimitRequestErrorStrategy(IErrorHandlingServiceInternal service) : base(service)
        {
        }

        public override void HandleError(string operationKey)
        {
            Retry(operationKey);
        }
    } 
}
