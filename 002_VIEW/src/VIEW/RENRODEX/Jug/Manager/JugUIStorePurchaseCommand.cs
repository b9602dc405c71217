/*
 * Console command that records a purchase screen view with analytics; it ignores its arguments and
 * does nothing when no analytics service is injected.
 */
using UnityEngine;

using VIEW.RENRODEX.Common;

namespace VIEW.RENRODEX.Jug.Manager {
    public class JugUIStorePurchaseCommand : ShellCommand
    {
        [Inject(AnalyticsServiceType.ALL)]
        public IAnalyticsService analytics { get; set; }

        public override void ShellExec(string[] args)
        {
            if (analytics != null)
            {
                analytics.LogScreen("OS_purchase");
            }
        }
    }
}
