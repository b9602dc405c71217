/*
 * Connects the create-account view to the rest of the app. It listens for the view's CLOSE,
 * SUBMIT, FACEBOOK and GOOGLE events and turns them into commands on the context dispatcher. It
 * also shows or hides the view when the model reports a visibility change. OnRemove detaches the
 * same listeners that OnRegister added.
 */
using UnityEngine;
using strange.extensions.mediation.impl;
using VIEW;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Manager
{
	public class JugUICreateAccountMediator : EventMediator
	{
		[Inject] public JugUICreateAccountView view { get; set; }
		[Inject] public IManagerModel model { get; set; }

		public override void OnRegister()
		{
			view.init();
			dispatcher.AddListener("MODEL_CREATE_ACCOUNT_MENU_VISIBILITY_CHANGED", OnVisibilityChange);
			view.dispatcher.AddListener(JugUICreateAccountView.CLOSE, OnClose);
			view.dispatcher.AddListener(JugUICreateAccountView.SUBMIT, OnSubmit);
			view.dispatcher.AddListener(JugUICreateAccountView.FACEBOOK, OnFacebook);
			view.dispatcher.AddListener(JugUICreateAccountView.GOOGLE, OnGoogle);

			// Matches the model's flag once at start, because the listener only reacts to later
			// change events.
			view.SetVisible(model.showCreateAccountMenu);
		}
		public override void OnRemove()
		{
			dispatcher.RemoveListener("MODEL_CREATE_ACCOUNT_MENU_VISIBILITY_CHANGED", OnVisibilityChange);
			view.dispatcher.RemoveListener(JugUICreateAccountView.CLOSE, OnClose);
			view.dispatcher.RemoveListener(JugUICreateAccountView.SUBMIT, OnSubmit);
			view.dispatcher.RemoveListener(JugUICreateAccountView.FACEBOOK, OnFacebook);
			view.dispatcher.RemoveListener(JugUICreateAccountView.GOOGLE, OnGoogle);
		}

		private void OnClose()
		{
			dispatcher.Dispatch("COMMAND_SET_CREATE_ACCOUNT_VISIBILITY", false);
		}

		private void OnSubmit()
		{
			CredentialsVO signInData = new CredentialsVO();
			// Copies the inputs' current values; the hide command is dispatched before the
			// credentials.
			signInData.username = view.username.value;
			signInData.password = view.password.value;
			dispatcher.Dispatch("COMMAND_SET_CREATE_ACCOUNT_VISIBILITY", false);
			dispatcher.Dispatch("COMMAND_CREATE_ACCOUNT_SUBMIT_CREDS", signInData);
			model.loggedIn = true;
		}

		private void OnFacebook()
		{
			dispatcher.Dispatch("COMMAND_FACEBOOK_LOGIN");
		}

		private void OnGoogle()
		{
			dispatcher.Dispatch("COMMAND_GOOGLE_LOGIN");
		}
		
		private void OnVisibilityChange()
		{
			// Reads the flag from the model rather than from an event payload.
			if(model.showCreateAccountMenu)
			{
				view.Show();
			}
			else
			{
				view.Hide();
			}
		}
	}
}
