/*
 * Fans one analytics interface out to five injected services. PostConstruct gathers them into an
 * array and publishes the static instance; from then on every method loops over that array. Calls
 * that take a parameter dictionary give each service a fresh copy. StartSession, AssociateID, the
 * UpdateUser overloads and UpdateABTests pass their arguments through unchanged, so those objects
 * are shared by all services.
 */
using System.Collections.Generic;

namespace VIEW.RENRODEX.Common
{
    /// <summary>
    /// Passes every call on to each analytics service (Google, Amazon, Lyks, Unity, Firebase), in
    /// that order, each with its own copy of the parameters. Each service decides for itself
    /// whether analytics is on. The instance is also reachable as AllAnalyticsServices.instance
    /// for code outside injection.
    /// </summary>
    public class AllAnalyticsServices : IAnalyticsService
    {
        /// <summary>
        /// Null until PostConstruct has run; if several instances are constructed, it holds the
        /// last one.
        /// </summary>
        public static AllAnalyticsServices instance;

        [Inject(AnalyticsServiceType.GOOGLE)]
        public IAnalyticsService analyticsG { get; set; }

        [Inject(AnalyticsServiceType.AMAZON)]
        public IAnalyticsService analyticsA { get; set; }

        [Inject(AnalyticsServiceType.LYKS)]
        public IAnalyticsService analyticsL { get; set; }

        [Inject(AnalyticsServiceType.UNITY)]
        public IAnalyticsService analyticsU { get; set; }

        [Inject(AnalyticsServiceType.FIREBASE)]
        public IAnalyticsService analyticsF { get; set; }

        /// <summary>
        /// Null until PostConstruct, so any call made before it throws when the foreach reaches the
        /// null array.
        /// </summary>
        private IAnalyticsService[] services;

        [PostConstruct]
        public void PostConstruct()
        {
            // This array order is the calling order. Nothing catches exceptions, so a service that
            // throws stops the call for the services after it.
            services = new IAnalyticsService[] { analyticsG, analyticsA, analyticsL, analyticsU, analyticsF };
            instance = this;
        }

        public void StartSession(string providerName, string trackingCode)
        {
            foreach (IAnalyticsService service in services)
            {
                service.StartSession(providerName, trackingCode);
            }
        }

        public void LogScreen(string title, Dictionary<string, string> p = null)
        {
            foreach (IAnalyticsService service in services)
            {
                // One LogScreen call with p builds five dictionaries, one per service; a null p
                // stays null for all of them.
                service.LogScreen(title, Copy(p));
            }
        }

        public void LogEvent(string eventCategory, string eventAction, string eventLabel, long value, Dictionary<string, string> p = null)
        {
            foreach (IAnalyticsService service in services)
            {
                service.LogEvent(eventCategory, eventAction, eventLabel, value, Copy(p));
            }
        }

        public void LogTransaction(string transID, string affiliation, double revenue, double tax, double shipping, Dictionary<string, string> p = null)
        {
            foreach (IAnalyticsService service in services)
            {
                service.LogTransaction(transID, affiliation, revenue, tax, shipping, Copy(p));
            }
        }

        public void LogException(string exceptionDescription, bool isFatal, Dictionary<string, string> p = null)
        {
            foreach (IAnalyticsService service in services)
            {
                service.LogException(exceptionDescription, isFatal, Copy(p));
            }
        }

        public void LogSocial(string socialNetwork, string socialAction, string socialTarget, Dictionary<string, string> p = null)
        {
            foreach (IAnalyticsService service in services)
            {
                service.LogSocial(socialNetwork, socialAction, socialTarget, Copy(p));
            }
        }

        public void LogProgression(string info, Dictionary<string, string> p = null)
        {
            foreach (IAnalyticsService service in services)
            {
                service.LogProgression(info, Copy(p));
            }
        }

        public void UpdateUser(string attribute, string value)
        {
            foreach (IAnalyticsService service in services)
            {
                service.UpdateUser(attribute, value);
            }
        }

        /// <summary>
        /// The dictionary is not copied; every service receives the same instance.
        /// </summary>
        public void UpdateUser(string attribute, Dictionary<string, string> value)
        {
            foreach (IAnalyticsService service in services)
            {
                service.UpdateUser(attribute, value);
            }
        }

        /// <summary>
        /// Both the list and its dictionaries are passed as they are, shared by every service.
        /// </summary>
        public void UpdateUser(string attribute, List<Dictionary<string, string>> value)
        {
            foreach (IAnalyticsService service in services)
            {
                service.UpdateUser(attribute, value);
            }
        }

        public void AssociateID(string snID)
        {
            foreach (IAnalyticsService service in services)
            {
                service.AssociateID(snID);
            }
        }

        public void LogTiming(string timingCategory, long timingInterval, string timingName, string timingLabel, Dictionary<string, string> p = null)
        {
            foreach (IAnalyticsService service in services)
            {
                service.LogTiming(timingCategory, timingInterval, timingName, timingLabel, Copy(p));
            }
        }

        /// <summary>
        /// The segments dictionary is shared, not copied, unlike the p parameters.
        /// </summary>
        public void UpdateABTests(Dictionary<string, string> segments)
        {
            foreach (IAnalyticsService service in services)
            {
                service.UpdateABTests(segments);
            }
        }

        /// <summary>
        /// Each service gets its own copy of the parameters, since a service may add its own
        /// fields to them.
        /// </summary>
        private static Dictionary<string, string> Copy(Dictionary<string, string> p)
        {
            // The constructor copies the entries but, with no comparer given, uses the default
            // string comparer rather than p's. A shallow copy is enough because the string values
            // are immutable.
            return p == null ? null : new Dictionary<string, string>(p);
        }
    }
}
