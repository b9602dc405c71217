using System;
using strange.extensions.injector.api;
using VIEW.RENRODEX.Common;

namespace Tests
{
    public static class LoggingAnalytics
    {
        /// <summary>Every analytics service name bound to the service that only logs.</summary>
        public static void Bind(ICrossContextInjectionBinder injectionBinder)
        {
            foreach (AnalyticsServiceType type in Enum.GetValues(typeof(AnalyticsServiceType)))
            {
                injectionBinder.Bind<IAnalyticsService>().To<UnityAnalyticsService>().ToName(type).ToSingleton().CrossContext();
            }
        }
    }
}
