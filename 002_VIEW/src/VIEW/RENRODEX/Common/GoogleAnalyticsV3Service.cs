/*
 * Forwards the app's analytics calls to a GoogleAnalyticsV4 component. StartSession builds that
 * component on a new GameObject and configures it. Each Log method then builds a hit carrying the
 * same campaign fields read from Globals, turns any recognized custom parameters into numbered
 * custom dimensions, and sends the hit through the object returned by
 * GoogleAnalyticsV4.getInstance(). Logging is skipped while env.useAnalytics is false or
 * getInstance() returns null. The progression and user-update helpers are thin wrappers that turn
 * their arguments into PROGRESSION or USER_UPDATE events through LogEvent.
 */
using System.Collections.Generic;
using strange.extensions.context.api;
using UnityEngine;
using System.Text;
using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Common
{
	/// <summary>
	/// Analytics Service wrapper around Google Analytics V4 (Mobile app tracking).
	/// </summary>
	public class GoogleAnalyticsV3Service : IAnalyticsService
	{
		[Inject(ContextKeys.CONTEXT_VIEW)]
		public GameObject contextView { get; set; }

		[Inject]
		public EnvModel env { get; set; }

		[Inject]
		public IVersionService versionService { get; set; }

		/// <summary>
		/// GameObject created by StartSession to carry the GoogleAnalyticsV4 component; it is kept
		/// so that a later StartSession can destroy it before building a new one.
		/// </summary>
		private GameObject GAObj;

		/// <summary>
		/// Maps custom-parameter names to custom dimension indices. ProcessCustomDimensions drops
		/// any parameter whose key is not listed here, so a new dimension must be added here before
		/// it can be sent.
		/// </summary>
		private static Dictionary<string, int> GACustomDimensionKeys = new Dictionary<string, int>(){
			{"ACTIVITY_ID",1},
			{"SCRIPT_ELEMENT_INDEX_1_BASED",2},
			{"GOAL_ID",3},
			{"ANSWER_ID",4},
			{"QUESTION_ID",5},
			{"POINTS",6},
			{"APP_VERSION",7},
			{"DATA_VERSION",8},
			{"AB_TESTS", 9},
			{"MOD_ID", 10},
			{"SOURCE", 11},
			{"AUTOBOT", 12},
			{"RAM", 13},
			{"CLIENT_ID", 14},
			{"SESSION_ID", 15},
			{"HIT_TIMESTAMP", 16},
			{"DEVICE_TOKEN", 17}
		};

		public GoogleAnalyticsV3Service()
		{

		}

		/// <summary>
		/// Read again on every access rather than cached, so each Log method checks whichever
		/// instance getInstance reports at that moment.
		/// </summary>
		private GoogleAnalyticsV4 gaInstance
		{
			get
			{
				return GoogleAnalyticsV4.getInstance();
			}
		}

		/// <summary>
		/// Only keys present in GACustomDimensionKeys become dimensions: {"POINTS":"5","foo":"x"}
		/// sets dimension 6 to "5" and ignores foo. A null or empty dictionary leaves the builder
		/// untouched.
		/// </summary>
		private void ProcessCustomDimensions<T>(HitBuilder<T> b, Dictionary<string, string> p = null) where T : new()
		{
			if (p != null && p.Count > 0)
			{
				foreach (KeyValuePair<string, string> kvp in p)
				{
					if (GACustomDimensionKeys.ContainsKey(kvp.Key))
						b.SetCustomDimension(GACustomDimensionKeys[kvp.Key], kvp.Value);
				}
			}
		}

		/// <summary>
		/// Start this instance of Google Analytics V4 and add it to the View.
		/// </summary>
		public void StartSession(string providerName, string trackingCode)
		{
			// teardown
			if (GAObj != null)
				MonoBehaviour.DestroyImmediate(GAObj);

			// Teardown runs before this check, so restarting with analytics turned off still
			// removes the previous tracker object.
			if (!env.useAnalytics)
				return;

			// create
			GAObj = new GameObject("GAv3");
			GAObj.AddComponent<Preserve>();
			// Unity holds back Awake on a component added to an inactive object until
			// SetActive(true) below, so the fields set next are already in place when the
			// component starts.
			GAObj.SetActive(false);
			GoogleAnalyticsV4 ganalytics = GAObj.AddComponent<GoogleAnalyticsV4>();

			// The same tracking code is used for iOS, Android and all other platforms.
			ganalytics.IOSTrackingCode = trackingCode;
			ganalytics.androidTrackingCode = trackingCode;
			ganalytics.otherTrackingCode = trackingCode;
			ganalytics.productName = Application.productName;
			ganalytics.bundleIdentifier = Application.identifier;
			ganalytics.bundleVersion = versionService.Version;
			ganalytics.enableAdId = true;
			ganalytics.sendLaunchEvent = true;

			// start
			GAObj.SetActive(true);

			// The user ID override is applied only if getInstance reports an instance after
			// activation.
			if (gaInstance != null)
				ganalytics.SetUserIDOverride(env.user_id);
		}

		public void LogScreen(string title, Dictionary<string, string> p = null)
		{
			if (gaInstance != null && env.useAnalytics)
			{
				// Campaign ID and campaign name both take env.analytics.utm_campaign; every Log
				// method repeats this same campaign block.
				var b = new AppViewHitBuilder()
					.SetScreenName(title)
					.SetCampaignID(Globals.Instance.Get<string>("env.analytics.utm_campaign"))
					.SetCampaignName(Globals.Instance.Get<string>("env.analytics.utm_campaign"))
					.SetCampaignSource(Globals.Instance.Get<string>("env.analytics.utm_source"))
					.SetCampaignMedium(Globals.Instance.Get<string>("env.analytics.utm_medium"))
					.SetCampaignContent(Globals.Instance.Get<string>("env.analytics.utm_content"));
				ProcessCustomDimensions(b, p);
				gaInstance.LogScreen(b);
			}
		}

		public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value, Dictionary<string, string> p = null)
		{
			// Any exception while building or sending the event is swallowed, so callers such as
			// LogProgression and UpdateUser never see a failure.
			try
			{
				if (gaInstance != null && env.useAnalytics)
				{
					var b = new EventHitBuilder()
						.SetEventCategory(eventCategory)
						.SetEventAction(eventAction)
						.SetEventLabel(eventLabel)
						.SetEventValue(value)
						.SetCampaignID(Globals.Instance.Get<string>("env.analytics.utm_campaign"))
						.SetCampaignName(Globals.Instance.Get<string>("env.analytics.utm_campaign"))
						.SetCampaignSource(Globals.Instance.Get<string>("env.analytics.utm_source"))
						.SetCampaignMedium(Globals.Instance.Get<string>("env.analytics.utm_medium"))
						.SetCampaignContent(Globals.Instance.Get<string>("env.analytics.utm_content"));
					ProcessCustomDimensions(b, p);
					gaInstance.LogEvent(b);
				}
			}
			catch {} // catch here is to fix a Unity bug with their HttpWebRequest
		}

		public void LogTransaction(string transID, string affiliation, double revenue, double tax, double shipping, Dictionary<string, string> p = null)
		{
			if (gaInstance != null && env.useAnalytics)
			{
				var b = new TransactionHitBuilder()
					.SetTransactionID(transID)
					.SetAffiliation(affiliation)
					.SetRevenue(revenue)
					.SetTax(tax)
					.SetShipping(shipping)
					.SetCampaignID(Globals.Instance.Get<string>("env.analytics.utm_campaign"))
					.SetCampaignName(Globals.Instance.Get<string>("env.analytics.utm_campaign"))
					.SetCampaignSource(Globals.Instance.Get<string>("env.analytics.utm_source"))
					.SetCampaignMedium(Globals.Instance.Get<string>("env.analytics.utm_medium"))
					.SetCampaignContent(Globals.Instance.Get<string>("env.analytics.utm_content"));
				ProcessCustomDimensions(b, p);
				gaInstance.LogTransaction(b);
			}
		}

		public void LogException(string exceptionDescription, bool isFatal, Dictionary<string, string> p = null)
		{
			if (gaInstance != null && env.useAnalytics)
			{
				var b = new ExceptionHitBuilder()
					.SetExceptionDescription(exceptionDescription)
					.SetFatal(isFatal)
					.SetCampaignID(Globals.Instance.Get<string>("env.analytics.utm_campaign"))
					.SetCampaignName(Globals.Instance.Get<string>("env.analytics.utm_campaign"))
					.SetCampaignSource(Globals.Instance.Get<string>("env.analytics.utm_source"))
					.SetCampaignMedium(Globals.Instance.Get<string>("env.analytics.utm_medium"))
					.SetCampaignContent(Globals.Instance.Get<string>("env.analytics.utm_content"));
				ProcessCustomDimensions(b, p);
				gaInstance.LogException(b);
			}
		}

		public void LogSocial(string socialNetwork, string socialAction, string socialTarget, Dictionary<string, string> p = null)
		{
			if (gaInstance != null && env.useAnalytics)
			{
				var b = new SocialHitBuilder()
					.SetSocialNetwork(socialNetwork)
					.SetSocialAction(socialAction)
					.SetSocialTarget(socialTarget)
					.SetCampaignID(Globals.Instance.Get<string>("env.analytics.utm_campaign"))
					.SetCampaignName(Globals.Instance.Get<string>("env.analytics.utm_campaign"))
					.SetCampaignSource(Globals.Instance.Get<string>("env.analytics.utm_source"))
					.SetCampaignMedium(Globals.Instance.Get<string>("env.analytics.utm_medium"))
					.SetCampaignContent(Globals.Instance.Get<string>("env.analytics.utm_content"));
				ProcessCustomDimensions(b, p);
				gaInstance.LogSocial(b);
			}
		}

		public void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel, Dictionary<string, string> p = null)
		{
			if (gaInstance != null && env.useAnalytics)
			{
				var b = new TimingHitBuilder()
					.SetTimingCategory(timingCategory)
					.SetTimingInterval(timingInterval)
					.SetTimingName(timingName)
         			.SetTimingLabel(timingLabel)
					.SetCampaignID(Globals.Instance.Get<string>("env.analytics.utm_campaign"))
					.SetCampaignName(Globals.Instance.Get<string>("env.analytics.utm_campaign"))
					.SetCampaignSource(Globals.Instance.Get<string>("env.analytics.utm_source"))
					.SetCampaignMedium(Globals.Instance.Get<string>("env.analytics.utm_medium"))
					.SetCampaignContent(Globals.Instance.Get<string>("env.analytics.utm_content"));
				ProcessCustomDimensions(b, p);
				gaInstance.LogTiming(b);
			}
		}

		/// Specific Event Helpers - Begin
		public void LogProgression(string info, Dictionary<string, string> p = null)
		{
			// The info string becomes the event action; the event has no label and a value of 0.
			LogEvent("PROGRESSION", info, null, 0, p);
		}

		public void UpdateUser(string attribute, string value)
		{
			// The attribute doubles as the parameter key, so it becomes a custom dimension only
			// when it matches a GACustomDimensionKeys name; for example, attribute "RAM" sets
			// dimension 13.
			Dictionary<string, string> param = new Dictionary<string, string>();
			param.Add(attribute, value);
			LogEvent("USER_UPDATE", attribute, value, 0, param);
		}
		/// <summary>
		/// The dictionary is passed straight through as custom parameters, and the event has no
		/// label.
		/// </summary>
		public void UpdateUser(string attribute, Dictionary<string, string> value)
		{
			LogEvent("USER_UPDATE", attribute, null, 0, value);
		}

		/// <summary>
		/// Returns an empty string for null input, but returns null if serialization throws, after
		/// logging the exception.
		/// </summary>
		private string serializeCustomParams(List<Dictionary<string, string>> p)
		{
			string ret = null;
			if (p == null)
				return string.Empty;
			try
			{
				ret = Newtonsoft.Json.JsonConvert.SerializeObject(p);
			}
			catch (System.Exception e)
			{

				Debug.LogException(e);
				string desc = string.Format("GoogleAnalyticsV3Service: Error converting custom params list to json string");
				Debug.LogError(desc);
			}
			return ret;
		}

		public void UpdateUser(string attribute, List<Dictionary<string, string>> value)
		{
			string jsonString = serializeCustomParams(value);
			// No custom parameters are passed, so the JSON travels only in the event label.
			LogEvent("USER_UPDATE", attribute, jsonString, 0);
		}
			
		public void AssociateID(string snID)
		{

		}

		public void UpdateABTests(Dictionary<string,string> segments)
		{
			// Builds a list wrapped in dashes: {"t1":"a","t2":"b"} gives "-t1.a-t2.b-", and an
			// empty dictionary gives just "-".
			StringBuilder sb = new StringBuilder("-");
			foreach(var kvp in segments) {
				sb.Append(kvp.Key + "." + kvp.Value +"-");
			}
			string ABTests = sb.ToString();
			// The same string is sent both as the event label and, through the AB_TESTS key, as
			// custom dimension 9.
			LogEvent("USER_UPDATE", "AB_TESTS", ABTests, 0, new Dictionary<string, string>(){ { "AB_TESTS", ABTests}});
		}

		/// Specific Event Helpers - End
	}
}
