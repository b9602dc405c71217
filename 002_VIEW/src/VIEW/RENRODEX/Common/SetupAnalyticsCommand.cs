/*
 * Starts the analytics sessions once per run and tags the user with build and device properties. A
 * static flag turns later executions into no-ops, but it is set only after the platform check
 * passes. If the platform is missing, the command returns early without setting the flag, so a
 * later execution tries again.
 */
using System;
using strange.extensions.command.impl;
using UnityEngine;

namespace VIEW.RENRODEX.Common
{
    public class SetupAnalyticsCommand : EventCommand
    {
        private static bool hasRun = false;
        [Inject(AnalyticsServiceType.GOOGLE)]
        public IAnalyticsService analyticsG { get; set; }
        [Inject(AnalyticsServiceType.LYKS)]
        public IAnalyticsService analyticsL { get; set; }
        [Inject(AnalyticsServiceType.FIREBASE)]
        public IAnalyticsService analyticsF { get; set; }
        [Inject(AnalyticsServiceType.ALL)]
        public IAnalyticsService analyticsA { get; set; }
        [Inject]
        public EnvModel envModel { get; set; }
        [Inject]
        public IVersionService versionService { get; set; }

        public override void Execute()
        {
            if(hasRun) {
                return;
            }
            
            string platform = envModel.platform;
            if(string.IsNullOrEmpty(platform)) {
                Debug.LogWarning("Could not determine platform in SetupAnalyticsCommand");
                return;
            }
            if(platform == "web") {
                platform = "other";
            }

            // Each service gets its own start arguments: the GOOGLE service a tracking ID, LYKS a
            // key, and FIREBASE neither.
            if(envModel.useAnalytics) {
                analyticsG.StartSession(null, envModel.GATrackingID);
                analyticsF.StartSession(null, null);
                analyticsL.StartSession(envModel.lyksKey, null);
                if(envModel.RunAutoBot) {
                    // Calls on the ALL service reach every service, while BUNDLE_ID and LANGUAGE
                    // go only to the LYKS service.
                    analyticsA.UpdateUser("AUTOBOT", "AUTOBOT");
                }
                analyticsL.UpdateUser("BUNDLE_ID", Application.identifier);
                analyticsL.UpdateUser("LANGUAGE", envModel.Language);
                analyticsA.UpdateUser("APP_VERSION", versionService.Version);
                analyticsA.UpdateUser("RAM", SystemInfo.systemMemorySize.ToString());
            }

            // The flag is set even when useAnalytics is false, so analytics is not started later
            // in the same run.
            hasRun = true;
        }
    }
}
