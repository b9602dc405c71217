/*
 * Base class for error strategies: it counts errors per operation key and passes decisions to the
 * error-handling service as dispatches. A subclass that overrides HandleError can read
 * GetErrorCount and then call OpenRetryPopup, Retry or Fail. HandleSuccess and Fail drop the key's
 * count, so the next failure of that operation starts again at one. Retry and the popup keep the
 * count.
 */
using UnityEngine;
using UnityEngine.UI;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using System.Collections.Generic;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Common
{
    public class BaseRequestErrorStrategy : IErrorStrategy
    {
        private IErrorHandlingServiceInternal errorService;

        /// <summary>
        /// Error totals per operation key. An entry lives until the operation succeeds or fails.
        /// </summary>
        private Dictionary<string, int> operationKeyToErrorCountMap;

        public BaseRequestErrorStrategy(IErrorHandlingServiceInternal service)
        {
            operationKeyToErrorCountMap = new Dictionary<string, int>();
            errorService = service;
        }

        /// <summary>
        /// This both counts and reads. Each call records one more error for the key and returns the
        /// new total, so the first call for a key returns 1 and the second returns 2. A null or
        /// empty key is logged and returns -1 without touching the map.
        /// </summary>
        protected int GetErrorCount(string operationKey)
        {
            if (string.IsNullOrEmpty(operationKey))
            {
                Debug.LogError("BaseRequestErrorStrategy::GetErrorCount() - operationKey can't be null");
                return -1;
            }

            if (operationKeyToErrorCountMap.ContainsKey(operationKey))
            {
                operationKeyToErrorCountMap[operationKey]++;
            }

            else
            {
                operationKeyToErrorCountMap.Add(operationKey, 1);
            }

            return operationKeyToErrorCountMap[operationKey];
        }

        protected void OpenRetryPopup(string operationKey, bool cancelable)
        {
            // The retry decision goes to whatever handles COMMAND_SHOW_RETRY_POPUP on the
            // service's dispatcher. The count is kept, so later failures keep adding to it.
            errorService.dispatcher.Dispatch("COMMAND_SHOW_RETRY_POPUP", new RetryPopupParams()
            {
                OperationKey = operationKey,
                Cancelable = cancelable
            });
        }

        protected void Retry(string operationKey)
        {
            if (string.IsNullOrEmpty(operationKey))
            {
                Debug.LogError("BaseRequestErrorStrategy::Retry() - operationKey is null or empty");
                return;
            }

            // The count is not cleared here, so each further failure after a retry raises it
            // again.
            errorService.Dispatch(operationKey, true);
        }

        protected void Fail(string operationKey)
        {
            if (string.IsNullOrEmpty(operationKey))
            {
                Debug.LogError("BaseRequestErrorStrategy::Fail() - operationKey is null or empty");
                return;
            }

            errorService.Dispatch(operationKey, false);
            // Cleanup runs only after the failure has been dispatched.
            Cleanup(operationKey);
        }

        private void Cleanup(string operationKey)
        {
            if (operationKeyToErrorCountMap.ContainsKey(operationKey))
            {
                operationKeyToErrorCountMap.Remove(operationKey);
            }
        }

        /// <summary>
        /// A success resets the key's counter.
        /// </summary>
        public virtual void HandleSuccess(string operationKey)
        {
            Cleanup(operationKey);
        }

        public virtual void HandleError(string operationKey)
        {

        }
    }
}
