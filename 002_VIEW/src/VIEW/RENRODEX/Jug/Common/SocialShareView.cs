/*
 * Wires a share button from an ISocialShareable component on the same GameObject and dispatches
 * SHARE_PRESSED with its share parameters when pressed. Setup copies the parameters, callbacks and
 * in-progress and complete objects into fields. If the shareable is not yet ShareReady, it is kept
 * and setupShare is retried every Update until it is. A click sets IsPendingShare and shows the
 * in-progress object; onShareComplete and onShareFailed clear the flag, update the objects and
 * call the stored callbacks.
 */
using System;
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Common
{
	public class SocialShareView : RENRODEX.Common.BaseMenuView
	{
		public static readonly string SHARE_PRESSED = "SHARE_PRESSED";
		Action shareComplete;
		Action<SocialShareErrorPayload> shareFail;
		SocialShareParams shareParams;
		GameObject inProgressGameObject;
		GameObject completeGameObject;
		
		public bool IsPendingShare;
		
		public override void init()
		{
			base.init();
			
			// Despite its name, this tracks whether any ISocialShareable exists on the object,
			// ready or not.
			bool foundInviteable = false;
			MonoBehaviour[] components = gameObject.GetComponents<MonoBehaviour>();
			foreach (MonoBehaviour c in components)
			{
				if (c is ISocialShareable)
				{
					setupShare(c as ISocialShareable);
					foundInviteable = true;
				}
			}
			
			if (!foundInviteable)
			{
				Debug.LogWarning("SocialShareView: Could not find ISocialShareable on any script on GameObject: " + gameObject.name);
			}
		}

        /// <summary>
        /// Holds a shareable that was not ready at setup; with several such shareables, the last
        /// one is kept.
        /// </summary>
        ISocialShareable pendingSetupShareable;
		
		public override void Update () {
            // setupShare runs before the ready check, so the frame on which ShareReady turns true
            // wires the button, and only then is the pending reference dropped.
            if (pendingSetupShareable != null)
            {
                setupShare(pendingSetupShareable);
                if (pendingSetupShareable.ShareReady)
                {
                    pendingSetupShareable = null;
                }
            }            
            base.Update();
        }
		
		private void setupShare(ISocialShareable s)
		{
            // A shareable that is not yet ready is parked for Update, and fields from an earlier
            // setup keep their values.
            if (!s.ShareReady) {
                pendingSetupShareable = s;
                return;
            }
			// On a missing button or missing parameters nothing is wired, but the fields from a
			// previous setup remain.
			if (s.ShareButton == null || s.ShareParams == null)
			{
				Debug.LogError("Could not find valid parameters for Social Share feature on GameObject " + gameObject.name);
				return;
			}
			// Clearing first leaves shareClicked as the button's only click handler.
			s.ShareButton.onClick.Clear();
			EventDelegate.Add(s.ShareButton.onClick, shareClicked);
			inProgressGameObject = s.ShareInProgressGameObject;
			completeGameObject = s.ShareCompleteGameObject;
			shareComplete = s.OnShareComplete;
			shareFail = s.OnShareFail;
			shareParams = s.ShareParams;
		}
		
		private void shareClicked()
		{
			IsPendingShare = true;
			if (inProgressGameObject != null)
			{
				NGUITools.SetActive(inProgressGameObject, true);
			}
			dispatcher.Dispatch(SHARE_PRESSED, shareParams);
		}
		
		/// <summary>
		/// The in-progress object is hidden only when there is a complete object to show in its
		/// place; without one it stays active.
		/// </summary>
		public void onShareComplete()
		{
			IsPendingShare = false;
			if (completeGameObject != null)
			{
				if (inProgressGameObject != null)
				{
					NGUITools.SetActive(inProgressGameObject, false);
				}
				NGUITools.SetActive(completeGameObject, true);
			}
			if (shareComplete != null)
			{
				shareComplete();
			}
		}
		
		/// <summary>
		/// Unlike completion, failure calls the callback before resetting the objects, and it hides
		/// both the in-progress and complete objects.
		/// </summary>
		public void onShareFailed(SocialShareErrorPayload p) {
			IsPendingShare = false;
			if (shareFail != null)
			{
				shareFail(p);
			}
			if (inProgressGameObject != null)
			{
				NGUITools.SetActive(inProgressGameObject, false);
			}
			if (completeGameObject != null)
			{
				NGUITools.SetActive(completeGameObject, false);
			}
		}
	}
}
