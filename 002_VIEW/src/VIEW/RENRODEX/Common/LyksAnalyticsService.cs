/*
 * Posts analytics events and user records to the Lyks HTTP endpoint as form requests through the
 * injected download service, and mirrors each event to Mixpanel first. The user id is held in a
 * static field and persisted in PlayerPrefs. PostConstruct must run before the other calls,
 * because it sets the API key and the id that GetUserAndKey puts into every form. Because Send
 * does not wait for a reply, onSent watches every completed download and matches answers to a
 * pending share or rewards fetch by URL substring. A share needs a Facebook login, so when logged
 * out it is held as static callbacks and retried from the login listeners.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using strange.extensions.command.impl;
using strange.extensions.context.api;
using strange.extensions.dispatcher.api;
using strange.extensions.dispatcher.eventdispatcher.api;
using VIEW.RENRODEX.Common.Model;
using VIEW.RENRODEX.Jug.Common;

namespace VIEW.RENRODEX.Common
{
	public class LyksAnalyticsService : IAnalyticsService, ILyksService
	{
		#region Static members
		/// <summary>
		/// This PlayerPrefs key holds a nonzero int once the new-user record has been queued on
		/// this device. It is read back into sentNewUser in PostConstruct.
		/// </summary>
		private static string NEW_USER_SENT = "lyksNewUserSent";
		/// <summary>
		/// This PlayerPrefs key holds the user id. Once it is saved, it takes precedence over
		/// env.user_id at startup.
		/// </summary>
		private static string SAVED_USER_ID_KEY = "lyksUserID";

		/// <summary>
		/// This is the base of every URL that Send builds. onSent also looks for it as a substring
		/// to recognise this service's answers.
		/// </summary>
		private static string lyksURLPrefixBase = "https://api.analytics.example/";
		/// <summary>
		/// This value is used only to recognise answers in onSent; nothing in this class sends a
		/// request to it.
		/// </summary>
		private static string hitsfuURLPrefixBase = "http://stats-collect.example/";
		/// <summary>
		/// PostConstruct replaces this with the URL-escaped env.lyksKey, which each form then
		/// carries as api_key.
		/// </summary>
		private static string apiKeyStr = "?api_key=";
		/// <summary>
		/// This is the category used for share events. LogEvent still posts it to Lyks when
		/// env.useAnalytics is false.
		/// </summary>
		private static string SHARE_KEY = "SOCIAL_SHARE";
		/// <summary>
		/// This serves both as the rewards endpoint path and as the substring onSent looks for in a
		/// URL.
		/// </summary>
		private static string REWARDS_KEY = "rewards/";
		/// <summary>
		/// This flag is static, so all instances share it. It is true while a share stat is in
		/// flight, and only then does onSent hand a process/stats answer to the share handlers.
		/// </summary>
		private static bool lyksSharePending;
		/// <summary>
		/// GetRewards sets this flag before sending. OnRewardsDownloaded clears it at its end, once
		/// the rewards have parsed and been dispatched.
		/// </summary>
		private static bool lyksRewardsPending;
		private static string PUSH_TOKEN_SENT = "pushTokenSent"; // non-scoped: this is a one-time thing across different users.
		#endregion

		#region IAnalyticsService implementation
		public LyksAnalyticsService ()
		{
		}
        
		[Inject]
		public IDownloadService service{ get; set; }
    
		[Inject]
		public EnvModel env{ get; set; }
    
		[Inject]
		public IExpressionEngine ee{ get; set; }

		[Inject]
		public IPopupFactoryService popupFactoryService{ get; set; }
		
		[Inject]
		public IStringIndirectionService stringService { get; set; }

		[Inject]
		public IReferralService referralService { get; set; }
		
		[Inject(AnalyticsServiceType.GOOGLE)]
		public IAnalyticsService analyticsG{ get; set; }
		
		[Inject(ContextKeys.CROSS_CONTEXT_DISPATCHER)]
		public IEventDispatcher dispatcher{ get; set; }
		
		/// <summary>
		/// This field is static and shared. It starts as env.user_id and is replaced by a saved id
		/// or by AssociateID.
		/// </summary>
		private static string userID;

		[PostConstruct]
		public void PostConstruct ()
		{
            // Every download that the shared service completes reaches onSent, which filters them
            // by URL.
            service.dispatcher.AddListener(DownloadEvent.DOWNLOAD_COMPLETE, onSent);
            // Both login listeners run the deferred share callbacks that Share sets up.
            FacebookService.instance.dispatcher.AddListener("FACEBOOK_LOGIN_STATE_CHANGED", onFacebookLoginStateChanged);
            FacebookService.instance.dispatcher.AddListener("FACEBOOK_LOGIN_FAILED", onFacebookLoginFailed);
            // Set global stuff
            apiKeyStr = UnityEngine.WWW.EscapeURL(env.lyksKey);
			userID = env.user_id;
			// Check if it's a new user
			sentNewUser = UnityEngine.PlayerPrefs.GetInt(NEW_USER_SENT, 0) != 0;
			// Check if we have a different userid for this game:
			string savedUserID = UnityEngine.PlayerPrefs.GetString(SAVED_USER_ID_KEY, null);
			// A saved id wins over the env id, so an id set by AssociateID survives restarts. When
			// no id is saved, the env id is stored instead.
			if (!string.IsNullOrEmpty (savedUserID)) {
				userID = savedUserID;
			} else {
				PersistUserID ();
			}

			// This is the popup resource that OnShareFailed opens.
			popupFactoryService.RegisterResource("ErrorConfirmWindow");
		}
        
		/// <summary>
		/// Both arguments are ignored. The new-user record goes out at most once per install,
		/// guarded by the PlayerPrefs flag.
		/// </summary>
		public void StartSession (string trackingCode, string dummy)
		{
			// We don't supply a tracking code for lyks
			if (!sentNewUser) {
				SendNewUser ();
			}
		}

		private void SendTokenToMixpanel()
		{
		}
		
		private void SendNewUser ()
		{
			UnityEngine.WWWForm form = GetUserAndKey ();
			form.AddField ("service", "self");
			form.AddField ("os", UnityEngine.SystemInfo.operatingSystem);
			form.AddField ("device", UnityEngine.SystemInfo.deviceModel);
			form.AddField ("install_source", env.installer);

			// When the referral data has no utm_source, "organic" is sent. The other utm fields
			// are added only when they are present.
			if (referralService.Contains("utm_source"))
			{
				form.AddField("source", referralService.Get("utm_source"));
			}
			else
			{
				form.AddField("source", "organic");
			}
			if (referralService.Contains("utm_medium"))
			{
				form.AddField("utm_medium", referralService.Get("utm_medium"));
			}
			if (referralService.Contains("utm_term"))
			{
				form.AddField("utm_term", referralService.Get("utm_term"));
			}
			if (referralService.Contains("utm_content"))
			{
				form.AddField("utm_content", referralService.Get("utm_content"));
			}
			if (referralService.Contains("utm_campaign"))
			{
				form.AddField("utm_campaign", referralService.Get("utm_campaign"));
			}

			Send ("process/user", form);
			// The flag is set and saved as soon as the request is queued, without waiting for the
			// server's answer.
			sentNewUser = true;
			UnityEngine.PlayerPrefs.SetInt (NEW_USER_SENT, 1);
			UnityEngine.PlayerPrefs.Save ();

        }

        public void GetRewards()
        {
            UnityEngine.WWWForm form = GetUserAndKey();

			// The flag must be set before Send, so that onSent routes the answer here.
			lyksRewardsPending = true;
			Send(REWARDS_KEY, form);
        }

        /// <summary>
        /// This receives the response body, or null when the download failed. An empty body, JSON
        /// that does not parse, or missing rewards each dispatch REWARDS_COMPLETE with no payload,
        /// after logging a warning.
        /// </summary>
        private void OnRewardsDownloaded(string json)
        {
            if (string.IsNullOrEmpty(json))
            {
				rewardsErrorAndDispatchComplete("LyksAnalyticsService::OnRewardsDownloaded() - rewards json came back null or empty");
				return;
            }
			
            RewardsSerializationProxy proxy; 
            try
            {
                proxy = Newtonsoft.Json.JsonConvert.DeserializeObject<RewardsSerializationProxy>(json);
            }
            catch
            {
				rewardsErrorAndDispatchComplete("LyksAnalyticsService::OnRewardsDownloaded() - Could not deserialize rewards json.  Exception:");
				return;
            }            
			
			if(proxy != null && proxy.rewards != null)
			{
				// Rewards with Persist set are filtered out. Each kept reward is given the
				// injected expression engine.
				List<LyksRewardVO> rewards = proxy.rewards.Where(x => x.Persist == false).ToList();
	            foreach(var reward in rewards)
	            {
	                reward.ee = this.ee;
	            }

				dispatcher.Dispatch(LyksAnalyticsEvent.REWARDS_COMPLETE, rewards);
			}
			else
			{
				rewardsErrorAndDispatchComplete("LyksAnalyticsService::OnRewardsDownloaded() - rewards is null");
				return;
			}
			
			lyksRewardsPending = false;
        }

		private void rewardsErrorAndDispatchComplete(string msg)
		{
			UnityEngine.Debug.LogWarning(msg);
			dispatcher.Dispatch(LyksAnalyticsEvent.REWARDS_COMPLETE);
		}

		/// <summary>
		/// Persists the user ID in memory and in disk!
		/// </summary>
		private void PersistUserID ()
		{
			// This writes the current static userID. It runs when no id was saved yet and after
			// AssociateID.
			UnityEngine.PlayerPrefs.SetString (SAVED_USER_ID_KEY, userID);
			UnityEngine.PlayerPrefs.Save ();
		}
        
		public void UpdateUser (string attribute, string value)
		{
			// A null attribute or value drops the update without logging anything.
			if (attribute == null || value == null) {
				return;
			}
			UnityEngine.WWWForm form = GetUserAndKey ();
			form.AddField ("field", attribute);
			form.AddField ("value", value);
			Send ("attribute", form);
		}
        
		public void UpdateUser (string attribute, Dictionary<string, string> value)
		{
			if (attribute == null) {
				return;
			}
			// If the dictionary is null, the serializer returns an empty string, so an empty value
			// is still posted. Entries whose value is empty or the text "null" are removed from
			// the caller's dictionary itself.
			string strJson = serializeCustomParams (null, value);
			if (strJson == null) {
				return;
			}
			UnityEngine.WWWForm form = GetUserAndKey ();
			form.AddField ("field", attribute);
			form.AddField ("value", strJson);
			Send ("attribute", form);
		}
        
		public void UpdateUser (string attribute, List<Dictionary<string, string>> value)
		{
			// A null list serializes to an empty string and is posted. A serialization error
			// returns null, and then nothing is sent.
			string strJson = serializeCustomParams (value);
			if (attribute == null || strJson == null) {
				return;
			}
			UnityEngine.WWWForm form = GetUserAndKey ();
			form.AddField ("field", attribute);
			form.AddField ("value", strJson);
			Send ("attribute", form);
		}
        
		public void AssociateID (string snID)
		{
			if (string.IsNullOrEmpty (snID)) {
				UnityEngine.Debug.LogWarning ("LyksAnalyticsService::AssociateID() - new social network ID is not valid");
				return;
			}
			// The form is built by hand rather than with GetUserAndKey, because process/change
			// takes oldid and newid instead of uid. Afterwards the new id replaces userID and is
			// persisted.
			UnityEngine.WWWForm form = new UnityEngine.WWWForm ();
			form.AddField ("oldid", userID);
			form.AddField ("newid", snID);
			form.AddField ("api_key", apiKeyStr);
			Send ("process/change", form);
			userID = snID;
			PersistUserID ();
		}

		private void sendToMixPanel(string eventCategory, string eventAction, string eventLabel, long value, Dictionary<string, string> p = null)
		{
			// The Globals flag is checked before anything else, so when it is set the push state
			// is not touched either.
			bool suppressMixpanel = Globals.Instance.Get<bool>("env.suppressMixpanel");
			if (suppressMixpanel)
			{
				return;
			}

			// Completing this adventure step turns canRequestPush on for the rest of this
			// instance's life, and every later event then calls SendTokenToMixpanel.
			if (eventCategory == "ADVENTURE" && eventAction == "COMPLETE_EXIT" && eventLabel == "new_user_adv")
			{
				canRequestPush = true;
			}

			if (canRequestPush)
			{
				SendTokenToMixpanel();
			}

			switch (eventCategory)
			{
				case "TRANSACTION":
					// transactions
					double amt;
					// For transactions, eventLabel carries the revenue as text (LogTransaction
					// passes revenue.ToString()), which is parsed back into a charge. The
					// Subscription property is set even when the parse fails.
					if( double.TryParse(eventLabel, out amt))
					{
						mixpanel.Mixpanel.people.TrackCharge(amt);
					}
					mixpanel.Mixpanel.people.Set("Subscription", "True");
					break;
				default:
					// For other categories, an event with a null action is not tracked. The value
					// is added only when it is greater than zero.
					if (eventAction != null)
					{
						mixpanel.Value evt = new mixpanel.Value ();
						evt ["action"] = eventAction;
						if (eventLabel != null) 
						{
							evt ["label"] = eventLabel;
						}
						if (!double.IsNaN (value) && value > 0) 
						{
							evt ["value"] = (float)value;
						}
						if (p != null)
						{
							foreach (KeyValuePair<string, string> pair in p) 
							{
								evt [pair.Key] = pair.Value;
							}
						}

						mixpanel.Mixpanel.Track (eventCategory, evt);
					}
					break;
			}
		}

		public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value, Dictionary<string, string> p = null)
		{
			try
			{
				// Mixpanel is called before the useAnalytics check, so it receives events even
				// when the Lyks post is skipped. Any exception in this method, from either path,
				// is caught and logged below.
				sendToMixPanel(eventCategory, eventAction, eventLabel, value, p);

				if (!env.useAnalytics && eventCategory != SHARE_KEY)
				{
					return;
				}

				if (String.IsNullOrEmpty(eventCategory)) {
					eventCategory = String.Empty;
				}

				if (String.IsNullOrEmpty(eventAction)) {
					eventAction = String.Empty;
				}

				// The stat name joins category and action with an underscore: "UI" and "Shop" give
				// "UI_Shop". An empty category gives just the action.
				string stat = eventCategory;
				if (!String.IsNullOrEmpty(eventCategory) && !String.IsNullOrEmpty(eventAction))
				{
					stat += "_";
				}
				stat += eventAction;

				// A null eventLabel is removed during serialization. A value of 0 is kept as "0".
				Dictionary<string, string> extra = new Dictionary<string, string>
				{
					{"eventLabel", eventLabel},
					{"value", value.ToString()}
				};

				// The extras are added into the caller's p. If p already holds an "eventLabel" or
				// "value" key, Add throws, and the catch below drops the event.
				string strJson = serializeCustomParams (extra, p);
				UnityEngine.WWWForm form = GetUserAndKey ();
				form.AddField ("stat", stat);
				// We always send a data param
				form.AddField ("data", strJson);
				Send ("process/stats", form);
			} catch(Exception e) {		
				UnityEngine.Debug.LogWarning ("Analytics not sent due to error " + e);
			}
		}

		/// <summary>
		/// If the list is null, this returns an empty string. If serialization fails, it returns
		/// null.
		/// </summary>
		private string serializeCustomParams(List<Dictionary<string, string>> p)
		{
			string strJson = null;
			if (p == null)
			{
				return string.Empty;
			}
			
			try
			{
				strJson = Newtonsoft.Json.JsonConvert.SerializeObject(p);
			}
			catch (Exception e)
			{
				UnityEngine.Debug.LogException(e);
				string err = "LyksAnalyticsService: Error converting custom params list to json string";
				UnityEngine.Debug.LogError(err);
			}
			return (strJson);
		}

		/// <summary>
		/// This merges addExtras into p, modifying p itself, or uses addExtras directly when p is
		/// null. It drops entries whose value is empty or the text "null", then serializes. When
		/// both are null it returns an empty string, and it returns null on a serialization error.
		/// </summary>
		private string serializeCustomParams(Dictionary<string, string> addExtras, Dictionary<string, string> p = null)
		{
			string strJson = null;
			if (p == null)
			{
				if (addExtras != null)
				{
					p = addExtras;
					// ToList copies the matching entries first, because removing entries while
					// enumerating the dictionary would throw.
					foreach (var kvp in p.Where(kvp => string.IsNullOrEmpty(kvp.Value) || kvp.Value == "null").ToList())
					{
						p.Remove(kvp.Key);
					}

					try
					{
						strJson = Newtonsoft.Json.JsonConvert.SerializeObject(p);
					}
					catch (Exception e)
					{
						UnityEngine.Debug.LogException(e);
						string err = "LyksAnalyticsService: Error converting custom params to json string";
						UnityEngine.Debug.LogError(err);
					}
				}
				else
				{
					strJson = string.Empty;
				}
			}
			else
			{
				if (addExtras != null && addExtras.Count > 0)
				{
					foreach (var kvp in addExtras)
					{
						p.Add(kvp.Key, kvp.Value);
					}
				}
				
				foreach (var kvp in p.Where(kvp => string.IsNullOrEmpty(kvp.Value) || kvp.Value == "null").ToList())
				{
					p.Remove(kvp.Key);
				}

				try
				{
					strJson = Newtonsoft.Json.JsonConvert.SerializeObject(p);
				}
				catch (Exception e)
				{
					UnityEngine.Debug.LogException(e);
					string err = "LyksAnalyticsService: Error converting custom params to json string";
					UnityEngine.Debug.LogError(err);
				}
			}

			return (strJson);
		}
        
		public void LogProgression(string info, Dictionary<string, string> p = null)
		{
			if (!env.useAnalytics) {
				return;
			}

			Dictionary<string, string> extra = new Dictionary<string, string>
			{
				{"info", info}
			};

			// Unlike LogEvent, this call is not wrapped in a try, so an "info" key already in p
			// throws to the caller.
			string strJson = serializeCustomParams (extra, p);
			UnityEngine.WWWForm form = GetUserAndKey ();
			form.AddField ("status", strJson);
			Send ("process/status", form);
		}
        
		public void LogSocial (string socialNetwork, string socialAction, string socialTarget, Dictionary<string, string> p = null)
		{
			LogEvent (socialNetwork, socialAction, socialTarget, 0, p);
		}
        
		public void LogScreen (string title, Dictionary<string, string> p = null)
		{
			LogEvent ("UI", title, String.Empty, 0, p);
		}
        
		public void LogTiming (string timingCategory, long timingInterval, string timingName, string timingLabel, Dictionary<string, string> p = null)
		{
			// The category gets a TIMING_ prefix, and the interval is sent as the event value.
			LogEvent ("TIMING_" + timingCategory, timingName, timingLabel, timingInterval, p);
		}
        
		public void LogTransaction (string transID, string affiliation, double revenue, double tax, double shipping, Dictionary<string, string> p = null)
		{
			// Affiliation, tax and shipping are dropped. The revenue becomes the label, which the
			// TRANSACTION branch of sendToMixPanel parses back.
			LogEvent ("TRANSACTION", transID, revenue.ToString (), 0, p);
		}
        
		public void LogException (string exceptionDescription, bool isFatal, Dictionary<string, string> p = null)
		{
			// isFatal is sent as the label "True" or "False".
			LogEvent ("EXCEPTION", exceptionDescription, isFatal.ToString (), 0, p);
		}
		
		#endregion
		
		/// <summary>
		/// These callbacks are static, so only one deferred share exists at a time, and a new
		/// logged-out Share replaces them.
		/// </summary>
		private static System.Action onFBLoginSuccessAction;
		private static System.Action onFBLoginFailedAction;

        
		public void Share (VIEW.RENRODEX.Jug.Common.SocialShareParams p)
		{
			Dictionary<string, string> extraParams = new Dictionary<string, string> ();
            
			if (!string.IsNullOrEmpty (p.activityID)) {
				extraParams.Add ("ACTIVITY_ID", p.activityID);
			}
			if (!string.IsNullOrEmpty (p.xp)) {
				extraParams.Add ("XP", p.xp);
			}
			if (!string.IsNullOrEmpty (p.actionType)) {
				extraParams.Add ("ACTION_TYPE", p.actionType);
			}
            
			// The logged-in path posts a SOCIAL_SHARE stat and marks the share pending. onSent
			// then finishes or fails the share based on the process/stats answer.
			if (Facebook.Unity.FB.IsLoggedIn) {
				LogEvent (SHARE_KEY, null, null, 0, extraParams);
				lyksSharePending = true;
				onFBLoginSuccessAction = null;
				onFBLoginFailedAction = null;
			} else {
				// We need to perform logEvent after login
				onFBLoginSuccessAction = delegate {
					// The retry takes the logged-in branch, which clears both callbacks, so it
					// runs once per successful login.
					this.Share (p); // sans login
				};

				onFBLoginFailedAction = delegate {
					// need to catch this here while cascading errors properly.
					OnShareFailed (false, "Facebook login failed.");
				};
				// This starts the login. Its result comes back through onFacebookLoginStateChanged
				// or onFacebookLoginFailed.
				VIEW.RENRODEX.Jug.Common.FacebookService.instance.ToggleLogin ();
			}
		}

		private void OnShareFinished ()
		{
			dispatcher.Dispatch (LyksAnalyticsEvent.FACEBOOK_SHARE_COMPLETE); // let app know everything is done.
			lyksSharePending = false;
		}

		private void OnShareFailed(bool isCancelled = false, string error = null)
		{
			UnityEngine.Debug.LogWarning("LyksAnalyticsService: Failed share operation");
			SocialErrorPayload failedPayload = new SocialShareErrorPayload()
			{
				isCancelled = isCancelled,
				errorMsg = error
			};

			const string confirmMsgKey = "facebook_share_error_msg";
			string confirmMsgText = stringService.Get(confirmMsgKey);
			// FACEBOOK_SHARE_FAILED and its payload are not dispatched here. They are handed to
			// the popup as its confirm event.
			UnityEngine.GameObject popup = popupFactoryService.createAndAddPopup("ErrorConfirmWindow", new ConfirmParameters() { message = confirmMsgText, buttonLabel = stringService.Get("ok_button"), confirmEventType = LyksAnalyticsEvent.FACEBOOK_SHARE_FAILED, confirmEventData = failedPayload}, true);
			NGUITools.SetActive(popup, true);

			lyksSharePending = false;
		}

		private void onFacebookLoginStateChanged(IEvent evt)
		{
			if (Facebook.Unity.FB.IsLoggedIn && onFBLoginSuccessAction != null) {
                onFBLoginSuccessAction();
            }
		}
		
		private void onFacebookLoginFailed(IEvent evt)
		{
			if (onFBLoginFailedAction != null) {
				onFBLoginFailedAction();
			}
		}

		private void onSent(IEvent evt)
		{
			DownloadVO download = evt.data as DownloadVO;
			if (download == null)
			{
				return;
			}
			if (String.IsNullOrEmpty(download.url))
			{
				return;
			}
			if (download.url.Contains(hitsfuURLPrefixBase))
			{
				handleResponse("Hitsfu", download);
			}
			else if (download.url.Contains(lyksURLPrefixBase))
			{
				// A share is sent as a SOCIAL_SHARE stat, so its answer is that of process/stats;
				// the rewards/ marker is matched as a substring of the URL.
				bool isShare = download.url.Contains("process/stats");
				// While a share is pending, the first process/stats answer of any kind, including
				// one for an ordinary event, is treated as the share's answer.
				bool isRewards = download.url.Contains(REWARDS_KEY);
				string msg = handleResponse("Lykes", download);
				// handleResponse returns an empty string only when the www exists and has no error
				// text.
				bool success = msg == string.Empty;
				if (lyksSharePending && isShare)
				{
					if(success)
					{
						OnShareFinished();
					}
					else
					{
						OnShareFailed(false, msg);
					}
				}
				else if (lyksRewardsPending && isRewards)
				{
					// On failure, null is passed, which OnRewardsDownloaded handles the same way
					// as an empty body.
					OnRewardsDownloaded(success ? download.www.text : null);
				}
			}
		}

		private string handleResponse(string serviceName, DownloadVO download)
		{
			string strError = null;
			if (download.www != null) {
                if (!string.IsNullOrEmpty(download.www.error)) {
					strError = download.www.error;
				}
			}
		
			// A missing www counts as a failure and is reported with the "service appears to be
			// down" message. The message is logged and returned, and success returns an empty
			// string.
			bool hasError = (download.www == null || strError != null);

			string error = null;
			if (hasError) {
				if (strError != null) {
					error = serviceName + "error: " + strError;
				} else {
					error = serviceName + "service appears to be down.";
				}
				UnityEngine.Debug.LogWarning(error);
				return error;
			}

			return string.Empty;
		}

		public void UpdateABTests(Dictionary<string, string> segments)
		{
			if(!env.useAnalytics)
			{
				return;
			}

			//Send it just like us logging an event.  This is to simply grab data out of the game client
			string strJson = serializeCustomParams (segments);
			UnityEngine.WWWForm form = GetUserAndKey ();
			form.AddField ("abtests", strJson);
			Send ("process/abtests", form);
		}

		#region Helpers
		// Helper: Get the user ID and api_key
		private UnityEngine.WWWForm GetUserAndKey ()
		{
			// Every request except AssociateID starts from this form, so PostConstruct must have
			// set userID and apiKeyStr first.
			UnityEngine.WWWForm form = new UnityEngine.WWWForm ();
			form.AddField ("uid", userID);
			form.AddField ("api_key", apiKeyStr);
			return form;
		}
        
		private void Send (string eventType, UnityEngine.WWWForm form)
		{
			// Requests are queued as NOT_NECESSARY, and the only way to see their results is
			// through onSent.
			service.Request (lyksURLPrefixBase + eventType, form, OperationImportance.NOT_NECESSARY);
		}

		private bool canRequestPush = false;
		private bool registeredForPush = false;
		/// <summary>
		/// This mirrors the PlayerPrefs NEW_USER_SENT flag that PostConstruct loads.
		/// </summary>
		private bool sentNewUser = false;
		#endregion
	}
}
