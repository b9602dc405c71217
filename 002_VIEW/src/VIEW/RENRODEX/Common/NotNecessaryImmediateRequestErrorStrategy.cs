/*
 * Fails every error at once through Fail, with no retry and without reading the error count.
 */
namespace VIEW.RENRODEX.Common
{
    public class NotNecessaryImmediateRequestErrorStrategy : BaseRequestErrorStrategy
    {
        public NotNecessaryImmediateRequestErrorStrategy(IErrorHandlingServiceInternal service) : base(service)
        {
        }

        public override void HandleError(string operationKey)
        {
            Fail(operationKey);
        }
    } 
}
