/*
 * Builds and shows an error popup that offers retry, and optionally cancel, for a failed operation
 * identified by a key. Confirm, and cancel when offered, both dispatch
 * ERROR_RETRY_POPUP_RESPONDED. The data is a RetryPopupResponse carrying the operation key and
 * whether retry was chosen, so a listener can match the answer to its own operation. Texts come
 * from the string indirection service with fixed fallbacks, and each showing is logged as an
 * exception to all analytics services.
 */
using VIEW.RENRODEX.Jug.Common;
using UnityEngine;
using strange.extensions.command.impl;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Common {
    /// <summary>
    /// Input for the popup: an optional message override, whether a cancel button is offered, and
    /// the key echoed back in the response.
    /// </summary>
    public class RetryPopupParams {
        public string UserMessageOverride { get; set; }
        public bool Cancelable { get; set; }
        public string OperationKey { get; set; }
    }

    public class RetryPopupResponse {
        public string OperationKey { get; set; }
        public bool IsRetry { get; set; }
    }
    
    public class ShowRetryPopupCommand : EventCommand
    {
        [Inject(AnalyticsServiceType.ALL)]
        public IAnalyticsService analytics { get; set; }
        [Inject]
        public IPopupFactoryService popupFactoryService { get; set; }
        [Inject]
        public IStringIndirectionService stringIndirectionService { get; set; }

        public override void Execute() {
            RetryPopupParams retryPopupParams = evt.data as RetryPopupParams;

            if(retryPopupParams == null) {
                Debug.LogError("RetryPopupParams is required for ShowRetryPopupCommand");
                return;
            }
            
            string message = stringIndirectionService.Get("operation_failed_retry_popup_default_msg");
            if(!string.IsNullOrEmpty(retryPopupParams.UserMessageOverride)) {
                message = retryPopupParams.UserMessageOverride;
            }
            // A looked-up string containing [TEST] is replaced by fixed English text; the same
            // rule applies to both button labels below.
            if(message.Contains("[TEST]")) {
                message = "Sorry, there's been an error while trying to load data.";
            }

            // Cancelable popups use the two-button window with ConfirmCancelParameters, whose exit
            // event reports IsRetry false. Otherwise the one-button window with plain
            // ConfirmParameters is used.
            string popupId = retryPopupParams.Cancelable ? "ErrorConfirmCancelWindow" : "ErrorConfirmWindow";

            ConfirmParameters parameters;
            if(retryPopupParams.Cancelable) {
                parameters = new ConfirmCancelParameters {
                    exitEventType = RENRODEXEvent.ERROR_RETRY_POPUP_RESPONDED,
                    exitEventData = new RetryPopupResponse
                    {
                        OperationKey = retryPopupParams.OperationKey,
                        IsRetry = false
                    }
                };
            } else {
                parameters = new ConfirmParameters();
            }

            string retry = stringIndirectionService.Get("operation_failed_retry_popup_retry_msg");
            if(retry.Contains("[TEST]")) {
                retry = "Retry";
            }
            string cancel = stringIndirectionService.Get("operation_failed_retry_popup_cancel_msg");
            if(cancel.Contains("[TEST]")) {
                cancel = "Cancel";
            }

            parameters.message = message;
            parameters.buttonLabel = retry;
            // The cancel label is set on both kinds of parameters.
            parameters.buttonCancelLabel = cancel;
            parameters.confirmEventType = RENRODEXEvent.ERROR_RETRY_POPUP_RESPONDED;
            // A new response object is built for confirm, separate from the exit one, so the two
            // answers carry different IsRetry values.
            parameters.confirmEventData = new RetryPopupResponse {
                OperationKey = retryPopupParams.OperationKey,
                IsRetry = true
            };

            popupFactoryService.createAndAddPopup( popupId, parameters, true );
            analytics.LogException("Failed loading NECESSARY resource with key: " + retryPopupParams.OperationKey + ", showing retry popup.", false, null);
        }
    }
}
