/*
 * Connects a SocialInviteView to the Facebook service: a press on the view starts an invite with
 * the view's parameters, and the service's complete and failed events are passed back to the view.
 * Results are forwarded only while the view has IsPendingInvite set, so an invite that this view
 * did not start does not trigger its callbacks. OnRemove removes the same three listeners that
 * OnRegister adds.
 */
using UnityEngine;
using strange.extensions.mediation.impl;

namespace VIEW.RENRODEX.Jug.Common {
    public class SocialInviteMediator : EventMediator {
        [Inject]
        public SocialInviteView view { get; set; }

        /// <summary>
        /// init wires the view's invite button, so it runs before this mediator starts listening
        /// for INVITE_PRESSED.
        /// </summary>
        public override void OnRegister () {
            view.init();
			view.dispatcher.AddListener(SocialInviteView.INVITE_PRESSED, OnInvitePressed);
			FacebookService.instance.dispatcher.AddListener(FacebookServiceEvents.INVITE_COMPLETE, OnInviteComplete);
			FacebookService.instance.dispatcher.AddListener("FACEBOOK_INVITE_FAILED", OnInviteFailed);
        }

        public override void OnRemove () {
            view.dispatcher.RemoveListener(SocialInviteView.INVITE_PRESSED, OnInvitePressed);
			FacebookService.instance.dispatcher.RemoveListener(FacebookServiceEvents.INVITE_COMPLETE, OnInviteComplete);
			FacebookService.instance.dispatcher.RemoveListener("FACEBOOK_INVITE_FAILED", OnInviteFailed);
}

        private void OnInvitePressed(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt) {
			SocialInviteParams p = evt.data as SocialInviteParams;
			// Logs an error and starts no invite when the event data is not SocialInviteParams.
			if (p == null) {
				Debug.LogError("SocialInviteMediator::OnInvitePressed: Could not retrieve social invite params from SocialInviteView - GameObject: " + gameObject.name);
				return;
			}
			FacebookService.instance.Invite(p);
		}
		
		private void OnInviteComplete(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt) {
			if (view.IsPendingInvite) {
                // The cast gives null when the payload has another type, and that null is still
                // handed to the view.
                SocialInviteSuccessPayload p = evt.data as SocialInviteSuccessPayload;
                view.onInviteComplete(p);
			}
		}
		
		private void OnInviteFailed(strange.extensions.dispatcher.eventdispatcher.api.IEvent evt) {
			if (view.IsPendingInvite) {
                SocialInviteErrorPayload p = evt.data as SocialInviteErrorPayload;
				view.onInviteFailed(p);
			}
		}
    }
}
