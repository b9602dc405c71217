using System.Collections.Generic;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Adv
{
    /// <summary>
    /// Logs the adventure's voice answers (recording started, recognizer error, answer right or
    /// wrong) through the adventure analytics, which add the activity, goal and element ids. The
    /// adventure's counterpart of PronunciationAnalytics; Instance is set once the context has
    /// built it (AdvStartCommand asks for it).
    /// </summary>
    public class AdvVoiceAnalytics
    {
        [Inject]
        public IAdvAnalyticsService analytics { get; set; }

        private static AdvVoiceAnalytics instance;

        public static AdvVoiceAnalytics Instance
        {
            get
            {
                return instance;
            }
        }

        [PostConstruct]
        public void PostConstruct()
        {
            instance = this;
        }

        public void RecordingStart()
        {
            analytics.LogEvent("VOICE", "RECORDING_START", null);
        }

        public void RecordingError()
        {
            analytics.LogEvent("VOICE", "ERROR", null);
        }

        public void RecordingCorrect()
        {
            analytics.LogEvent("VOICE", "CORRECT", null);
        }

        public void RecordingWrong()
        {
            analytics.LogEvent("VOICE", "WRONG", null);
        }
    }
}
