/*
 * Routes request errors and successes to a strategy chosen by operation importance, and turns the
 * outcome into cross-context "RETRY" or "FAIL" events keyed by the operation key. The constructor
 * builds one strategy per importance level and passes each this service. HandleError and
 * HandleSuccess look up that strategy and hand it the key. After injection, PostConstruct
 * subscribes to retry popup responses, which come back through HandleRetryPopupResponse and end in
 * Dispatch.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using strange.extensions.context.api;
using strange.extensions.dispatcher.eventdispatcher.api;

namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// 서버 에러 대응 서비스입니다.
    /// </summary>
    public class ErrorHandlingService : IErrorHandlingService, IErrorHandlingServiceInternal
    {
        /// <summary>
        /// Holds the five importance levels filled in by the constructor; GetStrategy returns null
        /// for any other value.
        /// </summary>
        private Dictionary<OperationImportance, IErrorStrategy> errorStrategies;

		#region dependency

		/// <summary>
		/// The cross-context dispatcher carries both the popup response event this service listens
		/// to and the RETRY and FAIL events it sends.
		/// </summary>
		[Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher { get; set; }

		[Inject]
		public IModuleManagerService moduleManagerService { get; set; }

		[Inject]
		public IPopupFactoryService popupFactory { get; set; }

		#endregion

		/// <summary>
		/// Runs before injection, so the strategies receive a service whose dispatcher, module
		/// manager and popup factory are still unset at this point.
		/// </summary>
		public ErrorHandlingService()
        {
            errorStrategies = new Dictionary<OperationImportance, IErrorStrategy>()
            {
                {
                    OperationImportance.NECESSARY,
                    new NecessaryRequestErrorStrategy(this)
                },
                {
                    OperationImportance.NECESSARY_CANCELABLE,
                    new NecessaryCancelableRequestErrorStrategy(this)
                },
                {
                    OperationImportance.NOT_NECESSARY,
                    new NotNecessaryRequestErrorStrategy(this)
                },
                {
                    OperationImportance.NOT_NECESSARY_IMMEDIATE,
                    new NotNecessaryImmediateRequestErrorStrategy(this)
                },
                {
                    OperationImportance.NOT_NECESSARY_NO_LIMIT,
                    new NotNecessaryNoLimitRequestErrorStrategy(this)
                }
            };
        }

        /// <summary>
        /// 의존성 주입이 된 후 실행되는 함수입니다.
        /// </summary>
        [PostConstruct]
        public void PostConstruct()
        {
			// Needs the injected dispatcher, which is why the subscription happens here and not in
			// the constructor.
			this.dispatcher.AddListener("ERROR_RETRY_POPUP_RESPONDED", HandleRetryPopupResponse);

			popupFactory.RegisterResource("ErrorConfirmCancelWindow");
			popupFactory.RegisterResource("ErrorConfirmWindow");
		}

		private void HandleRetryPopupResponse(IEvent evt)
		{
			var data = evt.data as RetryPopupResponse;

			// Any event data that is not a RetryPopupResponse, including null, becomes null
			// through the as cast and is only logged.
			if (data == null)
			{
				Debug.LogError("ErrorHandlingService::HandleRetryPopupResponse() - response object is not valid");
				return;
			}

			if (data.IsRetry == true)
			{
				// Choosing retry sends RETRY for the same key, so the request owner can send it
				// again.
				this.Dispatch(data.OperationKey, true);
			}
			else
			{
				// 만약 처리실패 확인창을 띄운 모듈이 스택의 맨 위에 있다면 스택에서 제거
				// 처리대기창에서 요청을 실패시킨 경우 다른 모듈이 focused 될 수도 있기 때문에 다른 모듈을 강제로 pop하지 않도록 조건 체크
				string ownerName = moduleManagerService.focused.name;
				// FAIL listeners may pop or change modules, so the focused name is read before and
				// after dispatching.
				this.Dispatch(data.OperationKey, false);
				string focusedName = moduleManagerService.focused.name;

				// The focused module is quit only when it is still the same module and its name is
				// not null.
				if (ownerName == focusedName && focusedName != null && ownerName != null)
				{
					this.moduleManagerService.QuitFocusedModule();
				}
			}
		}

		/// <summary>
		/// 요청의 실패를 중요도에 맞는 방식으로 처리합니다.
		/// </summary>
		/// <param name="operationKey">operation key</param>
		/// <param name="importance">operation importance</param>
		public void HandleError(string operationKey, OperationImportance importance = OperationImportance.NOT_NECESSARY)
        {
            // With an importance value missing from the map, the error is only logged and no RETRY
            // or FAIL is sent.
            IErrorStrategy strategy = GetStrategy(importance);

            if (strategy != null)
            {
                strategy.HandleError(operationKey);
            }
            else
            {
                Debug.LogError("ErrorHandlingService::HandleError() - could not find strategy class for " + importance);
            }
        }

        /// <summary>
        /// Mirrors HandleError but calls the strategy's HandleSuccess, with the same NOT_NECESSARY
        /// default.
        /// </summary>
        public void HandleSuccess(string operationKey, OperationImportance importance = OperationImportance.NOT_NECESSARY)
        {
            IErrorStrategy strategy = GetStrategy(importance);

            if (strategy != null)
            {
                strategy.HandleSuccess(operationKey);
            }
            else
            {
                Debug.LogError("ErrorHandlingService::HandleSuccess() - could not find strategy class for " + importance);
            }
        }

        /// <summary>
        /// 요청 처리 실패 또는 말소를 통지합니다.
        /// </summary>
        /// <param name="operationKey">요청의 식별 키</param>
        /// <param name="isRetry">재시행 여부</param>
        public void Dispatch(string operationKey, bool isRetry)
        {
            // With a null or empty key no event is sent, so no listener hears RETRY or FAIL for
            // it.
            if (string.IsNullOrEmpty(operationKey) == true)
            {
                Debug.LogWarning("ErrorHandlingService::Dispatch() - operationKey is null or empty");
                return;
            }

            // For example, Dispatch("abc", false) sends "FAIL" with "abc" as the event data.
            dispatcher.Dispatch(isRetry ? "RETRY" : "FAIL", operationKey);
        }

        public void Cleanup()
        {
        }

        private IErrorStrategy GetStrategy(OperationImportance importance)
        {
            // Returns null where the dictionary indexer alone would throw KeyNotFoundException.
            if (this.errorStrategies.ContainsKey(importance) == true)
            {
                return this.errorStrategies[importance];
            }

            return null;
        }

		public string GetOperationKey()
		{
			// Each call returns a fresh GUID string, so keys from separate calls do not repeat in
			// practice.
			return System.Guid.NewGuid().ToString();
		}
	}
}
