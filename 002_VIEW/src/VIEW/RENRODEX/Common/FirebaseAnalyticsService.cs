/*
 * Sends app analytics to Firebase Analytics behind the IAnalyticsService contract. StartSession
 * checks Firebase's dependencies and may repair them asynchronously. After that it turns on
 * collection and sets the user id and the utm user properties from the injected EnvModel and
 * Globals. Each Log method puts the optional string dictionary into a Parameter array, adds its
 * own fixed parameters at the end and sends one event. UpdateUser overloads set user properties,
 * first turning dictionaries or lists of dictionaries into JSON. Most methods catch Firebase or
 * serialization failures and write them to the Unity log instead of throwing.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;
using Firebase;
using Firebase.Analytics;
using Newtonsoft.Json;
using strange.extensions.context.api;

using VIEW.RENRODEX.Common.Model;

namespace VIEW.RENRODEX.Common
{
	public class FirebaseAnalyticsService : IAnalyticsService
	{
		private const int kMaxLogSize = 16382;

		/// <summary>
		/// Stays UnavailableOther until StartSession runs a check, and is written again inside the
		/// dependency-fix continuation.
		/// </summary>
		DependencyStatus dependencyStatus = DependencyStatus.UnavailableOther;

		public FirebaseAnalyticsService () {
		}

		[Inject( ContextKeys.CONTEXT_VIEW )]
		public GameObject contextView { get; set; }

		[Inject]
		public EnvModel env { get; set; }

		[Inject]
		public IVersionService versionService { get; set; }

		public void StartSession( string providerName, string trackingCode ) {
			// With analytics switched off, StartSession returns before Firebase is checked or
			// initialized, so no user id or utm properties are set.
			if ( !env.useAnalytics ) {
				return;
			}

			dependencyStatus = FirebaseApp.CheckDependencies();

            // When dependencies are missing, StartSession returns right away and
            // InitializeFirebase runs later, only if the recheck after FixDependenciesAsync
            // reports Available.
            if (dependencyStatus != DependencyStatus.Available)
				FirebaseApp.FixDependenciesAsync().ContinueWith(task =>
				{
					dependencyStatus = FirebaseApp.CheckDependencies();
					if (dependencyStatus == DependencyStatus.Available)
					{
						InitializeFirebase();
					}
					else
					{
						Debug.LogError(
						  "Could not resolve all Firebase dependencies: " + dependencyStatus);
					}
				});
			else
			{
				InitializeFirebase();
			}
		}

		private void InitializeFirebase()
		{
			Debug.Log("Enabling data collection.");
			// env.useAnalytics is always true here, because StartSession returns early when it is
			// false.
			FirebaseAnalytics.SetAnalyticsCollectionEnabled(env.useAnalytics);

			Debug.Log("Set user properties.");
			FirebaseAnalytics.SetUserId(env.user_id);
			// The three utm values are read from Globals by key and passed through as user
			// properties unchanged.
			FirebaseAnalytics.SetUserProperty("utm_campaign", Globals.Instance.Get<string>("env.analytics.utm_campaign"));
			FirebaseAnalytics.SetUserProperty("utm_medium", Globals.Instance.Get<string>("env.analytics.utm_medium"));
			FirebaseAnalytics.SetUserProperty("utm_source", Globals.Instance.Get<string>("env.analytics.utm_source"));
		}

		

		public void LogScreen( string title, Dictionary<string, string> p = null ) {
			try {
				// Only the title is reported, and the screen class is passed as null.
				FirebaseAnalytics.SetCurrentScreen(title, null);
			}
			catch ( Exception e ) {
				Debug.LogError( "Couldn't log screen: " + title);
			}

		}

		public void LogEvent( string eventCategory, string eventAction, string eventLabel, long value, Dictionary<string, string> p = null ) {
			int maxSize = 32;

			try
			{
				if (p == null) p = new Dictionary<string, string>();

				//convert to a string that complies with firebase.google.com/docs/reference/unity/namespace/firebase/analytics
				string newEventCategory = string.IsNullOrEmpty(eventLabel) ? eventAction + "_" + eventCategory : eventAction + "_" + eventLabel; //Because of Fabric restrictions
				// The event name is the action joined to the label, or to the category when the
				// label is empty, and slashes, dots, hyphens and colons become underscores. For
				// example, action "open" with label "menu/main.v2" gives "open_menu_main_v2", and
				// action "tap" with no label and category "ui-button" gives "tap_ui_button".
				newEventCategory = Regex.Replace(newEventCategory, @"[\/\.\-:]", "_");

				//String is too long, so we truncate if such
				int length = Math.Min(newEventCategory.Length, maxSize);
				// Names longer than 32 characters keep only their first 32; shorter names pass
				// through whole.
				newEventCategory = newEventCategory.Substring(0, length);

				// Two extra slots hold action and label at indexes p.Count and p.Count + 1, after
				// all custom parameters.
				Parameter[] fbEvent = new Parameter[p.Count + 2];
				int i = 0;

				//into a parameter[]
				foreach (KeyValuePair<string, string> kvp in p)
				{
					fbEvent[i] = new Parameter(kvp.Key, kvp.Value);
					i++;
				}

				//last 2 non-null values
				fbEvent[i] = new Parameter("action", string.IsNullOrEmpty(eventAction) ? String.Empty : eventAction);
				fbEvent[i + 1] = new Parameter("label", string.IsNullOrEmpty(eventLabel) ? String.Empty : eventLabel);

				//log the event
				FirebaseAnalytics.LogEvent(newEventCategory, fbEvent);
			}
			catch (Exception e)
			{
				Debug.LogError("Couldn't log event: " + eventCategory + ", " + eventAction + ", " + eventLabel);
			}
		}

		public void LogTransaction( string transID, string affiliation, double revenue, double tax, double shipping, Dictionary<string, string> p = null ) {

			try
			{
				if (p == null) p = new Dictionary<string, string>();

				// Three extra slots follow the custom parameters: transaction_id, affiliation and
				// the numeric revenue.
				Parameter[] ecommerceevent = new Parameter[p.Count + 3];
				int i = 0;

				//into a parameter[]
				foreach (KeyValuePair<string, string> kvp in p)
				{
					ecommerceevent[i] = new Parameter(kvp.Key, kvp.Value);
					i++;
				}

				//last three parameters
				ecommerceevent[i] = new Parameter("transaction_id", string.IsNullOrEmpty(transID) ? string.Empty : transID);
				ecommerceevent[i + 1] = new Parameter("affiliation", string.IsNullOrEmpty(affiliation) ? string.Empty : affiliation);
				ecommerceevent[i + 2] = new Parameter("revenue", revenue);

				// Uses Firebase's predefined purchase event name, not a name built from the
				// arguments.
				FirebaseAnalytics.LogEvent(FirebaseAnalytics.EventEcommercePurchase, ecommerceevent);
			}
			catch (Exception e)
			{
				Debug.LogError("Couldn't log transaction: " + transID);
			}

		}

		public void LogException( string exceptionDescription, bool isFatal,  Dictionary<string, string> p = null ) {
			try
			{
				if (p == null) p = new Dictionary<string, string>();

				Parameter[] fbEvent = new Parameter[p.Count + 2];
				int i = 0;

				//into a parameter[]
				foreach (KeyValuePair<string, string> kvp in p)
				{
					fbEvent[i] = new Parameter(kvp.Key, kvp.Value);
					i++;
				}

				//last 2 non-null values
				fbEvent[i] = new Parameter("exception_description", string.IsNullOrEmpty(exceptionDescription) ? String.Empty : exceptionDescription);
				// bool.ToString sends the flag as the text "True" or "False", not as a number.
				fbEvent[i + 1] = new Parameter("is_fatal", isFatal.ToString());

				//log the event
				FirebaseAnalytics.LogEvent("exception", fbEvent);
			}
			catch (Exception e)
			{
				Debug.LogError("Couldn't log exception: " + exceptionDescription);
			}
		}

		public void LogSocial( string socialNetwork, string socialAction, string socialTarget, Dictionary<string, string> p = null ) {
			try
			{
				if (p == null) p = new Dictionary<string, string>();

				Parameter[] fbEvent = new Parameter[p.Count + 3];
				int i = 0;

				//into a parameter[]
				foreach (KeyValuePair<string, string> kvp in p)
				{
					fbEvent[i] = new Parameter(kvp.Key, kvp.Value);
					i++;
				}

				//last non-null values
				fbEvent[i] = new Parameter("network", string.IsNullOrEmpty(socialNetwork) ? String.Empty : socialNetwork);
				fbEvent[i + 1] = new Parameter("action", string.IsNullOrEmpty(socialAction) ? String.Empty : socialAction);
				fbEvent[i + 2] = new Parameter("target", string.IsNullOrEmpty(socialTarget) ? String.Empty : socialTarget);

				//log the event
				FirebaseAnalytics.LogEvent("social", fbEvent);
			}
			catch (Exception e)
			{
				Debug.LogError("Couldn't log social: " + socialAction);
			}

		}

		public void LogTiming( string timingCategory, long timingInterval, string timingName, string timingLabel, Dictionary<string, string> p = null ) {
			try
			{
				if (p == null) p = new Dictionary<string, string>();

				Parameter[] fbEvent = new Parameter[p.Count + 3];
				int i = 0;

				//into a parameter[]
				foreach (KeyValuePair<string, string> kvp in p)
				{
					fbEvent[i] = new Parameter(kvp.Key, kvp.Value);
					i++;
				}

				//last non-null values
				fbEvent[i] = new Parameter("interval", timingInterval);
				fbEvent[i + 1] = new Parameter("name", string.IsNullOrEmpty(timingName) ? String.Empty : timingName);
				fbEvent[i + 2] = new Parameter("label", string.IsNullOrEmpty(timingLabel) ? String.Empty : timingLabel);

				//log the event
				FirebaseAnalytics.LogEvent(string.IsNullOrEmpty(timingCategory) ? "TIMING" : timingCategory, fbEvent);
			}
			catch (Exception e)
			{
				Debug.LogError("Couldn't log timing: " + timingCategory + "-" + timingName + "-" + timingLabel);
			}
		}

		public void LogProgression( string info, Dictionary<string, string> p = null ) {
			// Passing a null label makes LogEvent build the name as info + "_PROGRESSION", which
			// is then cleaned and cut to 32 characters. For example, "level-3" becomes
			// "level_3_PROGRESSION".
			LogEvent("PROGRESSION", info, null, 0, p);
		}

		public void UpdateUser( string attribute, string value ) {
			try
			{
				FirebaseAnalytics.SetUserProperty(attribute, value);
			}
			catch (Exception e)
			{
				Debug.LogError("Couldn't update user: " + attribute + "-" + value);
			}
		}

		/// <summary>
		/// The dictionary is passed as p with no extras, so entries whose value is empty or "null"
		/// are removed from the caller's own dictionary before serializing. A null dictionary
		/// becomes an empty string.
		/// </summary>
		public void UpdateUser( string attribute, Dictionary<string, string> value )
		{
			try
			{
				//convert the dictionary to json string
				string json = serializeCustomParams(null, value);

				//save this json string as user attribute
				FirebaseAnalytics.SetUserProperty(attribute, json);
			}
			catch (Exception e)
			{
				Debug.LogError("Couldn't update user: " + attribute);
			}
		}

		/// <summary>
		/// Returns an empty string when both inputs are null, and null when JSON serialization
		/// fails.
		/// </summary>
		private string serializeCustomParams(Dictionary<string, string> addExtras, Dictionary<string, string> p = null)
		{
			string parameters = null;

			if (p == null)
			{
				if (addExtras != null)
				{
					// With no p, addExtras itself is pruned and serialized, so the caller's extras
					// dictionary is changed in place.
					p = addExtras;

					foreach (KeyValuePair<string, string> pair in p.Where(kvp => string.IsNullOrEmpty(kvp.Value) || kvp.Value == "null").ToList())
						p.Remove(pair.Key);

					try
					{
						parameters = JsonConvert.SerializeObject(p);
					}
					catch (Exception e)
					{
						Debug.LogException(e);
						string msg = "FirebaseAnalyticsService: Error converting custom params to json string";
						Debug.LogError(msg);
					}
				}
				else
					parameters = String.Empty;
			}
			else
			{
				// Extras are merged into p with Add, outside the try block. A key already in p
				// throws ArgumentException, which goes to the caller. For example, p {"a":"1"}
				// with extras {"a":"2"} throws instead of overwriting.
				if (addExtras != null && addExtras.Count > 0)
				{
					foreach (KeyValuePair<string, string> pair in addExtras)
						p.Add(pair.Key, pair.Value);
				}

				// ToList takes a snapshot of the matching pairs first, because removing entries
				// while enumerating the dictionary itself would throw.
				foreach (KeyValuePair<string, string> pair in p.Where(kvp => string.IsNullOrEmpty(kvp.Value) || kvp.Value == "null").ToList())
					p.Remove(pair.Key);

				try
				{
					parameters = JsonConvert.SerializeObject(p);
				}
				catch (Exception e)
				{
					Debug.LogException(e);
					string msg = "FirebaseAnalyticsService: Error converting custom params to json string";
					Debug.LogError(msg);
				}
			}

			return parameters;

		}

		private string serializeCustomParams(List<Dictionary<string, string>> p)
		{
			string parameters = null;

			// A null list gives an empty string, while a failed serialization leaves the result
			// null.
			if (p == null)
				return String.Empty;

			try
			{
				parameters = JsonConvert.SerializeObject(p);
			}
			catch (Exception e)
			{
				Debug.LogException(e);
				string msg = "FirebaseAnalyticsService: Error converting custom params list to json string";
				Debug.LogError(msg);
			}

			return parameters;
		}

		/// <summary>
		/// The whole list is stored as one JSON array string under the single attribute name.
		/// </summary>
		public void UpdateUser( string attribute, List<Dictionary<string, string>> value ) {
			try
			{
				//convert the dictionary to json string
				string json = serializeCustomParams(value);

				//save this json string as user attribute
				FirebaseAnalytics.SetUserProperty(attribute, json);
			}
			catch (Exception e)
			{
				Debug.LogError("Couldn't update user: " + attribute);
			}
		}

		public void AssociateID( string snID )
		{
			//no support for this
		}

		public void UpdateABTests(Dictionary<string, string> segments) {
			string prefix = string.Empty;
			// The prefix is empty, so each property name is the segment key cut to 24 characters.
			// Two keys that share their first 24 characters map to the same property.
			int maxSize = 24;

			foreach (var segment in segments) {
				// Each segment has its own try block, so one rejected property does not stop the
				// others from being set.
				try {
					string property = prefix + segment.Key;
					int length = Math.Min(property.Length, maxSize);
					property = property.Substring(0, length);
					FirebaseAnalytics.SetUserProperty(property, segment.Value); //We may have to trim the size of the property name if too long for Firebase
				} catch (Exception e) {
					Debug.LogError( "Couldn't update AB test " + segment.Key + "." + segment.Value);
				}
			}
		}

	}
}
