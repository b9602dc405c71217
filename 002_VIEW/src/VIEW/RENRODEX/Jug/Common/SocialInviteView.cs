/*
 * Finds ISocialInviteable components on its own GameObject, points their invite button at
 * inviteClicked, and dispatches INVITE_PRESSED with the invite parameters when it is pressed.
 * IsPendingInvite is set on the click and cleared by onInviteComplete or onInviteFailed, which
 * then call the inviteable's callbacks. When several inviteables pass setup, the last one set up
 * supplies the parameters and callbacks.
 */
using UnityEngine;

namespace VIEW.RENRODEX.Jug.Common
{
	public class SocialInviteView : RENRODEX.Common.BaseMenuView
	{
		public static readonly string INVITE_PRESSED = "INVITE_PRESSED";
		/// <summary>
		/// Set between a click and its result; the mediator uses it to decide whether service
		/// results belong to this view.
		/// </summary>
		public bool IsPendingInvite;
		
		public override void init()
		{
			base.init();
			
			bool foundInviteable = false;
			MonoBehaviour[] components = gameObject.GetComponents<MonoBehaviour>();
			foreach (MonoBehaviour c in components)
			{
				if (c is ISocialInviteable)
				{
					setupInvite(c as ISocialInviteable);
					foundInviteable = true;
				}
			}
			
			if (!foundInviteable)
			{
				Debug.LogWarning("SocialInviteView: Could not find ISocialInviteable on any script on GameObject: " + gameObject.name);
			}
		}

        /// <summary>
        /// Set only when setupInvite finds both a button and parameters.
        /// </summary>
        ISocialInviteable inviteable;
		
		private void setupInvite(ISocialInviteable s)
		{
			if (s.InviteButton == null || s.InviteParams == null)
			{
				Debug.LogWarning("Could not find valid invite parameters for Social Invite feature on GameObject " + gameObject.name);
				return;
			}
			// Clearing first leaves inviteClicked as the button's only click handler.
			s.InviteButton.onClick.Clear();
			EventDelegate.Add(s.InviteButton.onClick, inviteClicked);
			inviteable = s;
		}
		
		private void inviteClicked()
		{
			IsPendingInvite = true;
			dispatcher.Dispatch(INVITE_PRESSED, inviteable.InviteParams);
		}
		
		public void onInviteComplete(SocialInviteSuccessPayload p)
		{
			IsPendingInvite = false;
			if (inviteable.OnInviteComplete != null)
			{
				inviteable.OnInviteComplete(p);
			}
		}
		
		public void onInviteFailed(SocialInviteErrorPayload p)
		{
			IsPendingInvite = false;
			if (inviteable.OnInviteFail != null)
			{
				inviteable.OnInviteFail(p);
			}
		}
	}
}
