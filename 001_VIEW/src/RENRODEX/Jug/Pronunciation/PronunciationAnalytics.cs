/*
 * Logs the stages of a pronunciation activity to the injected adventure analytics service. Each
 * event is tagged with an activity id built from the runtime.pronunciation.activity global. The
 * injector's PostConstruct call stores the instance in a static field, so code that is not
 * injected, such as the quit command and the Recorder, can reach it through Instance; until then
 * Instance is null. Exit and recording-error events also attach the current prompt text, and early
 * exits attach the state value as well.
 */
using VIEW.RENRODEX.Common;
using VIEW.RENRODEX.Common.Model;
using System.Collections.Generic;
using strange.extensions.command.impl;

namespace VIEW.RENRODEX.Jug.Pronunciation
{
	public class PronunciationAnalytics
	{

		[Inject(AnalyticsServiceType.ADVENTURE)]
		public IAnalyticsService analytics { get; set; }

		private static PronunciationAnalytics instance;

		public static PronunciationAnalytics Instance
		{
			get
			{
				return instance;
			}
		}

		/// <summary>
		/// Read fresh on each call, so events follow the current activity global; an activity value
		/// of "abc" gives the id "pronun_abc".
		/// </summary>
		private string id
		{
			get
			{
				return "pronun_" + Globals.Instance.Get<string>("runtime.pronunciation.activity");
			}
		}

		[PostConstruct]
		public void PostConstruct()
		{
			instance = this;
		}

		#region EVENT_FUNCTIONS

		public void LoadStart()
		{
			analytics.LogEvent("ADVENTURE", "LOAD_START", id);
		}

		public void LoadComplete()
		{
			analytics.LogEvent("ADVENTURE", "LOAD_COMPLETE", id);
		}

		public void PlayStart()
		{
			analytics.LogEvent("ADVENTURE", "PLAY_START", id);
		}

		public void PlayComplete()
		{
			analytics.LogEvent("ADVENTURE", "PLAY_COMPLETE", id);
		}

		public void ExitComplete()
		{
			analytics.LogEvent("ADVENTURE", "COMPLETE_EXIT", id);
		}

		public void ExitEarly()
		{
			Dictionary<string, string> additionalData = new Dictionary<string, string>();
			additionalData.Add("ACTIVITY_ID", id);
			additionalData.Add("QUESTION_ID", Globals.Instance.Get<string>("runtime.pronunciation.data.text"));
			additionalData.Add("GOAL_ID", Globals.Instance.Get<string>("runtime.pronunciation.state"));
			analytics.LogEvent("ADVENTURE", "EARLY_EXIT", id, 0L, additionalData);
		}

		/// <summary>
		/// Reports the error string as the event label, so the activity id goes into the extra data
		/// instead.
		/// </summary>
		public void RecordingError(string error)
		{
			Dictionary<string, string> additionalData = new Dictionary<string, string>();
			additionalData.Add("ACTIVITY_ID", id);
			additionalData.Add("QUESTION_ID", Globals.Instance.Get<string>("runtime.pronunciation.data.text"));
			analytics.LogEvent("VOICE", "ERROR", error, 0L, additionalData);
		}

		#endregion EVENT_FUNCTIONS

	}
}
