/*
 * Connects a SocialShareView to two share services: a press on the view sends the share parameters
 * to Facebook, to the service injected under AnalyticsServiceType.LYKS, or to both, depending on
 * the config flags share_via_facebook and share_via_lyks. Both services' complete and failed
 * events go to the same handlers, which forward to the view only while it has IsPendingShare set.
 * OnRemove removes the five listeners added in OnRegister.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Common
{
    public class SocialShareMediator : EventMediator {
        [Inject]
        public SocialShareView view { get; set; }

		[Inject]
		public IConfigDataService configDataService { get; set; }

		[Inject(AnalyticsServiceType.LYKS)]
		public ILyksService lyksService { get; set; }


		public override void OnRegister() {
            view.init();
			view.dispatcher.AddListener(SocialShareView.SHARE_PRESSED, OnSharePressed);
			FacebookService.instance.dispatcher.AddListener("FACEBOOK_SHARE_COMPLETE", OnShareComplete);
			FacebookService.instance.dispatcher.AddListener("FACEBOOK_SHARE_FAILED", OnShareFailed);
			lyksService.dispatcher.AddListener("FACEBOOK_SHARE_COMPLETE", OnShareComplete);
			lyksService.dispatcher.AddListener("FACEBOOK_SHARE_FAILED", OnShareFailed);
		}

		public override void OnRemove() {
			view.dispatcher.RemoveListener(SocialShareView.SHARE_PRESSED, OnSharePressed);
			FacebookService.instance.dispatcher.RemoveListener("FACEBOOK_SHARE_COMPLETE", OnShareComplete);
			FacebookService.instance.dispatcher.RemoveListener("FACEBOOK_SHARE_FAILED", OnShareFailed);
			lyksService.dispatcher.RemoveListener("FACEBOOK_SHARE_COMPLETE", OnShareComplete);
			lyksService.dispatcher.RemoveListener("FACEBOOK_SHARE_FAILED", OnShareFailed);
		}

		private void OnSharePressed(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt) {
			SocialShareParams p = evt.data as SocialShareParams;
			if (p == null) {
				Debug.LogError("SocialShareMediator::OnSharePressed: Could not retrieve social share params from SocialShareView - GameObject: " + gameObject.name);
				return;
			}
			// The two flags are checked independently: with both true the share goes to both
			// services, and with neither no share is sent.
			if (configDataService.GetBool("share_via_facebook"))
			{
				FacebookService.instance.Share(p);
			}
			if (configDataService.GetBool("share_via_lyks"))
			{
				lyksService.Share(p);
			}
		}
		
		/// <summary>
		/// With both services sharing, the first completion clears IsPendingShare in the view, so a
		/// later result from the other service is not forwarded.
		/// </summary>
		private void OnShareComplete(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt) {
			if (view.IsPendingShare) {
				view.onShareComplete();
			}
		}
		
		private void OnShareFailed(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt) {
			if (view.IsPendingShare) {
                // The payload cast gives null for any other data type, and the view receives that
                // null.
                SocialShareErrorPayload p = evt.data as SocialShareErrorPayload;
				view.onShareFailed(p);
			}
		}
	}
}
