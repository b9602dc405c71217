/*
 * Sends a test analytics event to the service injected as AnalyticsServiceType.GOOGLE and logs
 * what was sent.
 */
using strange.extensions.command.impl;
using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Loader {
    public class DevConsoleAnalyticsCommand : EventCommand {

        [Inject(AnalyticsServiceType.GOOGLE)]
        public IAnalyticsService analytics { get; set; }

        public override void Execute() {
            // test_analytics (<event-category-label> | <event-action> | <value>)
            string[] data = evt.data as string[];
            if (data == null || data.Length == 0) {
                UnityEngine.Debug.LogError("Must provide args to " + this.GetType());
                return;
            }

            // data[0] is skipped, so category, action and label come from indexes 1 to 3 and fall
            // back to fixed test strings. With a single element every default is used, and the
            // value is always 89.
            string eventCategory = data.Length > 1 ? data[1] : "testLabel1";
            string eventAction = data.Length > 2 ? data[2] : "testAction1";
            string eventLabel = data.Length > 3 ? data[3] : "testCategory1";
            long eventValue = 89;

            analytics.LogEvent(eventCategory, eventAction, eventLabel, eventValue);
            UnityEngine.Debug.Log("analytics sent category:" + eventCategory + " action: " + eventAction + " label: " + eventLabel + " value: " + eventValue);

        }
    }
}
