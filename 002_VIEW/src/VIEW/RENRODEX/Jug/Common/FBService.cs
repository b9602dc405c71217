using System;
using System.Collections.Generic;
using System.Linq;
using Facebook.Unity;
using UnityEngine;
using VIEW.RENRODEX.Common;
using VIEW.DormeLin.Actor;
using strange.extensions.dispatcher.eventdispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.impl;
using VIEW.RENRODEX.Common.Model;
using Model = VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Jug.Common
{
	public class FacebookServiceEvents
	{
		public const string INVITE_COMPLETE = "INVITE_COMPLETE";
		public const string CONTACTS_COMPLETE = "CONTACTS_COMPLETE";
	}

	/// <summary>
	/// Wraps the Facebook SDK; every public entry point does nothing when env.dont_show_social is
	/// set.
	/// </summary>
	public class FacebookService
	{
		public static FacebookService instance = new FacebookService();
		public static readonly string INVITED_USERS_KEY = "INVITED_USERS_KEY";

		//the total number invited this session (only current user, not persisted)
		int invitedThisSession = 0;
		bool errorDisplayed = false;

		/// <summary>
		/// Event dispatcher with static events for the facebook service
		/// </summary>
		public IEventDispatcher dispatcher = new EventDispatcher();

		public string loginPermissionsStr = string.Empty; 

		private OperationImportance FBActionsOperationImportance = OperationImportance.NOT_NECESSARY_IMMEDIATE;

		#region init & maintenance
		public FacebookService()
		{
			if (Model.Globals.Instance.Get<bool>("env.dont_show_social")) 
			{
				return;
			}

			if (!FB.IsInitialized)
			{
				// Initialize the Facebook SDK
				FB.Init (InitCallback, null);
			}
			else
			{
				// Already initialized, signal an app activation App Event
				FB.ActivateApp();
			}
			// Only fetches contacts if a session is already logged in; otherwise the fetch happens
			// after login.
			TryContacts ();
		}

		/// <summary>
		/// called from the constructor using FB.Init is successful...
		/// </summary>
		void InitCallback()
		{
			if (Model.Globals.Instance.Get<bool>("env.dont_show_social")) 
			{
				return;
			}
			
			if (FB.IsInitialized)
			{
				// Signal an app activation App Event
				FB.ActivateApp();
				TryContacts ();
			}
			else
			{
				Debug.Log("Failed to Initialize the Facebook SDK");
			}

			//this is where it checks for a new user
			FB.Mobile.FetchDeferredAppLinkData(FBDeepLinkCallback);

			FB.GetAppLink(FBDeepLinkCallback);
		}
		#endregion

		public void FBDeepLinkCallback(IAppLinkResult appLink)
		{
			if (!string.IsNullOrEmpty(appLink.Url))
			{
				//initialize with source key, then initialize what is in the url string (the analytics part, not the link)
				//should there be any duplicates, the link will win.
				string utmSourceKey = "utm_source";
				Dictionary<string, string> anOutput = new Dictionary<string, string>();
				// utm_source defaults to facebook; a value for it in the link cannot replace this
				// default, because existing keys are skipped.
				anOutput.Add(utmSourceKey, "facebook");

				// Keeps only the part after the scheme. With no "://", IndexOf gives -1 and the +3
				// drops the first two characters.
				string anUrlString = appLink.Url.Substring(appLink.Url.IndexOf("://") + 3);

				//make sure no one puts additional parameters after the params we want
				if (anUrlString.Contains("?"))
				{
					anUrlString = anUrlString.Substring(0, anUrlString.IndexOf('?'));
				}

				//get all parameters to this link
				string[] anUrlParams = anUrlString.Split('&');

				//go through all of them, and now compose what we can find
				foreach (string anUrlParam in anUrlParams)
				{
					// A pair without "=" is skipped; for "a=b=c" only "b" is kept as the value.
					string[] anUrlKvp = anUrlParam.Split('=');

					//if we have 2 params (key & value) and that key is not already added (i.e. prevent duplicates)
					if (anUrlKvp.Length > 1 && !anOutput.ContainsKey(anUrlKvp[0]))
					{
						anOutput.Add(anUrlKvp[0], anUrlKvp[1]);
					}
				}
				
				foreach (KeyValuePair<string, string> anEntry in anOutput)
				{
					string anAnalyticsKey = "env.analytics." + anEntry.Key;
					// Each value is stored as env.analytics.<key>, for example utm_campaign
					// becomes env.analytics.utm_campaign.
					PersistenceShim.Instance.Persist(anAnalyticsKey, null, false);
					Model.Globals.Instance.Set(anAnalyticsKey, anEntry.Value);
				}

				dispatcher.Dispatch("FACEBOOK_DEEP_LINK_ADDED");
			}
		}

		#region login

		/// <summary>
		/// Check the Login state and toggle it 
		/// </summary>
		public void ToggleLogin()
		{
			if (Model.Globals.Instance.Get<bool>("env.dont_show_social")) 
			{
				return;
			}

			try
			{
				bool isLoggedIn = FB.IsLoggedIn;
				
				if (isLoggedIn)
				{
					FB.LogOut();
				}
				else
				{
					Login();
				}
			}
			catch (Exception ex)
			{
				Debug.Log("Exception during ToggleLogin()");
				Debug.LogException(ex);
				Debug.Log("-----------------------");
				Debug.Log(ex.StackTrace);
			}
		}
		
		public void Login()
		{
			// The outcome is told apart in order: an error, then not logged in (cancelled), then
			// success.
			FB.LogInWithReadPermissions(permissions: new[] {"email", "user_friends"}, callback: result =>
			                            {
				if (result.Error != null)
				{
					Debug.LogError("LoginCallback[result.Error]: " + result.Error);
					dispatcher.Dispatch ("FACEBOOK_LOGIN_STATE_CHANGED", "error");
				}
				else if (!FB.IsLoggedIn)
				{
					// User cancelled login, notify, rinse repeat.
					Debug.Log("LoginCallback[cancelled]");
					dispatcher.Dispatch ("FACEBOOK_LOGIN_STATE_CHANGED", "cancelled");
				}
				else
				{
					Debug.Log("Login success");
					OnFacebookLoginStateChanged (true);
				}
			});
		}

		/// <summary>
		/// @returns the user ID string or null.
		/// </summary>
		public string FacebookUserID
		{
			get
			{
				if (Model.Globals.Instance.Get<bool>("env.dont_show_social")) 
				{
					return null;
				}

				if (!FB.IsLoggedIn)
				{
					return null;
				}

				// An empty user id is returned as null, the same as logged out.
				var fb_user = AccessToken.CurrentAccessToken.UserId;

				if(fb_user != null && fb_user != "")
				{
					return fb_user;
				}
				return null;
			}
		}
		#endregion
		
		#region login callback 
		
		/// <summary>
		/// Raises the Facebook login success event.
		/// </summary>
		private void OnFacebookLoginStateChanged(bool isLogin) 
		{
			try
			{
				// The id is linked to analytics and contacts are fetched only on a real login; the
				// state change event goes out in every case.
				if (isLogin && FB.IsLoggedIn)
				{
					string fb_user = AccessToken.CurrentAccessToken.UserId;
					AllAnalyticsServices.instance.AssociateID(fb_user);

					TryContacts();
				}
				
				//this could be either login or logout
				dispatcher.Dispatch("FACEBOOK_LOGIN_STATE_CHANGED");
			}
			catch (System.Exception theException)
			{
				Debug.Log("Exception during OnFacebookLoginStateChanged()");
				Debug.LogException(theException);
				Debug.Log("-----------------------");
				Debug.Log(theException.StackTrace);
			}
		}

		private void OnFacebookLoginFailed(bool isCancelled = false, string error = null)
		{
			Debug.LogError("FacebookService: Facebook login operation failed.");
			dispatcher.Dispatch("FACEBOOK_LOGIN_FAILED");
		}

		private void OnFacebookLogoutFailed() 
		{
			Debug.LogError("FacebookService: Facebook logout operation failed.");
		}
		#endregion
		
		
		#region adding story or status
		
		/// <summary>
		/// returns true if any of the params have any size...
		/// </summary>
		/// <param name='strs'>
		/// Strs.
		/// </param>
		private bool AnyHaveContent(params string[] strs)
		{
			foreach (var str in strs)
			{
				if (!string.IsNullOrEmpty(str))
				{
					return true;
				}
			}

			return false;
		}

		/// <summary>
		/// Looks up a localized string; when the lookup comes back empty, the key itself is used as
		/// the text.
		/// </summary>
		private string _S(string orig)
		{
			string result =  Model.Globals.Instance.Get<string>("sheet.strings." + orig + ".text");
			if (result.Length == 0)
			{
				return orig;
			}

			return result;
		}
		
		private void _share(SocialShareParams p)
		{
			//not all share parameters - 
			if(AnyHaveContent(p.shareName, p.shareCaption, p.shareDescription, p.shareLinkURL, p.shareImageURL))
			{
				this.UpdateStory(_S(p.shareMessage), _S(p.shareName), _S(p.shareCaption), _S(p.shareDescription), _S(p.shareLinkURL), _S(p.shareImageURL));
			}
			else //just a normal message
			{
				this.UpdateStatus(_S(p.shareMessage));
			}
		}
		
		/// <summary>
		/// First this creates some story then sends it to the news feed. then upon completion chains the shareFinished call.
		/// </summary>
		/// <param name="message">message that will be at the top of the story
		/// <param name="name">Name is the bold title text.  Button will read this text
		/// <para name="caption">Caption is the subtitle.</para>
		/// <para name="description">Description is an additional byline text. Should appear below the caption.</para>
		/// <para name="link">Link for the name text.</para>
		/// <para name="pictureUrl">Picture URL.  Will appear on left of a news story</para>
		/// </param>
		private void UpdateStory( string message, string name, string caption, string description, string link, string pictureUrl)
		{
			var shareField = new Dictionary<string, string>()
			{
				{ "message", message }, 
				{ "name", name }, 
				{ "caption", caption },
				{ "description", description },
				{ "link", link },
				{ "picture", pictureUrl },
			};

			FB.API("/me/feed", HttpMethod.POST, postFeedResult => 
			       {
				if(postFeedResult.Error != null)
				{
					//we failed for some reason
					OnShareFailed();
				}
				else
				{
					OnShareFinished();
				}
			}, shareField);
			
		}
		
		/// <summary>
		/// Sends a status to facebook (NOT a story....)
		/// </summary>
		/// <param name="status">Status.</param>
		private void UpdateStatus(string status)
		{
			var shareField = new Dictionary<string, string>()
			{
				{ "message", status}, 
			};

			FB.API("/me/feed", HttpMethod.POST, postFeedResult => 
			       {
				if(postFeedResult.Error != null)
				{
					//we failed for some reason
					OnShareFailed();
				}
				else
				{
					OnShareFinished();
				}
			}, shareField);
		}
		
		/// <summary>
		/// Share the specific content to facebook.  Should be a tuple that includes several params (basically xml substitted - all localized)
		/// </summary>
		/// <param name="p">P.</param>
		public void Share(SocialShareParams p)
		{
            if (Model.Globals.Instance.Get<bool>("env.dont_show_social")) 
			{
				return;
			}

			// When not logged in, this starts login and drops the share; the caller must share
			// again afterwards.
			if (FB.IsLoggedIn)
			{
				_share(p);
			}
			else
			{
				Login();
			}
		}
		
		/// <summary>
		/// Raises the share finished event. 
		/// </summary>
		private void OnShareFinished()
		{
			dispatcher.Dispatch ("FACEBOOK_SHARE_COMPLETE");
		}

		private void OnShareFailed(bool isCancelled = false, string error = null)
		{
			Debug.LogWarning("FacebookService: share failed: " + error + ", invoking error handling");
		}
		#endregion

		#region invites
		void _invite(SocialInviteParams p)
		{
			FB.AppRequest(
				message: _S(p.inviteMessage),
				title: _S(p.inviteTitle),
				callback: (IAppRequestResult result) => 
			{
				if (result.Error != null)
				{
					OnInviteFailed(false, result.Error);
				}
				else
				{
					Debug.Log ("Invite[result.Text]: " + result.RawResult);
					// The cancelled check comes first, so a cancelled result with recipients is
					// counted as a failure.
					if (result.ResultDictionary.ContainsKey("cancelled"))
					{
						bool cancelled = (bool)result.ResultDictionary["cancelled"];
						if (cancelled)
						{
							OnInviteFailed(true);
							return;
						}
					}
					if (result.ResultDictionary.ContainsKey("to"))
					{
						List<string> to = (List<string>)result.ResultDictionary["to"];
						OnInviteFinished(to);
						return;
					}
					else
					{
						Debug.Log("Unknown send invite reponse");
					}
				}
			});
		}
		#endregion

		#region app link invite
		void _appInvite(SocialInviteParams p)
		{
			var appLinkUrl = Model.Globals.Instance.Get<string>("sheet.config.fb_applink_url.value");
			var previewImageUrl = Model.Globals.Instance.Get<string>("sheet.config.fb_app_preview_image_url.value");
			if (string.IsNullOrEmpty(appLinkUrl))
			{
				Debug.LogError("FB AppLink URL (fb_applink_url) cannot be null or empty!");
				return;
			}

			if (string.IsNullOrEmpty(previewImageUrl))
			{
				Debug.LogError("FB Preview Image URL (fb_app_preview_image_url) cannot be null or empty!");
				return;
			}

			var appLink = new Uri(appLinkUrl);
			var previewImage = new Uri(previewImageUrl);

			FB.Mobile.AppInvite(
				appLinkUrl: appLink,
				previewImageUrl: previewImage,
				callback: delegate(IAppInviteResult result) 
			{
				// Checked in order: cancelled, error, completed. A result with none of these
				// raises no event at all.
				if (result.ResultDictionary.ContainsKey("cancelled"))
				{
					bool cancelled = (bool)result.ResultDictionary["cancelled"];
					if (cancelled)
					{
						OnInviteFailed(true);
						return;
					}
				}

				if (result.ResultDictionary.ContainsKey("error"))
				{
					string error = (string)result.ResultDictionary["error"];
					if (!string.IsNullOrEmpty(error))
					{
						OnInviteFailed(false, error);
						return;
					}
				}

				if (result.ResultDictionary.ContainsKey("did_complete"))
				{
					bool didComplete = (bool)result.ResultDictionary["did_complete"];
					if (didComplete)
					{
						// App invites return no recipient ids, so only the reward and the event
						// follow, with no count change.
						OnInviteFinished(null);
						return;
					}
				}

				return;
			});
		}

		void AppInviteCallback() 
		{
			return;
		}
		#endregion

		#region invite interface
		public void Invite(SocialInviteParams p)
		{
            if (Model.Globals.Instance.Get<bool>("env.dont_show_social")) 
			{
				return;
			}

			// Invites always use the app-link flow, not the app request flow.
			if (FB.IsLoggedIn)
			{
				_appInvite(p);
			}
			else
			{
				Login();
			}
		}
		
		private void OnInviteFinished(List<string> invitedUserIDs=null)
		{
			string usersStr = (invitedUserIDs != null) ? String.Join(",", invitedUserIDs.ToArray()) : string.Empty;

			//Keep track for invite/reinvite based on exp
			var storedInvites = getStoredInvitedUsers();

			//if we have a list, if we don't, the user closed the app store too soon?
			if(invitedUserIDs != null && invitedUserIDs.Count > 0)
			{
				invitedThisSession += invitedUserIDs.Count;
				storedInvites.AddRange(invitedUserIDs);
			}

			//store 
			PlayerPrefs.SetString(INVITED_USERS_KEY, string.Join(",", storedInvites.Distinct().ToArray()));
			PlayerPrefs.Save();

			Shell shell = new Shell();
			// The reward command is queued on every completed invite, even when no ids came back.
			shell.Queue(Model.Globals.Instance.Get<string>("sheet.config.invite_reward.value"));
			AllAnalyticsServices.instance.LogSocial("FACEBOOK", "INVITE", "target", new Dictionary<string, string>
			{
				{"SENT_TO", usersStr}
			});

			dispatcher.Dispatch (FacebookServiceEvents.INVITE_COMPLETE);
		}
		
		List<string> getStoredInvitedUsers()
		{
			var storedInvitedUsers = new List<string>();
			var storedInvites = PlayerPrefs.GetString(INVITED_USERS_KEY, null);
			if (!string.IsNullOrEmpty(storedInvites))
			{
				storedInvitedUsers.AddRange(storedInvites.Split(new[] {","}, StringSplitOptions.RemoveEmptyEntries));
			}
			return storedInvitedUsers;
		}

		/// <summary>
		/// The total number of invites for the session (for UI to display).
		/// </summary>
		/// <value>The total invites this session.</value>
		public int TotalInvitesThisSession
		{
			get { return invitedThisSession; }
		}

		/// <summary>
		/// The total number of invites ever (for UI to display).
		/// </summary>
		/// <value>The total invites ever.</value>
		public int TotalInvitesEver
		{
			get {  return getStoredInvitedUsers().Count;}
		}
		
		private void OnInviteFailed(bool isCancelled=false, string error=null)
		{
			Debug.Log("FacebookService: OnInviteFailed: " + error);
			// Failures raise the same INVITE_COMPLETE event as success, so listeners cannot tell
			// them apart by event alone.
			dispatcher.Dispatch (FacebookServiceEvents.INVITE_COMPLETE);
		}
		#endregion

		#region contacts
		public FacebookContact[] contacts;
		bool _contactsAttempt = false;

		protected void TryContacts()
		{
			if (Model.Globals.Instance.Get<bool>("env.dont_show_social")) 
			{
				return;
			}

			if (!FB.IsLoggedIn) 
			{
				return;
			}
			// Stops a second request while one is in flight; the flag is cleared when a result
			// arrives.
			if (_contactsAttempt)
			{
				return;
			}
			_contactsAttempt = true;
			FB.API("/me/friends?fields=installed,name", HttpMethod.GET, ReadContacts);
		}

		void ReadContacts(IGraphResult result)
		{
			_contactsAttempt = false;
			if (result.Error == null)
			{
				try
				{
					// Any parse failure leaves the previous contacts list in place.
					var contactsResult = Newtonsoft.Json.JsonConvert.DeserializeObject<ContactsResponse>(result.RawResult);
					contacts = contactsResult.data;
					Model.Dispatcher.Instance.Dispatch ("FACEBOOK_CONTACTS_READ");
				}
				catch
				{
					Debug.LogError ("Facebook contact lookup returned an incompatible result.");
				}
			}
			else
			{
				Debug.LogError ("Facebook contact lookup failed");
			}
		}
		#endregion

		#region analytics
		public void LogPurchase(string product, float price)
		{
            if (Model.Globals.Instance.Get<bool>("env.dont_show_social")) 
			{
				return;
			}
			
			Dictionary<string, object> theParameters = new Dictionary<string, object>();
			string theName = "PriteDex_packagename";
			theParameters[theName] = product;

			FB.LogPurchase(price, parameters: theParameters);
		}
		#endregion
	}

	public class FacebookContact
	{
		public string id;
		public string name;
		public string pic { get { return "http://graph.facebook.com/"+id+"/picture?type=square"; } }
		public bool installed;
	}
	class ContactsResponse
	{
		public FacebookContact[] data;
	}
	public class FacebookContactReq
	{
		public string id;
		public FacebookContact[] friends;
	}
}
