/*
 * Implements IAnalyticsService with every method body empty. Sessions, screens, events,
 * transactions, exceptions, social actions, timings, progression, user attributes, ids and A/B
 * segments passed to it are discarded, and nothing is sent or stored.
 */
using System.Collections.Generic;

namespace VIEW.RENRODEX.Common
{
	public class UnityAnalyticsService : IAnalyticsService
	{
		public UnityAnalyticsService ()
		{
		}

		/// <summary>
		/// Keeps no session state, so the other methods do not depend on this one being called
		/// first.
		/// </summary>
		public void StartSession(string providerName, string trackingCode) {
		}

		public void LogScreen(string title, Dictionary<string, string> p = null) {
		}

		public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value, Dictionary<string, string> p = null) {
		}

		public void LogTransaction(string transID, string affiliation, double revenue, double tax, double shipping, Dictionary<string, string> p = null) {
		}

		public void LogException(string exceptionDescription, bool isFatal, Dictionary<string, string> p = null) {
		}

		public void LogSocial(string socialNetwork, string socialAction, string socialTarget, Dictionary<string, string> p = null) {
		}

		public void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel, Dictionary<string, string> p = null) {
		}

		public void LogProgression(string info, Dictionary<string, string> p = null) {
		}

		public void UpdateUser(string attribute, string value) {
		}

		public void UpdateUser(string attribute, Dictionary<string, string> value) {
		}

		public void UpdateUser(string attribute, List<Dictionary<string, string>> value) {
		}

		public void AssociateID(string snID) {
		}

		public void UpdateABTests(Dictionary<string, string> segments) {
		}
	}
}
